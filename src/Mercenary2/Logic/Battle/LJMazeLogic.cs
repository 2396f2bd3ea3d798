namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// The maze a dungeon battle walks: its cells and the cell the team stands on.
    /// </summary>
    public class LJMazeLogic
    {
        public LJMazeBuild mBuild = new LJMazeBuild();

        public GameCellInfo mStandCell;

        /// <summary>
        /// The team's mark on the map, over the cell it stands on.
        /// </summary>
        private UnityEngine.GameObject mBB;

        public void SetBBvis(bool vis)
        {
            if (mBB == null)
            {
                mBB = new UnityEngine.GameObject("BB");
            }
            mBB.transform.parent = mStandCell.CellObject.transform;
            mBB.transform.localPosition = UnityEngine.Vector3.zero;
            mBB.SetActive(vis);
        }
    }
}

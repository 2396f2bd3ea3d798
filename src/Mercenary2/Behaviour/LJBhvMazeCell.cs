using UnityEngine;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// A maze cell's object on the maze map: which cell it is.
    /// </summary>
    public class LJBhvMazeCell : MonoBehaviour
    {
        public int CellID;
    }
}

using UnityEngine;

namespace Cymevel.Mercenary2.Entity.Scene
{
    /// <summary>
    /// A scene loaded by resource id: the scene named by the resource replaces the current one,
    /// and the handler runs once it has loaded.
    /// </summary>
    public class LJEntityScene : LJEntity
    {
        private bool loading = false;

        protected override bool Prepare(object obj)
        {
            loading = true;
            StartLevel(LJGame.Instance.ResMgr().GetResNameById(ResId));
            return false;
        }

        protected virtual void StartLevel(string name)
        {
            Application.LoadLevel(name);
        }

        public bool IsLevelLoadOver()
        {
            return !loading;
        }

        public override void Update()
        {
            if (loading && !Application.isLoadingLevel)
            {
                loading = false;
                OnLoaded();
            }
        }

        public override void Unload()
        {
            loading = false;
            base.Unload();
        }
    }

    /// <summary>
    /// A scene added to the current one (the hero house, the resource battle field).
    /// </summary>
    public class LJEntityAdditiveLevel : LJEntityScene
    {
        protected override void StartLevel(string name)
        {
            Application.LoadLevelAdditive(name);
        }
    }
}

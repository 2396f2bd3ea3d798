/*
 * Fades the GameLogo object to transparent over 2 seconds. Once more than 2 seconds have passed,
 * it loads the Loading scene and requests the GetInfomation state. bLoading makes Update do
 * nothing after that point, so the scene load and the state request are sent only once.
 */
using UnityEngine;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Resource.Internal;
using Cymevel.Mercenary2.Sound;

namespace Cymevel.Mercenary2.Main.Internal
{
    internal class LJMSLoading : LJMainState
    {
        private float fFadeStart;
        private bool bLoading;

        public LJMSLoading()
            : base()
        {

        }

        /** Override */
        public override void Enter()
        {
            GameObject logoGo = GameObject.Find("GameLogo");
            // fFadeStart is counted separately, so the scene change waits as long as the fade
            // does.
            iTween.FadeTo(logoGo, iTween.Hash("alpha", 0, "time", 2.0));
            fFadeStart = 0;
            bLoading = false;
        }

        /** Override */
        public override void Update()
        {
            if (bLoading == true)
            {
                return;
            }
            fFadeStart += Time.deltaTime;
            if (fFadeStart > 2.0f)
            {
                bLoading = true;
                Application.LoadLevel("Loading");
                LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
                {
                    NextState = MainStateEnum.GetInfomation
                } );
            }
        }

        /** Override */
        public override void Leave()
        {

        }
    }
}

/*
 * Holds one dialogue step (story and next-story ids, speaker model, name, head side, text,
 * animation and model pose strings) behind a shared instance that is rebuilt once the old one
 * reports IsDispose.
 */
using UnityEngine;
using System;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.Data;


namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataStory : LJUIData
    {
        public int StoryId = -1;
        public int modelId = -1;
        public int nextStoryId = -1;
        public string npcName = string.Empty;
        public HeadPositionType headType = HeadPositionType.LEFT;
        public string TalkContent = string.Empty;
        //剧情动画
        public string animationName = "stand";
        public string modelRotation = String.Empty;
        public string modelScale = "1|1|1";

        public string modelPosition = String.Empty;

        public string FzTalkContent = string.Empty;

        #region
        private static LJUIDataStory handler = null;
        public static LJUIDataStory Instance
        {
            get
            {
                // A disposed instance is dropped so callers never receive one whose IsDispose is
                // true; the null check below then creates a fresh instance with every field at its
                // default.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataStory();
                }
                return handler;
            }
        }
        #endregion
    }
}

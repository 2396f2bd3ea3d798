/*
 * Holds the settings for one guide step as a single shared object that the guide logic fills in
 * from a config row and hands to the guide panel. The Instance getter keeps one cached object, so
 * every caller reads and overwrites the same fields. A new object replaces it only once the cached
 * one reports that it has been disposed.
 */
using UnityEngine;
using System;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;
namespace  Cymevel.Mercenary2.UI.Data
{
    // GuideDirection is declared in UICustomData.cs (LEFT = 1, RIGHT = 2).


    public class LJUIDataGuide:LJUIData
	{

		public bool isGuider = false;
		public bool isScreen = false;
		public bool isBattle = false;
		public int guideId = -1;
		public int nextId = -1;
		public string cricleTargetName = String.Empty;
		public string targetCaremaName = String.Empty;
		public string panelOrScreenName = String.Empty;
		public string targetWigetName = String.Empty;
		public bool isHightLight = true;
		public GuideDirection guideDirection = GuideDirection.LEFT;
		public string content = String.Empty;
        public Vector3 circlePosition = Vector3.zero;
        public Vector3 cityRotation = Vector3.zero;
        public Vector3 CircleSize = Vector3.one;
        public Vector3 guiderPosition = Vector3.zero;
        public string fzcontent = String.Empty;

        private static LJUIDataGuide handler = null;
        public static LJUIDataGuide Instance
        {
            get
            {
                // A disposed instance is dropped, so the same access builds a fresh one with all
                // fields back at their defaults.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataGuide();
                }

                return handler;
            }
        }

        public  LJUIDataGuide()
        {
        }
	}
}

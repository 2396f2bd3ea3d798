/*
 * Holds shared city box data behind Instance, which creates the object lazily and replaces it once
 * it reports IsDispose. The data is a reward list that stays null until assigned, a list of
 * integer keys, and a map from integer key to a BoxData transform.
 */
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataCityBox:LJUIData
    {
        private static LJUIDataCityBox handler = null;
        public static LJUIDataCityBox Instance
        {
            get{
                if(handler != null && handler.IsDispose) handler = null;
                if(handler == null)
                    handler = new LJUIDataCityBox();
                return handler;
            }
        }
        
        public List<LJGoodsInfo> cityBoxRewards;
        public List<int> cityBoxPosKey = new List<int>();
        public Dictionary<int, BoxData> allCityBoxPos = new Dictionary<int, BoxData>();
        
        /// <summary>
        /// Position and rotation default to zero and scale defaults to 1.
        /// </summary>
        public class BoxData
        {
            public Vector3 pos = Vector3.zero;
            public Vector3 rot = Vector3.zero;
            public float scale = 1.0f;
        }
    }
}

/*
 * Holds one update resource record as public fields with defaults, and can make a field-by-field
 * copy of it.
 */
using System;
namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJUpdateRes
    {
        public int index = 0;
        public string path = String.Empty;
        public int loadpoint = 1;
        public int ver = 1;
        public int priority = 1;
        public int force_update = 0;
        public int retried = 0;
        public long size = -1;
        public string md5 = String.Empty;

        public LJUpdateRes()
        {

        }

        /// <summary>
        /// Copies each field except retried, so the copy starts with retried at its default of 0.
        /// </summary>
        public LJUpdateRes Clone()
        {
            LJUpdateRes ret = new LJUpdateRes();
            ret.index = index;
            ret.path = path;
            ret.loadpoint = loadpoint;
            ret.ver = ver;
            ret.priority = priority;
            ret.force_update = force_update;
            ret.size = size;
            ret.md5 = md5;
            return ret;
        }
    }
}

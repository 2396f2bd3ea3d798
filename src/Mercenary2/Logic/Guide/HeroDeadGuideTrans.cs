/*
 * Value-type pair of Transforms, deadTrans and newHeroTrans, in the Guide namespace.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Guide
{
    public struct HeroDeadGuideTrans
    {
        public Transform deadTrans;
        public Transform newHeroTrans;
    }
}

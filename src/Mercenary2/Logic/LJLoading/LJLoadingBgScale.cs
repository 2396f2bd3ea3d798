/*
 * Resizes the UITexture on the same GameObject once, at Start, so that it fills the screen at the
 * current aspect ratio relative to the UICameraAdjustor reference size.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.Logic.LJLoading
{
    class LJLoadingBgScale : MonoBehaviour
    {
        public LJLoadingBgScale()
        {}

        void Start()
        {
            GameObject go = gameObject;
            UITexture uiObj = go.GetComponent<UITexture>();
            float curWidth = (float)uiObj.width;
            float curHeight = (float)uiObj.height;

            float bgRatio = UICameraAdjustor.StanderWidth / UICameraAdjustor.StanderHeith;

            float ratio = (float)Screen.width / (float)Screen.height;

            float scale = 1.0f;
            ///按中线左右各一半进行适配取中线部分比例
            float halfCenterWidth = UICameraAdjustor.StanderHeith * ratio;
            // Only screens narrower than the reference ratio get a scale: with a reference ratio
            // of 1.5 and a screen of 1.25, scale is 1.2.
            if (ratio < bgRatio)
            {
                scale = bgRatio / ratio;
            }
            float widthRatio = halfCenterWidth * scale / curWidth;
            float heightRatio = scale * UICameraAdjustor.StanderHeith / curHeight;

            // Both sides are scaled by the larger ratio, which keeps the texture's proportions
            // while covering both targets; the extra 15 pads against the truncating int cast.
            if (widthRatio < heightRatio)
            {
                uiObj.width = (int)(curWidth * heightRatio) + 15;
                uiObj.height = (int)(curHeight * heightRatio) + 15;
            }
            else
            {
                uiObj.width = (int)(curWidth * widthRatio) + 15;
                uiObj.height = (int)(curHeight * widthRatio) + 15;
            }
        }
    }
}

/*
 * Queues screen-region capture requests and serves them after the camera renders. Capture stores
 * the left and right rectangles, the target textures and a callback. Each OnPostRender with a
 * pending request copies the oldest request's two regions into its textures, uploads them and
 * fires its callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class LJBookCapture : MonoBehaviour
{
    public class LJCaptureParam
    {
        public Rect LeftRect;
        public Texture2D LeftTex;
        public Rect RightRect;
        public Texture2D RightTex;
        public LJBookMaker.OnProcessOk OnCapture;
    }

    List<LJCaptureParam> _allCapture = new List<LJCaptureParam>();

    public void Capture(Rect leftRect, Texture2D leftTex, Rect rightRect, Texture2D rightTex, LJBookMaker.OnProcessOk onCapture)
    {
        LJCaptureParam param = new LJCaptureParam();
        param.LeftRect = leftRect;
        param.LeftTex = leftTex;
        param.RightRect = rightRect;
        param.RightTex = rightTex;
        param.OnCapture = onCapture;
        _allCapture.Add(param);
    }

    void OnPostRender()
    {
        if (_allCapture.Count == 0)
        {
            return;
        }

        for (int i = 0; i < _allCapture.Count; i++)
        {
            // Capture left
            LJCaptureParam param = _allCapture[i];
            param.LeftTex.ReadPixels(param.LeftRect, 0, 0);
            param.LeftTex.Apply();

            // Capture Right
            param.RightTex.ReadPixels(param.RightRect, 0, 0);
            param.RightTex.Apply();

            param.OnCapture.Invoke();

            // Only the oldest request is served per rendered frame, because the break ends the
            // loop. Three queued requests therefore take three frames. Removal follows the
            // callback, so a request queued from inside it waits behind.
            _allCapture.RemoveAt(0);
            break;
        }
    }
}

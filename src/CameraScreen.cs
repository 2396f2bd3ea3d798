/*
 * When Enable is set and the S key goes down in a frame, renders every camera in RenderCameras
 * into one off-screen texture of RenderWidth by RenderHeight pixels, copies it into a CPU-side
 * image and writes it as PNG bytes to FileName.
 */
using UnityEngine;
using System.IO;

public class CameraScreen : MonoBehaviour {
    
    public Camera[] RenderCameras = null;
    public bool Enable = false;

    public int RenderWidth = 9000;
    public int RenderHeight = 2000;
    public string FileName = "CameraScreenShot.png";

    void Start()
    {
    }

    void Update()
    {
        //Just press s key to get a sceen shot!
        if (Enable && Input.GetKeyDown(KeyCode.S))
        {
            if (RenderCameras == null || RenderCameras.Length <= 0)
            {
                return;
            }

			// All cameras draw into this same target in array order, so each later camera renders
			// over what earlier ones left, subject to its clear flags; the 24 requests a depth
			// buffer.
			RenderTexture rt = new RenderTexture(RenderWidth,RenderHeight,24);
            for (int i = 0; i < RenderCameras.Length; ++i)
            {
                RenderCameras[i].targetTexture = rt;
                RenderCameras[i].Render();
                // Clearing targetTexture sends the camera back to rendering on screen.
                RenderCameras[i].targetTexture = null;
            }


            //Read pixel from Render Texture to Texture 2D
            Texture2D screenShot = new Texture2D(RenderWidth, RenderHeight, TextureFormat.RGB24, false);
            // ReadPixels copies from the active render texture, so rt must be active here and is
            // reset afterwards.
            RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, RenderWidth, RenderHeight), 0, 0);
            RenderTexture.active = null;
            Destroy(rt);

            //Write data to disk
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            File.WriteAllBytes(FileName, bytes);
        }
    }

    void OnPostScreen()
    {

    }

}

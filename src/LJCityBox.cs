/*
 * Runs a clickable box that idles on a looping "stand" clip until OnClick starts the "open" clip
 * once, records the time and sends a UI-disable message with true. Update waits until the open
 * clip's length has passed, or acts on the next frame if there is no Animation. It then asks
 * player data for city box info, sends the UI message with false and destroys goSelf.
 */
using System;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using UnityEngine;

public class LJCityBox : MonoBehaviour
{
    public GameObject goSelf;
    public Animation ani;
    public int boxKey;
    private bool boxOpen;
    private float openTime;

    void Start()
    {
        if (ani != null)
        { 
            // Loop mode keeps the idle clip repeating for as long as the box sits unopened.
            ani["stand"].wrapMode = WrapMode.Loop;
            ani.CrossFade("stand");	
        }
    }

    void Update()
    {
        if (boxOpen)
        { 	
            if (ani != null)
            {
                // Compares elapsed time with the clip length: a 1.2 s "open" clip started at
                // t=10.0 finishes the box on the first frame after t=11.2.
                if ((Time.time - openTime) > ani["open"].length)
                {
                    LJDtPlayerMe.OPGetCityBoxInfo op = new LJDtPlayerMe.OPGetCityBoxInfo();
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
                    LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                    UnityEngine.Object.Destroy(goSelf);
                }
            }
            else
            {
                LJDtPlayerMe.OPGetCityBoxInfo op = new LJDtPlayerMe.OPGetCityBoxInfo();
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, new LJDtOperationParam[] { op }));
                LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(false, false));
                UnityEngine.Object.Destroy(goSelf);
            }
        }
    }

    public void OnClick()
    {
        if (ani != null)
        { 
            ani["open"].wrapMode = WrapMode.Once;
            ani.CrossFade("open");
        }
        boxOpen = true;
        // Update measures the clip's elapsed time from this timestamp.
        openTime = Time.time;
        LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIDisable(true, false));
    }

    public void OnDestroy()
    {
        goSelf = null;
        ani = null;
    }   
}

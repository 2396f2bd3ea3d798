/*
 * This Unity behaviour boots the game and passes engine callbacks on to LJGame. Awake starts
 * LJTime, keeps the object across scene loads, initializes LJGame with itself as the coroutine
 * host, and sets the frame rate, the sleep timeout and a log callback. Each Update ticks time and
 * the game; on Escape it either lets the UI close its back panel or opens a native Android quit
 * dialog. Focus, pause, quit and GUI callbacks are forwarded to LJGame, and pause also goes to
 * LJDtAchievement.
 */
using UnityEngine;
using System;
using System.Text;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Data.Manager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Entity;

namespace Cymevel.Mercenary2
{
public class LJStarter : MonoBehaviour
{
    protected void Awake()
    {
        LJTime.Start();

        // This object is the coroutine host handed to LJGame, so it is kept alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);

        if (Application.isEditor)
        {
            // In the editor the game keeps running while the window is unfocused.
            Application.runInBackground = true;
        }

		// Run is called only when Initialize succeeds; the settings below are applied either way.
		if (LJGame.Instance.Initialize(this))
		{
            LJGame.Instance.Run();
		}


        Application.targetFrameRate = 30;
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen never dims on its own.
        Screen.sleepTimeout = -1;

        // Every Unity log message, not only exceptions, is passed to LJCatchCrash.OnPostException.
        Application.RegisterLogCallback(new Application.LogCallback(LJCatchCrash.OnPostException));

        gameObject.AddComponent<ImmersiveModeEnabler>();
    }
	
    protected void Update()
    {
        // An exception anywhere in this frame, including one from LJGame.Update, is reported
        // through PostBug, and the next frame runs normally.
        try
        {
            LJTime.Update();
            LJGame.Instance.Update();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // A true result means the UI used the key press to close a panel, so no quit
                // dialog is shown.
                if (LJUIManager.backPanel())
                {
                    return;
                }
                int nIndex = LJLanguageSetting.Instance.GetLanguage();
                if (nIndex == -1)
                {
                    switch (Application.systemLanguage)
                    {
                        case SystemLanguage.Danish:
                            break;
                        case SystemLanguage.Dutch:
                            break;
                        case SystemLanguage.Chinese:
                            {
                                nIndex = 0;
                            }
                            break;
                        case SystemLanguage.English:
                            {
                                nIndex = 1;
                            }
                            break;
                        case SystemLanguage.Czech:
                            {
                                nIndex = 2;
                            }
                            break;
                        case SystemLanguage.French:
                            {
                                nIndex = 3;
                            }
                            break;
                        case SystemLanguage.German:
                            {
                                nIndex = 4;
                            }
                            break;
                        case SystemLanguage.Greek:
                            {
                                nIndex = 5;
                            }
                            break;
                        case SystemLanguage.Italian:
                            {
                                nIndex = 6;
                            }
                            break;
                        case SystemLanguage.Polish:
                            {
                                nIndex = 7;
                            }
                            break;
                        case SystemLanguage.Portuguese:
                            {
                                nIndex = 8;
                            }
                            break;
                        case SystemLanguage.Romanian:
                            {
                                nIndex = 9;
                            }
                            break;
                        case SystemLanguage.Russian:
                            {
                                nIndex = 10;
                            }
                            break;
                        case SystemLanguage.Spanish:
                            {
                                nIndex = 11;
                            }
                            break;
                        case SystemLanguage.Turkish:
                            {
                                nIndex = 12;
                            }
                            break;
                    }
                }
                // Achievements are closed before the dialog appears, whatever the player then
                // chooses.
                LJDtAchievement.Instance.OnClose();
				// The Java class reference is disposed when the block ends; its static ShowDialog
				// gets the message, OK and cancel texts in that order.
				using (AndroidJavaClass jc = new AndroidJavaClass("com.cymevel.mercenary2.GameActivity"))
				{
					string strNotice = "Are you sure you want to quit the game?";
					string strOk = "Ok";
					string strCancel = "Cancel";
	                // Localized texts are used only when a run state exists and it is none of the
	                // five startup states (resource check, version check, download, loading,
	                // getting information); otherwise the English defaults stay.
	                if (LJGame.Instance.GetMain().GetRunState() != null && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Cymevel.Mercenary2.Main.Internal.LJMSCheckResource)
	                    && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Cymevel.Mercenary2.Main.Internal.LJMSCheckVersion)
	                    && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Cymevel.Mercenary2.Main.Internal.LJMSDownLoad) && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Cymevel.Mercenary2.Main.Internal.LJMSLoading)
	                    && LJGame.Instance.GetMain().GetRunState().GetType() != typeof(Cymevel.Mercenary2.Main.Internal.LJMSGetInfomation))
	                {
						strNotice = LJUIUtils.Instance.GetString("QuitConfirmed");
						strOk = LJUIUtils.Instance.GetString("Yes");
						strCancel = LJUIUtils.Instance.GetString("No");
	                }

					// An empty localized string is replaced by the matching English default, so
					// the dialog never shows a blank label.
					if(strNotice == string.Empty)
					{
						strNotice = "Are you sure you want to quit the game?";
					}

					if(strOk == string.Empty)
					{
						strOk = "Ok";
					}

					if(strCancel == string.Empty)
					{
						strCancel = "Cancel";
					}
					jc.CallStatic("ShowDialog",strNotice,strOk,strCancel);
				}
            }
        }
        catch (Exception _e)
        {
            LJCatchCrash.PostBug(_e.ToString(), true);
        }
    }


    private void OnDialogClose(object obj)
    {
        if (LJUIDataDialog.Instance.operate == OperateType.Ok)
        {
            //===退出游戏

            Application.Quit();
        }


    }


    protected void OnApplicationQuit()
    {
        LJGame.Instance.Quit();
    }

    protected void OnApplicationFocus(bool focus)
    {
        LJGame.Instance.OnFocus(focus);
    }

    protected void OnApplicationPause(bool pause)
    {
        LJGame.Instance.OnPause(pause);
        // Achievements get the pause state after the game has handled it.
        LJDtAchievement.Instance.OnPause(pause);
    }
	
	protected void OnGUI()
	{
		LJGame.Instance.OnGUI();
	}

    public void ShowBG(bool show)
    {
        // The background is shown or hidden only if a child named "Root" exists; otherwise nothing
        // happens.
        if (transform.Find("Root") != null)
        {
            transform.Find("Root").gameObject.SetActive(show);
        }
    }

    void OnDestroy()
    {
    }
}
}

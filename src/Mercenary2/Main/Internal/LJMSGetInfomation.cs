/*
 * Fetches the game-info config, with a timeout and retries, before version checking. Enter sends
 * the first query. Update counts down a 5-second period: a request still Connecting when it runs
 * out is marked as Error, and an Error counts a failure, retries automatically up to three times
 * and then leaves the retry panel for the player. Success, set by OnDataQueried, moves on to
 * CheckVersion, and in the editor that move happens unconditionally. Failure counts are kept in
 * PlayerPrefs once they reach three, then merged and reported when the config finally arrives.
 */
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Resource.Internal;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJMSGetInfomation : LJMainState
    {

        private string GameConfigFailRecordKey = "_HTGameConfigFailRecordKey";
        /// <summary>
        /// Number of automatic retries already made, capped at 3; it is never reset, so later
        /// retries depend on the button.
        /// </summary>
        int retry_cout = 0;

        /// <summary>
        /// Counts every frame on which Error was seen, including failures after the automatic
        /// retries are used up.
        /// </summary>
        int failed_count = 0;
        
        /// <summary>
        /// Seconds left before a Connecting request is treated as failed; reset to 5 by every
        /// retry.
        /// </summary>
        private float fTimePeriod = 5.0f;

        private GameObject objConnect = null;
        private GameObject objReTry = null;


        public LJMSGetInfomation()
            : base()
        {

        }

        /** Override */
        public override void Enter()
        {
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGameInfo, OnDataQueried,
             new LJData.QPAll()));
        }

        /** Override */
        public override void Update()
        {
            // While the retry panel is visible, the countdown and state checks pause. The first
            // three failures call OnRetry in the same frame, which hides the panel again. From the
            // fourth failure on the panel stays up until the player presses the button.
            if (null != objReTry && objReTry.activeSelf)
            {
                return;
            }

            fTimePeriod -= Time.deltaTime;
            // No answer within the period counts as a failure, which starts a retry below.
            if (fTimePeriod <= 0 && LJGame.Instance.GetInformationState == EGetInformation.Connecting)
            {
                LJGame.Instance.GetInformationState = EGetInformation.Error;
            }
            // Called every frame, but it only searches the scene while the tip objects have not
            // been found.
            ShowNetWorkTips();
            // In the editor the query result is ignored: the tips are hidden, the state is forced
            // to Success and CheckVersion is requested.
            if (LJResGlobalInternal.IsEditor)
            {
                if (null != objConnect)
                {
                    objConnect.SetActive(false);
                }
                if (null != objReTry)
                {
                    objReTry.SetActive(false);
                }
                LJGame.Instance.GetInformationState = EGetInformation.Success;
                LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
              {
                  NextState = MainStateEnum.CheckVersion
                      } );
            }
            else
            {
                if (LJGame.Instance.GetInformationState == EGetInformation.Success)
                {
                    if (null != objConnect)
                    {
                        objConnect.SetActive(false);
                    }
                    if (null != objReTry)
                    {
                        objReTry.SetActive(false);
                    }
                    LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
                  {
                             NextState = MainStateEnum.CheckVersion
                      } );
                }
                else if (LJGame.Instance.GetInformationState == EGetInformation.Error)
                {
                    failed_count++;

                    fTimePeriod = 5.0f;
                    if (null != objReTry)
                    {
                        objReTry.SetActive(true);
                    }
                    if (null != objConnect)
                    {
                        objConnect.SetActive(false);
                    }

                    // Example: on failures 1 to 3, retry_cout goes from 0 to 3 and each failure
                    // starts a new query at once. On failure 4 no retry starts, so the panel
                    // remains.
                    if (retry_cout < 3)
                    {
                        retry_cout += 1;
                        OnRetry(null);
                    }
                    // From the third failure on, the count is written to PlayerPrefs so it
                    // survives a restart; for example, after 4 failures the stored value is 4.
                    if (failed_count >= 3)
                    {
                        PlayerPrefs.SetInt(GameConfigFailRecordKey, failed_count);
                    }
                }
            }
        }

        /** Override */
        public override void Leave()
        {
            // Clearing these makes the next entry look the tip objects up again.
            objConnect = null;
            objReTry = null;
        }

        /// <summary>
        /// Finds the connecting and retry panels by scene path. Label text is set for CH and EN
        /// only, so other languages keep the existing text. The retry button is wired to OnRetry,
        /// the connecting tip is shown and the retry panel is hidden.
        /// </summary>
        private void ShowNetWorkTips()
        {
            if (null == objConnect)
            {
                objConnect = GameObject.Find("UI Root/Camera/LJUIPanelConnectLoading/LJUITips2");
                int language = LJLanguageSetting.Instance.GetLanguage();
                GameObject obj = GameObject.Find("UI Root/Camera/LJUIPanelConnectLoading/LJUITips2/LJUILabelTips2");
                if (obj != null)
                {
                    UILabel label = obj.GetComponent<UILabel>();
                    if (language == (int)LanugageType.CH)
                    {
                        label.text = "连接中...";
                    }
                    else if (language == (int)LanugageType.EN)
                    {
                        label.text = "Connecting ...";
                    }
                }
                if (null != objConnect)
                {
                    objConnect.SetActive(true);
                }
            }
            if (null == objReTry)
            {
                objReTry = GameObject.Find("UI Root/Camera/LJUIPanelConnectLoading/LJUITips1");
                int language = LJLanguageSetting.Instance.GetLanguage();
                GameObject obj = GameObject.Find("UI Root/Camera/LJUIPanelConnectLoading/LJUITips1/LJUILabelTips1");
                if (null != obj)
                {
                    UILabel label = obj.GetComponent<UILabel>();
                    if (language == (int)LanugageType.CH)
                    {
                        label.text = "网络异常";
                    }
                    else if (language == (int)LanugageType.EN)
                    {
                        label.text = "Network problem";
                    }
                }
                obj = GameObject.Find("UI Root/Camera/LJUIPanelConnectLoading/LJUITips1/LJUILabelTipsInfo1");
                if (null != obj)
                {
                    UILabel label = obj.GetComponent<UILabel>();
                    if (language == (int)LanugageType.CH)
                    {
                        label.text = "请确认网络通畅后重试";
                    }
                    else if (language == (int)LanugageType.EN)
                    {
                        label.text = "Try again";
                    }
                }
                obj = GameObject.Find("UI Root/Camera/LJUIPanelConnectLoading/LJUITips1/LJUIButtonConnect");
                if (null != obj)
                {
                    UIButton button = obj.GetComponent<UIButton>();
                    button.AddMessageListener(this, OnRetry);
                }
                obj = GameObject.Find("UI Root/Camera/LJUIPanelConnectLoading/LJUITips1/LJUIButtonConnect/LJUILabelConnect");
                if (null != obj)
                {
                    UILabel label = obj.GetComponent<UILabel>();
                    if (language == (int)LanugageType.CH)
                    {
                        label.text = "重  试";
                    }
                    else if (language == (int)LanugageType.EN)
                    {
                        label.text = "Retry";
                    }
                }
                if (null != objReTry)
                {
                    objReTry.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Used both by the retry button and by the automatic retries in Update. It resets the
        /// timer, sets Connecting and re-sends the query with Refresh set.
        /// </summary>
        void OnRetry(object obj)
        {
            if (null != objReTry)
            {
                objReTry.SetActive(false);
            }
            if (null != objConnect)
            {
                objConnect.SetActive(true);
            }
            fTimePeriod = 5.0f;

            LJGame.Instance.GetInformationState = EGetInformation.Connecting;
            LJData.QPAll qpAll = 
                new LJData.QPAll();
            qpAll.Refresh = true;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGameInfo, OnDataQueried,
             qpAll));
        }

        /// <summary>
        /// A result that is not game info is ignored. Success is picked up by Update on its next
        /// frame. The failure count becomes the larger of this run's count and the stored count,
        /// and the key is deleted so a count is reported once. For example, stored 4 and current 1
        /// give a report of 4.
        /// </summary>
        void OnDataQueried(LJData data)
        {
            LJDtGameInfo info = data as LJDtGameInfo;
            if(info == null)
            {
                return;
            }

            LJGame.Instance.GetInformationState = EGetInformation.Success;

            if (PlayerPrefs.HasKey(GameConfigFailRecordKey))
            {
                failed_count = Mathf.Max(failed_count, PlayerPrefs.GetInt(GameConfigFailRecordKey));
                PlayerPrefs.DeleteKey(GameConfigFailRecordKey);
            }

            if (failed_count > 0)
            {
                LJCatchCrash.PostBug("GameConfigFail Count " + failed_count);
            }
        }
    }
}

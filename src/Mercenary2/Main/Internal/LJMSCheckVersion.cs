/*
 * Checks the game version and updates resources. Enter shows the version on the loading screen and
 * queries the game-info table. OnDataQueried then either goes straight to Login or starts the
 * resource update manager, and Update waits for that manager's CanGo flag before it moves to
 * CheckResource. CompareLocalAndServerRes finds resource entries that are missing or older locally
 * and builds their file names. A coroutine downloads those files one at a time into
 * persistentDataPath, and the server table is saved only if every download succeeded.
 * NeedUpdateRes, mDownloadNames, mDownloadFailed and mServerRes carry the data between these
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Main.Internal
{
    using Data;
    using Resource.Internal;
    using System.Security.Cryptography;
    using System.IO;

    public class LJMSCheckVersion : LJMainState
    {
        public const string mResPath = "Assets/Works/Config/CResource.txt";
        /// <summary>
        /// Ids of server entries that are absent locally or have a higher VersionNum;
        /// CompareLocalAndServerRes fills it and DownloadRes turns each id into a download name.
        /// </summary>
        protected List<int> NeedUpdateRes = new List<int>();
        /// <summary>
        /// Written only by GetServerConfig, and only when the response text is non-empty.
        /// </summary>
        private string mServerCfg;

        /// <summary>
        /// Raw server table text: it is parsed into mServerResInfo and is the exact content saved
        /// to disk after a run with no failed download.
        /// </summary>
        private string mServerRes;
        private static string mURL = "http://203.0.113.10/Mercenary2/ios/GameConfig.txt";
        private LJResInfo mLocalResInfo;
        private LJResInfo mServerResInfo;
        /// <summary>
        /// Appended to persistentDataPath: a table saved there takes precedence over the bundled
        /// table in the next comparison.
        /// </summary>
        private static string mRes = "/CResource.txt";
        private LJResPacketInfo mLocalPacketInfo;
        private LJDtGameInfo mLJDtGameInfo;
        private List<string> mDownloadNames = new List<string>();
        /// <summary>
        /// Shared by every download in a run; a single failed file sets it, and that blocks saving
        /// the server table.
        /// </summary>
        private bool mDownloadFailed;
        public LJMSCheckVersion()
            : base()
        {

        }

        /** Override */
        public override void Enter()
        {
            // The label is looked up by its full scene path, and the version is written only if
            // both the object and its UILabel exist.
            GameObject objText = GameObject.Find("UI Root/Camera/LJUIPanelLoading/LJUILabelGameNumber");
            if (objText != null)
            {
                UILabel labelGameText = objText.GetComponent<UILabel>();
                if (labelGameText != null)
                {
                    labelGameText.text = LJGlobal.Version;
                }
            }

            // 游戏配置信息

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(Cymevel.Mercenary2.Data.LJDataGlobal.IdDtGameInfo, OnDataQueried,
             new LJData.QPAll()));

        }

        /// <summary>
        /// Only a game-info result is handled. An UpdateState of 2 skips the update check:
        /// resources are prepared and Login is requested at once. Any other value hands control to
        /// ResUpdateManager, whose CanGo flag Update polls.
        /// </summary>
        void OnDataQueried(LJData data)
        {
            if (data is LJDtGameInfo)
            {
                mLJDtGameInfo = data as LJDtGameInfo;
                if (mLJDtGameInfo.UpdateState == 2)
                {

                    LJGame.Instance.SendMessage(this, MsgTarget.Resource, new LJMsgResPrepare());
                    LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
                    {
                        NextState = MainStateEnum.Login
                    } );
                }else
                {
                    LJGame.Instance.ResUpdateManager.BeginResUpdateCheck();
                }
            }
        }
        /** <summary>
         * 加载完成回调
         * </summary> */
        private void OnWWWLoading(LJResWWW www)
        {
            // Calls that arrive before the request has finished return early, so the comparison
            // runs only on a completed response.
            if (!www.IsDone)
            {
                return;
            }

            if (!string.IsNullOrEmpty(www.Error))
            {
            }

            CompareLocalAndServerRes(www);
        }
        private bool InitResServer()
        {

            return LJResGameUrl.Load();
        }

        /** Override */
        public override void Update()
        {
            // Polled every frame; the switch to CheckResource is sent on any frame where CanGo is
            // true while this state is current.
            if (LJGame.Instance.ResUpdateManager.CanGo)
            {
                if (LJResGlobalInternal.IsEditor)
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
                    {
                        NextState = MainStateEnum.CheckResource
                    } );
                }
                else
                {
                    LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
                    {
                        NextState = MainStateEnum.CheckResource
                    } );
                }
            }
        }

        /** Override */
        public override void Leave()
        {

        }

        /// <summary>
        /// Takes the server table text, loads the local packet table and the local resource table,
        /// then queues every entry that needs updating and starts the downloads.
        /// </summary>
        public void CompareLocalAndServerRes(LJResWWW www)
        {
            mServerRes = www.Text;
            string path;
            if (LJResGlobalInternal.IsEditor)
            {
                path = LJResPath.GetResEditorPath("CResource", ResTypeEnum.Config);
            }
            else
            {
                // On device the resource path combines the name with the numeric value of the
                // Configs pack type; the editor reads a .txt asset from its editor path.
                path = LJResPath.GetResLocalPath(string.Format("{0}/{1}", "CResource", (byte)ResPackTypeEnum.Configs), ResTypeEnum.Config);
            }

            TextAsset res;
            if (LJResGlobalInternal.IsEditor)
            {
                res = Resources.LoadAssetAtPath<TextAsset>(string.Format("{0}.txt", path));
            }
            else
            {
                res = Resources.Load(path) as TextAsset;
            }
            // The packet table is needed to map each entry's PacketId to the packet type and name
            // used in download paths.
            string pathPK = LJResPath.GetResLocalPath(string.Format("{0}/{1}", "CPacket", (byte)ResPackTypeEnum.Configs), ResTypeEnum.Config);

            TextAsset resPk = Resources.Load(pathPK) as TextAsset;
            System.IO.StringReader reader2 = new System.IO.StringReader(resPk.text);
            mLocalPacketInfo = new LJResPacketInfo();
            mLocalPacketInfo.Load(reader2.ReadToEnd());
            reader2.Close();
            string pathRes = Application.persistentDataPath + mRes;
            // A server table saved by an earlier successful run is preferred over the bundled one,
            // so entries that were already downloaded no longer count as outdated.
            if (File.Exists(pathRes))
            {
                StreamReader sr = File.OpenText(pathRes);
                mLocalResInfo = new LJResInfo();
                mLocalResInfo.Load(sr.ReadToEnd());
                sr.Close();
            }
            else
            {
                System.IO.StringReader reader = new System.IO.StringReader(res.text);
                mLocalResInfo = new LJResInfo();
                mLocalResInfo.Load(reader.ReadToEnd());
            }

            mServerResInfo = new LJResInfo();
            mServerResInfo.Load(mServerRes);

            Dictionary<int, LJResTab> resTabs = mServerResInfo.GetResTabs();
            // Example: the server has id 5 at v3 and id 7 at v1, and the local table has id 5 at
            // v2. Both ids are queued, 5 because 3 > 2 and 7 because it is missing. An equal or
            // lower version is not queued.
            foreach (var item in resTabs)
            {
                if (!mLocalResInfo.GetResTabs().ContainsKey(item.Key))
                {
                    NeedUpdateRes.Add(item.Key);
                }
                else if (item.Value.VersionNum > mLocalResInfo.GetResTabs()[item.Key].VersionNum)
                {
                    NeedUpdateRes.Add(item.Key);
                }
            }
            DownloadRes();
        }

        private void DownloadRes()
        {

            foreach (var item in NeedUpdateRes)
            {
                if (mServerResInfo.GetResTabs().ContainsKey(item))
                {
                    LJPacketTab packetTab = mLocalPacketInfo.GetPacketTab(mServerResInfo.GetResTabs()[item].PacketId);
                    // The name is "<type number>/<packet name>/<id><extension>". For example, type
                    // 3, packet "ui", id 12 and extension ".x" give "3/ui/12.x". Ids not found in
                    // the server table are skipped.
                    string name = string.Format("{0}/{1}/{2}{3}", (byte)packetTab.Type, packetTab.Name, item, LJResPktEditor.GetResFileExtension(packetTab.Type));
                    mDownloadNames.Add(name);
                }
            }
            LJCoroutiner.StartCoroutine(DownloadAllAndSave());
        }

        /// <summary>
        /// Steps through each file's inner enumerator and passes along what it yields, so one file
        /// finishes before the next starts. The save step runs after the last file.
        /// </summary>
        private IEnumerator DownloadAllAndSave()
        {
            mDownloadFailed = false;
            foreach (string name in mDownloadNames)
            {
                IEnumerator download = DownLoadFromServer(name);
                while (download.MoveNext())
                {
                    yield return download.Current;
                }
            }
            SaveServerConfig();
        }

        private void SaveServerConfig()
        {
            // If any download failed, the old table on disk is kept, so those entries are detected
            // as outdated again next time. Either way the state moves on to CheckResource.
            if (!mDownloadFailed)
            {
                string pathResfinal = Application.persistentDataPath + mRes;
                StreamWriter outFile = new StreamWriter(pathResfinal);
                outFile.Write(mServerRes);
                outFile.Flush();
                outFile.Close();
            }

            LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
                {
                    NextState = MainStateEnum.CheckResource
                } );
        }

        private void GetRealFileName(string filename)
        {
        }

        /// <summary>
        /// 单个文件的下载
        /// </summary>
        private IEnumerator DownLoadFromServer(string resPath)
        {
            // The URL is ResourceUrl plus "/" plus the name plus ".assetbundle". The file is
            // written under the same relative path: "3/ui/12" is saved as
            // persistentDataPath/3/ui/12.assetbundle after creating persistentDataPath/3/ui if
            // needed.
            string url = mLJDtGameInfo.GameUrls.ResourceUrl + "/" + resPath + ".assetbundle";
            WWW www = new WWW(url);

            if (www == null)
                yield break;

            // Waits one frame per check until the request completes, instead of yielding the WWW
            // object itself.
            while (!www.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                // Only this file is skipped; the remaining names still download, but the flag
                // prevents the table from being saved.
                mDownloadFailed = true;
                yield break;
            }
            string savePath = Application.persistentDataPath + "/" + resPath + ".assetbundle";
            string paths = Path.GetDirectoryName(resPath);
            string dicPath = Application.persistentDataPath + "/" + paths;
            if (!Directory.Exists(dicPath))
            {
                Directory.CreateDirectory(dicPath);
            }
            File.WriteAllBytes(savePath, www.bytes);
        }

        /// <summary>
        /// The editor uses the fixed URL field and a device uses LJResGameUrl.Url. On an error it
        /// returns without storing anything.
        /// </summary>
        private IEnumerator GetServerConfig()
        {
            string url;
            if (LJResGlobalInternal.IsEditor)
            {
                url = mURL;
            }
            else
            {
                url = LJResGameUrl.Url;
            }
            WWW www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                string urlTex = www.text;
                yield break;
            }
            if (string.IsNullOrEmpty(www.text) == false)
            {
                mServerCfg = www.text;
                www.Dispose();
                www = null;
            }
        }
    }
}

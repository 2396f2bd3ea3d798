using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Data.Net;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;

namespace Cymevel.Mercenary2.Main.Internal
{
    /// <summary>
    /// Resource updates. BeginResUpdateCheck fetches the update list (ResUpdateList.txt under the
    /// game config's ResourceUrl, the layout LJResUpdateList reads) and compares it with the list
    /// saved after the last update. Entries that must be loaded at start (force_update) are
    /// downloaded before CanGo; the others are downloaded when a priority is asked for
    /// (ShowUpdatePanelWithPriority). Downloads go to persistentDataPath under their path.
    /// </summary>
    public class LJResUpdateManager
    {
        private const string ListName = "ResUpdateList.txt";
        private const float DiskSpaceReserve = 0;

        private UpdateResState state = UpdateResState.enum_UpdateRes_CheckVersion;
        private string resourceUrl = string.Empty;
        private LJResUpdateList localList = new LJResUpdateList();
        private LJResUpdateList serverList = null;
        private List<LJUpdateRes> pending = new List<LJUpdateRes>();
        private bool downloading = false;
        private List<KeyValuePair<int, Action>> priorityCallbacks = new List<KeyValuePair<int, Action>>();

        public LJNetManager NetMgr { get; set; }

        /// <summary>
        /// True once the start-up updates are done and the game may go on.
        /// </summary>
        public bool CanGo { get; private set; }

        /// <summary>
        /// The update state the server keeps for the player.
        /// </summary>
        public string UpdateStat { get; set; }

        /// <summary>
        /// A player who already had the downloadable resources before.
        /// </summary>
        public bool IsOldPlayer { get; set; }

        public bool InterputByDiskSpace { get; private set; }

        /// <summary>
        /// Bytes per second of the running download.
        /// </summary>
        public float DownloadSpeed { get; private set; }

        /// <summary>
        /// Below this speed (bytes per second) the panel shows a slow-network hint.
        /// </summary>
        public float LowSpeedValue { get; private set; }

        public List<float> DownloadSpeeds { get; private set; }

        public LJResUpdateManager()
        {
            DownloadSpeeds = new List<float>();
            UpdateStat = string.Empty;
        }

        private string LocalListPath
        {
            get { return Path.Combine(Application.persistentDataPath, ListName); }
        }

        public void BeginResUpdateCheck()
        {
            CanGo = false;
            state = UpdateResState.enum_UpdateRes_CheckVersion;
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtGameInfo, OnGameInfo, new LJData.QPAll()));
        }

        private void OnGameInfo(LJData data)
        {
            LJDtGameInfo info = data as LJDtGameInfo;
            if (info == null)
            {
                return;
            }
            LowSpeedValue = info.LowSpeedValue;
            resourceUrl = info.GameUrls != null ? info.GameUrls.ResourceUrl : null;
            if (string.IsNullOrEmpty(resourceUrl))
            {
                // No update server: play with the resources at hand.
                state = UpdateResState.enum_UpdateRes_Done;
                CanGo = true;
                return;
            }
            if (File.Exists(LocalListPath))
            {
                localList.Init(File.ReadAllText(LocalListPath));
            }
            LJCoroutiner.StartCoroutine(FetchList());
        }

        private IEnumerator FetchList()
        {
            WWW www = new WWW(resourceUrl + "/" + ListName);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning("LJResUpdateManager: no update list: " + www.error);
                state = UpdateResState.enum_UpdateRes_Done;
                CanGo = true;
                yield break;
            }
            serverList = new LJResUpdateList();
            serverList.Init(www.text);
            serverList.SetRawData(www.bytes);
            state = UpdateResState.enum_UpdateRes_UpdateCompare;
            pending = serverList.CompareToOlderVersion(localList);
            pending.Sort((a, b) => a.priority.CompareTo(b.priority));
            state = UpdateResState.enum_UpdateRes_Updating;
            CheckDiskSpace();
        }

        public void Update()
        {
            if (state != UpdateResState.enum_UpdateRes_Updating || downloading || InterputByDiskSpace)
            {
                return;
            }
            LJUpdateRes next = NextToDownload();
            if (next != null)
            {
                LJCoroutiner.StartCoroutine(Download(next));
                return;
            }
            if (!CanGo && GetRealNeedUpdateNum(0) == 0)
            {
                CanGo = true;
            }
            RunPriorityCallbacks();
            if (pending.Count == 0)
            {
                state = UpdateResState.enum_UpdateRes_Done;
                serverList.SaveFile(LocalListPath);
            }
        }

        /// <summary>
        /// The start-up entries first, then the entries of any priority asked for.
        /// </summary>
        private LJUpdateRes NextToDownload()
        {
            foreach (LJUpdateRes res in pending)
            {
                if (res.force_update != 0)
                {
                    return res;
                }
                foreach (KeyValuePair<int, Action> kv in priorityCallbacks)
                {
                    if (res.priority <= kv.Key)
                    {
                        return res;
                    }
                }
            }
            return null;
        }

        private IEnumerator Download(LJUpdateRes res)
        {
            downloading = true;
            float start = Time.realtimeSinceStartup;
            WWW www = new WWW(resourceUrl + "/" + res.path);
            yield return www;
            downloading = false;
            if (!string.IsNullOrEmpty(www.error))
            {
                res.retried++;
                if (res.retried > 3)
                {
                    Debug.LogWarning("LJResUpdateManager: giving up " + res.path + ": " + www.error);
                    pending.Remove(res);
                }
                yield break;
            }
            string savePath = Path.Combine(Application.persistentDataPath, res.path);
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            File.WriteAllBytes(savePath, www.bytes);
            float seconds = Mathf.Max(Time.realtimeSinceStartup - start, 0.001f);
            DownloadSpeed = www.bytes.Length / seconds;
            pending.Remove(res);
        }

        private void RunPriorityCallbacks()
        {
            for (int i = priorityCallbacks.Count - 1; i >= 0; i--)
            {
                KeyValuePair<int, Action> kv = priorityCallbacks[i];
                if (IsPriorityDone(kv.Key))
                {
                    priorityCallbacks.RemoveAt(i);
                    if (kv.Value != null)
                    {
                        kv.Value();
                    }
                }
            }
        }

        /// <summary>
        /// Entries of this priority or a more urgent one still to download (0: the start-up ones).
        /// </summary>
        public int GetRealNeedUpdateNum(int priority)
        {
            int count = 0;
            foreach (LJUpdateRes res in pending)
            {
                if (priority == 0 ? res.force_update != 0 : res.priority <= priority)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Entries of this priority to download in this update, done or not.
        /// </summary>
        public int GetNeedUpdateNum(int priority)
        {
            if (serverList == null)
            {
                return 0;
            }
            int count = 0;
            foreach (LJUpdateRes res in serverList.CompareToOlderVersion(localList))
            {
                if (priority == 0 ? res.force_update != 0 : res.priority <= priority)
                {
                    count++;
                }
            }
            return count;
        }

        public bool IsPriorityDone(int priority)
        {
            return GetRealNeedUpdateNum(priority) == 0;
        }

        /// <summary>
        /// Downloads the entries up to this priority, showing the update panel, and calls back when
        /// they are all there.
        /// </summary>
        public void ShowUpdatePanelWithPriority(int priority, Action callback = null)
        {
            priorityCallbacks.Add(new KeyValuePair<int, Action>(priority, callback));
            if (IsPriorityDone(priority))
            {
                RunPriorityCallbacks();
                return;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIResUpdate, new LJMsgUIShow.MsgArg()));
        }

        /// <summary>
        /// Stops downloading while the disk is too full for the remaining entries.
        /// </summary>
        public void CheckDiskSpace()
        {
            long need = 0;
            foreach (LJUpdateRes res in pending)
            {
                if (res.size > 0)
                {
                    need += res.size;
                }
            }
            long free = long.MaxValue;
            try
            {
                free = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath))).AvailableFreeSpace;
            }
            catch (Exception)
            {
            }
            InterputByDiskSpace = need + DiskSpaceReserve > free;
        }

        public void ContinueDownload()
        {
            InterputByDiskSpace = false;
        }

        /// <summary>
        /// Frees the space kept by partly downloaded entries.
        /// </summary>
        public void RemoveReserve()
        {
            DownloadSpeeds.Clear();
        }
    }
}

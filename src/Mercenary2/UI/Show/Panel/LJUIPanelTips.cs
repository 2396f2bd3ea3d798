/*
 * Shows short floating tip texts in up to three child slots named LJUITips1 to LJUITips3. SetData
 * drops empty or duplicate texts and queues the rest, holding at most three at a time. Every half
 * second OnUpdate takes one queued tip and places it in the first inactive slot, replaying that
 * slot's alpha and position tweens. When an alpha tween finishes, every slot whose alpha tween is
 * no longer enabled is deactivated, which makes it free again. Show rebuilds the slot map and
 * empties the queue each time the panel opens.
 */
using UnityEngine;
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelTips : LJUIPanel
    {
        /// <summary>
        /// Prefix of the slot child names: slot i is found as TIPSNAME + (i + 1), so slot 0 is
        /// "LJUITips1".
        /// </summary>
        public const string TIPSNAME = "LJUITips";

        /// <summary>
        /// Caps both the number of slots and the length of the queue.
        /// </summary>
        private const int TIPSCOUNT = 3;

        /// <summary>
        /// Minimum gap in seconds between two tips appearing.
        /// </summary>
        private const float STEPTIME = 0.50f;

        private LJUIDataTips oldDataTips = null;

        private float nextFireTime = 0.0f;

        public Dictionary<int, Transform> tipsMap = new Dictionary<int, Transform>();

        private BetterList<LJUIDataTips> dataList = new BetterList<LJUIDataTips>();



        public LJUIPanelTips(int id) : base(id)
		{

		}

		public override void IntialValues()
		{
			this.SetPanelDepth(209);
		}


        public override void OnUpdate()
        {
            base.OnUpdate();
            // For example, a tip shown at Time.time 10.2 sets the next fire time to 10.7. If no
            // slot is free, ShowTips returns without popping and the tip is retried half a second
            // later.
            if (this.dataList.size > 0 && Time.time > this.nextFireTime)
            {
                this.nextFireTime = Time.time + STEPTIME;
                ShowTips();
            }

        }

        public void initTips()
        {
            // Any tips still queued from before are discarded on every Show.
            dataList.Release();
            tipsMap.Clear();

            Transform tipsItem = null;

            string item = string.Empty;

            int index = 0;

            for (int i = 0; i < TIPSCOUNT; i++)
            {
                index = i + 1;
                item = TIPSNAME + index;
                tipsItem = FindChild(item, this.cachedTransform);
                if (tipsItem == null)
                {
                    continue;
                }
                // Slots start inactive because GetCanUseTipsItem treats an inactive slot as free.
                tipsItem.gameObject.SetActive(false);
                tipsMap.Add(i, tipsItem);
                this.SetTweenAlphaEvent(tipsItem);
            }
        }

        public void SetTweenAlphaEvent(Transform trans)
        {
            if (trans == null)
            {
                return;
            }

            GameObject obj = trans.gameObject;

            TweenAlpha alpha = obj.GetComponent<TweenAlpha>();

            if (alpha == null)
            {
                return;
            }

            // Each slot's alpha tween reports its end to OnTweenFinished, which is what hides the
            // slot again.
            alpha.SetOnFinished(this.OnTweenFinished);

        }
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            // Same position that SetPanelRoot applies.
            this.cachedTransform.localPosition = new Vector3(0, 0, -1000);
            initTips();           
            return true;
        }


        void OnTweenFinished()
        {
            setTipsItemsVisble();
        }

        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                if (data is LJUIDataTips)
                {
                    LJUIDataTips tipsData = data as LJUIDataTips;

                    if (string.IsNullOrEmpty(tipsData.Content))
                    {
                        return false;
                    }
                    
                    addDataToList(tipsData);
                }
            }
            // Returns false on every path, including after the tip has been queued.
            return false;
        }

        private void addDataToList(LJUIDataTips tipsData)
        {
            foreach (LJUIDataTips data in this.dataList)
            {
                // A tip whose content matches one already waiting is ignored.
                if (data.Content.CompareTo(tipsData.Content) == 0)
                {
                    return;
                }
            }

            // When three tips are already waiting, a new one is dropped.
            if (this.dataList.size >= TIPSCOUNT)
            {
                return;
            }

            this.dataList.Add(tipsData);
        }

        private void showNewTips(int index,string content)
        {
            if (content.Length < 1)
            {
                return;
            }

            tipsMap[index].gameObject.SetActive(true);

            UILabel label = tipsMap[index].GetComponentInChildren<UILabel>();

            if (label == null)
            {
                return;
            }

            label.text = content;

            // Restarting the tweens makes a reused slot fade and move again from the start.
            this.resetTweenAlpha(tipsMap[index]);


        }

        private void resetTweenAlpha(Transform trans)
        {
            TweenAlpha alpha = trans.GetComponent<TweenAlpha>();
            TweenPosition position = trans.GetComponent<TweenPosition>();

            if (alpha == null)
            {
                return;
            }

            alpha.ResetToBeginning();
            alpha.PlayForward();
            position.ResetToBeginning();
            position.PlayForward();

        }

        public void ShowTips()
        {
            int count = this.dataList.size;
            if (count < 1)
            {
                return;
            }

            int canUseIndex = this.GetCanUseTipsItem();

            if (canUseIndex == -1)
            {
                return;
            }

            LJUIDataTips data = null;

            // BetterList.Pop removes and returns the last element, so the most recently queued tip
            // is shown first.
            data = this.dataList.Pop();

            this.showNewTips(canUseIndex, data.Content);

        }

        public int GetCanUseTipsItem()
        {
            for (int i = 0; i < 3; i++)
            {
                if (tipsMap[i].gameObject.activeSelf == false)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Runs at the end of any single tween but checks all slots. A slot is hidden only when its
        /// alpha tween has disabled itself.
        /// </summary>
        public void setTipsItemsVisble()
        {
            TweenAlpha alphaTween = null;

            for (int i = 0; i < TIPSCOUNT; i++)
            {
                alphaTween = tipsMap[i].GetComponent<TweenAlpha>();
                if (alphaTween == null)
                {
                    continue;
                }

                if (!alphaTween.enabled)
                {
                    this.tipsMap[i].gameObject.SetActive(false);
                }
            }
        }

        public override void SetPanelRoot(Transform parent)
        {
            base.SetPanelRoot(parent);
            // Keeps the panel at z = −1000 whenever it is attached to a new root.
            this.cachedTransform.localPosition = new Vector3(0, 0, -1000);
        }
	}
}

/*
 * Shows a scrollable list of the player's heroes so that one can be chosen as the player's
 * portrait. On show, the panel sends a data query for the player with OnDataQuery as its callback.
 * OnDataQuery stores the result and calls FillData, which rebuilds the list items, pairs each item
 * with a HeroPhotoWrapper holding its icon, and tags each item's button with the hero id. A click
 * parses that id back, sends a change-photo operation to the data layer and raises
 * PhotoBtnClickEvent.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Cymevel.Mercenary2.UI.Show.Panel {
    /**
     * 改变头像panel
     * */

    public class LJUIPanelHead : LJUIPanel {
        #region --字段--
        //事件名
        public const string PhotoBtnClickEvent = "PhotoBtnClickEvent";

        //容器
        GameObject _goScrollList;                       // 滚动列表

        //滚动控件
        LJUIScrollist _scrollListPhoto;                 // 头像列表
        /// <summary>
        /// FillData looks up each item as this prefix plus its index, so the first hero's item is
        /// LJUIHerosIcon0.
        /// </summary>
        private const string BasePhotoItemName = "LJUIHerosIcon";

        //数据
        private LJDtPlayerMe _playerMe;                 // 主角信息
        #endregion

        #region --构造函数--
        public LJUIPanelHead(int id) : base(id) {         
        
        }
        #endregion

        #region --虚方法--

        public override void IntialValues() {
            // The list stays hidden until data arrives; this line requires the child to exist,
            // because .gameObject is read without a null check.
            _goScrollList = FindChild("LJUIScrollHeroList", cachedTransform, false).gameObject;
            _scrollListPhoto = FindWidget<LJUIScrollist>("LJUIScrollHeroList");
            NGUITools.SetActive(_goScrollList, false);
        }

        public override void OnPanelShow() {

            // The query asks for the base and hero parts of the player data, and the reply is
            // delivered to OnDataQuery.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                        new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery,
                        new LJDtPlayer.QPBase(), new LJDtPlayer.QPHero()));
        }

        public override void Destroy() {
            if (!isScaleDone) {
                delayDestroy = true;
                return;
            }

            _goScrollList = null;
            _scrollListPhoto = null;
            _playerMe = null;
            // Each wrapper destroys its icon widget before the list is cleared and dropped.
            if (_allPhoto != null) {
                for (int i = 0; i < _allPhoto.Count; i++) {
                    _allPhoto[i].Release();
                    _allPhoto[i] = null;
                }
                _allPhoto.Clear();
                _allPhoto = null;
            }

            base.Destroy();
        }
        #endregion

        /// <summary>
        /// Pairs a hero id with the icon widget of its list item, so the icon can be destroyed when
        /// the panel is torn down.
        /// </summary>
        class HeroPhotoWrapper {
            public int HeroId;
            public LJUIImage IconPhoto;          // 英雄头像

            public HeroPhotoWrapper() {
            }

            public void FillData(int heroId, int photoIconId) {
                HeroId = heroId;
                if (IconPhoto != null)
                    IconPhoto.SetIcon(photoIconId);
            }

            public void Release() {
                if (IconPhoto != null) {
                    IconPhoto.Destroy();
                    IconPhoto = null;
                }
            }
        }
        private List<HeroPhotoWrapper> _allPhoto = new List<HeroPhotoWrapper>();          // 英雄头像

        /// <summary>
        /// A reply that is not an LJDtPlayerMe leaves _playerMe unchanged, so an earlier result, if
        /// any, is used to refill the list.
        /// </summary>
        private void OnDataQuery(LJData data) {   //获取主角数据
            if (data is LJDtPlayerMe) {
                LJDtPlayerMe dataMe = data as LJDtPlayerMe;
                _playerMe = dataMe;

            }

            //填充数据
            if (_playerMe != null)
                FillData();
        }

        /// <summary>
        /// 填充数据
        /// </summary>
        private void FillData() {

            //显示滚动控件
            NGUITools.SetActive(_goScrollList, true);

            // Clearing both the wrappers and the scroll items first means a repeated reply
            // rebuilds the list rather than appending to it.
            _allPhoto.Clear();         //清空英雄头像集合

            _scrollListPhoto.ClearItem();       //清空英雄头像滚动控件
            int count = _playerMe.Heros.Count;
            _scrollListPhoto.CreateItems(count, BasePhotoItemName);

            for (int i = 0; i < _playerMe.Heros.Count; i++) {

                var hero = _playerMe.Heros[i];
                int heroID = hero.Id;
                int photoIconID = hero.Tab.IconResId;

                string baseName = BasePhotoItemName + i;
                HeroPhotoWrapper heroPhoto = new HeroPhotoWrapper();
                heroPhoto.IconPhoto = _scrollListPhoto.FindWidget<LJUIImage>(baseName, "LJUIImageHeroIcon");
                heroPhoto.FillData(heroID, photoIconID);
                _allPhoto.Add(heroPhoto);

                //创建按钮
                LJUIButton btnHeroPhoto = _scrollListPhoto.FindWidget<LJUIButton>(baseName, "LJUIButtonHeros");
                // The hero id travels as a string in userData and is parsed back with
                // Convert.ToInt32 on click; for example, hero 1024 is stored as "1024" and read
                // back as 1024.
                btnHeroPhoto.userData = heroID.ToString();
                btnHeroPhoto.AddMsgHandler(OnPhotoBtnClick);
            }

            _scrollListPhoto.RefreshLayout();//设置滚动布局

        }

        private void OnPhotoBtnClick(object obj) {

            LJUIButton btn = obj as LJUIButton;
            int heroId = Convert.ToInt32(btn.userData);

            //消息通知改变头像
            LJDtPlayer.OPCharChangePhoto op = new LJDtPlayer.OPCharChangePhoto();
            op.HeroId = heroId;

            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                                new LJMsgDtOperation(LJDataGlobal.IdDtPlayerMe, op));

            //消息通知切换头像
            SendMessage(PhotoBtnClickEvent);
        }
    }
}

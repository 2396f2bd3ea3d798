/*
 * Drives the plunder map screen, which shows one page of resource points at a time in a 3D scene
 * seen through the ResourceCamera. IntialValues binds the widgets for each slot and the buttons,
 * then queries player data and the current page of resource-fight data. OnDataQuery waits until
 * both have arrived, then calls FillData, which labels each slot and places a cloned ore model
 * under the slot's scene anchor. OnUpdate then walks the same resource list on each update,
 * switching shield, battle and countdown displays as server time passes the defense and
 * exploration end times. Arrows, swipes, the jump box and Refresh all go through ChangePage, whose
 * data reply re-enters OnDataQuery.
 */
using System;
using Cymevel.Mercenary2.Behaviour;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using System.Collections.Generic;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Holds the widgets and scene objects for one resource slot on the map; upObj, dunObj and anim
    /// are filled in by FillData from the cloned ore model, the rest by IntialValues.
    /// </summary>
    public class ResourceOreInfo
    {
        public LJUILabel labMasterName;
        public LJUILabel labCountDown;
        public LJUIButton btnPoint;
        public LJUIImage imgHarvest;
        public LJUIImage imgFight;
        public LJUIImage imgShield;
        public GameObject imgOreDown;
        public GameObject upObj;
        public GameObject dunObj;
        public Animator anim;

        /// <summary>
        /// Only the three images get their own Destroy call; labels, the button and the scene
        /// objects are just dropped, since the scene clones are destroyed separately through the
        /// panel's temps list.
        /// </summary>
        public void Destroy()
        {
            if (labMasterName != null) {
                labMasterName = null;
            }
            if (labCountDown != null) {
                labCountDown = null;
            }
            if (btnPoint != null) {
                btnPoint = null;
            }
            imgOreDown = null;
            if (imgHarvest !=null) {
                imgHarvest.Destroy();
                imgHarvest =null;
            }
            if (imgShield !=null) {
                imgShield.Destroy();
                imgShield=null;
            }
            if (imgFight !=null) {
                imgFight.Destroy();
                imgFight=null;
            }
            upObj = null;
            dunObj = null;
        }
    }
    public class LJUIPanelPlunderMap : LJUIPanel
    {
        /// <summary>
        /// Ore models cloned by FillData for the current page, kept so ClearTempObject can destroy
        /// them before the next page is drawn or when the panel closes.
        /// </summary>
        List<GameObject> temps = new List<GameObject>();
        /// <summary>
        /// One entry per slot on a page, indexed by slot minus one; its length is ResPointNum, and
        /// every key-to-slot mapping below relies on that size.
        /// </summary>
        ResourceOreInfo[] resourceOreInfo;
        LJUIButton CloseBtn;
        LJUIButton RuleBtn;
        LJUIButton ShopBtn;
        LJUIButton SkipBtn;
        LJUIButton RecordBtn;
        LJUIButton buyTicketBtn;
        LJUIButton btnLeft;
        LJUIButton btnRight;
        LJUILabel PageLab;
        LJUILabel ResourceCountLab;
        LJUIInput InputSignNumber;

        LJDtResourceFight _resourceFight;
        LJDtPlayerMe _playerMe;
        LJBhvSlide _bhvSlide;

        GameObject ResourceOreBig;
        GameObject ResourceOreMidLight;
        GameObject ResourceOreMidNight;
        GameObject ResourceOreSmallLight;
        GameObject ResourceOreSmallNight;
        GameObject[] ResourcePoint;
        /// <summary>
        /// Scratch state for OnUpdate; Span keeps its value from one resource to the next and from
        /// one update to the next, because it is only assigned on some branches.
        /// </summary>
        TimeSpan Span;
        int index;
        int resourceId;

        public LJUIPanelPlunderMap(int id)
            : base(id)
        {
            
        }
        /// <summary>
        /// Setup order matters: the slot arrays and widget lookups must exist before ChangePage and
        /// the data queries, because their replies run FillData, which writes into resourceOreInfo
        /// and ResourcePoint.
        /// </summary>
        public override void IntialValues()
        {
            // Widget names carry a 1-based suffix, so array position i binds to the widgets named
            // with i + 1, for example position 0 to LJUIImageAttack1.
            resourceOreInfo = new ResourceOreInfo[LJUIUtils.Instance.GetGameMasterTab().ResPointNum];
            for (int i = 0; i < LJUIUtils.Instance.GetGameMasterTab().ResPointNum; i++)
            {
                resourceOreInfo[i] = new ResourceOreInfo();
                resourceOreInfo[i].imgFight = base.FindWidget<LJUIImage>("LJUIImageAttack" + (i + 1));
                resourceOreInfo[i].imgShield = base.FindWidget<LJUIImage>("LJUImageShield"+(i+1));
                resourceOreInfo[i].labMasterName = base.FindWidget<LJUILabel>("LJUILabelOreName" + (i + 1));
                resourceOreInfo[i].labCountDown = base.FindWidget<LJUILabel>("LJUILabelOreDown" + (i + 1));
                // imgOreDown is looked up as a child transform under this panel rather than as a
                // widget, so it is handled with GameObject.SetActive instead of the Visible
                // property.
                resourceOreInfo[i].imgOreDown = FindChild("LJUIImageOreDown" + (i + 1), cachedTransform, false).gameObject;
            }
            CloseBtn = base.FindWidget<LJUIButton>("LJUIButtonClose");
            CloseBtn.AddMsgHandler(OnCloseBtnClick);
            RuleBtn = base.FindWidget<LJUIButton>("LJUIButtonRule");
            RuleBtn.AddMsgHandler(OnRuleBtnClick);
            ShopBtn = base.FindWidget<LJUIButton>("LJUIButtonShop");
            ShopBtn.AddMsgHandler(OnShopBtnClick);
            SkipBtn = base.FindWidget<LJUIButton>("LJUIButtonSkip");
            SkipBtn.AddMsgHandler(OnSkipBtnClick);
            RecordBtn = base.FindWidget<LJUIButton>("LJUIButtonReset");
            RecordBtn.AddMsgHandler(OnRecordBtnClick);
            btnLeft = base.FindWidget<LJUIButton>("LJUIButtonLeft");
            btnLeft.AddMsgHandler(OnClickLeftEvent);
            btnRight = base.FindWidget<LJUIButton>("LJUIButtonRight");
            btnRight.AddMsgHandler(OnClickRightEvent);
            PageLab = base.FindWidget<LJUILabel>("LJUILabelPageNumber");
            InputSignNumber = FindWidget<LJUIInput>("LJUIInputSignNumber");

            // These scene objects act as templates; FillData clones them per resource, so they
            // must already be present in the loaded scene when the panel initialises.
            ResourceOreBig = GameObject.Find("ZY_kuang_Big_Light");
            ResourceOreMidLight = GameObject.Find("ZY_kuang_Middle_light");
            ResourceOreMidNight = GameObject.Find("ZY_kuang_Middle_Night");
            ResourceOreSmallLight = GameObject.Find("ZY_kuang_Small_Light");
            ResourceOreSmallNight = GameObject.Find("ZY_kuang_Small_Night");
            // ResourcePoint[i] is the scene anchor for slot i + 1; cloned ores are parented under
            // it, and OnClick identifies a slot by comparing a clicked ore's parent against these
            // entries.
            ResourcePoint = new GameObject[LJUIUtils.Instance.GetGameMasterTab().ResPointNum];
            for (int i = 0; i < LJUIUtils.Instance.GetGameMasterTab().ResPointNum;i++ )
            {
                ResourcePoint[i] = GameObject.Find("ResourcePoint" + (i + 1));
            }
            // Swipes on the resource camera page the map through OnSlideLeft and OnSlideRight; if
            // the camera object has no LJBhvSlide, paging works only through the buttons and the
            // jump box.
            GameObject go = GameObject.Find("ResourceCamera");
            _bhvSlide = go.GetComponent<LJBhvSlide>();
            if (_bhvSlide != null)
            {
                _bhvSlide.SetSlideLeftCallback (new LJBhvSlide.SlideMethod(OnSlideLeft));
                _bhvSlide.SetSlideRightCallback(new LJBhvSlide.SlideMethod(OnSlideRight));
            }
            // Page 0 means no page has been chosen yet, so the first visit opens page 1; otherwise
            // the map reopens on the page last shown, which FillData stores back into CurrentPage.
            if (LJUIDataResourceFight.Instance.CurrentPage == 0)
            {
                LJUIDataResourceFight.Instance.CurrentPage = 1;
            }
            // The init path asks for CurrentPage as it is, without clamping, because
            // _resourceFight, and with it the page count, is not loaded yet.
            ChangePage(0, true);
            // Player data is requested separately; FillData needs its CharId to tell the player's
            // own points from others.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, new DataQueryHandler(OnDataQuery), new LJDtPlayer.QPBase()));

            // The map's 3D camera replaces the city camera, and clicks on 3D objects seen by it
            // are routed to OnClick until Destroy unregisters them.
            LJCameraManager.Instance.SetVisible("ResourceCamera", true);
            LJCameraManager.Instance.SetVisible("CityMainCamera", false);
            LJCameraManager.Instance.Register3DUIClickEvent("ResourceCamera",OnClick);
            LJUIDataResourceFight.Instance.CurrentMapUI = this;
        }
        /// <summary>
        /// Shared reply handler for both queries; it may run in either order, and each later
        /// resource-fight reply, from any page change, arrives here again and redraws the map once
        /// the player data is present.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtResourceFight)
            {
                _resourceFight = data as LJDtResourceFight;
                LJUIDataResourceFight.Instance.ResourceTotalPoint = _resourceFight.PointCount;
            }
            if (data is LJDtPlayerMe) {
                _playerMe = data as LJDtPlayerMe;
            }

            // Drawing waits for both pieces of data, because FillData reads _playerMe.CharId as
            // well as the resource list.
            if (_resourceFight != null && _playerMe != null) {
                FillData();
            }
        }

        private void OnCloseBtnClick(object obj)
        {
            SendMessage(CloseBtnClickEvent);
        }
        /// <summary>
        /// Opens the shared tips panel; the tips type is set on the shared sign data first so that
        /// panel knows to show the resource-fight rules.
        /// </summary>
        private void OnRuleBtnClick(object obj)
        {
            LJUIDataSign.Instance.wordsTipsType = WordsTipsType.ResourceFightRule;
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUITipsInfo, arg));
        }
        private void OnShopBtnClick(object obj)
        {
            LJUIDataShop.Instance.GoToShop(LJShopType.ShopResource);
        }
        /// <summary>
        /// The jump box takes an absolute page number, while ChangePage takes an offset, so the
        /// current page is subtracted; ChangePage then clamps the result.
        /// </summary>
        private void OnSkipBtnClick(object obj)
        {
            string strInput = InputSignNumber.GetText();
            int index = 0;
            if (int.TryParse(strInput, out index))
            {
                // Example: typing 5 while on page 2 passes 3, giving page 5, or the last page if
                // there are fewer than 5 pages.
                ChangePage (index - LJUIDataResourceFight.Instance.CurrentPage, false);
            }
            else
            {
                LJUIUtils.Instance.ShowUIErrorInfo(195, string.Empty);
            }
            // The input is cleared whether or not the number parsed, so a bad entry shows error
            // 195 once and leaves an empty box.
            InputSignNumber.SetText(string.Empty);
        }
        private void OnRecordBtnClick(object obj)
        {
            LJMsgUIShow.MsgArg arg = new LJMsgUIShow.MsgArg();
            arg.IsModel = true;
            arg.IsCloseAuto = true;
            LJGame.Instance.SendMessage(this, MsgTarget.UI, new LJMsgUIShow(LJUIGlobal.IdUIPlunderRecord, arg));
        }
        private void OnClickLeftEvent(object obj) {
            ChangePage (-1, false);
        }
        private void OnClickRightEvent(object obj)
        {
            ChangePage (1, false);
        }
        /// <summary>
        /// With bInit true it re-requests CurrentPage unchanged; otherwise it needs _resourceFight
        /// loaded, clamps CurrentPage + addPage to the range 1 to PointCount / ResPointNum, and
        /// sends nothing if the page would not change.
        /// </summary>
        private void ChangePage(int addPage, bool bInit)
        {
            LJDtResourceFight.QPCharResourceInfo qp = new LJDtResourceFight.QPCharResourceInfo ();
            if (bInit)
            {
                // Refresh asks the data layer for new data instead of a cached page, so this path
                // is also used to update the page being shown.
                qp.Page = LJUIDataResourceFight.Instance.CurrentPage;
                qp.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtResourceFight, new DataQueryHandler(OnDataQuery), qp));
            }
            else
            {
                // Clamping order: the lower bound is applied first, then the upper one; for
                // example PointCount 30 and ResPointNum 10 give 3 pages, so page 3 plus 1 becomes
                // 4, is clamped to 3, and returns because it equals the current page.
                int page = LJUIDataResourceFight.Instance.CurrentPage + addPage;
                if (page <= 0)
                {
                    page = 1;
                }
                // The page count uses integer division, so points beyond a full page of
                // ResPointNum are not counted as an extra page.
                if (page > _resourceFight.PointCount / LJUIUtils.Instance.GetGameMasterTab().ResPointNum)
                {
                    page = _resourceFight.PointCount / LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                }
                if (!bInit &&  LJUIDataResourceFight.Instance.CurrentPage == page) {
                    return;
                }
                qp.Page = page;
                qp.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtResourceFight, new DataQueryHandler(OnDataQuery), qp));
            }
        }

        /// <summary>
        /// Handles clicks on 3D objects seen by the resource camera; only ore clones, whose names
        /// still contain the template prefix, are acted on.
        /// </summary>
        private void OnClick(GameObject clickObj)
        {
            if(clickObj.name.Contains("ZY_kuang"))
            {
                int i=0;
                foreach(GameObject obj in ResourcePoint)
                {
                    // i counts anchors in order, so a match means the clicked ore sits in slot i +
                    // 1; the loop breaks after the first matching anchor.
                    if(clickObj.transform.parent.gameObject==ResourcePoint[i])
                    {
                        if(_resourceFight.ResourceMsgs!=null)
                        {
                            int index=0;
                            foreach(KeyValuePair<string,LJResourceInfo>pair in _resourceFight.ResourceMsgs)
                            {
                                // Same key-to-slot folding as in OnUpdate, so that the resource
                                // shown in slot i + 1 is found by its server key.
                                int key=int.Parse(pair.Key);
                                if(key>LJUIUtils.Instance.GetGameMasterTab().ResPointNum)
                                {
                                    index=key%LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                                }
                                else
                                {
                                    index=key;
                                }
                                if(index==0)
                                {
                                    index=LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                                }
                                // The full server key, not the slot number, is stored as
                                // resourceIndex, so the panel that opens next can tell which point
                                // was chosen on any page.
                                if(i+1==index)
                                {
                                    LJUIDataResourceFight.Instance.resourceIndex=key.ToString();
                                    // A point panel kept from before shows the new point, as the
                                    // slide menu's points do.
                                    if (LJUIDataResourceFight.Instance.CurrentMainUI != null)
                                    {
                                        LJUIDataResourceFight.Instance.CurrentMainUI.Refresh();
                                    }
                                    // Opens the point's main panel and sends a hide request for
                                    // the status panel, with different flags for each call.
                                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderMain, true, false, true,null);  
                                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIPlunderStatus, false, false,false,null);
                                }
                            }
                        }
                        break;

                    }
                    i++;
                } 
            }
        }
        
        
        
        /// <summary>
        /// While the panel's scale animation is still running, destruction is postponed by setting
        /// delayDestroy and returning without releasing anything.
        /// </summary>
        public override void Destroy()
        {
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            // Each slot releases its own images before the array is dropped; null entries are
            // skipped.
            if (resourceOreInfo !=null) {
                foreach (ResourceOreInfo info in resourceOreInfo) {
                    if (info != null) {
                        info.Destroy();
                    }
                }
            }

            resourceOreInfo = null;
            CloseBtn = null;
            RuleBtn = null;
            ShopBtn = null;
            SkipBtn = null;
            RecordBtn = null;
            buyTicketBtn = null;
            btnLeft = null;
            btnRight = null;
            PageLab = null;
            ResourceCountLab = null;
            InputSignNumber = null;
            _resourceFight = null;
            _playerMe = null;
            _bhvSlide = null;
            // Cloned ore models are scene objects, not children of the panel, so they are
            // destroyed explicitly here.
            ClearTempObject();
            // The click handler and the CurrentMapUI link are removed so nothing calls back into
            // this destroyed panel.
            LJCameraManager.Instance.UnRegister3DUIClickEvent("ResourceCamera", OnClick);
            LJUIDataResourceFight.Instance.CurrentMapUI = null;
            base.Destroy();
        }

        /// <summary>
        /// On each update it reconciles every slot on the page with the server clock: defense
        /// countdown, exploration countdown, or the finished-exploration state with the resources
        /// that can be taken. It reads dunObj, upObj and anim, which only FillData assigns.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            // Nothing is drawn until the first resource-fight reply has arrived.
            if (_resourceFight == null || _resourceFight.ResourceMsgs == null) {
                return;
            }
            foreach (KeyValuePair<string, LJResourceInfo> pair in _resourceFight.ResourceMsgs) {
                resourceId = int.Parse(pair.Key);
                // Server keys run across all pages, so each key is folded into a 1-based slot on
                // the page: with ResPointNum 10, key 23 gives 3, key 20 gives 0 which becomes 10,
                // and key 7 stays 7; index - 1 is then the array position.
                if (resourceId > LJUIUtils.Instance.GetGameMasterTab().ResPointNum)
                {
                    index = resourceId % LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                }
                else
                {
                    index = resourceId;
                }
                if (index == 0) {
                    index = LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                }

                // Only points that belong to someone show countdowns; an unowned point just has
                // its ore-down marker hidden.
                if (pair.Value.IsBelong)
                {
                    // Defense has expired, so the shield object is hidden and the exploration
                    // state decides what the slot shows.
                    if (pair.Value.DefendEndTime < LJTime.ServerTime)
                    {
                        if (resourceOreInfo[index - 1].dunObj.activeInHierarchy)
                        {
                            resourceOreInfo[index - 1].dunObj.SetActive(false);
                        }
                        // Still exploring: the marker is shown, the battle and shield icons are
                        // hidden, and Span becomes the time left to explore, which the shared
                        // countdown code below shows.
                        if (pair.Value.ExplorEndTime>LJTime.ServerTime)
                        {                     
                            if (!resourceOreInfo[index - 1].imgOreDown.activeInHierarchy)
                            {
                                resourceOreInfo[index - 1].imgOreDown.SetActive(true);
                            }
                            resourceOreInfo[index - 1].imgFight.Visible = false;
                            resourceOreInfo[index - 1].imgShield.Visible = false;
                            // TimeSpan from subtracting two times; for example 90 minutes left
                            // with a ResPointCountDown of 60 shows the countdown without the color
                            // tag.
                            Span = pair.Value.ExplorEndTime - LJTime.ServerTime;
                        }
                        else
                        {
                            // Exploration has ended; this block runs while the marker is still
                            // active and switches the slot to its finished look.
                            if (resourceOreInfo[index - 1].imgOreDown.activeInHierarchy)
                            {
                                // The battle icon is offered only on points that belong to another
                                // character.
                                if (pair.Value.CharId != _playerMe.CharId)
                                {
                                    resourceOreInfo[index - 1].imgFight.Visible = true;
                                }
                                else {
                                    resourceOreInfo[index - 1].imgFight.Visible = false;
                                }
                                resourceOreInfo[index - 1].imgShield.Visible = false;
                                // The animator is reset to its default pose and stopped, and the
                                // speed-up marker is hidden, since exploration has ended.
                                resourceOreInfo[index - 1].anim.Rebind();
                                if (resourceOreInfo[index - 1].anim.enabled)
                                {
                                    resourceOreInfo[index - 1].anim.enabled = false;
                                }
                                if (resourceOreInfo[index - 1].upObj.activeInHierarchy)
                                {
                                    resourceOreInfo[index - 1].upObj.SetActive(false);
                                }

                                // An empty CharId shows the click-to-open text; the player's own
                                // name gets a color tag.
                                if (!string.IsNullOrEmpty(pair.Value.CharId))
                                {                                        
                                    if(_playerMe.CharId == pair.Value.CharId)
                                    {
                                        resourceOreInfo[index - 1].labMasterName.SetText("[fffa00]" + pair.Value.Name, 0);
                                    }
                                    else
                                    {
                                        resourceOreInfo[index - 1].labMasterName.SetText(pair.Value.Name, 0);
                                    }
                                }
                                else
                                {
                                    resourceOreInfo[index - 1].labMasterName.SetText(LJUIUtils.Instance.GetString("PlunderClickOpen"), 0);
                                }
                                // Other players' points show the amount that can be taken,
                                // CurrentResNum times ResPointSneakBenifit rounded with "#0"; the
                                // player's own point shows the raw CurrentResNum.
                                if (pair.Value.CharId != _playerMe.CharId)
                                {
                                   resourceOreInfo[index - 1].labCountDown.SetText((pair.Value.CurrentResNum * LJUIUtils.Instance.GetGameMasterTab().ResPointSneakBenifit).ToString("#0"), 0);
                                }
                                else {
                                    resourceOreInfo[index - 1].labCountDown.SetText(pair.Value.CurrentResNum.ToString(), 0);
                                }
                                // Skips the shared countdown code below, so the resource amount
                                // just written is not overwritten by a countdown.
                                continue;
                            }
                        }
                    }
                    else
                    {                        
                        // Defense is still running: the marker and shield are shown, the battle
                        // icon is hidden, and Span becomes the time left on defense.
                        if(!resourceOreInfo[index - 1].imgOreDown.activeInHierarchy)
                        {
                            resourceOreInfo[index - 1].imgOreDown.SetActive(true);
                        }
                        resourceOreInfo[index - 1].imgFight.Visible = false;
                        resourceOreInfo[index - 1].imgShield.Visible = true;
                        Span = pair.Value.DefendEndTime - LJTime.ServerTime;
                        if (!resourceOreInfo[index - 1].dunObj.activeInHierarchy)
                        {
                            resourceOreInfo[index - 1].dunObj.SetActive(true);
                        }
                    }
  
                    // Countdowns longer than ResPointCountDown minutes are shown as is; shorter
                    // ones get a color tag as a warning.
                    if (Span.TotalMinutes > LJUIUtils.Instance.GetGameMasterTab().ResPointCountDown)
                    {
                        resourceOreInfo[index - 1].labCountDown.SetText(LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(Span), 0);
                    }
                    else {
                        resourceOreInfo[index - 1].labCountDown.SetText("[ff1010]"+LJUIUtils.Instance.GetCountDownTimeWithoutSeconds(Span), 0);
                    }
                }
                else
                {
                    // Unowned point: only the marker is hidden; the labels keep whatever FillData
                    // wrote.
                    if (resourceOreInfo[index - 1].imgOreDown.activeInHierarchy)
                    {
                        resourceOreInfo[index - 1].imgOreDown.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys every ore clone from the last FillData and empties the list, so repeated
        /// redraws do not stack models on the anchors.
        /// </summary>
        private void ClearTempObject()
        {
            if (temps.Count != 0)
            {
                foreach (GameObject obj in temps)
                {
                    UnityEngine.Object.Destroy(obj);
                }
                temps.Clear();
            }
        }

        /// <summary>
        /// Public hook that redraws the current page from new data, through the same path as the
        /// first load.
        /// </summary>
        public void Refresh() {
            ChangePage(0, true);
        }

        /// <summary>
        /// Swipes are ignored while the point's main panel is open, and they only page when the
        /// matching arrow is visible, so a swipe cannot go further than the arrows allow.
        /// </summary>
        private void OnSlideLeft()
        {
            if (LJUIDataResourceFight.Instance.OpenPlunderMainUI)
            {
                return;
            }
            if (btnLeft.Visible) {
                ChangePage (-1, false);
            }
        }

        private void OnSlideRight()
        {
            if (LJUIDataResourceFight.Instance.OpenPlunderMainUI)
            {
                return;
            }
            if (btnRight.Visible) {
                ChangePage (1, false);
            }
        }

        /// <summary>
        /// Redraws the page from the latest reply: page label, arrow visibility, the two labels of
        /// each slot and a new ore clone under each slot's anchor. The per-slot objects that
        /// OnUpdate reads come from here.
        /// </summary>
        private void FillData()
        {
            ClearTempObject();
            // Shows "page/total" with the same integer-division total that ChangePage clamps to,
            // for example 2/3 for page 2 of 30 points at 10 per page.
            PageLab.SetText(_resourceFight.Page + "/" + (_resourceFight.PointCount / LJUIUtils.Instance.GetGameMasterTab().ResPointNum), 0);

            LJUIDataResourceFight.Instance.CurrentPage = _resourceFight.Page;
            // The server's page becomes the current page, so later offsets in ChangePage start
            // from what is actually shown.
            if (LJUIDataResourceFight.Instance.CurrentPage == 1)   // first_page
            {
                btnLeft.Visible = false;
                btnRight.Visible = true;
            }
            else if (LJUIDataResourceFight.Instance.CurrentPage == _resourceFight.PointCount / LJUIUtils.Instance.GetGameMasterTab().ResPointNum)
            {
                // On the last page only the right arrow is hidden. When there is a single page,
                // the first-page branch wins and the right arrow stays visible; pressing it clamps
                // back to page 1 and sends nothing.
                btnLeft.Visible = true;
                btnRight.Visible = false;
            }
            else
            {
                btnLeft.Visible = true;
                btnRight.Visible = true;
            }
            // Each resource goes through the same key-to-slot folding as in OnUpdate, so it lands
            // in slot 1 to ResPointNum of this page.
            if (_resourceFight.ResourceMsgs != null)
            {
                int resourceindex = 0;
                int key=0;
                GameObject temp = null;
                foreach (KeyValuePair<string, LJResourceInfo> pair in _resourceFight.ResourceMsgs)
                {
                    key=int.Parse(pair.Key);
                    if(key>LJUIUtils.Instance.GetGameMasterTab().ResPointNum)
                    {
                        resourceindex=key%LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                    }
                    else
                    {
                    resourceindex=key;
                    }
                    if(resourceindex==0)
                    {
                        resourceindex=LJUIUtils.Instance.GetGameMasterTab().ResPointNum;
                    }
                    LJResourceInfo info = pair.Value;
                    
                    // Owned points show the owner's name, with a color tag for the player's own;
                    // unowned points show the remaining amount, or the click-to-open text when it
                    // is 0.
                    if (info.IsBelong)
                    {
                        if(_playerMe.CharId==info.CharId)
                        {
                            resourceOreInfo[resourceindex - 1].labMasterName.SetText("[fffa00]" + pair.Value.Name, 0);
                        }
                        else
                        {
                            resourceOreInfo[resourceindex - 1].labMasterName.SetText(info.Name, 0);
                        }
                        // This placeholder text is replaced by OnUpdate with a countdown or a
                        // resource amount.
                        resourceOreInfo[resourceindex - 1].labCountDown.SetText(info.ExplorEndTime.ToString(), 0);
                        resourceOreInfo[resourceindex - 1].imgOreDown.SetActive(true);
                    }
                    else
                    {
                        // A zero CurrentResNum is treated as an unopened point and shows the
                        // click-to-open text instead of the number 0.
                        if (info.CurrentResNum != 0)
                        {
                            resourceOreInfo[resourceindex - 1].labMasterName.SetText(info.CurrentResNum.ToString(), 0);
                        }
                        else
                        {
                            resourceOreInfo[resourceindex - 1].labMasterName.SetText(LJUIUtils.Instance.GetString("PlunderClickOpen"), 0);
                        }
                        resourceOreInfo[resourceindex - 1].imgOreDown.SetActive(false);
                    }
                    // ResourceType selects the template: 1 is the big ore; 2 and 3 pick the Light
                    // variant for slots 1 to 5 and the Night variant for slot 6 and above.
                    if (info.ResourceType == 1)
                    {
                        temp = UnityEngine.Object.Instantiate(ResourceOreBig) as GameObject;
                    }
                    else if (info.ResourceType == 2)
                    {
                        if (resourceindex < 6)
                        {
                            temp = UnityEngine.Object.Instantiate(ResourceOreMidLight) as GameObject;
                        }
                        else
                        {
                            temp = UnityEngine.Object.Instantiate(ResourceOreMidNight) as GameObject;
                        }
                    }
                    else if (info.ResourceType == 3)
                    {
                        if (resourceindex < 6)
                        {
                            temp = UnityEngine.Object.Instantiate(ResourceOreSmallLight) as GameObject;
                        }                                              
                        else                                           
                        {                                              
                            temp = UnityEngine.Object.Instantiate(ResourceOreSmallNight) as GameObject;
                        }
                    }
                    // The clone is attached to the slot's anchor with its local position reset to
                    // zero and its local scale reset to one, so it sits exactly on the anchor.
                    if (temp != null)
                    {
                        temp.transform.parent = ResourcePoint[resourceindex-1].transform;
                        temp.transform.localPosition = Vector3.zero;
                        temp.transform.localScale = Vector3.one;
                        // The clone's UP child is shown only while a speed-up is on and
                        // exploration has not yet ended.
                        resourceOreInfo[resourceindex - 1].upObj = FindChild("UP", temp.transform, false).gameObject;
                        if (info.IsOpenSpeed&&info.ExplorEndTime>LJTime.ServerTime)
                        {
                            resourceOreInfo[resourceindex - 1].upObj.SetActive(true);
                        }
                        else
                        {
                            resourceOreInfo[resourceindex - 1].upObj.SetActive(false);
                        }
                        // The clone's Dun child is shown while the defense end time is still ahead
                        // of server time; OnUpdate hides it once that time passes.
                        resourceOreInfo[resourceindex - 1].dunObj = FindChild("Dun", temp.transform, false).gameObject;
                        if (info.DefendEndTime > LJTime.ServerTime)
                        {
                            resourceOreInfo[resourceindex - 1].dunObj.SetActive(true);
                        }
                        else
                        {
                            resourceOreInfo[resourceindex - 1].dunObj.SetActive(false);
                        }
                        // The animator plays only on points held by a character that are still
                        // exploring; Rebind resets it before it is enabled or stopped.
                        resourceOreInfo[resourceindex - 1].anim = temp.GetComponentInChildren<Animator>();
                        if (resourceOreInfo[resourceindex - 1].anim != null)
                        {
                            resourceOreInfo[resourceindex - 1].anim.Rebind();
                            if (!string.IsNullOrEmpty(info.CharId) && info.ExplorEndTime > LJTime.ServerTime)
                            {
                                resourceOreInfo[resourceindex - 1].anim.enabled = true;
                            }
                            else
                            {
                                resourceOreInfo[resourceindex - 1].anim.enabled = false;
                            }
                        }
                        // Recorded so the next FillData or Destroy removes this clone through
                        // ClearTempObject.
                        temps.Add(temp);
                    }
                }
            }
        }
    }
}

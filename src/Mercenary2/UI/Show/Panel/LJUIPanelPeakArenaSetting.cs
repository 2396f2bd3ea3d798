/*
 * Lets the player fill five seats per team with owned heroes, for either a peaked arena lineup
 * (three teams) or an alliance world lineup (two teams), each in a defend or a challenge variant.
 * Show sends data queries, and OnDataQuery caches the replies. Once player data and mode data are
 * both present, it loads the saved challenger teams, builds the roster list, and shows the current
 * team's seats and, in challenge states, the enemy slots. Roster and seat clicks animate
 * LJReadyHeroWrapper copies, which call back into the panel to fill or clear the
 * LJFightHeroWrapper seats. AdjustMemberTeam then writes the seat order into the team lists on the
 * cached data object. The Next button steps through the teams, then validates them and either
 * saves the lineup or raises an event for the owner.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Four parallel collections carry the state. _myhero and _seatPosition are the five seats of
    /// the team on screen, indexed by seat. _Enemy holds the five opposing slots. _defendHero is
    /// the roster, one entry per owned hero, in the same order as _fightHeros. A roster entry's
    /// SeatIndex is not -1 only while its hero sits in the team currently shown.
    /// </summary>
    public class LJUIPanelPeakArenaSetting : LJUIPanel
    {
        /// <summary>
        /// A roster entry in the scrolling hero list. It never leaves the list. To seat or unseat
        /// its hero, it animates a temporary clone of its GameObject between the list item and a
        /// seat position, and it keeps the seat it occupies in _seatIndex.
        /// </summary>
        protected class LJReadyHeroWrapper{
            
            /// <summary>
            /// Records which kind of move is in flight, so OnMoveOver knows which finishing steps
            /// to run when the animation callback arrives.
            /// </summary>
            private enum AnimState
            {
                Idle,
                MoveEnter,
                MoveLeave,
                MoveLeft,
                MoveRight
            }
            /// <summary>
            /// Passed as the speed argument of LJUIActionUtils.MoveIconAction: one value for
            /// entering a seat, one for leaving it, and one for sliding to a neighbouring seat.
            /// </summary>
            private const float MoveEnterSpeed = 0.3f;
            private const float MoveLeaveSpeed = 0.2f;
            private const float MoveSideSpeed = 0.3f;
            private const float AlphaSpeed = 0.1f; 
            
            /// <summary>
            /// -1 means no hero. HeroUnitUI only overwrites it for a positive id, so an empty call
            /// leaves the previous value in place.
            /// </summary>
            public int      heroid = -1;
            public GameObject           Go;
            public int           _Index;
            public LJUILabel            LabelLevel;
            /// <summary>
            /// Five star images. Star i is shown when i is less than the hero's star count.
            /// </summary>
            public LJUIImage[]          IconStar = new LJUIImage[5];
            public LJUIImage            IconPhoto;
            public LJUIImage            IconQuality;
            public LJUIImage            IconSelected;
            public LJUILabel            LabelTeam;
            public LJUIImage            imgShare;
            /// <summary>
            /// Fight power cached from the hero data. For seats, UpdateFightPower sums this value
            /// across _myhero.
            /// </summary>
            public int nPower;

            /// <summary>
            /// Stand position from the hero table. GetSuitableSeatIndex compares against it to keep
            /// seats ordered by ascending stand position.
            /// </summary>
            public int StandPosition;

            /// <summary>
            /// -1 while not seated; otherwise 0 to 4, an index into both _myhero and _seatPosition.
            /// </summary>
            private int                 _seatIndex = -1;
            private AnimState           _animState = AnimState.Idle;
            /// <summary>
            /// Assigned only in HeroUnitUI with a positive hero id. The Move methods dereference
            /// it, so they need that call to have happened first.
            /// </summary>
            private LJUIPanelPeakArenaSetting  _panel;
            /// <summary>
            /// The animated clone. It exists only while a move is running and is destroyed in
            /// OnMoveOver. If a new move starts before then, the existing clone is reused from
            /// wherever it currently is.
            /// </summary>
            private GameObject          _copy;

            /// <summary>
            /// The setter changes the seat without any animation or seat update. InitDefendHero and
            /// ClearLastTeamSeat use it to sync the roster with team data that was loaded.
            /// </summary>
            public int SeatIndex{
                get{
                    return _seatIndex;
                }
                set{
                    _seatIndex = value;
                }
            }
            
            /// <summary>
            /// Fills the roster item. For a non-positive heroId it only shows imgShare and hides
            /// the stars, returning before heroid, _panel or StandPosition are touched. Otherwise
            /// it activates the item, and shows the team label and selection marker only for team 1
            /// to 3. Example: starCount 3 shows stars 0 to 2 and hides stars 3 and 4.
            /// </summary>
            public void HeroUnitUI(LJUIPanel panel, int team,int heroId,int heroIconId,int heroQuality,int heroLevel,int starCount, int startpos){
                if(heroId <= 0){
                    if (imgShare != null) imgShare.SetVisible(true);
                    for(int i = 0;i <  5;i ++)
                    {
                        LJUIImage _IconStar = IconStar[i];
                        if (_IconStar != null) _IconStar.SetVisible(false);
                    }
                    return;
                }

                if (imgShare != null) imgShare.SetVisible(false);
                
                heroid = heroId;
                _panel = panel as LJUIPanelPeakArenaSetting;
                this.StandPosition = startpos;
                UIUtils.SetActive(Go,true);

                if(LabelLevel != null)
                {
                    LabelLevel.SetText(heroLevel.ToString());
                }
                
                if(IconPhoto != null){
                    IconPhoto.SetIcon(heroIconId);
                }
                // IconSelected is used here without its own null check, so it must be bound
                // whenever LabelTeam is. InitFinghterHeroCtrl binds both.
                if(LabelTeam != null && team >= 1 && team <= 3)
                {
                    IconSelected.SetVisible(true);
                    LabelTeam.SetVisible(true);
                    string teamString = string.Format(LJUIUtils.Instance.GetString("PeakedTeam"),team);
                    LabelTeam.SetText(teamString); 
                }
                else if(LabelTeam != null)
                {
                    LabelTeam.SetVisible(false);
                }
                if(IconQuality != null){
                    // The sprite name is the fixed prefix followed by the quality number; quality
                    // 4, for example, gives "UINewIconHeroQuality4".
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + (int)heroQuality);
                }
                
                for(int i = 0; i < 5; i++){
                    LJUIImage img = IconStar[i];
                    if(img != null){
                        if(i < starCount){
                            img.SetVisible(true);
                        }else{
                            img.SetVisible(false);
                        }
                    }
                }
            }

            public void Selected()
            {
                if(IconSelected != null)
                {
                    IconSelected.SetVisible(true);
                }
            }
            public void unSelected()
            {
                if (IconSelected != null)
                {
                    IconSelected.SetVisible(false);
                }
            }
            /// <summary>
            /// Called after a membership change with the value from GetTeamID. A value of 1 to 3
            /// shows the formatted team text, and -1 hides the label. The selection marker is not
            /// changed here.
            /// </summary>
            public void RefreshTeam(int nTeam)
            {
                if(LabelTeam != null)
                {
                    LabelTeam.SetVisible(true);
                    string teamString = string.Empty;
                    if (nTeam >= 1 && nTeam <= 3)
                    {
                        teamString = string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), nTeam);
                        LabelTeam.SetText(teamString);
                    }
                    else
                    {
                        LabelTeam.SetVisible(false);
                    }

                }
            }
            
            /// <summary>
            /// Seats the hero at the given seat. A new clone starts at the list item's own
            /// position, with the "Tx_Ui_Getout" child switched on in both the item and the clone.
            /// The seat is filled in data right away but kept hidden until OnMoveOver reveals it,
            /// so the clone appears to land in it.
            /// </summary>
            public void MoveEnter(int seat){
                
                if(_copy == null){
                    _copy = UIUtils.CopyObject(Go);
                    Transform trans = Go.transform.FindChild("Tx_Ui_Getout");
                    trans.gameObject.SetActive(true);

                    Transform trans1 = _copy.transform.FindChild("Tx_Ui_Getout");
                    trans1.gameObject.SetActive(true);

                    HideCopyObjectSomthing(_copy);
                }
                Selected();
                // The seat index must be set before the panel calls below, because both the target
                // position and the seat visibility are read through it.
                _seatIndex = seat;
                _animState = AnimState.MoveEnter;
                _panel.InitFightHero2DefendHero(seat,heroid);
                _panel.SetSeatVisible(_seatIndex,false);
                
                Vector3 start  = _copy.transform.position;
                Vector3 target = _panel.GetSeatWorldPositon(_seatIndex);
                
                LJUIActionUtils.MoveIconAction(_copy,start,target,MoveEnterSpeed,OnMoveOver);
            }
            
            /// <summary>
            /// Sends the hero from its seat back to the list item. It does nothing when the hero is
            /// not seated. A new clone is placed on the seat first, so the animation starts there
            /// and not from the list.
            /// </summary>
            public void MoveLeave(){
                if(_seatIndex == -1){
                    return;
                }
                
                if(_copy == null){
                    _copy = UIUtils.CopyObject(Go);
                    _copy.transform.position = _panel.GetSeatWorldPositon(_seatIndex);
                    HideCopyObjectSomthing(_copy);
                }
                unSelected();
                // The seat is released before the animation, so CheckValidSeatCount and
                // GetSeatHeroWrapper already treat the seat as free while the clone is still
                // flying.
                _seatIndex = -1;
                _animState = AnimState.MoveLeave;
                // The seat wrapper is cleared immediately, and its nPower becomes 0. The displayed
                // total is only recomputed in OnMoveOver.
                _panel.ClearFightHeroWrapper(heroid);

                Vector3 start  = _copy.transform.position;
                Vector3 target = Go.transform.position;

                LJUIActionUtils.MoveIconAction(_copy, start, target, MoveLeaveSpeed, OnMoveOver);
            }
            
            /// <summary>
            /// Moves the hero one seat to a higher index; example: seat 2 becomes seat 3. A hero
            /// already in seat 4 cannot move. Callers shift a run of heroes from the highest seat
            /// downward, so each target seat has already been vacated when its neighbour moves in.
            /// </summary>
            public void MoveLeft(){
                if(_seatIndex == -1 || _seatIndex == 4){
                    return;
                }
                
                if(_copy == null){
                    _copy = UIUtils.CopyObject(Go);
                    _copy.transform.position = _panel.GetSeatWorldPositon(_seatIndex);
                    HideCopyObjectSomthing(_copy);
                }
                
                int id = heroid;
                _seatIndex ++;
                _animState = AnimState.MoveLeft;
                // First clears whichever seat shows this hero, then fills the new seat with the
                // same hero. The seat power therefore moves with the hero, and the team total
                // stays the same, which is why the side moves do not call UpdateFightPower.
                _panel.ClearFightHeroWrapper(heroid);
                _panel.InitFightHero2DefendHero(_seatIndex, id);
                _panel.SetSeatVisible(_seatIndex, false);

                Vector3 start = _copy.transform.position;
                Vector3 target = _panel.GetSeatWorldPositon(_seatIndex);
                LJUIActionUtils.MoveIconAction(_copy, start, target,MoveSideSpeed, OnMoveOver);
            }
            
            /// <summary>
            /// Moves the hero one seat to a lower index; example: seat 3 becomes seat 2. A hero in
            /// seat 0 cannot move. Used to close the gap left by a hero that leaves, with callers
            /// walking seats upward from the gap.
            /// </summary>
            public void MoveRight(){
                if(_seatIndex == -1 || _seatIndex == 0){
                    return;
                }
                
                if(_copy == null){
                    _copy = UIUtils.CopyObject(Go);
                    _copy.transform.position = _panel.GetSeatWorldPositon(_seatIndex);
                    HideCopyObjectSomthing(_copy);
                }
                
                int id = heroid;
                _seatIndex --;
                _animState = AnimState.MoveRight;
                _panel.ClearFightHeroWrapper(heroid);
                _panel.InitFightHero2DefendHero(_seatIndex, id);
                _panel.SetSeatVisible(_seatIndex, false);

                Vector3 start = _copy.transform.position;
                Vector3 target = _panel.GetSeatWorldPositon(_seatIndex);
                LJUIActionUtils.MoveIconAction(_copy, start, target, MoveSideSpeed, OnMoveOver);
            }

            /// <summary>
            /// Resets the hero id and power and hides the item. SeatIndex is left as it is.
            /// </summary>
            public void ClearHero()
            {
                heroid = -1;
                nPower = 0;
                UIUtils.SetActive(Go, false);
            }
            
            /// <summary>
            /// Completion callback from MoveIconAction. A null Go means the item is gone, so it
            /// returns without touching the panel. Entering recomputes power, reveals the seat and
            /// hides the "Tx_Ui_Getout" effect on the list item. Leaving only recomputes power.
            /// Side moves reveal the new seat. Every branch then destroys the clone and returns to
            /// Idle.
            /// </summary>
            public void OnMoveOver(){

              if(Go == null){
                  return;
              }
              
                switch(_animState){
                    case AnimState.MoveEnter:
                        _panel.UpdateFightPower();
                        _panel.SetSeatVisible(_seatIndex,true);
                        Transform trans = Go.transform.FindChild("Tx_Ui_Getout");
                        trans.gameObject.SetActive(false);
                        break;
                    
                    case AnimState.MoveLeave:
                        _panel.UpdateFightPower();
                        break;
                    
                    case AnimState.MoveLeft:
                        _panel.SetSeatVisible(_seatIndex, true);
                        break;
                    
                    case AnimState.MoveRight:
                        _panel.SetSeatVisible(_seatIndex, true);
                        break;
                }
                
                GameObject.Destroy(_copy);
                _copy = null;
                
                _animState = AnimState.Idle;
            }

            public void SetVisible(bool visible)
            {
                UIUtils.SetActive(Go, visible);
            }
            
            /// <summary>
            /// Hides the selection marker and the team label on the clone while it flies. Both
            /// children are dereferenced directly, so the item layout must contain
            /// "LJUIImageSelect" and "LJUILabelArmy".
            /// </summary>
            private void HideCopyObjectSomthing(GameObject copyObject){
                GameObject select = LJUIUtils.Instance.FindChild("LJUIImageSelect",copyObject.transform).gameObject;
                UIUtils.SetActive(select,false);

                GameObject army = LJUIUtils.Instance.FindChild("LJUILabelArmy", copyObject.transform).gameObject;
                UIUtils.SetActive(army, false);
            }
        }

        /// <summary>
        /// One fixed slot, used both for a seat of the current team (_myhero) and for an enemy slot
        /// (_Enemy). heroid is -1 while the slot is empty.
        /// </summary>
        protected class LJFightHeroWrapper{
            
            public int heroid = -1;
            public int nPower;
            public GameObject Go;
            public LJUILabel  LabelLevel;
            public LJUIImage[] IconStar = new LJUIImage[5];
            public LJUIImage IconPhoto;
            public LJUIImage IconQuality;
            public LJUIImage IconSelected;
            public LJUIImage imgShare;
            /// <summary>
            /// When set, HeroUnitUI calls the panel's ResetNGUITable with this name after the star
            /// visibility has changed.
            /// </summary>
            public string TableName;

            /// <summary>
            /// Unlike the roster version, this always activates the slot first. An empty call
            /// (heroId of 0 or less) therefore leaves a visible slot with its contents hidden and
            /// imgShare shown, which is how InitEnemyHero blanks enemy slots by passing -1.
            /// </summary>
            public void HeroUnitUI(LJUIPanel panel, int team,int heroId,int heroIconId,int heroQuality,
                int heroLevel,int starCount, int startpos)
            {
                UIUtils.SetActive(Go, true);
                if (heroId <= 0)
                {
                    ClearVisible();
                    if (imgShare != null) imgShare.SetVisible(true);
                    return;
                }

                heroid = heroId;
                if (LabelLevel != null)
                {
                    LabelLevel.Visible = true;
                    LabelLevel.SetText(heroLevel.ToString());
                }
                if (imgShare != null) imgShare.SetVisible(false);

                if (IconPhoto != null)
                {
                    IconPhoto.Visible = true;
                    IconPhoto.SetIcon(heroIconId);
                }
                if (IconQuality != null)
                {
                    IconQuality.Visible = true;
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + (int)heroQuality);
                }

                for (int i = 0; i < 5; i++)
                {
                    LJUIImage img = IconStar[i];
                    if (img != null)
                    {
                        if (i < starCount)
                        {
                            img.SetVisible(true);
                        }
                        else
                        {
                            img.SetVisible(false);
                        }
                    }
                }

                // Runs only on the filled path, after all stars have been toggled for this hero.
                if (!string.IsNullOrEmpty(TableName))
                {
                    panel.ResetNGUITable(TableName);
                }
                
            }
            
            /// <summary>
            /// Hides the level, portrait, quality frame and stars but leaves the slot's GameObject
            /// active.
            /// </summary>
            private void ClearVisible(){
                if(LabelLevel != null){
                    LabelLevel.Visible = false;
                }
                if(IconPhoto != null){
                    IconPhoto.Visible = false;
                }
                if(IconQuality != null){
                    IconQuality.Visible = false;
                }
                
                for(int i = 0;i < 5;i ++){
                    LJUIImage img = IconStar[i];
                    if(img != null){
                       img.SetVisible(false);
                    }
                }
            }

            /// <summary>
            /// Empties the slot in data and hides it. UpdateFightPower then counts it as 0.
            /// </summary>
            public void ClearHero()
            {
                heroid = -1;
                nPower = 0;
                UIUtils.SetActive(Go, false);
            }

            public void SetVisible(bool visible)
            {
                UIUtils.SetActive(Go, visible);
            }

            /// <summary>
            /// Drops every reference and destroys the star images. Afterwards IconStar is null, so
            /// the wrapper cannot be filled again, and all five star entries must be non-null when
            /// this runs.
            /// </summary>
            public void Release()
            {
                Go = null;
                LabelLevel = null;
                IconPhoto = null;
                IconQuality = null;
                IconSelected = null;
                imgShare = null;
                for (int i = 0; i < IconStar.Length; i++)
                {
                    IconStar[i].Destroy();
                    IconStar[i] = null;
                }
                IconStar = null;
            }
        
        }


        /// <summary>
        /// Event names passed to SendMessage. The owner receives BtnSaveTeamEvent and
        /// BtnSaveAllianceTeamEvent once a defend lineup is submitted, and BtnNextTeamEvent and
        /// BtnNextAllianceWorldTeamEvent once a challenge lineup passes validation.
        /// </summary>
        public const string BtnNextTeamEvent = "BtnChallgneTeamEvent";
        public const string BtnNextAllianceWorldTeamEvent = "BtnNextAllianceWorldTeamEvent";
        public const string BtnSaveTeamEvent = "BtnSaveTeamEvent";
        public const string BtnSaveAllianceTeamEvent = "BtnSaveAllianceTeamEvent";

        /// <summary>
        /// Index of the hero filter tab. 0 shows every hero, and any other value is compared with
        /// the hero's AttackRange in OnSelectHeroTab.
        /// </summary>
        private int _selectedTabIndex;
        /// <summary>
        /// The hero being acted on between a roster click and its confirmation dialog.
        /// OperatorLeaveTeam resets it to -1.
        /// </summary>
        private int _selectedHeroID = -1;
        /// <summary>
        /// 1-based team number. The team tab index is always this value minus 1.
        /// </summary>
        private int _curTeamIndx = 1;

        /// <summary>
        /// Roster item i is named this prefix followed by i. The item button's userData holds i as
        /// a string, which indexes both _defendHero and _fightHeros.
        /// </summary>
        private const string _ItemName = "LJUIButtonSelectHero";
        private LJUIScrollist     _scrollListHero;
        private LJUIButton        _btnBack;
        private LJUIButton        _btnNext;
        private LJUITab _tabGroup;
        private LJUITab _tabGroupTeam;
        private LJUILabel _LabelTeam1Num;
        private LJUILabel _LabelTeamZhanLI;

        private LJUILabel _enemyPanel;
        private LJUILabel _enemyPane2;
        
        /// <summary>
        /// Exactly five seats, created once in InitDefendHeroCtrl. The list index is the seat
        /// index.
        /// </summary>
        private List<LJFightHeroWrapper> _myhero = new List<LJFightHeroWrapper>();
        private List<LJFightHeroWrapper> _Enemy  = new List<LJFightHeroWrapper>();  
        /// <summary>
        /// Rebuilt on every data refresh and kept in the same order as the sorted _fightHeros.
        /// </summary>
        private List<LJReadyHeroWrapper> _defendHero = new List<LJReadyHeroWrapper>();

        private List<LJDtHero> _fightHeros = new List<LJDtHero>();

        /// <summary>
        /// Seat transforms, in the same order as _myhero, used as animation targets.
        /// </summary>
        List<Transform> _seatPosition = new List<Transform>();
        /// <summary>
        /// Set while a confirmation dialog is open. It blocks the Next button until the dialog
        /// callback clears it.
        /// </summary>
        private bool _isShowMsgBox;

        LJDtPlayerMe            _playerMe;
        LJDtPeakedNessArena     _Peakedness;
        LJDtAllianceBattle      _allianceWorld;
        /// <summary>
        /// Seconds since the last accepted seat click. OnUpdate raises it up to 0.6, and seat
        /// clicks arriving earlier are ignored, so a seat's leave animation is not restarted
        /// mid-flight.
        /// </summary>
        private float _DelayTime;
        
        /// <summary>
        /// Snapshots of the five seat ids for team 1 and team 2 in challenge mode. Only the team on
        /// screen lives in _myhero, so SavePeakedChallgnerTeam combines these snapshots with the
        /// current seats when it persists the lineup.
        /// </summary>
        List<int> _tempHero1 = new List<int>(5);
        List<int> _tempHero2 = new List<int>(5);

        /// <summary>
        /// Set in IntialValues from the current fight type. It selects the two-team alliance flow
        /// instead of the three-team peaked flow in nearly every method.
        /// </summary>
        bool IsAllianceWorld = false;
        
        public LJUIPanelPeakArenaSetting(int id) : base(id){
        }

        /// <summary>
        /// Static, so its value is shared by every instance. Show resets it each time. Adjust and
        /// Adjusted edit defend teams, Challenge edits challenger teams, and the AllianceWorld
        /// values mirror these for the alliance flow.
        /// </summary>
        static PanelStates _panelstates = PanelStates.Adjust;
        /// <summary>
        /// Binds widgets and handlers once, before any data has arrived. The seats and enemy slots
        /// are built here because their count is fixed at five. The roster is built later in
        /// OnDataQuery, since its size depends on the heroes the player owns.
        /// </summary>
        public override void IntialValues(){
            _scrollListHero = FindWidget<LJUIScrollist>("LJUIScrollPanelHeroList");
            _btnBack = FindWidget<LJUIButton>("LJUIButtonClose");
            _btnNext = FindWidget<LJUIButton>("LJUIButtonAdjust");
            _tabGroup = FindWidget<LJUITab>("LJUITab");

            _tabGroupTeam = FindWidget<LJUITab>("LJUITabGroup");

            _LabelTeam1Num = FindWidget<LJUILabel>("LJUILabelTroops");

            _LabelTeamZhanLI = FindWidget<LJUILabel>("LJUILabelPowerInfo");

            this._enemyPanel = this.FindWidget<LJUILabel>("LJUILabelHostility", null, true);
            this._enemyPane2 = this.FindWidget<LJUILabel>("LJUILabelGuard", null, true);

            if (LJUIHelperFight.Instance.FightType == LJFightType.AllianceWorldFight)
            {
                IsAllianceWorld = true;
            }
            else
            {
                IsAllianceWorld = false;
            }

            // The alliance flow has only two teams, so the third team toggle is hidden.
            if (IsAllianceWorld)
            {
                Transform Blogpage2 = FindChild("3LJUIToggleSelect", this.cachedTransform, false);
                if (Blogpage2 != null)
                {
                    Blogpage2.gameObject.SetActive(false);
                }
            }

            
            InitDefendHeroCtrl();
            InitEnemyHeroCtrl();
            
            _btnBack.AddMsgHandler(OnBtnBackClick);
            
            _tabGroup.SelectTab(_selectedTabIndex);
            _tabGroup.AddMsgHandler(OnTabChange);

            _tabGroupTeam.SelectTab(_curTeamIndx - 1);
            _tabGroupTeam.AddMsgHandler(OnTeamTabChange);


            // The Next handler is chosen once, by mode, because IsAllianceWorld is fixed from here
            // on.
            if (!IsAllianceWorld)
            {
                _btnNext.AddMsgHandler(OnFightNextTeamClick);
            }
            else
            {
                _btnNext.AddMsgHandler(OnAllianceFightNextTeamClick);
            }
            
        }
        
        /// <summary>
        /// Resets the panel to team 1 and decides the state from the data singletons' defend-mode
        /// flags. A peaked panel stays in Adjust only when the defend flag is set; otherwise it is
        /// in Challenge. The defend states show the guard label and hide the enemy label and team
        /// number, and the challenge states do the reverse. It then queries player heroes, the bag
        /// and the mode's data, and all replies reach OnDataQuery.
        /// </summary>
        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
                return false;

            _DelayTime = 0;
            _isShowMsgBox = false;
            this._curTeamIndx = 1;
            this._tabGroupTeam.SelectTab(0);
            // Reset on every Show because the static field may still hold Adjusted or another
            // state from an earlier showing.
            _panelstates = PanelStates.Adjust;
            if (IsAllianceWorld)
            {
                if (!LJUIDataAllianceBattle.Instance.IsSetingAllianceWorldDefendMode)
                {
                    _panelstates = PanelStates.AllianceWorldChallenge;
                }
                else
                {
                    _panelstates = PanelStates.AllianceWorldAdjust;
                }

                if (_panelstates == PanelStates.AllianceWorldAdjust)
                {
                    this._enemyPanel.SetVisible(false);
                    this._enemyPane2.SetVisible(true);
                    this._LabelTeam1Num.SetVisible(false);
                }
                else
                {
                    this._enemyPanel.SetVisible(true);
                    this._enemyPane2.SetVisible(false);
                    this._LabelTeam1Num.SetVisible(true);
                }
            }
            else
            {
                 if (!LJUIDataArena.Instance.IsSetingPeakedDefendMode)
                {
                    _panelstates = PanelStates.Challenge;
                }

                if (_panelstates == PanelStates.Adjust)
                {
                    this._enemyPanel.SetVisible(false);
                    this._enemyPane2.SetVisible(true);
                    this._LabelTeam1Num.SetVisible(false);
                }
                else
                {
                    this._enemyPanel.SetVisible(true);
                    this._enemyPane2.SetVisible(false);
                    this._LabelTeam1Num.SetVisible(true);
                }
            }

            LJMsgDtQuery msg = new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,OnDataQuery
                ,new LJDtPlayer.QPHero(),new LJDtPlayerMe.QPBag());

            LJGame.Instance.SendMessage(this,MsgTarget.Data,msg);

            if (IsAllianceWorld)
            {
                // For the alliance flow a change handler is also registered, so that the
                // lineup-change result reaches OnDataChange. Destroy removes it.
                LJDtAllianceBattle.QPAllianceBattleInfo param = new LJDtAllianceBattle.QPAllianceBattleInfo();
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtAllianceBattle,OnDataQuery, param));
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtAllianceBattle,OnDataChange));
            }
            else
            {
                LJDtPeakedNessArena.QPPeakedNessArenaBase param = new LJDtPeakedNessArena.QPPeakedNessArenaBase();
                // Refresh is set on the peaked base query before it is sent.
                param.Refresh = true;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness,OnDataQuery, param));
                // Peaked challenge only: an operation is sent for the challenge record currently
                // selected in LJUIDataArena, the same index InitEnemyHero uses to find the
                // opponent.
                if (_panelstates == PanelStates.Challenge)
                {
                    LJDtPeakedNessArena.OPPeakTeamDefendHero opr = new LJDtPeakedNessArena.OPPeakTeamDefendHero();
                    opr.RecordIndex = LJUIDataArena.Instance.CurPeakRecordIndex;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtPeakedness, opr));
                }
            }
            
            return true;
        }

        /// <summary>
        /// Completes the alliance defend save: the save event is raised only when the lineup-change
        /// result appears among the changes. It is sent once for each matching entry in the list.
        /// </summary>
        void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            if (data is LJDtAllianceBattle)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam param = changeParams[i];
                    if (param is LJDtAllianceBattle.OPAllianceBattleChangLineupRes)
                    {
                        SendMessage(BtnSaveAllianceTeamEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the roster from the player's heroes. Each item's widgets are found by name, its
        /// button is wired to OnReadyHeroBtnClick, and its "Tx_Ui_Getout" effect is switched off.
        /// Items start inactive; InitFighterHero later fills and activates them.
        /// </summary>
        void InitFinghterHeroCtrl()
        {
            
            if (_playerMe == null)
            {
                return;
            }
            _defendHero.Clear();
            _fightHeros.Clear();
            for (int i = 0; i < _playerMe.Heros.Count; i++)
            {
                _fightHeros.Add(_playerMe.Heros[i]);
            }
            
            // With no heroes it returns here, after _defendHero has already been cleared.
            if (_fightHeros.Count <= 0) return;
            _scrollListHero.ClearItem();

            // SortFightHero empties the list passed to it and returns a new sorted one, so the
            // result must be assigned back.
            _fightHeros = SortFightHero(ref _fightHeros);
            if(_fightHeros.Count > 0)
            {
                _scrollListHero.CreateItems(_fightHeros.Count, _ItemName);
            }
            
            for(int i = 0;i < _fightHeros.Count;i ++){
                string ItemName = _ItemName + i;
                LJDtHero hero = _fightHeros[i];
                
                LJReadyHeroWrapper wrapper = new LJReadyHeroWrapper();
                wrapper.Go = FindChild(_ItemName+i,cachedTransform,false).gameObject;
                LJUIButton btn = FindWidget<LJUIButton>(_ItemName+i);
                btn.userData = i.ToString();
                btn.AddMsgHandler(OnReadyHeroBtnClick);
                Transform tranTex = wrapper.Go.transform.FindChild("Tx_Ui_Getout");
                if (tranTex != null)
                {
                    tranTex.gameObject.SetActive(false);
                }
                
                wrapper.heroid = hero.Id;
                
                wrapper.LabelLevel = _scrollListHero.FindWidget<LJUILabel>(ItemName, "LJUILabelSelectHeroLevel");
                wrapper.IconPhoto = _scrollListHero.FindWidget<LJUIImage>(ItemName, "LJUIImageHeroIcon");
                wrapper.IconQuality = _scrollListHero.FindWidget<LJUIImage>(ItemName, "LJUIImageSide");
                wrapper.IconSelected = _scrollListHero.FindWidget<LJUIImage>(ItemName, "LJUIImageSelect");
                wrapper.LabelTeam = _scrollListHero.FindWidget<LJUILabel>(ItemName, "LJUILabelArmy");

                // The selection marker starts hidden. HeroUnitUI shows it again for heroes that
                // belong to a team.
                wrapper.IconSelected.Visible = false; //Selected / Unselected
                
                // The star children are named "1LJUIImageEnemyStar" to "5LJUIImageEnemyStar", so j
                // runs from 1 and is stored at j-1.
                for(int j = 1;j <= 5;j ++){
                    string name = j + "LJUIImageEnemyStar";
                    wrapper.IconStar[j-1] = _scrollListHero.FindWidget<LJUIImage>(ItemName, name);
                }

                _defendHero.Add(wrapper);
                
               UIUtils.SetActive(wrapper.Go,false);
            }
            
        }

        /// <summary>
        /// Builds the five seats from "LJUIButtontHeroArena1" to "LJUIButtontHeroArena5". Each seat
        /// button's userData is its 0-based seat index, and each seat transform is added to
        /// _seatPosition in the same order. Seats start inactive.
        /// </summary>
        void InitDefendHeroCtrl()
        {
            for (int i = 1; i <= 5; i++)
            {
                string name = "LJUIButtontHeroArena"+i;
                LJFightHeroWrapper fightHero = new LJFightHeroWrapper();
                fightHero.Go = FindChild(name, cachedTransform, false).gameObject;
                LJUIButton btn = FindWidget<LJUIButton>(name);
                btn.userData = (i-1).ToString();
                btn.AddMsgHandler(OnSelectDefHeroBtnClick);

                // A seat's widgets are searched under the seat's own transform, with the seat
                // number appended to their names.
                fightHero.LabelLevel = this.FindWidget<LJUILabel>("LJUILabelHeroLevelArena" + i, FindChild(name), true);
                fightHero.IconPhoto = this.FindWidget<LJUIImage>("LJUIImageHeroIconArena" + i, FindChild(name), true);
                fightHero.IconQuality = this.FindWidget<LJUIImage>("LJUIImageHeroSideArena" + i, FindChild(name), true);

                for (int j = 1; j <= 5; j++)
                {
                    string Scornname = j + "LJUIImageArenaStar" + i;
                    fightHero.IconStar[j - 1] = this.FindWidget<LJUIImage>(Scornname, FindChild(name), true);
                }

                fightHero.TableName = "LJUISmallStarArena" + i;
                _myhero.Add(fightHero);

                _seatPosition.Add(fightHero.Go.transform);
                UIUtils.SetActive(fightHero.Go,false);
            }
        }
        
        /// <summary>
        /// Loads the current team into the seats. Peaked challenge uses ChallgnerTeam1 to 3, and
        /// peaked defend uses DefendTeam0 to 2, so team 1 maps to DefendTeam0. Alliance has two of
        /// each. Seat i receives list entry i. Ids not found among the owned heroes are skipped but
        /// still use up their position; example: [12, -1, 30] fills seat 0 and seat 2 and leaves
        /// seat 1 untouched. The list must hold at most five entries.
        /// </summary>
        void InitDefendHero()
        {
            List<int> heroIds = null;
            if (!IsAllianceWorld)
            {
                if (_Peakedness == null) return;

                if (_panelstates == PanelStates.Challenge)
                {
                    if (_curTeamIndx == 1)
                    {
                        heroIds = _Peakedness.ChallgnerTeam1;
                    }
                    if(_curTeamIndx == 2)
                    {
                        heroIds = _Peakedness.ChallgnerTeam2;
                    }
                    if (_curTeamIndx == 3)
                    {
                        heroIds = _Peakedness.ChallgnerTeam3;
                    }
                }
                else
                {
                    if (_curTeamIndx == 1)
                    {
                        heroIds = _Peakedness.DefendTeam0;
                    }
                    if(_curTeamIndx == 2)
                    {
                        heroIds = _Peakedness.DefendTeam1;
                    }
                    if (_curTeamIndx == 3)
                    {
                        heroIds = _Peakedness.DefendTeam2;
                    }
                }       
            }
            else
            {
                if (_allianceWorld == null) return;
                if (_panelstates == PanelStates.AllianceWorldChallenge)
                {
                    if (_curTeamIndx == 1) heroIds = _allianceWorld.ChallgnerTeam1;
                    if (_curTeamIndx == 2) heroIds = _allianceWorld.ChallgnerTeam2;
                }
                else
                {
                    if (_curTeamIndx == 1) heroIds = _allianceWorld.DefendTeam0;
                    if(_curTeamIndx == 2)heroIds = _allianceWorld.DefendTeam1;
                }
            }

            // There is no list when the team number has no matching team for the mode, such as
            // team 3 in the alliance flow.
            if (heroIds == null) return;

            // Runs first, so heroes of the previously shown team no longer report a seat.
            ClearLastTeamSeat();
            
            for(int i = 0; i < heroIds.Count; i ++){
                LJDtHero hero = GetHeroByID(heroIds[i]);
                if(hero == null){
                    continue;
                }
                
                LJReadyHeroWrapper wrapper = GetFightHeroByID(heroIds[i]);
                if(wrapper != null){
                    wrapper.SeatIndex = i;
                }
                
                int heroId = hero.Id;
                int heroIconId = hero.Tab.IconResId;
                // Quality and star count are narrowed through byte before being passed on as int.
                int heroQuality = (byte)hero.Quality;
                int heroLevel = hero.Level;
                
                int heroStarCount = (byte)hero.Star;

                int startpos = hero.Tab.StandPosition;

                // The seat's power is stored before the slot is filled, so the UpdateFightPower
                // call after the loop sums the new team.
                _myhero[i].nPower = (int)hero.FightPower;
                _myhero[i].HeroUnitUI(this, _curTeamIndx, heroId, heroIconId, heroQuality, heroLevel, heroStarCount, startpos);
            }
            UpdateFightPower();
        }

        /// <summary>
        /// Clears the seat numbers in roster data only. The seat visuals are cleared separately by
        /// ClearAllFightHeroWrapper.
        /// </summary>
        void ClearLastTeamSeat()
        {
            for (int i = 0; i < _defendHero.Count; i++)
            {
                LJReadyHeroWrapper wrapper = _defendHero[i];
                wrapper.SeatIndex = -1;
            }
        }
        
        /// <summary>
        /// The early return keeps repeated calls from appending a second set of five enemy slots.
        /// Enemy slots get no click handler, and each one's imgShare image is looked up panel-wide
        /// by name and hidden at first.
        /// </summary>
        void InitEnemyHeroCtrl()
        {
            if (_Enemy.Count > 0) return;
            for (int i = 1; i <= 5; i++)
            {
                string name = "LJUIButtonFightHero" + i;
                LJFightHeroWrapper fightHero = new LJFightHeroWrapper();
                fightHero.Go = FindChild(name, cachedTransform, false).gameObject;

                fightHero.imgShare = FindWidget<LJUIImage>("LJUIImageHero"+i);
                
                fightHero.LabelLevel = this.FindWidget<LJUILabel>("LJUILabelHeroLevel" + i, FindChild(name), true);
                fightHero.IconPhoto = this.FindWidget<LJUIImage>("LJUIImageHeroIcon" + i, FindChild(name), true);
                fightHero.IconQuality = this.FindWidget<LJUIImage>("LJUIImageHeroSide" + i, FindChild(name), true);

                for (int j = 1; j <= 5; j++)
                {
                    string Scornname = j + "LJUIImageEnemyStar" + i;
                    fightHero.IconStar[j - 1] = this.FindWidget<LJUIImage>(Scornname, FindChild(name), true);
                }


                if (fightHero.imgShare != null) fightHero.imgShare.SetVisible(false);
                fightHero.TableName = "LJUISmallStar" + i;

                _Enemy.Add(fightHero);

                UIUtils.SetActive(fightHero.Go, false);
            }
        }

        /// <summary>
        /// Shows the opponent's team for the current team number. The challenger entry whose Index
        /// matches CurPeakRecordIndex holds one serialized defender string per team, and that
        /// string is parsed with LJParsePlayerTools. It returns silently when the map, the entry or
        /// its defenders are missing.
        /// </summary>
        void InitEnemyHero()
        {
            if (_Peakedness != null && _Peakedness.mChallengerMap != null)
            {
                if (_LabelTeam1Num != null)
                {
                    _LabelTeam1Num.SetText(_curTeamIndx.ToString());
                }
                
                LJSublimeChallengeInfo challengerInfo = null;

                int internalindex = LJUIDataArena.Instance.CurPeakRecordIndex;
                for (int k = 0; k < _Peakedness.mChallengerMap.Count; k++)
                {
                    challengerInfo = _Peakedness.mChallengerMap[k];
                    if (challengerInfo.Index == internalindex)
                    {
                        break;
                    }
                }
                
                if (challengerInfo == null)
                {
                    return;
                }

                if (challengerInfo.Defenders == null)
                {
                    return;
                }

                
                int defenderTeamData = _curTeamIndx - 1;
                LJParsePlayer player = null;

                // Team number 2, for example, reads Defenders[1]. If the entry is out of range or
                // empty, player stays null and all five enemy slots are blanked below.
                if (defenderTeamData >= 0 && defenderTeamData < challengerInfo.Defenders.Count && !string.IsNullOrEmpty(challengerInfo.Defenders[defenderTeamData]))
                {
                    player = LJParsePlayerTools.ParsePlayer(challengerInfo.Defenders[defenderTeamData]);
                }

                if (player == null)
                {
                    for (int i = 0; i < 5; i ++)
                    {
                        if (_Enemy[i] != null)
                        {
                            _Enemy[i].HeroUnitUI(this, -1,-1, 0, 0, 0, 0,0);
                        }
                    }
                    return;
                }
                
                for (int j = 0; j < player.Heroes.Count; j++)
                {
                    int heroId = player.Heroes[j].Id;
                    int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                    int heroLevel = player.Heroes[j].Level;
                    
                    int heroQuality = (int)player.Heroes[j].Quality;
                    int heroStarCount = (int)(player.Heroes[j].Star);

                    // Only the first five parsed heroes are shown, matching the five enemy slots.
                    // The check comes after the hero's values are read.
                    if (j >= 5) return;

                    if (_Enemy[j] != null)
                    {
                        _Enemy[j].HeroUnitUI(this, _curTeamIndx, heroId, heroIconId, heroQuality, heroLevel, heroStarCount,0);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化敌人英雄
        /// </summary>
        void InitAllianceEnemyHero()
        {
            // Alliance counterpart of InitEnemyHero. The opponent is looked up in
            // EnemyPlayerPlayerHeroInfo by curAllianceBattleCharId, and the team number label is
            // updated even when that lookup fails.
            if (_LabelTeam1Num != null)
            {
                _LabelTeam1Num.SetText(_curTeamIndx.ToString());
            }

            if (_allianceWorld != null)
            {
                if (_allianceWorld.EnemyPlayerPlayerHeroInfo != null)
                {
                    LJPlayerInfo playerInfo = null;

                    string charId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
                    if (!_allianceWorld.EnemyPlayerPlayerHeroInfo.TryGetValue(charId, out playerInfo))
                    {
                        return;
                    }

                    // Team 1 reads WarCharInfos[0] and any other team reads WarCharInfos[1], so
                    // the list must hold at least two entries.
                    int defenderTeamData = _curTeamIndx - 1;
                    string enemyPlayerInfo = null;
                    LJParsePlayer player = null;

                    if (defenderTeamData == 0)
                    {
                        //左边信息
                        enemyPlayerInfo = playerInfo.WarCharInfos[0];
                    }
                    else
                    {
                        //右边信息
                        enemyPlayerInfo = playerInfo.WarCharInfos[1];
                    }

                    if (!string.IsNullOrEmpty(enemyPlayerInfo))
                    {
                        player = LJParsePlayerTools.ParsePlayer(enemyPlayerInfo);
                    }

                    // An unreadable or empty entry blanks all five enemy slots, as in the peaked
                    // flow.
                    if (player == null)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            if (_Enemy[i] != null)
                            {
                                _Enemy[i].HeroUnitUI(this, -1, -1, 0, 0, 0, 0, 0);
                            }
                        }
                        return;
                    }

                    for (int j = 0; j < player.Heroes.Count; j++)
                    {
                        int heroId = player.Heroes[j].Id;
                        int heroIconId = LJUIUtils.Instance.GetHeroIconId(heroId);
                        int heroLevel = player.Heroes[j].Level;

                        int heroQuality = (int)player.Heroes[j].Quality;
                        int heroStarCount = (int)(player.Heroes[j].Star);

                        if (j >= 5) return;

                        if (_Enemy[j] != null)
                        {
                            _Enemy[j].HeroUnitUI(this, _curTeamIndx, heroId, heroIconId, heroQuality, heroLevel, heroStarCount, 0);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Fills each roster item from the hero at the same index in _fightHeros. That alignment
        /// holds because both lists are built in the same loop in InitFinghterHeroCtrl. The team
        /// label comes from GetTeamID, so every roster item shows which team its hero belongs to in
        /// the current mode.
        /// </summary>
        void InitFighterHero()
        {
            for(int i = 0;i < _defendHero.Count;i ++)
            {
                LJDtHero hero = _fightHeros[i];
                int id = hero.Id;
                int iconRes = hero.Tab.IconResId;
                int quality = (byte)hero.Quality;
                int level = hero.Level;
                int starCount = (byte)hero.Star;
                int seat = GetTeamID(id);
                int startpos = hero.Tab.StandPosition;
                _defendHero[i].nPower = (int)hero.FightPower;
                _defendHero[i].HeroUnitUI(this,seat,id,iconRes,quality,level,starCount,startpos);
            }
        }

        /// <summary>
        /// Returns the 1-based team holding the hero in the current mode's lists, or -1 when the
        /// hero is in none of them or the data is missing. Defend lists are numbered from 0, so
        /// DefendTeam0 reports 1. Lists are checked in order, so a hero listed twice reports the
        /// lower team.
        /// </summary>
        int GetTeamID(int heroid)
        {
            int nTeam = -1;
            if (!IsAllianceWorld)
            {
                if (_Peakedness != null)
                {
                    if (_panelstates == PanelStates.Challenge)
                    {
                        for (int i = 0; i < _Peakedness.ChallgnerTeam1.Count; i++)
                        {
                            if (heroid == _Peakedness.ChallgnerTeam1[i])
                            {
                                return 1;
                            }
                        }
                        for (int i = 0; i < _Peakedness.ChallgnerTeam2.Count; i++)
                        {
                            if (heroid == _Peakedness.ChallgnerTeam2[i])
                            {
                                return 2;
                            }
                        }
                        for (int i = 0; i < _Peakedness.ChallgnerTeam3.Count; i++)
                        {
                            if (heroid == _Peakedness.ChallgnerTeam3[i])
                            {
                                return 3;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _Peakedness.DefendTeam0.Count; i++)
                        {
                            if (heroid == _Peakedness.DefendTeam0[i])
                            {
                                return 1;
                            }
                        }
                        for (int i = 0; i < _Peakedness.DefendTeam1.Count; i++)
                        {
                            if (heroid == _Peakedness.DefendTeam1[i])
                            {
                                return 2;
                            }
                        }
                        for (int i = 0; i < _Peakedness.DefendTeam2.Count; i++)
                        {
                            if (heroid == _Peakedness.DefendTeam2[i])
                            {
                                return 3;
                            }
                        }
                    }
                }
            }
            else
            {
                if (_allianceWorld != null)
                {
                    if (_panelstates == PanelStates.AllianceWorldChallenge)
                    {
                        for (int i = 0; i < _allianceWorld.ChallgnerTeam1.Count; i++)
                        {
                            if (heroid == _allianceWorld.ChallgnerTeam1[i])
                            {
                                return 1;
                            }
                        }
                        for (int i = 0; i < _allianceWorld.ChallgnerTeam2.Count; i++)
                        {
                            if (heroid == _allianceWorld.ChallgnerTeam2[i])
                            {
                                return 2;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _allianceWorld.DefendTeam0.Count; i++)
                        {
                            if (heroid == _allianceWorld.DefendTeam0[i])
                            {
                                return 1;
                            }
                        }
                        for (int i = 0; i < _allianceWorld.DefendTeam1.Count; i++)
                        {
                            if (heroid == _allianceWorld.DefendTeam1[i])
                            {
                                return 2;
                            }
                        }
                    }
                }
            }
            return nTeam;
        }

        /// <summary>
        /// Writes the five seats, in seat order, into the current team's list on the cached data
        /// object. The list is cleared first, and every seat contributes its heroid, empty seats
        /// included; example: seats holding 5, 8 and three empty seats give [5, 8, -1, -1, -1].
        /// Seat wrappers are updated at the start of each move, so this can run straight after the
        /// move calls.
        /// </summary>
        void AdjustMemberTeam()
        {
            if (!IsAllianceWorld)
            {
                if (_Peakedness != null)
                {
                    if (_panelstates == PanelStates.Challenge)
                    {
                        if (_curTeamIndx == 1)
                        {
                            _Peakedness.ChallgnerTeam1.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _Peakedness.ChallgnerTeam1.Add(wrapper.heroid);
                                }
                            }
                        }
                        if (_curTeamIndx == 2)
                        {
                            _Peakedness.ChallgnerTeam2.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _Peakedness.ChallgnerTeam2.Add(wrapper.heroid);
                                }
                            }
                        }
                        if (_curTeamIndx == 3)
                        {
                            _Peakedness.ChallgnerTeam3.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _Peakedness.ChallgnerTeam3.Add(wrapper.heroid);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (_curTeamIndx == 1)
                        {
                            _Peakedness.DefendTeam0.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _Peakedness.DefendTeam0.Add(wrapper.heroid);
                                }
                            }
                        }
                        if (_curTeamIndx == 2)
                        {
                            _Peakedness.DefendTeam1.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _Peakedness.DefendTeam1.Add(wrapper.heroid);
                                }
                            }
                        }
                        if (_curTeamIndx == 3)
                        {
                            _Peakedness.DefendTeam2.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _Peakedness.DefendTeam2.Add(wrapper.heroid);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (_allianceWorld != null)
                {
                    if (_panelstates == PanelStates.AllianceWorldChallenge)
                    {
                        if (_curTeamIndx == 1)
                        {
                            _allianceWorld.ChallgnerTeam1.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _allianceWorld.ChallgnerTeam1.Add(wrapper.heroid);
                                }
                            }
                        }
                        if (_curTeamIndx == 2)
                        {
                            _allianceWorld.ChallgnerTeam2.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _allianceWorld.ChallgnerTeam2.Add(wrapper.heroid);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (_curTeamIndx == 1)
                        {
                            _allianceWorld.DefendTeam0.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _allianceWorld.DefendTeam0.Add(wrapper.heroid);
                                }
                            }
                        }
                        if (_curTeamIndx == 2)
                        {
                            _allianceWorld.DefendTeam1.Clear();
                            for (int i = 0; i < _myhero.Count; i++)
                            {
                                LJFightHeroWrapper wrapper = _myhero[i];
                                if (wrapper != null)
                                {
                                    _allianceWorld.DefendTeam1.Add(wrapper.heroid);
                                }
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Called once per query reply and caches each reply by its type. When player data and the
        /// current mode's data are both present, it reloads the saved challenger teams, rebuilds
        /// and fills the roster, and shows the current team. A later reply runs the whole rebuild
        /// again.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }

            if (data is LJDtPeakedNessArena)
            {
                _Peakedness = data as LJDtPeakedNessArena;
            }
            if (data is LJDtAllianceBattle)
            {
                _allianceWorld = data as LJDtAllianceBattle;
            }
            if (!IsAllianceWorld && _playerMe != null && _Peakedness != null ||
                IsAllianceWorld && _playerMe != null && _allianceWorld != null)
            {
                if (!IsAllianceWorld)
                {
                    // Runs before the roster is filled, so GetTeamID and the roster team labels
                    // already see the challenger teams read from local settings.
                    GetPeakedChallgnerTeam();
                }
                else
                {
                    GetAllianceWorldChallgnerTeam();
                }
                
                InitFinghterHeroCtrl();
                InitFighterHero();
                UpdateTeamMember();
                // In the challenge states team 1 is snapshotted at once, so the snapshot exists
                // even if the player never edits team 1.
                if (_panelstates == PanelStates.Challenge || _panelstates == PanelStates.AllianceWorldChallenge)
                {
                    SavePeakedChallgnerTeamTemp();
                }
            }
        }
        
        /// <summary>
        /// Drops widget and seat references before the base teardown. In the alliance flow it also
        /// removes the change handler that Show registered.
        /// </summary>
        public override void Destroy(){
           
            _scrollListHero = null;
            _btnBack = null;
            _btnNext = null;

            _tabGroup = null;
            _tabGroupTeam = null;
            _enemyPanel = null;
            _LabelTeam1Num = null;
            _LabelTeamZhanLI = null;

            if(_seatPosition != null){
                for(int i = 0;i < _seatPosition.Count;i ++){
                    _seatPosition[i] = null;
                }
                _seatPosition.Clear();
                _seatPosition = null;
            }

            if (IsAllianceWorld)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtAllianceBattle,OnDataChange));

            }
            base.Destroy();
        }

        /// <summary>
        /// Seats are always reloaded. Enemy slots are loaded only in a challenge state, since the
        /// defend states have no opponent.
        /// </summary>
        void UpdateTeamMember()
        {
            InitDefendHero();
            if (_panelstates == PanelStates.Challenge)
            {
                InitEnemyHero();
            }
            if(_panelstates == PanelStates.AllianceWorldChallenge)
            {
                InitAllianceEnemyHero();
            }
        }
        /// <summary>
        /// Sets the Next button text. In the peaked flow, teams 1 and 2 read "PeakedTeamNext", and
        /// team 3 reads "Yes" in Adjust or "ArenaChallenge" in any other state. In the alliance
        /// flow, team 1 reads "PeakedTeamNext" and team 2 reads "Yes" or "ArenaChallenge" in the
        /// same way.
        /// </summary>
        void UpdateChallengeText()
        {
            string btnName = null;
            if (!IsAllianceWorld)
            {
                btnName = LJUIUtils.Instance.GetString("OpenArenaReset");

                if (_curTeamIndx <= 2)
                {
                    btnName = LJUIUtils.Instance.GetString("PeakedTeamNext");
                }
                else
                {
                    if (_panelstates == PanelStates.Adjust)
                    {
                        btnName = LJUIUtils.Instance.GetString("Yes");
                    }
                    else
                    {
                        btnName = LJUIUtils.Instance.GetString("ArenaChallenge");
                    }
                }

            }
            else
            {
                if (_curTeamIndx == 1)
                {
                    btnName = LJUIUtils.Instance.GetString("PeakedTeamNext");
                }
                else
                {
                    if (_panelstates == PanelStates.AllianceWorldAdjust)
                    {
                        btnName = LJUIUtils.Instance.GetString("Yes");
                    }
                    else
                    {
                        btnName = LJUIUtils.Instance.GetString("ArenaChallenge");
                    }
                   
                }
            }

            _btnNext.SetText(btnName, string.Empty, string.Empty);
            UpdateTeamMember();
        }
        
        /// <summary>
        /// Before the last team, it snapshots the team (challenge only), clears the seats and enemy
        /// slots, moves the tab and the team number on, and reloads. On team 3 it validates all
        /// three teams: any empty team shows a tip and stops, and any team below five asks for
        /// confirmation through VerifyTeamSetingCallBack. A full lineup is submitted directly.
        /// </summary>
        void OnFightNextTeamClick(object obj)
        {
            if (_isShowMsgBox) return;
            if(_curTeamIndx <= 2)
            {
                if (_panelstates == PanelStates.Challenge)
                {
                    SavePeakedChallgnerTeamTemp();
                }

                ClearAllFightHeroWrapper();
                // The tab is selected before the increment. The current 1-based number equals the
                // next team's 0-based tab index; example: on team 1 this selects tab 1, which is
                // team 2's tab.
                _tabGroupTeam.SelectTab(_curTeamIndx);

                _curTeamIndx++;
                UpdateTeamMember();
                UpdateChallengeText();

                if (_panelstates == PanelStates.Adjust && _curTeamIndx > 3)
                {
                    _panelstates = PanelStates.Adjusted;
                }
            }
            else
            {
                if (_Peakedness == null) return;
                string tipStringInfo = string.Empty;
                string errorTeamID = string.Empty;
                if (_panelstates == PanelStates.Adjust || _panelstates == PanelStates.Adjusted)
                {
                    //检查队伍是否为空
                    bool bNull = false;
                    // The team numbers here are 1 to 3 and are counted from the data object's
                    // defend teams.
                    int nTeam1 = _Peakedness.GetTeamMemberNum(1);
                    int nTeam2 = _Peakedness.GetTeamMemberNum(2);
                    int nTeam3 = _Peakedness.GetTeamMemberNum(3);

                    if (nTeam1 == 0)
                    {
                        bNull = true;
                        // Each empty team appends its own formatted team text; example: teams 1
                        // and 3 empty give the two texts joined together.
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }
                    if (nTeam3 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 3);
                    }

                    if (bNull)
                    {
                        tipStringInfo = string.Format(LJUIUtils.Instance.GetString("PeakedTeamIsNull"), errorTeamID);
                        LJUIUtils.Instance.ShowTipInfo(tipStringInfo);
                        return;

                    }

                    //检查队伍是否未满
                    bool bNotFull = false;
                    string NotFullTeamID = string.Empty;
                    // Reached only when no team is empty. A team counts as full at five heroes.
                    if (nTeam1 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }
                    if (nTeam3 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 3);
                    }

                    if (bNotFull)
                    {
                        tipStringInfo += string.Format(LJUIUtils.Instance.GetString("PeakedTeamNotFull"), NotFullTeamID);
                        _isShowMsgBox = true;
                        LJUIUtils.Instance.ShowUIDialog(tipStringInfo, LJUIUtils.Instance.GetString("Yes"),
                          LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, VerifyTeamSetingCallBack, false);
                        return;
                    }

                    // The defend lineup is submitted as a query message with no callback, and the
                    // owner is then told it was saved.
                    LJDtPeakedNessArena.OPeakedNessTeamChange opr = new LJDtPeakedNessArena.OPeakedNessTeamChange();
                    opr.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, null, opr));

                    SendMessage(BtnSaveTeamEvent);
                }
                else
                {
                    //检查队伍是否为空
                    bool bNull = false;
                    int nTeam1 = _Peakedness.GetTeamMemberNumChallger(1);
                    int nTeam2 = _Peakedness.GetTeamMemberNumChallger(2);
                    int nTeam3 = _Peakedness.GetTeamMemberNumChallger(3);

                    if (nTeam1 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }
                    if (nTeam3 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 3);
                    }

                    if (bNull)
                    {
                        tipStringInfo = string.Format(LJUIUtils.Instance.GetString("PeakedTeamIsNull"), errorTeamID);
                        LJUIUtils.Instance.ShowTipInfo(tipStringInfo);
                        return;

                    }

                    //检查队伍是否未满
                    bool bNotFull = false;
                    string NotFullTeamID = string.Empty;
                    if (nTeam1 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }
                    if (nTeam3 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 3);
                    }

                    if (bNotFull)
                    {
                        tipStringInfo += string.Format(LJUIUtils.Instance.GetString("PeakedTeamNotFull"), NotFullTeamID);
                        _isShowMsgBox = true;
                        LJUIUtils.Instance.ShowUIDialog(tipStringInfo, LJUIUtils.Instance.GetString("Yes"),
                          LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, VerifyTeamSetingCallBack, false);
                        return;
                    }

                    // In the challenge flow the three teams are persisted locally before the owner
                    // is told to continue.
                    if (_panelstates == PanelStates.Challenge)
                    {
                        SavePeakedChallgnerTeam();
                    }

                    SendMessage(BtnNextTeamEvent);
                }
            }
        }

        /// <summary>
        /// Alliance version of OnFightNextTeamClick for two teams. Team 1 only advances to team 2,
        /// and team 2 validates both. A defend lineup is sent as a lineup-change operation, and the
        /// save event follows later from OnDataChange. A challenge lineup is persisted, the battle
        /// data for the chosen opponent is filled in, and the owner is told to continue only if
        /// that opponent is in the map.
        /// </summary>
        void OnAllianceFightNextTeamClick(object obj)
        {
            if (_isShowMsgBox) return;
            if (_curTeamIndx == 1)
            {
                if (_panelstates == PanelStates.AllianceWorldChallenge)
                {
                    SavePeakedChallgnerTeamTemp();
                }

                ClearAllFightHeroWrapper();
                _tabGroupTeam.SelectTab(_curTeamIndx);

                _curTeamIndx++;
                UpdateTeamMember();
                UpdateChallengeText();

                if (_panelstates == PanelStates.AllianceWorldAdjust && _curTeamIndx > 2)
                {
                    _panelstates = PanelStates.AllianceWorldAdjusted;
                }
            }
            else
            {
                if (_allianceWorld == null) return;
                string tipStringInfo = string.Empty;
                string errorTeamID = string.Empty;
                if (_panelstates == PanelStates.AllianceWorldAdjust || _panelstates == PanelStates.AllianceWorldAdjusted)
                {
                    //检查队伍是否为空
                    bool bNull = false;
                    int nTeam1 = _allianceWorld.GetTeamMemberNum(1);
                    int nTeam2 = _allianceWorld.GetTeamMemberNum(2);

                    if (nTeam1 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }

                    if (bNull)
                    {
                        tipStringInfo = string.Format(LJUIUtils.Instance.GetString("PeakedTeamIsNull"), errorTeamID);
                        LJUIUtils.Instance.ShowTipInfo(tipStringInfo);
                        return;

                    }

                    //检查队伍是否未满
                    bool bNotFull = false;
                    string NotFullTeamID = string.Empty;
                    if (nTeam1 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }

                    if (bNotFull)
                    {
                        tipStringInfo += string.Format(LJUIUtils.Instance.GetString("PeakedTeamNotFull"), NotFullTeamID);
                        _isShowMsgBox = true;
                        LJUIUtils.Instance.ShowUIDialog(tipStringInfo, LJUIUtils.Instance.GetString("Yes"),
                          LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, VerifyAllianceWorldTeamSetingCallBack, false);
                        return;
                    }
                    //save team ok;
                    _allianceWorld.charId = _playerMe.CharId;
                    LJDtAllianceBattle.OPAllianceBattleChangeLineup opr = new LJDtAllianceBattle.OPAllianceBattleChangeLineup();

                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, opr));
                }
                else
                {
                    //检查队伍是否为空
                    bool bNull = false;
                    int nTeam1 = _allianceWorld.GetTeamMemberNumChallger(1);
                    int nTeam2 = _allianceWorld.GetTeamMemberNumChallger(2);

                    if (nTeam1 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 == 0)
                    {
                        bNull = true;
                        errorTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }
                    if (bNull)
                    {
                        tipStringInfo = string.Format(LJUIUtils.Instance.GetString("PeakedTeamIsNull"), errorTeamID);
                        LJUIUtils.Instance.ShowTipInfo(tipStringInfo);
                        return;

                    }

                    //检查队伍是否未满
                    bool bNotFull = false;
                    string NotFullTeamID = string.Empty;
                    if (nTeam1 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 1);
                    }
                    if (nTeam2 < 5)
                    {
                        bNotFull = true;
                        NotFullTeamID += string.Format(LJUIUtils.Instance.GetString("PeakedTeam"), 2);
                    }
                    if (bNotFull)
                    {
                        tipStringInfo += string.Format(LJUIUtils.Instance.GetString("PeakedTeamNotFull"), NotFullTeamID);
                        _isShowMsgBox = true;
                        LJUIUtils.Instance.ShowUIDialog(tipStringInfo, LJUIUtils.Instance.GetString("Yes"),
                          LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, VerifyAllianceWorldTeamSetingCallBack, false);
                        return;
                    }

                    if (_panelstates == PanelStates.AllianceWorldChallenge)
                    {
                        SavePeakedChallgnerTeam();
                    }

                    //call alliance world enemy gui;
                    string leftCharId = _playerMe.CharId;
                    string rightCharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
                    LJPlayerInfo playerInfo = null;
                    // The event is raised only when the opponent id is a key of the map; with a
                    // null entry the battle data is left unset but the event is still sent.
                    if (_allianceWorld.EnemyPlayerPlayerHeroInfo.TryGetValue(rightCharId, out playerInfo))
                    {
                        if (playerInfo != null)
                        {
                            LJUIDataAllianceBattle.Instance.SetAllianceBattleData(_playerMe.HeadIconResId, _playerMe.Name,
                                _playerMe.VipLevel != LJVipRankEnum.None, _playerMe.CharId, playerInfo);
                        }
                        LJUIDataAllianceBattle.Instance.leftCharId = leftCharId;
                        SendMessage(BtnNextAllianceWorldTeamEvent);
                    }
                }
            }
        }


        /// <summary>
        /// Persists every challenge team through LJPlayerSetting. The earlier teams come from the
        /// snapshots and the last team from the current seats. Peaked: _tempHero1 goes to slot 1,
        /// _tempHero2 to slot 2, and the seats to slot 3. Alliance: _tempHero1 goes to slot 1 and
        /// the seats to slot 2. Each snapshot used must already hold five ids.
        /// </summary>
        void SavePeakedChallgnerTeam()
        {
            int heroCache1  = _myhero[0].heroid;
            int heroCache2 = _myhero[1].heroid;
            int heroCache3 = _myhero[2].heroid;
            int heroCache4 = _myhero[3].heroid;
            int heroCache5 = _myhero[4].heroid;

            if (IsAllianceWorld)
            {
                LJPlayerSetting.Instance.SaveAllianceWorldHeroID(1, _tempHero1[0], _tempHero1[1], _tempHero1[2], _tempHero1[3], _tempHero1[4]);
                LJPlayerSetting.Instance.SaveAllianceWorldHeroID(2, heroCache1, heroCache2, heroCache3, heroCache4, heroCache5);
            }
            else
            {
                LJPlayerSetting.Instance.SavePeakedHeroID(1, _tempHero1[0], _tempHero1[1], _tempHero1[2], _tempHero1[3], _tempHero1[4]);
                LJPlayerSetting.Instance.SavePeakedHeroID(2, _tempHero2[0], _tempHero2[1], _tempHero2[2], _tempHero2[3], _tempHero2[4]);
                LJPlayerSetting.Instance.SavePeakedHeroID(3, heroCache1, heroCache2, heroCache3, heroCache4, heroCache5);
            }
        }

        /// <summary>
        /// Copies the five seat ids, with -1 for empty seats, into the snapshot for team 1, or for
        /// team 2 in the peaked flow only. For any other team number nothing is stored.
        /// </summary>
        void SavePeakedChallgnerTeamTemp()
        {
            int heroCache1 = _myhero[0].heroid;
            int heroCache2 = _myhero[1].heroid;
            int heroCache3 = _myhero[2].heroid;
            int heroCache4 = _myhero[3].heroid;
            int heroCache5 = _myhero[4].heroid;

            if (_curTeamIndx == 1)
            {
                _tempHero1.Clear();
                _tempHero1.Add(heroCache1);
                _tempHero1.Add(heroCache2);
                _tempHero1.Add(heroCache3);
                _tempHero1.Add(heroCache4);
                _tempHero1.Add(heroCache5);
            }
            if (IsAllianceWorld == false && _curTeamIndx == 2)
            {
                _tempHero2.Clear();
                _tempHero2.Add(heroCache1);
                _tempHero2.Add(heroCache2);
                _tempHero2.Add(heroCache3);
                _tempHero2.Add(heroCache4);
                _tempHero2.Add(heroCache5);
            }
            
        }

        /// <summary>
        /// Runs after the not-full dialog closes and clears the block whatever the choice was. On
        /// Ok it submits the same way OnFightNextTeamClick does once validation passes: defend
        /// states send the team change and the save event, and the challenge state persists the
        /// teams and sends the next event.
        /// </summary>
        private void VerifyTeamSetingCallBack(object obj)
        {
            _isShowMsgBox = false;
            if(LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                if(_panelstates == PanelStates.Adjust || _panelstates == PanelStates.Adjusted){
                    LJDtPeakedNessArena.OPeakedNessTeamChange opr = new LJDtPeakedNessArena.OPeakedNessTeamChange();
                    opr.Refresh = true;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, null, opr));

                    SendMessage(BtnSaveTeamEvent);
                }
                else
                {
                    SavePeakedChallgnerTeam();
                    SendMessage(BtnNextTeamEvent);
                }
                
            }
        }

        /// <summary>
        /// Alliance counterpart of VerifyTeamSetingCallBack. The defend branch only sends the
        /// lineup-change operation, because the save event comes from OnDataChange.
        /// </summary>
        void VerifyAllianceWorldTeamSetingCallBack(object obj)
        {
            _isShowMsgBox = false;
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                if (_panelstates == PanelStates.AllianceWorldAdjust || _panelstates == PanelStates.AllianceWorldAdjusted)
                {
                    _allianceWorld.charId = _playerMe.CharId;
                    LJDtAllianceBattle.OPAllianceBattleChangeLineup opr = new LJDtAllianceBattle.OPAllianceBattleChangeLineup();

                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtAllianceBattle, opr));
                }
                else
                {
                    SavePeakedChallgnerTeam();
                    //call alliance world enemy gui;
                    string leftCharId = _playerMe.CharId;
                    string rightCharId = LJUIDataAllianceBattle.Instance.curAllianceBattleCharId;
                    LJPlayerInfo playerInfo = null;
                    if (_allianceWorld.EnemyPlayerPlayerHeroInfo.TryGetValue(rightCharId, out playerInfo))
                    {
                        if (playerInfo != null)
                        {
                            LJUIDataAllianceBattle.Instance.SetAllianceBattleData(_playerMe.HeadIconResId, _playerMe.Name,
                                _playerMe.VipLevel != LJVipRankEnum.None, _playerMe.CharId, playerInfo);
                        }
                        LJUIDataAllianceBattle.Instance.leftCharId = leftCharId;
                        SendMessage(BtnNextAllianceWorldTeamEvent);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Filters the roster only when the selected filter tab actually changed.
        /// </summary>
        void OnTabChange(object obj)
        {
            LJUITab tab = (LJUITab) obj;
            int index = tab.GetSelectedIndex();
            if(_selectedTabIndex != index){
                _selectedTabIndex = index;
                OnSelectHeroTab(_selectedTabIndex);
            }   
        }
        
        /// <summary>
        /// Hides each roster item whose hero's AttackRange differs from the tab index, with 0
        /// showing all. This relies on scroll item i matching _fightHeros[i]. The list is then
        /// relaid out and scrolled back to its start.
        /// </summary>
        private void OnSelectHeroTab(int type){
            
            for(int i = 0;i < _defendHero.Count;i ++){

                if(type != 0 && _fightHeros[i].AttackRange != type){
                    _scrollListHero.HideItem(i);
                }else{
                    _scrollListHero.ShowItem(i);
                }
            }
            
            _scrollListHero.RefreshLayoutNoDelay();
            _scrollListHero.ResetPosition();
        }

        /// <summary>
        /// Tab indices are 0-based and team numbers 1-based. On a real change, the outgoing
        /// challenge team is snapshotted, the seats are cleared and the new team is loaded.
        /// Adjusted falls back to Adjust so the roster accepts clicks again. In a challenge state
        /// the snapshot is taken once more, now under the new team number, for the team just
        /// loaded.
        /// </summary>
        void OnTeamTabChange(object obj)
        {
            LJUITab tab = (LJUITab)obj;
            int index = tab.GetSelectedIndex()+1;
            if (_curTeamIndx != index)
            {
                if (_panelstates == PanelStates.Challenge || _panelstates == PanelStates.AllianceWorldChallenge)
                {
                    SavePeakedChallgnerTeamTemp();
                }
                ClearAllFightHeroWrapper();
                _curTeamIndx = index;
                UpdateTeamMember();
                UpdateChallengeText();
                if (!IsAllianceWorld)
                {
                    if (_panelstates == PanelStates.Adjusted)
                    {
                        _panelstates = PanelStates.Adjust;
                    }
                    else if (_panelstates == PanelStates.Challenge)
                    {
                        SavePeakedChallgnerTeamTemp();
                    }
                }
                else
                {
                    if (_panelstates == PanelStates.AllianceWorldAdjusted)
                    {
                        _panelstates = PanelStates.AllianceWorldAdjust;
                    }
                    else if (_panelstates == PanelStates.AllianceWorldChallenge)
                    {
                        SavePeakedChallgnerTeamTemp();
                    }
                }

            }
        }

		/// <summary>
		/// 战斗阵型:脱离战队
		/// </summary>
		void OnSelectDefHeroBtnClick(object obj)
		{
		    // Seat clicks closer together than 0.6 seconds are ignored, and an accepted click
		    // restarts the count. The clicked seat's hero is removed from its team list and
		    // animated back to the roster. Every hero in a higher seat then slides down one,
		    // walking upward from the gap so each target seat is already free; example: with seats
		    // 0 to 3 filled, clicking seat 1 leaves seat 3 empty.
		    if (obj == null)
            {
                return;
            }
            if (_DelayTime < 0.6f)
            {
                return;
            }
            _DelayTime = 0f;

		    LJUIButton    button = obj as LJUIButton;
		    // userData is the 0-based seat index assigned in InitDefendHeroCtrl.
		    int index = System.Convert.ToInt32(button.userData);
		    LJReadyHeroWrapper wrapper = GetSeatHeroWrapper(index);

		    if (wrapper != null)
		    {
                _selectedHeroID = wrapper.heroid;
                if (!IsAllianceWorld)
                {
                    LeaveTeam(_selectedHeroID);
                }
                else
                {
                    leaveAllianceWorldTema(_selectedHeroID);
                }
                wrapper.MoveLeave();
                for (int i = index + 1; i < _seatPosition.Count; i++)
                {
                    LJReadyHeroWrapper tempWrapper = GetSeatHeroWrapper(i);
                    if (tempWrapper != null)
                    {
                        tempWrapper.MoveRight();
                    }
                }
                // The hero has left every team list by now, so GetTeamID returns -1 and the roster
                // item's team label is hidden.
                wrapper.RefreshTeam(GetTeamID(_selectedHeroID));
		    }
		}

		void OnBtnBackClick(object obj)
		{
			SendMessage(CloseBtnClickEvent);
		}
		
		/// <summary>
		/// 备战区：战斗阵型:加入战队
		/// </summary>
		void OnReadyHeroBtnClick(object obj){
		    // Roster clicks are ignored once the peaked defend lineup is marked Adjusted, or when
		    // the team number is past the mode's last team (beyond 3 peaked, beyond 2 alliance).
		    if (!IsAllianceWorld)
		    {
		        if (_panelstates == PanelStates.Adjusted || _curTeamIndx >= 4)
		        {
		            return;
		        }
		    }
		    if (IsAllianceWorld)
		    {
		        if (_panelstates == PanelStates.AllianceWorldAdjusted || _curTeamIndx >= 3)
		        {
		            return;
		        }
		    }

            LJUIButton btn = obj as LJUIButton;
		    if (btn != null)
		    {
		        int index = System.Convert.ToInt32(btn.userData);
		        OnReadyHeroBtnClickInternal(index);
		    }
		}
		
		/// <summary>
		/// 添加待战英雄到战队
		/// </summary>
		void OnReadyHeroBtnClickInternal(int butid)
		{
		    // Three cases. A hero in the current team leaves it. A hero in another team is either
		    // refused (when the current team is full) or offered a switch through a dialog. A free
		    // hero must meet the FightLevel from its hero table and needs a free seat; it is then
		    // inserted at the seat matching its stand position, and the seats are written back
		    // into the current team list.
		    LJReadyHeroWrapper wrapper = _defendHero[butid];
		    if (wrapper != null && wrapper.heroid > 0)
		    {
		        _selectedHeroID = wrapper.heroid;
                int nSeatIndex = wrapper.SeatIndex;

                if (IsHaveTeam(_selectedHeroID))
                {
                    int nTeam = GetTeamID(_selectedHeroID);
                    if (nTeam == _curTeamIndx)
                    {
                        OperatorLeaveTeam(false);
                    }
                    else
                    {
                        // CheckValidSeatCount counts only the current team's seated heroes, so a
                        // result of 5 means every seat is taken.
                        if (CheckValidSeatCount() == 5)
                        {
                            LJUIUtils.Instance.ShowUIErrorInfo(20, string.Empty);
                            return;
                        }

                        string strInfo = LJUIUtils.Instance.GetString("ReadyHaveTeam");
                        _isShowMsgBox = true;
                        LJUIUtils.Instance.ShowUIDialog(strInfo, LJUIUtils.Instance.GetString("Yes"),
                                    LJUIUtils.Instance.GetString("No"), DialogStyle.OK_CLOSE, OnCallBackDialogSwitchHero, false);
                    }
                }
                else
                {
                    // When the player's level is below the hero's FightLevel, an error is shown
                    // carrying that level and the hero is not added.
                    int heroPlaceIndex = LJUIUtils.Instance.GetHeroTab(_selectedHeroID).FightLevel;
                    if (_playerMe.Level < heroPlaceIndex)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo(50, heroPlaceIndex.ToString());
                        return;
                    }

                    if (CheckValidSeatCount() == 5)
                    {
                        LJUIUtils.Instance.ShowUIErrorInfo(20, string.Empty);
                        return;
                    }

                    int nSuitableSeat = GetSuitableSeatIndex(_selectedHeroID);

                    // Heroes from the last seat down to the insertion seat each slide up one.
                    // Walking downward keeps a hero that has just moved from being found again in
                    // the next seat. Example: stand positions 1, 3 and 5 in seats 0 to 2 and a new
                    // hero at 2 give insertion seat 1; seat 2 moves to 3, seat 1 moves to 2, and
                    // the new hero enters seat 1.
                    for (int i = _seatPosition.Count - 1; i >= nSuitableSeat; i--)
                    {
                        LJReadyHeroWrapper tempWrapper = GetSeatHeroWrapper(i);
                        if (tempWrapper != null)
                        {
                            tempWrapper.MoveLeft();
                        }
                    }
                    wrapper.MoveEnter(nSuitableSeat);

                    // The move calls have already updated the seat wrappers, so the current team
                    // list can be written back from the seats immediately.
                    AdjustMemberTeam();

                    wrapper.RefreshTeam(GetTeamID(_selectedHeroID));
                }
		    }
						
		}

	    /// <summary>
	    /// Dialog answer for moving a hero from another team. On Ok the hero is taken out of its
	    /// old team and seated in the current one.
	    /// </summary>
	    void OnCallBackDialogSwitchHero(object obj)
        {
            _isShowMsgBox = false;
            if (LJUIDataDialog.Instance.operate == OperateType.Ok)
            {
                if (_selectedHeroID != -1)
                {
                    OperatorLeaveTeam(true);
                }
            }
        }
		/// <summary>
		/// First removes the selected hero from whichever team list of the current mode holds it.
		/// With bSwitch it then seats the hero in the current team, shifting later seats up;
		/// without it, it unseats the hero and closes the gap. Either way the current team list is
		/// rewritten from the seats, the roster label is refreshed and the selection is cleared.
		/// </summary>
		void OperatorLeaveTeam(bool bSwitch)
        {
            if (!IsAllianceWorld)
            {
                LeaveTeam(_selectedHeroID);
            }
            else
            {
                leaveAllianceWorldTema(_selectedHeroID);
            }
            LJReadyHeroWrapper wrapper = GetSeatHeroByID(_selectedHeroID);
            if (wrapper != null)
            {
                if (bSwitch)
                {
                    int suitableSeat = GetSuitableSeatIndex(_selectedHeroID);
                    for (int i = _seatPosition.Count - 1; i >= suitableSeat; i--)
                    {
                        LJReadyHeroWrapper tempWrapper = GetSeatHeroWrapper(i);
                        if (tempWrapper != null)
                        {
                            tempWrapper.MoveLeft();
                        }
                    }
                    wrapper.MoveEnter(suitableSeat);
                }
                else
                {
                    int nIndex = wrapper.SeatIndex;
                    wrapper.MoveLeave();
                    for (int i = nIndex + 1; i < _seatPosition.Count; i++)
                    {
                        LJReadyHeroWrapper tempWrapper = GetSeatHeroWrapper(i);
                        if (tempWrapper != null)
                        {
                            tempWrapper.MoveRight();
                        }
                    }
                }
                AdjustMemberTeam();
                wrapper.RefreshTeam(GetTeamID(_selectedHeroID));
            }
            _selectedHeroID = -1;
        }

	    /// <summary>
	    /// Insertion sort into a new list: higher level first, and for equal level, higher
	    /// FightPower first. An item equal on both goes after the existing one. Example: A(10,
	    /// 500), B(12, 300), C(10, 800) gives [A], then [B, A], then [B, C, A]. The input list is
	    /// emptied before the result is returned.
	    /// </summary>
	    private List<LJDtHero> SortFightHero(ref List<LJDtHero> heromap)
        {
            List<LJDtHero> maps = new List<LJDtHero>();
            for (int i = 0; i < heromap.Count; i ++ )
            {
                LJDtHero item = heromap[i];
                if (maps.Count == 0)
                {
                    maps.Add(item);
                }
                else
                {
                    bool insertF = true;
                    for (int j = 0; j < maps.Count; j ++)
                    {
                        LJDtHero temp = maps[j];
                        if (item.Level > temp.Level)
                        {
                            maps.Insert(j, item);
                            insertF = false;
                            break;
                        }
                        else
                        {
                            if (item.Level == temp.Level && item.FightPower > temp.FightPower)
                            {
                                maps.Insert(j, item);
                                insertF = false;
                                break;
                            }
                        }
                    }
                    if (insertF)
                    {
                        maps.Add(item);
                    }
                }
            }
            heromap.Clear();
            return maps;
        }
        
        /// <summary>
        /// Only the current team's heroes carry a seat index after ClearLastTeamSeat, so this count
        /// is the size of the team on screen.
        /// </summary>
        int CheckValidSeatCount()
        {
            int count = 0;
            for(int i = 0;i < _defendHero.Count;i ++){
                LJReadyHeroWrapper wrapper = _defendHero[i];
                if(wrapper.SeatIndex != -1){
                    count ++;
                }
            }
            
            return count;
        }
        
        /// <summary>
        /// Finds the roster item sitting in the given seat, or null when the seat is empty. Passing
        /// -1 returns the first unseated item.
        /// </summary>
        protected LJReadyHeroWrapper GetSeatHeroWrapper(int seatIndex){
            for(int i = 0;i < _defendHero.Count;i ++){
                LJReadyHeroWrapper wrapper = _defendHero[i];
                if(wrapper.SeatIndex == seatIndex){
                    return wrapper;
                }
            }
            
            return null;
        }
        /// <summary>
        /// Returns the first roster item with the given hero id, or null when none matches.
        /// </summary>
        protected LJReadyHeroWrapper GetSeatHeroByID(int heroid){
            for(int i = 0;i < _defendHero.Count;i ++){
                LJReadyHeroWrapper wrapper = _defendHero[i];
                if(wrapper.heroid == heroid){
                    return wrapper;
                }
            }
            
            return null;
        }

        protected LJReadyHeroWrapper GetFightHeroByID(int heroid)
        {
            for (int i = 0; i < _defendHero.Count; i++)
            {
                LJReadyHeroWrapper wrapper = _defendHero[i];
                if (wrapper.heroid == heroid)
                {
                    return wrapper;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns null for an id the player does not own, which is how InitDefendHero skips -1 and
        /// stale entries.
        /// </summary>
        protected LJDtHero GetHeroByID(int heroId){
            for(int i = 0; i < _fightHeros.Count;i ++){
                LJDtHero hero = _fightHeros[i];
                if(hero.Id == heroId){
                    return hero;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Reports whether the hero appears in any team list of the current state's kind: defend
        /// lists in the adjust states, challenger lists otherwise. It returns false for ids of 0 or
        /// below and when the data is missing.
        /// </summary>
        bool IsHaveTeam(int HeroID)
        {
            if (IsAllianceWorld == false)
            {
                if (_Peakedness != null && HeroID > 0)
                {
                    if (_panelstates == PanelStates.Adjusted || _panelstates == PanelStates.Adjust)
                    {
                        for (int i = 0; i < _Peakedness.DefendTeam0.Count; i++)
                        {
                            if (_Peakedness.DefendTeam0[i] == HeroID)
                            {
                                return true;
                            }
                        }
                        for (int i = 0; i < _Peakedness.DefendTeam1.Count; i++)
                        {
                            if (_Peakedness.DefendTeam1[i] == HeroID)
                            {
                                return true;
                            }
                        }
                        for (int i = 0; i < _Peakedness.DefendTeam2.Count; i++)
                        {
                            if (_Peakedness.DefendTeam2[i] == HeroID)
                            {
                                return true;
                            }
                        }

                    }
                    else
                    {
                        for (int i = 0; i < _Peakedness.ChallgnerTeam1.Count; i++)
                        {
                            if (_Peakedness.ChallgnerTeam1[i] == HeroID)
                            {
                                return true;
                            }
                        }
                        for (int i = 0; i < _Peakedness.ChallgnerTeam2.Count; i++)
                        {
                            if (_Peakedness.ChallgnerTeam2[i] == HeroID)
                            {
                                return true;
                            }
                        }
                        for (int i = 0; i < _Peakedness.ChallgnerTeam3.Count; i++)
                        {
                            if (_Peakedness.ChallgnerTeam3[i] == HeroID)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {

                if (_allianceWorld != null && HeroID > 0)
                {
                    if (_panelstates == PanelStates.AllianceWorldAdjusted || _panelstates == PanelStates.AllianceWorldAdjust)
                    {
                        for (int i = 0; i < _allianceWorld.DefendTeam0.Count; i++)
                        {
                            if (_allianceWorld.DefendTeam0[i] == HeroID)
                            {
                                return true;
                            }
                        }
                        
                        for (int i = 0; i < _allianceWorld.DefendTeam1.Count; i++)
                        {
                            if (_allianceWorld.DefendTeam1[i] == HeroID)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _allianceWorld.ChallgnerTeam1.Count; i++)
                        {
                            if (_allianceWorld.ChallgnerTeam1[i] == HeroID)
                            {
                                return true;
                            }
                        }
                        for (int i = 0; i < _allianceWorld.ChallgnerTeam2.Count; i++)
                        {
                            if (_allianceWorld.ChallgnerTeam2[i] == HeroID)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Removes the hero from the first team list of the current state's kind that contains it,
        /// then stops. List.Remove takes out only the first occurrence, and later entries move down
        /// one, as the seats do after MoveRight.
        /// </summary>
        void LeaveTeam(int HeroID)
        {
            if (_Peakedness != null && HeroID > 0)
            {
                if (_panelstates == PanelStates.Adjusted || _panelstates == PanelStates.Adjust)
                {
                    for (int i = 0; i < _Peakedness.DefendTeam0.Count; i++)
                    {
                        if (_Peakedness.DefendTeam0[i] == HeroID)
                        {
                            _Peakedness.DefendTeam0.Remove(HeroID);
                            return;
                        }
                    }
                    for (int i = 0; i < _Peakedness.DefendTeam1.Count; i++)
                    {
                        if (_Peakedness.DefendTeam1[i] == HeroID)
                        {
                            _Peakedness.DefendTeam1.Remove(HeroID);
                            return;
                        }
                    }
                    for (int i = 0; i < _Peakedness.DefendTeam2.Count; i++)
                    {
                        if (_Peakedness.DefendTeam2[i] == HeroID)
                        {
                            _Peakedness.DefendTeam2.Remove(HeroID);
                            return;
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < _Peakedness.ChallgnerTeam1.Count; i++)
                    {
                        if (_Peakedness.ChallgnerTeam1[i] == HeroID)
                        {
                            _Peakedness.ChallgnerTeam1.Remove(HeroID);
                            return;
                        }
                    }
                    for (int i = 0; i < _Peakedness.ChallgnerTeam2.Count; i++)
                    {
                        if (_Peakedness.ChallgnerTeam2[i] == HeroID)
                        {
                            _Peakedness.ChallgnerTeam2.Remove(HeroID);
                            return;
                        }
                    }
                    for (int i = 0; i < _Peakedness.ChallgnerTeam3.Count; i++)
                    {
                        if (_Peakedness.ChallgnerTeam3[i] == HeroID)
                        {
                            _Peakedness.ChallgnerTeam3.Remove(HeroID);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alliance counterpart of LeaveTeam: same search order and early return over the two lists
        /// of the current state's kind.
        /// </summary>
        void leaveAllianceWorldTema(int HeroID)
        {
            if (_allianceWorld != null && HeroID > 0)
            {
                if (_panelstates == PanelStates.AllianceWorldAdjusted || _panelstates == PanelStates.AllianceWorldAdjust)
                {
                    for (int i = 0; i < _allianceWorld.DefendTeam0.Count; i++)
                    {
                        if (_allianceWorld.DefendTeam0[i] == HeroID)
                        {
                            _allianceWorld.DefendTeam0.Remove(HeroID);
                            return;
                        }
                    }
                    for (int i = 0; i < _allianceWorld.DefendTeam1.Count; i++)
                    {
                        if (_allianceWorld.DefendTeam1[i] == HeroID)
                        {
                            _allianceWorld.DefendTeam1.Remove(HeroID);
                            return;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _allianceWorld.ChallgnerTeam1.Count; i++)
                    {
                        if (_allianceWorld.ChallgnerTeam1[i] == HeroID)
                        {
                            _allianceWorld.ChallgnerTeam1.Remove(HeroID);
                            return;
                        }
                    }
                    for (int i = 0; i < _allianceWorld.ChallgnerTeam2.Count; i++)
                    {
                        if (_allianceWorld.ChallgnerTeam2[i] == HeroID)
                        {
                            _allianceWorld.ChallgnerTeam2.Remove(HeroID);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the seat for a new hero so that seats stay in ascending stand position. It returns
        /// the first empty seat, or the first seat whose occupant's stand position is larger than
        /// the hero's; equal values go after the existing hero. The fallback 0 is only reachable
        /// with all seats full, and callers reject a full team before calling.
        /// </summary>
        int GetSuitableSeatIndex(int HeroID){
            for(int i = 0; i < _seatPosition.Count;i ++){
                LJReadyHeroWrapper wrapper = GetSeatHeroWrapper(i);
                if(wrapper == null){
                    return i;
                }
                
                LJDtHero hero = GetHeroByID(HeroID);
                if(hero.Tab.StandPosition < wrapper.StandPosition){
                    return i;
                }
            }
            
            return 0;
        }
        
        /// <summary>
        /// Sums the five seats' power and writes it to the power label. Empty seats add 0 because
        /// ClearHero resets nPower.
        /// </summary>
        protected void UpdateFightPower(){
            int power = 0;
            for(int i = 0;i < _myhero.Count;i ++){
                power += _myhero[i].nPower;
            }
            _LabelTeamZhanLI.SetText(power.ToString());
        }
        
        /// <summary>
        /// seat must be between 0 and 4, since _seatPosition holds exactly five transforms.
        /// </summary>
        protected Vector3 GetSeatWorldPositon(int seat){
            return _seatPosition[seat].position;
        }

        /// <summary>
        /// Clears every seat showing this hero id, which can be more than one.
        /// </summary>
        protected void ClearFightHeroWrapper(int heroid){
          for(int i = 0;i < _myhero.Count;i ++){
                LJFightHeroWrapper wrapper = _myhero[i];
                if(wrapper.heroid == heroid){
                    wrapper.ClearHero();
                }
            }
        }

        /// <summary>
        /// Clears every seat and enemy slot. Roster seat indices are left alone; InitDefendHero
        /// resets them when the next team loads.
        /// </summary>
        protected void ClearAllFightHeroWrapper()
        {
            for (int i = 0; i < _myhero.Count; i++)
            {
                LJFightHeroWrapper wrapper = _myhero[i];
                if (wrapper != null)
                {
                    wrapper.ClearHero();
                }
            }

            for (int i = 0; i < _Enemy.Count; i++)
            {
                LJFightHeroWrapper wrapper = _Enemy[i];
                if (wrapper != null)
                {
                    wrapper.ClearHero();
                }
            }
        }
        
        /// <summary>
        /// seat indexes _myhero directly, so it must be between 0 and 4.
        /// </summary>
        protected void SetSeatVisible(int seat,bool visible){
            LJFightHeroWrapper wrapper = (LJFightHeroWrapper)_myhero[seat];
            if(wrapper != null){
                wrapper.SetVisible(visible);
            }
        }
        
        /// <summary>
        /// Fills the seat with the owned hero's data under the current team number. A seat outside
        /// 0 to 4 or an unknown hero id leaves everything unchanged.
        /// </summary>
        protected LJFightHeroWrapper InitFightHero2DefendHero(int seat, int heroID){
            LJFightHeroWrapper wrapper = null;

            if (seat >= 0 && seat < 5)
            {
                wrapper = _myhero[seat];

                LJDtHero hero = GetHeroByID(heroID);
                if (hero != null && wrapper != null)
                {
                    int heroId = hero.Id;
                    int heroIconId = hero.Tab.IconResId;
                    int heroQuality = (byte)hero.Quality;
                    int heroLevel = hero.Level;
                    int heroStarCount = (byte)hero.Star;
                    int startpos = hero.Tab.StandPosition;
                    wrapper.nPower = (int)hero.FightPower;
                    wrapper.HeroUnitUI(this, _curTeamIndx, heroId, heroIconId,
                        heroQuality, heroLevel, heroStarCount, startpos);
                }
            }

            return null;
        }

        /// <summary>
        /// 刷新调用
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            // Counts frame time up to the 0.6 second threshold and then stops, so the value stays
            // bounded until a seat click resets it to 0.
            if (_DelayTime < 0.6f)
            {
                _DelayTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Rebuilds the three challenger lists from LJPlayerSetting slots 1 to 3, five ids each.
        /// Non-positive ids are dropped, and so is any id IsHaveTeam already reports, whose lists
        /// depend on the state. In Challenge a hero saved in both slot 1 and slot 2 stays only in
        /// team 1, because team 1's list is filled first.
        /// </summary>
        public void GetPeakedChallgnerTeam()
        {
            if (_Peakedness == null) return;

            _Peakedness.ChallgnerTeam1.Clear();
            _Peakedness.ChallgnerTeam2.Clear();
            _Peakedness.ChallgnerTeam3.Clear();
            for (int i = 1; i <= 3; i++)
            {
                //读取冠军擂台战斗英雄
                int ChallgnerCache1;
                int ChallgnerCache2;
                int ChallgnerCache3;
                int ChallgnerCache4;
                int ChallgnerCache5;
                LJPlayerSetting.Instance.GetPeakedHeroID(i, out ChallgnerCache1, out ChallgnerCache2, out ChallgnerCache3,
                    out ChallgnerCache4, out ChallgnerCache5);

                if (i == 1)
                {
                    if (ChallgnerCache1 > 0 && !IsHaveTeam(ChallgnerCache1))
                    {
                        _Peakedness.ChallgnerTeam1.Add(ChallgnerCache1);
                    }
                    if (ChallgnerCache2 > 0 && !IsHaveTeam(ChallgnerCache2))
                    {
                        _Peakedness.ChallgnerTeam1.Add(ChallgnerCache2);
                    }
                    if (ChallgnerCache3 > 0 && !IsHaveTeam(ChallgnerCache3))
                    {
                        _Peakedness.ChallgnerTeam1.Add(ChallgnerCache3);
                    }
                    if (ChallgnerCache4 > 0 && !IsHaveTeam(ChallgnerCache4))
                    {
                        _Peakedness.ChallgnerTeam1.Add(ChallgnerCache4);
                    }
                    if (ChallgnerCache5 > 0 && !IsHaveTeam(ChallgnerCache5))
                    {
                        _Peakedness.ChallgnerTeam1.Add(ChallgnerCache5);
                    }
                }

                if (i == 2)
                {
                    if (ChallgnerCache1 > 0 && !IsHaveTeam(ChallgnerCache1))
                    {
                        _Peakedness.ChallgnerTeam2.Add(ChallgnerCache1);
                    }
                    if (ChallgnerCache2 > 0 && !IsHaveTeam(ChallgnerCache2))
                    {
                        _Peakedness.ChallgnerTeam2.Add(ChallgnerCache2);
                    }
                    if (ChallgnerCache3 > 0 && !IsHaveTeam(ChallgnerCache3))
                    {
                        _Peakedness.ChallgnerTeam2.Add(ChallgnerCache3);
                    }
                    if (ChallgnerCache4 > 0 && !IsHaveTeam(ChallgnerCache4))
                    {
                        _Peakedness.ChallgnerTeam2.Add(ChallgnerCache4);
                    }
                    if (ChallgnerCache5 > 0 && !IsHaveTeam(ChallgnerCache5))
                    {
                        _Peakedness.ChallgnerTeam2.Add(ChallgnerCache5);
                    }
                }

                if (i == 3)
                {
                    if (ChallgnerCache1 > 0 && !IsHaveTeam(ChallgnerCache1))
                    {
                        _Peakedness.ChallgnerTeam3.Add(ChallgnerCache1);
                    }
                    if (ChallgnerCache2 > 0 && !IsHaveTeam(ChallgnerCache2))
                    {
                        _Peakedness.ChallgnerTeam3.Add(ChallgnerCache2);
                    }
                    if (ChallgnerCache3 > 0 && !IsHaveTeam(ChallgnerCache3))
                    {
                        _Peakedness.ChallgnerTeam3.Add(ChallgnerCache3);
                    }
                    if (ChallgnerCache4 > 0 && !IsHaveTeam(ChallgnerCache4))
                    {
                        _Peakedness.ChallgnerTeam3.Add(ChallgnerCache4);
                    }
                    if (ChallgnerCache5 > 0 && !IsHaveTeam(ChallgnerCache5))
                    {
                        _Peakedness.ChallgnerTeam3.Add(ChallgnerCache5);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the two alliance challenger lists from LJPlayerSetting slots 1 and 2, dropping
        /// non-positive ids. Unlike the peaked version, it does not drop a hero that is already in
        /// another team.
        /// </summary>
        public void GetAllianceWorldChallgnerTeam()
        {
            if (_allianceWorld == null) return;

            _allianceWorld.ChallgnerTeam1.Clear();
            _allianceWorld.ChallgnerTeam2.Clear();

            for (int i = 1; i <= 2; i++)
            {
                //读取冠军擂台战斗英雄
                int ChallgnerCache1;
                int ChallgnerCache2;
                int ChallgnerCache3;
                int ChallgnerCache4;
                int ChallgnerCache5;
                LJPlayerSetting.Instance.GetAllianceWorldHeroID(i, out ChallgnerCache1, out ChallgnerCache2, out ChallgnerCache3,
                    out ChallgnerCache4, out ChallgnerCache5);

                if (i == 1)
                {
                    _allianceWorld.ChallgnerTeam1.Clear();
                    if (ChallgnerCache1 > 0)
                    {
                        _allianceWorld.ChallgnerTeam1.Add(ChallgnerCache1);
                    }
                    if (ChallgnerCache2 > 0)
                    {
                        _allianceWorld.ChallgnerTeam1.Add(ChallgnerCache2);
                    }
                    if (ChallgnerCache3 > 0)
                    {
                        _allianceWorld.ChallgnerTeam1.Add(ChallgnerCache3);
                    }
                    if (ChallgnerCache4 > 0)
                    {
                        _allianceWorld.ChallgnerTeam1.Add(ChallgnerCache4);
                    }
                    if (ChallgnerCache5 > 0)
                    {
                        _allianceWorld.ChallgnerTeam1.Add(ChallgnerCache5);
                    }
                }

                if (i == 2)
                {
                    _allianceWorld.ChallgnerTeam2.Clear();
                    if (ChallgnerCache1 > 0)
                    {
                        _allianceWorld.ChallgnerTeam2.Add(ChallgnerCache1);
                    }
                    if (ChallgnerCache2 > 0)
                    {
                        _allianceWorld.ChallgnerTeam2.Add(ChallgnerCache2);
                    }
                    if (ChallgnerCache3 > 0)
                    {
                        _allianceWorld.ChallgnerTeam2.Add(ChallgnerCache3);
                    }
                    if (ChallgnerCache4 > 0)
                    {
                        _allianceWorld.ChallgnerTeam2.Add(ChallgnerCache4);
                    }
                    if (ChallgnerCache5 > 0)
                    {
                        _allianceWorld.ChallgnerTeam2.Add(ChallgnerCache5);
                    }
                }
            }
        }
    }
}

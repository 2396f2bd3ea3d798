/*
 * Shows up to three peak-arena fight rounds, each as a row with the two players' names, icons, win
 * or lose markers and up to five heroes per side, and lets the user start a replay of any row.
 * IntialValues builds the three rows once from the scroll list's children and hides them.
 * OnPanelShow asks for the player and arena data, and OnDataQuery stores each reply. Once both
 * have arrived, it fills the rows either from a shared fight or from a stored war record,
 * depending on a flag in LJUIHelperFight. The playback button reads that same flag to choose
 * between a view fight and a server-side record replay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.UI.Show.Widget;

using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Sound;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;

using Cymevel.MercenarySoldier2;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.UI.Data;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelPeakArenaFightRecord : LJUIPanel
    {
        /// <summary>
        /// Message name that OnBtnCloseClicked sends through the panel's SendMessage.
        /// </summary>
        public const String BtnCloseEvent = "BtnCloseEvent";
        /// <summary>
        /// Arena data cached by OnDataQuery; rendering waits until both this and _dtPlayerMe are
        /// set.
        /// </summary>
        LJDtPeakedNessArena _dtArena = null;
        /// <summary>
        /// The local player's data, used for CharId comparisons that decide which side is "mine"
        /// and who won.
        /// </summary>
        LJDtPlayerMe _dtPlayerMe = null;

        LJUIScrollist _scrollList = null;
        LJUIButton _btnClose = null;
        /// <summary>
        /// One wrapper per scroll row, in row order, so list index, row index and the playback
        /// button's userData all refer to the same round.
        /// </summary>
        List<RecordPlayerWrapper> _recordPlayers = new List<RecordPlayerWrapper>();

        public LJUIPanelPeakArenaFightRecord(int id)
            : base(id)
        { }

        /// <summary>
        /// Builds the three row wrappers by looking up every widget by name, so the prefab must
        /// contain exactly these child names. The hero slots and rows start hidden and are only
        /// shown when data fills them.
        /// </summary>
        public override void IntialValues()
        {
            _scrollList = FindWidget<LJUIScrollist>("ScrollPanel");

            // Emptying the list first keeps indices aligned with rows if this runs again;
            // otherwise a second call would leave six wrappers and rows 0 to 2 would point at
            // stale widgets.
            _recordPlayers.Clear();

            _scrollList.ClearItem();
            // Items are then looked up as the base name plus index, so the rows are
            // "LJUIPlayerHero10", "LJUIPlayerHero11" and "LJUIPlayerHero12".
            _scrollList.CreateItems(3, "LJUIPlayerHero1");
            for (int i = 0; i < 3; i++)
            {
                String itemName = "LJUIPlayerHero1" + i;
                RecordPlayerWrapper recordPlayer = new RecordPlayerWrapper();
                // The row root is searched under the panel's own transform, while the widgets
                // below are searched through the scroll list.
                recordPlayer.Go = FindChild(itemName, cachedTransform).gameObject;
                recordPlayer.myName = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelHeroName1");
                recordPlayer.myWin = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageWin1");
                recordPlayer.myLose = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageLose1");
                recordPlayer.myIcon = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageArenaHeroIcon1");

                recordPlayer.heWin = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageWin2");
                recordPlayer.heLose = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageLose2");
                recordPlayer.heName = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelHeroName2");
                recordPlayer.heIcon = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageArenaHeroIcon2");
                recordPlayer.btnPlayBack = _scrollList.FindWidget<LJUIButton>(itemName, "LJUIButtonRepeat");
                // Stores the row index as a string; OnBtnPlayBackClick converts it back to choose
                // which round to replay.
                recordPlayer.btnPlayBack.userData = i.ToString();
                recordPlayer.btnPlayBack.AddMsgHandler(OnBtnPlayBackClick);

                // Slots 1 to 5 belong to the left ("my") side of the row.
                for (int p = 1; p <= 5; p++)
                {
                    LJFightUint hero = new LJFightUint();
                    // The slot is looked up as a label, but only its GameObject is kept, to toggle
                    // the whole slot.
                    hero.Go = _scrollList.FindWidget<LJUILabel>(itemName, "LJUIButtonFightHero" + p).cachedTransform.gameObject;
                    hero.LabelPlayerLevel = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelHeroLevel" + p);
                    hero.ImgHeroIcon = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon" + p);
                    hero.IconQuality = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroSide" + p);
                    for (int j = 1; j <= 5; j++)
                    {
                        // The star number comes first and the slot number last, for example j = 2,
                        // p = 7 gives "2LJUIImageEnemyStar7"; all five stars are looked up for
                        // every slot.
                        String name = j + "LJUIImageEnemyStar" + p;
                        hero.IconStar[j - 1] = _scrollList.FindWidget<LJUIImage>(itemName, name);
                    }
                    // Hidden until FillData shows the slot, so a team with fewer than five heroes
                    // leaves the extra slots empty.
                    UIUtils.SetActive(hero.Go, false);
                    recordPlayer.myhero.Add(hero);
                }
                // Slots 6 to 10 form the right, opposing side and go into the enmey list at
                // indices 0 to 4.
                for (int p = 6; p <= 10; p++)
                {
                    LJFightUint hero = new LJFightUint();
                    hero.Go = _scrollList.FindWidget<LJUILabel>(itemName, "LJUIButtonFightHero" + p).cachedTransform.gameObject;
                    hero.LabelPlayerLevel = _scrollList.FindWidget<LJUILabel>(itemName, "LJUILabelHeroLevel" + p);
                    hero.ImgHeroIcon = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroIcon" + p);
                    hero.IconQuality = _scrollList.FindWidget<LJUIImage>(itemName, "LJUIImageHeroSide" + p);
                    for (int j = 1; j <= 5; j++)
                    {
                        String name = j + "LJUIImageEnemyStar" + p;
                        hero.IconStar[j - 1] = _scrollList.FindWidget<LJUIImage>(itemName, name);
                    }
                    UIUtils.SetActive(hero.Go, false);
                    recordPlayer.enmey.Add(hero);
                }

                // The row stays hidden until InitTeamUI or InitTeamUI2 activates it, so rounds
                // without data do not appear.
                NGUITools.SetActiveSelf(recordPlayer.Go, false);
                _recordPlayers.Add(recordPlayer);
            }
        }

        /// <summary>
        /// Sends two independent data queries that share one callback; the replies may arrive in
        /// either order.
        /// </summary>
        public override void OnPanelShow()
        {
            LJMsgDtQuery dtQuery_Team = new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe,
                                     OnDataQuery, new LJDtPlayer.QPBase(), new LJDtPlayer.QPHero());
            LJGame.Instance.SendMessage(this, MsgTarget.Data, dtQuery_Team);

            LJMsgDtQuery dtQuery1 = new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness,
                OnDataQuery, new LJDtPeakedNessArena.QPPeakedNessArenaBase());
            LJGame.Instance.SendMessage(this, MsgTarget.Data, dtQuery1);
        }

        /// <summary>
        /// Called once per query reply. It keeps whichever data type arrived, and only rebuilds the
        /// rows once both caches are filled, so the first reply alone never renders anything.
        /// </summary>
        void OnDataQuery(LJData data)
        {
            if (data is LJDtPlayerMe)
                _dtPlayerMe = data as LJDtPlayerMe;

            if (data is LJDtPeakedNessArena)
                _dtArena = data as LJDtPeakedNessArena;

            if (_dtPlayerMe != null && _dtArena != null)
            {
                // A value of 1 selects the shared-fight view; any other value shows the stored
                // record chosen by CurPeakRecordIndex.
                if (LJUIHelperFight.Instance.IsViewPeakedFight == 1)
                {
                    InitPeakedShareDataUI();
                }
                else
                {
                    InitPeakedHistroyDataUI();
                }
            }
        }

        /// <summary>
        /// Drops the arena cache and the row wrappers before the base teardown.
        /// </summary>
        public override void Destroy()
        {
            _dtArena = null;
            _recordPlayers = null;
            base.Destroy();
        }

        /// <summary>
        /// Fills rows from the war record at CurPeakRecordIndex in the arena's war list, parsing
        /// each round's challenger and defender into hero lists.
        /// </summary>
        void InitPeakedHistroyDataUI()
        {
            if (_dtPlayerMe == null)
                return;

            // Calls Clear on every row before refilling.
            for (int i = 0; i < _recordPlayers.Count; i++)
                _recordPlayers[i].Clear();

            if (_dtArena.mWarMap == null)
                return;
            int recordIndex = LJUIDataArena.Instance.CurPeakRecordIndex;
            // An index outside the war list leaves the rows as they are instead of throwing; with
            // three records, only 0 to 2 pass.
            if (recordIndex < 0 || recordIndex >= _dtArena.mWarMap.Count)
                return;

            LJWarRecodeInfo warInfo = _dtArena.mWarMap[recordIndex];

            if (warInfo == null)
                return;

            // Only the first three rounds have rows; any further results are ignored.
            for (int i = 0; i < warInfo.WarResults.Count; i++)
            {
                if (i >= 3)
                    break;

                RecordPlayerWrapper record = _recordPlayers[i];
                LJWarResult warResult = warInfo.WarResults[i].FightEndResult.WarResult;

                LJParsePlayer challenge = LJParsePlayerTools.ParsePlayer(warInfo.WarResults[i].Challenger);
                LJParsePlayer accepeter = LJParsePlayerTools.ParsePlayer(warInfo.WarResults[i].Defender);

                bool bWin = false;
                if (warResult == LJWarResult.Success)
                {

                    if (_dtPlayerMe.CharId == warInfo.ChallengerId)
                    {
                        bWin = true;
                    }
                }
                else
                {
                    if (_dtPlayerMe.CharId == warInfo.DefenderId)
                    {
                        bWin = true;
                    }
                }

                // Tells InitTeamUI whether to put the challenger or the defender on the left, so
                // the local player always appears on the "my" side.
                bool bMyIsChallege = _dtPlayerMe.CharId == warInfo.ChallengerId ? true : false;

                record.InitTeamUI(warInfo, challenge, accepeter, bMyIsChallege, bWin);
            }
        }

        /// <summary>
        /// Fills rows from the current shared peak fight's challenge queue, one team member per
        /// row, up to three.
        /// </summary>
        void InitPeakedShareDataUI()
        {
            if (_dtPlayerMe == null)
                return;

            for (int i = 0; i < _recordPlayers.Count; i++)
                _recordPlayers[i].Clear();

            if (_dtArena.mPeakedArenaFight == null)
                return;
            int num = _dtArena.mPeakedArenaFight.ChallgeQueue.Count;
            for (int i = 0; i < num; i++)
            {
                if (i >= 3)
                    break;

                LJChallgeTeamMember teamMember = _dtArena.mPeakedArenaFight.GetChallges(i);
                // A missing member leaves that row hidden, while later members still fill their
                // own rows.
                if (teamMember == null)
                    continue;

                RecordPlayerWrapper record = _recordPlayers[i];
                LJWarResult warResult = teamMember.WarResult.WarResult;
                // The result is used as is, because InitTeamUI2 always puts the challenger on the
                // left side, so Success marks the left side as the winner.
                bool bWin = warResult == LJWarResult.Success ? true : false;

                record.InitTeamUI2(teamMember, bWin);
            }
        }

        void OnBtnCloseClicked(object obj)
        {
            SendMessage(BtnCloseEvent);
        }

        /// <summary>
        /// Starts a replay of the clicked row. The row index comes from the button's userData, and
        /// the current mode flag picks the replay path.
        /// </summary>
        void OnBtnPlayBackClick(object obj)
        {
            if (obj is LJUIButton)
            {
                LJUIButton btn = obj as LJUIButton;
                int idx = Convert.ToInt32((btn.userData));

                // The stage number is one-based, for example the third row has userData "2" and
                // sets FightStageNum to 3.
                LJUIHelperFight.Instance.FightStageNum = idx+1;
                // Share mode hides the fight record panel and enters the view fight directly with
                // an empty extra argument.
                if (LJUIHelperFight.Instance.IsViewPeakedFight == 1)
                {
                    LJUIHelperFight.Instance.FightType = LJFightType.PeakedViewFight;

                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakedNessFightRecord);
                    LJUIHelperFight.Instance.GoToFight(LJFightType.PeakedViewFight, String.Empty);
                }
                else
                {
                    LJUIHelperFight.Instance.FightType = LJFightType.PeakedReplayFight;

                    LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaRecord);
                    // Record mode hides the arena record panel and asks the arena data object to
                    // replay the currently selected record; the stage to play is carried by
                    // FightStageNum.
                    LJDtPeakedNessArena.OPPeakRecordReplay op = new LJDtPeakedNessArena.OPPeakRecordReplay();
                    op.RecordIndex = LJUIDataArena.Instance.CurPeakRecordIndex;
                    LJGame.Instance.SendMessage(this, MsgTarget.Data,
                        new LJMsgDtOperation(LJDataGlobal.IdDtPeakedness, op));
                }
            }
        }

        /// <summary>
        /// Widgets for one hero slot: level label, hero icon, quality frame and five star images.
        /// </summary>
        class LJFightUint
        {
            public GameObject Go;
            public LJUILabel LabelPlayerLevel;
            public LJUIImage IconQuality;
            public LJUIImage ImgHeroIcon;
            public LJUIImage[] IconStar = new LJUIImage[5];

            public LJFightUint() { }
            /// <summary>
            /// Shows the slot and draws one hero. Every widget is null-checked, so a missing widget
            /// in the prefab only skips that part.
            /// </summary>
            public void FillData(int Icon, int Quilty, int Level, int starCount)
            {
                UIUtils.SetActive(this.Go, true);

                if (LabelPlayerLevel != null)
                    LabelPlayerLevel.SetText(Level.ToString());

                if (ImgHeroIcon != null)
                    ImgHeroIcon.SetIcon(Icon);

                // The quality frame is chosen by sprite name, for example quality 4 uses
                // "UINewIconHeroQuality4".
                if (IconQuality != null)
                    IconQuality.SetSpriteByName("UINewIconHeroQuality" + Quilty);

                // Shows the first starCount stars and hides the rest; for example, starCount 3
                // shows stars 0 to 2 and hides 3 and 4, a count of 0 hides all, and a count above
                // 5 shows all five.
                for (int i = 0; i < 5; i++)
                {
                    LJUIImage star = IconStar[i];
                    if (star != null)
                    {
                        if (i < starCount)
                            star.SetVisible(true);
                        else
                            star.SetVisible(false);
                    }
                }
            }

            public void Clear()
            {

            }

            /// <summary>
            /// Destroys the icon and quality images and drops the references; the level label
            /// reference is dropped without being destroyed.
            /// </summary>
            public void Release()
            {
                LabelPlayerLevel = null;
                if (ImgHeroIcon != null)
                {
                    ImgHeroIcon.Destroy();
                    ImgHeroIcon = null;
                }

                if (IconQuality != null)
                {
                    IconQuality.Destroy();
                    IconQuality = null;
                }
            }
        }

        /// <summary>
        /// One round row: both players' names and icons, the win and lose markers for each side,
        /// the replay button, and five hero slots per side.
        /// </summary>
        class RecordPlayerWrapper
        {
            public GameObject Go;
            public LJUILabel myName;
            public LJUILabel heName;
            public LJUIImage myIcon;
            public LJUIImage heIcon;
            public LJUIImage myWin;
            public LJUIImage myLose;
            public LJUIImage heWin;
            public LJUIImage heLose;
            public LJUIButton btnPlayBack;

            public List<LJFightUint> myhero = new List<LJFightUint>();
            public List<LJFightUint> enmey = new List<LJFightUint>();


            public RecordPlayerWrapper() { }

            /// <summary>
            /// Fills one row from a war record. bMyIsChallger decides whether the challenger's or
            /// the defender's name, icon and heroes go into the left (myName, myIcon, myhero)
            /// widgets; the other player fills the right side.
            /// </summary>
            public void InitTeamUI(LJWarRecodeInfo warInfo, LJParsePlayer Challenge, LJParsePlayer Accepeter,
                                         bool bMyIsChallger, bool bWin)
            {
                NGUITools.SetActiveSelf(this.Go, true);

                if (bMyIsChallger)
                {
                    if (myName != null)
                        myName.SetText(warInfo.ChallengerName);

                    if (myIcon != null)
                        myIcon.SetIcon(warInfo.ChallengerIcon);

                    if (heName != null)
                        heName.SetText(warInfo.DefenderName);

                    if (heIcon != null)
                        heIcon.SetIcon(warInfo.DefenderIcon);


                    if (Challenge != null)
                    {
                        for (int i = 0; i < Challenge.Heroes.Count; i++)
                        {
                            // Hero data holds a template id, which GetHeroIconId turns into the
                            // icon id that SetIcon expects.
                            int templeteId = Challenge.Heroes[i].Id;
                            int HeroIconid = LJUIUtils.Instance.GetHeroIconId(templeteId);
                            int Herolevel = Challenge.Heroes[i].Level;
                            int HeroQuilty = (int)Challenge.Heroes[i].Quality;
                            int HeroStar = (int)Challenge.Heroes[i].Star;

                            if (i >= 5)
                                return;

                            if (this.myhero[i] != null)
                            {
                                this.myhero[i].FillData(HeroIconid, HeroQuilty, Herolevel, HeroStar);
                            }
                        }
                    }

                    if (Accepeter != null)
                    {
                        for (int i = 0; i < Accepeter.Heroes.Count; i++)
                        {
                            int templeteId = Accepeter.Heroes[i].Id;
                            int HeroIconid = LJUIUtils.Instance.GetHeroIconId(templeteId);
                            int Herolevel = Accepeter.Heroes[i].Level;
                            int HeroQuilty = (int)Accepeter.Heroes[i].Quality;
                            int HeroStar = (int)Accepeter.Heroes[i].Star;

                            if (i >= 5)
                                return;

                            if (this.enmey[i] != null)
                            {
                                this.enmey[i].FillData(HeroIconid, HeroQuilty, Herolevel, HeroStar);
                            }
                        }
                    }
                }
                else
                {
                    if (myName != null)
                        myName.SetText(warInfo.DefenderName);

                    if (myIcon != null)
                        myIcon.SetIcon(warInfo.DefenderIcon);

                    if (heName != null)
                        heName.SetText(warInfo.ChallengerName);

                    if (heIcon != null)
                        heIcon.SetIcon(warInfo.ChallengerIcon);

                    if (Accepeter != null)
                    {
                        for (int i = 0; i < Accepeter.Heroes.Count; i++)
                        {
                            int templeteId = Accepeter.Heroes[i].Id;
                            int HeroIconid = LJUIUtils.Instance.GetHeroIconId(templeteId);
                            int Herolevel = Accepeter.Heroes[i].Level;
                            int HeroQuilty = (int)Accepeter.Heroes[i].Quality;
                            int HeroStar = (int)Accepeter.Heroes[i].Star;

                            if (i >= 5)
                                return;

                            if (this.myhero[i] != null)
                            {
                                this.myhero[i].FillData(HeroIconid, HeroQuilty, Herolevel, HeroStar);
                            }
                        }
                    }

                    if (Challenge != null)
                    {
                        for (int i = 0; i < Challenge.Heroes.Count; i++)
                        {
                            int templeteId = Challenge.Heroes[i].Id;
                            int HeroIconid = LJUIUtils.Instance.GetHeroIconId(templeteId);
                            int Herolevel = Challenge.Heroes[i].Level;
                            int HeroQuilty = (int)Challenge.Heroes[i].Quality;
                            int HeroStar = (int)Challenge.Heroes[i].Star;

                            if (i >= 5)
                                return;

                            if (this.enmey[i] != null)
                            {
                                this.enmey[i].FillData(HeroIconid, HeroQuilty, Herolevel, HeroStar);
                            }
                        }
                    }
                }

                // bWin is from the left player's view: a win shows win on the left and lose on the
                // right, otherwise the reverse. These four images are used without null checks, so
                // the prefab must provide them.
                if (bWin)
                {
                    this.myWin.Visible = true;
                    this.myLose.Visible = false;
                    this.heWin.Visible = false;
                    this.heLose.Visible = true;
                }
                else
                {
                    this.myWin.Visible = false;
                    this.myLose.Visible = true;
                    this.heWin.Visible = true;
                    this.heLose.Visible = false;
                }
            }

            /// <summary>
            /// Fills a row from a shared-fight team member. Unlike InitTeamUI, there is no side
            /// swap: the challenger's name, icon and chaMapHero always go on the left, and the
            /// defender's with defMapHero on the right.
            /// </summary>
            public void InitTeamUI2(LJChallgeTeamMember member, bool bWin)
            {
                NGUITools.SetActiveSelf(this.Go, true);

                if (myName != null)
                    myName.SetText(member.ChallengerName);

                if (myIcon != null)
                    myIcon.SetIcon(member.ChallengerIcon);

                if (heName != null)
                    heName.SetText(member.DefenderName);

                if (heIcon != null)
                    heIcon.SetIcon(member.DefenderIcon);

                if (member.chaMapHero != null)
                {
                    // Each hero fills the left slot at the same index, up to the five left slots.
                    for (int i = 0; i < member.chaMapHero.Count; i++)
                    {
                        int templeteId = member.chaMapHero[i].Id;
                        int HeroIconid = LJUIUtils.Instance.GetHeroIconId(templeteId);
                        int Herolevel = member.chaMapHero[i].Level;
                        int HeroQuilty = (int)member.chaMapHero[i].Quality;
                        int HeroStar = (int)member.chaMapHero[i].Star;

                        if (i >= 5)
                            return;

                        if (this.myhero[i] != null)
                        {
                            this.myhero[i].FillData(HeroIconid, HeroQuilty, Herolevel, HeroStar);
                        }
                    }
                }

                if (member.defMapHero != null)
                {
                    // Defender heroes fill the right-hand slots, which were built from widget
                    // slots 6 to 10.
                    for (int i = 0; i < member.defMapHero.Count; i++)
                    {
                        int templeteId = member.defMapHero[i].Id;
                        int HeroIconid = LJUIUtils.Instance.GetHeroIconId(templeteId);
                        int Herolevel = member.defMapHero[i].Level;
                        int HeroQuilty = (int)member.defMapHero[i].Quality;
                        int HeroStar = (int)member.defMapHero[i].Star;

                        if (i >= 5)
                            return;

                        if (this.enmey[i] != null)
                        {
                            this.enmey[i].FillData(HeroIconid, HeroQuilty, Herolevel, HeroStar);
                        }
                    }
                }


                // Uses the same marker pattern as InitTeamUI, with bWin meaning the left-hand
                // challenger won.
                if (bWin)
                {
                    this.myWin.Visible = true;
                    this.myLose.Visible = false;
                    this.heWin.Visible = false;
                    this.heLose.Visible = true;
                }
                else
                {
                    this.myWin.Visible = false;
                    this.myLose.Visible = true;
                    this.heWin.Visible = true;
                    this.heLose.Visible = false;
                }
            }

            /// <summary>
            /// Drops the name, icon and marker references, calls Clear on the hero slots, then
            /// empties and releases the opposing hero list; myhero and its slots are kept.
            /// </summary>
            public void Release()
            {
                this.myName = null;
                this.heName = null;
                this.myIcon = null;
                this.heIcon = null;
                this.myWin = null;
                this.myLose = null;
                this.heWin = null;
                this.heLose = null;

                this.Clear();

                this.enmey.Clear();
                this.enmey = null;
            }

            /// <summary>
            /// Calls Clear on every hero slot of both sides.
            /// </summary>
            public void Clear()
            {
                for (int i = 0; i < this.myhero.Count; i++)
                {
                    myhero[i].Clear();
                }

                for (int i = 0; i < this.enmey.Count; i++)
                {
                    enmey[i].Clear();
                }
            }
        }
    }
}

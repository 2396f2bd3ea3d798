using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero screens' jobs, each in a fresh game logged in to the stand-in server (its
    /// account as in stubs/GameServer) and standing in the city, as StartLoginTests starts it.
    /// </summary>
    [Collection("Started game")]
    public class HeroesTests
    {
        private sealed class FreshGame : AssemblyLoadContext
        {
            private static readonly string[] Fresh = { "Assembly-CSharp", "UnityEngine", "Plugins", "GameServer", typeof(HeroesTests).Assembly.GetName().Name };
            private readonly string dir;

            public FreshGame(string dir)
                : base("HeroesTests", true)
            {
                this.dir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(dir, name.Name + ".dll");
                return Array.IndexOf(Fresh, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>
        /// Runs job(requests) of a fresh copy of this class in a fresh game standing in the city.
        /// </summary>
        private static void InCity(string job)
        {
            Assembly self = typeof(HeroesTests).Assembly;
            FreshGame context = new FreshGame(Path.GetDirectoryName(self.Location));
            try
            {
                Type fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(HeroesTests).FullName);
                fresh.GetMethod(nameof(RunInCity), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { job });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException is TargetInvocationException ? e.InnerException.InnerException : e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        private static object Login(string name, params object[] args)
        {
            return typeof(StartLoginTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        private static bool RunUntil(Func<bool> done, double seconds)
        {
            return (bool)Login("RunUntil", done, seconds);
        }

        private static void Tap(string path)
        {
            Login("Tap", path);
        }

        private static string Last(List<string> requests, string prefix)
        {
            return (string)Login("Last", requests, prefix);
        }

        private static void RunInCity(string job)
        {
            string work = Path.Combine(Path.GetTempPath(), "HeroesTests-" + Guid.NewGuid().ToString("N"));
            List<string> requests = new List<string>();
            Action<LJProtocolCode, string> received = (Action<LJProtocolCode, string>)Login("StartServer", work, requests);
            try
            {
                StartLoginTests.StartAndLogIn(requests);
                RunUntil(() => false, 1);
                typeof(HeroesTests).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { requests });
            }
            finally
            {
                GameServer.Program.Received -= received;
                GameServer.Program.Stop();
            }
        }

        /// <summary>
        /// The text of the label named name on the shown panel of that class.
        /// </summary>
        private static string Label(string panel, string name)
        {
            GameObject root = (GameObject)Login("FindShown", panel);
            Transform label = root != null ? Find(root.transform, name) : null;
            Assert.True(label != null, "no label " + name);
            return label.GetComponent<UILabel>().text;
        }

        /// <summary>
        /// The texts of the comment screen's labels of that name (its best comment and its list).
        /// </summary>
        private static List<string> Texts(string name)
        {
            GameObject panel = (GameObject)Login("FindShown", "LJUIPanelHeroComment");
            return new List<UILabel>(panel.GetComponentsInChildren<UILabel>(true)).FindAll(l => l.name == name && !string.IsNullOrEmpty(l.text)).ConvertAll(l => l.text);
        }

        private static Transform Find(Transform root, string name)
        {
            if (root.name == name)
            {
                return root;
            }
            for (int i = 0; i < root.childCount; i++)
            {
                Transform found = Find(root.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The hero screen opens on the account's first hero with its level, stars, quality,
        /// skills and equipment from the server, and the arrows step to the next hero.
        /// </summary>
        [Fact]
        public void HeroScreenShowsTheServersHeroes()
        {
            InCity(nameof(OpenHeroScreen));
        }

        private static void OpenHeroScreen(List<string> requests)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHeroList, true);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIHeroList) && LJUIDataHero.Instance.skills != null && LJUIDataHero.Instance.skills.Count > 0, 10), "no hero screen");
            LJDtHero hero = LJUIDataHero.Instance.heroInfo;
            Assert.Equal(101, hero.Id);
            Assert.Equal(StarEnum.One, hero.Star);
            Assert.Equal(QualityEnum.Blue, hero.Quality);
            Assert.Equal("20", Label("LJUIPanelHero", "LJUILabelHeroLevelInfo"));
            Assert.Equal(1002, hero.Skills[SkillTypeEnum.Skill1].Id);
            Assert.Equal(EquipStateEnum.Equiped, hero.Eqipments[EquipPosEnum.Pos1].EquipState);
            Tap("LJUIButtonRight");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Id == 102, 5), "the arrow does not step to the next hero");
        }

        private static void ShowHeroScreen()
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIHeroList, true);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIHeroList) && LJUIDataHero.Instance.skills.Count > 0, 10), "no hero screen");
        }

        /// <summary>
        /// Taps the button and confirms the dialog it asks.
        /// </summary>
        private static void TapAndConfirm(string button)
        {
            // the effect of the last change blocks input while it plays
            Assert.True(RunUntil(() => !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10), "input stays blocked");
            Tap(button);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "no dialog after " + button);
            Tap("LJUIPanelDialog/LJUIButtonOk");
        }

        private static int CountOf(List<string> requests, string prefix)
        {
            return (int)Login("Count", requests, prefix);
        }

        /// <summary>
        /// The star rises with enough fragments and gold, both taken by the server, and its screen
        /// shows the new star; the next star needs more fragments than are left and is refused
        /// before anything is sent.
        /// </summary>
        [Fact]
        public void StarRisesWithEnoughFragmentsAndIsRefusedWithout()
        {
            InCity(nameof(RaiseStar));
        }

        private static void RaiseStar(List<string> requests)
        {
            ShowHeroScreen();
            TapAndConfirm("LJUIButtonAddStarOpen");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Star == StarEnum.Two, 5), "no star");
            Assert.Contains("\"HeroId\":101", Last(requests, "LJHeroImproveStarCmd"));
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.CurFragmentCount == 5, 5), "fragments not taken");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIHeroUpgradeStar) && Label("LJUIPanelHeroUpgradeStar", "LJUILabelStar") == "2", 10), "no star-up screen");
            Tap("LJUIPanelHeroUpgradeStar/LJUIButtonClose");
            Tap("LJUIButtonAddStar");
            RunUntil(() => false, 1);
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog));
            Assert.Equal(1, CountOf(requests, "LJHeroImproveStarCmd"));
        }

        /// <summary>
        /// A hero with every slot worn rises a quality; a skill levels up for a point and gold;
        /// skill points are bought for diamonds, and the next purchase costs its band's price.
        /// </summary>
        [Fact]
        public void QualityRisesSkillLevelsUpAndSkillPointsAreBought()
        {
            InCity(nameof(RaiseQualityAndSkill));
        }

        private static void RaiseQualityAndSkill(List<string> requests)
        {
            ShowHeroScreen();
            Tap("LJUIButtonRight");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Id == 102, 5), "no second hero");
            TapAndConfirm("LJUIButtonEvolveOpen");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Quality == QualityEnum.Blue1, 5), "no quality; " + Last(requests, "LJHeroImproveQuality") + " " + LJUIDataHero.Instance.heroInfo.Quality);
            Assert.Equal(EquipStateEnum.NoEquip, LJUIDataHero.Instance.heroInfo.Eqipments[EquipPosEnum.Pos1].EquipState);

            int level = LJUIDataHero.Instance.heroInfo.Skills[SkillTypeEnum.Active].Level;
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIHeroUpgradeQuality), 10), "no quality-up screen");
            Tap("LJUIPanelHeroUpgradeQuality/LJUIButtonClose");
            Tap("LJUIButtonAdd1");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Skills[SkillTypeEnum.Active].Level == level + 1, 5), "no skill level");
            Assert.Contains("\"SkillType\":2", Last(requests, "LJHeroSkillUpCmd"));

            TapAndConfirm("LJUIButtonBuySkill");
            Assert.True(RunUntil(() => CountOf(requests, "LJCharBuySkillPointCmd") == 1, 5), "no purchase");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.PlayerSP.buySkillCost == 20, 5), "the second purchase is not priced from its SkillBuy band");
        }

        /// <summary>
        /// An equipment of the bag goes onto its slot from the slot's equipment screen, the
        /// one-click button fills the other slots the bag holds equipment for, and a slot's
        /// equipment is forged from its materials.
        /// </summary>
        [Fact]
        public void EquipOneEquipAllAndForge()
        {
            InCity(nameof(EquipAndForge));
        }

        private static EquipStateEnum Slot(EquipPosEnum pos)
        {
            return LJUIDataHero.Instance.heroInfo.Eqipments[pos].EquipState;
        }

        private static void EquipAndForge(List<string> requests)
        {
            ShowHeroScreen();
            Assert.Equal(EquipStateEnum.CanEquip, Slot(EquipPosEnum.Pos3));
            Tap("LJUIButtonEquip3");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUICompose), 5), "no equipment screen");
            Tap("LJUIPanelCompose/LJUIButtonCompose");
            Assert.True(RunUntil(() => Slot(EquipPosEnum.Pos3) == EquipStateEnum.Equiped, 5), "not put on");
            Assert.Contains("\"ItemId\":3003", Last(requests, "LJHeroPutOnEquipmentCmd"));

            Assert.True(RunUntil(() => !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10), "input stays blocked");
            Tap("LJUIButtonShortcut");
            Assert.True(RunUntil(() => Slot(EquipPosEnum.Pos6) == EquipStateEnum.Equiped, 5), "one-click equip failed");
            Assert.Equal(EquipStateEnum.Equiped, Slot(EquipPosEnum.Pos4));

            Assert.Equal(EquipStateEnum.CanCreate, Slot(EquipPosEnum.Pos2));
            Assert.True(RunUntil(() => !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10), "input stays blocked");
            Tap("LJUIButtonEquip2");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIComposeInfo), 5), "no forge screen");
            Tap("LJUIPanelComInfo/LJUIButtonCompose");
            Assert.True(RunUntil(() => Slot(EquipPosEnum.Pos2) == EquipStateEnum.CanEquip, 5), "not forged");
            Assert.Contains("\"EquipId\":3002", Last(requests, "LJWarehouseMergeEquipCmd"));
        }

        /// <summary>
        /// The worn equipment of slot 1 is enhanced from its enhance screen with its copy in the
        /// bag; the answer raises its enhance experience. A second try, the copy used up, is
        /// refused before anything is sent.
        /// </summary>
        [Fact]
        public void EquipmentIsEnhancedAndRefusedWithoutMaterial()
        {
            InCity(nameof(Enhance));
        }

        private static void Enhance(List<string> requests)
        {
            ShowHeroScreen();
            Tap("LJUIButtonEquip1");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIStregth), 5), "no enhance screen");
            Tap("LJUIPanelStrength/LJUIButtonSumUp");
            Assert.True(RunUntil(() => LJUIDataEquip.Instance.equip.CurMagicExp == 100, 5), "not enhanced");
            Assert.Contains("\"EnhanceStuff\":{\"3001\":1}", Last(requests, "LJHeroEquipEnhanceCmd"));
            Tap("LJUIPanelStrength/LJUIButtonSumUp");
            RunUntil(() => false, 1);
            Assert.Equal(1, (int)Login("Count", requests, "LJHeroEquipEnhanceCmd"));
        }

        /// <summary>
        /// A bond whose condition the account meets (owning hero 102) is activated from the bond
        /// screen of the hero screen; the server keeps it active and refuses a second tap sent
        /// before the answer, with the hero refusal's text.
        /// </summary>
        [Fact]
        public void BondIsActivated()
        {
            InCity(nameof(ActivateBond));
        }

        private static void ActivateBond(List<string> requests)
        {
            ShowHeroScreen();
            Tap("LJUIButtonHeroFetter");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIHeroContact), 5), "no bond screen");
            RunUntil(() => false, 1);
            Tap("LJUIButtonSignInfo1");
            Tap("LJUIButtonSignInfo1");
            LJDtPlayerMe player = null;
            LJGame.Instance.SendMessage(null, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => player = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
            Assert.True(RunUntil(() => player != null && player.GetHero(101).AlreadyActiveContacts != null && player.GetHero(101).AlreadyActiveContacts.Contains(1), 5), "bond not active; " + Last(requests, "LJHeroContactActiveCmd"));
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog) && Label("LJUIPanelDialog", "LJUILabelInfo") == "This hero cannot do that now", 5), "the second tap's refusal does not say the hero's text");
        }

        /// <summary>
        /// The hero's comments come from the server and an upvote raises one; a hero below
        /// quality 7 may not post one.
        /// </summary>
        [Fact]
        public void CommentsAreReadAndUpvoted()
        {
            InCity(nameof(ReadComments));
        }

        private static void ReadComments(List<string> requests)
        {
            ShowHeroScreen();
            Tap("LJUIButtonAppraise");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdHeroComment), 5), "no comment screen");
            Assert.True(RunUntil(() => Texts("LJUILabelTime").Contains("A solid front line.") && Texts("LJUILabelTime").Contains("Raise its stars early."), 5), "no comments; " + Last(requests, "LJHeroGetCommentInfoCmd"));
            Tap("LJUIButtonAssist");
            Assert.True(RunUntil(() => Texts("LJUILabelAssist").Sum(int.Parse) == 5, 5), "no upvote; " + Last(requests, "LJHeroCommentAssistCmd"));
        }

        /// <summary>
        /// The comment screen is made for each show: closed, it turns the model camera on again,
        /// and the next hero's comments are that hero's (hero 102 has none).
        /// </summary>
        [Fact]
        public void CommentsOfTheNextHeroAreItsOwn()
        {
            InCity(nameof(NextHerosComments));
        }

        private static void NextHerosComments(List<string> requests)
        {
            ShowHeroScreen();
            Tap("LJUIButtonAppraise");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdHeroComment) && Texts("LJUILabelTime").Contains("A solid front line."), 5), "no comments");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdHeroComment);
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdHeroComment), 5), "comments not closed");
            Assert.True(Login("FindShown", "ModelCamera") != null, "model camera left off");
            Tap("LJUIButtonRight");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Id == 102, 5), "no second hero");
            Tap("LJUIButtonAppraise");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdHeroComment) && CountOf(requests, "LJHeroGetCommentInfoCmd") == 2, 5), "no comment screen");
            RunUntil(() => false, 1);
            Assert.DoesNotContain("A solid front line.", Texts("LJUILabelTime"));
        }
            /// <summary>
        /// A hero of quality 7 (hero 103) takes a comment: an empty one is refused before
        /// anything is sent, a written one reaches the server and shows on the screen.
        /// </summary>
        [Fact]
        public void CommentIsPostedOnAQualitySevenHero()
        {
            InCity(nameof(PostComment));
        }

        private static void PostComment(List<string> requests)
        {
            ShowHeroScreen();
            Tap("LJUIButtonRight");
            Tap("LJUIButtonRight");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Id == 103, 5), "no third hero");
            Tap("LJUIButtonAppraise");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdHeroComment), 5), "no comment screen");
            Tap("LJUIPanelHeroComment/LJUIButtonSell");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUITips), 5), "an empty comment is not refused");
            Login("Type", "LJUIPanelHeroComment/LJUIInputAccountAlliance", "Great healer");
            Tap("LJUIPanelHeroComment/LJUIButtonSell");
            Assert.True(RunUntil(() => Texts("LJUILabelTime").Contains("Great healer"), 5), "comment not shown; " + Last(requests, "LJHeroCommentCommentCmd"));
            Assert.Equal(1, CountOf(requests, "LJHeroCommentCommentCmd"));
        }
            /// <summary>
        /// The handbook lists every hero of the hero table; a hero's photo opens its group page
        /// with the hero's name, its pages turn to the next hero and back, and the change button
        /// opens the equipment book.
        /// </summary>
        [Fact]
        public void HandbookShowsHeroesTheirGroupAndTheEquipment()
        {
            InCity(nameof(ReadHandbook));
        }

        private static void ReadHandbook(List<string> requests)
        {
            Tap("LJUIPanelMain/LJUIButton5");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBookHeroMainEx) && Label("LJUIPanelBookHeroMainEx", "LJUILabelPageQuantity") == "1/1", 10), "no hero pages");
            Tap("LJUIPanelBookHeroMainEx/LJUIButtonFightHero1");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBookHeroGroup) && Label("LJUIPanelBookHeroGroup", "LJUILabelHeroInfoName1") == "HeroName101", 5), "no group page");
            Assert.Equal("1/7", Label("LJUIPanelBookHeroGroup", "LJUILabelPageQuantity"));
            Tap("LJUIPanelBookHeroGroup/LJUIButtonRight");
            // The page buttons are off while the page turns and on again once it is over.
            UIButton left = Find(((GameObject)Login("FindShown", "LJUIPanelBookHeroGroup")).transform, "LJUIButtonLeft").GetComponent<UIButton>();
            Assert.True(RunUntil(() => Label("LJUIPanelBookHeroGroup", "LJUILabelPageQuantity") == "2/7" && Label("LJUIPanelBookHeroGroup", "LJUILabelHeroInfoName1") == "HeroName102" && left.isEnabled, 5), "the page does not turn");
            Tap("LJUIPanelBookHeroGroup/LJUIButtonLeft");
            Assert.True(RunUntil(() => Label("LJUIPanelBookHeroGroup", "LJUILabelHeroInfoName1") == "HeroName101", 5), "the page does not turn back");
            Tap("LJUIPanelBookHeroGroup/LJUIButtonClose");
            Tap("LJUIPanelBookHeroMainEx/LJUIButtonChange");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBookEquipMain) && LJUIDataBook.Instance.AllEquips.Count == 12, 5), "no equipment book");
        }

        /// <summary>
        /// A hero drawn from a box shows the new-hero popup with its name, which its OK button
        /// closes, and picking the hero up adds it to the account's heroes.
        /// </summary>
        [Fact]
        public void HeroFromABoxShowsTheNewHeroPopup()
        {
            InCity(nameof(GainHero));
        }

        private static void GainHero(List<string> requests)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBoxMain, true);
            Assert.True(RunUntil(() => LJUIDataBox.Instance.Boxes != null && LJUIDataBox.Instance.Boxes.Count == 3, 5), "no boxes");
            Tap("LJUIPanelBoxMain/LJUIButtonSilverOne");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIBoxGet), 5), "no draw result");
            RunUntil(() => false, 2);
            Tap("LJUIPanelBoxGet/LJUIButtonBoxOne");
            RunUntil(() => false, 2);
            Tap("LJUIPanelBoxGet/LJUIButtonAgainOne");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIGainNewHero), 5), "no new-hero popup; " + Last(requests, "LJCharBoxDrawCmd"));
            Assert.Equal(104, LJUIDataGainNewHero.Instance.HeroId);
            Assert.True(RunUntil(() => Label("LJUIPanelGainNewHero", "LJUILabelHeroName") == "HeroName104", 5), "the popup is not filled");
            Tap("LJUIPanelGainNewHero/LJUIButtonOk");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIGainNewHero), 5), "the popup does not close");
            Tap("LJUIPanelBoxGet/LJUIButtonBoxOne");
            LJDtPlayerMe player = null;
            Assert.True(RunUntil(() =>
            {
                LJGame.Instance.SendMessage(null, Cymevel.Mercenary2.Message.MsgTarget.Data, new Cymevel.Mercenary2.Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, d => player = d as LJDtPlayerMe, new LJDtPlayer.QPBase()));
                return player != null && player.GetHero(104) != null;
            }, 5), "the hero does not join");
        }
            /// <summary>
        /// The exclusive gear of hero 103 (the hero screen's fourth tab, open at level 35): it
        /// may not improve before every star is lit; a star is raised for the gold and chips
        /// its row names, and then it improves to the next gear.
        /// </summary>
        [Fact]
        public void ExclusiveGearRisesAStarAndImproves()
        {
            InCity(nameof(RaiseExclusiveGear));
        }

        private static void RaiseExclusiveGear(List<string> requests)
        {
            ShowHeroScreen();
            Tap("LJUIButtonRight");
            Tap("LJUIButtonRight");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.Id == 103, 5), "no third hero");
            // The tab row is drawn as the host draws it: a tap on the row from a child made under
            // it makes that child the next tab (skills, attributes, stars, exclusive gear).
            Transform row = Find(((GameObject)Login("FindShown", "LJUIPanelHero")).transform, "LJUITabGroup");
            for (int i = 1; i <= 4; i++)
            {
                row.Find("Tab" + i);
                row.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                RunUntil(() => false, 1);
            }
            Assert.True(RunUntil(() => Label("LJUIPanelHero", "LJUILabelEngraveName") == "EquipName3101", 5), "no exclusive gear");
            Tap("LJUIButtonEngraveUpgrade");
            Tap("LJUIButtonUpgradeStar");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUITips), 5), "improving with a star unlit is not refused");
            Tap("LJUIButtonEngraveRiseStar");
            Tap("LJUIButtonHighest");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.EngraveLevel == 2, 5), "no star; " + Last(requests, "LJExclusiveUpStarCmd"));
            Assert.True(RunUntil(() => !Cymevel.Mercenary2.UI.Show.PanelManager.LJUIPanelManager.InputDisabled, 10), "input stays blocked");
            Tap("LJUIButtonEngraveUpgrade");
            Tap("LJUIButtonUpgradeStar");
            Assert.True(RunUntil(() => LJUIDataHero.Instance.heroInfo.ExclusiveEquipID == 3102, 5), "not improved; " + Last(requests, "LJExclusiveImproveCmd"));
            Assert.Equal(1, CountOf(requests, "LJExclusiveImproveCmd"));
        }

        /// <summary>
        /// A hero's stat bonus changed for one source: the change lands on that source alone, and
        /// the total follows it.
        /// </summary>
        [Fact]
        public void StatChangeForASourceKeepsToThatSource()
        {
            var attr = new Cymevel.MercenarySoldier2.Domain.LJAttrValue();
            attr.AddValue(LJAttrCategoryEnum.Equipment, new Dictionary<LJAttrTypeEnum, float> { { LJAttrTypeEnum.Strength, 10 } }, "sword");
            attr.Change(LJAttrCategoryEnum.Equipment, "sword", new Dictionary<LJAttrTypeEnum, float> { { LJAttrTypeEnum.Strength, 10 } }, new Dictionary<LJAttrTypeEnum, float> { { LJAttrTypeEnum.Strength, 15 } });
            Assert.Equal(15, attr.GetValue(LJAttrTypeEnum.Strength));
            Assert.Equal(15, attr.GetValue(LJAttrCategoryEnum.Equipment, "sword", LJAttrTypeEnum.Strength));
            Assert.Equal(0, attr.GetValue(LJAttrCategoryEnum.Equipment, null, LJAttrTypeEnum.Strength));
        }

        /// <summary>
        /// The first stat change of a category is kept for its source.
        /// </summary>
        [Fact]
        public void FirstStatChangeOfACategoryIsKept()
        {
            var attr = new Cymevel.MercenarySoldier2.Domain.LJAttrValue();
            attr.Change(LJAttrCategoryEnum.Equipment, "sword", null, new Dictionary<LJAttrTypeEnum, float> { { LJAttrTypeEnum.Strength, 5 } });
            Assert.Equal(5, attr.GetValue(LJAttrCategoryEnum.Equipment, "sword", LJAttrTypeEnum.Strength));
        }
    }
}

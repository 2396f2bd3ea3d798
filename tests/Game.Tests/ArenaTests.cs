/*
 * Runs each arena job against the game's own panels inside one running game: every fact hands Run
 * the name of a private static job, and Run invokes that job on this class as loaded a second time
 * into a FreshGame load context, so the game's statics live in that context and persist from fact
 * to fact. Each job starts with InArena, which logs in once and then makes sure the arena home is
 * showing. Arena queries the arena data, and ChallengeNext taps a challenge row. Jobs then drive
 * the panels through Tap, Type, Label and FindShown, and read the shared request log through Count
 * and Last to see what reached the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Main.Internal;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Manager;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;
using static Game.Tests.StartLoginTests;

namespace Game.Tests
{
    /// <summary>
    /// The arena jobs, each played from the city as the player does (the arena opened as its
    /// building opens it) in one fresh game logged in to the stand-in server once for the class
    /// (its arena: the account 4th of five, Archer 3rd the one it beats); then the rules they
    /// rest on. The jobs run in any order, so each checks what it changes against what it saw.
    /// </summary>
    [Collection("Started game")]
    public class ArenaTests
    {
        /// <summary>
        /// Set once, by the class as loaded normally, and kept for every later fact; the context is
        /// never unloaded here, so the logged-in game stays up between jobs.
        /// </summary>
        private static FreshGame context;
        /// <summary>
        /// This class's type as found in the FreshGame load, used by Run to look up each job by
        /// name.
        /// </summary>
        private static Type fresh;
        /// <summary>
        /// Only the FreshGame load of this class ever fills this field, because the jobs run there.
        /// Null means no login has happened yet in that context, and the same list then gathers
        /// every request for the rest of the run.
        /// </summary>
        private static List<string> requests;

        /// <summary>
        /// Job names come from nameof, so they match the private static methods below; the binding
        /// flags find only private static methods.
        /// </summary>
        private static void Run(string job)
        {
            if (context == null)
            {
                Assembly self = typeof(ArenaTests).Assembly;
                context = new FreshGame(Path.GetDirectoryName(self.Location));
                // Loading this assembly's own file into the context gives the same class with its
                // own statics, separate from the ones this call runs in.
                fresh = context.LoadFromAssemblyPath(self.Location).GetType(typeof(ArenaTests).FullName);
            }
            try
            {
                fresh.GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps whatever the job throws; rethrowing the inner exception with its
                // captured stack makes the test report the failing assertion itself.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Logs in once; then, for each job, opens the arena home from the city.
        /// </summary>
        private static void InArena()
        {
            // True only on the first job in the context; every later job reuses the server, login
            // and named player.
            if (requests == null)
            {
                requests = new List<string>();
                // A new temp folder per run, named with a GUID in its hyphen-free "N" form, so
                // runs never share server files.
                StartServer(Path.Combine(Path.GetTempPath(), "ArenaTests-" + Guid.NewGuid().ToString("N")), requests);
                StartAndLogIn(requests);
                NameNewPlayer();
                // The naming panel closes only once the name is accepted; if it is still up after
                // 10 seconds, the job fails here.
                Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIMainName), 10), "name not taken");
            }
            if (!LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaMain))
            {
                // What the city's FightArena building does when tapped (LJCity.OnClickFightArenaEnd).
                LJUIHelperFight.Instance.GoToFight(LJFightType.PvpFight, "1");
            }
            // "Guard" in the first opponent slot shows that the server's opponents have been
            // filled in. A panel left open by an earlier job passes this check at once.
            Assert.True(RunUntil(() => Label("LJUIPanelArenaMain/LJUILabelArmyName1") == "Guard", 10), "the arena shows no opponents");
        }

        /// <summary>
        /// Returns null while no object is shown at that path, so a RunUntil comparing it to a text
        /// keeps waiting rather than throwing.
        /// </summary>
        private static string Label(string path)
        {
            GameObject go = FindShown(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        /// <summary>
        /// The data layer answers through the callback, possibly a few frames later, so the query
        /// is followed by running frames until arena is set. Refresh asks for new data rather than
        /// what is already held. Some jobs change fields of the returned object and expect the
        /// panels to act on those changes.
        /// </summary>
        private static LJDtArena Arena()
        {
            LJDtArena arena = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtArena, d => arena = d as LJDtArena, new LJDtArena.QPArenaBase { Refresh = true }));
            Assert.True(RunUntil(() => arena != null, 10), "no arena data");
            return arena;
        }

        /// <summary>
        /// Taps the challenge of the opponent ranked next above the player (the last row).
        /// </summary>
        private static LJArenaPlayerInfo ChallengeNext(LJDtArena arena)
        {
            // Challenge buttons are numbered from 1 and defenders indexed from 0, so with 3
            // defenders this taps LJUIButtonChallenge3 and returns ArenaDefenders[2].
            int row = arena.ArenaDefenders.Count;
            LJUIHelperFight.Instance.FightType = LJFightType.PvpFight;
            // Seats heroes 101 and 102 and leaves the other three slots at 0, so the lineup panel
            // opens with those two.
            LJPlayerSetting.Instance.SaveFightHeroId(101, 102, 0, 0, 0);
            Tap("LJUIPanelArenaMain/LJUIButtonChallenge" + row);
            return arena.ArenaDefenders[row - 1];
        }

        /// <summary>
        /// The arena building opens the arena home with the server's rank, challenges left and
        /// opponents.
        /// </summary>
        [Fact]
        public void ArenaOpensWithTheServersRankAndOpponents()
        {
            Run(nameof(RunOpen));
        }

        private static void RunOpen()
        {
            InArena();
            LJDtArena arena = Arena();
            // At least two opponents are needed, because the second name label is checked below.
            Assert.True(arena.ArenaDefenders.Count >= 2);
            // The rank label may fill in a few frames after the data arrives, so it is waited for
            // rather than read once.
            Assert.True(RunUntil(() => Label("LJUIPanelArenaMain/LJUILabelRankInfo") == arena.ArenaMyPlayerInfo.Rank.ToString(), 5), "rank not shown");
            Assert.Equal(arena.ArenaMyInfo.RemainTimes.ToString(), Label("LJUIPanelArenaMain/LJUILabelChallengeTimes"));
            Assert.Equal("Lancer", Label("LJUIPanelArenaMain/LJUILabelArmyName2"));
        }

        /// <summary>
        /// A challenge plays the battle and shows the result; a win takes the opponent's better
        /// rank (a loss keeps the rank), and one challenge is used either way.
        /// </summary>
        [Fact]
        public void ChallengeRunsTheBattleAndMovesTheRank()
        {
            Run(nameof(RunChallenge));
        }

        private static void RunChallenge()
        {
            InArena();
            LJDtArena arena = Arena();
            // Rank and challenges left are read before the challenge, so the job checks only the
            // change it makes, whatever earlier jobs left behind.
            int rank = arena.ArenaMyPlayerInfo.Rank, left = arena.ArenaMyInfo.RemainTimes;
            LJArenaPlayerInfo enemy = ChallengeNext(arena);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect), 10), "no lineup");
            Tap("LJUIPanelFightSelect/LJUIButtonStart");
            // with five heroes or more and fewer seated, the game asks first (LJUIPanelFightSelect.OnNextBtnClick)
            if (RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialogEx), 1))
            {
                Tap("LJUIPanelDialogEx/LJUIButtonOk");
            }
            // Up to two minutes, because the battle plays out in real frames before its result
            // panel opens.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaFightResult), 120), "no result");
            // The fight record in the arena data names the winner. The player won if the winner's
            // id is the challenger's id.
            bool won = arena.ArenFightInfo.RecordInfo.WinerId == arena.ArenFightInfo.RecordInfo.ChalengerId;
            Tap("LJUIPanelArenaFightResult/LJUIButtonClose");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity && LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaMain), 30), "not back in the arena");
            // For example, with the player ranked 4 and the opponent 3, a win should show "3" and
            // a loss should still show "4".
            int now = won ? enemy.Rank : rank;
            Assert.True(RunUntil(() => Label("LJUIPanelArenaMain/LJUILabelRankInfo") == now.ToString(), 10), "rank not moved");
            // The count drops by one whatever the outcome.
            Assert.Equal((left - 1).ToString(), Label("LJUIPanelArenaMain/LJUILabelChallengeTimes"));
        }

        /// <summary>
        /// With no challenges left the challenge is refused: no lineup opens, nothing is sent.
        /// </summary>
        [Fact]
        public void NoChallengesLeftIsRefused()
        {
            Run(nameof(RunNoChallenges));
        }

        private static void RunNoChallenges()
        {
            InArena();
            LJDtArena arena = Arena();
            int left = arena.ArenaMyInfo.RemainTimes;
            // Taken before the tap, so the count can be compared afterwards to show that no
            // challenge request was sent.
            int sent = Count(requests, "LJArenaChallengeCmd");
            // Runs out the challenges in the arena data itself; the finally block puts the real
            // count back so that later jobs see it.
            arena.ArenaMyInfo.RemainTimes = 0;
            try
            {
                ChallengeNext(arena);
                // A condition that is never true, so this just runs frames for one second and
                // gives a refused tap time to show any effect.
                RunUntil(() => false, 1);
                Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIFightSelect));
                Assert.Equal(sent, Count(requests, "LJArenaChallengeCmd"));
            }
            finally
            {
                arena.ArenaMyInfo.RemainTimes = left;
            }
        }

        /// <summary>
        /// The ranking lists the server's players; a row opens that player's lineup; the rules
        /// show the player's best rank.
        /// </summary>
        [Fact]
        public void RankingPlayerLineupAndRules()
        {
            Run(nameof(RunRanking));
        }

        private static void RunRanking()
        {
            InArena();
            Tap("LJUIPanelArenaMain/LJUIButtonRanking");
            // The row prefix "1LJRankList0" names the first ranking row, which the server fills
            // with Guard.
            Assert.True(RunUntil(() => Label("1LJRankList0/LJUILabelArmyName") == "Guard", 10), "ranking not shown");
            Tap("1LJRankList0/LJUIButtonTouch");
            Assert.True(RunUntil(() => Label("LJUIPanelArenaPlayerInfo/LJUILabelArmyName") == "Guard", 10), "lineup not shown");
            // The level shown on Guard's lineup panel, as served.
            Assert.Equal("30", Label("LJUIPanelArenaPlayerInfo/LJUILabelLevelInfo2"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaPlayerInfo);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaRanking);
            // Both panels are hidden, and a second of frames lets the arena home take input again
            // before the rule button is tapped.
            RunUntil(() => false, 1);
            Tap("LJUIPanelArenaMain/LJUIButtonRule");
            // Read with a new query after the tap, so it is compared with the same best rank the
            // rule panel loads.
            int best = Arena().ArenaMyInfo.TopMax;
            Assert.True(RunUntil(() => Label("LJUIPanelArenaRule/LJUILabelPeopleRank") == best.ToString(), 10), "rules not shown");
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIArenaRule);
        }
        /// <summary>
        /// A record shares to the world chat (the message carries the fight's report id) and
        /// replays: the replay plays the recorded sides with the recorded seed.
        /// </summary>
        [Fact]
        public void RecordSharesAndReplays()
        {
            Run(nameof(RunRecord));
        }

        private static void RunRecord()
        {
            InArena();
            LJDtArena arena = Arena();
            // The last row, the same opponent that ChallengeNext would pick.
            LJArenaPlayerInfo enemy = arena.ArenaDefenders[arena.ArenaDefenders.Count - 1];
            bool fought = false;
            // Asks the data layer for a fight directly, with no battle played, so that a record
            // exists; the callback only marks that the reply came.
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtArena, d => fought = true,
                new LJDtArena.QPArenaFight { CharId = enemy.HeroInfo.Player.CharId, CharRank = enemy.Rank, MyFightHeroId = new List<int> { 101 }, Refresh = true }));
            Assert.True(RunUntil(() => fought, 10), "no fight record");
            // Id and seed are kept from this record so that the shared message and the replay can
            // be matched against it.
            string id = arena.ArenFightInfo.RecordInfo.Id;
            int seed = arena.ArenFightInfo.RecordInfo.RandomSpeed;
            Tap("LJUIPanelArenaMain/LJUIButtonRecord");
            // The job expects the first record row to be the fight just made against this
            // opponent.
            Assert.True(RunUntil(() => Label("LJUIButtonRecordList0/LJUILabelArmyName") == enemy.HeroInfo.Player.CharName, 10), "record not listed");
            Tap("LJUIButtonRecordList0");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaShare), 10), "no share panel");
            RunUntil(() => false, 1);
            Tap("LJUIPanelArenaShare/LJUIButtonShareWorld");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaShareChat), 10), "no share message");
            Type("LJUIPanelArenaShareChat/LJUIInputShare", "look");
            Tap("LJUIPanelArenaShareChat/LJUIButtonOk");
            // The share is finished when the chat panel has closed and a share request has been
            // logged.
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaShareChat) && Last(requests, "LJShareBattleCmd") != null, 10), "not shared");
            // The request body is JSON; the record's id must appear as its "Id" string field.
            Assert.Contains("\"Id\":\"" + id + "\"", Last(requests, "LJShareBattleCmd"));

            // A fight after the record would be the newest; the shared record is replayed.
            arena.ArenFightInfo.RecordInfo = null;
            Tap("LJUIPanelArenaShare/LJUIButtonRepeat");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSPvpBattle, 30), "no replay");
            Assert.Equal(LJFightType.PvpReplayFight, LJUIHelperFight.Instance.FightType);
            // The replay has put the record back in the data, even though RecordInfo was cleared
            // above, and it is the shared one, by id and seed.
            Assert.Equal(id, arena.ArenFightInfo.RecordInfo.Id);
            Assert.Equal(seed, arena.ArenFightInfo.RecordInfo.RandomSpeed);
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaFightResult), 120), "replay not played");
            Tap("LJUIPanelArenaFightResult/LJUIButtonClose");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity && LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaMain), 30), "not back in the arena");
        }

        /// <summary>
        /// The peak arena: three challenge teams set against a challenger, the three-bout fight
        /// plays bout by bout and the peak arena shows its result and the rank won; the fight is
        /// in the records with its bouts, a bout replays; the award is claimed once.
        /// </summary>
        [Fact]
        public void PeakArenaTeamsFightRecordAndAwardOnce()
        {
            Run(nameof(RunPeak));
        }

        private static void RunPeak()
        {
            InArena();
            RunUntil(() => false, 1);
            Tap("LJUIPanelArenaMain/LJUIButtonPeaked");
            // "6" is the player's peak rank as first served; the job waits for it before acting.
            Assert.True(RunUntil(() => Label("LJUIPanelPeakArenaMain/LJUILabelRankingNum") == "6", 10), "peak arena not shown");
            RunUntil(() => false, 1);
            Tap("LJUIPanelPeakArenaMain/LJUIBttonRefresh");
            // Refreshing lists challengers, and the first one is expected to be Warden.
            Assert.True(RunUntil(() => Label("LJUIChallenge1/LJUILabelArmyName1") == "Warden", 10), "no challengers");
            Tap("LJUIPanelPeakArenaChallenge/LJUIButtonChallenge1");
            // Waits until the third hero button (index 2) is shown, so all three buttons exist
            // before the loop taps them.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaAdjust) && FindShown("LJUIButtonSelectHero2") != null, 10), "no team setting");
            RunUntil(() => false, 1);
            // For each team, picks hero button n and confirms. By level order, buttons 0, 1 and 2
            // are heroes 103, 101 and 102, which gives the team lists checked in the request
            // below.
            for (int team = 0; team < 3; team++)
            {
                Tap("LJUIButtonSelectHero" + team);
                Tap("LJUIPanelPeakArenaSetting/LJUIButtonAdjust");
            }
            // A confirm dialog after the three teams shows the setting was accepted.
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "teams not taken");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => Last(requests, "LJSublimeArenaChallengeCmd") != null, 10), "no fight");
            Assert.Contains("\"Challenge0\":[103],\"Challenge1\":[101],\"Challenge2\":[102]", Last(requests, "LJSublimeArenaChallengeCmd"));
            // The fight is expected to last two bouts, both won, before play returns to the city;
            // each loop waits for that bout's own result.
            for (int bout = 1; bout <= 2; bout++)
            {
                // Each bout won (the server's results) counts once.
                Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSPvpBattle && LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaFightResult)
                    && LJUIHelperFight.Instance.PeakedFightVictoryNum == bout, 120), "bout " + bout + " not played");
                RunUntil(() => false, 1);
                Assert.Equal(bout, LJUIHelperFight.Instance.FightStageNum);
                Assert.Equal(bout, LJUIHelperFight.Instance.PeakedFightVictoryNum);
                Tap("LJUIPanelArenaFightResult/LJUIButtonClose");
                // Waits for the result panel to close, so the next loop does not see this bout's
                // panel again.
                RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaFightResult), 10);
            }
            // Winning moves the peak rank from 6 to 3.
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity && Label("LJUIPanelPeakArenaMain/LJUILabelRankingNum") == "3", 30), "no result in the peak arena");
            Assert.NotNull(FindShown("LJUIPanelPeakArenaMain/LJUIButtonWin"));
            Assert.Null(FindShown("LJUIPanelPeakArenaMain/LJUIButtonLose"));

            Tap("LJUIPanelPeakArenaMain/LJUIButtonRecord");
            Assert.True(RunUntil(() => Label("LJUIButtonRecordList0/LJUILabelArmyName") == "Warden", 10), "record not listed");
            Tap("LJUIButtonRecordList0/LJUIButtonRepeat");
            // The bouts panel lists the fight's bouts, with Warden named in the second bout's row.
            Assert.True(RunUntil(() => Label("LJUIPlayerHero12/LJUILabelHeroName2") == "Warden", 10), "bouts not shown");
            // The second bout replays from its record.
            Tap("LJUIPlayerHero11/LJUIButtonRepeat");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSPvpBattle && LJUIManager.IsPanelShow(LJUIGlobal.IdUIArenaFightResult), 120), "no replay");
            Assert.Equal(LJFightType.PeakedReplayFight, LJUIHelperFight.Instance.FightType);
            // Replaying the second bout sets the stage to 2.
            Assert.Equal(2, LJUIHelperFight.Instance.FightStageNum);
            Tap("LJUIPanelArenaFightResult/LJUIButtonClose");
            Assert.True(RunUntil(() => LJGame.Instance.GetMain().GetRunState() is LJMSCity && LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaMain), 30), "not back in the peak arena");
            RunUntil(() => false, 1);

            // 30 is the award the server offers at this point.
            Assert.True(RunUntil(() => Label("LJUIPanelPeakArenaMain/LJUILabelMoneyQuantity") == "30", 10), "no award");
            Tap("LJUIPanelPeakArenaMain/LJUIBttonDraw");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaAward), 10), "no award panel");
            Tap("LJUIPanelPeakArenaAward/LJUIButtonConfirm");
            Assert.True(RunUntil(() => !LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaAward) && Label("LJUIPanelPeakArenaMain/LJUILabelMoneyQuantity") == "0", 10), "award not claimed");
            // A second tap after claiming must open nothing, and only one award request may ever
            // be sent.
            Tap("LJUIPanelPeakArenaMain/LJUIBttonDraw");
            RunUntil(() => false, 1);
            Assert.False(LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaAward));
            Assert.Equal(1, Count(requests, "LJSublimeArenaGetAwardCmd"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaMain);
            RunUntil(() => false, 1);
        }

        /// <summary>
        /// A hero is in one defence team only: taken into another team it leaves its own (after
        /// the player agrees); a team left empty is refused and nothing is sent.
        /// </summary>
        [Fact]
        public void PeakTeamsKeepEachHeroInOneTeam()
        {
            Run(nameof(RunPeakTeams));
        }

        private static void RunPeakTeams()
        {
            InArena();
            RunUntil(() => false, 1);
            Tap("LJUIPanelArenaMain/LJUIButtonPeaked");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaMain), 10), "peak arena not shown");
            RunUntil(() => false, 1);
            Tap("LJUIPanelPeakArenaMain/LJUIButtonAdjust");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaAdjust) && FindShown("LJUIButtonSelectHero2") != null, 10), "no team setting");
            RunUntil(() => false, 1);
            LJDtPeakedNessArena peak = null;
            LJGame.Instance.SendMessage(null, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPeakedness, d => peak = d as LJDtPeakedNessArena, new LJDtPeakedNessArena.QPPeakedNessArenaBase()));
            // Waits until the data holds the served defence teams, with hero 103 in the third team
            // (DefendTeam2).
            Assert.True(RunUntil(() => peak != null && peak.DefendTeam2.Contains(103), 5), "no defence teams");
            // The heroes by level: 103, 101, 102.
            Tap("LJUIButtonSelectHero0");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIDialog), 5), "not asked");
            Tap("LJUIPanelDialog/LJUIButtonOk");
            Assert.True(RunUntil(() => peak.DefendTeam0.Contains(103), 5), "not taken into team 1");
            // The move takes the hero out of its old team rather than copying it.
            Assert.False(peak.DefendTeam2.Contains(103));
            // Counted after the move, so only the adjust taps below can add to it.
            int sent = Count(requests, "LJSublimeArenaChangeLineupCmd");
            // With 103 gone, the third team is empty, so adjusting is refused: the panel stays
            // open and no lineup request goes out.
            for (int team = 0; team < 3; team++)
            {
                Tap("LJUIPanelPeakArenaSetting/LJUIButtonAdjust");
            }
            RunUntil(() => false, 1);
            Assert.True(LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaAdjust));
            Assert.Equal(sent, Count(requests, "LJSublimeArenaChangeLineupCmd"));
            // Closes both panels so the next job starts from the arena home.
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaAdjust);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaMain);
            RunUntil(() => false, 1);
        }

        /// <summary>
        /// A challenger's teams: one ranked 2nd to 50th (Warden, 3rd) shows his second team
        /// marked as shared, the others not.
        /// </summary>
        [Fact]
        public void PeakChallengerTeamsShowTheShareOfTheirRank()
        {
            Run(nameof(RunPeakTeamMember));
        }

        private static void RunPeakTeamMember()
        {
            InArena();
            RunUntil(() => false, 1);
            Tap("LJUIPanelArenaMain/LJUIButtonPeaked");
            Assert.True(RunUntil(() => LJUIManager.IsPanelShow(LJUIGlobal.IdUIPeakednessArenaMain), 10), "peak arena not shown");
            RunUntil(() => false, 1);
            Tap("LJUIPanelPeakArenaMain/LJUIBttonRefresh");
            Assert.True(RunUntil(() => Label("LJUIChallenge1/LJUILabelArmyName1") == "Warden", 10), "no challengers");
            // Opens the team panel for the first challenger, Warden.
            Tap("LJUIChallenge1/LJUIButtonChaHeroIcon1");
            // The prefixes 1, 2 and 3 on LJUIEnterHeroIcon pick the team. The level label in the
            // second team is waited for so the teams have been filled before they are checked.
            Assert.True(RunUntil(() => Label("LJUIPanelPeakArenaTeamMember/LJUILabelHeroName1") == "Warden"
                && Label("2LJUIEnterHeroIcon/LJUILabelHeroLevel6") == "1", 10), "teams not shown");
            // Only the second team carries the share mark; the first and third do not.
            Assert.NotNull(FindShown("2LJUIEnterHeroIcon/LJUIImageAsk6"));
            Assert.Null(FindShown("1LJUIEnterHeroIcon/LJUIImageAsk1"));
            Assert.Null(FindShown("3LJUIEnterHeroIcon/LJUIImageAsk11"));
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessTeamMember);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaChallenge);
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIPeakednessArenaMain);
            RunUntil(() => false, 1);
        }
    }
}

/*
 * Checks the config tables two ways. One test sends a data query for the mission table through the
 * started game and ticks the player loop with Play until the callback fills the answer. The other
 * tests feed a map table raw text, or call the string converter directly, with no game loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using UnityEngine.Internal;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Config tables: a query through the started game, and the table and converter rules. The
    /// game is one per process, so the class runs in the started-game collection.
    /// </summary>
    [Collection("Started game")]
    public class ConfigTests
    {
        /// <summary>
        /// Map table fed with text directly, the way PartAll feeds it once loaded.
        /// </summary>
        private class Maps : LJDtMapCfg
        {
            public void Read(string text)
            {
                OPSetResult result = new OPSetResult();
                result.Content = text;
                // Hands the text to the table's QPAll part as a query result, so rows are parsed
                // as if the text had been loaded.
                parts[typeof(QPAll)].SetQueryResult(result);
            }
        }

        /// <summary>
        /// Plays frames of 1/30 s until done holds; false after 10 s.
        /// </summary>
        private static bool Play(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                // The ten-second bound stops a missing answer from hanging the run; Play returns
                // false and the caller's assert reports it.
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                {
                    return false;
                }
                PlayerLoop.Tick(1f / 30);
                Thread.Sleep(1);
            }
            return true;
        }

        [Fact]
        public void QueryThroughTheGameLoadsIndexThenTable()
        {
            StartedGame.Start();

            // Stays null until the query callback runs during a ticked frame, which is what Play
            // waits on.
            LJData answer = null;
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new LJMsgDtQuery(LJDataGlobal.IdDtCfgMission, data => answer = data, new LJData.QPAll()));
            Assert.True(Play(() => answer != null), "no answer");

            LJDtMissionCfg missions = Assert.IsAssignableFrom<LJDtMissionCfg>(answer);
            LJDtMissionTab tutorial = Assert.IsType<LJDtMissionTab>(missions.GetTab(10000));
            Assert.Equal(10000, tutorial.Id);
            Assert.Equal(new List<int> { 1, 2 }, tutorial.MonsterGroupID);
            Assert.Equal(1, tutorial.MapId);
        }

        [Fact]
        public void MissingColumnLeavesDefaultAndDuplicateKeyKeepsFirstRow()
        {
            Maps maps = new Maps();
            // A comment line, a header naming only Id and MapName, then rows keyed 7, 7 and 8. The
            // count is 2, row 7 keeps "First", MapType falls back to 0 and MissionId to null.
            maps.Read("# maps\nId\tMapName\n7\tFirst\n7\tSecond\n8\tOther\n");

            Assert.Equal(2, maps.GetTabCount());
            LJDtMapTab map = Assert.IsType<LJDtMapTab>(maps.GetTab(7));
            Assert.Equal("First", map.MapName);
            Assert.Equal(0, map.MapType);
            Assert.Null(map.MissionId);
        }

        [Fact]
        public void StringConverterListAndDictionaryForms()
        {
            Assert.Equal(new List<int> { 1, 2, 3 }, LJStringConverter.StringToList<int>("1,2,3"));
            // An empty string yields an empty list rather than a failed parse of one item.
            Assert.Empty(LJStringConverter.StringToList<int>(""));
            Assert.Equal(new List<float> { 0.5f, 2f }, LJStringConverter.StringToList<float>("0.5|2", '|'));

            // '|' splits the groups and ',' splits the items, so "1,2|3" gives [1,2] and [3].
            List<List<int>> groups = LJStringConverter.StringToListList<int>("1,2|3");
            Assert.Equal(2, groups.Count);
            Assert.Equal(new List<int> { 1, 2 }, groups[0]);
            Assert.Equal(new List<int> { 3 }, groups[1]);

            // Key 1 appears twice; the first pair, 10, is kept, so there are two entries.
            Dictionary<int, int> pairs = LJStringConverter.StringToDictionary<int, int>("1,10|2,20|1,30");
            Assert.Equal(2, pairs.Count);
            Assert.Equal(10, pairs[1]);
            Assert.Equal(20, pairs[2]);

            // The first item of each group is the byte key and the rest form its list, so
            // "1,10,11" maps 1 to [10,11].
            Dictionary<byte, List<int>> lists = LJStringConverter.StringToListDictionary<byte, int>("1,10,11|2,20");
            Assert.Equal(new List<int> { 10, 11 }, lists[1]);
            Assert.Equal(new List<int> { 20 }, lists[2]);
        }
    }
}

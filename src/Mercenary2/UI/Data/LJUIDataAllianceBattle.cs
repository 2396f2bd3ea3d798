/*
 * Keeps alliance-battle screen state in public fields on one lazily created shared instance, and
 * fills its allianceBattleInfo from player data. SetAllianceBattleData copies a defender record,
 * SetAllianceChallengeData sets the hero lists of one round, and SetAllianceBattleReplyData
 * rebuilds the whole record from a two-fight reply, including JSON result messages. The private
 * helpers each parse a war-char string through LJParsePlayerTools.ParsePlayer and pick out one
 * value. ConvertRecordHero turns a parsed player into a hero list sorted by stand position.
 * Instance hands out a fresh object once the cached one reports IsDispose.
 */
namespace Cymevel.Mercenary2.UI.Data
{
  using Cymevel.Mercenary2.Data;
  using Cymevel.Mercenary2.Data.ProtectedData;
  using Cymevel.MercenarySoldier2.Domain;
  using Cymevel.MercenarySoldier2.Protocols;
  using System;
  using System.Collections.Generic;

  public class LJUIDataAllianceBattle : LJUIData
  {
    public bool IsSetingAllianceWorldDefendMode;

    public bool IsMyAlllianceBattleTeam;

    public bool LookMyTeamInfo;

    public int teamIndex;

    public string leftCharId;

    public int CharRank;

    public int People;

    public int FighTime;

    public int Gold;

    public string ItemId;

    public bool IsAllianceShop;

    public int AllianceLogo;

    public string AllianceName;

    public int EnemyAllianceLogo;

    public string EnemyAllianceName;

    public int Star;

    public int EnemyStar;

    public List<LJAllianceWorldRecord> AllianceBattleRecord;

    public LJAllianceWorldRecord currentAllianceBattleRecord;

    public bool bFighting;

    public int EnrollPeople;

    public bool fromAllianceBattle;

    public bool MainToshop;

    public bool MainToDonate;

    public LJDonationTypeEnum DonateType;

    public int AlliancePeople;

    public bool IsAcc;

    public bool IsAuto;

    public List<LJDtBagItem> BagItem;

    public string ChangeCharId;

    public string ChangeCharName;

    public bool IsAutoWar;

    public DateTime currentFightEndTime;

    public LJClientTechnologyInfo _chooseAllianceTelInfo;

    public int AllianceHonour;

    /// <summary>
    /// Records are grouped in string-keyed lists inside the wrapper; both wrappers exist from
    /// construction, so callers can call Clear without a null check.
    /// </summary>
    public LJUIDataAllianceBattle.AllianceRecordWrapper curAllianceBattleRecord = new LJUIDataAllianceBattle.AllianceRecordWrapper();

    public LJUIDataAllianceBattle.AllianceRecordWrapper curAllianceEnemyBattleRecord = new LJUIDataAllianceBattle.AllianceRecordWrapper();

    /// <summary>
    /// Item counts keyed by int; the donate-select logic sends this dictionary as the donation
    /// items and clears it when a donate result arrives.
    /// </summary>
    public Dictionary<int, int> DonateItem = new Dictionary<int, int>();

    /// <summary>
    /// Not initialized here, so it stays null until something assigns it.
    /// </summary>
    public Dictionary<string, LJDonateItemInfo> currentBattleDotateItem;

    /// <summary>
    /// Shared target of the three Set methods, which overwrite fields in place, so anything a call
    /// does not touch keeps what an earlier call wrote.
    /// </summary>
    public LJAllianceBattleInfo allianceBattleInfo = new LJAllianceBattleInfo();

    public List<LJFightRecord> allianceFightRecord = new List<LJFightRecord>();

    public Dictionary<string, LJTechnologyInfo> allianceBattleTechnologyInfo = new Dictionary<string, LJTechnologyInfo>();

    /// <summary>
    /// Cached instance returned by Instance; set back to null once it reports IsDispose.
    /// </summary>
    private static LJUIDataAllianceBattle handler = null;

    public LJUIDataAllianceBattle()
    {
    }

    public LJAllianceWorldStateTypeEnum BattleState { get; set; }

    public string curAllianceBattleCharId { get; set; }

    /// <summary>
    /// Drops a disposed cached instance before the null check, so callers after disposal get a new
    /// object with default field values rather than the old state.
    /// </summary>
    public static LJUIDataAllianceBattle Instance
    {
      get
      {
        if ((LJUIDataAllianceBattle.handler != null) && LJUIDataAllianceBattle.handler.IsDispose)
        {
          LJUIDataAllianceBattle.handler = null;
        }
        if (LJUIDataAllianceBattle.handler == null)
        {
          LJUIDataAllianceBattle.handler = new LJUIDataAllianceBattle();
        }
        return LJUIDataAllianceBattle.handler;
      }
    }

    /// <summary>
    /// defender must be non-null and its WarCharInfos must hold at least two entries; entry 0 is
    /// parsed four times, for name, icon, VIP flag and first-round heroes, and entry 1 gives
    /// second-round heroes. Challenger heroes are left as they were.
    /// </summary>
    public void SetAllianceBattleData(int challengerIcon, string challengerName, bool vip, string challengerId, LJPlayerInfo defender)
    {
      this.allianceBattleInfo.DefendHeroInfo = defender;
      this.allianceBattleInfo.ChallengerId = challengerId;
      this.allianceBattleInfo.DefenderId = defender.CharId;
      this.allianceBattleInfo.ChallengerVip = vip;
      this.allianceBattleInfo.ChallengerName = challengerName;
      this.allianceBattleInfo.DefenderName = this.GetPlayerName(defender.WarCharInfos[0]);
      this.allianceBattleInfo.ChallengerIcon = challengerIcon;
      this.allianceBattleInfo.DefenderIcon = this.GetPlayerIcon(defender.WarCharInfos[0]);
      this.allianceBattleInfo.DefenderVip = this.GetPlayerVip(defender.WarCharInfos[0]);
      this.allianceBattleInfo.DefendHeros1 = this.GetHeros(defender.WarCharInfos[0]);
      this.allianceBattleInfo.DefendHeros2 = this.GetHeros(defender.WarCharInfos[1]);
      // Clearing first means only this defender's items remain, each under the same key it had in
      // defender.Items.
      this.allianceBattleInfo.DenfendItems.Clear();
      if (defender.Items != null)
      {
        foreach (KeyValuePair<string, LJDonateItem> keyValuePair in defender.Items)
        {
          this.allianceBattleInfo.DenfendItems.Add(keyValuePair.Key, keyValuePair.Value.ItemId);
        }
      }
    }

    /// <summary>
    /// num == 1 fills the first-round lists; any other value, such as 2, 0 or -1, fills the
    /// second-round lists. A null string gives a null list through GetHeros.
    /// </summary>
    public void SetAllianceChallengeData(string challenger, string Defender, int num)
    {
      if (num == 1)
      {
        this.allianceBattleInfo.ChallengerHeros1 = this.GetHeros(challenger);
        this.allianceBattleInfo.DefendHeros1 = this.GetHeros(Defender);
      }
      else
      {
        this.allianceBattleInfo.ChallengerHeros2 = this.GetHeros(challenger);
        this.allianceBattleInfo.DefendHeros2 = this.GetHeros(Defender);
      }
    }

    /// <summary>
    /// Does nothing unless FightInfos is non-null and holds exactly two fights. Challenger and
    /// defender identity, VIP flag, name and icon come from the first fight only; the second fight
    /// supplies only the round-two heroes and defender items.
    /// </summary>
    public void SetAllianceBattleReplyData(List<LJFightInfo> FightInfos)
    {
      if (FightInfos != null)
      {
        if (FightInfos.Count == 2)
        {
          LJFightInfo info = FightInfos[0];
          LJFightInfo info2 = FightInfos[1];
          if (this.allianceBattleInfo == null)
          {
            this.allianceBattleInfo = new LJAllianceBattleInfo();
          }
          LJParsePlayer attackerInfo1 = LJParsePlayerTools.ParsePlayer(info.AttackerWarChar);
          LJParsePlayer defenderInfo1 = LJParsePlayerTools.ParsePlayer(info.DefenderWarChar);
          LJParsePlayer defenderInfo2 = LJParsePlayerTools.ParsePlayer(info2.DefenderWarChar);
          this.allianceBattleInfo.ChallengerId = attackerInfo1.Player.CharId;
          this.allianceBattleInfo.DefenderId = defenderInfo1.Player.CharId;
          // Any nonzero VipRank counts as VIP, for example 3 gives true and 0 gives false.
          this.allianceBattleInfo.ChallengerVip = attackerInfo1.Player.VipRank != 0;
          this.allianceBattleInfo.DefenderVip = defenderInfo1.Player.VipRank != 0;
          // Written through Instance rather than this, so it lands on the cached instance, which
          // is created if needed, even when this method runs on another object.
          LJUIDataAllianceBattle.Instance.leftCharId = attackerInfo1.Player.CharId;
          this.allianceBattleInfo.ChallengerName = attackerInfo1.Player.CharName;
          this.allianceBattleInfo.DefenderName = defenderInfo1.Player.CharName;
          this.allianceBattleInfo.ChallengerIcon = attackerInfo1.Player.Icon;
          this.allianceBattleInfo.DefenderIcon = defenderInfo1.Player.Icon;
          this.allianceBattleInfo.DefendHeros1 = this.GetHeros(info.DefenderWarChar);
          this.allianceBattleInfo.DefendHeros2 = this.GetHeros(info2.DefenderWarChar);
          this.allianceBattleInfo.ChallengerHeros1 = this.GetHeros(info.AttackerWarChar);
          this.allianceBattleInfo.ChallengerHeros2 = this.GetHeros(info2.AttackerWarChar);
          // A null message sets the field to null, so a result from an earlier reply is not left
          // behind.
          if (info.OperateMsg != null)
          {
            JsonFx.Json.JsonReader jsonReader = new JsonFx.Json.JsonReader(info.OperateMsg);
            LJFighteEndBase ljfighteEndBase = jsonReader.Deserialize<LJFighteEndBase>();
            this.allianceBattleInfo.OperateMsg1 = ljfighteEndBase;
          }
          else
          {
            this.allianceBattleInfo.OperateMsg1 = null;
          }
          if (info2.OperateMsg != null)
          {
            JsonFx.Json.JsonReader jsonReader2 = new JsonFx.Json.JsonReader(info2.OperateMsg);
            LJFighteEndBase ljfighteEndBase2 = jsonReader2.Deserialize<LJFighteEndBase>();
            this.allianceBattleInfo.OperateMsg2 = ljfighteEndBase2;
          }
          else
          {
            this.allianceBattleInfo.OperateMsg2 = null;
          }
          // Keys "0" and "1" take the first defender's two item ids and "2" and "3" the second's,
          // and zero ids are skipped. For example, ItemId1=5, ItemId2=0 and then ItemId1=0,
          // ItemId2=9 give {"0":5, "3":9}.
          this.allianceBattleInfo.DenfendItems.Clear();
          if (defenderInfo1.UserItem != null)
          {
            if (defenderInfo1.UserItem.ItemId1 != 0u)
            {
              this.allianceBattleInfo.DenfendItems.Add("0", defenderInfo1.UserItem.ItemId1);
            }
            if (defenderInfo1.UserItem.ItemId2 != 0u)
            {
              this.allianceBattleInfo.DenfendItems.Add("1", defenderInfo1.UserItem.ItemId2);
            }
          }
          if (defenderInfo2.UserItem != null)
          {
            if (defenderInfo2.UserItem.ItemId1 != 0u)
            {
              this.allianceBattleInfo.DenfendItems.Add("2", defenderInfo2.UserItem.ItemId1);
            }
            if (defenderInfo2.UserItem.ItemId2 != 0u)
            {
              this.allianceBattleInfo.DenfendItems.Add("3", defenderInfo2.UserItem.ItemId2);
            }
          }
        }
      }
    }

    /// <summary>
    /// This and the two helpers below each parse the whole string again to read one value.
    /// </summary>
    private int GetPlayerIcon(string warCharInfo)
    {
      LJParsePlayer ljparsePlayer = LJParsePlayerTools.ParsePlayer(warCharInfo);
      return ljparsePlayer.Player.Icon;
    }

    private bool GetPlayerVip(string warCharInfo)
    {
      LJParsePlayer ljparsePlayer = LJParsePlayerTools.ParsePlayer(warCharInfo);
      return ljparsePlayer.Player.VipRank != 0;
    }

    private string GetPlayerName(string warCharInfo)
    {
      LJParsePlayer ljparsePlayer = LJParsePlayerTools.ParsePlayer(warCharInfo);
      return ljparsePlayer.Player.CharName;
    }

    /// <summary>
    /// A null string returns null without parsing, which the Set methods store as an empty round.
    /// </summary>
    private List<LJDtHero> GetHeros(string warCharInfo)
    {
      if (warCharInfo == null)
      {
        return null;
      }
      LJParsePlayer parsePlayer = LJParsePlayerTools.ParsePlayer(warCharInfo);
      return this.ConvertRecordHero(parsePlayer);
    }

    /// <summary>
    /// Returns null when parsePlayer is null, when either hero list is null, or when their counts
    /// differ. Otherwise it builds one hero per index, tagged with the owner's CharId and CharName,
    /// sorted by ascending Tab.StandPosition; for example, positions 3, 1, 2 come out as 1, 2, 3.
    /// </summary>
    public List<LJDtHero> ConvertRecordHero(LJParsePlayer parsePlayer)
    {
      List<LJDtHero> tempHeros = null;
      if (parsePlayer != null)
      {
        if (parsePlayer.Heroes != null && parsePlayer.HeroDetails != null)
        {
          if (parsePlayer.Heroes.Count == parsePlayer.HeroDetails.Count)
          {
            // Equipment is deserialized once and passed to every per-index conversion.
            Dictionary<int, LJGameLivingAbstarct> deserializeHeroEquipment = LJStringConvertPlayer.Deserialize(parsePlayer);
            tempHeros = new List<LJDtHero>();
            for (int i = 0; i < parsePlayer.Heroes.Count; i++)
            {
              LJPDtHero ljpdtHero = LJParsePlayerTools.ParsePlayerToDtHero(parsePlayer, i, deserializeHeroEquipment);
              ljpdtHero.charID = parsePlayer.Player.CharId;
              ljpdtHero.charName = parsePlayer.Player.CharName;
              tempHeros.Add((LJDtHero)ljpdtHero);
            }
            tempHeros.Sort((LJDtHero hero1, LJDtHero hero2) => 
            {
              return hero1.Tab.StandPosition.CompareTo(hero2.Tab.StandPosition);
            });
          }
        }
      }
      return tempHeros;
    }

    public class AllianceRecordWrapper
    {
      public Dictionary<string, List<LJFightRecord>> sortFightRecord = new Dictionary<string, List<LJFightRecord>>();

      public AllianceRecordWrapper()
      {
      }

      public void Clear()
      {
        this.sortFightRecord.Clear();
      }
    }
  }
}

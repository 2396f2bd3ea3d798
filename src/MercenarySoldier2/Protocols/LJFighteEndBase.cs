/*
 * Holds fight-end data as sent by the client and turns it into a string-keyed form.
 * LJFighteEndBase keeps four per-player input dictionary lists with ushort keys; ToConvert copies
 * the scalar fields and the skill and auto-battle lists into a new LJClientFighteEnd, then
 * rebuilds each of the four dictionary lists with string keys. Challenger, Accepter and WarResult
 * are not carried over, and the caller's item list is added as UseItems. LJFireSkillInput is the
 * frame-and-key record stored inside FireSkillInfo.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 战斗结束基类
    /// </summary>
    public class LJFighteEndBase : LJClientSendProtocolBase
    {
        /// <summary>
        /// 战报等级(0=极差,1=差,2=一般,3=好,4=极好,5=完美) 
        /// </summary>
        public LJWarRankEnum WarRank { get; set; }

        /// <summary>
        /// Not copied by ToConvert, so the converted record has no war result.
        /// </summary>
        public LJWarResult WarResult { get; set; }

        /// <summary>
        /// Fighter states for the challenging side; ToConvert leaves them out.
        /// </summary>
        public List<LJFighterInfo> Challenger { get; set; }

        /// <summary>
        /// Fighter states for the opposing side; also left out of ToConvert's result.
        /// </summary>
        public List<LJFighterInfo> Accepter { get; set; }

        /// <summary>
        /// 当前释放的副官位置
        /// </summary>
        public short CurAccepterIndex { get; set; }

        /// <summary>
        /// 记录武将释放技能的指令信息列表[<武将位置, [<释放技能帧数，按键输入信息(att, def, rn, sk)>]>…] 
        /// </summary>
        public List<List<LJFireSkillInput>> FireSkillInfo { get; set; }

        /// <summary>
        /// 记录全自动战斗的武将[<武将位置1,武将位置2,武将位置3>,<武将位置1,武将位置2,武将位置3>]
        /// </summary>
        public List<List<ushort>> AutoBattleInfo { get; set; }

        /// <summary>
        /// 战斗中使用物品列表 (玩家一和玩家二)
        /// Key=操作物品ID
        /// Value=操作物品ID
        /// </summary>
        public List<Dictionary<ushort, int>> ClickItemInput { get; set; }

        /// <summary>
        /// 战斗中使用掉落物品列表 (玩家一和玩家二)
        /// Key=操作物品ID
        /// Value=操作物品ID
        /// </summary>
        public List<Dictionary<ushort, int>> ClickDropItemInput { get; set; }

        /// <summary>
        /// 战斗中的玩家一和玩家二替换的from武将id（{pos1:{from:to},pos2:{from:to}}）
        /// Key=被替换下去的武将
        /// Value=替补上去的武将
        /// </summary>
        public List<Dictionary<ushort, int>> ChangeOut { get; set; }

        /// <summary>
        /// 战斗中的玩家一和玩家二替换的to武将id（{pos1:{from:to},pos2:{from:to}}）
        /// Key=被替换下去的武将
        /// Value=替补上去的武将
        /// </summary>
        public List<Dictionary<ushort, int>> ChangeIn { get; set; }

        /// <summary>
        /// 是否使用策划1 true=使用 false=不使用
        /// </summary>
        public bool UsePos1 { get; set; }

        /// <summary>
        /// 是否使用策划2 true=使用 false=不使用
        /// </summary>
        public bool UsePos2 { get; set; }

        /// <summary>
        /// Builds an LJClientFighteEnd from this record plus the given item list, which is stored
        /// as UseItems without a copy or null check. FireSkillInfo and AutoBattleInfo are assigned
        /// by reference, so later changes to either list show up in both objects. The four
        /// dictionary lists are new lists, each built by the same loop further down.
        /// </summary>
        public LJClientFighteEnd ToConvert(List<int> items)
        {
            var ret = new LJClientFighteEnd();
            ret.WarRank = WarRank;
            ret.CurAccepterIndex = CurAccepterIndex;
            ret.FireSkillInfo = FireSkillInfo;
            ret.AutoBattleInfo = AutoBattleInfo;

            // A null source list stays null on the result rather than becoming an empty list.
            if (ClickItemInput != null)
            {
                ret.ClickItemInput = new List<Dictionary<string, int>>();

                foreach (var obj in ClickItemInput)
                {
                    // Null and empty dictionaries both become a null entry, so the output list
                    // keeps the source length and each position still lines up with its source;
                    // e.g. [{}, {5:2}] becomes [null, {"5":2}].
                    if (obj == null || 0 == obj.Count)
                    {
                        ret.ClickItemInput.Add(null);
                        continue;
                    }

                    var data = new Dictionary<string, int>();
                    foreach (var kv in obj)
                    {
                        // Concatenating with string.Empty turns the ushort key into its decimal
                        // text, e.g. 12 becomes "12"; distinct ushort keys give distinct strings,
                        // so Add never meets a duplicate key.
                        data.Add(kv.Key + string.Empty, kv.Value);
                    }
                    ret.ClickItemInput.Add(data);
                }
            }

            // Same null-preserving, key-to-string conversion as ClickItemInput, applied to
            // dropped-item use.
            if (ClickDropItemInput != null)
            {
                ret.ClickDropItemInput = new List<Dictionary<string, int>>();

                foreach (var obj in ClickDropItemInput)
                {
                    if (obj == null || 0 == obj.Count)
                    {
                        ret.ClickDropItemInput.Add(null);
                        continue;
                    }

                    var data = new Dictionary<string, int>();
                    foreach (var kv in obj)
                    {
                        data.Add(kv.Key + string.Empty, kv.Value);
                    }
                    ret.ClickDropItemInput.Add(data);
                }
            }

            // Same null-preserving, key-to-string conversion, applied to the swapped-out fighter
            // maps.
            if (ChangeOut != null)
            {
                ret.ChangeOut = new List<Dictionary<string, int>>();

                foreach (var obj in ChangeOut)
                {
                    if (obj == null || 0 == obj.Count)
                    {
                        ret.ChangeOut.Add(null);
                        continue;
                    }

                    var data = new Dictionary<string, int>();
                    foreach (var kv in obj)
                    {
                        data.Add(kv.Key + string.Empty, kv.Value);
                    }
                    ret.ChangeOut.Add(data);
                }
            }

            // Same null-preserving, key-to-string conversion, applied to the swapped-in fighter
            // maps.
            if (ChangeIn != null)
            {
                ret.ChangeIn = new List<Dictionary<string, int>>();

                foreach (var obj in ChangeIn)
                {
                    if (obj == null || 0 == obj.Count)
                    {
                        ret.ChangeIn.Add(null);
                        continue;
                    }

                    var data = new Dictionary<string, int>();
                    foreach (var kv in obj)
                    {
                        data.Add(kv.Key + string.Empty, kv.Value);
                    }
                    ret.ChangeIn.Add(data);
                }
            }

            ret.UsePos1 = UsePos1;
            ret.UsePos2 = UsePos2;
            // UseItems comes only from the caller's argument; LJFighteEndBase has no such member.
            ret.UseItems = items;

            return ret;
        }


    }

    /// <summary>
    /// String-keyed copy of the fight-end data produced by LJFighteEndBase.ToConvert, with UseItems
    /// added and the fighter lists and war result absent.
    /// </summary>
    public class LJClientFighteEnd
    {
        /// <summary>
        /// 战报等级(0=极差,1=差,2=一般,3=好,4=极好,5=完美) 
        /// </summary>
        public LJWarRankEnum WarRank { get; set; }

        /// <summary>
        /// 当前释放的副官位置
        /// </summary>
        public short CurAccepterIndex { get; set; }

        /// <summary>
        /// 记录武将释放技能的指令信息列表[<武将位置, [<释放技能帧数，按键输入信息(att, def, rn, sk)>]>…] 
        /// </summary>
        public List<List<LJFireSkillInput>> FireSkillInfo { get; set; }

        /// <summary>
        /// 记录全自动战斗的武将[<武将位置1,武将位置2,武将位置3>,<武将位置1,武将位置2,武将位置3>]
        /// </summary>
        public List<List<ushort>> AutoBattleInfo { get; set; }

        /// <summary>
        /// 战斗中使用物品列表 (玩家一和玩家二)
        /// Key=操作物品ID
        /// Value=操作物品ID
        /// </summary>
        public List<Dictionary<string, int>> ClickItemInput { get; set; }

        /// <summary>
        /// 战斗中使用掉落物品列表 (玩家一和玩家二)
        /// Key=操作物品ID
        /// Value=操作物品ID
        /// </summary>
        public List<Dictionary<string, int>> ClickDropItemInput { get; set; }

        /// <summary>
        /// 战斗中的玩家一和玩家二替换的from武将id（{pos1:{from:to},pos2:{from:to}}）
        /// Key=被替换下去的武将
        /// Value=替补上去的武将
        /// </summary>
        public List<Dictionary<string, int>> ChangeOut { get; set; }

        /// <summary>
        /// 战斗中的玩家一和玩家二替换的to武将id（{pos1:{from:to},pos2:{from:to}}）
        /// Key=被替换下去的武将
        /// Value=替补上去的武将
        /// </summary>
        public List<Dictionary<string, int>> ChangeIn { get; set; }

        /// <summary>
        /// 是否使用策划1 true=使用 false=不使用
        /// </summary>
        public bool UsePos1 { get; set; }

        /// <summary>
        /// 是否使用策划2 true=使用 false=不使用
        /// </summary>
        public bool UsePos2 { get; set; }

        /// <summary>
        /// The same list instance that was passed to ToConvert.
        /// </summary>
        public List<int> UseItems { get; set; }
    }

    /// <summary>
    /// 技能按键输入类
    /// </summary>
    public class LJFireSkillInput
    {
        /// <summary>
        /// 帧数
        /// </summary>
        public ushort Frame;

        /// <summary>
        /// 按键
        /// </summary>
        public byte InputData;

        /// <summary>
        /// Leaves Frame and InputData at zero, for code that fills the fields after construction.
        /// </summary>
        public LJFireSkillInput()
        {
        }
        /// <summary>
        /// f becomes Frame and i becomes InputData, stored as given with no range check.
        /// </summary>
        public LJFireSkillInput(ushort f, byte i)
        {
            Frame = f; InputData = i;
        }
    }
}

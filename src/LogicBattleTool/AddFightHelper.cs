namespace LogicBattleTool
{
    /// <summary>
    /// FIRST is 1, so a default of 0 matches no named member.
    /// </summary>
    public enum AddFighterType
    {
        FIRST = 1,
        REINIT = 2,
        REINIT_HPEP = 3,//通关复活，战力出战
    }

    /// <summary>
    /// NONE is 0, the default, so an unset result reads as no outcome. WIN is 1, LOSE is 2 and
    /// TIMEEND is 3.
    /// </summary>
    public enum BattleResult
    {
        NONE = 0,
        WIN,
        LOSE,
        TIMEEND,
    }
    /// <summary>
    /// Values count up from NORMAL = 1 to EliteFuben = 6. From PLUNDER on the numbers are explicit,
    /// 7 to 11.
    /// </summary>
    public enum BattleType
    {
        NORMAL = 1,
        PVP,
        DUNGEON,
        VIRTURL,
        BOSS,
        EliteFuben,
        PLUNDER=7,
        AllianceNormal=8,
        AllianceBoss=9,
        RESOURCEWAR=10,
        ///<summary>世界boss</summary>
        AllianceWorld = 11,
    }
    /// <summary>
    /// Each control state has an immunity partner at its value plus 100, for example FAINT 1 and
    /// IMM_FAINT 101. This does not hold for TAUNT, which is 5 while IMM_TAUNT is 113. IMM_MOVED,
    /// IMM_PHYSICAL, IMM_MAGIC and IMM_HALO have no state partner.
    /// </summary>
    public enum BuffStateType
    {
        /// <summary>
        /// NORMAL_MIN and NORMAL_MAX bound the ordinary states, so NORMAL_MAX is 11. Range checks
        /// that use these bounds pick up a member added before NORMAL_MAX.
        /// </summary>
        NORMAL_MIN = 0,
        FAINT,          //眩晕
        STOP,           //停止
        SILENT,         //沉默
        CANNOTSELECT,   //不可选中
        TAUNT,         //嘲讽
        UNDEAD,         //不死亡不可点击等
        CANNOTMOVE,		//不能移动
        CHARM,			//魅惑
        SHEEP,			//变身
        PETRIFACTION,	//石化	

        NORMAL_MAX,

        /// <summary>
        /// The immunity range runs from IMM_MIN = 100 to IMM_MAX = 114. Keep new immunities inside
        /// it.
        /// </summary>
        IMM_MIN	= 100,
        IMM_FAINT,       //晕眩
        IMM_STOP,		// 停止
        IMM_SILENT,		// 沉默
        IMM_CANNOTSELECT,// 不可点击
        IMM_MOVED,		// 位移 拉扯，中毒
        IMM_PHYSICAL,	// 物理伤
        IMM_MAGIC,		// 魔法伤
        IMM_CANNOTMOVE,	// 禁锢
        IMM_HALO,		// 光环持续伤毒等
        IMM_CHARM,		// 魅惑
        IMM_SHEEP,		// 变身
        IMM_PETRIFACTION,	// 石化	
        IMM_TAUNT,     //免疫嘲讽
        IMM_MAX,
    }
    /// <summary>
    /// NONE is 0, and the rest count up to SKILLATTRIBUTE = 10. Add members only at the end.
    /// </summary>
    public enum BuffType
    {
        NONE = 0,
        ATTRIBUTE,
        STATE,
        DEMAGE,
        CHANGE_SKILL,
        CHANGE_MODEL,
        HALO,
        SPECIAL_SKILL,
        ADD_SKILL,
        SHELL,
        SKILLATTRIBUTE,
    }
    /// <summary>
    /// Born is 0, the default, so a new value starts as Born.
    /// </summary>
    public enum DeadState
    {
        Born,       //出生
        Dead,       //死亡
        Revival,    //已经复活
    }

    public enum DeadType
    {
        SELFKILL = 0,	// 自杀
        BEKILL = 1,		// 被杀
        WAITREVIVAL = 2,//死亡待复活
    }

    /// <summary>
    /// NONE is 0. The rest count up to SOULCONNECT = 9 in declaration order.
    /// </summary>
    public enum DemageShowType
    {
        NONE = 0,       //正常显示
        SKILL,          //根据技能显示
        BUFF,           //根据BUFF显示
        SPUTTERING,     //溅射
        REBOUND,        //反弹
        REFRACTION,     //反射
        CONNECT,        //伤害链接
        SHOOT,          //反伤弹射
        ENERGYITEM,     //气泡
        SOULCONNECT,		//灵魂链接
    }

    public enum DemageType
    {
        NONE = 0,
        PHYSICAL = 1,
        MAGIC = 2,
        HOLY = 3,
    }

    /// <summary>
    /// 死亡回EP类型
    /// </summary>
    public enum EBekillEnergyType
    {
        /// <summary>
        /// EP300 is 0, the default, so an unset value restores energy on death instead of clearing
        /// it.
        /// </summary>
        EP300 = 0,      //死亡回300分
        EPZero = 1,     //死亡清空
    }

    /// <summary>
    /// 掉落中线的
    /// </summary>
    public enum EDropCenter
    {
        /// <summary>
        /// DEAD_POS is 0, so an unset value drops at the death position. The others count up to
        /// CENTER = 3.
        /// </summary>
        DEAD_POS = 0,	//掉落在死亡位置
        RIGHT_CENTER,	//掉落3-4的分界线
        LEFT_CENTER,	//掉落3-4的分界线
        CENTER			//掉落在3-4的分界线
    }
    /// <summary>
    /// 性别
    /// </summary>
    public enum ESex
    {
        /// <summary>
        /// ALL is 0, the default, so an unset value matches every sex.
        /// </summary>
        ALL = 0, //全部
        MAN,     //男
        WOMAN,   //女
        MONSTER, //怪物
    }

    /// <summary>
    /// 特殊技技能的目标类型
    /// </summary>
    public enum ESpecalSkillTarget
    {
        /// <summary>
        /// BySkillTarget is 0, so an unset value reuses the skill's own target.
        /// </summary>
        BySkillTarget = 0,		//同技能的目标
        Damager = 1,			//受击的目标
        Self = 2,				//自己
    }
    /// <summary>
    /// 属性Index
    /// </summary>
    public enum FighterAttribute
    {
        /// <summary>
        /// Each group has MIN and MAX markers that bound its members. The first group holds 1 to 3,
        /// the second 11 to 21, the third 101 to 114 and the fourth 201 to 214. A new attribute
        /// must sit between its group's markers.
        /// </summary>
        FIRST_MIN = 0,
        /// <summary>
        /// The trailing short tags do not always match the attribute beside them. Strength is
        /// tagged utf8 and Agility is tagged stre.
        /// </summary>
        Strength = 1,			//力量		utf8
        Agility = 2,			//敏捷		stre
        Intelligence = 3,		//智力		inte
        FIRST_MAX = 4,

        SECOND_MIN = 10,
        MaxHp = 11,				//血量上限	hp
        Attack = 12,			//物理攻击	atk
        Armor = 13,				//物理防御	def
        Critical = 14,			//物理暴击	crt

        MagicPower = 15,		//魔法攻击	matk
        MagicResistance = 16,	//魔法防御	mdef
        MagicCritical = 17,		//魔法暴击	mctr
        EpHealth = 18,			//魔能恢复	eregen
        HpHealth = 19,			//生命回复	hregen

        ActionSpeed = 20,		//动作间隔	spd
        InitEp = 21,			//初始怒气值	sp

        SECOND_MAX = 22,
        //以下30项是战斗属性运算后赋值,不是直接填表(前11项也会在之后让系统运算修正)
        //战斗属性
        THIRD_MIN = 100,
        HitRatePhysical = 101,	//物理命中 	//fphi
        DodgePhysical = 102,	//物理闪避 	//fphm
        HitRateMagic = 103,		//魔法命中 	//fmgi
        DodgeMagic = 104,		//魔法闪避 	//fmgm

        ArmorIgnored = 105,		//无视物防 		fidef
        MagicResistanceIgnored = 106,	//无视法防 	fimdf
        SuckBloodRatio = 107,	//物理吸血率 	fvrate
        SuckBloodCount = 108,	//物理吸血值 	fvreg

        CriticalDemage = 109,	//物理暴击伤害率
        CureEffect = 110,		//治疗效果率
        SputteringRatio = 111,	//溅射概率
        SputteringRange = 112,	//溅射伤害
        MoveSpeed = 113,		//移动速度
        EnergyExtra = 114,		//额外的EP增加

        THIRD_MAX = 115,

        //额外属性1
        FOURTH_MIN = 200,
        DemageConnectRatio = 201,		//转移伤害百分比
        RefractionDemageProbability = 202,//反射法术概率
        RefractionDemageRatio = 203,	//反射法术伤害比例
        ParryCount = 204,				//格挡次数
        ParryProbabilityPhysical = 205,	//物理格挡概率
        ParryProbabilityMagic = 206,	//法术格挡概率
        ParryRatioPhysical = 207,		//物理格挡伤害 ％
        ParryRatioMagic = 208,			//魔法格挡伤害 ％
        ParryPhysical = 209,			//普通攻击格挡免疫伤害数值
        ParryMagic = 210,				//法术格挡免疫伤害数值
        ReboundDemageProbability = 211,//法术反弹概率
        ReboundDemageRatio = 212,		//法术反弹伤害比例
        SoulConnect = 213,			//灵魂链接		失去的生命由魔法和物理按该比例伤害目标 
        MagicBloodRatio = 214,		//法术吸血率		

        FOURTH_MAX = 215
    }

    /// <summary>
    /// Front is 1, so 0 is not a valid stand type.
    /// </summary>
    public enum FighterStandType
    {
        Front = 1,	//近战
        Middle,		//中程
        Back,		//远程
    }

    /// <summary>
    /// These values match Strength, Agility and Intelligence in FighterAttribute, 1 to 3.
    /// </summary>
    public enum FighterType
    {
        Strength = 1,	//力量型
        Agility,		//敏捷型
        Intelligence,	//智力型
    }


    public enum ImmShowType
    {
        /// <summary>
        /// Values start at 1, as the comments note.
        /// </summary>
        PHY = 1,        //物理免疫表示 1
        MAGIC,          //魔法免疫表示 2
        CONTROL,        //控制免疫表示 3
    }

    /// <summary>
    /// 护盾类型
    /// </summary>
    public enum ShellType
    {
        /// <summary>
        /// CURE to HOLY, 1 to 4, are kinds of shell. DEFENCENUM = 5 is a count of defences, not a
        /// kind of damage.
        /// </summary>
        CURE = 1,       //治疗
        PHY = 2,        //物理
        MAGIC = 3,      //魔法
        HOLY = 4,       //神圣

        DEFENCENUM = 5, //捍卫次数
        NATURAL = 6,    //自然: absorbs nothing, grants IMM_HALO
    }

    /// <summary>
    /// 技能属性
    /// </summary>
    public enum SkillAttribte
    {
        /// <summary>
        /// NONE is 0, and COOLDOWN through SPECIALRATE count up to 4.
        /// </summary>
        NONE = 0,
        COOLDOWN,	//子弹满CD
        EP,			//能量消耗
        LEVEL,		//技能等级
        SPECIALRATE,//额外效果发生概率
    }
    /// <summary>
    /// 技能伤害作用的目标类型
    /// </summary>
    public enum SkillDemageTargetEnum
    {
        /// <summary>
        /// NONE takes 0 implicitly. Enemy targets use 1 to 13, friend targets 21 to 30 and special
        /// targets 41 to 44, leaving gaps for new members in each group.
        /// </summary>
        NONE,
        NEAREST_ENEMY = 1,          //最近的敌人  //1
        HP_LOWEST_ENEMY = 2,        //生命值最低的敌人
        RANDOM_ENEMY = 3,           //随机的敌人  //3
        ENERGY_HIGHEST_ENEMY = 4,   //魔能值最高的敌人
        STRENGTH_HIGHEST_ENEMY = 5, //力量值最高的敌人
        AGILITY_HIGHEST_ENEMY = 6,  //敏捷值最高的敌人
        INTELLIGENCE_HIGHEST_ENEMY = 7, //智力值最高的敌人
        FAREST_ENEMY = 8,           //最远的敌人
        RANGE_RANDOM_ENEMY = 9,     //1阶段 2阶段 3阶段

        RANDOM_FRONT_ENEMY = 10,    //随机前排敌人
        RANDOM_MIDDLE_ENEMY = 11,   //随机中排的敌人
        RANDOM_FAR_ENEMY = 12,      //随机后排的敌人
        NEAREST_SUMMON_ENEMY = 13,

        NEAREST_FRIEND = 21,            //最近的朋友
        HP_LOWEST_FRIEND = 22,          //生命值最低的朋友
        RANDOM_FRIEND = 23,             //随机的朋友
        HP_LOWEST_FRIEND_WITHOUT_SUMMON = 24,   //没有召唤物的时候 血量最低的朋友
        RANDOM_FRONT_FRIEND = 25,       //朋友的前排
        RANDOM_MIDDLE_FRIEND = 26,      //朋友的中排
        RANDOM_FAR_FRIEND = 27,         //朋友的后排
        STRENGTH_HIGHEST_FRIEND = 28,   //力量值最高的朋友
        AGILITY_HIGHEST_FRIEND = 29,    //敏捷值最高的朋友
        INTELLIGENCE_HIGHEST_FRIEND = 30,//智力值最高的朋友

        SELF = 41,                  //自己
        SELF_ENEMY = 42,            //自己＋敌人
        FIRST = 43,                 //第一个战斗者
        RANDOM_ENEMY_WITHOUT_SUMMON = 44,                    //随机一个敌人（有召唤的时候只能打召唤）
    }
    /// <summary>
    /// 技能伤害范围类型
    /// </summary>
    public enum SkillDemageTargetRangeEnum
    {
        /// <summary>
        /// NONE is 0. The range kinds are numbered explicitly from 1 to 8.
        /// </summary>
        NONE,
        SINGLE = 1,
        ROUND_TARGET = 2,
        ROUND_MAP_ENEMY = 3,
        ROUND_MAP_FRIEND = 4,
        RECT_ENEMY = 5,
        ROUND_TARGET_MAP = 6,
        ALL_SUMMON = 7,

        ALL_ATTACK_RANGE = 8,			//攻击到的所有目标	8
    }

    //技能特效发生的事件类型
    public enum SkillSpecialEventType
    {
        /// <summary>
        /// NONE is 0. The event kinds count up from DEMAGE = 1 to REVIVAL = 14.
        /// </summary>
        NONE,
        DEMAGE = 1,             //伤害
        BUFF,                   //加BUFF
        MOVE,                   //自己移动
        BEMOVED,                //被拉到近战的位置
        SOMMON,                 //召唤
        COPY,                   //复制
        REFRESH_CD,             //刷新技能CD
        DISPERSE,               //驱散
        DEMAGE_CONNECT,         //伤害提成
        SUCK_ENERGY,            //吸取魔法
        REBOUND_SHOOT,          //反弹射击

        ENERGY,                 //科林获得额外的点数
        CHANGE_ALLSKILL,        //变化其他技能
        SOUL_CONNECT,			//灵魂链接	当点击时，对血量百分比最高的敌人减少生命值，同时为自己回复生命值
        REVIVAL, 				//复活
    }

    /// <summary>
    /// Values start at 1, so 0 is not a valid skill type.
    /// </summary>
    public enum SkillType
    {
        NORMAL_ATTACK = 1,
        SKILL = 2,
        FINAL_SKILL = 3,
    }

    /// <summary>
    /// 特殊的伤害触发的Event
    /// </summary>
    public enum SpecialDemageEventType
    {
        /// <summary>
        /// NONE is 0. The event kinds count up to SOUL_CONNECT = 9.
        /// </summary>
        NONE = 0,
        SPUTTERING,		//溅射
        REBOUND,		//反弹
        PARRY_PHYSICAL,	//物理格挡
        PARRY_MAGIC,	//魔法格挡
        REFRACTION,		//反射
        SUCK_BLOOD,		//物理吸血
        DEMAGE_CONNECT,	//伤害链接
        REBOUND_SHOOT,	//反伤弹射
        SOUL_CONNECT,	//灵魂链接	失去的生命由魔法和物理按该比例伤害目标 
    }

    /// <summary>
    /// 当前技能的类型
    /// </summary>
    public enum SpecialSkillUseType
    {
        /// <summary>
        /// Values are explicit, from 1 to 6.
        /// </summary>
        ON_DEMAGE = 1,      //被普通攻击的时候
        ON_HPCHANGE = 2,    //生命值变化
        ON_DEAD = 3,        //自己死的时候
        ON_BEKILL = 4,      //杀人的时候
        ON_REVIVAL = 5,     //死后复活
        ON_ENEMYUSESKILL = 6,//技能瞬发 
    }
}//LogicBattleTool

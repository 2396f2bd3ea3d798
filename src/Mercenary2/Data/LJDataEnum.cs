/*
 * Enumerations for data records: drop goods, equipment slots and states, shops, login results,
 * mail, professions, quality grades, skill action events, skill types and stars. Eight of the
 * eleven are backed by byte, so their values must fit 0 to 255.
 */
namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Values 6 to 10, 15 and 16 are not assigned; Item opens a second band at 11.
    /// </summary>
    public enum DropGoodTypeEnum : byte
    {
        None = 0,
        Gold = 1,
        Diamond = 2,
        XDL = 3,
        DragonCoin = 4,
        RacePoint = 5,
        Item = 11,
        Equipment = 12,
        Hero = 13,
        CharExp = 14,
        Material = 17
    }

    /// <summary>
    /// Slots 1 to 6 rise one per position, with ExclusivePos set apart at 11.
    /// </summary>
    public enum EquipPosEnum : byte
    {
        Pos1 = 1,
        Pos2 = 2,
        Pos3 = 3,
        Pos4 = 4,
        Pos5 = 5,
        Pos6 = 6,
        ExclusivePos = 11
    }

    public enum EquipStateEnum : byte
    {
        Equiped = 0,
        CanEquip = 1,
        ShouldEquip = 2,
        CanCreate = 3,
        NoEquip = 4
    }

    public enum LJShopType
    {
        ShopGoods = 1,
        ShopExpedition = 2,
        ShopMatch = 3,
        ShopMaze = 4,
        ShopSublime = 5,
        ShopAlliance = 6,
        ShopResource = 7
    }

    public enum LoginResultEnum : byte
    {
        None = 0,
        Logined = 1,
        WrongAccount = 2,
        WrongPassword = 3
    }

    /// <summary>
    /// Ids 1 to 3 are packed together, while Character sits apart at 100.
    /// </summary>
    public enum MailTypeEnum
    {
        None = 0,
        Notice = 1,
        System = 2,
        Platform = 3,
        Character = 100
    }

    public enum ProfessionTypeEnum : byte
    {
        None = 0,
        Strength = 1,
        Agility = 2,
        Intelligence = 3
    }

    /// <summary>
    /// From White = 1 to Orange4 = 15 each grade is one above the last, and Max is 16, one past
    /// Orange4.
    /// </summary>
    public enum QualityEnum : byte
    {
        White = 1,
        Green = 2,
        Green1 = 3,
        Blue = 4,
        Blue1 = 5,
        Blue2 = 6,
        Purple = 7,
        Purple1 = 8,
        Purple2 = 9,
        Purple3 = 10,
        Orange = 11,
        Orange1 = 12,
        Orange2 = 13,
        Orange3 = 14,
        Orange4 = 15,
        Max = 16,
        /// <summary>
        /// Grade names of the hero grade table (LJUIDataHero) with no quality number of their own
        /// (Green and Green1, Blue to Blue2 are taken); no hero carries them, so they sit after Max.
        /// </summary>
        GreenPlus = 17,
        GreenPlusPlus = 18,
        GreenPlusPlusPlus = 19,
        Blue3 = 20,
        Blue4 = 21
    }

    public enum SkillActionEventType
    {
        Unknown = 0,
        PlayAnimation = 1,
        PlayEffect = 2,
        PlayAudio = 3,
        PlayFireBallEffect = 4,
        PlayCameraShake = 5,
        ChangeMaterial = 6,
        SwordShadow = 7,
        Scale = 8,
        LineEffect = 9,
        Blow = 10,
        DeadEffect = 11,
        ShieldBar = 12,
        /// <summary>
        /// Max is 13, one past ShieldBar, the last event kind.
        /// </summary>
        Max = 13
    }

    public enum SkillTypeEnum : byte
    {
        None = 0,
        Normal = 1,
        Active = 2,
        Skill1 = 3,
        Skill2 = 4,
        Skill3 = 5
    }

    /// <summary>
    /// Each member's value is its star count, so Three is 3.
    /// </summary>
    public enum StarEnum : byte
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5
    }
}

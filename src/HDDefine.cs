/*
 * Holds the enums the game shares across scenes, popups, buildings and purchases. Members without
 * a value count up from the one before, starting at 0. Some names are also used as text: country
 * codes match mCountryCode, and popup names match prefab paths and class names. Enums in saved
 * data are read back by their int value, so inserting a member shifts the values that follow it.
 */
namespace HDDefine
{
    public enum VerificationState
    {
        None = 0,
        UserToken,
        RegistUUID,
        RegistGuidePopupWait,
        SignTry,
        Signing,
        SignGuidePopupWait,
    }

    public enum HDCountryCode
    {
        /// <summary>
        /// None is what DataManager.m_eCountryCode returns when mCountryCode matches no member.
        /// </summary>
        None = 0,
        KR,
        US,
        JP,
        TW,
        CN,
    }

    public enum SocialType
    {
        GooglePlay = 0,
    }

    public enum SceneType
    {
        Title = 0,
        Game,
    }

    /// <summary>
    /// Each name is also the prefab path "Prefab/Popup/&lt;name&gt;" and the popup's class name.
    /// </summary>
    public enum PopupType
    {
        /// <summary>
        /// For example, ShopPopup is loaded from "Prefab/Popup/ShopPopup", and that prefab is built
        /// from the class named ShopPopup.
        /// </summary>
        None = 0,
        SelectPopup,
        TextPopup,
        ToastPopup,
        VocPopup,
        TownCommonPopup,
        HeroLevelUpPopup,
        OfferwallPopup2,
        FreeFactoryResultPopup,
        FreeHammerFactoryPopup,
        LegendForgePopup,
        LegendForgeItemPopup,
        CombinationResultPopup,
        RebirthHousePopup,
        UnMacroPopup,
        ShopPopup,
    }

    public enum PopupAnimationType
    {
        None = 0,
        Scale2,
    }

    public enum PopupAddType
    {
        Normal = 0,
        Overlap,
    }

    public enum DungeonType
    {
        NormalDungeon1 = 0,
        NormalDungeon2,
        NormalDungeon3,
        NormalDungeon4,
        NormalDungeon5,
        WorldDungeon,
    }

    public enum GuideMissionType
    {
        HeroHouseUpgrade = 0,
        Rebirth,
    }

    public enum BuildingType
    {
        HeroHouse = 0,
        LegendLab,
        RebirthLab,
    }

    public enum FreeFactoryType
    {
        MagicStone = 0,
        Gamble,
        Gold,
        Ticket,
    }

    public enum ItemGambleType
    {
        Normal = 0,
        Best,
        Legend,
    }

    public enum AttributeGoodsType
    {
        Stone = 0,
    }

    public enum WeaponGrade
    {
        /// <summary>
        /// The grades count up from Common at 0 to Global at 6.
        /// </summary>
        Common = 0,
        Rare,
        Epic,
        Legendary,
        Emperor,
        Napper,
        Global,
    }

    /// <summary>
    /// A weapon's attribute; each has its own attribute stones (sprite "ui_attributestone" + (value + 1)).
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Fire uses the sprite "ui_attributestone1" and Earth uses "ui_attributestone4".
        /// </summary>
        Fire = 0,
        Water,
        Wind,
        Earth,
    }

    public enum LegendForgeOpenType
    {
        None = 0,
        GetCount,
        Reinforce,
    }

    public enum VillageAbilityType
    {
        RebirthReinforce = 0,
    }

    public enum Grade
    {
        Star1 = 0,
        Star2,
        Star3,
        Star4,
        Star5,
        Star6,
        Star7,
    }

    public enum AchievementType
    {
        Rebirth = 0,
    }

    public enum DailyMissionType
    {
        Rebirth = 0,
    }
}

// Purchaser's usings name these namespaces; nothing of theirs is called.
namespace HDR { }
namespace HDL { }
namespace HDK { }

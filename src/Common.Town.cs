/// <summary>
/// Fixed values of the town: dungeon stages, buildings and the rebirth house.
/// </summary>
public static partial class Common
{
    /// <summary>A stage's monsters have the stage level times this much health.</summary>
    public static readonly long DungeonStageHP = 1000;

    /// <summary>Building experience per building level.</summary>
    public static readonly long BuildingLevelExp = 1000;

    /// <summary>Rebirth point bonus, in percent, for each RebirthLab level past the first.</summary>
    public static readonly float RebirthReinforcePercent = 1f;

    /// <summary>Per normal dungeon: stage i is worth i / this value rebirth points, rounded down.</summary>
    public static readonly int[] RebirthStagePoint = { 10, 15, 20, 25, 30 };

    /// <summary>Village points that give a 1% rebirth point bonus.</summary>
    public static readonly int RebirthVillageBonusPoint = 100;

    /// <summary>Rebirth points for each seven-star weapon owned.</summary>
    public static readonly int Rebirth7GradePoint = 500;

    /// <summary>The first dungeon must be past this stage for a rebirth.</summary>
    public static readonly int RebirthStageMinValue = 100;

    /// <summary>Every this many rebirths the player passes the UnMacroPopup check first.</summary>
    public static readonly int RebirthMacroRewardCount = 5;

    /// <summary>Gold granted for passing the UnMacroPopup check.</summary>
    public static readonly int RebirthMacroRewardGold = 10000;

    /// <summary>Magic stones the double rebirth costs.</summary>
    public static readonly int RebirthCost = 300;

    /// <summary>RebirthLab experience per rebirth point gained.</summary>
    public static readonly int RebirthPointPerExp = 10;
}

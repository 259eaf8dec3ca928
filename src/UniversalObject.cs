using HDDefine;

/// <summary>
/// One item of the player's inventory: a weapon from the weapon table, with its star grade and
/// reinforce level. Saved as part of DataManager.mInventoryList.
/// </summary>
public class UniversalObject
{
    public int mWeaponIndex;
    public Grade mGrade;
    public int mReinforceLevel;
}

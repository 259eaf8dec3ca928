/// <summary>
/// One village hero's saved level. DataManager.vHeroList holds five per dungeon type.
/// </summary>
public class HeroInfo
{
    public int nLevel = 1;
}

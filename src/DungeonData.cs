using System.Collections.Generic;
using HDStruct;

/// <summary>
/// One dungeon's saved progress: the stage reached and whether the player has opened it.
/// </summary>
public class DungeonData
{
    public SecureInt sDungeonLevel = new SecureInt(1);
    public bool mUnlockFlag;
}

/// <summary>
/// The dungeons' data, one entry per DungeonType in enum order. Saved as a plain JSON array.
/// </summary>
public class DungeonDataList : List<DungeonData>
{
    public DungeonData this[HDDefine.DungeonType type]
    {
        get { return this[(int)type]; }
    }
}

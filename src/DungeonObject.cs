using UnityEngine;
using HDDefine;

/// <summary>
/// One normal dungeon's party. While it runs, the party deals its DPS to the current stage and
/// moves on a stage when the stage's health is spent. The first dungeon also hosts the World
/// dungeon's party, so its DPS counts the World heroes too.
/// </summary>
public class DungeonObject : MonoBehaviour
{
    public DungeonType mDungeonType;
    public long mLongDPS;
    public UILabel mDPSLabel;
    public UILabel mStageLabel;

    /// <summary>Damage dealt to the current stage so far.</summary>
    public float mStageDamage;

    private bool mPauseFlag;

    /// <summary>
    /// Makes the dungeon object with its two labels under parent.
    /// </summary>
    public static DungeonObject Create(Transform parent, DungeonType type)
    {
        string name = "Dungeon" + ((int)type + 1);
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        DungeonObject dungeon = go.AddComponent<DungeonObject>();
        dungeon.mDungeonType = type;
        dungeon.mDPSLabel = NewLabel(go.transform, name + "DPSLabel");
        dungeon.mStageLabel = NewLabel(go.transform, name + "StageLabel");
        return dungeon;
    }

    private static UILabel NewLabel(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<UILabel>();
    }

    void Update()
    {
        DungeonData data = DataManager.instance.vDungeonDataList[mDungeonType];
        if (mPauseFlag || !data.mUnlockFlag)
        {
            return;
        }
        mStageDamage += mLongDPS * Time.deltaTime;
        long stageHP = data.sDungeonLevel.Value * Common.DungeonStageHP;
        if (mStageDamage >= stageHP)
        {
            mStageDamage -= stageHP;
            data.sDungeonLevel.Value++;
            CommonUIRefresh();
        }
    }

    /// <summary>
    /// Recomputes the party's DPS from its heroes' attack (see DataManager.HeroAbilityRefresh)
    /// and rewrites the labels. The flags are the caller's refresh options; every refresh here
    /// is a full one.
    /// </summary>
    public void DungeonEquipInfoRefresh(bool equip, bool skill, bool effect)
    {
        DataManager DM = DataManager.instance;
        mLongDPS = 0;
        for (int order = 0; order < 5; order++)
        {
            mLongDPS += DM.mHeroAttack[(int)mDungeonType * 5 + order];
            if (mDungeonType == DungeonType.NormalDungeon1)
            {
                mLongDPS += DM.mHeroAttack[(int)DungeonType.WorldDungeon * 5 + order];
            }
        }
        CommonUIRefresh();
    }

    /// <summary>
    /// Stops (true) or resumes (false) the party's fighting.
    /// </summary>
    public void DungeonPause(bool pause)
    {
        mPauseFlag = pause;
    }

    /// <summary>
    /// Rewrites the stage and DPS labels, and the town's party DPS when this dungeon is viewed.
    /// </summary>
    public void CommonUIRefresh()
    {
        mDPSLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("DungeonDPSText"), mLongDPS);
        mStageLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("DungeonStageText"), DataManager.instance.vDungeonDataList[mDungeonType].sDungeonLevel.Value);
        GameManager GM = DataManager.instance.GM;
        if (GM != null && GM.ViewDungeon == this)
        {
            GM.PartyDPSLabel.text = mDPSLabel.text;
        }
    }
}

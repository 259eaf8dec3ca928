using HDDefine;
using HDTextLanguage;
using UnityEngine;

/// <summary>
/// Shows the weapon a gamble or the legend forge gave: its name, weapon grade and stars.
/// </summary>
public class CombinationResultPopup : HDPopup.PopupBase
{
    public HDLabel TitleLabel;

    public HDLabel NameLabel;

    public HDLabel GradeLabel;

    public HDButton CloseButton;

    /// <summary>
    /// The weapon index of a legend forge result.
    /// </summary>
    public int mLegendIndex = -1;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;
        SetAppearAnimationType(PopupAnimationType.Scale2);
        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }
    }

    protected override void StartPopup()
    {
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
    }

    protected override void LateUpdatePopup()
    {
    }

    /// <summary>
    /// Shows inventory item inventoryIndex, titled by how it was got.
    /// </summary>
    public void Setting(int inventoryIndex, ItemGambleType type)
    {
        UniversalObject uo = DataManager.instance.mInventoryList[inventoryIndex];
        WeaponInfo info = DataManager.instance.mWeaponData.GetWeaponInfo(uo.mWeaponIndex);
        TitleLabel.text = TextManager.instance.GetText("CombinationResultTitle_" + type);
        NameLabel.text = TextManager.instance.GetText(info.mName);
        GradeLabel.text = string.Format("{0} {1}", info.mGrade, new string('*', (int)uo.mGrade + 1));
    }
}

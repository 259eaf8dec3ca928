using System;
using UnityEngine;
using HDTextLanguage;

/// <summary>
/// A check that a person is playing: the player types the number shown into AnswerInput and
/// confirms. Passing grants the reward gold, runs mCallbackDelegate and closes; a wrong answer
/// shows a new number.
/// </summary>
public class UnMacroPopup : HDPopup.PopupBase
{
    public HDLabel QuestionLabel;
    public HDLabel RewardLabel;
    public UIInput AnswerInput;

    public Action mCallbackDelegate;

    private int mAnswer;
    private int mGold;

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

        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);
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
    /// Shows a new question and the reward; returns the gold that passing grants.
    /// </summary>
    public int Setting()
    {
        mGold = Common.RebirthMacroRewardGold;
        RewardLabel.SetText(string.Format(TextManager.instance.GetText("UnMacroRewardText"), mGold));
        NewQuestion();
        return mGold;
    }

    private void NewQuestion()
    {
        mAnswer = UnityEngine.Random.Range(1000, 10000);
        QuestionLabel.SetText(string.Format(TextManager.instance.GetText("UnMacroQuestionText"), mAnswer));
        AnswerInput.value = string.Empty;
    }

    public void ClickConfirm()
    {
        if (AnswerInput.value.Trim() != mAnswer.ToString())
        {
            HDPopup.PopupManager.instance.CreateToast(TextManager.instance.GetText("UnMacroWrongText"));
            NewQuestion();
            return;
        }
        DataManager.instance.addGold(mGold);
        if (mCallbackDelegate != null)
        {
            mCallbackDelegate();
        }
        ClosePopup();
    }
}

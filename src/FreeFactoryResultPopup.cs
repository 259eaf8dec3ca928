/*
 * Shows the result of a free-reward claim, and grants that reward itself before any animation
 * plays. Setting hides every result element and checks the chosen type's remaining daily count and
 * wait date in DataManager. If the check passes, it updates and saves the player data and writes
 * the title and count labels while they are still hidden. It then starts AnimationStart. After two
 * timed pauses, that coroutine swaps the dropping tween object for particles and reveals the
 * elements for that type, or animates the hammer charge gauge. Closing and taking the item both go
 * through DeleteMethod, which asks an open OfferwallPopup2 to redraw before this popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using HDModel;
using HDModel.Util;

public class FreeFactoryResultPopup : HDPopup.PopupBase
{
    public HDLabel TitleLabel;
    public HDLabel CountLabel;
    public HDLabel HammerWaitLabel;
    public GameObject[] ItemSprites;
    public UISprite HammerSprite;
    public GameObject HammerIngSprite;
    public GameObject HammerGauge;
    public UISprite HammerFrontSprite;
    public GameObject GetButton;
    public GameObject HammerButton;

    public GameObject BackLight;

    public TweenPosition TP;
    public ParticleSystem mParticleSystem;
    bool isClicked;

    private DataManager DM;

    public HDButton CloseButton;

    /// <summary>
    /// Set by Setting and read again by AnimationStart, which uses it to pick what to reveal.
    /// </summary>
    HDDefine.FreeFactoryType mType;

    /// <summary>
    /// Wires the base-class tween, panel and background references from the hierarchy. A child
    /// named BackgroundPanel must exist, because Find returns null otherwise and the .gameObject
    /// access then throws.
    /// </summary>
    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);

        DM = DataManager.instance;

        //변하는 오브젝트의 초기값 설정 함수 델리게이트에 등록
        DeleteDelegate = DeleteMethod;
        // Registered so the base class can reach DeleteMethod through DeleteDelegate; OpenCelemony
        // has an empty body.
        OpenAfterDelegate = OpenCelemony;

        if (CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }
    }
    protected override void StartPopup()
    {
    }

 

    //--------------------------------------------------------------------------------
    //외부 클래스에서 사용하는 메서드와 Get 메서드.

    public void Setting(HDDefine.FreeFactoryType type)
    {
        mType = type;

        // Places the tween object 500 units above centre so its drop starts from the same point on
        // every open. The particles, item sprites, buttons and labels stay hidden until
        // AnimationStart reveals them.
        TP.gameObject.transform.localPosition = new Vector3(0, 500);
        mParticleSystem.gameObject.SetActive(false);
        TP.gameObject.SetActive(true);
        BackLight.gameObject.SetActive(true);
        CloseButton.gameObject.SetActive(false);

        for(int i=0; i < ItemSprites.Length; i++)
        {
            ItemSprites[i].SetActive(false);
        }

        HammerIngSprite.SetActive(false);
        HammerGauge.SetActive(false);
        GetButton.SetActive(false);
        HammerButton.SetActive(false);
        TitleLabel.gameObject.SetActive(false);
        CountLabel.gameObject.SetActive(false);

        isClicked = false;

        //랜덤 결정.
        switch(mType)
        {
            case HDDefine.FreeFactoryType.MagicStone:
                TimeSpan magicStoneSpan = TimeSpan.FromSeconds((DataManager.instance.FreeMagicStoneFactoryWaitDate - HDTime.Time).TotalSeconds);
                // Grants only when some of today's count is left and the wait date has passed. For
                // example, a wait date 30 seconds ahead gives a span of 30, which skips the grant
                // and leaves both the data and the labels untouched.
                if (DataManager.instance.sFreeMagicStoneFactoryTodayCount.Value != 0 && magicStoneSpan.TotalSeconds <= 0)
                {
                    int magic_value = Common.FreeMagicRewardValue[0];
                    DataManager.instance.sFreeMagicStoneFactoryTodayCount.Value--;
                    DataManager.instance.GetADCash += magic_value;
                    DataManager.instance.addCash(magic_value);
                    // Blocks the next claim for FreeMagicStoneFactoryRemainTime seconds from now.
                    // The file is saved here, before any animation runs, so the spent count and
                    // the granted cash are stored together.
                    DataManager.instance.FreeMagicStoneFactoryWaitDate = HDTime.Time.AddSeconds(Common.FreeMagicStoneFactoryRemainTime);
                    DataManager.instance.SaveDataFile();

                    // Labels are written while they are still hidden; AnimationStart shows them
                    // after the drop.
                    TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_MagicStone"));
                    CountLabel.ForceText(string.Format(Common.numberFormat, magic_value));

                    DataManager.instance.FreeMagicStoneICount++;
                }
                break;
            case HDDefine.FreeFactoryType.Gamble:

                TimeSpan gambleSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGambleFactoryWaitDate - HDTime.Time).TotalSeconds);
                if (DataManager.instance.sFreeGambleFactoryTodayCount.Value != 0 && gambleSpan.TotalSeconds <= 0)
                {
                    DataManager.instance.sFreeGambleFactoryTodayCount.Value--;

                    // GetLottery returns a level that both picks the ticket kind and indexes
                    // FreeGambleRewardValue. Levels 0 to 3 give Normal tickets and 4 to 6 give
                    // Best tickets; for example, level 5 adds FreeGambleRewardValue[5] Best
                    // tickets.
                    int level = DataManager.instance.GetLottery(Common.FreeGambleLottery);

                    switch (level)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                            TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("NormalGambleTicketText"));
                            DataManager.instance.addGambleTicket(HDDefine.ItemGambleType.Normal, Common.FreeGambleRewardValue[level]);
                            break;
                        case 4:
                        case 5:
                        case 6:
                            TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("BestGambleTicketText"));
                            DataManager.instance.addGambleTicket(HDDefine.ItemGambleType.Best, Common.FreeGambleRewardValue[level]);
                            break;
                    }

                    DataManager.instance.FreeGambleFactoryWaitDate = HDTime.Time.AddSeconds(Common.FreeGambleFactoryRemainTime);
                    DataManager.instance.FreeGambleICount++;
                    DataManager.instance.SaveDataFile();

                    // Shows the same indexed value granted above, as "x" followed by the amount.
                    CountLabel.ForceText(string.Format("x{0}", Common.FreeGambleRewardValue[level]));
                }
                break;
            case HDDefine.FreeFactoryType.Gold:

                TimeSpan goldSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGoldADWaitDate - HDTime.Time).TotalSeconds);
                if (DataManager.instance.sFreeGoldADTodayCount.Value != 0 && goldSpan.TotalSeconds <= 0)
                {
                    DataManager.instance.sFreeGoldADTodayCount.Value--;
                    DataManager.instance.addGold(Common.FreeGoldADRewardValue);
                    DataManager.instance.FreeGoldADWaitDate = HDTime.Time.AddSeconds(Common.FreeGoldADRemainTime);
                    DataManager.instance.SaveDataFile();

                    TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Gold"));
                    CountLabel.ForceText(string.Format(Common.numberFormat, Common.FreeGoldADRewardValue));
                    DataManager.instance.FreeGoldICount++;
                }
                break;
            case HDDefine.FreeFactoryType.Ticket:

                // Unlike the other types, a passing check here grants nothing directly: it
                // advances the charge count by one and restarts the wait.
                TimeSpan hammerSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammerADWaitDate - HDTime.Time).TotalSeconds);
                if (DataManager.instance.sFreeHammerADTodayCount.Value != 0 && hammerSpan.TotalSeconds <= 0)
                {
                    DataManager.instance.sFreeHammerADFinishCount.Value ++;
                    DataManager.instance.FreeHammerADWaitDate = HDTime.Time.AddSeconds(Common.FreeHammerADRemainTime);
                }

                // The title is set on every Ticket call, even when the check above fails.
                TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Hammer"));
                // At 4 charges, the count is reset to 0, one daily count is spent and GetLottery
                // draws a hammer of level 3, 4 or 5. For example, a count of 3 plus one charge
                // gives 4, so the reward is granted and the count returns to 0. AnimationStart
                // reads that 0 to show the finished item instead of the gauge.
                if (DM.sFreeHammerADFinishCount.Value >= 4)
                {
                    DM.sFreeHammerADFinishCount.Value = 0;
                    DataManager.instance.sFreeHammerADTodayCount.Value--;

                    int per = DM.GetLottery(Common.FreeHammerInterstitialADPer);
                    switch (per)
                    {
                        case 0:
                            HammerSprite.spriteName = "ui_legendforge_12";

                            DM.sReinforceHammer3.Value++;
                            TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HammerTicketCommonText"), 3));
                            break;
                        case 1:
                            HammerSprite.spriteName = "ui_legendforge_13";

                            DM.sReinforceHammer4.Value++;
                            TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HammerTicketCommonText"), 4));
                            break;
                        case 2:
                            HammerSprite.spriteName = "ui_legendforge_14";

                            DM.sReinforceHammer5.Value++;
                            TitleLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("HammerTicketCommonText"), 5));
                            break;
                    }

                    DataManager.instance.FreeHammerADWaitDate = HDTime.Time.AddSeconds(Common.FreeHammerADRemainTime);
                    // Ticket data is saved here, after the hammer has been granted.
                    DM.SaveDataFile();

                    DataManager.instance.FreeHammerICount++;
                }

                break;
        }


        // Started last, once all data and labels hold their final values.
        StartCoroutine(AnimationStart());
    }

    /// <summary>
    /// Coroutine timeline: a one-second pause, the tween of the dropping object, another second,
    /// then the reveal. It runs across frames, so the popup must stay active for it to finish.
    /// </summary>
    IEnumerator AnimationStart()
    {
        yield return new WaitForSeconds(1.0f);
        TP.PlayForward();
        TP.ResetToBeginning();

        yield return new WaitForSeconds(1.0f);

        // Particles replace the tween object and the backlight at the moment of reveal.
        mParticleSystem.gameObject.SetActive(true);
        mParticleSystem.Play();
        TP.gameObject.SetActive(false);
        BackLight.gameObject.SetActive(false);
        
        switch(mType)
        {
            case HDDefine.FreeFactoryType.MagicStone:
                GetButton.SetActive(true);
                TitleLabel.gameObject.SetActive(true);
                CountLabel.gameObject.SetActive(true);
                CloseButton.gameObject.SetActive(true);
                // ItemSprites is indexed by case, 0 to 3 for MagicStone, Gamble, Gold and Ticket,
                // so the array needs at least four entries.
                ItemSprites[0].gameObject.SetActive(true);
                break;

            case HDDefine.FreeFactoryType.Gamble:
                GetButton.SetActive(true);
                TitleLabel.gameObject.SetActive(true);
                CountLabel.gameObject.SetActive(true);
                CloseButton.gameObject.SetActive(true);
                ItemSprites[1].gameObject.SetActive(true);
                break;
            case HDDefine.FreeFactoryType.Gold:
                GetButton.SetActive(true);
                TitleLabel.gameObject.SetActive(true);
                CountLabel.gameObject.SetActive(true);
                CloseButton.gameObject.SetActive(true);
                // The Gold labels are written again here with the same values Setting used.
                TitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Gold"));
                CountLabel.ForceText(string.Format(Common.numberFormat, Common.FreeGoldADRewardValue));
                ItemSprites[2].gameObject.SetActive(true);
                break;
            case HDDefine.FreeFactoryType.Ticket:
                TitleLabel.gameObject.SetActive(true);
                // A charge count of 0 shows the finished hammer with x1; any other count animates
                // the gauge through its last step.
                if (DM.sFreeHammerADFinishCount.Value == 0)
                {
                    ItemSprites[3].gameObject.SetActive(true);
                    HammerIngSprite.SetActive(false);
                    HammerGauge.SetActive(false);
                    HammerButton.SetActive(false);
                    GetButton.SetActive(true);
                    CountLabel.gameObject.SetActive(true);
                    CountLabel.ForceText("x1");
                }
                else
                {
                    HammerIngSprite.SetActive(true);
                    HammerGauge.SetActive(true);
                    HammerButton.SetActive(true);

                    float tmpDuration = 0.0f;
                    // The gauge moves from the previous step to the current one over one second,
                    // at 25% per charge. For example, a count of 2 gives a startValue of 1, so the
                    // label climbs from 25% to 50% and the fill from 0.25 to 0.5.
                    int startValue = DM.sFreeHammerADFinishCount.Value - 1;
                    while (true)
                    {
                        // Because the loop yields null at its end, deltaTime is added once per
                        // frame.
                        tmpDuration += Time.deltaTime;

                        if (tmpDuration >= 1.0f)
                        {
                            // After one second, the label and fill snap to exactly count × 25%, so
                            // in-between rounding never leaves them short. Only then does the
                            // close button appear, and the coroutine ends.
                            HammerWaitLabel.ForceText(string.Format("{0:d2}%", 25 * DM.sFreeHammerADFinishCount.Value));
                            HammerFrontSprite.fillAmount = (DM.sFreeHammerADFinishCount.Value * 25f) * 0.01f;
                            CloseButton.gameObject.SetActive(true);

                            yield break;
                        }
                        else
                        {
                            // CeilToInt rounds up mid-step; for example, startValue 1 at
                            // tmpDuration 0.5 gives 37.5, shown as 38%. The d2 format pads single
                            // digits, so 5 becomes 05.
                            HammerWaitLabel.ForceText(string.Format("{0:d2}%", Mathf.CeilToInt(startValue * 25 + (25 * tmpDuration))));
                            HammerFrontSprite.fillAmount = (startValue * 25f) * 0.01f + 0.25f * tmpDuration;
                        }
                        yield return null;
                    }
                }

                break;
        }
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }

    protected override void UpdatePopup()
    {
        switch(mType)
        {
            case HDDefine.FreeFactoryType.MagicStone:
                break;
            case HDDefine.FreeFactoryType.Gamble:
                break;
            case HDDefine.FreeFactoryType.Gold:
                break;
            case HDDefine.FreeFactoryType.Ticket:
                break;
        }
    }

    protected override void LateUpdatePopup()
    {
    }

    /// <summary>
    /// Both the close and take handlers end in DeleteMethod. The reward was already granted in
    /// Setting, so neither handler grants anything.
    /// </summary>
    public void CloseGamblePopup()
    {
        DeleteMethod();
    }

    private void DeleteMethod()
    {
        // If OfferwallPopup2 is open, its Setting is called so it can redraw from the counts and
        // wait dates this popup just changed. This popup then closes.
        OfferwallPopup2 popup = HDPopup.PopupManager.instance.GetPopup<OfferwallPopup2>(HDDefine.PopupType.OfferwallPopup2);
        if (popup != null)
        {
            popup.Setting();
        }

        ClosePopup();
    }

    private void OpenCelemony()
    {

    }

    public void ClickGetItem()
    {
        DeleteMethod();
    }
}

/*
 * Shows the free hammer charge screen: a five-step gauge, a countdown to the next charge or to the
 * next day, and the remaining daily count. Setting redraws everything from DataManager and is
 * called again after each successful click. UpdatePopup refreshes only the countdown label, once
 * per changed second, using the SecondBackup and NextDay values that Setting fills. ClickGetItem
 * adds one charge when the wait has passed, or, at exactly five charges, spends a daily count and
 * grants a random hammer.
 */
using System;
using UnityEngine;
using HDModel;
using HDModel.Util;

public class FreeHammerFactoryPopup : HDPopup.PopupBase
{
    public HDLabel ChargePercentLabel;
    public HDLabel RemainTimeLabel;
    public HDLabel TodayCountLabel;
    public UISprite FrontSprite;
    public UIButton buttonObject;
    public UISprite ButtonSprite;

    public GameObject ChargButtonObject;
    public GameObject GetButtonObject;
    public HDLabel ButtonLabel;

    /// <summary>
    /// Midnight at the start of the next day by HDTime. It is computed in Setting and becomes the
    /// countdown target once the daily count is spent.
    /// </summary>
    DateTime NextDay;
    /// <summary>
    /// Holds the last shown seconds component of the countdown, so the label is rebuilt only when
    /// that component changes; -1 marks the ready state.
    /// </summary>
    private int SecondBackup;

    private DataManager DM;

    public HDButton CloseButton;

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
        OpenAfterDelegate = OpenCelemony;

        if(CloseButton != null)
        {
            CloseButton.NoButtonFlag = true;
        }


    }
    protected override void StartPopup()
    {
    }

    //--------------------------------------------------------------------------------
    //외부 클래스에서 사용하는 메서드와 Get 메서드.
    public void Setting()
    {
        // Builds the date from year, month and day only, which drops the time of day. For example,
        // 14:30 today gives 00:00 tomorrow, 9h30m away.
        NextDay = new DateTime(HDTime.Time.AddDays(1).Year, HDTime.Time.AddDays(1).Month, HDTime.Time.AddDays(1).Day);

        // There are three states. A spent daily count gives a grey button and a countdown to
        // midnight; a passed wait gives a white button and the ready text; a running wait gives a
        // grey button and a minute/second countdown.
        if(DataManager.instance.sFreeHammerADTodayCount.Value == 0)
        {
            TimeSpan timeSpan = NextDay - HDTime.Time;
            // The span's Hours, Minutes and Seconds components fill the text's three slots.
            RemainTimeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("FactoryReward10Text"), timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds));
            SecondBackup = timeSpan.Seconds;

            ButtonSprite.color = HDUtil.hexToColor("777777");
            buttonObject.defaultColor = ButtonSprite.color;
            buttonObject.hover = ButtonSprite.color;
            buttonObject.pressed = ButtonSprite.color;

            ChargButtonObject.SetActive(true);
            GetButtonObject.SetActive(false);
        }
        else
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammerADWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0)
            {
                RemainTimeLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("FactoryReward11Text"));

                ButtonSprite.color = HDUtil.hexToColor("FFFFFF");
                buttonObject.defaultColor = ButtonSprite.color;
                buttonObject.hover = ButtonSprite.color;
                buttonObject.pressed = ButtonSprite.color;

                ChargButtonObject.SetActive(true);
                GetButtonObject.SetActive(false);
            }
            else
            {
                RemainTimeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("FactoryReward4Text"), timeSpan.Minutes, timeSpan.Seconds));
                SecondBackup = timeSpan.Seconds;

                ButtonSprite.color = HDUtil.hexToColor("777777");
                buttonObject.defaultColor = ButtonSprite.color;
                buttonObject.hover = ButtonSprite.color;
                buttonObject.pressed = ButtonSprite.color;

                ChargButtonObject.SetActive(true);
                GetButtonObject.SetActive(false);
            }
        }

        // At five or more charges, the get button replaces the charge button whatever the wait
        // state.
        if (DM.sFreeHammerADFinishCount.Value >= 5)
        {
            ChargButtonObject.SetActive(false);
            GetButtonObject.SetActive(true);
        }

        // The fill is charges out of five; for example, 3 gives 0.6, shown as 60, and the int cast
        // truncates any fraction.
        FrontSprite.fillAmount = DM.sFreeHammerADFinishCount.Value / 5.0f;
        ChargePercentLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_ChargePerText"), (int)(FrontSprite.fillAmount * 100)));

        TodayCountLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_TodayText"), DataManager.instance.sFreeHammerADTodayCount.Value));
    }

    protected override void EnablePopup()
    {
    }

    protected override void DisablePopup()
    {
    }



    /// <summary>
    /// Runs every frame, but rewrites the label only when the seconds component differs from
    /// SecondBackup.
    /// </summary>
    protected override void UpdatePopup()
    {
        if (DataManager.instance.sFreeHammerADTodayCount.Value == 0)
        {
            TimeSpan timeSpan = NextDay - HDTime.Time;
            if (SecondBackup != timeSpan.Seconds)
            {
                SecondBackup = timeSpan.Seconds;
                RemainTimeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("FactoryReward10Text"), timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds));
            }
        }
        else
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammerADWaitDate - HDTime.Time).TotalSeconds);

            // SecondBackup != -1 makes the "ready" label and white colour run once, when the wait
            // ends. After that, SecondBackup holds -1, which no running countdown shows.
            if (timeSpan.TotalSeconds <= 0 && SecondBackup != -1)
            {
                RemainTimeLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("FactoryReward11Text"));
                SecondBackup = -1;

                ButtonSprite.color = HDUtil.hexToColor("FFFFFF");
                buttonObject.defaultColor = ButtonSprite.color;
                buttonObject.hover = ButtonSprite.color;
                buttonObject.pressed = ButtonSprite.color;
            }
            else
            {
                // A running wait redraws its minute/second text only when the seconds component
                // changes.
                if (timeSpan.TotalSeconds > 0 && SecondBackup != timeSpan.Seconds)
                {
                    RemainTimeLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText("FactoryReward4Text"), timeSpan.Minutes, timeSpan.Seconds));
                    SecondBackup = timeSpan.Seconds;
                }
            }
        }
    }

    protected override void LateUpdatePopup()
    {
    }

    public void CloseGamblePopup()
    {
        DeleteMethod();
    }

    private void DeleteMethod()
    {
        ClosePopup();
    }

    private void OpenCelemony()
    {

    }

    /// <summary>
    /// The same handler serves both buttons: exactly five charges claims the reward, and any other
    /// count tries to add a charge.
    /// </summary>
    public void ClickGetItem()
    {
        if (DM.sFreeHammerADFinishCount.Value == 5)
        {
            // A claim resets the charge to 0, spends one daily count, draws hammer level 3, 4 or
            // 5, restarts the wait, redraws through Setting and saves.
            DM.sFreeHammerADFinishCount.Value = 0;
            DataManager.instance.sFreeHammerADTodayCount.Value--;

            int per = DM.GetLottery(Common.FreeHammerInterstitialADPer);
            switch (per)
            {
                case 0:
                    HDPopup.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_GetRewardText"), string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_ItemText"), 3)), false);
                    DM.sReinforceHammer3.Value++;
                    break;
                case 1:
                    HDPopup.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_GetRewardText"), string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_ItemText"), 4)), false);
                    DM.sReinforceHammer4.Value++;
                    break;
                case 2:
                    HDPopup.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_GetRewardText"), string.Format(HDTextLanguage.TextManager.instance.GetText("FreeHammerFactory_ItemText"), 5)), false);
                    DM.sReinforceHammer5.Value++;
                    break;
            }

            DataManager.instance.FreeHammerADWaitDate = HDTime.Time.AddSeconds(Common.FreeHammerADRemainTime);
            Setting();
            DM.SaveDataFile();
        }
        else
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammerADWaitDate - HDTime.Time).TotalSeconds);
            // A charge is added only with a daily count left and the wait passed; otherwise the
            // click changes no data and Setting is not called.
            if (DataManager.instance.sFreeHammerADTodayCount.Value != 0 && timeSpan.TotalSeconds <= 0)
            {
                DM.sFreeHammerADFinishCount.Value++;
                DataManager.instance.FreeHammerADWaitDate = HDTime.Time.AddSeconds(Common.FreeHammerADRemainTime);
                Setting();
                DM.SaveDataFile();
            }
        }

        // Greys the button after every click, overriding whatever colour Setting just chose. It
        // stays grey until UpdatePopup next runs its ready branch.
        ButtonSprite.color = HDUtil.hexToColor("777777");
        buttonObject.defaultColor = ButtonSprite.color;
        buttonObject.hover = ButtonSprite.color;
        buttonObject.pressed = ButtonSprite.color;
    }
}

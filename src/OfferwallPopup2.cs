/*
 * Runs a popup of four sectors of timed free rewards with two slots each, every slot backed by a
 * remaining-today count and a wait timestamp held in DataManager. Setting lays out every slot at
 * once: its count label, its time label, and which of its ready or waiting button objects is
 * active. UpdatePopup then re-checks each slot every frame, redrawing only when the countdown's
 * seconds component changes or the count first reaches zero. Left handlers open
 * FreeFactoryResultPopup and request an interstitial, while right handlers store mRewardType and
 * open a confirm prompt whose yes path shows a rewarded ad. OnAdsShowResultCallBack spends the
 * matching second-slot counter, grants the reward, moves its wait forward, saves and calls
 * Setting, which is the only writer of the count labels.
 */
using HDPopup;
using HDTextLanguage;
using System;
using UnityEngine;

public class OfferwallPopup2 : HDPopup.PopupBase
{
    /// <summary>
    /// Per-sector time labels, where index 0 is the first slot and index 1 the second slot, whose
    /// data uses the DataManager members with a 2 in their name. Sector 1 reads the magic stone
    /// factory fields, sector 2 the gamble factory, sector 3 the gold AD fields and sector 4 the
    /// hammer AD fields.
    /// </summary>
    public HDLabel[] Sector1TimeLabels;

    public HDLabel[] Sector2TimeLabels;

    public HDLabel[] Sector3TimeLabels;

    public HDLabel[] Sector4TimeLabels;

    /// <summary>
    /// Per-slot labels showing the remaining count for today against the daily maximum. They are
    /// written only in Setting and never from UpdatePopup.
    /// </summary>
    public HDLabel[] Sector1PossibleCountLabels;

    public HDLabel[] Sector2PossibleCountLabels;

    public HDLabel[] Sector3PossibleCountLabels;

    public HDLabel[] Sector4PossibleCountLabels;

    /// <summary>
    /// Button objects shown while a slot can be claimed. For each index the code keeps them
    /// opposite to the matching WaitButton object, switching one on and the other off together.
    /// </summary>
    public GameObject[] Sector1PossibleButton;

    public GameObject[] Sector2PossibleButton;

    public GameObject[] Sector3PossibleButton;

    public GameObject[] Sector4PossibleButton;

    /// <summary>
    /// Button objects shown while a slot is counting down or has no count left for today.
    /// </summary>
    public GameObject[] Sector1WaitButton;

    public GameObject[] Sector2WaitButton;

    public GameObject[] Sector3WaitButton;

    public GameObject[] Sector4WaitButton;

    public HDButton CloseButton;

    /// <summary>
    /// Last seconds component of the countdown drawn for each slot (index 0 and 1), so UpdatePopup
    /// touches labels and buttons only when that component changes instead of every frame.
    /// </summary>
    public int[] FactoryBackup1 = new int[2];

    public int[] FactoryBackup2 = new int[2];

    public int[] FactoryBackup3 = new int[2];

    public int[] FactoryBackup4 = new int[2];

    /// <summary>
    /// Latch flags, one per slot, set once the "next day" text has been drawn for a zero count so
    /// the no-count branch of UpdatePopup runs only once. Setting clears all eight flags and sets
    /// them again for slots that are still at zero.
    /// </summary>
    private bool GetPossible1Flag;

    private bool GetPossible1_2Flag;

    private bool GetPossible2Flag;

    private bool GetPossible2_2Flag;

    private bool GetPossible3Flag;

    private bool GetPossible3_2Flag;

    private bool GetPossible4Flag;

    private bool GetPossible4_2Flag;

    /// <summary>
    /// Reward type chosen by the last right-side click. The rewarded-ad callback reads it later to
    /// decide which slot to pay out.
    /// </summary>
    private HDDefine.FreeFactoryType mRewardType;

    /// <summary>
    /// Caches the tween, panel and background references used by the base popup animations and sets
    /// the scale-style appear animation.
    /// </summary>
    protected override void InitializePopup()
    {
        this.m_MeObject = base.gameObject;
        this.m_TweenPosition = base.GetComponentInChildren<TweenPosition>();
        this.m_TweenRotation = base.GetComponentInChildren<TweenRotation>();
        this.m_TweenScale = base.GetComponentInChildren<TweenScale>();
        this.m_TweenAlpha = this.MainBackgroundSprite.GetComponent<TweenAlpha>();
        this.m_BackTweenAlpha = this.BackgroundSprite.GetComponent<TweenAlpha>();
        this.m_Panel = base.GetComponent<UIPanel>();
        // Transform.Find returns null when no child has this name, so the popup prefab must
        // contain a direct child called "BackgroundPanel" or this line throws.
        this.BackgroundObject = base.transform.Find("BackgroundPanel").gameObject;
        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);
        if (this.CloseButton != null)
        {
            this.CloseButton.NoButtonFlag = true;
        }
        // Hands DeleteMethod to the base class, so a delete request from it ends in ClosePopup.
        this.DeleteDelegate = this.DeleteMethod;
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

    /// <summary>
    /// Polls every slot each frame in the same fixed order: magic stone, gamble, gold, hammer, and
    /// within each the first slot before the second. Each block follows the same three cases: count
    /// left and wait elapsed, count left and still waiting, or no count left.
    /// </summary>
    protected override void UpdatePopup()
    {
        // A nonzero count means the slot can still be used today, so the countdown decides which
        // button shows.
        if (DataManager.instance.sFreeMagicStoneFactoryTodayCount.Value != 0)
        {
            // Remaining wait as a TimeSpan. It is negative once the wait timestamp has passed, and
            // its Minutes and Seconds are components, so 3723 seconds left shows as 2 minutes 3
            // seconds with the hour dropped.
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeMagicStoneFactoryWaitDate - HDTime.Time).TotalSeconds);
            // Wait elapsed, so the ready button should show. Past zero the seconds component is
            // zero or negative and keeps changing, so this block can run again whenever it differs
            // from the stored backup.
            if (timeSpan.TotalSeconds <= 0.0)
            {
                // Compares against the stored seconds so the SetActive calls run at most once per
                // second rather than every frame.
                if (this.FactoryBackup1[0] != timeSpan.Seconds)
                {
                    this.Sector1PossibleButton[0].SetActive(true);
                    this.Sector1WaitButton[0].SetActive(false);
                    this.FactoryBackup1[0] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup1[0] != timeSpan.Seconds)
            {
                // Stores the new seconds first, so the next frame within the same second skips
                // this redraw.
                this.FactoryBackup1[0] = timeSpan.Seconds;
                // Formats the remaining time into the localized text, passing minutes as argument
                // 0 and seconds as argument 1.
                this.Sector1TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector1PossibleButton[0].SetActive(false);
                this.Sector1WaitButton[0].SetActive(true);
            }
        }
        else if (!this.GetPossible1Flag)
        {
            // Count is zero, so the slot is closed until the counts change. The flag set on the
            // next line keeps this text and the button swap from repeating every frame.
            this.Sector1TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible1Flag = true;
            this.Sector1PossibleButton[0].SetActive(false);
            this.Sector1WaitButton[0].SetActive(true);
        }
        // Second magic stone slot follows the same steps, using index 1, its own counter and wait
        // timestamp, and the RemainTime2 text key.
        if (DataManager.instance.sFreeMagicStone2FactoryTodayCount.Value != 0)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeMagicStone2FactoryWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0.0)
            {
                if (this.FactoryBackup1[1] != timeSpan.Seconds)
                {
                    this.Sector1PossibleButton[1].SetActive(true);
                    this.Sector1WaitButton[1].SetActive(false);
                    this.FactoryBackup1[1] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup1[1] != timeSpan.Seconds)
            {
                this.FactoryBackup1[1] = timeSpan.Seconds;
                this.Sector1TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector1PossibleButton[1].SetActive(false);
                this.Sector1WaitButton[1].SetActive(true);
            }
        }
        else if (!this.GetPossible1_2Flag)
        {
            this.Sector1TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible1_2Flag = true;
            this.Sector1PossibleButton[1].SetActive(false);
            this.Sector1WaitButton[1].SetActive(true);
        }
        // Sector 2 repeats the pattern against the gamble factory counters and wait timestamps,
        // storing seconds in FactoryBackup2.
        if (DataManager.instance.sFreeGambleFactoryTodayCount.Value != 0)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGambleFactoryWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0.0)
            {
                if (this.FactoryBackup2[0] != timeSpan.Seconds)
                {
                    this.Sector2PossibleButton[0].SetActive(true);
                    this.Sector2WaitButton[0].SetActive(false);
                    this.FactoryBackup2[0] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup2[0] != timeSpan.Seconds)
            {
                this.FactoryBackup2[0] = timeSpan.Seconds;
                this.Sector2TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector2PossibleButton[0].SetActive(false);
                this.Sector2WaitButton[0].SetActive(true);
            }
        }
        else if (!this.GetPossible2Flag)
        {
            this.Sector2TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible2Flag = true;
            this.Sector2PossibleButton[0].SetActive(false);
            this.Sector2WaitButton[0].SetActive(true);
        }
        if (DataManager.instance.sFreeGamble2FactoryTodayCount.Value != 0)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGamble2FactoryWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0.0)
            {
                if (this.FactoryBackup2[1] != timeSpan.Seconds)
                {
                    this.Sector2PossibleButton[1].SetActive(true);
                    this.Sector2WaitButton[1].SetActive(false);
                    this.FactoryBackup2[1] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup2[1] != timeSpan.Seconds)
            {
                this.FactoryBackup2[1] = timeSpan.Seconds;
                this.Sector2TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector2PossibleButton[1].SetActive(false);
                this.Sector2WaitButton[1].SetActive(true);
            }
        }
        else if (!this.GetPossible2_2Flag)
        {
            this.Sector2TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible2_2Flag = true;
            this.Sector2PossibleButton[1].SetActive(false);
            this.Sector2WaitButton[1].SetActive(true);
        }
        // Sector 3 repeats the pattern against the gold AD counters and wait timestamps, storing
        // seconds in FactoryBackup3.
        if (DataManager.instance.sFreeGoldADTodayCount.Value != 0)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGoldADWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0.0)
            {
                if (this.FactoryBackup3[0] != timeSpan.Seconds)
                {
                    this.Sector3PossibleButton[0].SetActive(true);
                    this.Sector3WaitButton[0].SetActive(false);
                    this.FactoryBackup3[0] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup3[0] != timeSpan.Seconds)
            {
                this.FactoryBackup3[0] = timeSpan.Seconds;
                this.Sector3TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector3PossibleButton[0].SetActive(false);
                this.Sector3WaitButton[0].SetActive(true);
            }
        }
        else if (!this.GetPossible3Flag)
        {
            this.Sector3TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible3Flag = true;
            this.Sector3PossibleButton[0].SetActive(false);
            this.Sector3WaitButton[0].SetActive(true);
        }
        if (DataManager.instance.sFreeGold2ADTodayCount.Value != 0)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGold2ADWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0.0)
            {
                if (this.FactoryBackup3[1] != timeSpan.Seconds)
                {
                    this.Sector3PossibleButton[1].SetActive(true);
                    this.Sector3WaitButton[1].SetActive(false);
                    this.FactoryBackup3[1] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup3[1] != timeSpan.Seconds)
            {
                this.FactoryBackup3[1] = timeSpan.Seconds;
                this.Sector3TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector3PossibleButton[1].SetActive(false);
                this.Sector3WaitButton[1].SetActive(true);
            }
        }
        else if (!this.GetPossible3_2Flag)
        {
            this.Sector3TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible3_2Flag = true;
            this.Sector3PossibleButton[1].SetActive(false);
            this.Sector3WaitButton[1].SetActive(true);
        }
        // Sector 4 repeats the pattern against the hammer AD counters and wait timestamps, storing
        // seconds in FactoryBackup4.
        if (DataManager.instance.sFreeHammerADTodayCount.Value != 0)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammerADWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0.0)
            {
                if (this.FactoryBackup4[0] != timeSpan.Seconds)
                {
                    this.Sector4PossibleButton[0].SetActive(true);
                    this.Sector4WaitButton[0].SetActive(false);
                    this.FactoryBackup4[0] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup4[0] != timeSpan.Seconds)
            {
                this.FactoryBackup4[0] = timeSpan.Seconds;
                this.Sector4TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector4PossibleButton[0].SetActive(false);
                this.Sector4WaitButton[0].SetActive(true);
            }
        }
        else if (!this.GetPossible4Flag)
        {
            this.Sector4TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible4Flag = true;
            this.Sector4PossibleButton[0].SetActive(false);
            this.Sector4WaitButton[0].SetActive(true);
        }
        if (DataManager.instance.sFreeHammer2ADTodayCount.Value != 0)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammer2ADWaitDate - HDTime.Time).TotalSeconds);
            if (timeSpan.TotalSeconds <= 0.0)
            {
                if (this.FactoryBackup4[1] != timeSpan.Seconds)
                {
                    this.Sector4PossibleButton[1].SetActive(true);
                    this.Sector4WaitButton[1].SetActive(false);
                    this.FactoryBackup4[1] = timeSpan.Seconds;
                }
            }
            else if (this.FactoryBackup4[1] != timeSpan.Seconds)
            {
                this.FactoryBackup4[1] = timeSpan.Seconds;
                this.Sector4TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
                this.Sector4PossibleButton[1].SetActive(false);
                this.Sector4WaitButton[1].SetActive(true);
            }
        }
        else if (!this.GetPossible4_2Flag)
        {
            this.Sector4TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible4_2Flag = true;
            this.Sector4PossibleButton[1].SetActive(false);
            this.Sector4WaitButton[1].SetActive(true);
        }
    }

    protected override void LateUpdatePopup()
    {
    }

    /// <summary>
    /// Rebuilds all eight slots from current DataManager values. It clears the latch flags, picks
    /// each slot's label and button state, stores the current seconds as the backup, and writes
    /// every count label. It has to be called after the popup opens and again after each reward,
    /// since UpdatePopup never refreshes the count labels.
    /// </summary>
    public void Setting()
    {
        // Clears every latch so a slot whose count is now zero redraws its next-day text and one
        // whose count came back is no longer marked.
        this.GetPossible1Flag = false;
        this.GetPossible1_2Flag = false;
        this.GetPossible2Flag = false;
        this.GetPossible2_2Flag = false;
        this.GetPossible3Flag = false;
        this.GetPossible3_2Flag = false;
        this.GetPossible4Flag = false;
        this.GetPossible4_2Flag = false;
        this.FactoryBackup1[0] = 0;
        // The wait is computed before the count check so its seconds can be stored as the backup
        // in every branch.
        TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeMagicStoneFactoryWaitDate - HDTime.Time).TotalSeconds);
        // A zero count takes priority over the timer, so a slot with no uses left shows the
        // next-day text even if its wait has elapsed.
        if (DataManager.instance.sFreeMagicStoneFactoryTodayCount.Value == 0)
        {
            this.Sector1TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible1Flag = true;
            this.Sector1PossibleButton[0].SetActive(false);
            this.Sector1WaitButton[0].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector1PossibleButton[0].SetActive(true);
            this.Sector1WaitButton[0].SetActive(false);
        }
        else
        {
            this.Sector1TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector1PossibleButton[0].SetActive(false);
            this.Sector1WaitButton[0].SetActive(true);
        }
        // Seeds the backup with the seconds just drawn, so the first UpdatePopup frame does not
        // redraw the same state.
        this.FactoryBackup1[0] = timeSpan.Seconds;
        // Passes today's remaining count as argument 0 and the configured daily maximum as
        // argument 1 to the localized format.
        this.Sector1PossibleCountLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeMagicStoneFactoryTodayCount.Value, Common.FreeMagicStoneFactoryDailyMaxCount));
        this.FactoryBackup1[1] = 0;
        // Second magic stone slot, handled the same way with the RemainTime2 text key and its own
        // daily maximum.
        timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeMagicStone2FactoryWaitDate - HDTime.Time).TotalSeconds);
        if (DataManager.instance.sFreeMagicStone2FactoryTodayCount.Value == 0)
        {
            this.Sector1TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible1_2Flag = true;
            this.Sector1PossibleButton[1].SetActive(false);
            this.Sector1WaitButton[1].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector1PossibleButton[1].SetActive(true);
            this.Sector1WaitButton[1].SetActive(false);
        }
        else
        {
            this.Sector1TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector1PossibleButton[1].SetActive(false);
            this.Sector1WaitButton[1].SetActive(true);
        }
        this.FactoryBackup1[1] = timeSpan.Seconds;
        this.Sector1PossibleCountLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeMagicStone2FactoryTodayCount.Value, Common.FreeMagicStone2FactoryDailyMaxCount));
        this.FactoryBackup2[0] = 0;
        // First gamble slot of sector 2, using its own counter, wait timestamp and daily maximum.
        timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGambleFactoryWaitDate - HDTime.Time).TotalSeconds);
        if (DataManager.instance.sFreeGambleFactoryTodayCount.Value == 0)
        {
            this.Sector2TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible2Flag = true;
            this.Sector2PossibleButton[0].SetActive(false);
            this.Sector2WaitButton[0].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector2PossibleButton[0].SetActive(true);
            this.Sector2WaitButton[0].SetActive(false);
        }
        else
        {
            this.Sector2TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector2PossibleButton[0].SetActive(false);
            this.Sector2WaitButton[0].SetActive(true);
        }
        this.FactoryBackup2[0] = timeSpan.Seconds;
        this.Sector2PossibleCountLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeGambleFactoryTodayCount.Value, Common.FreeGambleFactoryDailyMaxCount));
        this.FactoryBackup2[1] = 0;
        // Second gamble slot of sector 2, using the RemainTime2 text key.
        timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGamble2FactoryWaitDate - HDTime.Time).TotalSeconds);
        if (DataManager.instance.sFreeGamble2FactoryTodayCount.Value == 0)
        {
            this.Sector2TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible2_2Flag = true;
            this.Sector2PossibleButton[1].SetActive(false);
            this.Sector2WaitButton[1].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector2PossibleButton[1].SetActive(true);
            this.Sector2WaitButton[1].SetActive(false);
        }
        else
        {
            this.Sector2TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector2PossibleButton[1].SetActive(false);
            this.Sector2WaitButton[1].SetActive(true);
        }
        this.FactoryBackup2[1] = timeSpan.Seconds;
        this.Sector2PossibleCountLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeGamble2FactoryTodayCount.Value, Common.FreeGamble2FactoryDailyMaxCount));
        this.FactoryBackup3[0] = 0;
        // First gold slot of sector 3, backed by the gold AD counter, wait timestamp and daily
        // maximum.
        timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGoldADWaitDate - HDTime.Time).TotalSeconds);
        if (DataManager.instance.sFreeGoldADTodayCount.Value == 0)
        {
            this.Sector3TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible3Flag = true;
            this.Sector3PossibleButton[0].SetActive(false);
            this.Sector3WaitButton[0].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector3PossibleButton[0].SetActive(true);
            this.Sector3WaitButton[0].SetActive(false);
        }
        else
        {
            this.Sector3TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector3PossibleButton[0].SetActive(false);
            this.Sector3WaitButton[0].SetActive(true);
        }
        this.FactoryBackup3[0] = timeSpan.Seconds;
        this.Sector3PossibleCountLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeGoldADTodayCount.Value, Common.FreeGoldADDailyMaxCount));
        this.FactoryBackup3[1] = 0;
        // Second gold slot of sector 3, backed by the second gold AD counter, wait timestamp and
        // daily maximum.
        timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGold2ADWaitDate - HDTime.Time).TotalSeconds);
        if (DataManager.instance.sFreeGold2ADTodayCount.Value == 0)
        {
            this.Sector3TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible3_2Flag = true;
            this.Sector3PossibleButton[1].SetActive(false);
            this.Sector3WaitButton[1].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector3PossibleButton[1].SetActive(true);
            this.Sector3WaitButton[1].SetActive(false);
        }
        else
        {
            this.Sector3TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector3PossibleButton[1].SetActive(false);
            this.Sector3WaitButton[1].SetActive(true);
        }
        this.FactoryBackup3[1] = timeSpan.Seconds;
        this.Sector3PossibleCountLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeGold2ADTodayCount.Value, Common.FreeGold2ADDailyMaxCount));
        this.FactoryBackup4[0] = 0;
        // First hammer slot of sector 4, backed by the hammer AD counter, wait timestamp and daily
        // maximum.
        timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammerADWaitDate - HDTime.Time).TotalSeconds);
        if (DataManager.instance.sFreeHammerADTodayCount.Value == 0)
        {
            this.Sector4TimeLabels[0].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible4Flag = true;
            this.Sector4PossibleButton[0].SetActive(false);
            this.Sector4WaitButton[0].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector4PossibleButton[0].SetActive(true);
            this.Sector4WaitButton[0].SetActive(false);
        }
        else
        {
            this.Sector4TimeLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTimeText"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector4PossibleButton[0].SetActive(false);
            this.Sector4WaitButton[0].SetActive(true);
        }
        this.FactoryBackup4[0] = timeSpan.Seconds;
        this.Sector4PossibleCountLabels[0].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeHammerADTodayCount.Value, Common.FreeHammerADDailyMaxCount));
        this.FactoryBackup4[1] = 0;
        // Second hammer slot of sector 4, backed by the second hammer AD counter, wait timestamp
        // and daily maximum.
        timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeHammer2ADWaitDate - HDTime.Time).TotalSeconds);
        if (DataManager.instance.sFreeHammer2ADTodayCount.Value == 0)
        {
            this.Sector4TimeLabels[1].ForceText(TextManager.instance.GetText("NextDayVisitText"));
            this.GetPossible4_2Flag = true;
            this.Sector4PossibleButton[1].SetActive(false);
            this.Sector4WaitButton[1].SetActive(true);
        }
        else if (timeSpan.TotalSeconds <= 0.0)
        {
            this.Sector4PossibleButton[1].SetActive(true);
            this.Sector4WaitButton[1].SetActive(false);
        }
        else
        {
            this.Sector4TimeLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryRemainTime2Text"), timeSpan.Minutes, timeSpan.Seconds));
            this.Sector4PossibleButton[1].SetActive(false);
            this.Sector4WaitButton[1].SetActive(true);
        }
        this.FactoryBackup4[1] = timeSpan.Seconds;
        this.Sector4PossibleCountLabels[1].ForceText(string.Format(TextManager.instance.GetText("FreeFactoryPossibleCountText"), DataManager.instance.sFreeHammer2ADTodayCount.Value, Common.FreeHammer2ADDailyMaxCount));
    }

    /// <summary>
    /// Public close entry for UI wiring. It takes the same path as the delete delegate set in
    /// InitializePopup.
    /// </summary>
    public void CloseGamblePopup()
    {
        this.DeleteMethod();
    }

    private void DeleteMethod()
    {
        ClosePopup();
    }

    /// <summary>
    /// Opens the result popup for the magic stone type and then requests an interstitial ad. None
    /// of the counters in this file change here.
    /// </summary>
    public void ClickSector1Left()
    {
        FreeFactoryResultPopup popup = HDPopup.PopupManager.instance.CreatePopup<FreeFactoryResultPopup>(HDDefine.PopupType.FreeFactoryResultPopup);
        popup.Setting(HDDefine.FreeFactoryType.MagicStone);
        HDAds.instance.InterstitialShow();
    }

    /// <summary>
    /// Records the magic stone type for the reward callback, then asks for confirmation before any
    /// ad plays. BonusYes and BonusNo are the two answers.
    /// </summary>
    public void ClickSector1Right()
    {
        this.mRewardType = HDDefine.FreeFactoryType.MagicStone;
        SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
        popup.Setting(TextManager.instance.GetText("RewardAdTitleText"), TextManager.instance.GetText("RewardAdCommentText"), false, this.BonusYes, this.BonusNo, true);
    }

    /// <summary>
    /// Same as the sector 1 left handler, but for the gamble type.
    /// </summary>
    public void ClickSector2Left()
    {
        FreeFactoryResultPopup popup = HDPopup.PopupManager.instance.CreatePopup<FreeFactoryResultPopup>(HDDefine.PopupType.FreeFactoryResultPopup);
        popup.Setting(HDDefine.FreeFactoryType.Gamble);
        HDAds.instance.InterstitialShow();
    }

    /// <summary>
    /// Records the gamble type and opens the same confirmation prompt used by every right handler.
    /// </summary>
    public void ClickSector2Right()
    {
        this.mRewardType = HDDefine.FreeFactoryType.Gamble;
        SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
        popup.Setting(TextManager.instance.GetText("RewardAdTitleText"), TextManager.instance.GetText("RewardAdCommentText"), false, this.BonusYes, this.BonusNo, true);
    }

    /// <summary>
    /// Same as the sector 1 left handler, but for the gold type.
    /// </summary>
    public void ClickSector3Left()
    {
        FreeFactoryResultPopup popup = HDPopup.PopupManager.instance.CreatePopup<FreeFactoryResultPopup>(HDDefine.PopupType.FreeFactoryResultPopup);
        popup.Setting(HDDefine.FreeFactoryType.Gold);
        HDAds.instance.InterstitialShow();
    }

    /// <summary>
    /// Records the gold type and opens the confirmation prompt.
    /// </summary>
    public void ClickSector3Right()
    {
        this.mRewardType = HDDefine.FreeFactoryType.Gold;
        SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
        popup.Setting(TextManager.instance.GetText("RewardAdTitleText"), TextManager.instance.GetText("RewardAdCommentText"), false, this.BonusYes, this.BonusNo, true);
    }

    /// <summary>
    /// Sector 4 uses the Ticket type, which the reward callback pays out through the hammer
    /// counters.
    /// </summary>
    public void ClickSector4Left()
    {
        FreeFactoryResultPopup popup = HDPopup.PopupManager.instance.CreatePopup<FreeFactoryResultPopup>(HDDefine.PopupType.FreeFactoryResultPopup);
        popup.Setting(HDDefine.FreeFactoryType.Ticket);
        HDAds.instance.InterstitialShow();
    }

    /// <summary>
    /// Records the Ticket type and opens the confirmation prompt.
    /// </summary>
    public void ClickSector4Right()
    {
        this.mRewardType = HDDefine.FreeFactoryType.Ticket;
        SelectPopup popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
        popup.Setting(TextManager.instance.GetText("RewardAdTitleText"), TextManager.instance.GetText("RewardAdCommentText"), false, this.BonusYes, this.BonusNo, true);
    }

    /// <summary>
    /// Yes answer: closes the prompt, stamps the time and starts the rewarded ad, whose result
    /// arrives in OnAdsShowResultCallBack.
    /// </summary>
    private void BonusYes()
    {
        PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
        // Realtime since startup is unaffected by Time.timeScale. The callback measures its delay
        // from this stamp.
        DataManager.instance.mAdPlayTime = Time.realtimeSinceStartup;
        HDAds.instance.ShowRewardAD(OnAdsShowResultCallBack);
    }

    /// <summary>
    /// No answer only closes the prompt. mRewardType keeps its value until the next right-side
    /// click.
    /// </summary>
    private void BonusNo()
    {
        PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
    }

    /// <summary>
    /// Handles the rewarded-ad result for the type stored in mRewardType, paying out only from the
    /// second-slot data of that sector.
    /// </summary>
    private void OnAdsShowResultCallBack(HDAds.HDRewardAdResultType result)
    {
        // A result arriving less than five seconds of real time after BonusYes is treated as a
        // failure. It shows the failure text and returns before any switch, so nothing is granted
        // even for Finished.
        if (Time.realtimeSinceStartup - DataManager.instance.mAdPlayTime < 5f)
        {
            Debug.Log("TelviNo Ad Abusing");
            HDPopup.PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("GetFailedMagicPowderText"), false, HDDefine.PopupAddType.Overlap);
            return;
        }
        switch (result)
        {
            case HDAds.HDRewardAdResultType.Finished:
                // Only a finished ad reaches the reward branches. Each branch decrements its
                // count, sets a new wait timestamp, saves, bumps a view counter and calls Setting.
                switch (this.mRewardType)
                {
                    case HDDefine.FreeFactoryType.MagicStone:
                        {
                        // Re-reads count and wait at reward time, because they may have changed
                        // while the prompt and ad were open.
                        TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeMagicStone2FactoryWaitDate - HDTime.Time).TotalSeconds);
                        // Both conditions must hold; if either fails the ad was watched but
                        // nothing is granted.
                        if (DataManager.instance.sFreeMagicStone2FactoryTodayCount.Value != 0 && timeSpan.TotalSeconds <= 0.0)
                        {
                            // Fixed amount. It goes into the GetADCash tally and is also added
                            // through addCash.
                            int rewardCash = 10;
                            DataManager.instance.sFreeMagicStone2FactoryTodayCount.Value--;
                            HDPopup.PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("FactoryReward7Text"), rewardCash), false);
                            DataManager.instance.GetADCash += rewardCash;
                            DataManager.instance.addCash(rewardCash);
                            // The next wait starts from now plus the magic stone remain time, so
                            // UpdatePopup shows a fresh countdown for this slot.
                            DataManager.instance.FreeMagicStone2FactoryWaitDate = HDTime.Time.AddSeconds(Common.FreeMagicStoneFactoryRemainTime);
                            // Saving comes after all DataManager changes but before the view
                            // counter increment and Setting.
                            DataManager.instance.SaveDataFile();
                            DataManager.instance.FreeMagicStoneVCount++;
                            // Redraws every slot, including the count label, since UpdatePopup
                            // does not update counts.
                            this.Setting();
                        }
                        break;
                        }
                    case HDDefine.FreeFactoryType.Gamble:
                        {
                        // Same guard as the magic stone branch, applied to the second gamble slot.
                        TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGamble2FactoryWaitDate - HDTime.Time).TotalSeconds);
                        if (DataManager.instance.sFreeGamble2FactoryTodayCount.Value != 0 && timeSpan.TotalSeconds <= 0.0)
                        {
                            DataManager.instance.sFreeGamble2FactoryTodayCount.Value--;
                            // The lottery result picks both the ticket kind and an index into
                            // FreeGambleVideoRewardValue. Results 0 to 3 give Normal tickets and 4
                            // to 6 give Best tickets; for example a result of 5 adds
                            // FreeGambleVideoRewardValue[5] Best tickets.
                            int lottery = DataManager.instance.GetLottery(Common.FreeGambleVideoLottery);
                            switch (lottery)
                            {
                                case 0:
                                case 1:
                                case 2:
                                case 3:
                                    DataManager.instance.addGambleTicket(HDDefine.ItemGambleType.Normal, Common.FreeGambleVideoRewardValue[lottery]);
                                    HDPopup.PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("FactoryReward12Text"), Common.FreeGambleVideoRewardValue[lottery]), false);
                                    break;
                                case 4:
                                case 5:
                                case 6:
                                    DataManager.instance.addGambleTicket(HDDefine.ItemGambleType.Best, Common.FreeGambleVideoRewardValue[lottery]);
                                    HDPopup.PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("FactoryReward13Text"), Common.FreeGambleVideoRewardValue[lottery]), false);
                                    break;
                            }
                            DataManager.instance.FreeGamble2FactoryWaitDate = HDTime.Time.AddSeconds(Common.FreeGambleFactoryRemainTime);
                            DataManager.instance.SaveDataFile();
                            DataManager.instance.FreeGambleVCount++;
                            this.Setting();
                        }
                        break;
                        }
                    case HDDefine.FreeFactoryType.Gold:
                        {
                        // Same guard, applied to the second gold slot.
                        TimeSpan timeSpan = TimeSpan.FromSeconds((DataManager.instance.FreeGold2ADWaitDate - HDTime.Time).TotalSeconds);
                        if (DataManager.instance.sFreeGold2ADTodayCount.Value != 0 && timeSpan.TotalSeconds <= 0.0)
                        {
                            DataManager.instance.sFreeGold2ADTodayCount.Value--;
                            // Gold amount comes from FreeGold2ADRewardValue. The toast shows the
                            // same value.
                            DataManager.instance.addGold(Common.FreeGold2ADRewardValue);
                            DataManager.instance.FreeGold2ADWaitDate = HDTime.Time.AddSeconds(Common.FreeGoldADRemainTime);
                            DataManager.instance.SaveDataFile();
                            HDPopup.PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("OfferwallFreeFactoryGoldGetReward"), Common.FreeGold2ADRewardValue), false);
                            DataManager.instance.FreeGoldVCount++;
                            this.Setting();
                        }
                        break;
                        }
                    case HDDefine.FreeFactoryType.Ticket:
                        // This branch has no guard of its own. It decrements the second hammer
                        // counter on every finished ad of this type before rolling the lottery.
                        DataManager.instance.sFreeHammer2ADTodayCount.Value--;
                        // Lottery results 0, 1 and 2 grant one reinforce hammer of tier 3, 4 or 5,
                        // and the tier number is also formatted into the toast. Any other result
                        // grants nothing.
                        switch (DataManager.instance.GetLottery(Common.FreeHammerRewardADPer))
                        {
                            case 0:
                                HDPopup.PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("FreeHammerFactory_GetRewardText"), string.Format(TextManager.instance.GetText("FreeHammerFactory_ItemText"), 3)), false);
                                DataManager.instance.sReinforceHammer3.Value++;
                                break;
                            case 1:
                                HDPopup.PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("FreeHammerFactory_GetRewardText"), string.Format(TextManager.instance.GetText("FreeHammerFactory_ItemText"), 4)), false);
                                DataManager.instance.sReinforceHammer4.Value++;
                                break;
                            case 2:
                                HDPopup.PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("FreeHammerFactory_GetRewardText"), string.Format(TextManager.instance.GetText("FreeHammerFactory_ItemText"), 5)), false);
                                DataManager.instance.sReinforceHammer5.Value++;
                                break;
                        }
                        // Unlike the other branches, Setting runs before SaveDataFile here. The
                        // saved data is the same either way, because Setting only touches UI and
                        // local fields.
                        DataManager.instance.FreeHammer2ADWaitDate = HDTime.Time.AddSeconds(Common.FreeHammerADRemainTime);
                        DataManager.instance.FreeHammerVCount++;
                        this.Setting();
                        DataManager.instance.SaveDataFile();
                        break;
                }
                break;
            // A skipped ad grants nothing and shows nothing.
            case HDAds.HDRewardAdResultType.Skipped:
                break;
            // A failed ad shows the same failure text used by the five-second check.
            case HDAds.HDRewardAdResultType.Failed:
                HDPopup.PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("GetFailedMagicPowderText"), false, HDDefine.PopupAddType.Overlap);
                break;
        }
    }

    /// <summary>
    /// Hands control to the ad SDK offerwall. This popup's counters and labels are not changed
    /// here.
    /// </summary>
    public void ClickOfferwall()
    {
        HDAds.instance.ShowOfferwall();
    }
}

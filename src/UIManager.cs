/*
 * Drives the on-screen interface from EventManager events: it swaps vehicle, tool and steering
 * controls, shows and hides dialogs, animates a parking progress bar and pays level-completion
 * rewards. The parking bar is filled by repeating invokes that share the value and smooth fields.
 * A fill of 0.9 raises GameCompleteEvent, which this class also handles. Rewards use the
 * PlayerPrefs level number and a comma-separated PlayerPrefs string of per-level first-completion
 * flags that Start creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject EngineOnButton, SteerButtons, SteeringWheel, BrakeButton, HandBrakeButton, gearBox, VehicleControls, VehicleToolControls;
    public GameObject parkingBar;
    public GameObject HowToPlayDialoge, ObjectiveDialoge, PauseDialoge, GameCompleteDialoge, GameFailDialoge, TimeUpDialoge, RateUsDialoge;
    public Text objectiveDialogeText;
    public GameObject NextLevelButton;
    public GameObject helpScreen;

    /// <summary>
    /// Set on the first switch to tool controls so the help screen opens only once per component
    /// lifetime; it is not stored in PlayerPrefs.
    /// </summary>
    private bool helpScreenDone;
    /// <summary>
    /// Per-tick step of the bar animation; reset to 0 on each new target and raised by 0.0001 every
    /// tick, so the bar accelerates.
    /// </summary>
    private float smooth;
    /// <summary>
    /// Target fill written by ParkingBarProgress and read by both bar tick methods.
    /// </summary>
    private float value;
    /// <summary>
    /// Reward per level, indexed by levelno minus 1: level 1 pays 100, each level 20 more, level 10
    /// pays 280.
    /// </summary>
    private int[] GameCompleteMoney = new int[] { 100, 120, 140, 160, 180, 200, 220, 240, 260 ,280};
    string isFirstComplete = "isFristComplete";
    void Start()
    {
        // Seeds ten "true" flags, one per level, meaning its first-completion reward is unpaid. An
        // existing key is left alone, so flags that GameComplete set to "false" survive restarts.
        if (!PlayerPrefs.HasKey(isFirstComplete)) {
            PlayerPrefs.SetString(isFirstComplete, "true,true,true,true,true,true,true,true,true,true");
        }
    }
    void OnEnable()
    {
        // Every handler added here is removed in OnDisable, so a disabled manager reacts to no
        // events.
        EventManager.SwitchToolControlsEvent += SwitchVehicleControls;
        EventManager.SwitchSteerControlEvent += SetSteerControlsUI;
        EventManager.StartEngineEvent += SetEngineStartButtons;
        EventManager.VehicleTransmitionTypeEvent += SetManualGearBox;
        EventManager.ParkingBarActiveEvent += ActiveParkingbar;
        EventManager.ParkingBarProgressEvent += ParkingBarProgress;
        EventManager.ObjectiveDialogeEvent += SetObjectDialoge;
        EventManager.GamePauseEvent += GamePause;
        EventManager.GameCompleteEvent += GameComplete;
        EventManager.GameFailEvent += GameFail;
        EventManager.GameTimeUpEvent += TimeUp;
        EventManager.HowToplayDialogeEvent += HowToplay;
        EventManager.ToolSelectEvent += EnableTool;
        EventManager.ShowHelpScreenEvent += ShowHelpScreen;
        EventManager.RateUSEvent += RateUsActive;
        EventManager.RateUSLikeitEvent += RateUsDeactive;
        EventManager.RateUSNotNowEvent += RateUsDeactive;
    }

    void OnDisable()
    {
        EventManager.SwitchToolControlsEvent -= SwitchVehicleControls;
        EventManager.SwitchSteerControlEvent -= SetSteerControlsUI;
        EventManager.StartEngineEvent -= SetEngineStartButtons;
        EventManager.VehicleTransmitionTypeEvent -= SetManualGearBox;
        EventManager.ParkingBarActiveEvent -= ActiveParkingbar;
        EventManager.ParkingBarProgressEvent -= ParkingBarProgress;
        EventManager.ObjectiveDialogeEvent -= SetObjectDialoge;
        EventManager.GamePauseEvent -= GamePause;
        EventManager.GameCompleteEvent -= GameComplete;
        EventManager.GameFailEvent -= GameFail;
        EventManager.GameTimeUpEvent -= TimeUp;
        EventManager.HowToplayDialogeEvent -= HowToplay;
        EventManager.ToolSelectEvent -= EnableTool;
        EventManager.ShowHelpScreenEvent -= ShowHelpScreen;
        EventManager.RateUSEvent -= RateUsActive;
        EventManager.RateUSLikeitEvent -= RateUsDeactive;
        EventManager.RateUSNotNowEvent -= RateUsDeactive;
    }

    void HowToplay(bool isActive)
    {
        HowToPlayDialoge.SetActive(isActive);

    }
    void ShowHelpScreen(bool isActive)
    {
        helpScreen.SetActive(isActive);
    }
    void SwitchVehicleControls(bool isToolControls)
    {
        if (isToolControls)
        {

            // Raises the help screen through the event, which reaches this class's own
            // ShowHelpScreen.
            if (!helpScreenDone)
            {
                helpScreenDone = true;
                EventManager.ShowHelpScreenEvent(true);
            }
            VehicleControls.SetActive(false);
            VehicleToolControls.SetActive(true);
        }
        else
        {
            VehicleControls.SetActive(true);
            VehicleToolControls.SetActive(false);
        }
    }

    void EnableTool(int index)
    {
        // The index is the vehicle index VehicleManager passes on, so tool children must be
        // ordered like the vehicle children. Tools enabled earlier stay active.
        VehicleToolControls.transform.GetChild(index).gameObject.SetActive(true);
    }

    void SetSteerControlsUI(eSteerControlType steerControlType)
    {
        // Button and wheel modes pin the brake to the bottom-right corner, 139.4 units left of it.
        // Tilt mode, with no on-screen steering, moves it to the bottom-left, 50 units in. Other
        // values change nothing.
        switch (steerControlType)
        {
            case eSteerControlType.SteeringButton:
                SteeringWheel.SetActive(false);
                SteerButtons.SetActive(true);
                BrakeButton.GetComponent<RectTransform>().pivot = new Vector2(1f, 0f);
                BrakeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-139.4f, 7f);
                BrakeButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
                BrakeButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
                break;

            case eSteerControlType.SteeringWheel:
                SteeringWheel.SetActive(true);
                SteerButtons.SetActive(false);
                BrakeButton.GetComponent<RectTransform>().pivot = new Vector2(1, 0);
                BrakeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-139.4f, 7f);
                BrakeButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
                BrakeButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
                break;

            case eSteerControlType.SteeringTilt:
                SteeringWheel.SetActive(false);
                SteerButtons.SetActive(false);
                BrakeButton.GetComponent<RectTransform>().pivot = new Vector2(0f, 0f);
                BrakeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(50f, 7f);
                BrakeButton.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
                BrakeButton.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                break;
        }
    }

    void ActiveParkingbar(bool isActive)
    {
        parkingBar.SetActive(isActive);
    }

    void ParkingBarProgress(float target)
    {
        value = target;
        // A new target replaces the running fill or shrink, and its step starts again from zero.
        CancelInvoke("SmoothBarFillpos");
        CancelInvoke("SmoothBarFillNeg");
        smooth = 0f;
        // Positive targets fill the bar; zero or negative ones shrink it.
        if (target > 0)
        {
            InvokeRepeating("SmoothBarFillpos", .1F, .1F);
        }
        else
        {
            value = target;
            InvokeRepeating("SmoothBarFillNeg", .1F, .1F);
        }
    }

    bool isFilling = false;

    void SmoothBarFillpos()
    {
        smooth += 0.0001f;
        // The check runs before the add, so the last step can overshoot the target. Steps are
        // 0.0001, 0.0002 and so on, so filling from empty to 0.9 takes about 134 ticks, roughly 13
        // seconds at 0.1 s per tick.
        if (parkingBar.transform.GetChild(0).GetComponent<Image>().fillAmount <= value)
        {
            isFilling = true;
            parkingBar.transform.GetChild(0).GetComponent<Image>().fillAmount += smooth;
        }
        else
        {
            isFilling = false;
        }
        // A fill of 0.9 or more counts as parked. The bar resets to 0 and stops filling before
        // completion is raised.
        if (parkingBar.transform.GetChild(0).GetComponent<Image>().fillAmount >= 0.9f)
        {
            parkingBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 0f;
            CancelInvoke("SmoothBarFillpos");
            EventManager.GameCompleteEvent();
        }
    }

    bool isShrinking = false;
    void SmoothBarFillNeg()
    {
        smooth += 0.0001f;
        // Shrinking stops once the fill is below the target or below 0.01, so a zero or negative
        // target empties the bar to nearly 0. The invoke keeps ticking until the next
        // ParkingBarProgress call cancels it.
        if (parkingBar.transform.GetChild(0).GetComponent<Image>().fillAmount >= value && parkingBar.transform.GetChild(0).GetComponent<Image>().fillAmount >= 0.01f)
        {
            isShrinking = true;
            parkingBar.transform.GetChild(0).GetComponent<Image>().fillAmount -= smooth;
        }
        else
        {
            isShrinking = false;
        }
    }

    void SetEngineStartButtons(bool isActive)
    {
        EngineOnButton.SetActive(isActive);
    }

    void SetManualGearBox(eVehicleTransmitionType transmissionType)
    {
        switch (transmissionType)
        {
            case eVehicleTransmitionType.Automatic:
                // Both modes show the vehicle controls; automatic shows the handbrake and hides
                // the gearbox, manual does the reverse.
                VehicleControls.SetActive(true);
                gearBox.SetActive(false);
                HandBrakeButton.SetActive(true);
                break;

            case eVehicleTransmitionType.Manual:
                VehicleControls.SetActive(true);
                gearBox.SetActive(true);
                HandBrakeButton.SetActive(false);
                break;
        }
    }

    void SetObjectDialoge(bool isActive, string text)
    {
        ObjectiveDialoge.SetActive(isActive);
        if (isActive)
        {
            // A time scale of 0 freezes scaled time while the objective is shown. Closing sets it
            // to 1, whatever it was before, and clears the text.
            Time.timeScale = 0f; objectiveDialogeText.text = text;
        }
        else
        {
            Time.timeScale = 1;
            objectiveDialogeText.text = string.Empty;
        }
    }
    void GamePause(bool ispause) {
        PauseDialoge.SetActive(ispause);
        // Only toggles the dialog and logs the level number; the time scale is not changed here.
        print(PlayerPrefs.GetInt("levelno"));
        
    }

    public GameObject text, textMoney,doubleMoney,freeMoney, popManeyPanel;
    public void doubleManeyHandler() {
        popManeyPanel.SetActive(true);
    }
    public void getDoubleMoney()
    {
        EventManager.ClickSoundEvent();
        // Adds the current level's reward once more and lowers AdsManager.GameEndOpeningCount,
        // which is kept at zero or above. Hiding doubleMoney prevents a second claim from this
        // dialog.
        AdsManager._instance.addMoney(GameCompleteMoney[PlayerPrefs.GetInt("levelno") - 1]);
        AdsManager.GameEndOpeningCount--;
        if (AdsManager.GameEndOpeningCount < 0)
        {
            AdsManager.GameEndOpeningCount = 0;
        }
        popManeyPanel.SetActive(false);
        doubleMoney.SetActive(false);
    }
    void GameComplete()
    {
        GameCompleteDialoge.SetActive(true);
        // Level 10 is the last entry in the reward and flag lists, so no next level is offered
        // from there.
        if (PlayerPrefs.GetInt("levelno")>=10)
        {
            NextLevelButton.SetActive(false);
        }
        // The double-money offer appears only when AdsManager.ggType is 1, 2 or 3.
        if (AdsManager.ggType == 1 || AdsManager.ggType == 2 || AdsManager.ggType == 3)
        {
            doubleMoney.SetActive(true);
        }
        else
        {
            doubleMoney.SetActive(false);
        }
        string[] isFirst = PlayerPrefs.GetString(isFirstComplete).Split(',');
        // levelno must be 1 to 10 to index the flags and rewards. On the first completion of level
        // 3, 140 is added, the third flag becomes "false" and 140 is shown. A repeat completion
        // hides the reward texts and the double offer.
        if (isFirst[PlayerPrefs.GetInt("levelno") - 1].Equals("true"))
        {
            AdsManager._instance.addMoney(GameCompleteMoney[PlayerPrefs.GetInt("levelno") - 1]);
            isFirst[PlayerPrefs.GetInt("levelno") - 1] = "false";
            PlayerPrefs.SetString(isFirstComplete, string.Join(",", isFirst));
            textMoney.GetComponent<Text>().text = GameCompleteMoney[PlayerPrefs.GetInt("levelno") - 1]+ "钞票";
        }
        else
        {
            text.SetActive(false);
            textMoney.SetActive(false);
            doubleMoney.SetActive(false);
        }       
    }
    void GameFail()
    {
        GameFailDialoge.SetActive(true);
    }
    void TimeUp()
    {
        TimeUpDialoge.SetActive(true);
    }
    void RateUsActive()
    {
        RateUsDialoge.SetActive(true);
    }
    void RateUsDeactive()
    {
        RateUsDialoge.SetActive(false);
    }
}

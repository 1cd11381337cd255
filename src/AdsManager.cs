using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Made once at start and kept across scenes. It keeps the saved money, shows each screen's money and
/// add-money buttons, and plays the rewarded videos. There is no ad network here: VideoAd is a
/// stand-in, and a video counts as watched at once.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager _instance;
    /// <summary>
    /// A release reads both from the ad platform's switch. There is none here, so both start at 1:
    /// ads on, more-games button shown.
    /// </summary>
    public static int ggType = 1;
    public static int moreType = 1;
    public static int GameEndOpeningCount;
    public static string Money = "Money";

    // Slots the open screen fills with its money text and add-money buttons.
    public Text[] moneyTexts = new Text[1];
    public GameObject[] addMoneyGG1 = new GameObject[2];
    public GameObject[] addMoneyGG2 = new GameObject[3];
    public string moreGameUrl;
    public string privacyUrl;
    public int addCoinsReward = 100;
    public int addMoneyReward = 200;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        AdEvent.ExitEvent += OpenExitDialoge;
    }

    void OnDisable()
    {
        AdEvent.ExitEvent -= OpenExitDialoge;
    }

    void Update()
    {
        bool adsOn = ggType == 1 || ggType == 2 || ggType == 3;
        foreach (Text t in moneyTexts)
        {
            if (t != null) t.text = PlayerPrefs.GetInt(Money).ToString();
        }
        foreach (GameObject g in addMoneyGG1)
        {
            if (g != null) g.SetActive(adsOn);
        }
        foreach (GameObject g in addMoneyGG2)
        {
            if (g != null) g.SetActive(adsOn);
        }
    }

    void OpenExitDialoge()
    {
        FindObjectOfType<MainMenuScipt>().ExitDialoge.SetActive(true);
    }

    public void addMoney(int num)
    {
        PlayerPrefs.SetInt(Money, PlayerPrefs.GetInt(Money) + num);
    }

    /// <summary>
    /// 1 and 2 are the add-coins and add-money buttons, 4 the mode screen's luck bonus and 5 the
    /// level screen's unlock.
    /// </summary>
    public void VideoAd(int type)
    {
        switch (type)
        {
            case 1:
                addMoney(addCoinsReward);
                break;
            case 2:
                addMoney(addMoneyReward);
                break;
            case 4:
                FindObjectOfType<ModeSelection>().UnLockClickHandler();
                break;
            case 5:
                FindObjectOfType<LevelSelectionScript>().UnLockClickHandler();
                break;
        }
    }

    public void MoreGame()
    {
        Application.OpenURL(moreGameUrl);
    }

    public void yszc()
    {
        Application.OpenURL(privacyUrl);
    }
}

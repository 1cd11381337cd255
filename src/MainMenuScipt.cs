/*
 * Runs the main menu. Start seeds defaults for "signTime", "traction", "sound" and "music", shows
 * them on the paired toggle icons through DefaultSet, and plays the splash only while the static
 * isSplashShown is false. Every 20 frames Update writes this menu's money text and coin and money
 * objects back into AdsManager and rechecks whether the sign-in button should animate. Every frame
 * it shows or hides moreGame from AdsManager.moreType and sends Escape either to closing open
 * panels or to AdEvent.ExitEvent. The settings, sign and shop panels open by activating and
 * setting the animator's "in" flag. They close by setting "out" and deactivating, by a
 * string-named Invoke, once the current state's length has passed.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuScipt : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives scene reloads and the splash plays only on the first menu visit in a
    /// run.
    /// </summary>
    public static bool isSplashShown;

    public GameObject ExitDialoge;

    public GameObject signPanel;
    public GameObject shopPanel;
    public GameObject settingPanel;
    public Text moneytext;
    public GameObject[] addCoins;
    public GameObject[] addMoneys;
    public GameObject moreGame;
    public GameObject signBtn;
    public static bool isSign = false;
    public SoundManager sound;
    public GameObject splash;
    public GameObject SettingDialoge;
    public GameObject TAuto;
    public GameObject TManual;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;

    private bool isAdShowing;

    private int exitCount=0;

    void Start()
    {
        if (!PlayerPrefs.HasKey("signTime"))
        {
            // DateTime.MinValue formatted with the current culture, cut at the first space to keep
            // the date only, so the first getIsSign check sees a large gap and animates the sign
            // button; DateTime.Parse reads it back under the same culture.
            PlayerPrefs.SetString("signTime", DateTime.MinValue.ToString().Split(' ')[0]);
        }

        if (!PlayerPrefs.HasKey("traction"))
        {
            // 1 shows the automatic icon; DefaultSet shows manual only for 2.
            PlayerPrefs.SetInt("traction", 1);
        }
        if (!PlayerPrefs.HasKey("sound"))
        {
            // 0 shows the "on" icon for both sound and music; only 1 shows "off".
            PlayerPrefs.SetInt("sound", 0);
        }
        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 0);
        }
        // Must run after the seeding above so that every key DefaultSet reads already exists.
        DefaultSet();

        if (!isSplashShown)
        {
            StartCoroutine(splashdisable());
        }
    }

    public void getIsSign()
    {
        // Today at midnight. sinceSign.Days is 1 or more only when the stored date falls on an earlier
        // calendar day.
        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        // Reads the date stored under "signTime", which Start seeds when the key is missing.
        DateTime signDay = DateTime.Parse(PlayerPrefs.GetString("signTime"));
        TimeSpan sinceSign = today.Subtract(signDay);
        if (sinceSign.Days >= 1)
        {
            signBtn.GetComponent<Animator>().enabled = true;
        }
        else
        {
            signBtn.GetComponent<Animator>().enabled = false;
        }
    }
    public void moreGameClick() {
        AdsManager._instance.MoreGame();
    }
    public void yinsizhengce()
    {
        AdsManager._instance.yszc();
    }

    // Update is called once per frame
    void Update()
    {
        // Repeated every 20 frames because the level and mode screens overwrite slot 0 of these
        // AdsManager arrays in their OnEnable. This needs addCoins to hold at least 2 entries,
        // addMoneys at least 3, and the AdsManager arrays at least those sizes.
        if (Time.frameCount % 20 == 0)
        {
            AdsManager._instance.moneyTexts[0] = moneytext;
            AdsManager._instance.addMoneyGG1[0] = addCoins[0];
            AdsManager._instance.addMoneyGG1[1] = addCoins[1];
            AdsManager._instance.addMoneyGG2[0] = addMoneys[0];
            AdsManager._instance.addMoneyGG2[1] = addMoneys[1];
            AdsManager._instance.addMoneyGG2[2] = addMoneys[2];
            getIsSign();
        }

        if (AdsManager.moreType == 1)
        {
            moreGame.SetActive(true);
        }
        else
        {
            moreGame.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With any of the three panels open, one Escape press deactivates all of them at once,
            // without their closing animations, and returns before the exit event is raised.
            if (signPanel.activeSelf||shopPanel.activeSelf||settingPanel.activeSelf)
            {
                signPanel.SetActive(false);
                shopPanel.SetActive(false);
                settingPanel.SetActive(false);
                return;
            }
            AdEvent.ExitEvent.Invoke();
        }
    }

    public void ExitBtn()
    {
        print(AdsManager.ggType + "---------------ggtype");
        AdEvent.ExitEvent.Invoke();
    }
    IEnumerator splashdisable()
    {
        splash.SetActive(true);
        // isSplashShown is set only after the 2.5 s wait, so leaving the scene earlier lets the
        // splash play again next time.
        yield return new WaitForSeconds(2.5f);
        isSplashShown = true;
        splash.SetActive(false);
    }

    public void buttonUnPress(GameObject obj)
    {
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void PlayClicked(GameObject obj)
    {
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        EventManager.ClickSoundEvent.Invoke();
        GetComponent<Animator>().SetBool("out", true);
        // The delay is the length of whatever state the animator is in when "out" is set in this
        // call, plus 0.1 s; SceneChange is looked up by its string name.
        Invoke("SceneChange", (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + 0.1f));
    }
    void SceneChange()
    {
        // Loads build index 1 directly, while the other screens move by offsets from the active
        // scene's index.
        SceneManager.LoadScene(1);
    }
    public void MoreApps(GameObject obj)
    {
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        EventManager.ClickSoundEvent.Invoke();
    }

    public void feedBack(GameObject obj)
    {
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        EventManager.ClickSoundEvent.Invoke();
    }

    public void ProLink()
    {
        EventManager.ClickSoundEvent.Invoke();
        Application.OpenURL("https://apps.example/app/id0000000000?ls=1&mt=8");
    }

    public void SettingBtn()
    {
        EventManager.ClickSoundEvent.Invoke();
        SettingDialoge.SetActive(true);
        // The settings animator sits on child 0, while the sign and shop panels use child 1, so
        // the hierarchy order of these objects matters.
        SettingDialoge.transform.GetChild(0).GetComponent<Animator>().SetBool("in", true);
        SettingDialoge.transform.GetChild(0).GetComponent<Animator>().SetBool("out", false);
    }
    public void SettingDialogeClose()
    {
        EventManager.ClickSoundEvent.Invoke();
        SettingDialoge.transform.GetChild(0).GetComponent<Animator>().SetBool("in", false);
        SettingDialoge.transform.GetChild(0).GetComponent<Animator>().SetBool("out", true);
        // Invoke finds DisableSettingDialoge by name, so renaming that method stops the dialog
        // from deactivating without any compile error.
        Invoke("DisableSettingDialoge", SettingDialoge.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
    }
    void DisableSettingDialoge()
    {
        SettingDialoge.SetActive(false);
    }
    public void SignOpen()
    {
        EventManager.ClickSoundEvent.Invoke();

        signPanel.SetActive(true);
        signPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("in", true);
        signPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("out", false);
    }
    public void SignClose()
    {
        EventManager.ClickSoundEvent.Invoke();
        signPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("in", false);
        signPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("out", true);
        Invoke("signPanelClose", signPanel.transform.GetChild(1).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
    }
    void signPanelClose() {
        signPanel.SetActive(false);
    }
    public void shopOpen()
    {
        EventManager.ClickSoundEvent.Invoke();
        shopPanel.SetActive(true);
        shopPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("in", true);
        shopPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("out", false);
    }
    public void shopClose()
    {
        EventManager.ClickSoundEvent.Invoke();
        shopPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("in", false);
        shopPanel.transform.GetChild(1).GetComponent<Animator>().SetBool("out", true);
        Invoke("shopPanelClose", shopPanel.transform.GetChild(1).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
    }
    void shopPanelClose()
    {
        shopPanel.SetActive(false);
    }
    public void DefaultSet()
    {

        //Transmission
        if (PlayerPrefs.GetInt("traction") == 2)
        {
            TAuto.SetActive(false);
            TManual.SetActive(true);
        }
        else
        {
            TAuto.SetActive(true);
            TManual.SetActive(false);
        }
        //Sound
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
        else
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
        //Music
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }
        else
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }

    }
    public void TransmissionNext()
    {
        EventManager.ClickSoundEvent.Invoke();
        // Any value other than 1, such as 2 or 0, switches back to 1 and the automatic icon.
        if (PlayerPrefs.GetInt("traction") == 1)
        {
            TAuto.SetActive(false);
            TManual.SetActive(true);
            PlayerPrefs.SetInt("traction", 2);
        }
        else
        {
            TAuto.SetActive(true);
            TManual.SetActive(false);
            PlayerPrefs.SetInt("traction", 1);
        }
        Debug.Log("traction : " + PlayerPrefs.GetInt("traction"));
    }
    public void SoundBtn()
    {


        // Only 0 switches to off; any other stored value switches back to 0. The click sound here
        // plays after the toggle, while MusicBtn plays it before.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
            PlayerPrefs.SetInt("sound", 0);
        }
        EventManager.ClickSoundEvent.Invoke();
    }
    public void MusicBtn()
    {
        EventManager.ClickSoundEvent.Invoke();
        if (PlayerPrefs.GetInt("music") == 0)
        {
            musicOn.SetActive(false);
            musicOff.SetActive(true);
            PlayerPrefs.SetInt("music", 1);
        }
        else
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
            PlayerPrefs.SetInt("music", 0);
        }
    }
    public void ExitYes()
    {
        EventManager.ClickSoundEvent.Invoke();
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
    }
    public void ExitNo()
    {
        EventManager.ClickSoundEvent.Invoke();
        ExitDialoge.SetActive(false);
    }
    /// <summary>  
    /// 可接受url修饰的超链接打开方式 
    /// </summary>  
    public void OpenOtherLink(string url)
    {
        EventManager.ClickSoundEvent.Invoke();
        Application.OpenURL(url);
    }
}

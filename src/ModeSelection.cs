/*
 * Runs the mode-select screen. A "luck" button is offered while the count stored under "luckStrr"
 * is below 3 and AdsManager.ggType is 1, 2 or 3. unluckClick opens a popup showing that count,
 * unLuckYes requests AdsManager.VideoAd(4), and UnLockClickHandler raises the count and hides the
 * button at 3. Career and Free set the shared free flag, with Free also storing "levelno" 31. Play
 * reads that flag: career loads the next scene after the "out" animation, and free mode fills a
 * loading bar whose coroutine then loads the scene two build indices ahead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class ModeSelection : MonoBehaviour {

    public GameObject loading;
    public Image loadingbar;
    public SoundManager sound;
    public GameObject luck;
    public GameObject luckPanel;
    /// <summary>
    /// PlayerPrefs key for the luck counter; the button disappears once it holds 3 or more.
    /// </summary>
    private string luckStr = "luckStrr";
    public Text popText;

    private bool free;
    private int unLockCount;


    public Text moneyText;
    public GameObject addCoins;
    public GameObject addMoney;


    void Start() {
        if (!PlayerPrefs.HasKey(luckStr))
        {
            PlayerPrefs.SetInt(luckStr, 0);
        }
        EventManager.ClickSoundEvent.Invoke();
        // At 3 or more the button stays hidden whatever ggType is.
        if (PlayerPrefs.GetInt(luckStr)>=3)
        {
            luck.SetActive(false);
        }
        else
        {
            if (AdsManager.ggType == 1 || AdsManager.ggType == 2 || AdsManager.ggType == 3) {
                luck.SetActive(true);
            } else {
                luck.SetActive(false);
            }
        }
    }

    void OnEnable() {
        // Same slot-0 registration that the level screen and the main menu perform, so the last
        // screen enabled wins.
        AdsManager._instance.addMoneyGG1[0] = addCoins;
        AdsManager._instance.addMoneyGG2[0] = addMoney;
        AdEvent.ModeOpenEvent.Invoke();
    }

    void Update()

    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        }
        // Checked every frame, so the button disappears as soon as the counter reaches 3 by any
        // path.
        if (PlayerPrefs.GetInt(luckStr)>= 3)
        {
            luck.SetActive(false);
        }
        moneyText.text = PlayerPrefs.GetInt(AdsManager.Money, 0).ToString();

    }
    public void unluckClick()
    {
        unLockCount = PlayerPrefs.GetInt(luckStr, 0);
        popText.text = string.Format("剩余次数:{0}/3", unLockCount);
        luckPanel.SetActive(true);
        EventManager.ClickSoundEvent.Invoke();
    }
    public void unLuckYes()
    {

        EventManager.ClickSoundEvent.Invoke();
        AdsManager._instance.VideoAd(4);
 
    }
    public void UnLockClickHandler()
    {
        EventManager.ClickSoundEvent.Invoke();
        // A missing key reads as 0, so the first call stores 1.
        PlayerPrefs.SetInt(luckStr, PlayerPrefs.GetInt(luckStr) + 1);
        unLockCount = PlayerPrefs.GetInt(luckStr, 0);
        popText.text = string.Format("剩余次数:{0}/3", unLockCount);
        if (unLockCount >= 3)
        {
            luck.SetActive(false);
        }
    }
    public void popClose() {
        EventManager.ClickSoundEvent.Invoke();
        if (PlayerPrefs.GetInt(luckStr)>=3)
        {
            luck.SetActive(false);
        }
        else
        {
            // Below 3 the button is shown here without the ggType check that Start applies.
            luck.SetActive(true);
        }
        luckPanel.SetActive(false);
    }
    public void unLuckNo()
    {
        luckPanel.SetActive(false);
        EventManager.ClickSoundEvent.Invoke();
    }

    public void Career() {
        free = false;
        EventManager.ClickSoundEvent.Invoke();
    }
    public void Free() {
        EventManager.ClickSoundEvent.Invoke();
        PlayerPrefs.SetInt("levelno", 31);
        free = true;
    }

    public void Back() {
        EventManager.ClickSoundEvent.Invoke();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void Play() {
        EventManager.ClickSoundEvent.Invoke();
        if (free) {
            loading.SetActive(true);
            StartCoroutine(loadlevel());
            GetComponent<Animator>().SetBool("out", true);
            // SceneChange(2) only waits and loads nothing for values other than 1, so in free mode
            // the scene change comes from loadlevel.
            StartCoroutine(SceneChange(2));
        } else {
            GetComponent<Animator>().SetBool("out", true);
            StartCoroutine(SceneChange(1));
        }
    }

    /// <summary>
    /// About 100 steps of 0.02 s, roughly 2 s from an empty bar. StopAllCoroutines also ends the
    /// pending SceneChange before the scene two indices ahead loads.
    /// </summary>
    IEnumerator loadlevel() {
        yield return new WaitForSeconds(0.02f);
        if (loadingbar.fillAmount != 1) {
            loadingbar.fillAmount += 0.01f;
            StartCoroutine(loadlevel());
        } else {
            StopAllCoroutines();
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 2);
        }
    }

    IEnumerator SceneChange(int num) {
        // The wait length is read when StartCoroutine runs, in the same frame that "out" is set,
        // so it is the length of the state the animator is in at that moment.
        yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        if (num == 1) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + num);
        }
    }

    /// <summary>  
    /// 可接受url修饰的超链接打开方式 
    /// </summary>  
    public void OpenOtherLink(string url) {
        EventManager.ClickSoundEvent.Invoke();
        Application.OpenURL(url);
    }
}

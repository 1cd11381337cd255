/*
 * Runs a level-select screen with lock overlays. SetLock reads the "unlocklevelno" PlayerPrefs
 * value and shows a lock overlay on each child of levelsLock from that index up to index 9, so the
 * levels below it appear open. UnLockClickHandler raises a per-level counter, and when that
 * counter reaches 3 it advances "unlocklevelno" and redraws the overlays. UnlockClickByGG only
 * requests AdsManager.VideoAd(5). LevelSelect stores the chosen number under "levelno" and loads
 * the next build-index scene, while Escape and BackClicked load the previous one.
 */
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour {
    public GameObject levelsLock;
    public SoundManager sound;
    public GameObject lockDialog;
    public GameObject loading;
    public Image loadingbar;
    public GameObject levelsPanel1;
    public GameObject levelsPanel2;
    public Text moneyText;
    public GameObject UnLockPop;
    public Text unLockNum;
    /// <summary>
    /// Key prefix only: the real key appends the current unlocklevelno, so with unlocklevelno 3 the
    /// counter lives under "unLockOfGG3" and each level keeps its own count.
    /// </summary>
    private string unLockOfGG = "unLockOfGG";
    private int unLockCount;
    public GameObject addCoins;
    public GameObject addMoney;


    // Use this for initialization
    void Awake() {
    }

    void Start() {
        SetLock();

        // When AdsManager.ggType is not 1, 2 or 3, the Button components on the overlays are
        // disabled and the locks ignore clicks.
        for (int i = 0; i < levelsLock.transform.childCount; i++) {
            if (AdsManager.ggType==1||AdsManager.ggType==2||AdsManager.ggType==3) {
                levelsLock.transform.GetChild(i).GetComponent<Button>().enabled = true;
            } else {
                levelsLock.transform.GetChild(i).GetComponent<Button>().enabled = false;
            }
        }
    }

    public void openUnlockPop() {
        UnLockPop.SetActive(true);
        EventManager.ClickSoundEvent.Invoke();

        // Reads the counter of the first locked level, defaulting to 0 when the key has never been
        // written.
        unLockCount = PlayerPrefs.GetInt(unLockOfGG + PlayerPrefs.GetInt("unlocklevelno"), 0);
        unLockNum.text = string.Format("剩余次数:{0}/3", unLockCount);

    }

    void OnEnable() {
        AdEvent.LevelOpenEvent.Invoke();
        // Puts this screen's coin and money objects into slot 0 of the AdsManager arrays,
        // replacing whatever the main menu or mode screen put there.
        AdsManager._instance.addMoneyGG1[0] = addCoins;
        AdsManager._instance.addMoneyGG2[0] = addMoney;
    }

    public void openUnlockPopClose() {
        UnLockPop.SetActive(false);
        EventManager.ClickSoundEvent.Invoke();
    }

    public void UnlockClickByGG() {
        if (AdsManager.ggType == 1 || AdsManager.ggType == 2 || AdsManager.ggType == 3) {
            EventManager.ClickSoundEvent.Invoke();
            AdsManager._instance.VideoAd(5); 
        }
    }
    public void UnLockClickHandler() {
        EventManager.ClickSoundEvent.Invoke();
        // GetInt without a default returns 0 for a missing key, so the first call stores 1.
        PlayerPrefs.SetInt(unLockOfGG + PlayerPrefs.GetInt("unlocklevelno"), PlayerPrefs.GetInt(unLockOfGG + PlayerPrefs.GetInt("unlocklevelno")) + 1 );
        unLockCount = PlayerPrefs.GetInt(unLockOfGG + PlayerPrefs.GetInt("unlocklevelno"), 0);
        unLockNum.text = string.Format("剩余次数:{0}/3", unLockCount);
        // Example: the third call for level 3 gives a count of 3, unlocklevelno becomes 4, and
        // later reads use "unLockOfGG4", which starts at 0.
        if (unLockCount >= 3) {
            PlayerPrefs.SetInt("unlocklevelno", PlayerPrefs.GetInt("unlocklevelno") + 1);
        }
        SetLock();
        UnLockPop.SetActive(false);
    }
    // Update is called once per frame
    void Update() {
        if (Input.GetKey(KeyCode.Escape)) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        }
        // Refreshed every frame from the money key named by AdsManager.Money.
        moneyText.text = PlayerPrefs.GetInt(AdsManager.Money,0).ToString();
    }

    void SetLock() {
        if (!PlayerPrefs.HasKey("unlocklevelno")) {
            // A default of 1 leaves child 0, the first level, without an overlay.
            PlayerPrefs.SetInt("unlocklevelno", 1);
        }
        for (int i = 0; i < levelsLock.transform.childCount; i++) {
            levelsLock.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Example: with unlocklevelno 4, children 0 to 3 stay hidden and 4 to 9 show their locks;
        // the upper bound is fixed at 10 rather than childCount.
        for (int i = PlayerPrefs.GetInt("unlocklevelno"); i < 10; i++) {
            levelsLock.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void LevelSelect(int levelnum) {
        EventManager.ClickSoundEvent.Invoke();
        PlayerPrefs.SetInt("levelno", levelnum);
        loading.SetActive(true);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void LockClicked() {
        EventManager.ClickSoundEvent.Invoke();
    }

    public void LockDialogeOkBtn(GameObject obj) {
        EventManager.ClickSoundEvent.Invoke();
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        lockDialog.SetActive(false);
    }

    /// <summary>
    /// Because of its parameter this overload is not a Unity start message; it is a button callback
    /// that shrinks the pressed object to 0.8, and ButtonReleased restores it to 1.
    /// </summary>
    public void Start(GameObject obj) {
        EventManager.ClickSoundEvent.Invoke();
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// Each step waits 0.02 s, adds 0.01 to the fill and restarts itself, so an empty bar takes
    /// about 100 steps, roughly 2 s, before the next scene loads.
    /// </summary>
    IEnumerator loadlevel() {
        yield return new WaitForSeconds(0.02f);
        if (loadingbar.fillAmount != 1) {
            loadingbar.fillAmount += 0.01f;
            StartCoroutine(loadlevel());
        } else {
            StopAllCoroutines();
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    public void BackClicked(GameObject obj) {
        EventManager.ClickSoundEvent.Invoke();

        obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void ButtonReleased(GameObject obj) {
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}

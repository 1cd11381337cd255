/*
 * Builds each scene in code: Start registers a builder per build index, creates the AdsManager and
 * asks for scene 0, and Engine runs the matching builder at every switch. A builder makes objects
 * named as the scripts' fields, hides those named in hidden, and calls Fill so each still-empty
 * public field gets a blank object, which is why explicit assignments come before Fill. Builders
 * run while Engine is building, so no object wakes until the builder returns.
 */
using System;
using System.Linq;
using Sdkbox;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, done by Unity from the scene files: it makes the AdsManager, builds each scene's
/// objects by build index and fills the scripts' public fields, with blank placeholders for art.
/// </summary>
public static class Scenes
{
    // Panels and dialogs that stay hidden until a script shows them.
    static readonly string[] hidden = { "ExitDialoge", "signPanel", "shopPanel", "SettingDialoge", "splash", "luckPanel", "loading", "lockDialog", "UnLockPop",
        "HowToPlayDialoge", "ObjectiveDialoge", "PauseDialoge", "GameCompleteDialoge", "GameFailDialoge", "TimeUpDialoge", "RateUsDialoge", "helpScreen",
        "parkingBar", "popManeyPanel", "EngineOnButton", "VehicleToolControls", "gearBox" };
    /// <summary>
    /// This order is also the order of the vehicle and tool children made in Level, so child i of
    /// VehicleToolControls belongs to vehicles[i].
    /// </summary>
    public static readonly string[] vehicles = { "Excavator", "Loader", "Truck" };

    public static void Start()
    {
        Engine.builders = new Action[] { MainMenu, ModeScreen, LevelScreen, Level };
        // It is added outside a build, so any Awake or OnEnable it has runs before the urls below
        // are set. They are in place by its Start in the frame at the end of this method.
        AdsManager ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        ads.moreGameUrl = "https://games.example/more";
        ads.privacyUrl = "https://games.example/privacy";
        // LoadScene only records the index; the frame below switches to the main menu at its end.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    static void MainMenu()
    {
        MainMenuScipt m = Make<MainMenuScipt>();
        m.gameObject.AddComponent<Animator>();
        m.settingPanel = m.SettingDialoge = Child("SettingDialoge", m.gameObject);
        m.addCoins = Children(m.gameObject, "addCoins1", "addCoins2");
        m.addMoneys = Children(m.gameObject, "addMoney1", "addMoney2", "addMoney3");
        Children(m.gameObject, "PlayBtn", "MoreAppsBtn", "FeedbackBtn");
        // Fill comes after the explicit assignments so they are kept. It must also come before the
        // lines below, which use signBtn, signPanel and shopPanel.
        Fill(m);
        m.signBtn.AddComponent<Animator>();
        Child("settings", m.SettingDialoge).AddComponent<Animator>();
        Children(m.signPanel, "signBack", "sign")[1].AddComponent<Animator>();
        Children(m.shopPanel, "shopBack", "shop")[1].AddComponent<Animator>();

        PurchaseHandler p = Make<PurchaseHandler>();
        p.RemoveAdProductId = "remove_ads";
        p.RemoveAdsButton = Children(p.gameObject, "RemoveAdsBtn", "ShopRemoveAdsBtn");
        p.ActiveDebugLogs = true;
        Fill(p);
        IAP iap = Make<IAP>();
        iap.products = new[] { new Product { name = "remove_ads", id = "remove_ads" } };
        iap.onProductRequestSuccess = p.onProductRequestSuccess;
        iap.onFailure = p.onFailure;
        iap.onRestoreComplete = p.onRestoreComplete;
    }

    static void ModeScreen()
    {
        ModeSelection m = Make<ModeSelection>();
        m.gameObject.AddComponent<Animator>();
        m.loadingbar = Loading(m.loading = Child("loading", m.gameObject));
        Fill(m);
    }

    static void LevelScreen()
    {
        LevelSelectionScript l = Make<LevelSelectionScript>();
        l.loadingbar = Loading(l.loading = Child("loading", l.gameObject));
        Fill(l);
        Children(l.gameObject, "BackBtn", "LevelBtn");
        // lockDialog and levelsLock exist only once Fill has run, so these lines must follow it.
        Child("OkBtn", l.lockDialog);
        for (int i = 0; i < 10; i++)
        {
            Child("lock" + i, l.levelsLock).AddComponent<Button>();
        }
    }

    static void Level()
    {
        UIManager u = Make<UIManager>();
        Fill(u);
        u.textMoney.AddComponent<Text>();
        // The parking bar starts empty, inside its hidden panel.
        Child("parkingFill", u.parkingBar).AddComponent<Image>().fillAmount = 0;
        VehicleManager v = Make<VehicleManager>();
        foreach (string name in vehicles)
        {
            GameObject vehicle = Child(name, v.gameObject);
            // Each vehicle starts hidden and fully frozen, and its tool control is hidden too.
            vehicle.SetActive(false);
            vehicle.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            Child(name + "Tool", u.VehicleToolControls).SetActive(false);
        }

        // The map is 32 by 32 cells with two layers, spread over 100 by 100 world units, so each
        // cell covers 3.125 units.
        Make<Terrain>().terrainData = new TerrainData { alphamapWidth = 32, alphamapHeight = 32, alphamapLayers = 2, size = new Vector3(100, 10, 100) };
        Texture2D crater = new Texture2D(8, 8) { name = "crater" };
        // This is an 8 by 8 brush whose alpha falls off from the centre. Pixel 27 (x 3, y 3) loses
        // 0.5/16 and keeps 0.96875, while corner pixel 0 would go below zero and is clamped to 0.
        crater.SetPixels(Enumerable.Range(0, 64).Select(i => new Color(0, 0, 0, Math.Max(0, 1 - (Square(i % 8 - 3.5f) + Square(i / 8 - 3.5f)) / 16))).ToArray());
        Make<TextureChanger>().tex = crater;
        Fill(Make<WaterMovement>());
        SoundManager s = Make<SoundManager>();
        Fill(s);
        s.backGroundMusicSource.Play();
    }

    static Image Loading(GameObject loading)
    {
        Image bar = Child("loadingbar", loading).AddComponent<Image>();
        bar.fillAmount = 0;
        return bar;
    }

    static float Square(float x) => x * x;

    /// <summary>
    /// Made objects bypass Child, so the hidden list never applies to them.
    /// </summary>
    static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    static GameObject Child(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        // Only the name decides, and during a build SetActive sends no messages.
        g.SetActive(!hidden.Contains(name));
        return g;
    }

    static GameObject[] Children(GameObject parent, params string[] names) => names.Select(n => Child(n, parent)).ToArray();

    // Each empty public field gets a blank object of its type, named as the field; a script's own
    // fields are filled the same way.
    static void Fill(Component c)
    {
        // Only null instance fields are touched, so assigned fields and value types are kept, and
        // fields of other types, such as strings, stay null.
        foreach (var f in c.GetType().GetFields().Where(f => !f.IsStatic && f.GetValue(c) == null))
        {
            if (f.FieldType == typeof(GameObject))
                f.SetValue(c, Child(f.Name, c.gameObject));
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
            {
                Component part = Child(f.Name, c.gameObject).AddComponent(f.FieldType);
                f.SetValue(c, part);
                if (part is MonoBehaviour) Fill(part);
            }
            else if (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Material))
            {
                // Clips and materials are bare objects, kept out of the scene and named after the
                // field.
                UnityEngine.Object art = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
                art.name = f.Name;
                f.SetValue(c, art);
            }
        }
    }
}

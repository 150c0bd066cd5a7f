// The host's scene builders for the splash, menu, selection and loading scenes (build indexes 0 to 5):
// the objects the scripts look up, their inspector fields and their button listeners, in plain form.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Plain building blocks: objects, UI elements and blank placeholder assets.</summary>
public static class Make
{
    /// <summary>
    /// Makes an object with only a Transform; Place then parents it and sets whether it is active.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        return Place(new GameObject(name), parent, active);
    }
    /// <summary>
    /// Creates the object with a RectTransform from the start, so the UI components added to it
    /// later sit on a rect-based object.
    /// </summary>
    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        return Place(new GameObject(name, typeof(RectTransform)), parent, active);
    }
    static GameObject Place(GameObject go, Transform parent, bool active)
    {
        // Passing false for worldPositionStays keeps the new object's local position, rotation and
        // scale at their defaults under the parent. A null parent leaves the object at the scene
        // root.
        go.transform.SetParent(parent, false);
        // Activity is set before any component is added. On an inactive object, the Awake of later
        // components waits until something calls SetActive(true).
        go.SetActive(active);
        return go;
    }
    /// <summary>
    /// The Image gives the button a graphic. A null onClick adds no listener; that case is for
    /// buttons that get a UHIAPSimplifier, RestoreSimplifier or OpenIAPStorePanel component
    /// afterwards.
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var go = Ui(name, parent, active);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }
    public static Image Image(string name, Transform parent, bool active = true) { return Ui(name, parent, active).AddComponent<Image>(); }
    /// <summary>
    /// Sliders are always built active. A null changed leaves the slider without a listener, as
    /// with the stat sliders in VehicleSelection.
    /// </summary>
    public static Slider Slider(string name, Transform parent, UnityAction<float> changed)
    {
        var slider = Ui(name, parent).AddComponent<Slider>();
        if (changed != null) slider.onValueChanged.AddListener(changed);
        return slider;
    }
    /// <summary>
    /// The press and release listeners go on the PointerControl's separate down and up events, not
    /// on a click.
    /// </summary>
    public static PointerControl Pointer(string name, Transform parent, UnityAction down, UnityAction up)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var control = go.AddComponent<PointerControl>();
        control.down.AddListener(down);
        control.up.AddListener(up);
        return control;
    }
    /// <summary>
    /// All count sources go on the same object and come back in creation order. Every scene builder
    /// here asks for two.
    /// </summary>
    public static AudioSource[] Sources(GameObject go, int count)
    {
        return Enumerable.Range(0, count).Select(i => go.AddComponent<AudioSource>()).ToArray();
    }
    /// <summary>
    /// Names are numbered from 0: "game icon " with a count of 5 gives "game icon 0" to "game icon
    /// 4". The new() constraint lets each T be constructed directly.
    /// </summary>
    public static T[] Assets<T>(string name, int count) where T : Object, new()
    {
        return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
    }
    /// <summary>Cross-promotion: five games, three icon buttons that open their links.</summary>
    public static RandomIconsHandling Icons(GameObject holder, Transform panel)
    {
        var icons = holder.AddComponent<RandomIconsHandling>();
        icons.maximum_icons = 5;
        icons.icons = Assets<Sprite>("game icon ", 5);
        // Five links are built to go with the five icons, index for index.
        icons.links = Enumerable.Range(0, 5).Select(i => "https://example.com/game" + i).ToArray();
        // There are only three button slots for five icons. Each Select item has its own n, so the
        // buttons pass Game1, Game2 and Game3 to GameLinks.
        icons.icon_positions = new[] { "Game1", "Game2", "Game3" }.Select(n =>
        {
            var b = Button(n, panel, () => icons.GameLinks(n));
            // Each slot gets an Animation component, and its Image is what goes into
            // icon_positions.
            b.gameObject.AddComponent<Animation>();
            return b.GetComponent<Image>();
        }).ToArray();
        return icons;
    }
    public static Sprite Sprite(string name) { return new Sprite { name = name }; }
}

public static class Scenes
{
    /// <summary>
    /// Splash hands these two links to the ad object as its more-apps and rate-us addresses.
    /// </summary>
    public const string MoreAppsURL = "https://example.com/more-apps", RateURL = "https://example.com/rate";

    public static void Splash()
    {
        // AddComponent on an active object runs Awake at once, which sets ConsoliAds.Instance and
        // keeps the object across scene loads. Later builders read Instance, so Splash must run
        // first.
        var ads = Make.Obj("ConsoliAds").AddComponent<ConsoliAds>();
        ads.moreFunURL = MoreAppsURL;
        ads.rateUsURL = RateURL;
        var music = Make.Obj("MusicManager");
        var manager = music.AddComponent<MusicManager>();
        // Seven looping sources are built, each on its own child of MusicManager, and all start at
        // volume 0.
        manager.m_audioSources = Enumerable.Range(0, 7).Select(i =>
        {
            var source = Make.Obj("Music" + i, music.transform).AddComponent<AudioSource>();
            source.volume = 0;
            source.loop = true;
            return source;
        }).ToArray();
        var splash = Make.Ui("Splash");
        // The Loading text is built inactive, so it stays hidden until something activates it.
        Make.Text("Loading", splash.transform, "Loading...", false);
        splash.AddComponent<SplashScreen>();
        splash.AddComponent<SplashAnimation>();
        // PluginsInitialization.Start calls ConsoliAds.Instance.initialize, so it depends on the
        // ConsoliAds object built above.
        Make.Obj("Plugins").AddComponent<PluginsInitialization>();
    }

    /// <summary>The store overlay, kept across scenes; built once, as the duplicate would destroy itself.</summary>
    static Sdkbox.IAP StoreOverlay()
    {
        // A set instance means an overlay already exists, and its IAP is reused. Each scene
        // builder then adds its own onSuccess listener to that one component, and listeners from
        // earlier scenes stay on it.
        if (MyInappStoreController.instance) return MyInappStoreController.instance.GetComponent<Sdkbox.IAP>();
        var overlay = Make.Ui("InAppStore");
        // The store panel starts inactive.
        var panel = Make.Ui("StorePanel", overlay.transform, false);
        var store = overlay.AddComponent<MyInappStoreController>();
        var handler = overlay.AddComponent<IAPHandler>();
        overlay.AddComponent<InAppHandling>();
        var iap = overlay.AddComponent<Sdkbox.IAP>();
        // The handler's Success is the first runtime listener and is added only once. The
        // listeners that scene builders add later run after it on each success.
        iap.callbacks.onSuccess.AddListener(handler.Success);
        // There is one buy button per product name, with no click listener of its own. The name
        // reaches UHIAPSimplifier through inAppItemName.
        foreach (string product in new[] { "RemoveAds", "UnlockAll", "UnlockVehicles", "UnlockModes", "UnlockLevels", "UnlockControlsMap", "InGameCash100K", "RemoveTimer" })
            Make.Button("Buy " + product, panel.transform, null).gameObject.AddComponent<UHIAPSimplifier>().inAppItemName = product;
        Make.Button("Store Restore", panel.transform, null).gameObject.AddComponent<RestoreSimplifier>();
        Make.Button("Store EarnCash", panel.transform, store.EarnCash);
        Make.Button("Close Store", panel.transform, store.CloseScreen);
        // This reads ConsoliAds.Instance, so without the Splash objects it throws a
        // NullReferenceException.
        ConsoliAds.Instance.purchase_handler = iap;
        return iap;
    }

    public static void MainMenu()
    {
        var root = Make.Ui("MainMenu");
        var menu = root.AddComponent<MainMenu>();
        // A single delegate sends a string command from every menu button to ControlsHandling.
        UnityAction<string> handle = menu.ControlsHandling;
        menu.audio_source = Make.Sources(root, 2);
        menu.button_clip = new AudioClip { name = "button" };
        menu.data_storage = EngineLoop.MakeAsset(Make.Obj("DataStorage"));
        menu.data_storage.AddComponent<DataStorage>();

        var main = Make.Ui("MainPanel", root.transform);
        // Since C# 5 the foreach variable is fresh for each pass, so each lambda keeps its own
        // name, such as "Play" or "Rate".
        foreach (string name in new[] { "Play", "Setting", "Exit", "MoreApp", "Rate", "DailyReward", "EarnCash" })
            Make.Button(name, main.transform, () => handle(name));
        Make.Button("Store", main.transform, null).gameObject.AddComponent<OpenIAPStorePanel>();
        menu.remove_ad_btn = Make.Button("RemoveAds", main.transform, null).gameObject;
        menu.remove_ad_btn.AddComponent<UHIAPSimplifier>().inAppItemName = "RemoveAds";
        menu.unlock_all = Make.Button("UnlockAll", main.transform, null).gameObject;
        menu.unlock_all.AddComponent<UHIAPSimplifier>().inAppItemName = "UnlockAll";
        var restore = Make.Button("Restore", main.transform, () => handle("Restore"));
        restore.gameObject.AddComponent<RestoreSimplifier>();

        var settings = Make.Ui("SettingsPanel", root.transform, false);
        menu.setting_btn_pressed = Make.Sprite("pressed");
        menu.setting_btn_unpressed = Make.Sprite("unpressed");
        // Three setting buttons are named "0", "1" and "2". Only "0" starts active, because the
        // active argument is n == "0".
        menu.setting_btns = new[] { "0", "1", "2" }.Select(n => Make.Button(n, settings.transform, () => handle(n), n == "0").gameObject).ToArray();
        menu.unlockTiltButton = Make.Button("UnlockTilt", settings.transform, menu.WatchTiltRV).gameObject;
        menu.unlockSteeringButton = Make.Button("UnlockWheel", settings.transform, menu.WatchSteeringRV).gameObject;
        // Buttons "3" and "4" send their names but are not stored on the menu.
        Make.Button("3", settings.transform, () => handle("3"));
        Make.Button("4", settings.transform, () => handle("4"));
        // Of the two arrows, the pedals arrow starts shown and the gears arrow hidden.
        menu.driving_selection_arrow = new[] { Make.Image("PedalsArrow", settings.transform).gameObject, Make.Image("GearsArrow", settings.transform, false).gameObject };
        Make.Button("Music", settings.transform, () => handle("Music"));
        Make.Button("Sound", settings.transform, () => handle("Sound"));
        // The slider value v is ignored; each change calls MusicVolume with no arguments. Both
        // slider panels start inactive.
        menu.music_slider = Make.Slider("MusicSlider", Make.Ui("MusicSliderPanel", settings.transform, false).transform, v => menu.MusicVolume());
        menu.sound_slider = Make.Slider("SoundSlider", Make.Ui("SoundSliderPanel", settings.transform, false).transform, v => menu.SoundVolume());
        menu.music_sound = new[] { Make.Image("MusicIcon", settings.transform), Make.Image("SoundIcon", settings.transform) };
        // The sprites are ordered music off, music on, sound off, sound on.
        menu.music_sound_sprites = new[] { "music off", "music on", "sound off", "sound on" }.Select(Make.Sprite).ToArray();
        Make.Button("Cancel", settings.transform, () => handle("Cancel"));

        var exit = Make.Ui("ExitDialog", root.transform, false);
        // The cross-promotion component sits on the menu root, while its three buttons are placed
        // inside the exit dialog.
        menu.random_icons = Make.Icons(root, exit.transform);
        Make.Button("Quit", exit.transform, () => handle("Quit"));
        Make.Button("Cancel", exit.transform, () => handle("Cancel"));

        var daily = Make.Ui("DailyRewardPanel", root.transform, false);
        Make.Text("DailyRewardText", daily.transform, "Come back every day for a reward");
        Make.Button("Cancel", daily.transform, () => handle("Cancel"));
        // Index 0 is settings, 1 exit, 2 main and 3 daily, which is not the build order. Only main
        // starts active.
        menu.dialogues = new[] { settings, exit, main, daily };

        // isBanner is true here and false in the Loading scene.
        Make.Obj("Banner").AddComponent<Banner>().isBanner = true;
        var iap = StoreOverlay();
        // The listener outlives the menu on the kept overlay, so it tests menu first. A destroyed
        // MainMenu compares as false under Unity's overloaded equality, and the call is skipped.
        iap.callbacks.onSuccess.AddListener(p => { if (menu) menu.InAppPurchased(p); });
    }

    public static void ModeSelection()
    {
        var root = Make.Ui("ModeSelection");
        var mode = root.AddComponent<ModeSelection>();
        mode.audio_source = Make.Sources(root, 2);
        mode.button_clip = new AudioClip { name = "button" };
        Make.Button("Career", root.transform, () => mode.ControlsHandling("Career"));
        var free = Make.Button("Free", root.transform, () => mode.ControlsHandling("Free"));
        mode.lock_dialogue = Make.Ui("FreeLockedDialog", root.transform, false);
        // The lock button is a child of the Free button. Clicking it opens the locked dialog
        // directly, without going through ControlsHandling.
        mode.lock_img = Make.Button("FreeLock", free.transform, () => mode.lock_dialogue.SetActive(true)).gameObject;
        Make.Text("FreeLockedText", mode.lock_dialogue.transform, "Free mode is locked");
        Make.Button("WatchVideo", mode.lock_dialogue.transform, mode.WatchModeSelection);
        Make.Button("Ok", mode.lock_dialogue.transform, () => mode.ControlsHandling("Ok"));
        Make.Button("Back", root.transform, () => mode.ControlsHandling("Back"));
        // LoadingImage is built active, unlike the dialog above it.
        mode.LoadingImage = Make.Text("LoadingImage", root.transform, "Loading...").gameObject;
    }

    public static void VehicleSelection()
    {
        var root = Make.Ui("VehicleSelection");
        var select = root.AddComponent<VehicleSelection>();
        root.AddComponent<ShowAds>();
        select.audio_source = Make.Sources(root, 2);
        select.button_clip = new AudioClip { name = "button" };
        select.camera = Make.Obj("Camera");
        // The six buses stand 10 units apart on x; Bus3, for example, is at (30, 0, 0).
        select.buses = Enumerable.Range(0, 6).Select(i =>
        {
            var bus = Make.Obj("Bus" + i);
            bus.transform.position = new Vector3(i * 10, 0, 0);
            bus.AddComponent<MoveVehicle>();
            return bus;
        }).ToArray();
        // Each view sits 3 units up and 12 back from its bus: View3 is at (30, 3, -12).
        select.views = Enumerable.Range(0, 6).Select(i =>
        {
            var view = Make.Obj("View" + i);
            view.transform.position = new Vector3(i * 10, 3, -12);
            return view;
        }).ToArray();
        // The four stat names give four arrays that match by index. The stat values, seat counts
        // and prices below have six entries each, one per bus.
        string[] stats = { "Acceleration", "Suspension", "Brake", "Power" };
        select.properties = stats.Select(s => Make.Image(s, root.transform)).ToArray();
        select.propertySliders = stats.Select(s => Make.Slider(s + "Max", root.transform, null)).ToArray();
        select.propertyHandleSlideArea = stats.Select(s => Make.Ui(s + "Handle", root.transform)).ToArray();
        select.propertyUpgradeText = stats.Select(s => Make.Text(s + "Upgrades", root.transform)).ToArray();
        select.accelaration = new[] { 0.3f, 0.35f, 0.4f, 0.45f, 0.5f, 0.55f };
        select.suspension = new[] { 0.4f, 0.4f, 0.45f, 0.45f, 0.5f, 0.5f };
        select.brake = new[] { 0.3f, 0.35f, 0.35f, 0.4f, 0.45f, 0.5f };
        select.power = new[] { 0.3f, 0.35f, 0.4f, 0.45f, 0.5f, 0.55f };
        select.passenger_count = new[] { 30, 35, 40, 45, 50, 55 };
        // The first bus has a price of 0.
        select.vehicle_prices = new[] { 0, 5000, 10000, 20000, 35000, 50000 };
        // This array has four entries, unlike the six-entry arrays above it.
        select.upgradeCost = new[] { 1000, 2000, 3000, 4000 };
        select.passenger_text = Make.Text("Seats", root.transform);
        select.price_text = Make.Text("Price", root.transform);
        select.total_cash = Make.Text("Cash", root.transform);
        select.lock_img = Make.Image("Locked", root.transform).gameObject;
        // Buy and Play are children of status, so hiding status hides both.
        select.status = Make.Ui("Status", root.transform);
        Make.Button("Buy", select.status.transform, select.Buy);
        Make.Button("Play", select.status.transform, select.Play);
        select.unlock_vehicles = Make.Button("UnlockVehicles", root.transform, null).gameObject;
        select.unlock_vehicles.AddComponent<UHIAPSimplifier>().inAppItemName = "UnlockVehicles";
        select.upgradeButton = Make.Button("Upgrade", root.transform, select.Upgrade).gameObject;
        Make.Image("UpgradeIcon", select.upgradeButton.transform);
        select.upgradePanel = Make.Ui("UpgradePanel", root.transform, false);
        select.upgradePanelText = Make.Text("UpgradeText", select.upgradePanel.transform);
        Make.Button("UpgradeYes", select.upgradePanel.transform, select.DoUpgrade);
        Make.Button("UpgradeNo", select.upgradePanel.transform, () => select.LockUpgradePanel(true));
        select.notEnoughCashPanel = Make.Ui("NotEnoughCashPanel", root.transform, false);
        select.notEnoughCashPanelText = Make.Text("NotEnoughCashText", select.notEnoughCashPanel.transform);
        Make.Button("WatchForCash", select.notEnoughCashPanel.transform, select.EarnUpgradeCashRV);
        Make.Button("NotEnoughOk", select.notEnoughCashPanel.transform, () => select.LockNotEnoughCashPanel(true));
        Make.Button("Next", root.transform, select.Next);
        Make.Button("Previous", root.transform, select.Previous);
        Make.Button("EarnCash", root.transform, select.EarnCashRV);
        Make.Button("Back", root.transform, select.Back);
        var iap = StoreOverlay();
        // Same guard as in MainMenu: a destroyed VehicleSelection makes the purchase listener do
        // nothing.
        iap.callbacks.onSuccess.AddListener(p => { if (select) select.UnlockVehicles(p); });
    }

    public static void LevelSelection()
    {
        var root = Make.Ui("LevelSelection");
        var panel = Make.Ui("LevelPanel", root.transform);
        var textBase = Make.Ui("LevelTexts", root.transform);
        // level and bonus count separately, and the prefix ++ gives 1-based names.
        int level = 0, bonus = 0;
        var levels = new GameObject[10];
        var bonuses = new GameObject[3];
        // select starts as null and is captured by the button lambdas. They run only on click,
        // after AddComponent below has set it, which lets the component be added after its
        // buttons.
        LevelSelection select = null;
        for (int slot = 0; slot < 13; slot++)
        {
            // Of the thirteen slots, zero-based slots 3, 7 and 11 are bonus levels. Slot 0 becomes
            // Level1, slot 3 Bonus1, slot 4 Level4 and slot 12 Level10.
            bool isBonus = slot == 3 || slot == 7 || slot == 11;
            string name = isBonus ? "Bonus" + (++bonus) : "Level" + (++level);
            var rays = Make.Image("Slot" + (slot + 1), panel.transform).gameObject;
            // number is a fresh local for each pass, so each button passes its own 1-based slot (4
            // for Bonus1). Capturing slot would share the loop variable, which ends at 13.
            int number = slot + 1;
            var button = Make.Button(name, rays.transform, () => select.OpenLevelImage(number));
            var selected = Make.Button("Selected" + number, button.transform, () => select.LevelButtonClick());
            Make.Image("Glow", selected.transform);
            Make.Text("LevelText" + number, textBase.transform, isBonus ? "Bonus level " + bonus : "Level " + level);
            // bonus - 1 and level - 1 are valid indexes because the increments above have already
            // counted this slot. That fills levels[0..9] and bonuses[0..2].
            if (isBonus) bonuses[bonus - 1] = rays; else levels[level - 1] = rays;
        }
        select = root.AddComponent<LevelSelection>();
        select.panel = panel;
        select.textBase = textBase.transform;
        select.levels = levels;
        select.bonus_levels = bonuses;
        // The three status sprites are named "unlocked", "next" and "locked", in that order.
        select.level_status = new[] { "unlocked", "next", "locked" }.Select(Make.Sprite).ToArray();
        select.audio_source = Make.Sources(root, 2);
        select.button_clip = new AudioClip { name = "button" };
        var next = Make.Ui("NextLevelDialog", root.transform, false);
        Make.Text("NextLevelText", next.transform, "Watch a video to unlock this level");
        Make.Button("Watch", next.transform, () => select.ControlsHandling("Watch"));
        Make.Button("Ok", next.transform, () => select.ControlsHandling("Ok"));
        // The info dialog has no children but still takes index 1 in dialogues.
        var unused = Make.Ui("InfoDialog", root.transform, false);
        var locked = Make.Ui("LockedDialog", root.transform, false);
        Make.Text("LockedText", locked.transform, "This level is locked");
        Make.Button("Ok", locked.transform, () => select.ControlsHandling("Ok"));
        // Index 0 is the next-level dialog, 1 the info dialog and 2 the locked dialog. All three
        // start inactive.
        select.dialogues = new[] { next, unused, locked };
        select.select_btn = Make.Button("Select", root.transform, () => select.ControlsHandling("Select"));
        Make.Button("Back", root.transform, () => select.ControlsHandling("Back"));
    }

    public static void Loading()
    {
        // With a null parent, the text sits at the scene root, and LoadingScene goes on the same
        // object.
        Make.Text("Loading", null, "Loading...").gameObject.AddComponent<LoadingScene>();
        Make.Obj("Banner").AddComponent<Banner>().isBanner = false;
    }
}

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// What the engine does for the program: the objects scene "Main" holds, with the Parameters the
/// scene sets, and the frames. The example and the start test share it.
/// </summary>
public static class MainScene
{
    public const string Version = "1.0.0";
    public const string DictionaryBundleUrl = "dictionary/game.dictionary.export.unity3d";

    /// <summary>
    /// The Resources folder at the repository's root, found upwards from the program's folder.
    /// </summary>
    public static string FindResources()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var path = Path.Combine(dir.FullName, "Resources");
            if (File.Exists(Path.Combine(path, "files.json")))
                return path;
        }
        throw new DirectoryNotFoundException("Resources/ not found above " + AppContext.BaseDirectory);
    }

    /// <summary>
    /// Sets the engine's folders, runs the loader scene's CoreLoader for the frames it takes to ask
    /// for "Main", then creates Main's objects. The game server is at 127.0.0.1:port.
    /// </summary>
    public static Game Load(string resources, string persistentData, int port)
    {
        EngineHost.ResourcesPath = resources;
        EngineHost.PersistentDataPath = persistentData;

        new GameObject("CoreLoader").AddComponent<CoreLoader>();
        EngineHost.RunFrame();
        EngineHost.RunFrame();

        // The camera stands under its helper, which moves and tilts it; the camera keeps its distance
        // from the map (its own local z) and takes the map's taps.
        var camera = Child(new GameObject("CameraHelper"), "Main Camera");
        camera.tag = "MainCamera";
        camera.transform.parent.gameObject.AddComponent<CameraHelper>().TargetCamera = camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<InputController_v2>();
        var guiCamera = new GameObject("NGUICamera");
        guiCamera.tag = "NGUICamera";
        guiCamera.AddComponent<Camera>();
        guiCamera.AddComponent<UICamera>();

        // The NGUI root with the panels. PanelManager wakes first: the load screen that Ngui's Ui
        // shows at once subscribes to it; Ngui binds its root context in Awake.
        var ui = new GameObject("UI Root");
        ui.SetActive(false);
        ui.AddComponent<PanelManager>();
        var context = ui.AddComponent<NguiRootContext>();
        ui.AddComponent<Ngui>().View = context;
        ui.AddComponent<TutorialManager>();
        var offers = new GameObject("FishkaScene");
        offers.transform.parent = ui.transform;
        foreach (var name in new[] { "TriggerOffer", "SpecialOffer", "PackageOffer" })
            new GameObject(name).transform.parent = offers.transform;
        var chest = new GameObject("chest");
        chest.transform.parent = offers.transform;
        chest.AddComponent<Animator>();
        // The world view's labels stand on their own panel, which the view shows and hides.
        var locationUI = Child(ui, "LocationUI");
        locationUI.AddComponent<UIPanel>();
        locationUI.AddComponent<LocationUIController>();
        // The text field that the name and bookmark dialogs find in the scene.
        Child(ui, "Input").AddComponent<UIInputEx>();
        // The build queue widget's sliding panel (ProgressWidget.PanelMovable), its MovablePanel inside.
        var progress = Child(ui, "ProgressWidget");
        var progressPanel = Child(progress, "MovablePanel").AddComponent<ProgressPanel>();
        progressPanel.Caption = Child(progressPanel.gameObject, "Caption");
        progressPanel.Items = Child(progressPanel.gameObject, "Items");
        progressPanel.Items.AddComponent<UITable>();
        progressPanel.UpArrow = Child(progressPanel.gameObject, "UpArrow");
        progressPanel.DownArrow = Child(progressPanel.gameObject, "DownArrow");
        // The HUD's chat overview: its row prefab and the swiping list it fills.
        var chat = Child(ui, "ChatMiniPanel").AddComponent<ChatMiniPanel>();
        chat.ChatMiniItem = Resources.Load<GameObject>("GUI/ChatPanel/ChatMiniItem");
        chat.MiniChatListBox = Child(chat.gameObject, "MiniChatListBox").AddComponent<MiniChatListBox>();
        // The toasts' banner, with the NotificationPanel that slides each toast of NotificationsWidget.Items
        // in and collapses it after its time. Its art is a blank placeholder; its ten present slots
        // (gold, food, the resources, ...) stand in its table.
        var banner = Child(ui, "NotificationsWidget");
        var toastPrefab = Resources.Load<GameObject>("GUI/NotificationPanel");
        // Asked of the placeholder, the panel is made, before its binding that looks for it.
        toastPrefab.GetComponent<NotificationPanel>();
        toastPrefab.AddComponent<NotificationPanelItemsBinding>().Path = "NotificationsWidget.Items";
        var toast = UnityEngine.Object.Instantiate(toastPrefab, banner.transform).GetComponent<NotificationPanel>();
        toast.PresentsList = new System.Collections.Generic.List<NotificationPresentItem>();
        for (var i = 0; i < 10; i++)
            toast.PresentsList.Add(toast.PresentsTable.transform.Find("Present" + i).GetComponent<NotificationPresentItem>());
        ui.SetActive(true);
        Ngui.gui.ProgressWidget.PanelMovable = progress;
        Ngui.gui.NotificationsWidget.GameObject = banner;
        // The tutorial's blocker as the scene binds it: its art is a blank placeholder, with the
        // screen-wide collider that takes the taps.
        var blocker = Ngui.gui.InputBlockerPanel;
        var blockerView = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GUI/InputBlockerPanel")).transform;
        blockerView.parent = ui.transform;
        blocker.Spot = blockerView.Find("Spot").gameObject;
        blocker.Arrow = blockerView.Find("Arrow").gameObject;
        blocker.AnimationEffect = blockerView.Find("AnimationEffect").gameObject;
        blocker.ScrollBlocker = blockerView.Find("ScrollBlocker").gameObject;
        blocker.ScrollBlocker.AddComponent<BoxCollider>();
        // The HUD's quest button, which the tutorial spotlights.
        Ngui.gui.LeftPanel.QuestButtonGameObject = Child(ui, "QuestButton");
        Ngui.gui.LeftPanel.QuestButtonGameObject.AddComponent<UIWidget>();
        // The bottom panel's mail and city/world buttons with the rects the tutorial spotlights.
        var bottom = Ngui.gui.BottomPanel;
        bottom.MailsButtonGameObject = Child(ui, "MailsButton");
        bottom.CityWorldBtnGameObject = Child(ui, "CityWorldButton");
        bottom.TutorialRectMailButtonGameObject = Child(bottom.MailsButtonGameObject, "TutorialRect");
        bottom.TutorialRectMapButtonGameObject = Child(bottom.CityWorldBtnGameObject, "TutorialRect");
        foreach (var part in new[] { bottom.MailsButtonGameObject, bottom.CityWorldBtnGameObject, bottom.TutorialRectMailButtonGameObject, bottom.TutorialRectMapButtonGameObject })
            part.AddComponent<UIWidget>();
        // The research trees' prefabs hold a node for each research of their class, which taps the
        // tree's Click with its research.
        var trees = new[] { "Economy", "Forces", "Learning", "Spy", "Hero" };
        for (var i = 0; i < trees.Length; i++)
        {
            var researchClass = (ResearchClass)(i + 1);
            EngineHost.PrefabFills["GUI/Dynamics/Controls/Research/Research" + trees[i]] = prefab =>
            {
                foreach (var research in CoreBase.Game.Dictionary.Research.Values)
                    if (research.Class == researchClass)
                    {
                        var node = prefab.transform.Find("ResearchesPanel/" + research.Type).GetComponent<ResearchNodeContextBinding>();
                        node.ResearchType = research.Type;
                        node.Path = "Click";
                    }
            };
        }

        var views = new GameObject("Views");
        views.SetActive(false);
        var switcher = views.AddComponent<ViewSwitcherImpl>();
        switcher.CityView = View<CityViewImpl>(views, "CityView");
        var world = View<KingdomView_v2>(views, "KingdomView");
        world.MarchesContainer = Child(world.gameObject, "Marches");
        // The map's grid, which shows while a finger drags the map: its renderer has a blank material.
        var grid = Child(world.gameObject, "Grid");
        world.Grid = grid.AddComponent<GridHelper>();
        world.Grid.Target = grid.AddComponent<MeshRenderer>();
        world.Grid.Target.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
        // The map's blocks stand under their own node. The block prefab the scene links is art that
        // isn't shipped: the blank placeholder Resources gives, with the 4 by 8 places a block holds,
        // each with its tile and decoration.
        world.BlockTransform = Child(world.gameObject, "Blocks").transform;
        world.KingdomBlockPrefab = Resources.Load<GameObject>("ViewPrefabs/GlobalMap/KingdomBlock");
        var block = world.KingdomBlockPrefab.GetComponent<KingdomBlock>();
        for (var y = 0; y < KingdomManager.Y_COUNT_LOCATIONS; y++)
            for (var x = 0; x < KingdomManager.X_COUNT_LOCATIONS; x++)
                block.Config.Add(new KingdomBlock.KingdomBlockConfig
                    { Index = new Vector2(x, y), Location = block.ChildsTransform.Find("Place" + x + "_" + y).GetComponent<KingdomLocation>(),
                        Tile = block.ChildsTransform.Find("Tile" + x + "_" + y).GetComponent<KingdomTile>(), Decor = block.ChildsTransform.Find("Decor" + x + "_" + y).GetComponent<KingdomTile>() });
        // The highlight a tapped place shines with is a blank material too.
        var highlight = new Material(Shader.Find("Unlit/Transparent"));
        block.Config.ForEach(c => c.Location.SharedMaterial = highlight);
        switcher.WorldView = world;
        var kingdoms = View<KingdomsView>(views, "KingdomsView");
        // The list's camera zooms between these halves of the view's height, in world units (a block
        // of 20 kingdoms is one): the largest still shows the whole block.
        kingdoms.MinimumZoom = 0.5f;
        kingdoms.MaximumZoom = 1f;
        // The kingdoms list's prefabs and its 13 back sprites, which the scene sets: blanks, the
        // prefabs kept under an inactive holder as prefabs don't wake; the marker with its texture.
        var prefabs = Child(views, "KingdomsPrefabs");
        prefabs.SetActive(false);
        kingdoms.KingdomsBackPrefab = Child(prefabs, "KingdomsBack");
        kingdoms.KingdomsBackPrefab.AddComponent<SpriteRenderer>();
        kingdoms.KingdomsInfoPrefab = Child(prefabs, "KingdomsInfo");
        kingdoms.KingdomsInfoPrefab.AddComponent<KingdomsInfoView>().Texture = Child(kingdoms.KingdomsInfoPrefab, "Texture").AddComponent<MeshRenderer>();
        // Its texture's material is blank too: the marker's tap shines it.
        kingdoms.KingdomsInfoPrefab.GetComponent<KingdomsInfoView>().Texture.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        // The arrow a kingdoms battle draws between the two kingdoms: its ends and its line.
        var arrow = (kingdoms.CompetitionsArrowEffectPrefab = Child(prefabs, "CompetitionsArrowEffect")).AddComponent<KingdomsCompetitionArrowEffect>();
        arrow.begin = Child(arrow.gameObject, "Begin").transform;
        arrow.lineBegin = Child(arrow.begin.gameObject, "LineBegin").transform;
        arrow.end = Child(arrow.gameObject, "End").transform;
        arrow.lineEnd = Child(arrow.end.gameObject, "LineEnd").transform;
        arrow.lineRenderer = Child(arrow.gameObject, "Line").AddComponent<MeshRenderer>();
        for (int i = 0; i < 13; i++)
            kingdoms.BackSprites.Add(Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
        switcher.KingdomsView = kingdoms;
        views.SetActive(true);

        var core = new GameObject("Core");
        core.tag = "Core";
        core.SetActive(false);
        var parameters = core.AddComponent<Parameters>();
        parameters.Ip = "127.0.0.1";
        parameters.Port = port;
        parameters.VersionValue = Version;
        parameters.DictionaryBundleUrl = DictionaryBundleUrl;
        parameters.MainJsonRoot = new Uri(resources + Path.DirectorySeparatorChar).AbsoluteUri;
        core.AddComponent<Core>();
        // The store's billing; Game.InitStage2 starts it (its stand-in answers every purchase unpaid).
        core.AddComponent<InAppBilling>();
        var game = core.AddComponent<Game>();
        core.AddComponent<GuiManagerMobile>();
        core.SetActive(true);
        return game;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static T View<T>(GameObject parent, string name) where T : MapView
    {
        var view = new GameObject(name);
        view.transform.parent = parent.transform;
        return view.AddComponent<T>();
    }

    /// <summary>
    /// Runs frames until the game has started or the time is up; true when it started.
    /// </summary>
    public static bool RunUntilStarted(Game game, TimeSpan timeout)
    {
        var end = DateTime.UtcNow + timeout;
        while (!game.IsStarted && DateTime.UtcNow < end)
        {
            EngineHost.RunFrame();
            System.Threading.Thread.Sleep(2);
        }
        return game.IsStarted;
    }
}

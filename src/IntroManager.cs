/*
 * Plays the opening cinematic in stages that are driven by asset-loading callbacks and timed
 * waits. PrepareIntro resets state and requests eight sound bundles. When the last one arrives,
 * LoadIntro loads the scene bundle. Its callback instantiates the scene, takes over the game
 * camera and fills the Buildings, 3D_Objects and Dracar markers with models. Each loader raises a
 * shared static counter, and StartIntro runs once IsAllLoaded finds every loaded count equal to
 * its total. StartIntro hands the timeline to an added IntroController, whose callback is
 * FinishIntro. SkipIntro and the game-stopped handler tear down the same objects early, and each
 * exit path restores the camera, HUD and music.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using NetworkManager;

public static class IntroManager 
{
	static IntroController introController;
    const string prefabPath = "intro/Intro";

    /// <summary>
    /// Must equal the number of LoadSound calls in PrepareIntro, because LoadSound starts LoadIntro
    /// only when the arrival count reaches exactly this value.
    /// </summary>
    const int totalSoundsCount = 8;

    /// <summary>
    /// Invoked with no null check by SkipIntro and FinishIntro, so it must be assigned before the
    /// intro can end.
    /// </summary>
    public static System.Action Callback;
    /// <summary>
    /// Stage of the intro. SkipIntro and GameStoppedHandler read it to decide whether a teardown is
    /// still needed. The normal FinishIntro path leaves it at Finishing, which also blocks
    /// SkipIntro.
    /// </summary>
    private enum IntroState
    {
        Preparing = 0,
        Starting = 1,
        Playing = 2,
        Finishing = 3,
        Finished = 4,
    }

    /// <summary>
    /// The game's target camera while it is parented under the intro scene. It is null until
    /// LoadIntroCallback succeeds.
    /// </summary>
    static Camera camera;

    /// <summary>
    /// Loaded/total pairs compared by IsAllLoaded. A total is set when its container in the scene
    /// is processed, and the loaded counts rise as each item finishes.
    /// </summary>
    static int LoadedBuildingsCount;
    static int TotalBuildingsCount;

    static int Total3ObjectsCount;
    static int Loaded3DObjectCount;

    /// <summary>
    /// The total counts top-level scene children named Dracar_… that do not end in _anim.
    /// CreateDracar raises the loaded count for every non-enemy Dracar it handles.
    /// </summary>
    static int LoadedDracarsCount;
    static int TotalDracarsCount;

    static IntroState _introState;
    /// <summary>
    /// Raised by GameStoppedHandler and cleared only by PrepareIntro. Pending load callbacks check
    /// it and drop their results.
    /// </summary>
    static bool _errorOccured;

    #region SoundsPath

    /// <summary>
    /// Resources paths used by CreateMarch: the hero path for markers whose name contains "Hero_",
    /// the march path for markers named exactly "AttackMarchPrefab".
    /// </summary>
    const string heroPath = "ViewPrefabs/GlobalMap/MarchUnitsPrefabs/HeroMarchPrefab";
    const string marchPath = "ViewPrefabs/GlobalMap/MarchUnitsPrefabs/AttackMarchPrefab";

    #endregion;

    #region Sounds

    /// <summary>
    /// Root of the instantiated scene. Waits still pending treat null as "intro gone", and a
    /// destroyed object also compares equal to null through Unity's equality overload.
    /// </summary>
    static GameObject IntroObject = null;

    static GameObject fireSmall = null;
    static GameObject fireBig = null;
    static GameObject smokeSmall = null;
    static GameObject smokeBig = null;

    /// <summary>
    /// Assigned in LoadIntro from _soundsDict by clip name.
    /// </summary>
    public static AudioClip introAmbience1 = null;
    public static AudioClip introAmbience2 = null;
    public static AudioClip introDialogOpen = null;
    public static AudioClip introDialogClose = null;
    public static AudioClip introSFX2 = null;

    static AudioClip _introMusic = null;
    static AudioClip _introSFX1 = null;
    static AudioClip _introOutScene = null;

    /// <summary>
    /// All three sources are added to one child object of the camera, so every intro sound follows
    /// the camera. Only musicSource loops.
    /// </summary>
    public static AudioSource soundSource = null;
    public static AudioSource musicSource = null;
    public static AudioSource sfxSource = null;

    static GameObject _sourcesParent = null;
    static GameObject _introTextGO = null;

    /// <summary>
    /// The music setting captured in StartIntro before it mutes game music. Every exit path writes
    /// it back to SoundManager.
    /// </summary>
    static bool _wasMusicEnabled;

    #endregion

    static int _loadedSoundsCount = 0;
    /// <summary>
    /// Keyed by AudioClip.name, which LoadIntro expects to match the bundle file names. The
    /// dictionary is never cleared, so a later run keeps the clips it already stored.
    /// </summary>
    static Dictionary<string, AudioClip> _soundsDict = new Dictionary<string, AudioClip>();
    #region Loading sounds

    /// <summary>
    /// Filled by Create3DObjects and cleared by PrepareIntro.
    /// </summary>
    static List<Transform> DracarMarkers = new List<Transform>();
    static List<Transform> MarchMarkers = new List<Transform>();
    static GameObject dracarPrefab = null;

    #endregion

    /// <summary>
    /// Entry point. Unsubscribing before subscribing stops repeated calls from attaching the stop
    /// handler twice. It clears the per-run state and requests the eight clips; loading continues
    /// in LoadSound's callbacks.
    /// </summary>
    public static void PrepareIntro()
    {
        _errorOccured = false;
        CoreBase.Game.GameStopped -= GameStoppedHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;
        _introState = IntroState.Preparing;
        _loadedSoundsCount = 0;
        camera = null;
        IntroObject = null;
        _sourcesParent = null;
        DracarMarkers.Clear();
        MarchMarkers.Clear();
        LoadSound("resources/sounds/musics/intro_dialog_ambience_1.unity3d");
        LoadSound("resources/sounds/musics/intro_dialog_ambience_2.unity3d");
        LoadSound("resources/sounds/intro_dialog_open.unity3d");
        LoadSound("resources/sounds/intro_dialog_close.unity3d");
        LoadSound("resources/sounds/intro_out.unity3d");
        LoadSound("resources/sounds/musics/intro_sfx_1.unity3d");
        LoadSound("resources/sounds/musics/intro_sfx_2.unity3d");
        LoadSound("resources/sounds/musics/intro_theme.unity3d");
    }

    /// <summary>
    /// Abort path for a stopped game. The error flag makes in-flight loads give up. GUI and music
    /// are restored only if the intro had reached Starting or Playing. If a scene exists, the
    /// camera is handed back before the scene is destroyed, since destroying a parent also destroys
    /// its children.
    /// </summary>
    static void GameStoppedHandler()
    {
        _errorOccured = true;
        if (_introState == IntroState.Playing || _introState == IntroState.Starting)
        {
            _introState = IntroState.Finished;
            TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);

            Ngui.gui.Common.IntroTextVisible = false;
            Ngui.gui.Common.ChangeScreenState = 0;
            SoundManager.IsMusicOn = _wasMusicEnabled;
            ShowGui(true);
        }
        
        if (IntroObject != null)
        {
            if (camera != null)
            {
                camera.transform.parent = CameraHelper.Instance.transform;
                camera.transform.localPosition = Vector3.zero;
            }
            GameObject.Destroy(_sourcesParent);
            GameObject.Destroy(IntroObject);
            IntroObject = null;
            _sourcesParent = null;
        }
    }

    /// <summary>
    /// Ends the intro at once instead of using FinishIntro's timed fade. Nothing happens if there
    /// is no scene or the finish sequence is already running. The intro music's playback position
    /// is copied into SoundManager before the city_map theme is started. IntroObject is destroyed
    /// but not set to null; pending waits still see it as null once it is destroyed.
    /// </summary>
    public static void SkipIntro()
    {
        if (IntroObject == null || _introState == IntroState.Finishing || _introState == IntroState.Finished)
            return;

        _introState = IntroState.Finished;
        TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);

        Ngui.gui.Common.IntroTextVisible = false;
        Ngui.gui.Common.ChangeScreenState = 0;
        SoundManager.IsMusicOn = _wasMusicEnabled;
        SoundManager.CurrentMusicTime = musicSource.time;
        SoundManager.Instance.PlayMusicByNameWithFadeOut("city_map");
        ShowGui(true);

        if (camera != null)
        {
            camera.transform.parent = CameraHelper.Instance.transform;
            camera.transform.localPosition = Vector3.zero;
        }
        GameObject.Destroy(_sourcesParent);
        GameObject.Destroy(IntroObject);
        Callback();
    }

    /// <summary>
    /// Reports game step 5 to the server in both branches. With no scene, for example after a
    /// failed scene load, the intro ends immediately. Otherwise a timed sequence runs: after 2 s
    /// the game music returns with city_map, and after 3 s the camera is handed back, Callback runs
    /// and the scene is removed. After 2 s more the transition screen is cleared.
    /// </summary>
    public static void FinishIntro()
    {
        CoreBase.Server.Game.SendGameStep(5);

        _introState = IntroState.Finishing;
        if (IntroObject == null)
        {
            _introState = IntroState.Finished;
            Ngui.gui.Common.IntroTextVisible = false;
            Callback();
            ShowGui(true);
            return;
        }

        Ngui.gui.Common.ChangeScreenState = 1;
        Ngui.gui.Common.IntroTextVisible = false;
        sfxSource.clip = _introOutScene;
        sfxSource.Play();
        // Fades the intro music down toward 0.1 volume, one step per frame, while the out-scene
        // sound plays.
        DecreaseMusic(0.1f);
        Helper.Wait(2, () => 
        {
			SoundManager.IsMusicOn = _wasMusicEnabled;
			SoundManager.CurrentMusicTime = musicSource.time;
			SoundManager.Instance.PlayMusicByNameWithFadeOut("city_map");
        });

        Ngui.gui.Common.IntroStartText1 = string.Empty;
        Ngui.gui.Common.IntroStartText2 = string.Empty;
        Ngui.gui.Common.IntroStartText3 = string.Empty;
        Ngui.gui.Common.IntroEndText = Language.OpeningCinematic.N3_SomeTimeLater;
        Ngui.gui.Common.IntroTextVisible = true;
        Helper.Wait(3, () =>
        {
            // Covers a scene that SkipIntro or the stop handler destroyed during the 3-second
            // wait.
            if (IntroObject == null)
                return;

            // The camera must leave the scene hierarchy first, or it would be destroyed together
            // with the scene.
            if (camera != null)
            {
                camera.transform.parent = CameraHelper.Instance.transform;
                camera.transform.localPosition = Vector3.zero;
            }

            Callback();
            SoundManager.CurrentMusicTime = musicSource.time;

            // IntroController was added to IntroObject in LoadIntroCallback, so destroying its
            // gameObject removes the whole scene.
            if (introController != null)
            {
                GameObject.Destroy(introController.gameObject);
            }

            ShowGui(true);
            Ngui.gui.Common.ChangeScreenState = 2;            
            GameObject.Destroy(_sourcesParent);
            Helper.Wait(2, () =>
            {
                Ngui.gui.Common.ChangeScreenState = 0;
                Ngui.gui.Common.IntroTextVisible = false;
            });
        });
    }

    /// <summary>
    /// Shows or hides the main game HUD. StartIntro hides it while the cinematic plays, and each
    /// exit path shows it again. The city parallax is switched along with it.
    /// </summary>
    public static void ShowGui(bool visible)
    {
        // Bottom panel
        {
            Ngui.gui.BottomPanel.Visible = visible;
            Ngui.gui.Common.ScreenButtonVisible = visible;
            Ngui.gui.Common.LoginBonusVisible = visible;
            Ngui.gui.Common.NewsButtonVisible = visible;
            Ngui.gui.BankPanelHelper.ButtonVisible = visible;
            Ngui.gui.Common.Visible = visible;
        }

        Ngui.gui.UpPanel.Visible = visible;
        Ngui.gui.UpPanel.FullStateVisible = visible;
        Ngui.gui.ProgressWidget.Visible = visible;
        Ngui.gui.NotificationsWidget.Visible = visible;
        Ngui.gui.Common.FishkaVisible = visible;
        Ngui.gui.Common.UpdateLeftButtons();
        ActivateParralax(visible);
    }

    /// <summary>
    /// Queues one clip bundle. Every arrival counts toward totalSoundsCount, even one whose name is
    /// already stored, and the eighth arrival starts LoadIntro. Arrivals after the error flag is
    /// raised are dropped without being counted.
    /// </summary>
    static void LoadSound(string path)
    {
        Bundles.Sounds.Load(new LoadWaiter<AudioClip> { Preload = false, sender = CoreBase.Instance.gameObject, Callback = (audio) =>
        {
            if (_errorOccured)
                return;

            if (!_soundsDict.ContainsKey(audio.name))
                _soundsDict.Add(audio.name, audio);
            _loadedSoundsCount++;

            if (_loadedSoundsCount == totalSoundsCount)
                LoadIntro();
        } }, path);
    }

    /// <summary>
    /// Each lookup throws KeyNotFoundException if a loaded clip's name differs from the expected
    /// key. Any previous scene is destroyed before the scene bundle is requested.
    /// </summary>
    static void LoadIntro()
    {
        introAmbience1 = _soundsDict["intro_dialog_ambience_1"];
        introAmbience2 = _soundsDict["intro_dialog_ambience_2"];
        introDialogClose = _soundsDict["intro_dialog_close"];
        introDialogOpen = _soundsDict["intro_dialog_open"];
        _introMusic = _soundsDict["intro_theme"];
        _introOutScene = _soundsDict["intro_out"];
        _introSFX1 = _soundsDict["intro_sfx_1"];
        introSFX2 = _soundsDict["intro_sfx_2"];

        if (IntroObject != null)
            GameObject.Destroy(IntroObject);
        IntroObject = null;
        Bundles.Prefabs.Load(new LoadWaiter<GameObject> { Preload = false, sender = CoreBase.Instance.gameObject, Callback = LoadIntroCallback }, "resources/buildings/intro/model_1_dc.unity3d");
    }

    /// <summary>
    /// Builds the scene. A missing bundle, or one without an "Intro" child, goes straight to
    /// FinishIntro, which then ends the intro without playing it.
    /// </summary>
    static void LoadIntroCallback(GameObject go)
    {
		if (_errorOccured)
			return;

		if (go == null || go.transform.FindChild ("Intro") == null) 
		{
			IntroObject = null;
			FinishIntro ();
			return;			
		}

        IntroObject = GameObject.Instantiate(go.transform.FindChild("Intro").gameObject, Vector3.zero, Quaternion.identity) as GameObject;

        // Stops the animation so the scene does not animate on its own right after it is
        // instantiated.
        Animation anim = IntroObject.GetComponent<Animation>();
        anim.playAutomatically = false;
        anim.Stop();
        introController = IntroObject.AddComponent<IntroController>();
        // Parenting the camera to the scene makes it move with the scene's transforms.
        camera = CameraHelper.Instance.TargetCamera;
        camera.transform.parent = IntroObject.transform;
        camera.transform.rotation = IntroObject.transform.rotation;

        _sourcesParent = new GameObject("audioSources");
        _sourcesParent.transform.parent = camera.transform;
        _sourcesParent.transform.localPosition = Vector3.zero;

        soundSource = _sourcesParent.AddComponent<AudioSource>();
        sfxSource = _sourcesParent.AddComponent<AudioSource>();
        musicSource = _sourcesParent.AddComponent<AudioSource>();
        musicSource.loop = true;

        LoadedDracarsCount = 0;
        Transform parent = null;
        Transform child = null;
        List<Transform> dracars = new List<Transform>();
        TotalDracarsCount = 0;
        // Scans top-level children once. The Dracar roots are only collected here and created
        // after the loop, so the totals from Buildings and 3D_Objects in this scan are already set
        // when CreateDracar checks IsAllLoaded.
        for (int i = 0; i < IntroObject.transform.childCount; i++)
        {
            parent = IntroObject.transform.GetChild(i);
            if (parent.name.Equals("Buildings"))
            {
                CreateBuildings(parent);
            }
            if (parent.name.Equals("3D_Objects"))
            {
                Create3DObjects(parent);
            }
            if (parent.name.StartsWith("Dracar_") && !parent.name.EndsWith("_anim"))
            {
                TotalDracarsCount++;
                dracars.Add(parent);
            }
        }

        foreach (Transform dracar in dracars)
        {
            CreateDracar(dracar);
        }


    }

    /// <summary>
    /// Sorts the children of 3D_Objects. Dracar and march markers are set aside and handled in the
    /// loops at the end, after the asynchronous bundle requests have been queued.
    /// </summary>
    static void Create3DObjects(Transform root)
    {
        Total3ObjectsCount = root.childCount;
        Loaded3DObjectCount = 0;
        for(int i = 0; i < root.childCount; i++)
        {
            Transform buildingMarkerParent = root.GetChild(i);

            if(buildingMarkerParent.name.Contains("Dracar"))
            {
                DracarMarkers.Add(buildingMarkerParent);
                continue;
            }

            Transform buildingMarker = null;
            if(buildingMarkerParent.name.Equals("AttackMarchPrefab") || buildingMarkerParent.name.Contains("Hero_"))
            {
                MarchMarkers.Add(buildingMarkerParent);
            }
            else if(buildingMarkerParent.name.Contains("Сorpse_"))
            {
                // This branch keeps the marker's existing models. It only applies shadows and
                // counts the object at once, with no load.
                Animation[] anims = buildingMarkerParent.GetComponentsInChildren<Animation>(true);
                foreach (Animation anim in anims)
                {
                    Transform shadow = anim.transform.FindChild("Shadow");

                    if (shadow == null || shadow.GetComponent<Renderer>() == null)
                        continue;

                    shadow.GetComponent<Renderer>().enabled = false;
                    Vector4 col = shadow.GetComponent<Renderer>().sharedMaterial.GetVector("_DiffuseTint");
                    col = new Vector4(col.x, col.y, col.z, 0.8f);
                    SkinnedMeshRenderer[] renderers = anim.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

                    foreach (SkinnedMeshRenderer render in renderers)
                    {
                        AttachShadow(render, shadow, col, true);
                    }
                }
                Loaded3DObjectCount++;
            }
            else
            {
                // The marker name holds a bundle path and a hierarchy path separated by '$'. For
                // example, "pack.unity3d$Root$Door" gives path "pack.unity3d" and hierarchyPath
                // "Root/Door". The name must contain a '$', otherwise Remove(-1) throws.
                buildingMarker = buildingMarkerParent.GetChild(0);
                int index = buildingMarker.name.IndexOf('$');
                string path = buildingMarker.name.Remove(index);
                string hierarchyPath = buildingMarker.name.Substring(index + 1).Replace('$', '/');

                Bundles.Prefabs.Load(new LoadWaiter<GameObject> { Preload = false, sender = IntroObject, Callback = (go) =>
                {
                    // Counted before the model is placed, so the IsAllLoaded check at the end of
                    // this callback includes this object.
                    Loaded3DObjectCount++;

                    GameObject loadedBuilding = go.transform.FindChild(hierarchyPath).gameObject;

                    // load building
                    GameObject BuildingInstance = GameObject.Instantiate(loadedBuilding, buildingMarker.position, buildingMarker.rotation) as GameObject;
                    // The model is put under the marker's parent, so the marker object can then be
                    // destroyed.
                    BuildingInstance.transform.parent = buildingMarkerParent;
                    GameObject.Destroy(buildingMarker.gameObject);
                    

                    Animation[] anims = BuildingInstance.transform.GetComponentsInChildren<Animation>(true);
                    foreach (Animation anim in anims)
                    {
                        Transform shadow = anim.transform.FindChild("Shadow");

                        if (shadow == null || shadow.GetComponent<Renderer>() == null)
                            continue;

                        shadow.GetComponent<Renderer>().enabled = false;
                        Vector4 col = shadow.GetComponent<Renderer>().sharedMaterial.GetVector("_DiffuseTint");
                        col = new Vector4(col.x, col.y, col.z, 0.8f);
                        SkinnedMeshRenderer[] renderers = anim.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

                        foreach (SkinnedMeshRenderer render in renderers)
                        {
                            AttachShadow(render, shadow, col, true);
                        }

                        AnimationHelper animHelper = anim.gameObject.AddComponent<AnimationHelper>();
                        animHelper.Init(anim, anim.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true), 30, true);
                    }

                    // Every asynchronous completion checks the shared counters; whichever load
                    // finishes last triggers StartIntro.
                    if (IsAllLoaded())
                        StartIntro();
                }
                }, path);
            }
        }

        foreach(Transform dracar in DracarMarkers)
        {
            CreateDracar(dracar);
        }

        foreach(Transform march in MarchMarkers)
        {
            CreateMarch(march);
        }
    }

    /// <summary>
    /// Turns a march marker into a real march model. The marker's name must pass one of the two
    /// tests; a "Hero_" match wins if both do.
    /// </summary>
    static void CreateMarch(Transform buildingMarkerParent)
    {
        string SoundPath = string.Empty;
        bool isHero = false;

        if (buildingMarkerParent.name.Equals("AttackMarchPrefab"))
        {
            SoundPath = marchPath;
        }
        if (buildingMarkerParent.name.Contains("Hero_"))
        {
            isHero = true;
            SoundPath = heroPath;
        }

        GameObject prefab = Resources.Load<GameObject>(SoundPath);
        GameObject instObj = GameObject.Instantiate(prefab, buildingMarkerParent.position, buildingMarkerParent.rotation) as GameObject;

        // For heroes, only the prefab instance's first child is kept. It takes the place of the
        // marker's Hero_anim/Hero child, with the same name and local transform, under the same
        // parent.
        if (isHero)
        {
            // collecting data for putting 3d object
            Transform hero_parent = buildingMarkerParent.FindChild("Hero_anim/Hero");
            GameObject into_parent = instObj.transform.GetChild(0).gameObject; 

            into_parent.transform.parent = hero_parent.parent;
            into_parent.transform.name = hero_parent.name;
            into_parent.transform.localPosition = hero_parent.localPosition;
            into_parent.transform.localRotation = hero_parent.localRotation;
            into_parent.transform.localScale = hero_parent.localScale;

            // adding animation

            Animation anim = into_parent.GetComponent<Animation>();
            anim.RemoveClip("Walk");
            AnimationHelper animHelper = anim.gameObject.AddComponent<AnimationHelper>();
            animHelper.Init(anim, anim.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true), 30, true);

            // removing wrong marker
            GameObject.DestroyImmediate(hero_parent.gameObject, true);
            // The replaced marker child and the rest of the prefab instance are removed at once,
            // not at the end of the frame.
            GameObject.DestroyImmediate(instObj, true);

            // setting shadow
            Transform shadow = buildingMarkerParent.FindChild("Hero_anim/Shadow");

            // A hero with no usable shadow is still counted here, because this return skips the
            // count at the end of the method.
            if (shadow == null || shadow.GetComponent<Renderer>() == null)
            {
                Loaded3DObjectCount++;
                return;
            }

            shadow.GetComponent<Renderer>().enabled = false;
            Vector4 col = shadow.GetComponent<Renderer>().sharedMaterial.GetVector("_DiffuseTint");
            col = new Vector4(col.x, col.y, col.z, 0.8f);
            SkinnedMeshRenderer[] renderers = anim.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

            foreach (SkinnedMeshRenderer render in renderers)
            {
                AttachShadow(render, shadow, col, true);
            }
        }
        else
        {
            // For attack marches, the whole prefab instance becomes a sibling of the marker and
            // takes its name and scale. Its Marsh_anim01 child copies the local transform of the
            // marker's Marsh_anim01, and then the marker is removed immediately.
            Transform animTrans = buildingMarkerParent.FindChild("Marsh_anim01");
            instObj.transform.parent = buildingMarkerParent.parent;
            instObj.transform.name = buildingMarkerParent.name;
            instObj.transform.localScale = buildingMarkerParent.transform.localScale;
            Transform child = instObj.transform.FindChild("Marsh_anim01");
            child.localScale = animTrans.localScale;
            child.localPosition = animTrans.localPosition;
            child.localRotation = animTrans.localRotation;

            GameObject.DestroyImmediate(buildingMarkerParent.gameObject, true);
        }

        Loaded3DObjectCount++;
    }

    /// <summary>
    /// Requires a "Shadow" child, which is dereferenced without a check. The shadow's own renderer
    /// is hidden, and every MeshRenderer under the root gets the shadowed material, using the
    /// shadow's tint with alpha 0.8. A non-enemy Dracar pairs with its top-level
    /// "&lt;name&gt;_anim" sibling; for example, "Dracar_1" pairs with "Dracar_1_anim". Enemy
    /// Dracars count as 3D objects, and the others count as Dracars.
    /// </summary>
    static void CreateDracar(Transform root)
    {
        bool enemy = false;
        if (root.name.Contains("_Enemy"))
        {
            enemy = true;
        }

        GameObject BuildingInstance = root.gameObject;
        GameObject shadow = BuildingInstance.transform.FindChild("Shadow").gameObject;
        shadow.GetComponent<Renderer>().enabled = false;
        Vector4 col = shadow.GetComponent<Renderer>().sharedMaterial.GetVector("_DiffuseTint");
        col = new Vector4(col.x, col.y, col.z, 0.8f);
        MeshRenderer[] renderers = BuildingInstance.transform.GetComponentsInChildren<MeshRenderer>(true);

        foreach (MeshRenderer render in renderers)
        {
            AttachShadow(render, shadow.transform, col, true);
        }         
        
        if (!enemy)
        {
            // The _anim object must exist under the scene root. Its IntroAnimationHelper is given
            // this Dracar's Animation as its target.
            Transform dracar_anim = IntroObject.transform.FindChild(root.name + "_anim");
            var helper = dracar_anim.gameObject.AddComponent<IntroAnimationHelper>();
            helper.Target = BuildingInstance.GetComponent<Animation>();
        }

        if (enemy)
        {
            Loaded3DObjectCount++;
        }
        else
        {
            LoadedDracarsCount++;
        }

        if (IsAllLoaded())
            StartIntro();
    }

    /// <summary>
    /// Each child's first child is a marker whose name ends in "_id_level". For example, "Hall_7_2"
    /// gives level "2", then id "7", padded to "07", so the path is
    /// "resources/buildings/07/model_2_dc.unity3d". Only a one-character id is padded.
    /// </summary>
    static void CreateBuildings(Transform root)
    {
        TotalBuildingsCount = root.childCount;
        LoadedBuildingsCount = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform buildingMarker = root.GetChild(i).GetChild(0);
            string name = buildingMarker.name;
            int index = name.LastIndexOf('_');
            string buildingLevel = name.Substring(index + 1);
            name = name.Remove(index);
            index = name.LastIndexOf('_');
            string buildingID = name.Substring(index + 1);
            if (buildingID.Length == 1)
                buildingID = "0" + buildingID;
            string path = "resources/buildings/" + buildingID + "/model_" + buildingLevel + "_dc.unity3d";

            Bundles.Prefabs.Load(new LoadWaiter<GameObject> { Preload = false, sender = IntroObject, Callback = (go) =>
            {
                // Results that arrive after a stop are dropped without being counted, so
                // IsAllLoaded cannot become true for this run.
                if (_errorOccured)
                    return;

                LoadedBuildingsCount++;
                GameObject BuildingInstance = GameObject.Instantiate(go, buildingMarker.position, buildingMarker.rotation) as GameObject;
                BuildingInstance.transform.parent = buildingMarker.parent;
                // The bundle object's name, minus "_dc", becomes the instance name.
                BuildingInstance.name = go.name;
                BuildingInstance.name = BuildingInstance.name.Replace("_dc", string.Empty);
                // Each child of the model is aligned to the child with the same path in the
                // marker, and children that have no match are removed.
                for (int j = 0; j < BuildingInstance.transform.childCount; j++)
                {
                    Transform child = BuildingInstance.transform.GetChild(j);
                    ProcessBuildingChilds(child, buildingMarker, string.Empty);
                }
                GameObject.Destroy(buildingMarker.gameObject);

                // for ShieldConnection
                SpriteRenderer shieldRender = BuildingInstance.transform.GetComponentInChildren(typeof(SpriteRenderer)) as SpriteRenderer;
                if (shieldRender != null)
                    shieldRender.sortingOrder = -1;

                Animation[] anims = BuildingInstance.transform.GetComponentsInChildren<Animation>(true);
                foreach (Animation anim in anims)
                {
                    Transform shadow = anim.transform.FindChild("Shadow");

                    if (shadow == null || shadow.GetComponent<Renderer>() == null)
                        continue;

                    shadow.GetComponent<Renderer>().enabled = false;
                    Vector4 col = shadow.GetComponent<Renderer>().sharedMaterial.GetVector("_DiffuseTint");
                    col = new Vector4(col.x, col.y, col.z, 0.8f);
                    SkinnedMeshRenderer[] renderers = anim.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

                    foreach (SkinnedMeshRenderer render in renderers)
                    {
                        AttachShadow(render, shadow, col, true);
                    }                    
                }               
               

                if (IsAllLoaded())
                    StartIntro();
            }
            }, path);
        }
    }

    /// <summary>
    /// Gives each skinned model its own new material, with the "Custom/Diffuse Shadowed" shader and
    /// the old main texture, so each model holds its own shadow parameters. _World2Receiver gets
    /// the shadow renderer's world-to-local matrix as it is at this moment. The Vector4 tint passes
    /// in as a Color through Unity's implicit conversion. Models without a material are logged and
    /// left unchanged.
    /// </summary>
    static void AttachShadow(SkinnedMeshRenderer model, Transform shadow, Color shadowColor, bool isDynamic)
    {
        // material instance check
        Material material = new Material(Shader.Find("Custom/Diffuse Shadowed"));
        material.name = "Diffuse Shadowed";

        if (model.sharedMaterial == null)
        {
            CoreBase.LogWarning("No material on model: " + model.name);
            return;
        }

        material.mainTexture = model.sharedMaterial.mainTexture;

        model.sharedMaterial = material;

        model.sharedMaterial.SetMatrix("_World2Receiver", shadow.GetComponent<Renderer>().worldToLocalMatrix);
        model.sharedMaterial.SetVector("_ShadowColor", shadowColor);

        // The added IntroShadowAttacher is given the hidden shadow renderer.
        IntroShadowAttacher attacher = model.gameObject.AddComponent<IntroShadowAttacher>();
        attacher.Init(shadow.GetComponent<Renderer>());
    }

    /// <summary>
    /// Same steps as the skinned overload, used for the MeshRenderers of Dracar models.
    /// </summary>
    static void AttachShadow(MeshRenderer model, Transform shadow, Color shadowColor, bool isDynamic)
    {
        // material instance check
        Material material = new Material(Shader.Find("Custom/Diffuse Shadowed"));
        material.name = "Diffuse Shadowed";

        if (model.sharedMaterial == null)
        {
            CoreBase.LogWarning("No material on model: " + model.name);
            return;
        }
        
        material.mainTexture = model.sharedMaterial.mainTexture;

        model.sharedMaterial = material;

        model.sharedMaterial.SetMatrix("_World2Receiver", shadow.GetComponent<Renderer>().worldToLocalMatrix);
        model.sharedMaterial.SetVector("_ShadowColor", shadowColor);

        IntroShadowAttacher attacher = model.gameObject.AddComponent<IntroShadowAttacher>();
        attacher.Init(shadow.GetComponent<Renderer>());
    }

    /// <summary>
    /// Recursively matches a model's hierarchy against the marker by path. For example, "Roof" is
    /// looked up first, then its child as "Roof/Chimney". A matched node copies the marker node's
    /// local position, rotation and scale. Destroy takes effect at the end of the frame, so the
    /// caller's loop over childCount still finds every child.
    /// </summary>
    static void ProcessBuildingChilds(Transform root, Transform buildingMarker, string hierarchyPath)
    {
        hierarchyPath += root.name;
        Transform EtalonObjItem = buildingMarker.FindChild(hierarchyPath);
        if (EtalonObjItem == null)
        {
            GameObject.Destroy(root.gameObject);
            return;
        }

        root.transform.localPosition = EtalonObjItem.localPosition;
        root.transform.localRotation = EtalonObjItem.localRotation;
        root.transform.localScale = EtalonObjItem.localScale;
        for (int i = 0; i < root.childCount; i++)
            ProcessBuildingChilds(root.GetChild(i), buildingMarker, hierarchyPath + "/");
    }

    /// <summary>
    /// Reports game step 4, starts the intro theme at SoundManager.CurrentMusicTime, then saves and
    /// mutes the game's music setting. After 1 s the opening texts appear and the load screen is
    /// hidden. After 6 s more the HUD is hidden, the state becomes Playing, the controller is
    /// initialised with FinishIntro as its callback and the first effect plays. 1.5 s later the
    /// transition screen is cleared. Each stage returns early if the scene is gone, and the first
    /// two stages also return after a stop.
    /// </summary>
    static void StartIntro()
    {
        CoreBase.Server.Game.SendGameStep(4);

        musicSource.clip = _introMusic;
        musicSource.time = SoundManager.CurrentMusicTime;
        musicSource.Play();  

        _wasMusicEnabled = SoundManager.IsMusicOn;
        SoundManager.IsMusicOn = false;        

        Ngui.gui.Common.IntroTextVisible = false;        

        _introState = IntroState.Starting;
        Ngui.gui.Common.ChangeScreenVisible = false;
        Ngui.gui.Common.ChangeScreenState = 1;
        Ngui.gui.Common.ChangeScreenState = 2;
        Ngui.gui.Common.ChangeScreenState = 1;
        Helper.Wait(1, () =>
        {
            if (IntroObject == null || _errorOccured)
                return;
            

            Ngui.gui.Common.ChangeScreenVisible = true;
            Ngui.gui.Common.IntroTextVisible = false;
            Ngui.gui.LoadScreenPanel.Visible = false;

            Ngui.gui.Common.IntroStartText1 = Language.OpeningCinematic.N0_Scene_Part1;
            Ngui.gui.Common.IntroStartText2 = Language.OpeningCinematic.N0_Scene_Part2;
            Ngui.gui.Common.IntroStartText3 = Language.OpeningCinematic.N0_Scene_Part3;
            Ngui.gui.Common.IntroEndText = string.Empty;
            Ngui.gui.Common.IntroTextVisible = true;

            Helper.Wait(6, () =>
            {
                if (IntroObject == null || _errorOccured)
                    return;

                Ngui.gui.Common.ChangeScreenState = 2;
                ShowGui(false);
                _introState = IntroState.Playing;
                introController.Init();

                sfxSource.clip = _introSFX1;
                sfxSource.Play();

                introController.Callback = FinishIntro;
                Helper.Wait(1.5F, () =>
                {
                    if (IntroObject == null)
                        return;
                    Ngui.gui.Common.ChangeScreenState = 0;
                });
            });            
        });
        
    }

    /// <summary>
    /// Cancels a running increase through its wait tag, so the two fades never move the volume
    /// against each other, then starts stepping toward the new target.
    /// </summary>
    public static void DecreaseMusic(float volume)
    {
        Helper.StopWait("Intro.IncreaseMusic");
        _volumeToDecrease = volume;
        DecreaseMusic();
    }

    static float _volumeToDecrease = 1;
    /// <summary>
    /// Lowers the volume by 0.03 each frame while it is above the target. For example, going from
    /// 1.0 to 0.1 takes about 30 frames and may stop just below 0.1. It stops if the music source
    /// is gone.
    /// </summary>
    static void DecreaseMusic()
    {
        if (musicSource == null)
            return;
        if (musicSource.volume > _volumeToDecrease)
        {
            musicSource.volume -= 0.03F;
            Helper.Wait1Frame(DecreaseMusic, "Intro.DecreaseMusic");
        }
    }

    /// <summary>
    /// Mirrors DecreaseMusic: it cancels a running decrease, then steps the volume up toward the
    /// target.
    /// </summary>
    public static void IncreaseMusic(float volume)
    {
        Helper.StopWait("Intro.DecreaseMusic");
        _volumeToIncrease = volume;
        IncreaseMusic();
    }

    static float _volumeToIncrease = 1;
    /// <summary>
    /// Raises the volume by 0.03 each frame until it reaches at least the target, so it can end
    /// slightly above it.
    /// </summary>
    static void IncreaseMusic()
    {
        if (musicSource == null)
            return;
        if (musicSource.volume < _volumeToIncrease)
        {
            musicSource.volume += 0.03F;
            Helper.Wait1Frame(IncreaseMusic, "Intro.IncreaseMusic");
        }
    }

    /// <summary>
    /// Switches every parallax controller under the city view, inactive ones included, and moves
    /// each one to the world origin. It does nothing when no city view exists.
    /// </summary>
    static void ActivateParralax(bool isActive)
    {
        if (CityView_v2.Instance == null)
            return;
        
        var parrallaxes=CityView_v2.Instance.GetComponentsInChildren<ParallaxController_v2>(true);
        foreach(var parallax in parrallaxes)
        {
            parallax.enabled = isActive;
            parallax.gameObject.transform.position=Vector3.zero;
        }
    }


    /// <summary>
    /// True when all three loaded/total pairs match. The counters are static and are reset only
    /// when their container is processed, so a container missing from the scene keeps its earlier
    /// values.
    /// </summary>
    static bool IsAllLoaded()
    {
        return (Loaded3DObjectCount == Total3ObjectsCount && LoadedBuildingsCount == TotalBuildingsCount && LoadedDracarsCount == TotalDracarsCount);
    }
}

/*
 * Plays the game's background music and one-shot effects from sound asset bundles, and maps game,
 * server and panel events to effect names. A single instance is resolved through IoCSetup and
 * cached. It adds six SoundSource components to the scene's AudioListener object. Those sources,
 * the on/off flags and the volume limits are static, so the static IsMusicOn and IsSoundOn setters
 * reach them without an instance. Every play method first calls Init, which returns false until
 * the game is ready and subscribes the event handlers on its first success, so nothing is heard
 * before then. Names become bundle paths loaded asynchronously through Bundles.Sounds, and music
 * changes fade by 0.05 volume per frame through Helper.Wait1Frame.
 */
using BundleCaching;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using System;
using System.Collections.Generic;
using UnityEngine;

public  class SoundManager
{
    /// <summary>
    /// Music volume bounds: 0.9 is the music volume when music is on, and a fade-out stops stepping
    /// down once the volume is at or below 0.1.
    /// </summary>
    protected static float _maxMusicVolume = 0.9f;
    protected static float _minMusicVolume = 0.1f;
    protected static float _maxMapSoundsVolume = 1f;
    /// <summary>
    /// Volume step applied once per frame by the fade loops. Going from 0.9 down to 0.1 takes about
    /// 16 frames, and from 0 up to 0.9 about 18.
    /// </summary>
    protected const float FadeValue = 0.05f;

    /// <summary>
    /// PlayerPrefs keys that hold 1 or 0 for the music and sound toggles. The constructor reads
    /// them with a default of 1, so both start on when nothing is stored.
    /// </summary>
    protected const string IS_MUSIC_KEY = "Vikings.IsMusic";
    protected const string IS_SOUND_KEY = "Vikings.IsSound";

    /// <summary>
    /// Bundle paths are built as root + name + FORMAT_MP3. For example, PlaySoundByName(MAIL) loads
    /// sounds/mail.unity3d and the CITY_MAP track loads sounds/musics/city_map.unity3d.
    /// </summary>
    protected const string PATH_ROOT = "sounds/";
    protected const string PATH_MUSIC = PATH_ROOT + "musics/";
    /// <summary>
    /// Unlike the other paths, this one is a Resources path, read only by PlayPreloaderTheme.
    /// </summary>
    protected const string PATH_PRELOADER_THEME = "resources/sounds/musics/preloader_theme";
    protected const string PATH_BUILDINGS = PATH_ROOT;
    protected const string FORMAT_MP3 = ".unity3d";

    //----- Soundname -----//
    public const string CITY_MAP = "city_map";
    /// <summary>
    /// Music track names, looked up under PATH_MUSIC. PlayMusicAfterMusicTurnOn picks CITY_MAP,
    /// GLOBAL_MAP or GLOBAL_MAP_ATTACK from the current view and from whether a march exists.
    /// </summary>
    public const string GLOBAL_MAP = "global_map";
    public const string GLOBAL_MAP_ATTACK = "global_map_attack";
    public const string ALLIANCE_CITY_MAP_1 = "clan_city_1";
    public const string ALLIANCE_CITY_MAP_2 = "clan_city_2";

    /// <summary>
    /// Effect names, looked up directly under PATH_ROOT. The string value, not the constant's name,
    /// is the bundle file that gets loaded.
    /// </summary>
    public const string ACCELERATION = "acceleration";
    public const string ACTION_CANCELED = "action_canceled";
    public const string ACTIVE_CITY_SKIN = "active_city_skin";
    public const string ADD_CONTACT_ALERT = "add_contact_alert";
    public const string ALLIANCE = "alliance";
    public const string ALLIANCE_CREATED = "alliance_created";
    public const string ALLIANCE_DISSOLVED = "alliance_dissolved";
    public const string ALLIANCE_INVITATION_CANCEL = "alliance_invitation_cancel";
    public const string AMULET = "amulet";
    public const string APPLY_SUBJECT = "apply_subject";
    public const string ATTACK = "attack";
    public const string ATTACK_ESPIONAGE = "attack_espionage";
    public const string ATTACK_FAILED = "attack_failed";
    public const string ATTACK_WIN = "attack_win";
    public const string ATTENTION = "attention";
    public const string BACK_TROOPS = "back_troops";
    public const string BANK_CLICK = "bank_click";
    public const string BARRACKS_CLICK = "barracks_click";
    public const string BLOCK_CONTACT_ALERT = "block_contact_alert";
    public const string BOOST_WINDOW_CLICK = "boost_window_click";
    public const string BUILDINGS_SHOP = "buildings_shop";
    public const string BUSY_PLACE = "busy_place";
    public const string CAMPAIGNS = "campaigns";
    public const string CHEST_OPEN = "chest_open";
    public const string CITY_MOVED = "city_moved";
    public const string CLAN_CATEGORY_TAP = "clan_category_tap";
    public const string CLICK_BASE = "click_base";
    public const string CLICK_MAP_BUTTON = "click_map_button";
    public const string CLOUDS_CLOSE = "clouds_close";
    public const string CLOUDS_OPEN = "clouds_open";
    public const string COMPLETE_CITY_SKIN = "complete_city_skin";
    public const string CONSTRUCTION_DESTRUCTION = "construction_destruction";
    public const string CONSTRUCTION_END = "construction_end";
    public const string CONSTRUCTION_START = "construction_start";
    public const string CROWN = "crown";
    public const string DAILY_EVENTS = "daily_events";
    public const string DRESS_THING = "dress_thing";
    public const string ENTER_PLACE_OF_POWER = "enter_place_of_power";
    public const string FAMILIARITY_PLAYER = "familiarity_player";
    public const string GAME_RATE = "game_rate";
    public const string GEM_COMBINE_FINISH = "gem_combine_finish";
    public const string GEM_COMBINE_START = "gem_combine_start";
    public const string GEM_DESTROY = "gem_destroy";
    public const string GEM_INLAY = "gem_inlay";
    public const string GEM_REMOVE = "gem_remove";
    public const string GET_OUT_THE_ALLIANCE = "get_out_the_alliance";
    public const string GOLD_OF_GOD_LOCATION = "gold_of_god_location";
    public const string HELP_BUTTON = "help_button";
    public const string HIRE_A_HERO = "hire_a_hero";
    public const string INFIRMARY_CLICK = "infirmary_click";
    public const string INVADERS_FIGHT = "invaders_fight";
    public const string INVADERS_FIGHT_ENEMIE = "invaders_fight_enemie";
    public const string INVADERS_FIGHT_PLAYER = "invaders_fight_player";
    public const string ITEMS = "items";
    public const string JOIN_THE_ALLIANCE = "join_the_alliance";
    public const string KB_CLICK_BOARD = "kb_click_board";
    public const string KB_COMPETITION_COMPLETE = "kb_competition_complete";
    public const string KB_PLAYER_INFO = "kb_player_info";
    public const string LAZARETH_CLICK_DELETE = "lazareth_click_delete";
    public const string LAZARETH_COUNT_DELETED = "lazareth_count_deleted";
    public const string LAZARETH_DELETE_APPLY = "lazareth_delete_apply";
    public const string LEVEL_UP = "level_up";
    public const string MAIL = "mail";
    public const string MAKE_ALLIANCE_LEADER = "make_alliance_leader";
    public const string MANOR_CLICK = "manor_click";
    public const string MAP_INVADERS = "map_invaders";
    public const string MAP_TRANSITION = "map_transition";
    public const string MARKET_CLICK = "market_click";
    public const string HARBOR_CLICK = "harbor_click";
    public const string MEAD_HALL_CLICK = "mead_hall_click";
    public const string MILITARY_ALLIANCE = "military_alliance";
    public const string MORE = "more";
    public const string NEGATIVE_REPUTE = "negative_repute";
    public const string NEW_TASK = "new_task";
    public const string ODINS_TEMPLE_CLICK = "odins_temple_click";
    public const string OPEN_CLAN_MEMBER_MENU = "open_clan_member_menu";
    public const string OPEN_FANTOM_WINDOW = "open_fantom_window";
    public const string OPEN_MONSTER_WINDOW = "open_monster_window";
    public const string ORACLE_CLICK = "oracle_click";
    public const string ORE_WASHING_CLICK = "ore_washing_click";
    public const string OSTOV = "ostov";
    public const string PALACE_CLICK = "palace_click";
    public const string PAPER_SCROLL = "paper_scroll";
    public const string PATROL_CLICK = "patrol_click";
    public const string PICK_UP_AWARD = "pick_up_award";
    public const string POSITIVE_REPUTE = "positive_repute";
    public const string PROMO_RIGHT = "promo_right";
    public const string PROMO_WINDOW = "promo_window";
    public const string PURCHASE = "purchase";
    public const string QUEST_WINDOW_CLICK = "quests_window_click";
    public const string RANK_PLAYER_CHANGED = "rank_player_changed";
    public const string REMOVE_SOLDIERS_ALERT = "remove_soldiers_alert";
    public const string REMOVE_THING = "remove_thing";
    public const string RESEARCH_END = "research_end";
    public const string RESEARCH_START = "research_start";
    public const string RESOURCE_FOOD = "resource_food";
    public const string RESOURCE_GOLD = "resource_gold";
    public const string RESOURCE_IRON = "resource_iron";
    public const string RESOURCE_SILVER = "resource_silver";
    public const string RESOURCE_STONE = "resource_stone";
    public const string RESOURCE_WOOD = "resource_wood";
    public const string RETURN_TROOPS = "return_troops";
    public const string REWARD_FOR_LOYALITY = "reward_for_loyality";
    public const string SAWMILL_CLICK = "sawmill_click";
    public const string SCROLL = "scroll";
    public const string SEND_APP_ALLIANCE = "send_app_alliance";
    public const string SEND_RESOURCES = "send_resources";
    public const string SHARE = "share";
    public const string SHELTER_CLICK = "shelter_click";
    public const string SKILL_UP = "skill_up";
    public const string SMITHY_CLICK = "smithy_click";
    public const string START_TREATMENT = "start_treatment";
    public const string STOCKYARD_CLICK = "stockyard_click";
    public const string STONE_PIT_CLICK = "stone_pit_click";
    public const string STORMING_START = "storming_start";
    public const string TAP_GRAB = "tap_grab";
    public const string TAP_HELP = "tap_help";
    public const string TAP_MATERIAL = "tap_material";
    public const string TASK_COMPLETE = "task_complete";
    public const string TASK_START = "task_start";
    public const string TASKS = "tasks";
    public const string THING_CREATE_END = "thing_create_end";
    public const string THING_CREATE_START = "thing_create_start";
    public const string THING_DESTROYED = "thing_destroyed";
    public const string TRAINING_END = "training_end";
    public const string TRAINING_START = "training_start";
    public const string TREATMENT_COMPLETE = "treatment_complete";
    public const string TROOPS_REACHED = "troops_reached";
    public const string UNITS_DISBANDED = "units_disbanded";
    public const string UPDATE_PROPOSITIONS = "update_propositions";
    public const string VIP_STATUS_CLICK = "vip_status_click";
    public const string WALL_CLICK = "wall_click";
    public const string WARNING_WINDOW = "warning_window";
    public const string WARRIORS_PALACE_CLICK = "warriors_palace_click";
    public const string WASTELAND = "wasteland";
    public const string WINDOW_CHOSE_REPUTES = "window_chose_reputes";
    public const string WINDOW_CLOSE = "window_close";
    public const string WINDOW_KINGDOM = "window_kingdom";
    public const string WINDOW_PLACE_OF_POWER = "window_place_of_power";
    public const string WORKSHOP_OPEN = "workshop_open";
    public const string WATERFALL = "waterfall";

	public const string SWORD_FIGHT_A = "sword_fight_a";
	public const string SWORD_FIGHT_B = "sword_fight_b";
	public const string TANKARD = "tankard";
	public const string TROPHY = "trophy";
	public const string UNICLICK = "uniclick";
	public const string TAB_BUTTON = "tap_button";
	public const string TAP_KNOBE_A = "tap_knobe_a";
	public const string TAP_KNOBE_B = "tap_knobe_b";
    public const string TAP_KNOBE_C = "tap_knobe_c";
	public const string CLOUDS_IN = "clouds_in";
	public const string CLOUDS_OUT = "clouds_out";
	public const string BOTTOM_MENU_CLAN_TAP = "bottom_menu_clan_tap";
	
	/// <summary>
	/// These two constants load the storming_begin and storming_come bundles; their values, not
	/// their names, decide the file.
	/// </summary>
	public const string SELECT_ASSAULT_TYPE_TAP = "storming_begin";
	public const string ASSAULT_PARTY_COME = "storming_come";


    /// <summary>
    /// Found once in the constructor. Every SoundSource below is added to this listener's
    /// GameObject, so they share its lifetime.
    /// </summary>
    protected AudioListener _listener;
    /// <summary>
    /// One source per channel: _music loops the current track, and _sound plays one effect at a
    /// time, stopped by each new effect. The waterfall, barracks, ambience and insertion sources
    /// are set up here but are not played by this class's own methods. They are static so the
    /// static toggles can change their volume.
    /// </summary>
    protected static SoundSource _music;
    protected static SoundSource _sound;
    protected static SoundSource _waterfallSound;
    protected static SoundSource _barracksSound;
    protected static SoundSource _insertionMusic;
    protected static SoundSource _ambienceSound;

    /// <summary>
    /// Name of one effect to skip on the next PlaySoundByName call. Each call replaces it with its
    /// own blockedSound argument, so a block lasts for exactly one following call.
    /// </summary>
    protected string _blockedSound = string.Empty;
    /// <summary>
    /// _musicName is the track currently loaded into _music, and it is what UnloadMusic releases.
    /// _lastMusic is the latest requested track, which the fade-out loop reads each frame so that a
    /// newer request replaces a pending one.
    /// </summary>
    protected string _musicName;
    protected string _insertionMusicName;
    protected string _ambienceSoundName;
    protected bool _isInited;
    /// <summary>
    /// Gates the MusicFadeIn loop. Clearing it ends a running fade-in on its next frame; IsMusicOn,
    /// the play methods and UnloadMusic all clear it.
    /// </summary>
    protected static bool _isMusicFadeIn;
    protected string _lastMusic;

    protected static bool _isMusicOn;
    protected static bool _isSoundOn;

    /// <summary>
    /// Maps each BuildingType to an effect name; filled once by FillBuildingsSounds in the
    /// constructor.
    /// </summary>
    protected readonly Dictionary<BuildingType, string> _buildingsSoundsDictionary = new Dictionary<BuildingType, string>();

    /// <summary>
    /// Cached instance set by the Instance getter. It is still null while the constructor runs.
    /// </summary>
    private static SoundManager _instance;

    protected SoundManager()
    {
        // Runs before the sources exist. As a virtual call from a constructor, an override runs
        // before the derived class's own constructor body, and Dictionary.Add throws on a repeated
        // BuildingType.
        FillBuildingsSounds();

        // Requires an AudioListener in the loaded scene. Without one, _listener is null and the
        // AddComponent calls that follow throw.
        _listener = UnityEngine.Object.FindObjectOfType<AudioListener>();
        _music = _listener.gameObject.AddComponent<SoundSource>();
        // Only the music source gets priority 1; the other sources keep whatever SoundSource sets
        // by default.
        _music.Priority = 1;
        _sound = _listener.gameObject.AddComponent<SoundSource>();
        _ambienceSound = _listener.gameObject.AddComponent<SoundSource>();
        _waterfallSound = _listener.gameObject.AddComponent<SoundSource>();
        _barracksSound = _listener.gameObject.AddComponent<SoundSource>();
        _insertionMusic = _listener.gameObject.AddComponent<SoundSource>();

        _music.Loop = true;
        _waterfallSound.Loop = true;
        _barracksSound.Loop = true;
        _sound.Loop = false;
        _ambienceSound.Loop = true;
        _insertionMusic.Loop = false;

        // Assigning through the setters applies the volumes and writes the values back to
        // PlayerPrefs. Because _instance is still null here, the IsMusicOn setter starts no music.
        // ViewSwitcher.Instance must already exist, since the setter reads it.
        IsMusicOn = Convert.ToBoolean(PlayerPrefs.GetInt(IS_MUSIC_KEY, 1));
        IsSoundOn = Convert.ToBoolean(PlayerPrefs.GetInt(IS_SOUND_KEY, 1));

        // If the game is not ready yet this returns false, and subscription is retried by the next
        // play call, since every play method calls Init first.
        Init();
    }

    public static bool IsMusicOn
    {
        get { return _isMusicOn; }
        set
        {
            _isMusicOn = value;
            // Stops any fade-in in progress so it cannot raise the volume after this assignment.
            _isMusicFadeIn = false;
            _music.Volume = _isMusicOn ? _maxMusicVolume : 0f;

            // In the city view the insertion source follows the music volume; in other views it
            // keeps its current volume.
            if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
            {
                _insertionMusic.Volume = _music.Volume;
            }

            // Requests the current view's track with a fade, also when music was already on.
            // Nothing changes if that track is already loaded.
            if (_isMusicOn)
            {
                PlayMusicAfterMusicTurnOn();
            }

            PlayerPrefs.SetInt(IS_MUSIC_KEY, _isMusicOn ? 1 : 0);
        }
    }

    /// <summary>
    /// Picks the city theme in the city view. Otherwise it picks the global map theme, or its
    /// attack variant when Helper.IsHasSomeMarch reports a march. It returns before the instance is
    /// cached, which covers the call made during construction.
    /// </summary>
    static void PlayMusicAfterMusicTurnOn()
    {
        if (_instance == null)
            return;

        Instance.PlayMusicByNameWithFadeInOut(ViewSwitcher.Instance.CurrentViewType == GUILocationType.City 
                                              ? CITY_MAP 
                                              : !Helper.IsHasSomeMarch() 
                                                ? GLOBAL_MAP 
                                                : GLOBAL_MAP_ATTACK);
    }

    public static bool IsSoundOn
    {
        get { return _isSoundOn; }
        set
        {
            _isSoundOn = value;
            // One value sets all four effect-style sources to 1 or 0; _music and _insertionMusic
            // are governed only by IsMusicOn.
            _barracksSound.Volume = _waterfallSound.Volume = _ambienceSound.Volume = _sound.Volume = _isSoundOn ? 1f : 0f;
            PlayerPrefs.SetInt(IS_SOUND_KEY, _isSoundOn ? 1 : 0);
        }
    }

    /// <summary>
    /// Playback position of the music source, read and written directly.
    /// </summary>
    public static float CurrentMusicTime
    {
        get { return _music.Time; }
        set { _music.Time = value; }
    }

    public static SoundManager Instance
    {
        get
        {
            // Resolved on first access and cached. The container decides the concrete type, and
            // the constructor runs inside this call.
            if (_instance == null)
            {
                _instance = IoCSetup.Resolve<SoundManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Unlike the overload below, this one does not filter out an empty name. fadeInOut decides
    /// whether the music is ducked while the effect plays.
    /// </summary>
    public void PlaySoundByName(string name, bool fadeInOut, string blockedSound = "")
    {
        if (!Init())
        {
            return;
        }

        // Worked case: PlaySoundByName(A, B) plays A and stores B. A following PlaySoundByName(B)
        // is skipped and clears the block, and a third PlaySoundByName(B) plays.
        if (name != _blockedSound)
        {
            PlaySound(PATH_ROOT + name + FORMAT_MP3, fadeInOut);
        }

        _blockedSound = blockedSound;
    }

    public void PlaySoundByName(string name, string blockedSound = "")
    {
        if (!Init())
        {
            return;
        }

        // Returns before the block is updated, so an empty name leaves any pending block in place.
        if (name == string.Empty)
        {
            return;
        }

        if (name != _blockedSound)
        {
            PlaySound(PATH_ROOT + name + FORMAT_MP3, true);
        }

        _blockedSound = blockedSound;
    }

    /// <summary>
    /// Buildings without an entry in the dictionary stay silent; mapped ones always duck the music.
    /// </summary>
    public void PlaySoundByBuildingId(BuildingType buildingType)
    {
        if (!Init())
        {
            return;
        }

        if (!_buildingsSoundsDictionary.ContainsKey(buildingType))
        {
            return;
        }

        PlaySound(PATH_ROOT + _buildingsSoundsDictionary[buildingType] + FORMAT_MP3, true);
    }

    /// <summary>
    /// Switches music at once, without fading. The request is ignored while music is off or when
    /// the same track is already loaded, and the actual swap happens in the load callback.
    /// </summary>
    public virtual void PlayMusicByName(string name)
    {
        if (!Init() || !IsMusicOn)
        {
            return;
        }

        if (_musicName == name)
        {
            return;
        }

        // Cancels a running fade-in so it does not keep raising the volume of the track being
        // replaced.
        _isMusicFadeIn = false;

        string path = PATH_MUSIC + name + FORMAT_MP3;

        Bundles.Sounds.Load(new LoadWaiter<AudioClip>
        {
            Preload = false,

            sender = this,

            Callback = delegate (AudioClip clip)
            {
                // UnloadMusic runs while _musicName still names the old track, so the old bundle
                // is the one released. It clears the names, which are set to the new track just
                // below.
                UnloadMusic();

                _music.Stop();
                _music.Clip = clip;
                _music.Volume = IsMusicOn ? _maxMusicVolume : 0f;
                _music.Play();

                _musicName = name;
                _lastMusic = name;
            }
        }, path, false);
    }

    /// <summary>
    /// Fades the current track out, then hands over to PlayMusicByNameWithFadeOut. Each frame this
    /// method calls itself with _lastMusic, so if another name is requested mid-fade, the newest
    /// one is loaded. From volume 0.9 it steps to 0.85, 0.80 and so on; once the volume is at or
    /// below 0.1, about 16 frames later, the new track is requested.
    /// </summary>
    public virtual void PlayMusicByNameWithFadeInOut(string name)
    {
        if (!Init() || !IsMusicOn)
        {
            return;
        }

        if (_musicName == name)
        {
            return;
        }

        _isMusicFadeIn = false;
        _lastMusic = name;

        if (_music.Volume > _minMusicVolume)
        {
            _music.Volume -= FadeValue;

            Helper.Wait1Frame(delegate
            {
                PlayMusicByNameWithFadeInOut(_lastMusic);
            }, "MusicFadeOut");
        }
        else
        {
            PlayMusicByNameWithFadeOut(_lastMusic);
        }
    }

    /// <summary>
    /// Loads the track and fades it in: the clip starts at volume 0 from a random position, then
    /// MusicFadeIn raises the volume each frame.
    /// </summary>
    public virtual void PlayMusicByNameWithFadeOut(string name)
    {
        if (!Init() || !IsMusicOn)
        {
            return;
        }

        if (name == _musicName)
        {
            return;
        }

        string path = PATH_MUSIC + name + FORMAT_MP3;

        Bundles.Sounds.Load(new LoadWaiter<AudioClip>
        {
            Preload = false,

            sender = this,

            Callback = delegate (AudioClip clip)
            {
                // A failed load (null clip) or a missing music source leaves the current track
                // playing.
                if (_music == null || clip == null)
                    return;

                UnloadMusic();

                _music.Stop();
                _music.Clip = clip;
                _music.Volume = 0f;
                _music.Play();

                // The start position is chosen only when the clip data is already loaded. For a
                // 120-second clip it is a random time between 0 and 115 seconds.
                if (_music.Clip.loadState == AudioDataLoadState.Loaded)
                {
                    _music.Time = Mathf.Max(UnityEngine.Random.Range(0, _music.Clip.length - 5));
                }
                _musicName = name;
                _lastMusic = name;
                // Arms the fade-in that MusicFadeIn carries out from volume 0.
                _isMusicFadeIn = true;

                if (IsMusicOn)
                {
                    MusicFadeIn();
                }
            }
        }, path, false);
    }

    /// <summary>
    /// Raises the music volume by 0.05 per frame until it reaches 0.9, and stops early if
    /// _isMusicFadeIn is cleared. From the ducked level of 0.5 this takes about 8 frames, and from
    /// 0 about 18.
    /// </summary>
    protected static void MusicFadeIn()
    {
        if (!_isMusicFadeIn || _music == null)
        {
            return;
        }

        if (_music.Volume < _maxMusicVolume)
        {
            _music.Volume += FadeValue;

            Helper.Wait1Frame(MusicFadeIn, "MusicFadeIn");
        }
        else
        {
            _isMusicFadeIn = false;
        }
    }

    /// <summary>
    /// Plays the built-in preloader track without fading. It reads the track from Resources rather
    /// than from the sound bundles.
    /// </summary>
    public virtual void PlayPreloaderTheme()
    {
        StopWaterfallSound();
        StopBarracksSound();

        // The Resources asset is a TextAsset whose bytes form an asset bundle. The bundle is
        // loaded from memory and the text asset is released right after.
        TextAsset bundle = Resources.Load(PATH_PRELOADER_THEME) as TextAsset;

        if (bundle == null)
        {
            CoreBase.LogWarning("no internal preloader theme bundle at path: " + PATH_PRELOADER_THEME);

            return;
        }

        AssetBundle clip = AssetBundle.LoadFromMemory(bundle.bytes);

        Resources.UnloadAsset(bundle);

        if (clip == null || clip.mainAsset == null)
        {
            CoreBase.LogWarning("asset was not created from internal preloader theme bundle at path: " + PATH_PRELOADER_THEME);

            return;
        }

        AudioClip preloaderClip = clip.mainAsset as AudioClip;

        if (preloaderClip == null)
        {
            CoreBase.LogWarning("preloader clip is empty");

            return;
        }

        // The preloader clip is not recorded in _musicName. UnloadMusic therefore releases the
        // previous track and clears _musicName, so any later music request loads whatever its
        // name.
        _music.Stop();
        UnloadMusic();
        _music.Clip = preloaderClip;
        _music.Volume = IsMusicOn ? _maxMusicVolume : 0f;
        _music.Time = 0;
        _music.Play();

        // Unload(false) frees the bundle's own data but keeps the loaded AudioClip, so playback
        // continues.
        clip.Unload(false);
    }

    /// <summary>
    /// Empty virtual hooks: the base class does nothing for map music, ambience, waterfall and
    /// barracks control. PlayPreloaderTheme still calls the two Stop hooks, so overrides of them
    /// take effect there.
    /// </summary>
    public virtual void StopGlobalMapMusic(bool fadeOut = false)
    {
    }

    public virtual void StopAmbienceSound(bool fadeOut = false)
    {
    }

    public virtual void PlayWaterfallSound()
    {
    }

    public virtual void StopWaterfallSound()
    {
    }

    protected virtual void WaterfallFadeOut()
    {
    }

    public virtual void PlayBarracksSound()
    {
    }

    public virtual void StopBarracksSound()
    {
    }

    protected virtual void BarracksSoundFadeOut()
    {
    }

    /// <summary>
    /// Releases the current track's bundle and, if one is set, the ambience sound asset, then
    /// resets the track names and the fade flag. With no current track it returns at once, and the
    /// ambience name is left as it is.
    /// </summary>
    protected virtual void UnloadMusic()
    {
        if (String.IsNullOrEmpty(_musicName))
        {
            return;
        }

        string path = PATH_MUSIC + _musicName + FORMAT_MP3;
        Bundle bundle = BundleCache.Instance.Get(path);
        if (bundle != null
         && bundle.Asset != null)
        {
            // Unload(true) also destroys the objects loaded from that bundle, including the clip
            // the old track used.
            bundle.Asset.Unload(true);
        }

        Bundles.Sounds.UnloadAsset(path);

        _musicName = String.Empty;
        _lastMusic = String.Empty;
        _isMusicFadeIn = false;

        if (!String.IsNullOrEmpty(_ambienceSoundName))
        {
            Bundles.Sounds.UnloadAsset(_ambienceSoundName);
            _ambienceSoundName = string.Empty;
        }
    }

    /// <summary>
    /// Returns false until CoreBase.Game exists and is ready and PanelManager has an instance. On
    /// the first true result it subscribes every handler once; later calls just return true. No
    /// handler is unsubscribed here.
    /// </summary>
    protected virtual bool Init()
    {
        if (CoreBase.Game == null || !CoreBase.Game.IsReady || PanelManager.Instance == null)
        {
            return false;
        }

        if (_isInited)
        {
            return true;
        }

        // Set before subscribing, so the subscription block cannot run twice.
        _isInited = true;

        CoreBase.Game.ResearchManager.QueueChanged += ResearchQueueChangedHandler;
        CoreBase.Game.BuildingManager.QueueChanged += BuildingQueueChangedHandler;
        CoreBase.Game.BuildingManager.DestroyChanged += BuildingDestroyChangedHandler;
        CoreBase.Game.UnitsManager.QueueChanged += UnitQueueChangedHandler;
        CoreBase.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;
        CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangedHandler;
        CoreBase.Game.TaskManager.Changed += TaskChangeHandler;
        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedManager;
        CoreBase.Game.CraftManager.JewelCraftChanged += JewelCraftChangedHandle;

        PanelManager.Instance.PanelOpened += PanelOpenedHandler;
        PanelManager.Instance.PanelClosed += PanelClosedHandler;

        CoreBase.Server.Popup.Popup += PopupHandler;

        return true;
    }

    /// <summary>
    /// Each building type maps to the click effect played by PlaySoundByBuildingId; Add throws if a
    /// type is listed twice.
    /// </summary>
    protected virtual void FillBuildingsSounds()
    {
        _buildingsSoundsDictionary.Add(BuildingType.Castle, PALACE_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Academy, ORACLE_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.CommandCenter, ODINS_TEMPLE_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Embassy, MEAD_HALL_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Storage, SHELTER_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Watchtower, PATROL_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Wall, WALL_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Forge, SMITHY_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Market, MARKET_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Barracks, BARRACKS_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Food, STOCKYARD_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Wood, SAWMILL_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Stone, STONE_PIT_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Metal, ORE_WASHING_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Manor, MANOR_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.PalaceWarrior, WARRIORS_PALACE_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.Hospital, INFIRMARY_CLICK);
        _buildingsSoundsDictionary.Add(BuildingType.MilitaryBlock, MILITARY_ALLIANCE);
        _buildingsSoundsDictionary.Add(BuildingType.Jewelry, WORKSHOP_OPEN);
    }

    /// <summary>
    /// Loads an effect bundle asynchronously and plays it on _sound; nothing is loaded while sounds
    /// are off. Each callback stops _sound first, so the effect whose load finishes last is the one
    /// heard.
    /// </summary>
    protected virtual void PlaySound(string path, bool fadeInOut = false)
    {
        if (!_isSoundOn)
        {
            return;
        }

        CoreBase.Log("SoundManager.PlaySound: frame={1}, path='{0}'", path, Time.frameCount);

        Bundles.Sounds.Load(new LoadWaiter<AudioClip>
        {
            Preload = false,

            sender = this,

            Callback = delegate (AudioClip clip)
            {
                CoreBase.Log("SoundManager.PlaySound: frame={2}, clip='{1}', path='{0}'", path, clip, Time.frameCount);

                // Stopped before the null check, so even a failed load silences the previous
                // effect.
                _sound.Stop();

                if (clip == null)
                {
                    return;
                }

                _sound.Clip = clip;
                _sound.Volume = IsSoundOn ? 1f : 0f;
                _sound.Play();

                // Ducking is skipped while a MusicFadeOut wait is pending, so it does not
                // interfere with a track change in progress.
                if (fadeInOut && _isMusicOn && _sound.Clip != null && !Helper.IsWaitCoroutine("MusicFadeOut"))
                {
                    // Music drops to 0.5 and, after the effect's length in seconds, MusicFadeIn
                    // raises it back to 0.9. For example, a 2-second effect keeps the music at
                    // half volume for 2 seconds, then about 8 frames of fade follow.
                    _music.Volume = .5f;
                    _isMusicFadeIn = true;
                    Helper.Wait(_sound.Clip.length, MusicFadeIn, "MusicFadeIn");
                }
            }

        }, path, false);
    }

    /// <summary>
    /// The queue handlers turn Add, Update and Remove into start, acceleration and end effects;
    /// update types not listed play nothing.
    /// </summary>
    protected void ResearchQueueChangedHandler(UpdateTypes type, List<string> researchKeys)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                PlaySoundByName(RESEARCH_START);
                break;

            case UpdateTypes.Update:
                PlaySoundByName(ACCELERATION);
                break;

            case UpdateTypes.Remove:
                PlaySoundByName(RESEARCH_END);
                break;
        }
    }

    protected void BuildingQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                PlaySoundByName(CONSTRUCTION_START);
                break;

            case UpdateTypes.Update:
                PlaySoundByName(ACCELERATION);
                break;

            case UpdateTypes.Remove:
                PlaySoundByName(CONSTRUCTION_END);
                break;
        }
    }

    /// <summary>
    /// Demolition reuses the construction start and acceleration effects and differs only on
    /// Remove.
    /// </summary>
    protected void BuildingDestroyChangedHandler(UpdateTypes type, int id, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                PlaySoundByName(CONSTRUCTION_START);
                break;

            case UpdateTypes.Update:
                PlaySoundByName(ACCELERATION);
                break;

            case UpdateTypes.Remove:
                PlaySoundByName(CONSTRUCTION_DESTRUCTION);
                break;
        }
    }

    protected void UnitQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                PlaySoundByName(TRAINING_START);
                break;

            case UpdateTypes.Update:
                PlaySoundByName(ACCELERATION);
                break;

            case UpdateTypes.Remove:
                PlaySoundByName(TRAINING_END);
                break;
        }
    }

    protected void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        switch (type)
        {
            case UpdateTypes.Add:
                PlaySoundByName(START_TREATMENT);
                break;

            case UpdateTypes.Update:
                PlaySoundByName(ACCELERATION);
                break;

            case UpdateTypes.Remove:
                PlaySoundByName(TREATMENT_COMPLETE);
                break;
        }
    }

    /// <summary>
    /// Only the first key in the list is examined, and an empty list plays nothing.
    /// </summary>
    protected void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
    {
        if (list.Count == 0)
        {
            return;
        }

        switch (type)
        {
            case UpdateTypes.Add:
                // Attack and transport marches, merged or not, share their effects; other march
                // types are silent.
                MarchType marchType = DataHelper.GetMarchData(cityId, list[0]).Type;

                switch (marchType)
                {
                    case MarchType.Attack:
                    case MarchType.MergedAttack:
                        PlaySoundByName(ATTACK);
                        break;

                    case MarchType.Espionage:
                        PlaySoundByName(ATTACK_ESPIONAGE);
                        break;

                    case MarchType.Transport:
                    case MarchType.MergedTransport:
                        PlaySoundByName(SEND_RESOURCES);
                        break;
                }

                break;

            case UpdateTypes.Update:
                MarchData march = DataHelper.GetMarchData(cityId, list[0]);

                if (march.Direction == MarchDirection.To)
                {
                    PlaySoundByName(TROOPS_REACHED);
                }

                // A returning attack or espionage march arms a one-time mail counter listener,
                // which leads to the battle outcome sound. MergedAttack is not included in this
                // check.
                if (march.Direction == MarchDirection.Return
                    && (march.Type == MarchType.Attack || march.Type == MarchType.Espionage))
                {
                    CoreBase.Game.MailManager.CounterChanged += CounterChangedHandler;
                }

                break;

            case UpdateTypes.Remove:
                PlaySoundByName(RETURN_TROOPS);
                break;
        }
    }

    /// <summary>
    /// Unsubscribes on its first call whatever the group, so only the next counter change is
    /// examined. For the Reports group it asks the server for one report dialog at index
    /// BattleCount - 1 and waits for the MailAdd reply.
    /// </summary>
    private void CounterChangedHandler(MailCounterData data)
    {
        CoreBase.Game.MailManager.CounterChanged -= CounterChangedHandler;
        if (data.Group != MailGroup.Reports)
        {
            return;
        }

        CoreBase.Server.Mail.MailAdd += MailAddHandler;
        CoreBase.Server.Mail.RequestDialogs(MailGroup.Reports, CoreBase.Game.User.BattleCount - 1, 1);
    }

    /// <summary>
    /// Unsubscribes on the first reply. It plays the win or fail effect from the first report only
    /// when the player was the attacker and a battle is attached; other results are silent.
    /// </summary>
    private void MailAddHandler(MailReportEventData data)
    {
        CoreBase.Server.Mail.MailAdd -= MailAddHandler;

        if (data == null)
        {
            return;
        }

        if (data.List == null)
        {
            return;

        }

        if (data.List.Count == 0)
        {
            return;

        }

        ReportMailData reportData = data.List[0];

        if (!reportData.IsAttackerMine)
        {
            return;
        }

        if (reportData.Battle == null)
        {
            return;
        }

        switch (reportData.Battle.ResultType)
        {
            case BattleResultType.Defeat:
                PlaySoundByName(ATTACK_FAILED);
                break;

            case BattleResultType.Victory:
                PlaySoundByName(ATTACK_WIN);
                break;
        }
    }

    /// <summary>
    /// Plays the effect named by a server popup; an empty name is dropped by PlaySoundByName.
    /// </summary>
    protected void PopupHandler(PopupEventData ped)
    {
        if (ped.sound != null)
        {
            PlaySoundByName(ped.sound);
        }
    }

    /// <summary>
    /// Each task key is checked separately, so several changes in one event start several loads,
    /// and the last to finish is heard. Keys with no task in the user's task table are skipped.
    /// </summary>
    protected void TaskChangeHandler(UpdateTypes type, List<string> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            TaskData taskData;
            if (!CoreBase.Game.User.Tasks.TryGetValue(list[i], out taskData))
            {
                continue;
            }

            switch (taskData.Status)
            {
                case TaskStatus.Completed:
                    PlaySoundByName(TASK_COMPLETE);
                    break;

                case TaskStatus.Current:
                    // While the task speed-up panel is open, a current task is taken as sped up
                    // and plays the acceleration effect.
                    PlaySoundByName(_isTaskSpeedUpPanelOpened ? ACCELERATION : TASK_START);
                    break;
            }
        }
    }

    /// <summary>
    /// Set from panel open and close events. The type comparison is exact, so subclasses of
    /// TaskSpeedupPanel do not set it.
    /// </summary>
    private bool _isTaskSpeedUpPanelOpened;

    /// <summary>
    /// Only the Remove update plays a sound.
    /// </summary>
    protected virtual void AllianceChangedManager(UpdateTypes type)
    {
        switch (type)
        {
            case UpdateTypes.Remove:
                PlaySoundByName(GET_OUT_THE_ALLIANCE);
                break;
        }
    }

    /// <summary>
    /// Add and Remove map to the start and finish effects; other update types play nothing.
    /// </summary>
    protected void JewelCraftChangedHandle(UpdateTypes type, string id)
    {
        if (type == UpdateTypes.Add)
            PlaySoundByName(GEM_COMBINE_START);
        if (type == UpdateTypes.Remove)
            PlaySoundByName(GEM_COMBINE_FINISH);
    }

    /// <summary>
    /// Several checks can match one panel, and each starts its own effect. AlertDialog and
    /// ResourcesShopPanel are tested with is, so their subclasses match; the other checks need the
    /// exact type. The VIP panel type comes from IoCSetup, so a registered replacement type is
    /// matched.
    /// </summary>
    protected void PanelOpenedHandler(DynamicControl v)
    {
        if (v is AlertDialog
            || v.GetType() == typeof(DeleteBuildingDialog)
            || v.GetType() == typeof(JewelSlotAlertDialog))
        {
            PlaySoundByName(WARNING_WINDOW);
        }

        if (v.GetType() == typeof(TaskSpeedupPanel))
        {
            _isTaskSpeedUpPanelOpened = true;
        }

        if (v is ResourcesShopPanel)
        {
            PlaySoundByName(ITEMS);
        }

        if (v.GetType() == typeof(EnemyPlayerPanel))
        {
            PlaySoundByName(CLICK_BASE);
        }

        if (v.GetType() == IoCSetup.ResolveType<VipAccountPanel>())
        {
            PlaySoundByName(VIP_STATUS_CLICK);
        }
    }

    protected void PanelClosedHandler(DynamicControl v)
    {
        if (v.GetType() == typeof(TaskSpeedupPanel))
        {
            _isTaskSpeedUpPanelOpened = false;
        }
    }

    /// <summary>
    /// An empty location is treated as Wasteland. Resource fields and their storages share one
    /// effect, and location types not listed play nothing.
    /// </summary>
    public void PlaySoundByLocationType(WorldLocationData data)
    {
        LocationType locationType = DataHelper.IsEmptyLocation(data) ? LocationType.Wasteland : data.Data.Type;

        switch (locationType)
        {
            case LocationType.Food:
            case LocationType.FoodStorage:
                PlaySoundByName(RESOURCE_FOOD);
                break;

            case LocationType.Gold:
            case LocationType.GoldStorage:
                PlaySoundByName(RESOURCE_GOLD);
                break;

            case LocationType.Metal:
            case LocationType.MetalStorage:
                PlaySoundByName(RESOURCE_IRON);
                break;

            case LocationType.Silver:
            case LocationType.SilverStorage:
                PlaySoundByName(RESOURCE_SILVER);
                break;

            case LocationType.Stone:
            case LocationType.StoneStorage:
                PlaySoundByName(RESOURCE_STONE);
                break;

            case LocationType.Wood:
            case LocationType.WoodStorage:
                PlaySoundByName(RESOURCE_WOOD);
                break;

            case LocationType.Wasteland:
                PlaySoundByName(WASTELAND);
                break;

            case LocationType.Player:
                PlaySoundByName(PALACE_CLICK);
                break;

            case LocationType.Invasion:
                PlaySoundByName(MAP_INVADERS);
                break;
        }
    }
}

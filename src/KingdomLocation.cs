/*
 * Presents one tile of the kingdom map. Init binds the tile to a coordinate. SetLocation then
 * picks a model path from the tile's LocationData and asks KingdomView_v2 for that skin, and
 * SkinLoadedCallback instantiates the loaded model and reads its pivots for label offsets. Every
 * updating frame, Update projects the tile to screen and shows, moves or hides its floating
 * widgets, which come from static pools shared by all tiles and built once in InitPool. A click
 * fades a highlight in and out and then reports the point to the kingdom manager, while monster
 * tiles subscribe to attack events to turn and animate the monster.
 */
using System;
using System.Collections;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Random = UnityEngine.Random;

public class KingdomLocation : MonoBehaviour
{
    /// <summary>
    /// Caches the transform, works out the screen margins for labels once for all tiles, remembers
    /// where the highlight renderer rests, and makes sure the shared pools exist.
    /// </summary>
    protected virtual void Awake()
    {
        _cachedTransform = transform;
        _cachedTransform.hasChanged = true;
        if (needCalcOffset)
        {
            needCalcOffset = false;
            // Margins are scaled from a 768x1024 reference. On a 768-wide, 1024-high screen the
            // horizontal margin is 192, so x may run from -192 to 960 and y from -192 to 1024.
            // maxHOffset is read before minHOffset is negated, so it equals the width plus the
            // margin.
            minHOffset = 192f * Screen.width / 768f;
            maxHOffset = Screen.width + minHOffset;
            minHOffset = -minHOffset;
            maxVOffset = Screen.height;
            minVOffset = -(192f * Screen.height / 1024f);
            CoreBase.Log("Global map names trimming " + "0x" + minHOffset + "-" + maxVOffset + "x" + maxHOffset);
        }
        // Stored so Init can put the highlight renderer back after OnClick has moved it forward in
        // z.
        if (rdr != null)
            rdrLocalPosition = rdr.transform.localPosition;
        // Only the first Awake builds the pools; later calls only refill them after Clear has run.
        InitPool();
    }

    /// <summary>
    /// Rebinds a reused tile to new coordinates and strips its previous content: a monster still
    /// playing its death, the click highlight if the point changed, the model, the UI apart from
    /// the bookmark, the dome, the green marker and the attack subscription. _locationData is left
    /// null, so a following SetLocation with real data never takes its unchanged-data shortcut.
    /// </summary>
    public void Init(int x, int y, int kingdomId)
    {
        if (_destroyingMonster != null)
            Destroy(_destroyingMonster);
        // Cleared so that a lair later placed on this point appears at once instead of after a
        // monster death.
        _needDestroyMonster = false;
        Point oldPoint = _point;
        _point = new Point(x, y, kingdomId);
        if (_clickAnimationCoroutine != null && oldPoint != _point)
            StopPlaying();

        // The tile at (256, 512) draws its highlight at twice LOCATION_SIZE. needResetScale
        // records this, so the scale is only rewritten when a tile enters or leaves that point.
        if (x == 256 && y == 512)
        {
            if (!needResetScale)
            {
                needResetScale = true;
                rdr.gameObject.transform.localScale = Vector3.one * 2 * LOCATION_SIZE;
            }
        }
        else
        {
            if (needResetScale)
            {
                needResetScale = false;
                rdr.gameObject.transform.localScale = Vector3.one * LOCATION_SIZE;
            }
        }

        if (rdr != null)
            rdr.gameObject.transform.localPosition = rdrLocalPosition;
        _locationData = null;
        if (_lastModel != null)
            _lastModel.SetActive(false);
        // false keeps the bookmark widget; UpdateBookmark then keeps or drops it for the new
        // point.
        ClearUI(false);
        UpdateBookmark();
        DisableDome();
        HideGreen();
        CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
    }

    /// <summary>
    /// Applies new tile data. If the data is unchanged it only refreshes the labels, unless a
    /// monster was waiting for its information, in which case everything is rerun. Empty and
    /// rune-stone tiles lose their model and UI. Other types get a model path chosen per type, and
    /// a new skin is requested only when that path differs from _skin; otherwise the existing model
    /// is shown again.
    /// </summary>
    public void SetLocation(LocationData loc)
    {
        if (_locationData == loc && !isWaiter)
        {
            InitNameAndLevelUI();
            return;
        }
        _locationData = loc;
        isWaiter = false;

        // Reset before PrepareLocationInfo so that empty tiles, which return before it, read as
        // Empty.
        _type = LocationType.Empty;
        GameObject locObj = gameObject;
        if (_locationData == null || _locationData.Type == LocationType.Empty || _locationData.Type == LocationType.RuneStone)
        {
            SetEmptyLocation();
            SetClanCityLocation();
            return;
        }
        if (!locObj.activeSelf)
            locObj.SetActive(true);

        PrepareLocationInfo();
        // The green marker appears only on resource locations owned by the current user.
        if (usr != null && usr.Id == CoreBase.Game.User.Id && DataHelper.IsResourceLocation(_type))
            ShowGreen();
        else
            HideGreen();

        // The dome ends at the boost's receive time plus its remaining seconds, so a boost
        // received at time T with 90 s left ends at T + 90 s. An end already in the past disables
        // the dome inside EnableDome.
        if (_locationData.Boosts.ContainsKey(BoostType.DomeBoost))
        {
            var boost = _locationData.Boosts[BoostType.DomeBoost];
            EnableDome(boost.ReceiveTime.AddSeconds(boost.RemainingTime));
        }
        else
        {
            DisableDome();
        }
        string modelPath = string.Empty;
        bool delayedInit = false;
        switch (_type)
        {
            case LocationType.Wonder:
                SetWonderLocation(ref modelPath);
                break;
            case LocationType.Monster:
                // The monster's information is not loaded yet. SetMonsterLocation has set
                // isWaiter, so the model, the subscription and the labels are skipped, and the
                // next SetLocation call with the same data runs the full path again.
                if (!SetMonsterLocation(ref modelPath))
                    return;
                break;
            case LocationType.Lair:
            case LocationType.GhostPlant:
            case LocationType.LairLargeTier1:
            case LocationType.LairLargeTier2:
            case LocationType.LairMediumTier1:
            case LocationType.LairMediumTier2:
                SetLairLocation(ref modelPath, ref delayedInit);
                break;
            case LocationType.CityPhantom:
                SetCityPhantomLocation(ref modelPath);
                break;
            default:
                SetDefaultLocation(ref modelPath);
                break;
        }
        // Remembered so that, if this tile later turns into a lair without Init, SetLairLocation
        // plays the monster's death first.
        _needDestroyMonster = _type == LocationType.Monster;
        // Unsubscribing first means that, however often SetLocation runs, this tile holds at most
        // one subscription.
        CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
        if (_locationData.Type == LocationType.Monster)
            CoreBase.Game.KingdomManager.MonsterAttacked += MonsterAttackedHandler;

        // delayedInit means DestroyMonster will request the lair skin after the death animation,
        // so no request is made here.
        if (_lastModel == null || _skin != modelPath)
        {
            if (!delayedInit)
                RequestNewSkin(modelPath);
        }
        else
        {
            // For a reused Wonder model, the dome child follows the wonder's current state.
            if (_locationData.Type == LocationType.Wonder && _shield != null)
                _shield.gameObject.SetActive(_locationData.WonderState == WonderLocationState.Closed);

            _lastModel.SetActive(true);
        }

        UpdateBookmark();
        InitNameAndLevelUI();
    }

    /// <summary>
    /// Turns the tile into a blank one. It forgets the skin and model, returns all UI including the
    /// bookmark, removes the dome and green marker, resets the label offsets and drops the attack
    /// subscription.
    /// </summary>
    protected void SetEmptyLocation()
    {
        _needDestroyMonster = false;
        _skin = null;
        ClearUI();
        _levelOffset = Vector3.zero;
        _bookmarkOffset = _defaultBookmarkOffset;
        if (_lastModel != null)
        {
            Destroy(_lastModel);
            _lastModel = null;
        }
        DisableDome();
        HideGreen();
        UpdateBookmark();
        // With no data at all, the point object is overwritten in place with (-1, -1), after
        // UpdateBookmark has already looked it up.
        if (_locationData == null && _point != null)
        {
            _point.X = -1;
            _point.Y = -1;
        }
        CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
    }

    protected void SetClanCityLocation()
    {
    }

    protected void SetWonderLocation(ref string modelPath)
    {
        modelPath = DataHelper.GetWonderByKingdom(_locationData.Point.Z).Model;
    }

    /// <summary>
    /// Returns false and flags the tile as waiting when the competitions manager has no information
    /// for this monster id and time id. Otherwise it uses the monster's model URL.
    /// </summary>
    protected virtual bool SetMonsterLocation(ref string modelPath)
    {
        var archMonster = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_locationData.MonsterId, _locationData.MonsterTimeId);
        if (archMonster == null)
        {
            isWaiter = true;
            return false;
        }
        modelPath = archMonster.ModelUrl;
        _needDestroyMonster = true;
        return true;
    }

    /// <summary>
    /// If the tile held a monster, its model is kept as _destroyingMonster and detached from
    /// _lastModel so RequestNewSkin cannot destroy it. It plays "death" and is removed 2 seconds
    /// later by DestroyMonster, which then requests the lair skin. Without a loaded monster model
    /// the lair skin is requested at once.
    /// </summary>
    protected void SetLairLocation(ref string modelPath, ref bool delayedInit)
    {
        if (_needDestroyMonster)
        {
            _destroyingMonster = _lastModel;
            _lastModel = null;
            if (_monsterAnimation != null)
                _monsterAnimation.Play("death", PlayMode.StopAll);
            if (_destroyingMonster != null)
            {
                Invoke("DestroyMonster", 2f);
                delayedInit = true;
            }
        }
        modelPath = _locationData.LairModel;
    }

    /// <summary>
    /// Phantom cities reuse the City dictionary entry for the tile's level and swap the bundle
    /// suffix, so "town.unity3d" becomes "town_Phantom.unity3d". If the City entry lacks this
    /// level, modelPath stays empty. Phantom tiles never keep a dome.
    /// </summary>
    protected void SetCityPhantomLocation(ref string modelPath)
    {
        DictionaryInfo.Location locationsDataInfo;
        DataHelper.Dictionary.Location.TryGetValue(LocationType.City, out locationsDataInfo);
        if (locationsDataInfo != null && locationsDataInfo.Levels.ContainsKey(_level))
        {
            if (_locationData.CitySkinId != 0)
            {
                modelPath = DataHelper.GetCityModelBySkinId(_locationData.CitySkinId);
                modelPath = modelPath.Replace(".unity3d", "_Phantom.unity3d");
            }
            else
            {
                modelPath = DataHelper.GetLevelSkin(locationsDataInfo.Levels[_level], 0);
                modelPath = modelPath.Replace(".unity3d", "_Phantom.unity3d");
            }
        }
        DisableDome();
    }

    /// <summary>
    /// Other types look up their own dictionary entry; without one for the tile's level, modelPath
    /// stays empty. A city skin id takes precedence over the level skin. Then the comrade or alien
    /// suffix is applied, and then the burning suffix, so "c.unity3d" can become
    /// "c_Comrade_destroyed.unity3d".
    /// </summary>
    protected virtual void SetDefaultLocation(ref string modelPath)
    {
        DictionaryInfo.Location locationsDataInfo;
        DataHelper.Dictionary.Location.TryGetValue(_type, out locationsDataInfo);
        if (locationsDataInfo == null || !locationsDataInfo.Levels.ContainsKey(_level))
            return;
        if (_locationData.CitySkinId != 0)
        {
            modelPath = DataHelper.GetCityModelBySkinId(_locationData.CitySkinId);
        }
        else
        {
            modelPath = DataHelper.GetLevelSkin(locationsDataInfo.Levels[_level], 0);
        }
        SetUserCityLocation(ref modelPath);
        if (_locationData.InFire)
            modelPath = modelPath.Replace(".unity3d", "_destroyed.unity3d");
    }

    /// <summary>
    /// Acts only on City tiles whose owner has a phantom city. The owner's phantom kingdom
    /// (Point.Z) is compared with the current user's phantom kingdom, or with the kingdom of the
    /// user's current city when the user has no phantom. If they are equal the "_Comrade" bundle is
    /// used; otherwise "_Alien".
    /// </summary>
    protected void SetUserCityLocation(ref string modelPath)
    {
        if (_locationData.User == null)
            return;
        if (_locationData.Type == LocationType.City)
        {
            if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
            {
                if (_locationData.User.CityPhantom != null)
                {
                    modelPath = modelPath.Replace(".unity3d",
                        _locationData.User.CityPhantom.Point.Z == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z
                            ? "_Comrade.unity3d"
                            : "_Alien.unity3d");
                }
            }
            else
            {
                if (_locationData.User.CityPhantom != null)
                {
                    modelPath = modelPath.Replace(".unity3d",
                        _locationData.User.CityPhantom.Point.Z == CoreBase.Game.User.CurrentCity.Point.Z
                            ? "_Comrade.unity3d"
                            : "_Alien.unity3d");
                }
            }
        }
    }

    /// <summary>
    /// Resets the offsets to their defaults until the new model provides pivots, records the
    /// awaited path in _skin, destroys the current model and asks KingdomView_v2 for the bundle.
    /// SkinLoadedCallback ignores any load whose path no longer matches _skin.
    /// </summary>
    private void RequestNewSkin(string modelPath)
    {
        _levelOffset = Vector3.zero;
        _bookmarkOffset = _defaultBookmarkOffset;
        _skin = modelPath;
        if (_lastModel != null)
            Destroy(_lastModel);
        KingdomView_v2.Instance.RequestSkin(this, _skin);
    }

    /// <summary>
    /// Copies the type, owner, level and the owner's alliance. A level of 0 on an owned tile falls
    /// back to the owner's city level, so a tile reported at level 0 and owned by a level-12 user
    /// uses 12.
    /// </summary>
    private void PrepareLocationInfo()
    {
        if (_locationData == null)
            return;
        _type = _locationData.Type;
        usr = _locationData.User;
        _level = _locationData.Level;
        ally = usr != null ? usr.Alliance : null;
        if (_level == 0 && usr != null)
            _level = usr.CityLevel;
    }

    /// <summary>
    /// Moves the highlight renderer just in front of the tile and turns off march tracking. Then,
    /// unless a panel is already opening, it claims the PanelManager flag and restarts the
    /// highlight coroutine. The flag stays set until StopPlaying clears it, so clicks that check it
    /// are ignored meanwhile.
    /// </summary>
    public void OnClick()
    {
        if (rdr == null)
            return;
        Vector3 tmpPos = rdr.gameObject.transform.localPosition;
        tmpPos.z = -0.0009999999f;
        rdr.gameObject.transform.localPosition = tmpPos;
        KingdomView_v2.ToggleOffMarchTracking();
        if (PanelManager.Instance.IsPanelOpening)
            return;
        PanelManager.Instance.IsPanelOpening = true;
        GameObject locObject = gameObject;
        // A tile with no data may be inactive, and a coroutine can only be started on an active
        // GameObject.
        if (!locObject.activeSelf)
            locObject.SetActive(true);
        if (_clickAnimationCoroutine != null)
            StopCoroutine(_clickAnimationCoroutine);
        _clickAnimationCoroutine = StartCoroutine(ClickAnimationCoroutine());
    }

    private void OnDisable()
    {
        _needDestroyMonster = false;
        if (_lastModel != null)
            _lastModel.SetActive(false);
        if (_clickAnimationCoroutine != null)
        {
            StopCoroutine(_clickAnimationCoroutine);
            StopPlaying();
        }
        ClearUI();
        CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
    }

    /// <summary>
    /// Waits one frame, then shows the highlight with the shared material, whose render queue 4000
    /// is set once by the first tile that has SharedMaterial. Alpha rises by 0.1 per 0.015 s step
    /// up to 1 and then falls back to 0. Starting from alpha 0 that is 10 steps up and 10 down,
    /// about 0.3 s or longer, because waits end on frame boundaries.
    /// </summary>
    private IEnumerator ClickAnimationCoroutine()
    {
        yield return null;
        rdr.enabled = true;
        if (!_playing)
        {
            if (_sharedMaterial == null && SharedMaterial != null)
            {
                _sharedMaterial = SharedMaterial;
                _sharedMaterial.renderQueue = 4000;
            }
            rdr.sharedMaterial = _sharedMaterial;
        }

        _playing = true;
        // rdr.material gives this renderer its own copy of the material, so the fade leaves the
        // shared material untouched; StopPlaying destroys the copy.
        Color color = rdr.material.color;
        while (color.a < 1)
        {
            color.a += 0.1f;
            if (color.a > 1f)
                color.a = 1f;
            rdr.material.color = color;
            yield return new WaitForSeconds(0.015f);
        }

        while (color.a > 0)
        {
            color.a -= 0.1f;
            if (color.a < 0f)
                color.a = 0f;
            rdr.material.color = color;
            yield return new WaitForSeconds(0.015f);
        }

        StopPlaying();
        // The click is reported only while the world view is current. Afterwards a tile with no
        // data and no bookmark switches itself off.
        if (ViewSwitcher.Instance == null || ViewSwitcher.Instance.CurrentViewType != GUILocationType.World)
            yield break;
        CoreBase.Log(string.Format("Location clicked. kingdomId:{3} locationId:{0}#{1}, type:{2}", _point.X, _point.Y, _type,
            _point.Z));
        CoreBase.Game.KingdomManager.LocationClicked(_point);
        if (_locationData == null && !isBookmark && !HasWalls)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the coroutine handle and the panel-opening flag even when rdr is missing.
    /// rdr.material is read before sharedMaterial is reset, so it returns the copy made during the
    /// fade, and that copy is destroyed if it differs from the shared material.
    /// </summary>
    private void StopPlaying()
    {
        _clickAnimationCoroutine = null;
        PanelManager.Instance.IsPanelOpening = false;
        if (rdr == null)
            return;
        Material mat = rdr.material;
        rdr.enabled = false;
        rdr.sharedMaterial = _sharedMaterial;
        if (mat != _sharedMaterial)
            Destroy(mat);
        _playing = false;
    }

    /// <summary>
    /// Empty and rune-stone tiles switch themselves off unless a bookmark or a running click
    /// animation keeps them. The rest runs only while KingdomView_v2 allows UI updates: the monster
    /// idle reset, dome expiry, label placement and the gold-mine timer.
    /// </summary>
    private void Update()
    {
        if (_locationData == null || _locationData.Type == LocationType.Empty || _locationData.Type == LocationType.RuneStone)
        {
            if (!isBookmark && _clickAnimationCoroutine == null && !HasWalls)
            {
                gameObject.SetActive(false);
                return;
            }
        }
        if (!KingdomView_v2.Instance.UpdateUI)
        {
            return;
        }
        if (_locationData != null && _locationData.Type == LocationType.Monster)
            UpdateMonsterAnimation();
        UpdateDome();
        UpdateUIPosition();
        UpdateLocationTimer();
    }

    private void OnDestroy()
    {
        CoreBase.Game.KingdomManager.MonsterAttacked -= MonsterAttackedHandler;
        DisableDome();
        HideGreen();
        ClearUI();
    }

    /// <summary>
    /// Takes one marker from the shared pool on the first call only, places it 0.01 toward negative
    /// z and scales it to 0.2. HideGreen returns the marker and nulls the field.
    /// </summary>
    private void ShowGreen()
    {
        if (_greenObject == null)
        {
            _greenObject = _greenPool.Pop();
            Helper.AttachToParent(_greenObject.transform, transform);
            Vector3 position = _greenObject.transform.localPosition;
            position.z = -0.01f;
            _greenObject.transform.localPosition = position;
            _greenObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
    }

    private void HideGreen()
    {
        _greenPool.PushAndNull(ref _greenObject);
    }

    /// <summary>
    /// Receives a loaded prefab and its path. It returns early if this component has already been
    /// destroyed (Unity's overloaded null check), if a newer skin was requested, or if the tile has
    /// no data. Otherwise the prefab is instantiated, adjusted, parented at MODEL_SIZE with the
    /// shared model rotation and becomes _lastModel. The monster references are then cleared and
    /// rebuilt by UpdateLocationInfoOffset.
    /// </summary>
    public void SkinLoadedCallback(GameObject go, string path)
    {
        if (this == null)
            return;
        if (path != _skin || _locationData == null)
            return;
        go = Instantiate(go) as GameObject;
        _shadow = go.transform.Find("Shadow");
        if (_shadow)
        {
            var tmp = _shadow.transform.localPosition;
            // Shadows are moved in z according to the coordinates. For X=5 and Y=10, 5%4 + 10%8 =
            // 3, so z drops by 1 - 0.3 = 0.7, and tiles along a row end up at different depths.
            tmp.z -= 1f - (Point.X % 4 + Point.Y % 8) * 0.1f;
            _shadow.transform.localPosition = tmp;
            var rdr = _shadow.GetComponent<Renderer>();
            if (rdr != null && rdr.sharedMaterial != null)
            {
                // The render queue is set on the shared material, so it affects every model that
                // uses that material.
                rdr.sharedMaterial.renderQueue = 1500;
            }
        }
        if (_locationData.Type == LocationType.Wonder)
        {
            // Wonder models carry a "Dome" child that is shown only while the wonder is closed. It
            // is pushed to local z 1, and its child renderers are queued at 2502, except any named
            // PlaneDome, which gets 2501 and so draws just before them.
            _shield = go.transform.Find("Dome");
            if (_shield != null)
            {
                _shield.gameObject.SetActive(_locationData.WonderState == WonderLocationState.Closed);
                Vector3 pos = _shield.transform.localPosition;
                pos.z = 1;
                _shield.transform.localPosition = pos;
                for (int i = 0; i < _shield.childCount; i++)
                {
                    var child = _shield.GetChild(i);
                    var rndr = child.GetComponents<Renderer>();
                    Renderer planeDome = null;
                    for (int j = 0; j < rndr.Length; j++)
                    {
                        if (rndr[j].name == "PlaneDome")
                        {
                            planeDome = rndr[j];
                        }
                        rndr[j].sharedMaterial.renderQueue = 2502;
                    }

                    if (planeDome != null)
                    {
                        var shader = planeDome.sharedMaterial.shader;
                        planeDome.sharedMaterial.shader = null;
                        planeDome.sharedMaterial.shader = shader;
                        planeDome.sharedMaterial.renderQueue = 2501;
                    }
                }
            }
        }
        // Any model still referenced is destroyed before the new instance takes its place.
        if (_lastModel != null)
            Destroy(_lastModel);

        go.transform.parent = transform;
        go.transform.localScale = new Vector3(MODEL_SIZE, MODEL_SIZE, MODEL_SIZE);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = modelRotation;
        _lastModel = go;
        _monsterTransform = null;
        _monsterAnimation = null;
        UpdateLocationInfoOffset();
    }

    public Point Point { get { return _point; } }
    public LocationData LocationData { get { return _locationData; } }
    /// <summary>
    /// Base orientation of the monster during attacks; GetAttackAdditionalRotation adds the attack
    /// direction on top of it.
    /// </summary>
    protected static Quaternion _initialMonsterRotation = Quaternion.Euler(new Vector3(45, 90, 90));
    /// <summary>
    /// Orientation restored by UpdateMonsterAnimation once attacks have stopped.
    /// </summary>
    protected static Quaternion _idleMonsterRotation = Quaternion.Euler((new Vector3(90, 90, 90)));
    /// <summary>
    /// Always false, so the wall checks in Update and in the click coroutine never keep a tile
    /// active.
    /// </summary>
    private bool HasWalls { get { return false; } }

    public void SetAllianceWall(System.Collections.Generic.Dictionary<int, WallFlags> wallData)
    {
    }

    /// <summary>
    /// Runs each updating frame while a dome is shown and turns it off once the end time stored by
    /// EnableDome has passed.
    /// </summary>
    private void UpdateDome()
    {
        if (!_domeEnabled)
        {
            return;
        }
        if (_domeEnd < DateTime.Now)
        {
            DisableDome();
        }
    }

    /// <summary>
    /// Records the end time and shows a pooled dome, unless the time has already passed or the tile
    /// is a phantom city. If a dome is already attached it is kept, so repeated calls only move the
    /// end time. The dome is nudged 0.001 units toward the main camera; then its local y is zeroed,
    /// its local z is shifted by MINIMAL_DISTANCE, and it is tilted -90 degrees about x.
    /// </summary>
    private void EnableDome(DateTime dateTime)
    {
        _domeEnd = dateTime;
        if (_domeEnd < DateTime.Now || _locationData.Type == LocationType.CityPhantom)
        {
            DisableDome(); return;
        }
        _domeEnabled = true;
        if (_domeObject != null)
            return;
        _domeObject = _domePool.Pop();
        Helper.AttachToParent(_domeObject.transform, transform);
        _domeObject.transform.position += 0.001f * (Camera.main.transform.position - transform.position).normalized;
        _domeObject.transform.localPosition = new Vector3(
            _domeObject.transform.localPosition.x,
            0,
            _domeObject.transform.localPosition.z + MINIMAL_DISTANCE);
        _domeObject.transform.localEulerAngles = new Vector3(-90, 0, 0);
    }

    private void DisableDome()
    {
        _domeEnabled = false;
        _domePool.PushAndNull(ref _domeObject);
    }

    /// <summary>
    /// Ignored unless the loaded model has a "monstr" child and the event is for this tile's point.
    /// </summary>
    private void MonsterAttackedHandler(Point p, float angle, int id)
    {
        if (_monsterTransform == null || p != _point)
            return;
        SoundManager.Instance.PlaySoundByName("invaders_fight", "invaders_fight");
        AttackMonster(angle, id);
    }

    /// <summary>
    /// Invoked by name two seconds after SetLairLocation. It does nothing if the dying model is
    /// already gone. Otherwise, after destroying that model, it requests the lair skin unless the
    /// tile has lost its data or already shows that skin.
    /// </summary>
    private void DestroyMonster()
    {
        if (!_destroyingMonster)
            return;
        Destroy(_destroyingMonster);
        if (_locationData == null || _skin == _locationData.LairModel)
            return;
        RequestNewSkin(_locationData.LairModel);
    }

    /// <summary>
    /// Ignores a different attacker within one frame of the last accepted attack; the same attacker
    /// is always accepted. For example, after an attack accepted at frame 100 from id 7, id 9 is
    /// dropped at frame 101 and accepted at frame 102. The accepted frame also starts the 10-frame
    /// window that UpdateMonsterAnimation waits for.
    /// </summary>
    public void AttackMonster(float angle, int id)
    {
        int frame = Time.frameCount;
        if (id != _attackerId && _attackedFrame + 1 >= frame)
            return;
        _attackerId = id;
        _attackedFrame = frame;
        if (_monsterAnimation != null)
            _monsterAnimation.Play("attack", PlayMode.StopAll);
        if (_monsterTransform != null)
            _monsterTransform.localRotation = _initialMonsterRotation * GetAttackAdditionalRotation(angle);
    }

    /// <summary>
    /// Angle 0 gives a yaw of -90 degrees and angle 90 gives -180; subclasses can override the
    /// mapping.
    /// </summary>
    protected virtual Quaternion GetAttackAdditionalRotation(float angle)
    {
        return Quaternion.Euler(0, -angle - 90, 0);
    }

    /// <summary>
    /// Once more than 10 frames have passed since the last accepted attack, for example from frame
    /// 111 after an attack at frame 100, plays idle and restores the idle pose on every frame.
    /// </summary>
    private void UpdateMonsterAnimation()
    {
        if (Time.frameCount > _attackedFrame + 10)
        {
            if (_monsterAnimation != null)
                _monsterAnimation.Play("idle", PlayMode.StopAll);
            if (_monsterTransform != null)
                _monsterTransform.localRotation = _idleMonsterRotation;
        }
    }

    /// <summary>
    /// Builds the eleven static pools once and pre-fills most of them again after Clear. Each pool
    /// gets callbacks that reset and hide an item, show an item, create one from a Resources
    /// prefab, and destroy one, plus a size. UI widgets are created under
    /// LocationUIController.Panel at unit scale. Domes and green markers are parked under
    /// KingdomView_v2.Instance.Pool while hidden.
    /// </summary>
    private void InitPool()
    {
        if (needInitPool)
        {
            needInitPool = false;
            _bookmarkPool = new PoolHelper<LocationUIBookmark>(bkm => { bkm.gameObject.SetActive(false); },
                bkm => { bkm.gameObject.SetActive(true); },
                () =>
                {
                    var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIBookmark")) as GameObject;
                    tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                    tmp.transform.localScale = Vector3.one;
                    return tmp.GetComponent<LocationUIBookmark>();
                }, bkm => Destroy(bkm.gameObject), BOOKMARK_POOL_SIZE);

            _namePool = new PoolHelper<LocationUIName>(nam =>
            {
                // Resetting with nulls means a reused widget carries no data from its last tile.
                nam.Init(null, null);
                nam.gameObject.SetActive(false);
            }, nam => { nam.gameObject.SetActive(true); },
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIName")) as GameObject;
                tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                tmp.transform.localScale = Vector3.one;
                return tmp.GetComponent<LocationUIName>();
            }, nam => Destroy(nam.gameObject), NAME_POOL_SIZE);

            _wonderNamePool = new PoolHelper<LocationUIWonderName>(nam =>
            {
                nam.Init(null, null);
                nam.gameObject.SetActive(false);
            }, nam => { nam.gameObject.SetActive(true); },
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIWonderName")) as GameObject;
                tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                tmp.transform.localScale = Vector3.one;
                return tmp.GetComponent<LocationUIWonderName>();
            }, nam => Destroy(nam.gameObject), WONDER_NAME_POOL_SIZE);

            _wonderTitlePool = new PoolHelper<LocationUIWonderTitle>(nam =>
            {
                nam.Init((LocationData)null);
                nam.gameObject.SetActive(false);
            }, nam => { nam.gameObject.SetActive(true); },
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIWonderTitle")) as GameObject;
                tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                tmp.transform.localScale = Vector3.one;
                return tmp.GetComponent<LocationUIWonderTitle>();
            }, nam => Destroy(nam.gameObject), WONDER_NAME_POOL_SIZE);

            _monsterNamePool = new PoolHelper<LocationUIMonsterName>(mnam =>
            {
                mnam.Init((LocationData)null);
                mnam.gameObject.SetActive(false);
            }, mnam => { mnam.gameObject.SetActive(true); },
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIMonsterName")) as GameObject;
                tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                tmp.transform.localScale = Vector3.one;
                return tmp.GetComponent<LocationUIMonsterName>();
            }, mnam => Destroy(mnam.gameObject), NAME_POOL_SIZE);

            _levelPool = new PoolHelper<LocationUILevel>(lvl =>
            {
                lvl.Init(0, LocationUILevel.IconType.Resource, 0);
                lvl.gameObject.SetActive(false);
            }, lvl => { lvl.gameObject.SetActive(true); },
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUILevel")) as GameObject;
                tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                tmp.transform.localScale = Vector3.one;
                return tmp.GetComponent<LocationUILevel>();
            }, lvl => Destroy(lvl.gameObject), LEVEL_POOL_SIZE);

            _monsterLevelPool = new PoolHelper<LocationUIMonsterLevel>(lvl =>
            {
                lvl.Init(0, null);
                lvl.gameObject.SetActive(false);
            }, lvl => { lvl.gameObject.SetActive(true); },
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIMonsterLevel"));
                tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                tmp.transform.localScale = Vector3.one;
                return ((GameObject)tmp).GetComponent<LocationUIMonsterLevel>();
            }, lvl => Destroy(lvl.gameObject), LEVEL_POOL_SIZE);

            _locTimerPool = new PoolHelper<LocationUITimer>(lvl =>
            {
                lvl.Init((LocationData)null);
                lvl.gameObject.SetActive(false);
            }, lvl => { lvl.gameObject.SetActive(true); },
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUITimer")) as GameObject;
                tmp.transform.parent = LocationUIController.Panel.gameObject.transform;
                tmp.transform.localScale = Vector3.one;
                return tmp.GetComponent<LocationUITimer>();
            }, lvl => Destroy(lvl.gameObject), LEVEL_POOL_SIZE);

            _domePool = new PoolHelper<GameObject>(dome =>
            {
                dome.SetActive(false);
                Helper.AttachToParent(dome.transform, KingdomView_v2.Instance.Pool);
            }, dome => dome.SetActive(true),
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("Effects/Gravity/Dome")) as GameObject;
                return tmp;
            }, dome => Destroy(dome), DOME_POOL_SIZE
            );
            _greenPool = new PoolHelper<GameObject>(green =>
            {
                green.SetActive(false);
                Helper.AttachToParent(green.transform, KingdomView_v2.Instance.Pool);
            }, green => green.SetActive(true),
            () =>
            {
                var tmp = Instantiate(Resources.Load<GameObject>("ViewPrefabs/GlobalMap/Green")) as GameObject;
                return tmp;
            }, green => Destroy(green), GREEN_POOL_SIZE
            );

            // The waiter pool copes with a missing prefab: creation then returns null and the show
            // and hide callbacks skip null items, so UpdateUIWaiterPosition checks for null before
            // positioning.
            _waiterPool = new PoolHelper<LocationUIWaiter>(nam =>
            {
                if (nam)
                    nam.gameObject.SetActive(false);
            }, nam =>
            {
                if (nam)
                    nam.gameObject.SetActive(true);
            },
            () =>
            {
                var prefab = Resources.Load<GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIWaiter");
                if (!prefab)
                    return null;
                var instance = Instantiate(prefab) as GameObject;
                instance.transform.parent = LocationUIController.Panel.gameObject.transform;
                instance.transform.localScale = Vector3.one;
                return instance.GetComponent<LocationUIWaiter>();
            }, nam => Destroy(nam.gameObject), WAITER_POOL_SIZE);
        }
        // Pre-filling covers every pool except the two wonder pools.
        if (needPreparePool)
        {
            needPreparePool = false;
            _bookmarkPool.Prepare(BOOKMARK_POOL_SIZE);
            _namePool.Prepare(NAME_POOL_SIZE);
            _monsterNamePool.Prepare(NAME_POOL_SIZE);
            _levelPool.Prepare(LEVEL_POOL_SIZE);
            _monsterLevelPool.Prepare(LEVEL_POOL_SIZE);
            _locTimerPool.Prepare(LEVEL_POOL_SIZE);
            _domePool.Prepare(DOME_POOL_SIZE);
            _greenPool.Prepare(GREEN_POOL_SIZE);
            _waiterPool.Prepare(WAITER_POOL_SIZE);
        }
    }

    /// <summary>
    /// Empties the pools once they exist and marks them for refilling by the next Awake; the pool
    /// objects themselves are kept.
    /// </summary>
    public static void Clear()
    {
        if (!needInitPool)
        {
            _bookmarkPool.Clear();
            _namePool.Clear();
            _levelPool.Clear();
            _domePool.Clear();
            _greenPool.Clear();
            _monsterLevelPool.Clear();
            _monsterNamePool.Clear();
            _locTimerPool.Clear();
            _wonderNamePool.Clear();
            _wonderTitlePool.Clear();
        }
        needPreparePool = true;
    }

    /// <summary>
    /// Returns the widgets to their pools and resets the matching flags, so UpdateUIPosition shows
    /// nothing until InitNameAndLevelUI or UpdateBookmark sets flags again. With clearBookmark
    /// false, the bookmark widget and its flag survive, as Init needs.
    /// </summary>
    private void ClearUI(bool clearBookmark = true)
    {
        if (clearBookmark)
            _bookmarkPool.PushAndNull(ref _bookmarkUI);
        _levelPool.PushAndNull(ref _levelUI);
        _namePool.PushAndNull(ref _nameUI);
        _wonderNamePool.PushAndNull(ref _wonderUI);
        _wonderTitlePool.PushAndNull(ref _wonderTitleUI);
        _monsterNamePool.PushAndNull(ref _monsterNameUI);
        _monsterLevelPool.PushAndNull(ref _monsterLevelUI);
        _waiterPool.PushAndNull(ref _waiter);
        _locTimerPool.PushAndNull(ref _timerUI);
        if (clearBookmark)
            isBookmark = false;
        isName = false;
        isLevel = false;
        isMonster = false;
        isTimer = false;
        isWonder = false;
        isWonderTitle = false;
        isWaiter = false;
    }

    private void UpdateUIPosition()
    {
        if (!Camera.main)
            return;
        if (!isBookmark && !isName && !isLevel && !isMonster && !isTimer && !isWonder && !isWonderTitle && !isWaiter)
            return;
        _localToWorldMatrix = _cachedTransform.localToWorldMatrix;
        // Visibility is decided from one anchor: the tile's local point (0, -0.1, 0) projected to
        // the screen.
        Vector3 checkOffScreenPosition = Camera.main.WorldToScreenPoint(_localToWorldMatrix.MultiplyPoint3x4(_nameOffset));
        
        // Wonder titles get an extra vertical margin of a quarter of the screen height, so on a
        // 1024-high screen y may run from -448 to 1280.
        var offsetVertical = isWonderTitle ? Screen.height * 0.25f : 0;
        if (checkOffScreenPosition.x < minHOffset || checkOffScreenPosition.x > maxHOffset ||
            checkOffScreenPosition.y < minVOffset - offsetVertical || checkOffScreenPosition.y > maxVOffset + offsetVertical)
        {
            // Off-screen widgets are only deactivated, not returned to their pools; the position
            // methods reactivate them and force a reposition.
            if (_bookmarkUI != null && _bookmarkUI.gameObject.activeSelf)
                _bookmarkUI.gameObject.SetActive(false);
            if (_nameUI != null && _nameUI.gameObject.activeSelf)
                _nameUI.gameObject.SetActive(false);
            if (_monsterNameUI != null && _monsterNameUI.gameObject.activeSelf)
                _monsterNameUI.gameObject.SetActive(false);
            if (_monsterLevelUI != null && _monsterLevelUI.gameObject.activeSelf)
                _monsterLevelUI.gameObject.SetActive(false);
            if (_levelUI != null && _levelUI.gameObject.activeSelf)
                _levelUI.gameObject.SetActive(false);
            if (_timerUI != null && _timerUI.gameObject.activeSelf)
                _timerUI.gameObject.SetActive(false);
            if (_wonderUI != null && _wonderUI.gameObject.activeSelf)
                _wonderUI.gameObject.SetActive(false);
            if (_wonderTitleUI != null && _wonderTitleUI.gameObject.activeSelf)
                _wonderTitleUI.gameObject.SetActive(false);
            if (_waiter != null && _waiter.gameObject.activeSelf)
                _waiter.gameObject.SetActive(false);
            return;
        }
        // Positions are refreshed when the anchor has moved more than about 0.22 pixels (squared
        // distance 0.05), or after UpdateLocationInfoOffset. _oldUIPos only moves on a refresh, so
        // slow drift adds up until it crosses the threshold.
        bool updatePos = _forceUpdateUIPos || (checkOffScreenPosition - _oldUIPos).sqrMagnitude > 0.05f;
        _forceUpdateUIPos = false;
        if (updatePos)
        {
            _oldUIPos = checkOffScreenPosition;
        }
        // Each widget method raises forceUpdatePos when it pops or reactivates its widget,
        // repositions the widget if forced or moved, and then clears the flag for the next method.
        bool forceUpdatePos = false;
        UpdateUIBookmarkPosition(ref forceUpdatePos, updatePos);
        UpdateUINamePosition(ref forceUpdatePos, updatePos, checkOffScreenPosition);
        UpdateUIMonsterPosition(ref forceUpdatePos, updatePos, checkOffScreenPosition);
        UpdateUITimerPosition(ref forceUpdatePos, updatePos, checkOffScreenPosition);
        UpdateUILevelPosition(ref forceUpdatePos, updatePos);
        UpdateUIWonderPosition(ref forceUpdatePos, updatePos);
        UpdateUIWonderTitlePosition(ref forceUpdatePos, updatePos);
        UpdateUIWaiterPosition(ref forceUpdatePos, updatePos);
    }

    private void UpdateUIBookmarkPosition(ref bool forceUpdatePos, bool updatePos)
    {
        if (!isBookmark)
            return;
        if (_bookmarkUI == null)
        {
            _bookmarkUI = _bookmarkPool.Pop();
            _bookmarkUI.SetBookmark(bookmarkType);
            forceUpdatePos = true;
        }
        else
        {
            if (!_bookmarkUI.gameObject.activeSelf)
            {
                _bookmarkUI.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            // Bookmark, level and wonder widgets are placed from world points at model-derived
            // offsets rather than at the anchor.
            Vector3 bookmarkPosition = _cachedTransform.position + _bookmarkOffset;
            Vector3 bookmarkUIPosition = Camera.main.WorldToScreenPoint(bookmarkPosition);
            _bookmarkUI.UpdatePosition(bookmarkUIPosition);
        }
        forceUpdatePos = false;
    }

    private void UpdateUINamePosition(ref bool forceUpdatePos, bool updatePos, Vector3 nameUIPosition)
    {
        if (!isName)
            return;
        if (_nameUI == null)
        {
            _nameUI = _namePool.Pop();
            _nameUI.Init(usr, ally);
            forceUpdatePos = true;
        }
        else
        {
            if (!_nameUI.gameObject.activeSelf)
            {
                _nameUI.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            _nameUI.UpdatePosition(nameUIPosition);
        }
        forceUpdatePos = false;
    }

    /// <summary>
    /// The monster name and level widgets are popped and reactivated together, keyed on the name
    /// widget. The name sits at the anchor and the level at _levelOffset.
    /// </summary>
    private void UpdateUIMonsterPosition(ref bool forceUpdatePos, bool updatePos, Vector3 nameUIPosition)
    {
        if (!isMonster)
            return;
        if (_monsterNameUI == null)
        {
            _monsterNameUI = _monsterNamePool.Pop();
            _monsterNameUI.Init(_locationData);
            _monsterLevelUI = _monsterLevelPool.Pop();
            _monsterLevelUI.Init(_level, _locationData);
            forceUpdatePos = true;
        }
        else
        {
            if (!_monsterNameUI.gameObject.activeSelf)
            {
                _monsterNameUI.gameObject.SetActive(true);
                _monsterLevelUI.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            _monsterNameUI.UpdatePosition(nameUIPosition);
            Vector3 levelPosition = _cachedTransform.position + _levelOffset;
            Vector3 levelUIPosition = Camera.main.WorldToScreenPoint(levelPosition);
            _monsterLevelUI.UpdatePosition(levelUIPosition);
        }
        forceUpdatePos = false;
    }

    private void UpdateUITimerPosition(ref bool forceUpdatePos, bool updatePos, Vector3 nameUIPosition)
    {
        if (!isTimer)
            return;
        if (_timerUI == null)
        {
            _timerUI = _locTimerPool.Pop();
            _timerUI.Init(_locationData);
            forceUpdatePos = true;
        }
        else
        {
            if (!_timerUI.gameObject.activeSelf)
            {
                _timerUI.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            _timerUI.UpdatePosition(nameUIPosition);
        }
        forceUpdatePos = false;
    }

    /// <summary>
    /// Skipped while a monster's death is playing, so the lair level appears only after
    /// DestroyMonster. Unlike the other methods, it leaves forceUpdatePos as it is, so a level
    /// widget just shown also forces the wonder, wonder-title and waiter updates that follow.
    /// </summary>
    private void UpdateUILevelPosition(ref bool forceUpdatePos, bool updatePos)
    {
        if (!isLevel || _destroyingMonster != null)
            return;
        if (_levelUI == null)
        {
            _levelUI = _levelPool.Pop();
            _levelUI.Init(_level, locationType, _locationData.Point.Y);
            forceUpdatePos = true;
        }
        else
        {
            if (!_levelUI.gameObject.activeSelf)
            {
                _levelUI.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            Vector3 levelPosition = _cachedTransform.position + _levelOffset;
            Vector3 levelUIPosition = Camera.main.WorldToScreenPoint(levelPosition);
            _levelUI.UpdatePosition(levelUIPosition);
        }
    }

    private void UpdateUIWonderPosition(ref bool forceUpdatePos, bool updatePos)
    {
        if (!isWonder)
            return;
        if (_wonderUI == null)
        {
            _wonderUI = _wonderNamePool.Pop();
            _wonderUI.Init(usr, ally);
            forceUpdatePos = true;
        }
        else
        {
            if (!_wonderUI.gameObject.activeSelf)
            {
                _wonderUI.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            Vector3 wonderPosition = _cachedTransform.position + _wonderNameOffset;
            Vector3 wonderUIPosition = Camera.main.WorldToScreenPoint(wonderPosition);
            _wonderUI.UpdatePosition(wonderUIPosition);
        }
        forceUpdatePos = false;
    }

    private void UpdateUIWonderTitlePosition(ref bool forceUpdatePos, bool updatePos)
    {
        if (!isWonderTitle)
            return;
        if (_wonderTitleUI == null)
        {
            _wonderTitleUI = _wonderTitlePool.Pop();
            _wonderTitleUI.Init(_locationData);
            forceUpdatePos = true;
        }
        else
        {
            if (!_wonderTitleUI.gameObject.activeSelf)
            {
                _wonderTitleUI.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            Vector3 wonderPosition = _cachedTransform.position + _wonderNameOffset;
            Vector3 wonderUIPosition = Camera.main.WorldToScreenPoint(wonderPosition);
            // Example on a 1080x1920 screen: aspectCorrect is 1. With the title at mid-height the
            // factor is 0.75, and with CameraDistance 4 it becomes 0.375, so the title moves 630 *
            // 0.375 = 236.25 along y.
            var aspectCorrect = (0.5625f / ((float) Screen.width / Screen.height));
            //in the lower part of the screen we should scale down the whole thing, because of wonder title.
            var scalingFactor = aspectCorrect * (0.5f + 0.5f * Mathf.Clamp01(1f - wonderUIPosition.y / Screen.height));
            if (CameraHelper.Instance)
            {
                scalingFactor *= 2.0f / CameraHelper.Instance.CameraDistance;
            }
            _wonderTitleUI.UpdatePosition(wonderUIPosition);
            _wonderTitleUI.transform.localPosition += _wonderTitleGlobalOffset * scalingFactor;
        }
        forceUpdatePos = false;
    }
    
    /// <summary>
    /// The waiter widget sits on the tile's own position and appears only while monster information
    /// is awaited.
    /// </summary>
    private void UpdateUIWaiterPosition(ref bool forceUpdatePos, bool updatePos)
    {
        if (!isWaiter)
            return;
        if (_waiter == null)
        {
            _waiter = _waiterPool.Pop();
            forceUpdatePos = true;
        }
        else
        {
            if (!_waiter.gameObject.activeSelf)
            {
                _waiter.gameObject.SetActive(true);
                forceUpdatePos = true;
            }
        }

        if (forceUpdatePos || updatePos)
        {
            Vector3 waiterPosition = _cachedTransform.position;
            Vector3 waiterUIPosition = Camera.main.WorldToScreenPoint(waiterPosition);
            if (_waiter != null) _waiter.UpdatePosition(waiterUIPosition);
        }
        forceUpdatePos = false;
    }

    /// <summary>
    /// Works out which labels the tile should show, and the icon flags for its level, from the
    /// current data and owner. Widgets no longer wanted go back to their pools, and widgets already
    /// shown are re-initialised. New widgets are popped later by UpdateUIPosition.
    /// </summary>
    private void InitNameAndLevelUI()
    {
        if (_locationData == null)
            return;
        // The level label is shown for any positive level, except on monsters, whose level is part
        // of the monster widgets.
        isLevel = _level > 0 && !(_type == LocationType.Monster);
        locationType = LocationUILevel.IconType.Empty;

        // Phantom cities hide the name, and also the level unless they belong to the current user.
        // This reads User.Id, so a phantom tile must have an owner.
        if (_locationData.Type == LocationType.CityPhantom)
        {
            if (_locationData.User.Id != CoreBase.Game.User.Id)
            {
                isLevel = false;
                _levelPool.PushAndNull(ref _levelUI);
            }
            isName = false;
            _namePool.PushAndNull(ref _nameUI);
        }

        // Every type except City and Resource carries the Resource icon flag, so a Lair starts as
        // Empty|Resource before any ownership flag is added.
        if (_locationData.Type != LocationType.City && _locationData.Type != LocationType.Resource)
            locationType |= LocationUILevel.IconType.Resource;

        if (_type == LocationType.Monster)
        {
            if (_monsterNameUI != null)
                _monsterNameUI.Init(_locationData);
            if (_monsterLevelUI != null)
                _monsterLevelUI.Init(_level, _locationData);
            isMonster = true;
        }
        else
        {
            isMonster = false;
            _monsterNamePool.PushAndNull(ref _monsterNameUI);
            _monsterLevelPool.PushAndNull(ref _monsterLevelUI);
        }

        if (_type == LocationType.GoldMine || DataHelper.IsSpecialRevengeLocation(_locationData))
        {
            if (_timerUI != null)
                _timerUI.Init(_locationData);
            isTimer = true;
        }
        else
        {
            isTimer = false;
            _locTimerPool.PushAndNull(ref _timerUI);
        }

        // Ownership flags: Me for the user's own tiles that are not Resource; Ally when both
        // alliances are known (non-zero id) and match; Enemy otherwise. The user's own Resource
        // tiles fall through to the alliance test, so they show Ally when the user is in an
        // alliance and Enemy when not.
        if (usr != null)
        {
            var Me = CoreBase.Game.User;
            if (usr.Id == Me.Id && _locationData.Type != LocationType.Resource)
            {
                locationType |= LocationUILevel.IconType.Me;
            }
            else
            {
                var myAlly = Me.Alliance;
                if (ally != null && ally.Id != 0 && myAlly != null)
                {
                    if (ally.Id == myAlly.Id)
                        locationType |= LocationUILevel.IconType.Ally;
                    else
                        locationType |= LocationUILevel.IconType.Enemy;
                }
                else
                    locationType |= LocationUILevel.IconType.Enemy;
            }

            // Only owned City tiles show a name.
            isName = _locationData.Type == LocationType.City;
            if (isName && _nameUI != null)
                _nameUI.Init(usr, ally);
        }
        else
        {
            isName = false;
            _namePool.PushAndNull(ref _nameUI);
        }
        // Empty and rune-stone tiles with no name drop the level and return here, skipping the
        // wonder and waiter steps.
        if (_locationData.Type == LocationType.RuneStone || _locationData.Type == LocationType.Empty)
        {
            if (!isName)
            {
                isLevel = false;
                _levelPool.PushAndNull(ref _levelUI);
                return;
            }
        }
        if (_levelUI != null)
            _levelUI.Init(_level, locationType, LocationData.Point.Y);

        if (ally != null)
        {
            isWonder = false;
        }
        else
        {
            isWonder = false;
            _wonderNamePool.PushAndNull(ref _wonderUI);
        }

        // The wonder title is always off after this; the waiter widget is kept only while monster
        // information is still awaited.
        isWonderTitle = false;
        if (!isWaiter)
            _waiterPool.PushAndNull(ref _waiter);
    }

    /// <summary>
    /// Looks up the bookmark for the current point. If there is one, the tile is reactivated,
    /// because Update would otherwise switch off a tile with no data, and isBookmark lets
    /// UpdateUIPosition pop the widget. An existing widget only receives the new bookmark type.
    /// </summary>
    public void UpdateBookmark()
    {
        if (_point == null)
        {
            isBookmark = false;
            _bookmarkPool.PushAndNull(ref _bookmarkUI);
            return;
        }
        BookmarkData bkm = DataHelper.GetBookmark(_point);
        if (bkm == null)
        {
            isBookmark = false;
            _bookmarkPool.PushAndNull(ref _bookmarkUI);
            return;
        }
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        bookmarkType = bkm.Type;
        isBookmark = true;

        if (_bookmarkUI != null)
            _bookmarkUI.SetBookmark(bookmarkType);
    }

    /// <summary>
    /// The gold-mine and revenge timer ends once GoldMineKbLeftTime drops to 1 or below. The widget
    /// is then hidden and returned, and isTimer is cleared, so it is not popped again until
    /// InitNameAndLevelUI sets the flag.
    /// </summary>
    private void UpdateLocationTimer()
    {
        if (!isTimer)
            return;
        if (_locationData.GoldMineKbLeftTime > 1)
            return;
        isTimer = false;
        if (_timerUI != null && _timerUI.gameObject)
            _timerUI.gameObject.SetActive(false);
        _locTimerPool.PushAndNull(ref _timerUI);
    }

    /// <summary>
    /// Reads pivot children from the model: "lvl" for the level label, "flag" for the bookmark, and
    /// "monstr" for the attackable monster. Offsets are stored as world-space differences from the
    /// tile, and a missing pivot falls back to the default with a warning. The Animation is looked
    /// up only when "monstr" exists, so tiles without it ignore attack events.
    /// </summary>
    public void UpdateLocationInfoOffset()
    {
        _forceUpdateUIPos = true;
        if (_lastModel == null)
        {
            _levelOffset = Vector3.zero;
            _bookmarkOffset = _defaultBookmarkOffset;
            return;
        }
        Transform modelTransform = _lastModel.transform;
        var levelPivot = modelTransform.Find("lvl");
        if (levelPivot != null)
        {
            _levelOffset = levelPivot.position - _cachedTransform.position;
        }
        else
        {
            _levelOffset = Vector3.zero;
            CoreBase.LogWarning("No level pivot:" + (_skin == null ? string.Empty : _skin));
        }
        var flagPivot = modelTransform.Find("flag");
        if (flagPivot != null)
        {
            _bookmarkOffset = flagPivot.position - _cachedTransform.position;
        }
        else
        {
            _bookmarkOffset = _defaultBookmarkOffset;
            CoreBase.LogWarning("No flag pivot:" + (_skin == null ? string.Empty : _skin));
        }
        _monsterTransform = modelTransform.Find("monstr");
        if (_monsterTransform != null)
            _monsterAnimation = modelTransform.GetComponentInChildren<Animation>();
    }

    /// <summary>
    /// Scale of the highlight renderer; the tile at (256, 512) uses twice this value.
    /// </summary>
    public const float LOCATION_SIZE = 0.1767767f;
    /// <summary>
    /// Uniform scale applied to every instantiated model in SkinLoadedCallback.
    /// </summary>
    private const float MODEL_SIZE = 0.0012f;
    /// <summary>
    /// Each pool size is passed both when the pool is created and to Prepare.
    /// </summary>
    private const int BOOKMARK_POOL_SIZE = 15;
    private const int NAME_POOL_SIZE = 50;
    private const int WONDER_NAME_POOL_SIZE = 1;
    private const int LEVEL_POOL_SIZE = 50;
    private const int DOME_POOL_SIZE = 20;
    private const int GREEN_POOL_SIZE = 10;
    private const int WAITER_POOL_SIZE = 10;
    /// <summary>
    /// Added to the dome's local z in EnableDome.
    /// </summary>
    private const float MINIMAL_DISTANCE = -0.01f;

    private static Quaternion modelRotation = Quaternion.Euler(0, -180, -45);

    /// <summary>
    /// Bookmark offset used until a model with a "flag" pivot has loaded.
    /// </summary>
    private static readonly Vector3 _defaultBookmarkOffset = new Vector3(0.086f, 0.029f, 0.0f);
    /// <summary>
    /// Local-space anchor for the visibility test and for placing the name, monster-name and timer
    /// widgets.
    /// </summary>
    private static readonly Vector3 _nameOffset = new Vector3(0.0f, -0.1f, 0.0f);

    /// <summary>
    /// Static, so one highlight material is shared by every tile, taken from the first
    /// SharedMaterial found.
    /// </summary>
    static private Material _sharedMaterial;
    public Material SharedMaterial;
    /// <summary>
    /// Highlight renderer; it is enabled only during the click fade.
    /// </summary>
    public MeshRenderer rdr;
    private Coroutine _clickAnimationCoroutine;
    private bool _playing;
    /// <summary>
    /// Exposed through Point; SetEmptyLocation writes into this object.
    /// </summary>
    private Point _point;
    protected LocationType _type;
    protected LocationData _locationData;
    protected int _level;
    private bool needResetScale = false;

    private Vector3 rdrLocalPosition;
    private Vector3 _oldUIPos = Vector3.zero;

    private Transform _shield;
    private Transform _shadow;
    /// <summary>
    /// Model instance currently shown; it belongs to this tile and is destroyed when replaced.
    /// </summary>
    private GameObject _lastModel;
    /// <summary>
    /// Path of the model last requested; loads for any other path are dropped.
    /// </summary>
    private string _skin;
    private bool _forceUpdateUIPos;
    private GameObject _domeObject;
    /// <summary>
    /// End of the current dome boost, compared against DateTime.Now.
    /// </summary>
    private DateTime _domeEnd = DateTime.MinValue;
    private bool _domeEnabled;
    private GameObject _greenObject;

    /// <summary>
    /// Frame and attacker of the last accepted attack; both start at -1.
    /// </summary>
    private int _attackedFrame = -1;
    private int _attackerId = -1;
    private Transform _monsterTransform;
    private Animation _monsterAnimation;
    /// <summary>
    /// Set while the shown model is a monster; SetLairLocation reads it to decide whether to play
    /// the death animation.
    /// </summary>
    private bool _needDestroyMonster;
    /// <summary>
    /// Old monster model kept alive outside _lastModel during its two-second death.
    /// </summary>
    private GameObject _destroyingMonster;

    /// <summary>
    /// Pools are static and shared by all tiles; InitPool creates them and Clear empties them.
    /// </summary>
    private static PoolHelper<LocationUIBookmark> _bookmarkPool = null;
    private static PoolHelper<LocationUIName> _namePool = null;
    private static PoolHelper<LocationUIMonsterName> _monsterNamePool = null;
    private static PoolHelper<LocationUILevel> _levelPool = null;
    private static PoolHelper<LocationUIMonsterLevel> _monsterLevelPool = null;
    private static PoolHelper<LocationUITimer> _locTimerPool = null;
    private static PoolHelper<GameObject> _domePool = null;
    private static PoolHelper<GameObject> _greenPool = null;
    private static PoolHelper<LocationUIWonderName> _wonderNamePool = null;
    private static PoolHelper<LocationUIWonderTitle> _wonderTitlePool = null;
    private static PoolHelper<LocationUIWaiter> _waiterPool = null;

    /// <summary>
    /// Label visibility margins, computed once in Awake from the screen size at that moment.
    /// </summary>
    private static float minHOffset;
    private static float maxHOffset;
    private static float maxVOffset;
    private static float minVOffset;

    private Vector3 _bookmarkOffset = _defaultBookmarkOffset;
    private Vector3 _levelOffset = Vector3.zero;


    private Vector3 _wonderNameOffset = new Vector3(0.0f, -0.23f, 0.0f);
    /// <summary>
    /// Offset of the wonder title in screen units, scaled each refresh in
    /// UpdateUIWonderTitlePosition.
    /// </summary>
    private Vector3 _wonderTitleGlobalOffset = new Vector3(0.0f, 630f, 0.0f);
    #region UI

    private LocationUIBookmark _bookmarkUI;
    private bool isBookmark;
    private int bookmarkType;
    private LocationUITimer _timerUI;
    private LocationUIMonsterLevel _monsterLevelUI;
    private LocationUILevel _levelUI;
    private bool isLevel;
    /// <summary>
    /// Flag combination passed to the level widget; InitNameAndLevelUI rebuilds it.
    /// </summary>
    private LocationUILevel.IconType locationType = LocationUILevel.IconType.Empty;
    private LocationUIName _nameUI;
    private LocationUIMonsterName _monsterNameUI;
    private LocationUIWonderName _wonderUI;
    private LocationUIWonderTitle _wonderTitleUI;
    private LocationUIWaiter _waiter;
    private bool isName;
    private bool isMonster;
    private bool isTimer;
    private bool isWonder;
    private bool isWonderTitle;

    #endregion

    private Data.UserData usr;
    private Data.AllianceData ally;
    private Transform _cachedTransform;
    private Matrix4x4 _localToWorldMatrix = Matrix4x4.identity;

    /// <summary>
    /// Static switches: the pools are built once, refilled after Clear, and the margins are
    /// computed once.
    /// </summary>
    static bool needInitPool = true;
    static bool needPreparePool = true;
    static bool needCalcOffset = true;
    /// <summary>
    /// Set while monster information is missing; it shows the waiter widget and makes SetLocation
    /// rerun fully with the same data.
    /// </summary>
    private bool isWaiter;
}

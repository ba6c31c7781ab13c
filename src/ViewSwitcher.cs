/*
 * Switches the game between the city, world, kingdoms and alliance-city map views. SetCurrentView
 * maps a location type to a view, and ActivateView starts one switching coroutine that covers the
 * screen, deactivates the old view, frees memory, activates the new one and uncovers the screen,
 * raising Changed once the new view is active. Awake registers the instance and waits for the game
 * to be ready before showing the city view and following GUI location changes. IsSwitching and the
 * waiting indicator are set when a switch starts and cleared when the change screen closes.
 */
using System.Collections;
using System.Collections.Generic;
using BundleCaching;
using static Ngui;
using UnityEngine;

public class ViewSwitcher : MonoBehaviour
{
    #region Variables

    public static ViewSwitcher Instance { get; private set; }

    public MapView CityView;
    public MapView WorldView;
    public MapView KingdomsView;
    public MapView AllianceCityView;
    public MapView CurrentView;

    public GUILocationType CurrentViewType = GUILocationType.City;
    private IEnumerator _activeSwitchCoroutine;

    public event EmptyHandler Changed;

    public bool IsSwitching 
    { get; set; }

    #endregion

    #region CloseChangeScreen

    /// <summary>
    /// Opens the change screen and waits 0.8 seconds for its animation.
    /// </summary>
    public IEnumerator ShowChangeScreenAnimation()
    {
        gui.Common.ChangeScreenState = ChangeScreenState.Open;
        yield return new WaitForSeconds(0.8f);
    }

    public IEnumerator CloseChangeScreenAnimation()
    {
        // Animates closing only when the screen is past Idle in ChangeScreenState order; the
        // switching flag and waiting indicator are cleared either way.
        if (gui.Common.ChangeScreenState > ChangeScreenState.Idle)
        {
            yield return new WaitForSeconds(0.2f);
            gui.Common.ChangeScreenState = ChangeScreenState.Close;
            yield return new WaitForSeconds(0.7f);
            gui.Common.ChangeScreenState = ChangeScreenState.Idle;
        }

        IsSwitching = false;
        gui.Waiting.Visible = false;
    }

    #endregion

    #region ForceSetCurrentView

    public void SetCurrentView(GUILocationType type, bool playMusic = true, bool force = false)
    {
        // The framerate is set from CityMapStaticFramerate whichever view is chosen.
        Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate; 
        CurrentViewType = type;
        switch (CurrentViewType)
        {
            case GUILocationType.City:
                ActivateView(CityView, playMusic, force); 
                break;

            case GUILocationType.World:
                ActivateView(WorldView, playMusic, force);
                CoreBase.Game.BuildingManager.StopBuildingMode();
                break;

            case GUILocationType.Kingdoms:                
                CoreBase.Game.BuildingManager.StopBuildingMode();
                // Marking the list expired before requesting it lets ActivateViewCoroutine wait
                // for the reply before activating the kingdoms view.
                CoreBase.Game.KingdomManager.IsKingdomListExpired = true;
                CoreBase.Server.Kingdom.RequestKingdoms();
                ActivateView(KingdomsView, playMusic, force); 
                break;
            case GUILocationType.AllianceCity:
                ActivateView(AllianceCityView, playMusic, force);
                break;
        }
    }

    #endregion

    #region Private
    
    /// <summary>
    /// Two overloads match the signatures of different march-manager events; both just re-pick the
    /// map music.
    /// </summary>
    private void MarchChanged(UpdateTypes type, int v2, List<string> v3)
    {
        PlayMapMusic();
    }

    private void MarchChanged(UpdateTypes type, List<string> v3)
    {
        PlayMapMusic();
    }

    protected void PlayMapMusic()
    {
        // The city always plays city_map; other views play the attack track while
        // Helper.IsHasSomeMarch reports a march, else global_map.
        SoundManager.Instance.PlayMusicByNameWithFadeInOut(CurrentViewType == GUILocationType.City
            ? "city_map"
            : Helper.IsHasSomeMarch()
                ? "global_map_attack"
                : "global_map");
    }


    private void ActivateView(MapView view, bool playMusic, bool force)
    {
        // Re-selecting the current view is ignored unless force is set.
        if (!force && view == CurrentView)
        {
            return;
        }

        gui.Waiting.Visible = true;

        // March events are followed only outside the city view, where the music depends on
        // marches.
        if (view == CityView)
        {
            CoreBase.Game.MarchManager.QueueChanged -= MarchChanged;
            CoreBase.Game.MarchManager.ReinforceChanged -= MarchChanged;
            CoreBase.Game.MarchManager.DefenceChanged -= MarchChanged;
            CoreBase.Game.MarchManager.ForeignMarchChanged -= MarchChanged;
        }
        else
        {
            CoreBase.Game.MarchManager.QueueChanged += MarchChanged;
            CoreBase.Game.MarchManager.ReinforceChanged += MarchChanged;
            CoreBase.Game.MarchManager.DefenceChanged += MarchChanged;
            CoreBase.Game.MarchManager.ForeignMarchChanged += MarchChanged;
        }

        IsSwitching = true;

        if (_activeSwitchCoroutine != null)
        {
            StopCoroutine(_activeSwitchCoroutine);
        }

        // The enumerator is stored so the next switch can stop this one midway.
        StartCoroutine(_activeSwitchCoroutine = ActivateViewCoroutine(view, playMusic));
    }

    protected virtual IEnumerator ActivateViewCoroutine(MapView nextView, bool playMusic)
    {
        yield return null;

        // When a load screen is already up, this switch neither opens nor closes the change
        // screen.
        var controlLoadScreen = !gui.LoadScreenPanel.Visible;

        if (controlLoadScreen)
        {
            yield return ShowChangeScreenAnimation();
        }

        if (playMusic) PlayMapMusic();
        
        if (CurrentView != null)
        {
            // Driving the view's enumerator by hand makes its waits part of this coroutine, so
            // stopping the switch also stops the deactivation.
            var deactivation = CurrentView.ChangeActiveState(false);
            while (deactivation.MoveNext())
            {
                yield return deactivation.Current;
            }

            // Cache flush, GC and UnloadUnusedAssets run between the two views so the old view's
            // assets can be released before the new one activates.
            BundleCache.Instance.Flush();
        }

        CoreBase.GCCollect();
        
        yield return Resources.UnloadUnusedAssets();
        if (nextView is global::KingdomsView)
        {
            var counter = 0;
            // Waits in 0.2-second steps for the kingdom list reply, giving up after 16 steps,
            // about 3.2 seconds.
            while (CoreBase.Game.KingdomManager.IsKingdomListExpired)
            {
                yield return new WaitForSeconds(0.2f);
                if (++counter > 15)
                {
                    break;
                }
            }
        }

        CurrentView = nextView;

        if (CurrentView != null)
        {
            var activation = CurrentView.ChangeActiveState(true);
            while (activation.MoveNext())
            {
                yield return activation.Current;
            }
        }

        var cityViewV2 = CurrentView as CityView_v2;
        if (cityViewV2 != null)
        {
            // A CityView_v2 is waited on until its sprites exist; the load screen is hidden only
            // while the game socket is connected.
            while (!cityViewV2.IsSpritesExist)
            {
                yield return null;
            }

            if (CoreBase.Socket.IsGameConnected)
            {
                gui.LoadScreenPanel.Visible = false;
            }
        }

        CallChanged();

        // Views that don't hide clouds end here, leaving the change screen, IsSwitching and the
        // waiting indicator as they are.
        if (CurrentView != null && !CurrentView.HideClouds)
        {
            _activeSwitchCoroutine = null;
            yield break;
        }

        yield return new WaitForSeconds(0.2f);

        if (controlLoadScreen)
        {
            yield return CloseChangeScreenAnimation();
        }

        IsSwitching = false;
        gui.Waiting.Visible = false;

        _activeSwitchCoroutine = null;
        _activeSwitchCoroutine = null;
    }

    protected virtual void CallChanged()
    {
        EmptyHandler handler = Changed;
        if (handler != null) handler();
    }

    private void Awake()
    {
        Instance = this;
        // Init waits for CoreBase.Game to be ready before the first SetCurrentView, so no view is
        // switched during Awake.
        StartCoroutine(Init());
    }

    public void InitViews()
    {
        CityView.Init();
        WorldView.Init();
        KingdomsView.Init();
        // AllianceCityView is optional; the other three views must be assigned.
        if (AllianceCityView != null)
        {
            AllianceCityView.Init();
        }
    }

    private IEnumerator Init()
    {
        while (CoreBase.Game == null || !CoreBase.Game.IsReady)
        {
            yield return null;
        }

        CoreBase.Game.GameStarted += GameStartedHandler;
        SetCurrentView(GUILocationType.City, false);

        CoreBase.GuiManager.LocationChanged += LocationChangedHandler;
        CoreBase.Game.GameStopped += GameStoppedHandler;
        
        
    }

    private void GameStartedHandler()
    {
    }

    private void LocationChangedHandler()
    {
        SetCurrentView(CoreBase.GuiManager.GuiLocation);
    }

    protected virtual void GameStoppedHandler()
    {
        // Resets the GUI location to City and switches there without music.
        CoreBase.GuiManager.GuiLocation = GUILocationType.City;
        SetCurrentView(GUILocationType.City, false);
    }
    
    #endregion

}

/*
 * Plays an intro cinematic and pauses it for two dialogs. Init starts the GameObject's Animation
 * and finds its "marker" child, and Update checks both every frame. When the marker becomes active
 * during playback, Update freezes the animation, switches the ambience, lowers the music and shows
 * a dialog whose button resumes playback. When the animation ends, Update shows the level banner,
 * then 1.5 seconds later a second dialog whose button invokes Callback. Each dialog appears at
 * most once, and Update does nothing until Init has run, because both branches depend on state
 * that Init sets.
 */
using System;
using UnityEngine;
using NetworkManager;


public class IntroController : MonoBehaviour
{
    /// <summary>
    /// Set by Init, so the end-of-animation branch cannot fire before playback has started.
    /// </summary>
    private bool animationWasStarted;
    private bool callbackSended;
    private bool dialogShowed;
    private bool secondDialogShowed;
    /// <summary>
    /// Invoked without a null check from the second dialog's button, so it must be assigned before
    /// the player confirms that dialog.
    /// </summary>
    public Action Callback;
    private GameObject marker;

    void Start()
    {
    }
    public void Init()
    {
        if (!GetComponent<Animation>().isPlaying)
        {
            GetComponent<Animation>().Play();
        }
        animationWasStarted = true;
        callbackSended = false;
        // The child named "marker" must exist here, or this line throws. Update pauses the
        // cinematic once this object becomes active.
        marker = gameObject.transform.FindChild("marker").gameObject;
    }

    void Update()
    {
        // dialogShowed is never reset, so a later activation of the marker in the same animation
        // does not pause it again.
        if (GetComponent<Animation>().isPlaying && marker != null && !dialogShowed && marker.activeSelf)
        {
            dialogShowed = true;
            // The state is looked up by the default clip's name and captured by the button
            // closure, which later restores its speed.
            var state = GetComponent<Animation>()[GetComponent<Animation>().clip.name];
            // Speed 0 holds the current frame, and Sample applies that pose at once instead of on
            // the next animation tick.
            state.speed = 0;
            GetComponent<Animation>().Sample();

            IntroManager.sfxSource.clip = IntroManager.introAmbience1;
            IntroManager.sfxSource.loop = true;
            IntroManager.sfxSource.Play();
            IntroManager.DecreaseMusic(0.8f);

            IntroManager.soundSource.clip = IntroManager.introDialogOpen;
            IntroManager.soundSource.Play();

            // The button handler hides the dialog and bottom panel, resumes at speed 1, replaces
            // the looping ambience with a one-shot effect and raises the music back to 1.
            TutorialScreenManager.IntroDialogTutorialScreen.Update(Language.OpeningCinematic.N1_AboutAStrangerISpeakToYouNotAsAConquerorButAsASavior, Language.Common.Help, () =>
                                                              {
                                                                  TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
                                                                  Ngui.gui.BottomPanel.Visible = false;
                                                                  state.speed = 1;
                                                                  GetComponent<Animation>().Sample();

                                                                  IntroManager.sfxSource.loop = false;
                                                                  IntroManager.sfxSource.clip = IntroManager.introSFX2;
                                                                  IntroManager.sfxSource.Play();

                                                                  IntroManager.soundSource.clip = IntroManager.introDialogClose;
                                                                  IntroManager.soundSource.Play();
                                                                  IntroManager.IncreaseMusic(1);
                                                              });

            TutorialScreenManager.Show(TutorialScreenManager.IntroDialogTutorialScreen);
        }
        // isPlaying turns false only after the first dialog resumed the clip, so this branch runs
        // once at the natural end.
        if (!GetComponent<Animation>().isPlaying && animationWasStarted && !secondDialogShowed)
        {
            secondDialogShowed = true;
            // This call only reconfigures the shared dialog screen. It is displayed later by the
            // delayed action below.
            TutorialScreenManager.IntroDialogTutorialScreen.Update(Language.OpeningCinematic.N2_ThankGodsYouHaveGivenUsSalvation, Language.Common.Agree, () =>
                                                              {
                                                                  TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
                                                                  Ngui.gui.BottomPanel.Visible = false;
                                                                  Callback();

                                                                  IntroManager.sfxSource.loop = false;
                                                                  IntroManager.sfxSource.Stop();

                                                                  IntroManager.soundSource.clip = IntroManager.introDialogClose;
                                                                  IntroManager.soundSource.Play();
                                                                  IntroManager.IncreaseMusic(1);
                                                              });

            Ngui.gui.NewHeroLevel.IntroShow(null);
            // After 1.5 seconds the banner's visibility flags are cleared, the second looping
            // ambience starts and the reconfigured dialog is shown.
            Helper.Wait(1.5f, () =>
                             {
                                 Ngui.gui.NewHeroLevel.Visible = false;
                                 Ngui.gui.NewHeroLevel.HighVisible = false;
                                 Ngui.gui.NewHeroLevel.WideVisible = false;
                                 Ngui.gui.NewHeroLevel.IsIntro = false;

                                 IntroManager.sfxSource.clip = IntroManager.introAmbience2;
                                 IntroManager.sfxSource.loop = true;
                                 IntroManager.sfxSource.Play();

                                 IntroManager.soundSource.clip = IntroManager.introDialogOpen;
                                 IntroManager.soundSource.Play();
                                 IntroManager.DecreaseMusic(0.8f);
                                 
                                 TutorialScreenManager.Show(TutorialScreenManager.IntroDialogTutorialScreen);
                             }, null);
        }
    }
}

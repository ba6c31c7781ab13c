/*
 * Shows the tutorial character scene, loaded from the Tutorial/TutorialGirlScene resource and
 * created as a child of this object, while the tutorial runs. Start waits frame by frame for
 * Ngui.gui and its InputBlockerPanel before subscribing to tutorial start and finish and to dialog
 * visibility changes. While ForceTutorialFinished is false, the existing instance is only
 * activated or deactivated. Otherwise it is created or destroyed as the dialog appears and
 * disappears.
 */
using System.Collections;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class TutorialGirlSceneSwitcher : MonoBehaviour
{
    private GameObject girl;
 
    private IEnumerator Start()
    {
        while (Ngui.gui == null || Ngui.gui.InputBlockerPanel == null)
        {
            yield return null;
        }
        TutorialManager.TutorialStarted += TutorialStartedHandler;
        TutorialManager.TutorialFinished += TutorialFinishedHandler;
        Ngui.gui.InputBlockerPanel.TutorialDialogVisibleChanged += TutorialDialogVisibleChangedHandler;
    }

    private void OnDestroy()
    {
        TutorialManager.TutorialStarted -= TutorialStartedHandler;
        TutorialManager.TutorialFinished -= TutorialFinishedHandler;
        if (Ngui.gui != null && Ngui.gui.InputBlockerPanel != null)
        {
            Ngui.gui.InputBlockerPanel.TutorialDialogVisibleChanged -= TutorialDialogVisibleChangedHandler;
        }
    }

    private void TutorialStartedHandler()
    {
        if (girl == null)
        {
            CreateGirl();
            // Visibility is synced right after creation, so the character matches the current
            // dialog state without waiting for a change event.
            TutorialDialogVisibleChangedHandler();
        }
    }

    private void TutorialFinishedHandler()
    {
        DestroyGirl();
    }
    
    private void TutorialDialogVisibleChangedHandler()
    {
        // When ForceTutorialFinished is true, the instance is created or destroyed on each dialog
        // visibility change instead of being toggled.
        bool isForceSystem = TutorialManager.Instance.ForceTutorialFinished;
        if (isForceSystem == false)
        {
            if (girl != null)
            {
                girl.SetActive(Ngui.gui.InputBlockerPanel.TutorialDialogVisible);
            }
            else
            {
                Debug.LogWarning("Tutorial girl not found");
            }
        }
        else
        {
            if (Ngui.gui.InputBlockerPanel.TutorialDialogVisible)
            {
                CreateGirl();
            }
            else
            {
                DestroyGirl();
            }
        }
    }

    private void CreateGirl()
    {
        if (girl == null)
        {
            var girlPrefab = Resources.Load<GameObject>("Tutorial/TutorialGirlScene");
            girl = Object.Instantiate(girlPrefab) as GameObject;
            girl.transform.SetParent(transform, false);
        }
    }

    private void DestroyGirl()
    {
        if (girl != null)
        {
            // After DestroyImmediate, Unity's equality check reports girl as null, so CreateGirl
            // builds a new instance the next time it is needed.
            DestroyImmediate(girl);
        }
    }

}

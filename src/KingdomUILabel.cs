/*
 * Shows a kingdom marker on the map. Init fills the labels from kingdom data and picks the own or
 * enemy background by checking whether any of the current user's cities lies in that kingdom.
 * UpdatePosition keeps the marker over a screen point. An extra-info widget fades through a tween
 * or snaps instantly, and addInfoVisible remembers the last requested state.
 */
using Data;
using UnityEngine;

public class KingdomUILabel : MonoBehaviour
{
    public GameObject MyKingdomBack;
    public GameObject EnemyKingdomBack;
    
    public UILabel KingdomId;
    public UILabel KingdomName;
    public UILabel KingName;
    public UILabel KingdomPopulation;

    public UIWidget TweenTarget;
    public UITweener Tween;

    public KingdomData Data;
    private bool addInfoVisible;

    private static Camera _camera;

    public virtual void Init (KingdomData data)
    {
        // Without a game or user, it returns before Data is stored, leaving the labels untouched.
        if (CoreBase.Game == null || CoreBase.Game.User == null) {
            return;
        }

        Data = data;

        bool isMy = false;
        foreach (var pair in CoreBase.Game.User.Cities) {
            // A city counts as inside the kingdom when the Z of its point equals the kingdom id.
            if (pair.Value.Point.Z == data.KingdomId) {
                isMy = true;
                break;
            }
        }

        SetKingdomType(isMy);

        if (KingdomId != null) {
            KingdomId.text = data.KingdomId.ToString();
        }

        if (KingdomName != null) {
            KingdomName.text = data.Name;
        }

        if (KingName != null) {
            UserData king = data.King;
            // An id below 1 is treated as having no king.
            if (king == null || king.Id < 1) {
                SetEmptyOwner();
            } else {
                AllianceData alliance = king.Alliance;
                SetOwnerName(alliance, king);
            }
        }

        if (KingdomPopulation != null) {
            SetPopulation(data);
        }
    }    

    public void UpdatePosition (Vector3 screenPosition)
    {
        // The camera is cached in a static field, taken from the first UI camera and shared by
        // every label.
        if (!_camera)
            _camera = UICamera.list[0].GetComponent<Camera>();

        // The screen point goes to world space through the UI camera, then into the panel's local
        // space, and depth is flattened.
        var pos = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
        pos.z = 0;

        var delta = pos - this.transform.localPosition;
        // Moves shorter than 0.5 units (squared length 0.25) are skipped.
        if (delta.sqrMagnitude < 0.25f)
            return;

        this.transform.localPosition = pos;
    }

    private void OnDisable ()
    {
        if (Tween != null && Tween.enabled) {
            Tween.enabled = false;
        }
    }

    public void SetAdditionalInfoVisibleForce (bool visible)
    {
        // The tween is stopped first so it cannot overwrite the alpha set below.
        if (Tween != null && Tween.enabled) {
            Tween.enabled = false;
        }

        if (TweenTarget != null) {
            TweenTarget.alpha = (visible) ? 1 : 0;
        }

        addInfoVisible = visible;
    }

    public void SetAdditionalInfoVisible (bool visible)
    {
        if (Tween != null) {
            // Plays only when the state changes, so repeated calls do not restart the tween.
            if (addInfoVisible != visible) {
                addInfoVisible = visible;
                Tween.Play(visible);
            }
        }
    }

    public void SetAsMy ()
    {
        SetKingdomType(true);
    }

    public void SetAsEnemy ()
    {
        SetKingdomType(false);
    }

    protected virtual void SetKingdomType (bool isMy)
    {
        // Each background is toggled only when its state differs, leaving exactly one active when
        // both exist.
        if (MyKingdomBack != null && (MyKingdomBack.activeSelf != isMy)) {
            MyKingdomBack.SetActive(isMy);
        }

        if (EnemyKingdomBack != null && (EnemyKingdomBack.activeSelf == isMy)) {
            EnemyKingdomBack.SetActive(!isMy);
        }
    }

    protected virtual void SetOwnerName (AllianceData ally, UserData king)
    {
        // With a valid alliance the result looks like "[TAG] KingName"; otherwise it is just the
        // name.
        KingName.text = ally == null || ally.Id < 1 ? king.Name : "[" + ally.Tag + "] " + king.Name;
    }

    protected virtual void SetEmptyOwner ()
    {
        KingName.text = Language.Common.Noo;
    }

    protected virtual void SetPopulation (KingdomData data)
    {
        KingdomPopulation.text = string.Format(Language.Kingdom_Dialog.Jarls, Helper.FormatNumberWithSeparator((double)data.LocationsCount, ","));
    }
}

/*
 * Sets up and handles one clickable building placement cell on the city map. On Start it finds its
 * optional child animation objects by name, shows the idle animation only for an enabled placement
 * while the building manager is in cell-animation mode, hides the click effects, and can attach a
 * label showing its placement id. Clicks on enabled placements are passed to the city manager with
 * this cell.
 */
using UnityEngine;

public class CellView : InteractiveMapObject
{
    public GameObject Animation;
    public int CityId = -1;
    public int PlacementId;
    public bool AllianceCityCell;

    /// <summary>
    /// Filled in Start from children of the same name; they stay null when absent, and every later
    /// toggle checks them first.
    /// </summary>
    private GameObject ClickAnimation;
    private GameObject ClickAnimationSmall;

    protected void Start()
    {
        DictionaryInfo.BuildingPlacement placement = CoreBase.Game.Dictionary.BuildingsPlacement[PlacementId];

        var animation = transform.Find("animation");
        if (animation)
        {
            // Replaces an Animation set from outside only when an "animation" child exists;
            // otherwise the existing value is kept.
            Animation = animation.gameObject;
        }

        var clickAnimation = transform.Find("clickAnimation");
        if (clickAnimation)
        {
            ClickAnimation = clickAnimation.gameObject;
        }

        var clickAnimationSmall = transform.Find("clickAnimationSmall");
        if (clickAnimationSmall)
        {
            ClickAnimationSmall = clickAnimationSmall.gameObject;
        }
        
        if (Animation)
        {
            Animation.SetActive(IsAnimationActive(placement));
        }

        if (ClickAnimation)
        {
            // Click effects start hidden and only StartClickAnimation turns the main one on.
            ClickAnimation.SetActive(false);
        }

        if (ClickAnimationSmall)
        {
            ClickAnimationSmall.SetActive(false);
        }
            

        if (CoreBase.Params.ShowPlacements)
        {
            CreatePlacementLabel();
        }
    }

    private bool IsAnimationActive(DictionaryInfo.BuildingPlacement placement)
    {
        return placement.Enabled && CoreBase.Game != null && CoreBase.Game.BuildingManager != null &&
               CoreBase.Game.BuildingManager.ShowCellsAnimationMode;
    }

    public override void OnClick()
    {
        // Clicks arriving before the game or its dictionary exist are ignored.
        if (CoreBase.Game == null
            || CoreBase.Game.Dictionary == null)
            return;

        DictionaryInfo.BuildingPlacement placement = CoreBase.Game.Dictionary.BuildingsPlacement[PlacementId];
        // Disabled placements swallow the click, so the city manager only ever sees enabled cells.
        if (!placement.Enabled)
            return;

        CoreBase.Game.CityManager.PlacementClicked(this);
    }
    
    public void StartClickAnimation()
    {
        if (ClickAnimation)
        {
            ClickAnimation.SetActive(true);
        }
    }

    public void StopClickAnimation()
    {
        if (ClickAnimation)
        {
            ClickAnimation.SetActive(false);
        }
    }

    public override void OnHover(bool hover)
    {
    }

    private void CreatePlacementLabel()
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>(@"ViewPrefabs/ViewLabel/ViewLabel"));
        if(obj == null)
            return;

        obj.name = "placementLabel";
        obj.transform.parent = transform;

        // Local offset, so the label moves with the cell it is parented to.
        obj.transform.localPosition = new Vector3(50.0f, -60.0f);
        ViewLabel cityLabel = obj.GetComponent<ViewLabel>();
        cityLabel.Init(PlacementId, false);
    }
}

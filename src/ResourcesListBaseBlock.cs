/*
 * Lays out resource amounts and item presents as centered rows of at most four entries each, under
 * a Resources caption. Subclasses supply Resources and may override Presents. If both are null or
 * empty, the block hides itself.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public abstract class ResourcesListBaseBlock : DynamicControl
{
    public class ResourceData
    {
        public ResourceType Type;
        public long Count;
    }

    protected abstract List<ResourceData> Resources { get; }

    /// <summary>
    /// A null or empty prefab falls back to the shared resources-list prefab.
    /// </summary>
    protected ResourcesListBaseBlock(string prefab = null)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "Common/ResourcesList")
    {
    }

    public Property<string> CaptionProperty = new Property<string>();
    public string Caption
    {
        get { return CaptionProperty.Value; }
        set { CaptionProperty.Value = value; }
    }

    public override UnityEngine.Transform ContentTransform
    {
        get { return Instance.transform.Find("content"); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.CommandCenter_MarchMoreDetailed_Screen.Resources;

        List<ResourceData> resources = Resources;
        List<PresentData> presents = Presents;

        if ((resources == null || resources.Count == 0) && (presents == null || presents.Count == 0))
        {
            Visible = false;
            return;
        }

        // One row variable is shared by both loops, so presents continue the last resource row.
        // For example, 6 resources and 3 presents give a row of 4, then 2 resources plus 2
        // presents, then 1 present.
        DynamicControl rowControl = null;

        if (resources != null)
        {
            foreach (ResourceData resource in resources)
            {
                if ((rowControl == null) || (rowControl.ChildCount == 4))
                {
                    rowControl = new HorizontalLayout(HorizontalAnchor.Center);
                    AddChild(rowControl);
                }

                rowControl.AddChild(new ResourcesListItem(resource));
            }
        }

        if (presents != null)
        {
            foreach (PresentData resource in presents)
            {
                if ((rowControl == null) || (rowControl.ChildCount == 4))
                {
                    rowControl = new HorizontalLayout(HorizontalAnchor.Center);
                    AddChild(rowControl);
                }

                rowControl.AddChild(new ResourcesListItem(resource));
            }
        }
    }

    /// <summary>
    /// Defaults to null, so only subclasses that override it add presents.
    /// </summary>
    protected virtual List<PresentData> Presents
    {
        get { return null; }
    }
}

/*
 * One cell of the resources grid: a formatted amount with an icon, built either from a resource
 * type or from a present.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

public class ResourcesListItem : DynamicControl
{
    public ResourcesListItem(ResourcesListBaseBlock.ResourceData resource)
        : base("Common/ResourcesListItem")
    {
        // Count holds a display string with thousands separators, not the raw number.
        Count = Helper.FormatNumberWithSeparator(resource.Count);
        SetImage(TextureProperty, CoreBase.Game.Dictionary.ClientSettings.GetResourceIconPath(resource.Type), false);
    }

    public ResourcesListItem(PresentData present)
        : base("Common/ResourcesListItem")
    {
        Count = Helper.FormatNumberWithSeparator(present.Value);
        // Only Item presents get an icon, looked up by ItemId in the item dictionary. Any other
        // present type shows its value with no texture set.
        switch (present.Type)
        {
            case PresentType.Item: SetImage(TextureProperty, CoreBase.Game.Dictionary.Items[present.ItemId].IconURL, false); break;
        }
    }

    public Property<Texture2D> TextureProperty = new Property<Texture2D>();
    public Texture2D Texture
    {
        get { return TextureProperty.Value; }
        set { TextureProperty.Value = value; }
    }

    public Property<string> CountProperty = new Property<string>();
    public string Count
    {
        get { return CountProperty.Value; }
        set { CountProperty.Value = value; }
    }
}

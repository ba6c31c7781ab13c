/*
 * Shows the icon of the dictionary's Teleport item together with a colored notice naming that
 * item. The block hides itself once a building update reports building Id 1 above level 5.
 * CreateControls subscribes to BuildingManager.Changed, and both Clean and the handler remove that
 * subscription.
 */
using System;
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using static Language;

public class DescriptionTeleportBlock : BaseBlock
{
    public DescriptionTeleportBlock()
        : base("Blocks/DescriptionTeleportBlock")
    {
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }
    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.BuildingManager.Changed -= BuildingChanged;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        DictionaryInfo.Item item = null;
        // Keeps the last dictionary entry of Teleport type. At least one such entry must exist,
        // because item is dereferenced right after the loop.
        foreach (var i in CoreBase.Game.Dictionary.Items)
        {
            if (i.Value.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.Teleport)
                item = i.Value;
        }
        SetImage(ImageProperty, item.IconURL, false);
        string formatString = "[461E1A]" + Stronghold_Dialog.AttentionForItemNoviceRelocation + "[-]";
        string SRoundedCount = "[6b3005][b]6[/b][-]";
        string SItem = string.Format("[{1}][b]{0}[/b][-]", Items.Name[item.Id], "6b3005");
        // The localized text receives the bold count 6 as argument 0 and the bold item name as
        // argument 1, all inside the outer color tag.
        Description = string.Format(formatString, SRoundedCount, SItem);
        CoreBase.Game.BuildingManager.Changed += BuildingChanged;
    }

    private void BuildingChanged(UpdateTypes v1, int v2, List<string> v3)
    {
        var b = Data.Get<BuildingData>("buildingData");
        // Reads the shared "buildingData" entry on each Update. Once Id 1 is past level 5, the
        // block hides and detaches, so later changes no longer reach it. Removing the handler
        // again in Clean then has no effect.
        if (v1 == UpdateTypes.Update && b != null && b.Level > 5 && b.Id == 1)
        {
            Visible = false;
            CoreBase.Game.BuildingManager.Changed -= BuildingChanged;
        }
    }
}

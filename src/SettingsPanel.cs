/*
 * Builds the settings dialog: a helper resolved from IoCSetup adds the borders and spacing, and a
 * SettingsControl sits in a scroll inside a background.
 */
using UnityEngine;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class SettingsPanel : CaptionPanel
{
    private ISettingsPanelHelper _helper;

    public SettingsPanel() : base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();


        // Resolved before any layout is built, because the later helper calls depend on it.
        _helper = IoCSetup.Resolve<ISettingsPanelHelper>();

        Caption = Language.Settings_Dialog.Win_Name;

        _helper.AddTopBorder(this);

        BackgroundControl background = new BackgroundControl();
        AddChild<BackgroundControl>(background);

        _helper.AddSpacing(background);

        Scroll scroll = background.AddChild<Scroll>(new Scroll());

        scroll.AddChild<SettingsControl>(new SettingsControl());

        _helper.AddBottomBorder(background);
    }

}

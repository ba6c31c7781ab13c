/*
 * Widget of account and service actions. Its caption switches between Facebook login and logout
 * depending on whether a Facebook token is stored in CoreBase.Params. Each action hides the widget
 * and hands off to CoreBase, its FacebookManager or PanelManager.
 */
using System;
using EZData;

public class MasterWidget : WidgetControl
{
    #region FacebookButtonTextProperty

    private readonly Property<String> _privateFacebookButtonTextProperty = new Property<String>();

    public Property<String> FacebookButtonTextProperty
    {
        get
        {
            return _privateFacebookButtonTextProperty;
        }
    }

    public String FacebookButtonText
    {
        get
        {
            return FacebookButtonTextProperty.GetValue();
        }

        set
        {
            FacebookButtonTextProperty.SetValue(value);
        }
    }

    #endregion

    protected override void Showed()
    {
        base.Showed();
        FacebookButtonText = String.IsNullOrEmpty(CoreBase.Params.FacebookToken) ? "Login Facebook" : "Logout Facebook";
    }

    public void GenerateNewAccount()
    {
        Visible = false;
        // A fresh GUID becomes both login ids and the token is cleared. The profile is saved
        // before BeginGame, so the new identity is stored first.
        CoreBase.Params.BaseLoginId = CoreBase.Params.LoginId = Guid.NewGuid().ToString();
        CoreBase.Params.FacebookToken = String.Empty;
        CoreBase.Game.SaveProfile();
        CoreBase.Instance.BeginGame();
    }

    public void Facebook()
    {
        Visible = false;

        // Uses the same token test as the caption in Showed, so the action matches the label
        // shown.
        if (String.IsNullOrEmpty(CoreBase.Params.FacebookToken))
        {
            CoreBase.Game.FacebookManager.Login();
        }
        else
        {
            CoreBase.Game.FacebookManager.Logout(false);
        }
    }

    public void MaintenancePanel()
    {
        PanelManager.ShowMaintenance();
        Visible = false;
    }

    public void UpdatePanel()
    {
        // Both update actions pass the same store target and differ only in the second argument,
        // false here and true below.
        PanelManager.ShowUpdate("market://details?id=com.example.app", false);
        Visible = false;
    }

    public void UpdateRequiredPanel()
    {
        PanelManager.ShowUpdate("market://details?id=com.example.app", true);
        Visible = false;
    }
}

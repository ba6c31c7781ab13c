/*
 * A search box for alliances by name. SearchClick checks the length of AllyName and raises
 * OnClickEvent with it. Changes in the input component found in the prefab are forwarded through
 * OnChangedEvent with the input's current value. InfoTitle shows either a found count or a free
 * message. Clean drops all subscribers and detaches from the input.
 */
using System;
using EZData;
using Data;


public class AllianceSearchControl : DynamicControl 
{
    //Constructor.
    public AllianceSearchControl() : base("AlliancePanel/AllianceSearchControl")
    {
    }

    //Events
    public event ParameterHandler<string> OnClickEvent;
    public event ParameterHandler<string> OnChangedEvent;

    //Fields.
    private readonly EZData.Property<string> _privateAllyNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateInfoTitleProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSearchBtnTitleProperty = new EZData.Property<string>();

    private UIInputEx _input;
    
    //Properties.
    public EZData.Property<string> AllyNameProperty { get { return _privateAllyNameProperty; } }

    public string AllyName
    {
        get { return AllyNameProperty.GetValue(); }
        set { AllyNameProperty.SetValue(value); }
    }

    public EZData.Property<string> InfoTitleProperty { get { return _privateInfoTitleProperty; } }

    public string InfoTitle
    {
        get { return InfoTitleProperty.GetValue(); }
        set { InfoTitleProperty.SetValue(value); }
    }

    public EZData.Property<string> SearchBtnTitleProperty { get { return _privateSearchBtnTitleProperty; } }

    public string SearchBtnTitle
    {
        get { return SearchBtnTitleProperty.GetValue(); }
        set { SearchBtnTitleProperty.SetValue(value); }
    }

    #region Layout Callback

    public void SearchClick()
    {
        // Accepts 1 to 20 characters inclusive. For example, an empty name or a 21-character name
        // opens the alert, and no event is raised.
        if (AllyName.Length < 1 || AllyName.Length > 20)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                                         Language.Message.YouHaveToEnterAtLeast3Symbols, 
                                         () =>
                                         {
                                             SoundManager.Instance.PlaySoundByName("window_close");
                                             PanelManager.Back();                                             
                                         }, Language.Common.Close);
            return;
        }

        if (OnClickEvent != null)
        {
            OnClickEvent(AllyName);
        }
    }

    #endregion Layout Callback

    #region Base Realization

    protected override void CreateControls()
    {
        base.CreateControls();
        // The count starts at zero until a search reports results.
        SetFindedAlliances(0);
        SearchBtnTitle = Language.Common.Search;
        // Starts empty, so a click before any typing fails the length check.
        AllyName = string.Empty;
        
        // Takes this control's own UIInputEx. If none exists, change events are never raised.
        _input = Instance.GetComponentInChildren<UIInputEx>();
        if (_input == null)
        {
            return;
        }

        _input.Changed += ChangedHandler;
    }

 
    #endregion Base Realization
    private void ChangedHandler(object sender , EventArgs e)
    {
        if (OnChangedEvent != null)
        {
            // Forwards the input component's value, not AllyName.
            OnChangedEvent(_input.value);
        }
    }

    //Внешние вызовы
    public virtual void SetFindedAlliances(int count)
    {
        InfoTitle = string.Format(Language.Alliance_PlayerNotIn_Dialog.DataClanAreUpdatedEveryHourFoundClan,
                                       "[fffaad]" + count + "[-]");
    }

    /// <summary>
    /// Replaces the whole InfoTitle with the message, wrapped in the same markup tags as the count.
    /// </summary>
    public virtual void SetMessage(string message)
    {
        InfoTitle = "[fffaad]" + message + "[-]";
    }

    public override void Clean()
    {
        base.Clean();

        // Setting the events to null removes every outside subscriber, so no callbacks reach
        // listeners after cleanup.
        OnClickEvent = null;
        OnChangedEvent = null;

        if (_input != null)
        {
            _input.Changed -= ChangedHandler;
        }
    }
}

/*
 * Shows one help request from another alliance member: their name, a message built from the
 * request type and level, the helper count out of the maximum with a matching fill fraction, and a
 * button that completes just this request on the server. All values are computed once in
 * CreateControls from the request passed to the constructor.
 */
using Data;
using UnityEngine;

public class AllianceHelpListItem : DynamicControl
{
    /// <summary>
    /// Read only in CreateControls and HelpClick; the row does not update itself when the request
    /// changes.
    /// </summary>
    private readonly AllianceHelpRequestData _request;

    #region Properties
    private readonly EZData.Property<string> _privateUserNameProperty = new EZData.Property<string>();
    public EZData.Property<string> UserNameProperty
    {
        get
        {
            return _privateUserNameProperty;
        }
    }
    public string UserName
    {
        get
        {
            return UserNameProperty.GetValue();
        }
        set
        {
            UserNameProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
    public EZData.Property<string> MessageProperty
    {
        get
        {
            return _privateMessageProperty;
        }
    }
    public string Message
    {
        get
        {
            return MessageProperty.GetValue();
        }
        set
        {
            MessageProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateHelpBtnLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> HelpBtnLabelProperty
    {
        get
        {
            return _privateHelpBtnLabelProperty;
        }
    }
    public string HelpBtnLabel
    {
        get
        {
            return HelpBtnLabelProperty.GetValue();
        }
        set
        {
            HelpBtnLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TimeTextProperty
    {
        get
        {
            return _privateTimeTextProperty;
        }
    }
    public string TimeText
    {
        get
        {
            return TimeTextProperty.GetValue();
        }
        set
        {
            TimeTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Fill fraction for the helper progress, set as helpers divided by maximum helpers.
    /// </summary>
    private readonly EZData.Property<float> _privateScrollValueProperty = new EZData.Property<float>();
    public EZData.Property<float> ScrollValueProperty
    {
        get
        {
            return _privateScrollValueProperty;
        }
    }
    public float ScrollValue
    {
        get
        {
            return ScrollValueProperty.GetValue();
        }
        set
        {
            ScrollValueProperty.SetValue(value);
        }
    }
    #endregion //Properties
    
    public AllianceHelpListItem(AllianceHelpRequestData request)
        : base("AlliancePanel/AllianceHelpItemControl")
    {
        _request = request;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        UserName = DataHelper.GetUserName(_request.User);

        string message = string.Empty;
        // Building requests above level 1 use the upgrade template with the Building word, the
        // building name and the level; level 1 or below uses the construction template. Research
        // uses the same upgrade template with the Knowledge word and the research name, indexed by
        // the research type cast to int. Any other type leaves the message empty.
        switch (_request.Type)
        {
            case Braredex.Vikings.Server.API.Dictionary.HelpType.Building:
                if (_request.Level > 1)
                {
                    message = string.Format(Language.Alliance_PlayerIn_HelpClan_Screen.HelpMeFasterUpgradeNNToNLevel,
                        Language.Alliance_PlayerIn_HelpClan_Screen.Building, DataHelper.GetBuildingName(_request.BuildingId), _request.Level);
                }
                else
                {
                    message = string.Format(Language.Alliance_PlayerIn_HelpClan_Screen.HelpMeConstructBuildingOfLevel,
                        DataHelper.GetBuildingName(_request.BuildingId), _request.Level);
                }
                break;
            case Braredex.Vikings.Server.API.Dictionary.HelpType.Research:
                message = string.Format(Language.Alliance_PlayerIn_HelpClan_Screen.HelpMeFasterUpgradeNNToNLevel
                        , Language.Alliance_PlayerIn_HelpClan_Screen.Knowledge
                        , Language.Researches.Name[(int)_request.ResearchType].Value
                        , _request.Level
                    );
                break;
        }

        Message = message;
        TimeText = string.Format("{0}/{1}", _request.HelpersCount, _request.MaxHelpers);
        // Casting to float first avoids integer division: 3 helpers of 5 gives 0.6 next to the
        // text 3/5, where integer division would give 0.
        ScrollValue = (float)_request.HelpersCount / _request.MaxHelpers;
        HelpBtnLabel = Language.Common.Help;
    }

    public void HelpClick()
    {
        SoundManager.Instance.PlaySoundByName("tap_help", string.Empty);

        // Sends the same completion call as help-all, but with a one-item list holding only this
        // request's id.
        CoreBase.Server.Alliance.HelpRequestComplete(new System.Collections.Generic.List<string>{ _request.RequestId });
    }
}

/*
 * Shows the alliance of a battle party's user in a report: its tag and name, or a warning when
 * there is none, plus a crest drawn from a semicolon-separated string. ShowAllianceInfo asks the
 * server for the alliance's details, and EnemyAllianceInfoHandler, run on the reply, opens the
 * enemy alliance panel. The handler stays attached only while a request is pending: it detaches
 * itself on the first reply, and Clean detaches it when the block is cleaned.
 */
using UnityEngine;
using EZData;

public class UserAllianceInfoBlock : ReportMailBattlePartyBlock
{
  /// <summary>
  /// Each Property below backs a bindable value the prefab reads; the plain property beside it
  /// reads and writes through GetValue and SetValue.
  /// </summary>
  private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
  private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
  private readonly Property<bool> _privateInfoExistsProperty = new Property<bool>();
  private readonly Property<string> _privateInfoTextProperty = new Property<string>();
  private readonly Property<string> _privateAllianceTextProperty = new Property<string>();
  private readonly Property<string> _privateAllianceTitleProperty = new Property<string>();

  public UserAllianceInfoBlock(bool attacker)
    : base(attacker, "UserAllianceInfoBlock")
  {
  }

  public Property<Texture2D> FormTextureProperty
  {
    get
    {
      return _privateFormTextureProperty;
    }
  }

  public Texture2D FormTexture
  {
    get
    {
      return FormTextureProperty.GetValue();
    }
    set
    {
      FormTextureProperty.SetValue(value);
    }
  }

  public Property<Texture2D> IconTextureProperty
  {
    get
    {
      return _privateIconTextureProperty;
    }
  }

  public Texture2D IconTexture
  {
    get
    {
      return IconTextureProperty.GetValue();
    }
    set
    {
      IconTextureProperty.SetValue(value);
    }
  }

  public Property<bool> InfoExistsProperty
  {
    get
    {
      return _privateInfoExistsProperty;
    }
  }

  public bool InfoExists
  {
    get
    {
      return InfoExistsProperty.GetValue();
    }
    set
    {
      InfoExistsProperty.SetValue(value);
    }
  }

  public Property<string> InfoTextProperty
  {
    get
    {
      return _privateInfoTextProperty;
    }
  }

  public string InfoText
  {
    get
    {
      return InfoTextProperty.GetValue();
    }
    set
    {
      InfoTextProperty.SetValue(value);
    }
  }

  public Property<string> AllianceTextProperty
  {
    get
    {
      return _privateAllianceTextProperty;
    }
  }

  public string AllianceText
  {
    get
    {
      return AllianceTextProperty.GetValue();
    }
    set
    {
      AllianceTextProperty.SetValue(value);
    }
  }

  public Property<string> AllianceTitleProperty
  {
    get
    {
      return _privateAllianceTitleProperty;
    }
  }

  public string AllianceTitle
  {
    get
    {
      return AllianceTitleProperty.GetValue();
    }
    set
    {
      AllianceTitleProperty.SetValue(value);
    }
  }

  public void ShowAllianceInfo()
  {
    // An alliance Id of 0 means the user has no alliance, so there is nothing to request.
    if (Party.User.Alliance.Id == 0)
      return;
    // Removing before adding keeps a single subscription when the method is called again before a
    // reply arrives.
    CoreBase.Server.Alliance.AllianceInfo -= new ParameterHandler<Data.AllianceData>(EnemyAllianceInfoHandler);
    CoreBase.Server.Alliance.AllianceInfo += new ParameterHandler<Data.AllianceData>(EnemyAllianceInfoHandler);
    CoreBase.Game.AllianceManager.GetAllianceInfo(Party.User.Alliance.Id);
  }

  public override void Clean()
  {
    base.Clean();
    CoreBase.Server.Alliance.AllianceInfo -= new ParameterHandler<Data.AllianceData>(EnemyAllianceInfoHandler);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    Victory = IsWon;
    // Alliance Id 0 shows the warning text; otherwise the label and a "[Tag] Name" title are
    // shown.
    if (Party.User.Alliance.Id == 0)
    {
      InfoExists = false;
      InfoText = (string) Language.Message.Warnings[41];
    }
    else
    {
      InfoExists = true;
      AllianceText = Language.Common.Alliance;
      AllianceTitle = "[" + Party.User.Alliance.Tag + "] " + Party.User.Alliance.Name;
    }
    // The crest is set up in both branches.
    InitCrest(Party.User.Alliance.Gerb);
  }

  private void InitCrest(string crest)
  {
    // Expects exactly four non-empty parts; anything else leaves both textures unset. Part 0 picks
    // the icon, part 2 the color and part 1 the form within that color; part 3 is checked but not
    // read here. Each value is shifted by one to get the dictionary key, so "2;0;5;7" gives icon
    // key 3, form key 1 and color key 6. Convert.ToInt32 throws a FormatException on a part that
    // is not a number.
    string[] parts = crest.Split(';');
    if (parts.Length != 4 || parts[0].Length <= 0 || (parts[1].Length <= 0 || parts[2].Length <= 0) || parts[3].Length <= 0)
      return;
    int iconKey = System.Convert.ToInt32(parts[0]) + 1;
    if (!CoreBase.Game.Dictionary.AllianceCrestsIcons.ContainsKey(iconKey))
    {
      CoreBase.LogWarning("Error - can't find icon key " + iconKey + " in crests collections!");
    }
    else
    {
      string atlasId = CoreBase.Game.Dictionary.AllianceCrestsIcons[iconKey].AssetId;
      // The icon is applied before the color lookup, so a missing color or form key still leaves
      // the icon shown.
      SetImage(IconTextureProperty, atlasId, false);
      int colorKey = System.Convert.ToInt32(parts[2]) + 1;
      if (!CoreBase.Game.Dictionary.AllianceCrestsColors.ContainsKey(colorKey))
      {
        CoreBase.LogWarning("Error - can't find color key " + colorKey + " in crests collections!");
      }
      else
      {
        // Forms are looked up inside the chosen color, so the form texture depends on both keys.
        CrestColor crestColor = (CrestColor) CoreBase.Game.Dictionary.AllianceCrestsColors[colorKey];
        int formKey = System.Convert.ToInt32(parts[1]) + 1;
        if (!crestColor.Forms.ContainsKey(formKey))
        {
          CoreBase.LogWarning("Error - can't find form key " + formKey + " in crests collections!");
        }
        else
        {
          string atlasId1 = crestColor.Forms[formKey].AssetId;
          SetImage(FormTextureProperty, atlasId1, false);
        }
      }
    }
  }

  private void EnemyAllianceInfoHandler(Data.AllianceData alliance)
  {
    // Detaching first makes this a one-shot handler for the request made in ShowAllianceInfo.
    CoreBase.Server.Alliance.AllianceInfo -= new ParameterHandler<Data.AllianceData>(EnemyAllianceInfoHandler);
    PanelData data = new PanelData();
    data.Set("allianceId", (object) alliance.Id);
    data.Set("alliance", (object) alliance);
    // The panel receives the alliance Id and the full alliance data.
    PanelManager.Instance.OpenPanel(typeof (EnemyAlliancePanel), data, -1f);
    SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
  }
}

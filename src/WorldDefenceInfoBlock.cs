/*
 * Info block shown for a location under a defence shield. It picks the text by whether the
 * location is the viewer's own and shows the DefenseShield boost icon. The detail button
 * subscribes to statistics and then requests them for the location's user. The handler
 * unsubscribes and opens the enemy player panel on its Info tab, but only if this block's panel is
 * still active.
 */
using EZData;
using UnityEngine;

public class WorldDefenceInfoBlock : DialogControl
{
    private readonly Property<string> _privateInformationTextProperty = new Property<string>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public WorldDefenceInfoBlock() : base("World/DefenceInfoBlock")
    {
    }

    public Property<string> InformationTextProperty { get { return _privateInformationTextProperty; } }

    public string InformationText
    {
        get { return InformationTextProperty.GetValue(); }
        set { InformationTextProperty.SetValue(value); }
    }

    public void DetailBtnClick()
    {
        // Subscribes before sending the request so the response cannot arrive unhandled.
        CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
        CoreBase.Game.EnemyManager.RequestStatistic(Data.WorldLocation.Data.User.Id);
    }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        InformationText = Data.WorldLocation.IsMyLocation
            ? Language.Locations_Dialog.InCityRunsPeaceTreatyAttackOrEspionageIsImpossible
            : Language.Locations_Dialog.OtherPlayerCityActiveShield;

        string path =
            CoreBase.Game.Dictionary.BoostTypes[Braredex.Vikings.Server.API.Dictionary.BoostType.DefenseShield].IconPath;
        SetImage(ImageProperty, path);
    }

    public override void Clean()
    {
        base.Clean();
        // Also unsubscribes here, in case the block is cleaned before a requested statistic
        // arrives.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
    }

    private void EnemyManager_StatisticReceived(Data.UserStatistic obj)
    {
        // Unsubscribes at once so each button click leads to at most one panel.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

        if (PanelManager.Instance.ActivePanel == ParentPanel)
            PanelManager.ShowEnemyPlayerPanel(obj, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }
}

/// <summary>
/// A captioned panel titled with the localized name of the armor's Id; it hosts the IoC-resolved
/// details content and is marked with DontCleanPanel.
/// </summary>
public class EnemyArmorDetailsPanel : CaptionPanel
{	
    public EnemyArmorDetailsPanel ()
    {
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		Caption = Language.Armors.Armors_Name[Data.ArmorData.Id];
		DontCleanPanel = true;
        AddChild(IoCSetup.Resolve<EnemyArmorDetailsContent>());
    }			
}

/*
 * Captioned panel for one boost type from panel data, titled by its localized name or else its
 * enum name, hosting the shop content.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class BoostShopPanel : CaptionPanel
{
	protected override void CreateControls() {
		base.CreateControls();
		BoostType boostType = this.Data.Get<BoostType>("BoostType", BoostType.None);
		this.Caption = (string)Language.Boosts.BoostsName[(int)boostType];
		if (string.IsNullOrEmpty(this.Caption)) {
			this.Caption = boostType.ToString();
		}
		this.AddChild(IoCSetup.Resolve<BoostShopPanelContent>(new object[0]), -1);
	}
}

/*
 * Builds the body of the jewel information dialog from three panel values: "state", the material
 * class and the jewel. Every handled state adds the jewel icon and a bonus block for the jewel's
 * boosts at that class, then a state-specific button row. Combination also passes "count" to the
 * icon, and InsertError adds an error block. Height is computed by hand because the content's size
 * is set before base.CreateControls lays the children out.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class JewelryInformationContent : VerticalDynamicContent
{
	public JewelryInformationContent() : base("EmptyControlWithBackgroundAndBorder", 768)
	{
	}
	protected override void CreateControls()
	{
		JewelryInformationDialog.JewelryInformationState data = this.GetData<JewelryInformationDialog.JewelryInformationState>("state");
		MaterialClassType data2 = this.GetData<MaterialClassType>("class");
		DictionaryInfo.Jewel data3 = this.GetData<DictionaryInfo.Jewel>("jewel");
		// This top spacer is added for every state, including unhandled ones.
		base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(22));
		base.Size.X = this.GetWidth();
		// For a value outside the switch cases, the base height is 0 and no children beyond the
		// spacer are added.
		int num = this.GetBaseHeight(data);
		switch (data)
		{
		case JewelryInformationDialog.JewelryInformationState.Information:
			base.AddChild<JewelryInformationIcon>(IoCSetup.Resolve<JewelryInformationIcon>(new object[]
			{
				data3,
				data2,
				false
			}));
			base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
			base.AddChild<JewleryInformationBonuses>(new JewleryInformationBonuses(data3.JewelsBoosts[data2]));
			base.AddChild<JewleryInformationButtons>(new JewleryInformationButtons());
			// Height = state base height + boost rows × row height, e.g. Information with 3 boosts
			// gives 507 + 3 × 34 = 609.
			base.Size.Y = (num + data3.JewelsBoosts[data2].Count * this.GetBonusHeight());
			break;
		// Combination is the only state whose icon gets the extra flag set to true and a fourth
		// argument, the "count" panel value.
		case JewelryInformationDialog.JewelryInformationState.Combination:
			base.AddChild<JewelryInformationIcon>(IoCSetup.Resolve<JewelryInformationIcon>(new object[]
			{
				data3,
				data2,
				true,
				this.GetData<int>("count")
			}));
			base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
			base.AddChild<JewleryInformationBonuses>(new JewleryInformationBonuses(data3.JewelsBoosts[data2]));
			base.AddChild<JewleryCombineButtons>(new JewleryCombineButtons());
			base.Size.Y = (num + data3.JewelsBoosts[data2].Count * this.GetBonusHeight());
			break;
		case JewelryInformationDialog.JewelryInformationState.Insert:
			base.AddChild<JewelryInformationIcon>(IoCSetup.Resolve<JewelryInformationIcon>(new object[]
			{
				data3,
				data2,
				false
			}));
			base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
			base.AddChild<JewleryInformationBonuses>(new JewleryInformationBonuses(data3.JewelsBoosts[data2]));
			base.AddChild<JewleryInsertButtons>(new JewleryInsertButtons());
			base.Size.Y = (num + data3.JewelsBoosts[data2].Count * this.GetBonusHeight());
			break;
		case JewelryInformationDialog.JewelryInformationState.Extract:
			base.AddChild<JewelryInformationIcon>(IoCSetup.Resolve<JewelryInformationIcon>(new object[]
			{
				data3,
				data2,
				false
			}));
			base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
			base.AddChild<JewleryInformationBonuses>(new JewleryInformationBonuses(data3.JewelsBoosts[data2]));
			base.AddChild<JewleryExtractButtons>(new JewleryExtractButtons());
			base.Size.Y = (num + data3.JewelsBoosts[data2].Count * this.GetBonusHeight());
			break;
		case JewelryInformationDialog.JewelryInformationState.InsertError:
		{
			JewelryStoneErrorBlock jewelryStoneErrorBlock = new JewelryStoneErrorBlock();
			base.AddChild<JewelryInformationIcon>(IoCSetup.Resolve<JewelryInformationIcon>(new object[]
			{
				data3,
				data2,
				false
			}));
			base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
			base.AddChild<JewleryInformationBonuses>(new JewleryInformationBonuses(data3.JewelsBoosts[data2]));
			base.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
			base.AddChild<JewelryStoneErrorBlock>(jewelryStoneErrorBlock);
			base.AddChild<JewleryInsertButtons>(new JewleryInsertButtons());
			// Adds the error block's preferred height to the sum, e.g. 2 boosts give 513 + error
			// height + 68.
			base.Size.Y = (num + jewelryStoneErrorBlock.PreferableSize.Y + data3.JewelsBoosts[data2].Count * this.GetBonusHeight());
			break;
		}
		}
		// Called last so the base sees the children and the size already set.
		base.CreateControls();
	}
	/// <summary>
	/// Width and heights are virtual so subclasses can resize the content without touching
	/// CreateControls.
	/// </summary>
	protected virtual int GetWidth()
	{
		return 570;
	}
	protected virtual int GetBonusHeight()
	{
		return 34;
	}
	/// <summary>
	/// Combination is 40 taller and InsertError 6 taller than the shared 507 base.
	/// </summary>
	protected virtual int GetBaseHeight(JewelryInformationDialog.JewelryInformationState state)
	{
		switch (state)
		{
		case JewelryInformationDialog.JewelryInformationState.Information:
			return 507;
		case JewelryInformationDialog.JewelryInformationState.Combination:
			return 547;
		case JewelryInformationDialog.JewelryInformationState.Insert:
			return 507;
		case JewelryInformationDialog.JewelryInformationState.Extract:
			return 507;
		case JewelryInformationDialog.JewelryInformationState.InsertError:
			return 513;
		default:
			return 0;
		}
	}
}

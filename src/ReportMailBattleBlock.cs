/*
 * Base for report-mail blocks: it prefixes the prefab name with the report block folder. It gives
 * subclasses typed access to the sections of the mail stored under the "mail" key. Each section
 * getter returns null when Data or the mail entry is missing, so callers only need to check the
 * section itself.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class ReportMailBattleBlock : DynamicControl
{
	private readonly Property<string> _privateActionTextProperty = new Property<string>();
	private readonly Property<string> _privateActionTextColorProperty = new Property<string>();

	/// <summary>
	/// A null prefabName yields just the folder path, since string concatenation treats null as
	/// empty.
	/// </summary>
	protected ReportMailBattleBlock(string prefabName = null) : base("Mail/Report/Block/" + prefabName) { }

	public Property<string> ActionTextProperty { get { return _privateActionTextProperty; } }
	public string ActionText {
		get { return ActionTextProperty.GetValue(); }
		set { ActionTextProperty.SetValue(value); }
	}

	public Property<string> ActionTextColorProperty { get { return _privateActionTextColorProperty; } }
	public string ActionTextColor {
		get { return ActionTextColorProperty.GetValue(); }
		set { ActionTextColorProperty.SetValue(value); }
	}

	protected ReportMailData Mail { get { return Data != null ? Data.Get<ReportMailData>("mail") : null; } }
	protected BattleMailData Battle { get { return Mail != null ? Mail.Battle : null; } }
	protected LootMailData Loot { get { return Mail != null ? Mail.Loot : null; } }
	protected MonsterMailData Monster { get { return Mail != null ? Mail.Monster : null; } }
	protected ResourcesMailData Resources { get { return Mail != null ? Mail.Resources : null; } }
	protected ReinforceMailData Reinforce { get { return Mail != null ? Mail.Reinforce : null; } }
}

/*
 * When controls are created, fills the hero's level and energy texts from the current city's hero.
 * It also sets EnergyValue to the hero's energy as a fraction of its maximum.
 */
using EZData;

/// <summary>The hero who would attack the invader: level and energy.</summary>
public class WorldMonsterLocationHeroBlock : DynamicControl
{
	private readonly Property<string> _privateLevelProperty = new Property<string>();
	private readonly Property<string> _privateEnergyProperty = new Property<string>();
	private readonly Property<float> _privateEnergyValueProperty = new Property<float>();

	public WorldMonsterLocationHeroBlock()
		: base("World/Monsters/WorldMonsterLocationHeroBlock")
	{
	}

	public Property<string> LevelProperty { get { return _privateLevelProperty; } }
	public string Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }

	public Property<string> EnergyProperty { get { return _privateEnergyProperty; } }
	public string Energy { get { return EnergyProperty.GetValue(); } set { EnergyProperty.SetValue(value); } }

	public Property<float> EnergyValueProperty { get { return _privateEnergyValueProperty; } }
	public float EnergyValue { get { return EnergyValueProperty.GetValue(); } set { EnergyValueProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Nothing on this chain is null-checked.
		var hero = CoreBase.Game.User.CurrentCity.Hero;
		Level = Language.InvadersReport_Dialog.Level + " " + hero.Level;
		Energy = Language.InvadersReport_Dialog.Energy + " " + hero.SpellPower + "/" + hero.SpellPowerMax;
		// For example, SpellPower 30 of 120 gives 0.25, while a maximum of 0 gives 0 instead of
		// dividing by zero. The float cast keeps the division fractional.
		EnergyValue = hero.SpellPowerMax > 0 ? hero.SpellPower / (float)hero.SpellPowerMax : 0f;
	}
}

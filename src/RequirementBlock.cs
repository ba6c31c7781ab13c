/*
 * Base class for blocks that list unmet prerequisites. A subclass passes a Condition to
 * FillRequirements. It adds one RequirementBlockItem child for each requirement that must still be
 * shown, placing the items under the prefab's "Table" child, and then calls Update.
 */
using UnityEngine;
using EZData;

public abstract class RequirementBlock : BaseBlock
{
	private readonly Property<string> _privateRequirementsTextProperty = new Property<string>();
	
	protected RequirementBlock() : base("Blocks/Requirement")
	{
	}

	public Property<string> RequirementsTextProperty  {  get { return _privateRequirementsTextProperty; } }

	public string RequirementsText
	{
		get { return RequirementsTextProperty.GetValue(); }
		set { RequirementsTextProperty.SetValue(value); }
	}
	
	public override Transform ContentTransform { get { return Instance.transform.Find("Table"); } }
	
	protected void FillRequirements(DictionaryInfo.Condition problems)
	{
		foreach (var requirement in problems.Requirements)
		{
			switch (requirement.Type)
			{
				case DictionaryInfo.RequirementType.Building:
				case DictionaryInfo.RequirementType.Research:
				{
					// Building and research requirements are added without checking whether they
					// are already met.
					AddChild(IoCSetup.Resolve<RequirementBlockItem>(requirement));
				}
					break;
					
				case DictionaryInfo.RequirementType.HeroSkill:
				{
					var heroSkillRequirement = (DictionaryInfo.HeroSkillRequirement)requirement;
					Data.HeroData heroData = CoreBase.Game.User.CurrentCity.Hero;
					
					// Hero skill rows appear only when the current city's hero lacks the skill or
					// has it below the required level. Requirement types other than these three
					// get no row.
					if (!heroData.Skills.ContainsKey(heroSkillRequirement.SkillId) || heroData.Skills[heroSkillRequirement.SkillId] < heroSkillRequirement.Level)
					{
						AddChild(IoCSetup.Resolve<RequirementBlockItem>(requirement));
					}
				}
					break;
			}
		}
		
		Update();
	}
}

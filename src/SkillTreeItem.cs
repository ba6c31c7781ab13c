/*
 * A skill tree page control that shows the free skill points of the current hero or of one of the
 * hero's sets and forwards skill clicks. CreateControls sets the block title, pushes the set id
 * into every SkillContextBinding below it and subscribes to hero changes, which refresh the point
 * counters until Clean unsubscribes. It also overrides depth assignment so that the research
 * panel's widgets keep their own depths.
 */
using System;
using Data;
using UnityEngine;
using EZData;

public class SkillTreeItem : DynamicControl
{
	public int CityId;
	public bool IsMonster;

	/// <summary>
	/// A positive value selects a hero set; the default of -1 means the hero's own skills.
	/// </summary>
	readonly int _setId;

	private readonly Property<string> _privateSkillPointsProperty = new Property<string>();
	public Property<string> SkillPointsProperty
	{
		get { return _privateSkillPointsProperty; }
	}
	public string SkillPoints
	{
		get { return SkillPointsProperty.GetValue(); }
		set { SkillPointsProperty.SetValue(value); }
	}

	private readonly Property<string> _privateSkillsBlockNameProperty = new Property<string>();
	public Property<string> SkillsBlockNameProperty
	{
		get { return _privateSkillsBlockNameProperty; }
	}
	public string SkillsBlockName
	{
		get { return SkillsBlockNameProperty.GetValue(); }
		set { SkillsBlockNameProperty.SetValue(value); }
	}

	public TabButton TreeTabButton;

	public SkillTreeItem(string prefabName, bool isMonster, int setId = -1)
		: base(prefabName)
	{
		this.IsMonster = isMonster;
		_setId = setId;
	}

	public event ParameterHandler<int> Clicked;
	/// <summary>
	/// The sound plays and the id is forwarded only when someone is subscribed; skillId must be a
	/// boxed int.
	/// </summary>
	public void Click(object skillId)
	{
		if (Clicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false);
			Clicked((int)skillId);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;

		if (IsMonster)
		{
			// These strings are stored as they are in the bound SkillsBlockName property.
			SkillsBlockName = "@skills against monster@";
		}
		else
		{
			SkillsBlockName = "@common hero skills@";
		}

		// Includes inactive bindings, so every node reads the same set's skills when it
		// initialises.
		var researchContexts = Instance.GetComponentsInChildren<SkillContextBinding>(true);
		foreach (var researchContext in researchContexts)
		{
			researchContext.SetId = _setId;
		}
		UpdatePoints();
		CoreBase.Game.HeroManager.HeroChanged += HeroChangedHandler;
	}

	public void UpdatePoints()
	{
		if (_setId > 0)
		{
			UpdateHeroSetSkillPoints();
		}
		else
		{
			UpdateSkillPoints();
		}
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Game.HeroManager.HeroChanged -= HeroChangedHandler;
	}

	private void HeroChangedHandler(int v)
	{
		UpdatePoints();
	}

	private void UpdateHeroSetSkillPoints()
	{
		var set = CoreBase.Game.User.CurrentCity.Hero.Sets[_setId];
		var points = IsMonster ? set.FreeMonsterPoints : set.FreePoints;
		SkillPoints = points.ToString();
		if (TreeTabButton != null)
		{
			// Set points go to AdditionalCounter, while the hero's own points go to Counter in
			// UpdateSkillPoints.
			TreeTabButton.AdditionalCounter = IsMonster ? set.FreeMonsterPoints : set.FreePoints;
			TreeTabButton.UpdateCounter();
		}
	}

	protected virtual void UpdateSkillPoints()
	{
		var points = IsMonster ? CoreBase.Game.User.CurrentCity.Hero.FreePointsMonster : CoreBase.Game.User.CurrentCity.Hero.FreePoints;
		SkillPoints = points.ToString();
		if (TreeTabButton != null)
		{
			TreeTabButton.Counter = points;
			TreeTabButton.UpdateCounter();
		}
	}

	/// <summary>
	/// Each widget's depth becomes the root depth plus its stored depth plus _depth; for example,
	/// 10 + 2 + 5 gives 17. The root widget and anything under "ResearchesPanel" are left alone, so
	/// the skill nodes keep the depths they set themselves.
	/// </summary>
	protected override void UpdateControlsDepth()
	{
		var researchTransform = Instance.transform.Find("ResearchesPanel");
		int mainDepth = 0;
		if (UIWidget != null)
		{
			mainDepth = UIWidget.depth;
		}
		for (int i = 0; i < _nativeWidgets.Count; i++)
		{
			DynamicControl.UIWParameter widget = _nativeWidgets[i];

			if (widget.Widget == UIWidget) { continue; }
			if (widget.Widget.transform.IsChildOf(researchTransform)) { continue; }

			widget.Widget.depth = mainDepth + widget.Depth + _depth;
		}
	}
}

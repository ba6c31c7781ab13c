/*
 * Drives one skill node of a hero skill tree inside an NGUI scroll view. Awake ensures a research
 * block skin child exists and copies its widget references into the public fields. Start, once
 * SkillId is set, measures the node's vertical extents and fills the view without loading the
 * icon. Update then shows or hides the block and its arrows as the scroll offset changes. The
 * first time the node becomes visible, it loads the icon and subscribes to hero changes, which
 * re-render level, progress, availability, shaders and label materials. Shaders and text materials
 * are cached statically and shared by every node.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SkillContextBinding : NguiCommandBinding
{
	/// <summary>
	/// Hook for subclasses, called during measurement after the research block extents are known
	/// and before the arrows are measured.
	/// </summary>
	protected virtual void InitParameters()
	{
	}

	private const string ResearchBlockSkinPath = "GUI/Dynamics/Controls/Hero/Tree/ResearchBlockSkin";

	public int SkillId;

	public UITexture Icon;

	public UILabel Level;

	public UILabel Caption;

	public UILabel LevelCaption;

	public GameObject NotLearned;

	public GameObject IsLearned;

	public GameObject IsAvailable;

	public GameObject PrerequisiteArrows;

	public AnimatedProgressBar Progress;

	public int SetId { get; set; }

	/// <summary>
	/// The skin prefab is loaded once and shared by every node that lacks its own block.
	/// </summary>
	private static UnityEngine.GameObject _researchBlockSkin;
	private static UnityEngine.Material _textMat;

	private static UnityEngine.Material TextMat
	{
		get
		{
			return _textMat ?? (_textMat = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/Text")));
		}
	}

	private static UnityEngine.Material _textMatBW;

	private static UnityEngine.Material TextMatBW
	{
		get
		{
			return _textMatBW ?? (_textMatBW = new UnityEngine.Material(UnityEngine.Shader.Find("Unlit/BW Text")));
		}
	}

	private static UnityEngine.Shader _transparentColorShader;

	private static UnityEngine.Shader TransparentColorShader
	{
		get
		{
			return _transparentColorShader ?? (_transparentColorShader = UnityEngine.Shader.Find("Unlit/Transparent Colored"));
		}
	}

	private static UnityEngine.Shader _bwShader;

	private static UnityEngine.Shader BWShader
	{
		get
		{
			return _bwShader ?? (_bwShader = UnityEngine.Shader.Find("Unlit/BW"));
		}
	}

	private HeroSkillsType _skillType;

	private HeroData _hero;

	protected DictionaryInfo.HeroSkill _dictionarySkill;

	protected int _heroSkillLevel;

	private UILabel[] _labels;

	protected string _skillIconPath;

	/// <summary>
	/// Starting at float.MinValue makes the first Update always pass the scroll-delta check.
	/// </summary>
	private float _lastScrollParameter = float.MinValue;

	public override void Start()
	{
		base.Start();
		// A node without a positive SkillId stays blank: nothing is measured and Update bails out
		// because _scrollView is never set.
		if (SkillId <= 0)
			return; // not initialized yet
		InitScrollableParameters();
		InitOnStart();
	}

	private bool _initedOnUpdate = false;
	private UIScrollView _scrollView;
	protected UnityEngine.Transform _researchBlock;
	private int _researchBlockTop;
	private int _researchBlockBottom;
	protected UnityEngine.Transform _arrowBlock;
	private int _arrowBlockTop;
	private int _arrowBlockBottom;
	private int _prerequisiteArrowsBottom;
	private int _prerequisiteArrowsTop;
	private ImageWaitAnimationHelper.AnimationData _waitAnimation;
	private System.Collections.Generic.Dictionary<int, int> _skills;
	/// <summary>
	/// Skill level at which this node's outgoing arrows switch to colour; filled by
	/// UpdateSkillLevelForArrow.
	/// </summary>
	private int _childSkillRequirementLevel;

	/// <summary>
	/// Converts the node's extents into scroll-content coordinates by adding the parent's y offset.
	/// For example, with a collider height of 100, a local y of -200 and a parent y of 50, the top
	/// is -100 and the bottom is -200.
	/// </summary>
	private void InitScrollableParameters()
	{
		UnityEngine.Transform parentTransform = transform.parent;
		_scrollView = parentTransform.parent.GetComponent<UIScrollView>();
		_arrowBlock = transform.FindChild("Arrows");
		BoxCollider collider = this.GetComponent<BoxCollider>();
		int size = (int)collider.size.y;
		float ySkills = parentTransform.localPosition.y;
		int offsetWithSceneScroll = (int)(transform.localPosition.y + size / 2f + ySkills);
		_researchBlockTop = offsetWithSceneScroll;
		_researchBlockBottom = _researchBlockTop - size;
		InitParameters();
		if (_arrowBlock != null)
		{
			// The block is activated only for the bounds measurement and hidden again; Update
			// decides its visibility from then on.
			_arrowBlock.gameObject.SetActive(true);
			CalculateBottomTop(_arrowBlock, ySkills, out _arrowBlockBottom, out _arrowBlockTop);
			_arrowBlock.gameObject.SetActive(false);
		}
		if (PrerequisiteArrows != null)
		{
			PrerequisiteArrows.SetActive(true);
			CalculateBottomTop(PrerequisiteArrows.transform, ySkills, out _prerequisiteArrowsBottom, out _prerequisiteArrowsTop);
			PrerequisiteArrows.SetActive(false);
		}
	}

	/// <summary>
	/// Adds the widget bounds of tr to the combined local positions of tr and this node, plus the
	/// parent offset.
	/// </summary>
	private void CalculateBottomTop(UnityEngine.Transform tr, float ySkills, out int bottom, out int top)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(tr);
		top = bottom = (int)(tr.localPosition.y + transform.localPosition.y);
		top += (int)(bounds.max.y + ySkills);
		bottom += (int)(bounds.min.y + ySkills);
	}

	/// <summary>
	/// Scans every other skill whose level 1 virtual obtain condition requires this skill. With
	/// exactly one such requirement, its level is used; for example, a child needing level 3 gives
	/// 3. A second match or no match gives 1.
	/// </summary>
	protected void UpdateSkillLevelForArrow()
	{
		if (_arrowBlock == null)
		{
			return;
		}
		this._childSkillRequirementLevel = -1;
		foreach (KeyValuePair<int, DictionaryInfo.HeroSkill> heroSkill in CoreBase.Game.Dictionary.HeroSkills)
		{
			if (heroSkill.Key == SkillId) continue;
			DictionaryInfo.HeroLevel heroLevel;
			if (!heroSkill.Value.Levels.TryGetValue(1, out heroLevel)) continue;
			if (heroLevel.Obtains == null) continue;
			DictionaryInfo.Condition condition = heroLevel.Obtains.Virtual;
			if (condition == null) continue;
			foreach (var requirementBase in condition.Requirements)
			{
				DictionaryInfo.HeroSkillRequirement heroSkillRequirement = requirementBase as DictionaryInfo.HeroSkillRequirement;
				if (heroSkillRequirement == null || heroSkillRequirement.SkillId != SkillId) continue;
				if (this._childSkillRequirementLevel != -1)
				{
					this._childSkillRequirementLevel = 1;
					return; //two or more child requires current research 1 level.
				}
				this._childSkillRequirementLevel = heroSkillRequirement.Level;
			}
		}
		if (this._childSkillRequirementLevel == -1)
		{
			this._childSkillRequirementLevel = 1; // no childs is founded -> current research max level is 1
		}
	}

	protected virtual void InitOnStart()
	{
		UpdateSkillLevelForArrow();
		LevelCaption.text = Language.PalaceWarrior_HeroSkills_Screen.Level;
		_hero = CoreBase.Game.User.CurrentCity.Hero;
		// A positive SetId reads the skills of that hero set instead of the hero's own skills.
		_skills = SetId > 0 ? _hero.Sets[SetId].Skills : _hero.Skills;
		_skills.TryGetValue(SkillId, out _heroSkillLevel);
		if (!CoreBase.Game.Dictionary.HeroSkills.TryGetValue(SkillId, out _dictionarySkill))
		{
			Debug.Log("! -- SkillContextBInding: missing SkillType = " + _skillType);
			return;
		}
		_skillType = _dictionarySkill.Type;
		// The icon is skipped here and loaded lazily in InitOnUpdate, once the node first scrolls
		// into view.
		UpdateView(false);
	}

	/// <summary>
	/// Runs at most once. When the dictionary skill was not found, no view update or subscription
	/// happens.
	/// </summary>
	protected virtual void InitOnUpdate()
	{
		if (_initedOnUpdate)
			return;
		_initedOnUpdate = true;
		if (_dictionarySkill == null)
			return;
		UpdateView();
		CoreBase.Game.HeroManager.HeroChanged += HeroChangedHandler;
		CoreBase.Game.HeroManager.HeroLevelChanged += HeroChangedHandler;
	}

	private void HeroChangedHandler(int v)
	{
		UpdateView();
	}

	public override void Awake()
	{
		base.Awake();
		_researchBlock = transform.FindChild("ResearchBlockSkin");
		// When there is no existing child, the shared skin is instantiated under this node with an
		// identity local transform, and its widgets replace the serialized references.
		if (!_researchBlock)
		{
			if (!_researchBlockSkin)
			{
				_researchBlockSkin = Resources.Load<GameObject>(ResearchBlockSkinPath);
			}
			_researchBlock = Instantiate(_researchBlockSkin).transform;
			_researchBlock.parent = transform;
			_researchBlock.localPosition = Vector3.zero;
			_researchBlock.localRotation = Quaternion.identity;
			_researchBlock.localScale = Vector3.one;
			var researchBlock = _researchBlock.GetComponent<SkillContentContainer>();
			if (!researchBlock) return;
			UpdateProperties(researchBlock);
		}
		else
		{
			_researchBlock.gameObject.SetActive(true);
		}
	}

	protected virtual void UpdateProperties(SkillContentContainer container)
	{
		Icon = container.Icon;
		Level = container.Level;
		Caption = container.Caption;
		LevelCaption = container.LevelCaption;
		NotLearned = container.NotLearned;
		IsLearned = container.IsLearned;
		IsAvailable = container.IsAvailable;
		Progress = container.Progress;
	}

	/// <summary>
	/// The panel-height check and the 0.1 threshold skip work until the clip offset actually moves.
	/// </summary>
	private void Update()
	{
		if (!_scrollView || _scrollView.panel == null || (int)_scrollView.panel.height == 1984)
			return;
		float currentScrollParam = _scrollView.panel.clipOffset.y;
		float paramDelta = Mathf.Abs(currentScrollParam - _lastScrollParameter);
		if (paramDelta < 0.1f)
			return;
		_lastScrollParameter = currentScrollParam;
		bool visible = false;
		// The block is shown when its top or bottom point is visible. Because visible is OR'd
		// forward, the arrows are also shown whenever the block is, and the prerequisite arrows
		// whenever either of those is.
		visible = _scrollView.IsPointVisible(_researchBlockTop) ||
					_scrollView.IsPointVisible(_researchBlockBottom);
		if (_researchBlock)
		{
			_researchBlock.gameObject.SetActive(visible);
		}
		if (_arrowBlock != null)
		{
			visible |= _scrollView.IsPointVisible(_arrowBlockTop) ||
						_scrollView.IsPointVisible(_arrowBlockBottom);
			_arrowBlock.gameObject.SetActive(visible);
		}
		if (PrerequisiteArrows != null)
		{
			visible |= _scrollView.IsPointVisible(_prerequisiteArrowsTop) ||
						_scrollView.IsPointVisible(_prerequisiteArrowsBottom);
			PrerequisiteArrows.gameObject.SetActive(visible);
		}
		if (visible && !_initedOnUpdate)
		{
			InitOnUpdate();
		}
	}

	protected virtual void OnClick()
	{
		if (_command == null)
			return;
		_command.DynamicInvoke(SkillId);
	}

	private void UpdateView(bool withIcon = true)
	{
		_skills.TryGetValue(SkillId, out _heroSkillLevel);
		var learned = _heroSkillLevel > 0;
		if (withIcon)
		{
			UpdateIcon();
		}
		UpdateLevel();
		UpdateCaption();
		UpdateProgress();
		if (IsLearned != null)
		{
			IsLearned.SetActive(learned);
		}
		if (NotLearned != null)
		{
			NotLearned.SetActive(!learned);
		}
		UpdateWidgets(learned);
		// Outgoing arrows turn to colour once the hero's level reaches the level the child skill
		// requires.
		UpdateArrows(_heroSkillLevel >= _childSkillRequirementLevel);
		// A skill is available when the level 1 requirement check reports no problems and the
		// level is still below the maximum; set nodes check against their set.
		if (SetId > 0)
			UpdateIsAvailable(!DataHelper.GetHeroSetSkillRequirementProblems(SkillId, 1, _hero, SetId) && _dictionarySkill.MaxLevel > _heroSkillLevel);
		else
			UpdateIsAvailable(!DataHelper.GetHeroSkillRequirementProblems(SkillId, 1, _hero) && _dictionarySkill.MaxLevel > _heroSkillLevel);
		UpdateLabels(learned);
		UpdateSkinAndArrows(_hero);
	}

	protected virtual void UpdateIcon()
	{
		if (Icon == null) return;
		string iconUrl = CoreBase.Game.Dictionary.HeroSkills[SkillId].Icon;
		// Bundles store icons as .unity3d assets, so the .png name is swapped. An unchanged path
		// returns early to avoid reloading.
		iconUrl = iconUrl.Replace(".png", ".unity3d");
		if (iconUrl == _skillIconPath) return;
		ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		_waitAnimation = ImageWaitAnimationHelper.StartAnimation(Icon);
		// The previous icon asset is released before the new one is loaded, so each node holds at
		// most one icon.
		Bundles.Textures.UnloadAsset(_skillIconPath);
		_skillIconPath = iconUrl;
		Bundles.Textures.Load(new LoadWaiter<Texture2D>
		{
			Preload = false,
			sender = this,
			Callback = (tex) =>
				{
					ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
					_waitAnimation = null;
					Icon.mainTexture = tex;
				},
		}, _skillIconPath);
	}

	private void UpdateCaption()
	{
		if (Caption != null)
		{
			Caption.text = Language.Hero_Skills.Name_ForSkillTree[SkillId];
		}
	}

	private void UpdateProgress()
	{
		if (Progress)
		{
			// For example, level 3 of a maximum of 5 gives 0.6.
			Progress.value = (float)_heroSkillLevel / _dictionarySkill.MaxLevel;
		}
	}

	protected override void OnDestroy()
	{
		// Unsubscribing is harmless even if InitOnUpdate never subscribed.
		CoreBase.Game.HeroManager.HeroChanged -= HeroChangedHandler;
		CoreBase.Game.HeroManager.HeroLevelChanged -= HeroChangedHandler;
		ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		_waitAnimation = null;
		Bundles.Textures.UnloadAsset(_skillIconPath);
		_skillIconPath = null;
		base.OnDestroy();
	}

	protected virtual void UpdateLevel()
	{
		if (Level != null)
		{
			// Shows "level/max", such as "3/5", wrapped in NGUI colour markup.
			Level.text = "[DCA563]" + string.Format("{0}/{1}", _heroSkillLevel, _dictionarySkill.MaxLevel) + "[-]";
		}
	}

	/// <summary>
	/// Learned skills use the coloured shader and others use the black-and-white one.
	/// </summary>
	protected virtual void UpdateWidgets(bool learned)
	{
		var textures = _researchBlock.GetComponentsInChildren<UITexture>(true);
		var shader = learned ? TransparentColorShader : BWShader;
		for (var i = 0; i < textures.Length; i++)
		{
			textures[i].shader = shader;
			// Textures whose draw call already built a dynamic material also get their draw call's
			// shader updated and its materials rebuilt, so the change shows at once.
			if (textures[i].drawCall != null && textures[i].drawCall.dynamicMaterial != null)
			{
				textures[i].drawCall.originShader = shader;
				textures[i].drawCall.UpdateMaterials();
			}
		}
	}

	protected virtual void UpdateSkinAndArrows(Data.HeroData heroData)
	{
	}

	/// <summary>
	/// The parameter holds whether the child's required level has been reached, not whether the
	/// skill is learned.
	/// </summary>
	protected virtual void UpdateArrows(bool learned)
	{
		if (!_arrowBlock)
		{
			return;
		}
		var textures = _arrowBlock.GetComponentsInChildren<UITexture>(true);
		var shader = learned ? TransparentColorShader : BWShader;
		for (var i = 0; i < textures.Length; i++)
		{
			textures[i].shader = shader;
		}
	}

	protected virtual void UpdateIsAvailable(bool available)
	{
		if (IsAvailable != null)
		{
			IsAvailable.SetActive(available);
		}
		if (PrerequisiteArrows == null)
		{
			return;
		}
		var textures = PrerequisiteArrows.GetComponentsInChildren<UITexture>(true);
		var shader = available ? TransparentColorShader : BWShader;
		for (var i = 0; i < textures.Length; i++)
		{
			textures[i].shader = shader;
		}
	}

	protected virtual void UpdateLabels(bool learned)
	{
		// Collects labels in the whole hierarchy, including inactive ones, and assigns them a
		// shared material, so there is no per-label allocation.
		_labels = GetComponentsInChildren<UILabel>(true);
		UnityEngine.Material mat = learned ? TextMat : TextMatBW;
		for (int i = 0; i < _labels.Length; i++)
		{
			_labels[i].material = mat;
		}
	}
}

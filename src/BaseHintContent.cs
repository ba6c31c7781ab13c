/*
 * Base for hint content panels. It keeps the target model and draw depth, opens the prefab named
 * by the subclass, and exposes bindable hint and arrow positions that subclasses set when they
 * clamp the hint inside its parent. HintControl adds the content to the target's parent and then
 * calls UpdatePosition; on new data it calls UpdateData followed by a position update. The
 * defaults here do nothing.
 */
using EZData;

/// <summary>
/// base class for hint attachments
/// </summary>
public class BaseHintContent : DynamicControl
{
    public BaseHintContent(int depth, HintTarget model, string prefabName)
		: base(prefabName)
	{
		Model = model;
		HintDepth = depth;
		// Kept out of the parent's layout so that only HintPosition decides where the hint sits.
		ExcludeFromLayout = true;
	}

    public Property<UnityEngine.Vector3> HintPositionProperty
	{
		get
		{
			return _privateHintPositionProperty;
		}
	}

	/// <summary>
	/// Reads and writes go through the EZData property, so anything bound to it sees each change.
	/// </summary>
	public UnityEngine.Vector3 HintPosition
	{
		get
		{
			return HintPositionProperty.GetValue();
		}
		set
		{
			HintPositionProperty.SetValue(value);
		}
	}

	public Property<UnityEngine.Vector3> ArrowPositionProperty
	{
		get
		{
			return _privateArrowPositionProperty;
		}
	}

	public UnityEngine.Vector3 ArrowPosition
	{
		get
		{
			return ArrowPositionProperty.GetValue();
		}
		set
		{
			ArrowPositionProperty.SetValue(value);
		}
	}

	public UISprite Background;

	protected readonly HintTarget Model;

	protected readonly int HintDepth;

	private readonly Property<UnityEngine.Vector3> _privateHintPositionProperty = new Property<UnityEngine.Vector3>();

	private readonly Property<UnityEngine.Vector3> _privateArrowPositionProperty = new Property<UnityEngine.Vector3>();

	public virtual void UpdateData(PanelData data)
	{
	}

	public virtual void UpdatePosition(UnityEngine.Vector3 offset)
	{
	}

	public virtual void UpdatePosition()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Runs after the base has created Instance. The prefab root must carry a BaseHintHelper
		// (or a subclass), and its panel depth sets the hint's draw order.
		BaseHintHelper component = Instance.GetComponent<BaseHintHelper>();
		component.Panel.depth = HintDepth;
		Background = component.Background;
	}

	protected void SetHintPosition(UnityEngine.Vector3 position)
	{
		HintPosition = position;
	}

	protected void SetArrowPosition(UnityEngine.Vector3 position)
	{
		ArrowPosition = position;
	}
}

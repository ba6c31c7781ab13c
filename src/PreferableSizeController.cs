/*
 * Computes a preferred pixel size for a dynamic control, with width and height each chosen by a
 * serialized rule. The rule can be the control's widget bounds, its content bounds plus a
 * constant, zero, a constant, or an NCalc expression. GetSize measures only the bounds that either
 * rule needs, passes them to CalculateSize and stores the result. With Cache on, later calls
 * return the stored size until Reset. Extra expression parameters set through SetParameter apply
 * to both sides.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreferableSizeController : MonoBehaviour
{
	public enum SizeType
	{
		Control,
		Content,
		Flexible,
		Const,
		Function,
	}

	[System.Serializable]
	public class SideSize
	{
		public SizeType Type;
		public NCalc.Expression FunctionExpression;
		/// <summary>
		/// For a Content rule this is a margin added to the measured size, not a size of its own.
		/// </summary>
		public int Const = 768;
		public string Function = "ControlSize";
	}

	[SerializeField] public bool Cache;
	[SerializeField] public SideSize Width = new SideSize();
	[SerializeField] public SideSize Height = new SideSize();

	private Point _cachedSize;
	private Dictionary<string, object> _parameters;
	private bool _isFirstRequest = true;

	public Point GetSize(DynamicControl control)
	{
		// The cached size is returned even when a different control is passed.
		if (Cache && !_isFirstRequest)
		{
			return _cachedSize;
		}

		_isFirstRequest = false;

		// Bounds are measured only when a rule uses them; e.g. a Const width with a Content height
		// measures only the content transform.
		bool requareBounds = IsBoundsRequired(Width) || IsBoundsRequired(Height);
		bool requareContentBounds = IsContentBoundsRequired(Width) || IsContentBoundsRequired(Height);
		var controlBounds = new Bounds();
		var contentBounds = new Bounds();
		// With a null control both bounds stay zero-sized, so a Control rule gives 0 and a Content
		// rule gives just the constant.
		if (requareBounds && control != null)
		{
			controlBounds = NGUIMath.CalculateRelativeWidgetBounds(control.Instance.transform);
		}
		if (requareContentBounds && control != null)
		{
			contentBounds = NGUIMath.CalculateRelativeWidgetBounds(control.ContentTransform);
		}
		int width = CalculateSize(control, Width, controlBounds.size.x, contentBounds.size.x);
		int height = CalculateSize(control, Height, controlBounds.size.y, contentBounds.size.y);
		
		_cachedSize = new Point(width, height);

		return _cachedSize;
	}

	public void Reset()
	{
		_cachedSize = new Point();
		_isFirstRequest = true;
		// Dropping the expressions makes the next request rebuild them from the Function strings.
		_parameters = null;
		Width.FunctionExpression = null;
		Height.FunctionExpression = null;
	}

	public void SetParameter(string name, object value)
	{
		if (_parameters == null)
		{
			_parameters = new Dictionary<string, object>();	
		}

		_parameters[name] = value;
	}

	private bool IsBoundsRequired(SideSize size)
	{
		switch (size.Type)
		{
			case SizeType.Control:
				return true;
			case SizeType.Flexible:
			case SizeType.Const:
			case SizeType.Content:
				return false;
			case SizeType.Function:
				// Function rules are scanned by substring: the control bounds are measured only
				// when the text names ControlSize, and otherwise that parameter is passed as 0.
				return size.Function.Contains("ControlSize");
			default:
				return false;
		}
	}

	private bool IsContentBoundsRequired(SideSize size)
	{
		switch (size.Type)
		{
			case SizeType.Content:
				return true;
			case SizeType.Control:
			case SizeType.Flexible:
			case SizeType.Const:
				return false;
			case SizeType.Function:
				return size.Function.Contains("ContentSize");
			default:
				return false;
		}
	}

	private int CalculateSize(DynamicControl control, SideSize size, float controlSize, float contentSize)
	{
		switch (size.Type)
		{
			case SizeType.Control:
				return Mathf.RoundToInt(controlSize);
			case SizeType.Content:
				// Example: content 240.4 wide with Const 768 gives RoundToInt(1008.4) = 1008.
				return Mathf.RoundToInt(contentSize + size.Const);
			case SizeType.Flexible:
				return 0;
			case SizeType.Const:
				return size.Const;
			case SizeType.Function:
			{
				if (size.FunctionExpression == null)
				{
					// The parsed expression is kept on the SideSize and reused, and its parameters
					// are overwritten on each call.
					size.FunctionExpression = new NCalc.Expression(size.Function);
				}
				size.FunctionExpression.Parameters["ChildCount"] = control != null ? control.ChildCount : 0;
				size.FunctionExpression.Parameters["ControlSize"] = controlSize;
				size.FunctionExpression.Parameters["ContentSize"] = contentSize;
				
				if (_parameters != null)
				{
					foreach (var kvp in _parameters)
					{
						// Custom parameters are written after the built-in ones, so one named
						// ControlSize, ContentSize or ChildCount replaces the measured value.
						size.FunctionExpression.Parameters[kvp.Key] = kvp.Value;
					}
				}

				// Only int, float and double results are used; any other result type gives 0.
				object value = size.FunctionExpression.Evaluate();
				int nativeValue = 0;
				if (value is int)
				{
					nativeValue = (int)value;
				}
				else if (value is float)
				{
					nativeValue = Mathf.RoundToInt((float)value);
				}
				else if (value is double)
				{
					// Doubles are narrowed to float before rounding, and Mathf.RoundToInt rounds
					// halves to even: 99.5 gives 100 and 100.5 also gives 100.
					nativeValue = Mathf.RoundToInt((float)(double)value);
				}
				return nativeValue;
			}
			default:
				return 0;
		}
	}
}

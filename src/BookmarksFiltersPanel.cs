/*
 * Keeps six checkbox states for bookmark filtering, one for all and one per colour type, and turns
 * them into a bit mask raised through FilterClicked. Each click method flips its checkbox and
 * calls FilterClickedHandler, which also re-derives the all state. The last mask is kept in
 * result, so a listener that subscribes later can read it.
 */
using EZData;
public class BookmarksFiltersPanel : DynamicControl
{
	/// <summary>
	/// Last mask computed by FilterClickedHandler; it is 0 until CreateControls runs.
	/// </summary>
	private int _result;
	private readonly Property<string> _privateAllSelectLabelProperty = new Property<string>();
	private readonly Property<bool> _privateCheckedFilterAllProperty = new Property<bool>();
	private readonly Property<bool> _privateCheckedFilterRedProperty = new Property<bool>();
	private readonly Property<bool> _privateCheckedFilterGreenProperty = new Property<bool>();
	private readonly Property<bool> _privateCheckedFilterPurpleProperty = new Property<bool>();
	private readonly Property<bool> _privateCheckedFilterOrangeProperty = new Property<bool>();
	private readonly Property<bool> _privateCheckedFilterBrownProperty = new Property<bool>();

	public BookmarksFiltersPanel()
		: base("BookmarksPanel/BookmarksFiltersBlock")
	{
	}

	/// <summary>
	/// Raised with the new mask after every click and once from CreateControls.
	/// </summary>
	public event ParameterHandler<int> FilterClicked;

	public Property<string> AllSelectLabelProperty
	{
		get
		{
			return _privateAllSelectLabelProperty;
		}
	}

	public string AllSelectLabel
	{
		get
		{
			return AllSelectLabelProperty.GetValue();
		}
		set
		{
			AllSelectLabelProperty.SetValue(value);
		}
	}

	public Property<bool> CheckedFilterAllProperty
	{
		get
		{
			return _privateCheckedFilterAllProperty;
		}
	}

	public bool CheckedFilterAll
	{
		get
		{
			return CheckedFilterAllProperty.GetValue();
		}
		set
		{
			CheckedFilterAllProperty.SetValue(value);
		}
	}

	public Property<bool> CheckedFilterRedProperty
	{
		get
		{
			return _privateCheckedFilterRedProperty;
		}
	}

	public bool CheckedFilterRed
	{
		get
		{
			return CheckedFilterRedProperty.GetValue();
		}
		set
		{
			CheckedFilterRedProperty.SetValue(value);
		}
	}

	public Property<bool> CheckedFilterGreenProperty
	{
		get
		{
			return _privateCheckedFilterGreenProperty;
		}
	}

	public bool CheckedFilterGreen
	{
		get
		{
			return CheckedFilterGreenProperty.GetValue();
		}
		set
		{
			CheckedFilterGreenProperty.SetValue(value);
		}
	}

	public Property<bool> CheckedFilterPurpleProperty
	{
		get
		{
			return _privateCheckedFilterPurpleProperty;
		}
	}

	public bool CheckedFilterPurple
	{
		get
		{
			return CheckedFilterPurpleProperty.GetValue();
		}
		set
		{
			CheckedFilterPurpleProperty.SetValue(value);
		}
	}

	public Property<bool> CheckedFilterOrangeProperty
	{
		get
		{
			return _privateCheckedFilterOrangeProperty;
		}
	}

	public bool CheckedFilterOrange
	{
		get
		{
			return CheckedFilterOrangeProperty.GetValue();
		}
		set
		{
			CheckedFilterOrangeProperty.SetValue(value);
		}
	}

	public Property<bool> CheckedFilterBrownProperty
	{
		get
		{
			return _privateCheckedFilterBrownProperty;
		}
	}

	public bool CheckedFilterBrown
	{
		get
		{
			return CheckedFilterBrownProperty.GetValue();
		}
		set
		{
			CheckedFilterBrownProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Flips all and copies the new value to all five colours. The mask becomes 63 when all is
	/// turned on and 0 when it is turned off.
	/// </summary>
	public void FilterClickedAll()
	{
        CoreBase.LogWarning("FilterClickedAll");
		CheckedFilterAll = !CheckedFilterAll;
		CheckedFilterRed = CheckedFilterAll;
		CheckedFilterGreen = CheckedFilterAll;
		CheckedFilterPurple = CheckedFilterAll;
		CheckedFilterOrange = CheckedFilterAll;
		CheckedFilterBrown = CheckedFilterAll;
		FilterClickedHandler();
	}

	/// <summary>
	/// Each colour click first clears all. FilterClickedHandler sets it again if the click leaves
	/// all five colours checked.
	/// </summary>
	public void FilterClickedRed()
	{
        CoreBase.LogWarning("FilterClickedRed");
		CheckedFilterAll = false;
		CheckedFilterRed = !CheckedFilterRed;
		FilterClickedHandler();
	}

	public void FilterClickedGreen()
	{
        CoreBase.LogWarning("FilterClickedGreen");
		CheckedFilterAll = false;
		CheckedFilterGreen = !CheckedFilterGreen;
		FilterClickedHandler();
	}

	public void FilterClickedPurple()
	{
        CoreBase.LogWarning("FilterClickedPurple");
		CheckedFilterAll = false;
		CheckedFilterPurple = !CheckedFilterPurple;
		FilterClickedHandler();
	}

	public void FilterClickedOrange()
	{
        CoreBase.LogWarning("FilterClickedOrange");
		CheckedFilterAll = false;
		CheckedFilterOrange = !CheckedFilterOrange;
		FilterClickedHandler();
	}

	public void FilterClickedBrown()
	{
        CoreBase.LogWarning("FilterClickedBrown");
		CheckedFilterAll = false;
		CheckedFilterBrown = !CheckedFilterBrown;
		FilterClickedHandler();
	}

    public int result
    {
        get
        {
            return _result;
        }
    }

	/// <summary>
	/// Starts with everything checked, which gives a mask of 63.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		AllSelectLabel = Language.Bookmarks_Dialog.All;
		CheckedFilterAll = true;
		CheckedFilterRed = CheckedFilterAll;
		CheckedFilterGreen = CheckedFilterAll;
		CheckedFilterPurple = CheckedFilterAll;
		CheckedFilterOrange = CheckedFilterAll;
		CheckedFilterBrown = CheckedFilterAll;
		FilterClickedHandler();
	}

	/// <summary>
	/// Example: starting from 63, clicking red clears all and red, leaving 4 + 8 + 16 + 32 = 60.
	/// Clicking red again checks all five colours, so all comes back and the mask returns to 63.
	/// </summary>
	private void FilterClickedHandler()
	{
		_result = 0;
		// This only turns all on; the colour click methods are what clear it.
		if (!CheckedFilterAll)
			CheckedFilterAll = CheckedFilterRed && CheckedFilterGreen && CheckedFilterPurple && CheckedFilterOrange && CheckedFilterBrown;
		if (CheckedFilterAll)
			_result++; // 1 = Bin(001)
		if (CheckedFilterRed)
			_result = _result + 2; // 2 = Bin(010)
		if (CheckedFilterGreen)
			_result = _result + (1 << 2); // 4 = Bin(100)
		if (CheckedFilterPurple)
			_result = _result + (1 << 3); // 8 = Bin(1000)
		if (CheckedFilterOrange)
			_result = _result + (1 << 4); // 16 = Bin(10000)
		if (CheckedFilterBrown)
			_result = _result + (1 << 5); // 32 = Bin(100000)
		// A mask of 0 matches no bookmark in BookmarksContent, which then shows its no-match
		// message.
		if (FilterClicked != null)
			FilterClicked(_result);
	}
}

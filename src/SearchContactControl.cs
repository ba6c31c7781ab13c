/*
 * Search box that filters contact-like data by name and raises OnSearch. In on-change mode every
 * text change fires the event and the button click does nothing; otherwise only SearchClick fires
 * it. Apply filters a collection with IsMatch, whose comparison depends on the chosen SearchType.
 * It enables the search button only when something matched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using EZData;

public class SearchContactControl : DynamicControl
{
	private readonly Property<string> _privateSearchButtonTextProperty = new Property<string>((string)null);
	private readonly Property<bool> _privateSearchButtonEnableProperty = new Property<bool>(true);
	private readonly Property<string> _privateSearchTextProperty = new Property<string>((string)null);
	private readonly Property<bool> _privateIsVisibleProperty = new Property<bool>(false);
	private bool _useOnChange;
	/// <summary>
	/// When true, SearchButtonEnable ignores attempts to set it to false.
	/// </summary>
	private bool _searchButttonEnableAlways;
	private SearchContactControl.SearchType _searchType;

	/// <summary>
	/// The Optional attributes give all three parameters defaults, as if they were written with C#
	/// default values.
	/// </summary>
	public SearchContactControl(
		[Optional, DefaultParameterValue(true)] bool useOnChange,
		[Optional, DefaultParameterValue(true)] bool searchButttonEnableAlways,
		[Optional, DefaultParameterValue(SearchContactControl.SearchType.StartWithIgnoreCase)] SearchContactControl.SearchType searchType)
		: base("BlackListPannel/SearchField")
	{
		this._useOnChange = useOnChange;
		this._searchButttonEnableAlways = searchButttonEnableAlways;
		this._searchType = searchType;
	}

	public event EmptyHandler OnSearch;

	public Property<string> SearchButtonTextProperty => this._privateSearchButtonTextProperty;

	public string SearchButtonText {
		get => this.SearchButtonTextProperty.GetValue();
		set => this.SearchButtonTextProperty.SetValue(value);
	}

	public Property<bool> SearchButtonEnableProperty => this._privateSearchButtonEnableProperty;

	public bool SearchButtonEnable {
		get => this.SearchButtonEnableProperty.GetValue();
		set {
			if (this._searchButttonEnableAlways && !value) return;
			this.SearchButtonEnableProperty.SetValue(value);
		}
	}

	public Property<string> SearchTextProperty => this._privateSearchTextProperty;

	public string SearchText {
		get => this.SearchTextProperty.GetValue();
		set => this.SearchTextProperty.SetValue(value);
	}

	public Property<bool> IsVisibleProperty => this._privateIsVisibleProperty;

	public bool IsVisible {
		get => this.IsVisibleProperty.GetValue();
		set => this.IsVisibleProperty.SetValue(value);
	}

	protected override void CreateControls() {
		base.CreateControls();
		this.SearchButtonText = Language.Common.Search;
		this.SearchTextProperty.OnChange += new NotifyPropertyChanged(this.SearchTextPropertyChangeHandler);
	}

	public override void Clean() {
		base.Clean();
		this.SearchTextProperty.OnChange -= new NotifyPropertyChanged(this.SearchTextPropertyChangeHandler);
	}

	private void SearchTextPropertyChangeHandler() {
		if (this._useOnChange)
			this.FireOnSearch();
	}

	public void SearchClick() {
		if (!this._useOnChange)
			this.FireOnSearch();
	}

	private void FireOnSearch() {
		if (this.OnSearch != null)
			this.OnSearch();
	}

	public virtual bool IsMatch(string str) {
		// An empty search text matches everything, even null names; a non-empty search never
		// matches a null or empty name.
		return string.IsNullOrEmpty(this.SearchText) || !string.IsNullOrEmpty(str) && this.IsMatchInternal(str);
	}

	protected virtual bool IsMatchInternal(string str) {
		// All comparisons use the invariant culture. For example, with text "jo", "John" matches
		// under the IgnoreCase types but not the case-sensitive ones, and "Bjorn" matches only the
		// Contains types, found at index 1.
		switch (this._searchType) {
			case SearchContactControl.SearchType.StartWith:
				return str.StartsWith(this.SearchText, StringComparison.InvariantCulture);
			case SearchContactControl.SearchType.StartWithIgnoreCase:
				return str.StartsWith(this.SearchText, StringComparison.InvariantCultureIgnoreCase);
			case SearchContactControl.SearchType.Contains:
				return CultureInfo.InvariantCulture.CompareInfo.IndexOf(str, this.SearchText) != -1;
			case SearchContactControl.SearchType.ContainsIgnoreCase:
				return CultureInfo.InvariantCulture.CompareInfo.IndexOf(str, this.SearchText, CompareOptions.IgnoreCase) != -1;
			default:
				// A value outside the four listed types throws instead of matching.
				throw new ArgumentException(string.Format("Unknown SearchType {0}", (object)this._searchType));
		}
	}

	public ICollection<T> Apply<T>(ICollection<T> all, bool search) where T : Data.IContactData {
		ICollection<T> objs;
		// Without a search the text is cleared and the input collection itself is returned, not a
		// copy.
		if (!search) {
			this.SearchText = string.Empty;
			objs = all;
		}
		else {
			// Matches keep the input's enumeration order, and the capacity is sized for the case
			// where everything matches.
			List<T> list = new List<T>(all.Count);
			using (IEnumerator<T> enumerator = all.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					if (this.IsMatch(enumerator.Current.Name))
						list.Add(enumerator.Current);
				}
			}
			objs = list;
		}
		// Enabled only when the result is non-empty, unless the control was built to keep the
		// button always enabled.
		this.SearchButtonEnable = objs.Count > 0;
		return objs;
	}

	public enum SearchType
	{
		StartWith,
		StartWithIgnoreCase,
		Contains,
		ContainsIgnoreCase,
	}
}

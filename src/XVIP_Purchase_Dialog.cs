/// <summary>
/// XVIP_Purchase_Dialog window class.
/// </summary>
public class XVIP_Purchase_Dialog
{
	#region Public.

    /// <summary>
    /// Constructor.
    /// </summary>
    public XVIP_Purchase_Dialog() { }

    /// <summary>
    /// These string properties read Language.listId on every access, unlike the two lists below,
    /// which keep what they read first.
    /// </summary>
    public string ReductionOfFoodConsumptionByForces { get { return((string)Language.listId["id1943"]); } }
    public string ChooseGreaterNumberOfDaysAndGetADiscount { get { return((string)Language.listId["id1953"]); } }
    public string ChooseNumberOfDaysForWhichYouWantToImproveYourAccount { get { return((string)Language.listId["id1945"]); } }
    public string IncreaseOfProtectionOfForces { get { return((string)Language.listId["id1938"]); } }
    public string YouCantActivateLowerClassAccount { get { return((string)Language.listId["id1956"]); } }
    public string YouCanImproveAccountUsingVipPoints { get { return((string)Language.listId["id1931"]); } }
    public string DiscountForTheNumberOfDays { get { return((string)Language.listId["id1951"]); } }
    public string IncreaseOfAttackPowerOfForces { get { return((string)Language.listId["id1937"]); } }
    public string IncreaseOfProductionOfAllResources { get { return((string)Language.listId["id1935"]); } }
    public string DisplayOfRestoreTimeOfWildLands { get { return((string)Language.listId["id1933"]); } }
    public string IncreaseOfDropChanceOfMaterials { get { return((string)Language.listId["id1954"]); } }
    public string TimeLeft { get { return((string)Language.listId["id1957"]); } }
    public string ForcesAutomaticallyTransferAfterTrainingInStorage { get { return((string)Language.listId["id1934"]); } }
    public string YouCanImproveStatusUpToGoldenForRemainingTimeFor { get { return((string)Language.listId["id1959"]); } }
    public string VipStatusIconDisplayInChat { get { return((string)Language.listId["id1932"]); } }
    public string Purchase { get { return((string)Language.listId["id1944"]); } }
    public string PriceWithDiscount { get { return((string)Language.listId["id1952"]); } }
    public string YouCanImproveStatusUpToSilverForRemainingTimeFor { get { return((string)Language.listId["id2013"]); } }
    public string SpeedUpOfForcesMovementOnMarch { get { return((string)Language.listId["id1936"]); } }
    public string Win_Name { get { return((string)Language.listId["id1930"]); } }

    /// <summary>
    /// DaysList is built lazily: the first read creates a JSONArray, fills it with five table
    /// entries and stores it in _DaysList, and every later read returns that same instance.
    /// </summary>
    public SimpleJson.JSONArray DaysList
	{
		get
		{
			if (_DaysList != null)
				return (_DaysList);
			
			// Entries are added in key order, so index 0 holds the id1946 entry through index 4
			// holding id1950; reordering these lines changes which text sits at each index.
			_DaysList = new SimpleJson.JSONArray();
			// Values are added as the lookup returns them, without the string cast the other
			// properties use.
			_DaysList.Add(Language.listId["id1946"]);
			_DaysList.Add(Language.listId["id1947"]);
			_DaysList.Add(Language.listId["id1948"]);
			_DaysList.Add(Language.listId["id1949"]);
			_DaysList.Add(Language.listId["id1950"]);
			
			// Because the cached array is shared, a caller that modifies it changes what every
			// later read of DaysList sees, and later changes to the language table are not
			// reflected.
			return (_DaysList);
		}
	}

    public SimpleJson.JSONArray VIP_Type
	{
		get
		{
			if (_VIP_Type != null)
				return (_VIP_Type);
			
			// VIP_Type uses the same build-once pattern with four entries, from id1939 at index 0
			// to id1942 at index 3.
			_VIP_Type = new SimpleJson.JSONArray();
			_VIP_Type.Add(Language.listId["id1939"]);
			_VIP_Type.Add(Language.listId["id1940"]);
			_VIP_Type.Add(Language.listId["id1941"]);
			_VIP_Type.Add(Language.listId["id1942"]);
			
			return (_VIP_Type);
		}
	}

	#endregion Public.
	
	#region Private.
	
	/// <summary>
	/// Both fields stay null until their property is first read, and only those getters assign
	/// them.
	/// </summary>
	private SimpleJson.JSONArray _DaysList;
	private SimpleJson.JSONArray _VIP_Type;

	#endregion Private.
}

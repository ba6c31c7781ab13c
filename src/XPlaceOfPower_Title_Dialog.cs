/// <summary>
/// Supplies one dialog's texts from the shared Language.listId table in two ways. Most properties
/// look up a fixed key and cast the entry to string on each read, so they follow the table's
/// current contents. Titles_Name and Titles_Description instead build a JSONArray on their first
/// read, keep it in a private field and return that same array afterwards, so later changes to the
/// table do not reach them. Each list gets 17 entries from consecutive keys, so any index in range
/// for one list is in range for the other.
/// </summary>
public class XPlaceOfPower_Title_Dialog
{
	/// <summary>
	/// Cache behind Titles_Description: null until that property is first read, then the filled
	/// array it returns from then on.
	/// </summary>
	private SimpleJson.JSONArray _Titles_Description;

	/// <summary>
	/// Cache behind Titles_Name, under the same null-until-first-read rule.
	/// </summary>
	private SimpleJson.JSONArray _Titles_Name;

	public XPlaceOfPower_Title_Dialog()
	{
	}

	/// <summary>
	/// Like the other string properties here, this one is looked up on each access, so a new value
	/// stored under id6407 shows on the next read.
	/// </summary>
	public string HereAreListedAllTitlesThatKingCanAppointAndJarlsWhichTheyAreAssigned
	{
		get
		{
			return (string)Language.listId["id6407"];
		}
	}

	public string YouHaveAlreadyAssignedAllAvailableTitles
	{
		get
		{
			return (string)Language.listId["id6398"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id7454"];
		}
	}

	public string Connected_Win_Name_AssignTitle
	{
		get
		{
			return (string)Language.listId["id6344"];
		}
	}

	public string PlaceOfPowerStatus
	{
		get
		{
			return (string)Language.listId["id6404"];
		}
	}

	public string RewardPlacePower
	{
		get
		{
			return (string)Language.listId["id6400"];
		}
	}

	public string GivenTo
	{
		get
		{
			return (string)Language.listId["id6409"];
		}
	}

	public string GiveTitle
	{
		get
		{
			return (string)Language.listId["id13250"];
		}
	}

	public string Tab_Title
	{
		get
		{
			return (string)Language.listId["id6406"];
		}
	}

	public string PlaceOfPowerOnMap
	{
		get
		{
			return (string)Language.listId["id12602"];
		}
	}

	public string TotalTroopsHeadcount
	{
		get
		{
			return (string)Language.listId["id6416"];
		}
	}

	public string Duration
	{
		get
		{
			return (string)Language.listId["id6408"];
		}
	}

	public string TitleNotGiven
	{
		get
		{
			return (string)Language.listId["id6410"];
		}
	}

	public string IfYourPlaceWasCaptureWhenYourReinforceOnMarch
	{
		get
		{
			return (string)Language.listId["id7455"];
		}
	}

	public string ItIistsAllAvailableTitlesThatYouCanAssignToSelectedJarl
	{
		get
		{
			return (string)Language.listId["id6397"];
		}
	}

	public string TotalTroopsGuardingPlaceOfPower
	{
		get
		{
			return (string)Language.listId["id6412"];
		}
	}

	public string NumberOfScouts
	{
		get
		{
			return (string)Language.listId["id6414"];
		}
	}

	public string NumberOfTroops
	{
		get
		{
			return (string)Language.listId["id6413"];
		}
	}

	public string ForSuccessfulOwnershipOfPlacesOfPowerForADayYouGetAReward
	{
		get
		{
			return (string)Language.listId["id6401"];
		}
	}

	public string Tab_Troops
	{
		get
		{
			return (string)Language.listId["id6411"];
		}
	}

	public string AssignToJarlNTitleN
	{
		get
		{
			return (string)Language.listId["id6345"];
		}
	}

	public string PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung
	{
		get
		{
			return (string)Language.listId["id6405"];
		}
	}

	public string PlaceOfPowerKonung
	{
		get
		{
			return (string)Language.listId["id6403"];
		}
	}

	public string AllOfYourClansmensTroopsGuardingPlaceOfPowerAreShownHere
	{
		get
		{
			return (string)Language.listId["id6415"];
		}
	}

	public SimpleJson.JSONArray Titles_Description
	{
		get
		{
			// A non-null field means an earlier read already built the list, so the stored array
			// is returned without touching Language.listId again.
			bool flag = this._Titles_Description != null;
			SimpleJson.JSONArray result;
			if (flag)
			{
				result = this._Titles_Description;
			}
			else
			{
				// First read: the array is stored in the field and then filled from keys id6363 to
				// id6379 in order; each Add's position is the index callers read it at, so
				// inserting or removing a line shifts every later entry.
				this._Titles_Description = new SimpleJson.JSONArray();
				this._Titles_Description.Add(Language.listId["id6363"]);
				this._Titles_Description.Add(Language.listId["id6364"]);
				this._Titles_Description.Add(Language.listId["id6365"]);
				this._Titles_Description.Add(Language.listId["id6366"]);
				this._Titles_Description.Add(Language.listId["id6367"]);
				this._Titles_Description.Add(Language.listId["id6368"]);
				this._Titles_Description.Add(Language.listId["id6369"]);
				this._Titles_Description.Add(Language.listId["id6370"]);
				this._Titles_Description.Add(Language.listId["id6371"]);
				this._Titles_Description.Add(Language.listId["id6372"]);
				this._Titles_Description.Add(Language.listId["id6373"]);
				this._Titles_Description.Add(Language.listId["id6374"]);
				this._Titles_Description.Add(Language.listId["id6375"]);
				this._Titles_Description.Add(Language.listId["id6376"]);
				this._Titles_Description.Add(Language.listId["id6377"]);
				this._Titles_Description.Add(Language.listId["id6378"]);
				this._Titles_Description.Add(Language.listId["id6379"]);
				// The field is now non-null, so this branch does not run again for this instance.
				result = this._Titles_Description;
			}
			return result;
		}
	}

	public SimpleJson.JSONArray Titles_Name
	{
		get
		{
			// Same cache check as Titles_Description: after the first read the stored array is
			// returned as is.
			bool flag = this._Titles_Name != null;
			SimpleJson.JSONArray result;
			if (flag)
			{
				result = this._Titles_Name;
			}
			else
			{
				// Fills 17 entries from keys id6346 to id6362, the same count as
				// Titles_Description, so one index stays in range for both lists.
				this._Titles_Name = new SimpleJson.JSONArray();
				this._Titles_Name.Add(Language.listId["id6346"]);
				this._Titles_Name.Add(Language.listId["id6347"]);
				this._Titles_Name.Add(Language.listId["id6348"]);
				this._Titles_Name.Add(Language.listId["id6349"]);
				this._Titles_Name.Add(Language.listId["id6350"]);
				this._Titles_Name.Add(Language.listId["id6351"]);
				this._Titles_Name.Add(Language.listId["id6352"]);
				this._Titles_Name.Add(Language.listId["id6353"]);
				this._Titles_Name.Add(Language.listId["id6354"]);
				this._Titles_Name.Add(Language.listId["id6355"]);
				this._Titles_Name.Add(Language.listId["id6356"]);
				this._Titles_Name.Add(Language.listId["id6357"]);
				this._Titles_Name.Add(Language.listId["id6358"]);
				this._Titles_Name.Add(Language.listId["id6359"]);
				this._Titles_Name.Add(Language.listId["id6360"]);
				this._Titles_Name.Add(Language.listId["id6361"]);
				this._Titles_Name.Add(Language.listId["id6362"]);
				result = this._Titles_Name;
			}
			return result;
		}
	}
}

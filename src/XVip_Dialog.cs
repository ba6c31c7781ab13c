/*
 * Supplies dialog text through properties that each read one key from Language.listId and cast it
 * to string on every access. Nothing is cached and nothing is written back, so the table must be
 * filled before these are read, and later table changes show up on the next read.
 */
using UnityEngine;
using SimpleJson;

public class XVip_Dialog
{
	public string VipLevels {
		get {
			return (string)Language.listId["id2934"];		}
	}

	public string YouNeedVipPointsToGetNextLevel {
		get {
			return (string)Language.listId["id2930"];		}
	}

	public string Points {
		get {
			return (string)Language.listId["id13196"];		}
	}

	public string Connected_Win_Name_PurchaseVipPoints {
		get {
			return (string)Language.listId["id6089"];		}
	}

	/// <summary>
	/// VipStatusIsActive and VipStatusIsInactive, like Active and Inactive further down, read
	/// separate keys. Nothing here chooses between them from a status value; that choice belongs to
	/// the caller.
	/// </summary>
	public string VipStatusIsActive {
		get {
			return (string)Language.listId["id2933"];		}
	}

	public string ReachedMaxLevelOfVip {
		get {
			return (string)Language.listId["id2936"];		}
	}

	public string YouHaveMaximumVIPLevelAreYouSureWhatBuyItem {
		get {
			return (string)Language.listId["id11898"];		}
	}

	public string YouReachedMaximumVIPlevelYouCannotApplyItem {
		get {
			return (string)Language.listId["id11899"];		}
	}

	public string BuyVip {
		get {
			return (string)Language.listId["id2948"];		}
	}

	public string Inactive {
		get {
			return (string)Language.listId["id3419"];		}
	}

	public string VipStatusIsInactive {
		get {
			return (string)Language.listId["id2932"];		}
	}

	public string ToNextLevel {
		get {
			return (string)Language.listId["id13194"];		}
	}

	public string VipStatus {
		get {
			return (string)Language.listId["id3420"];		}
	}

	public string CurrentVipLevel {
		get {
			return (string)Language.listId["id2937"];		}
	}

	public string Active {
		get {
			return (string)Language.listId["id3418"];		}
	}

	public string MaximumNumber {
		get {
			return (string)Language.listId["id13195"];		}
	}

	public string Prolongate {
		get {
			return (string)Language.listId["id8167"];		}
	}

	public string UseAdvantagesOfVipStatusByActivatingItWithVipPointsEachNextLevelOfVipStatusGivesNewBonuses {
		get {
			return (string)Language.listId["id2935"];		}
	}

	/// <summary>
	/// Returned as stored. Any level number the text refers to is not inserted here.
	/// </summary>
	public string BonusesOfNLevel {
		get {
			return (string)Language.listId["id2938"];		}
	}

	public string Win_Name {
		get {
			return (string)Language.listId["id2931"];		}
	}

}

/*
 * Supplies dialog text by looking up each property's own key in Language.listId and casting the
 * result to string on every read. Nothing is cached, so the text follows the table's current
 * contents.
 */
using UnityEngine;
using SimpleJson;

public class XRoulette_Dialog
{
	public string DieIsCast {
		get {
			return (string)Language.listId["id2501"];		}
	}

	public string TryYourLuckClickUseSpendingOneBoneThenChooseAnyOfChipsToFindOutWhatGiftGodsPrepared {
		get {
			return (string)Language.listId["id2375"];		}
	}

	public string YouGot {
		get {
			return (string)Language.listId["id2505"];		}
	}

	public string PlayerHas {
		get {
			return (string)Language.listId["id2420"];		}
	}

	public string GodsOfLuckSoonWillShowTheirWill {
		get {
			return (string)Language.listId["id2374"];		}
	}

	public string TakeIt {
		get {
			return (string)Language.listId["id2507"];		}
	}

	public string YourRewardIsHiddenBehindOneOf12Chips {
		get {
			return (string)Language.listId["id2506"];		}
	}

	public string SelectAnyCardAndFindOut {
		get {
			return (string)Language.listId["id1074"];		}
	}

	/// <summary>
	/// This Win_Name reads a different key from XVip_Dialog.Win_Name, so the two same-named
	/// properties return independent text.
	/// </summary>
	public string Win_Name {
		get {
			return (string)Language.listId["id1043"];		}
	}

}

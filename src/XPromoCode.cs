/// <summary>
/// Provides six localized texts for activating a promo code; each getter reads its key from
/// Language.listId on every access and casts it to string, and nothing is kept between reads.
/// </summary>
public class XPromoCode {
	public XPromoCode() {
	}
	public string ActivationPromoCodeInstructions {
		get {
			return (string)Language.listId ["id11592"];
		}
	}
	public string ActivationPromoCodeCaption {
		get {
			return (string)Language.listId ["id11591"];
		}
	}
	public string ActivationPromoCodeInstructions_Text {
		get {
			return (string)Language.listId ["id11593"];
		}
	}
	public string YouGotGiftsCaption {
		get {
			return (string)Language.listId ["id11548"];
		}
	}
	public string InsertBtn {
		get {
			return (string)Language.listId ["id11601"];
		}
	}
	public string ActivationPromoCodeEnter {
		get {
			return (string)Language.listId ["id11594"];
		}
	}
}

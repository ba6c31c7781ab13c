/*
 * UI constants resolved once from the IoC container and cached, so a registered subclass can
 * override the virtual values.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class UIConsts
{
	private static UIConsts _instance;

	public static UIConsts Instance
	{
		get
		{
			// The instance is resolved on first access, and later accesses return the same
			// instance.
			if (_instance == null) _instance = IoCSetup.Resolve<UIConsts>();
			return _instance;
		}
	}
	
	public virtual int ConnectionErrorDialogHeight
	{
		get { return 560; }
	}

	public virtual bool NeedWarningScroll
	{
		get { return false; }
	}

	public string GetTierNumberString(DictionaryInfo.Unit unit)
	{
		// A null unit gives an empty string, as an Unknown tier does; otherwise the result is the
		// tier's numeric value, e.g. an underlying value of 3 gives "3".
		return unit != null ? GetTierNumberString(unit.Tier) : string.Empty;
	}

	public virtual string GetTierNumberString(UnitTier tier)
	{
		if (tier == UnitTier.Unknown) return string.Empty;
		
		return ((int)tier).ToString();
	}
	
	public virtual string UserInfoControlAllianceTextColor { get { return "553615"; }}
	public virtual string UserInfoControlAllianceColor { get { return "8E0802"; }}
}

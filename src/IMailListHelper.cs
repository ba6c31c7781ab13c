/// <summary>The border above a mail list and the one around its scroll.</summary>
public interface IMailListHelper
{
	void AddTopBorder(DynamicControl list);
	void AddScrollBorder(DynamicControl list);
}

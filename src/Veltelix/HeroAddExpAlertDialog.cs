/*
 * Experience alert dialog that passes 566 and 440 to its base constructor.
 */
namespace Veltelix
{
public class HeroAddExpAlertDialog : global::HeroAddExpAlertDialog
{
public HeroAddExpAlertDialog() : base(566, 440)
{
}
}
}

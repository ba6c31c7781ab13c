/// <summary>An entry of a list of clan ranks.</summary>
public interface IUserRoleListControl
{
}

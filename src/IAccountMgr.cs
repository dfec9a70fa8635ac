/// <summary>
/// The account service AccountMgr implements. Nothing calls through it, so it declares no members.
/// </summary>
public interface IAccountMgr
{
}

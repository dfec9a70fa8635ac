/*
 * Shared message name constants, used as string keys, plus an equality comparer for StateFlag.
 */
using System.Collections;
using System.Collections.Generic;
public class RabbitMessage
{
	public const string GameReady = "GameReady";
	public const string GameStart = "GameStart";

	public const string IndexChanged = "IndexChanged";

	public const string MegaphoneStart = "MegaphoneStart";
	public const string MegaphoneEnd = "MegaphoneEnd";
    public const string TileMoved = "TileMoved";

	public const string Trapped = "Trapped";
	public const string OnIdle = "OnIdle";

	public const string OnStop = "OnStop";

	public const string SwitchOn = "SwitchOn";
	public const string SwitchOff = "SwitchOff";
	public const string Eat = "Eat";
	public const string EatCarrot = "EatCarrot";

	public const string OnArrive = "OnArrive";
	public const string OnLeave = "OnLeave";
	public const string OnLeaveFinish = "OnLeaveFinish";
	public const string OnCollision = "OnCollision";

	public const string OnSearchFinish = "OnSearchFinish";
}
 
/// <summary>
/// Lets a Dictionary or HashSet keyed by StateFlag compare values directly and hash each flag by
/// its underlying integer.
/// </summary>
public struct StateFlagComparer : IEqualityComparer<StateFlag> {
	 public bool Equals(StateFlag lhs, StateFlag rhs) {
		return lhs == rhs;
	 }

	 public int GetHashCode(StateFlag flag) {
		return (int)flag;
	 }
}

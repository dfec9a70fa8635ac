namespace Data
{
	/// <summary>
	/// Integer helpers the map objects call as extensions.
	/// </summary>
	public static class IntExtensions
	{
		public static int FastAbs(this int value)
		{
			return BRIVETIXUtil.FastAbs(value);
		}
	}
}

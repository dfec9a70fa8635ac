/*
 * A bundle name with its hash string. The version check compares these as plain strings.
 */
namespace DataClass
{
	[Common.ClassSerialize]
	public class Hash128Data
	{
		#region Constructor

		public Hash128Data() {
		}

		#endregion // Constructor

		#region Property

		public string AssetBundleName {
			get;
			set;
		}

		public string Hash128 {
			get;
			set;
		}

		#endregion // Property
	}
}

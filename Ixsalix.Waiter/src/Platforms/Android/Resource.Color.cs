/*
 * Declares a Color resource holder with no public constructor, which refreshes Android resource
 * IDs when first accessed.
 */
#pragma warning disable 1591

namespace Ixsalix.Waiter
{
	public partial class Resource
	{
		
		public partial class Color
		{
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so no instances can be created outside this class.
			/// </summary>
			private Color()
			{
			}
		}
	}
}
#pragma warning restore 1591

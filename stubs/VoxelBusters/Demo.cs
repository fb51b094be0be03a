// Stands in for the VoxelBusters demo bases (NPDisabledFeatureDemo, GUIScrollView), AddressBookContact and StringExtensions.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class AddressBookContact
	{
	}
}

namespace VoxelBusters.NativePlugins.Demo
{
	public class NPDisabledFeatureDemo : MonoBehaviour
	{
	}
}

namespace VoxelBusters.Utility
{
	public class GUIScrollView : MonoBehaviour
	{
	}

	public static class StringExtensions
	{
		// the text, or "NULL" for a missing one, for logs
		public static string GetPrintableString(this string _string)
		{
			return _string == null ? "NULL" : _string;
		}
	}
}

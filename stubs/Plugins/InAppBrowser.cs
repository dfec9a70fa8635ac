// Stands in for the InAppBrowser plugin: the page is not shown, its URL is printed.
using UnityEngine;

public static class InAppBrowser
{
	public class DisplayOptions
	{
		public bool displayURLAsPageTitle;
		public string pageTitle;
	}

	public static void OpenURL(string url, DisplayOptions displayOptions)
	{
		Debug.Log("[InAppBrowser] " + url);
	}
}

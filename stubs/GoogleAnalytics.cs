// Stand-in for the Google Analytics plug-in: prints each screen that it is told of.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	public void Start()
	{
		instance = this;
	}

	public void LogScreen(string title)
	{
		print("analytics: " + title);
	}
}

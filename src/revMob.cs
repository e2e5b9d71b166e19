/*
 * Starts one ad session, kept in a static field across scene loads, and shows its banner once per
 * instance on the first frame that finds the game over.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class revMob : MonoBehaviour
{
	[System.NonSerialized]
	public static RevMob revmob;
	[System.NonSerialized]
	public static bool showAdverts = true;
	private bool bannerShown;

	public void Start()
	{
		if(showAdverts && revmob == null)
			revmob = RevMob.Start();
	}

	public void Update()
	{
		//the banner comes up on the game over screen
		if(timer.failed && showAdverts && !bannerShown)
		{
			bannerShown = true;
			revmob.ShowBanner();
		}
	}
}

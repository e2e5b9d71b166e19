// Stand-in for the RevMob ads plug-in: an ad session that prints when its banner shows or hides.
using UnityEngine;

public class RevMob
{
	public static RevMob Start()
	{
		return new RevMob();
	}

	public void ShowBanner()
	{
		MonoBehaviour.print("banner shown");
	}

	public void HideBanner()
	{
		MonoBehaviour.print("banner hidden");
	}
}

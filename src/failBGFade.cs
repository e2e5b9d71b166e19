/*
 * Once timer.failed is set, adds each frame's time to the static colourTime and hands the total to
 * the bgFade on the same object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class failBGFade : MonoBehaviour
{
	[System.NonSerialized]
	public static float colourTime;

	public void Update()
	{
		if(timer.failed)
		{
			colourTime += Time.deltaTime;
			((bgFade)GetComponent(typeof(bgFade))).colourCount = colourTime;
		}
	}
}

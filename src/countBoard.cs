/*
 * Keeps the score in the static count, which survives scene loads: AddCount raises it and writes
 * it into this object's GUIText, and Start publishes the instance and shows the count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class countBoard : MonoBehaviour
{
	[System.NonSerialized]
	public static countBoard countHolder;
	[System.NonSerialized]
	public static int count;
	[System.NonSerialized]
	public static int amount;

	public void Start()
	{
		countHolder = this;
		AddCount(0);
	}

	public void AddCount(int n)
	{
		count += n;
		((GUIText)GetComponent(typeof(GUIText))).text = "" + count;
	}
}

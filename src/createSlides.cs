/*
 * On Start, and on each later call, CreateNewSlides clones ten random slide prefabs at z offsets 1
 * to 10 behind this object and adds ten to the static createdCount.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class createSlides : MonoBehaviour
{
	public GameObject[] slides;
	[System.NonSerialized]
	public static int createdCount = 10;

	public void Start()
	{
		CreateNewSlides();
	}

	//stacks ten random slides behind the holder
	public void CreateNewSlides()
	{
		for(int i = 1; i <= 10; i++)
		{
			GameObject slide = Instantiate(slides[Random.Range(0, slides.Length)]);
			slide.transform.position = transform.position + new Vector3(0, 0, i);
			createdCount += 1;
		}
	}
}

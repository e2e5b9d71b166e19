/*
 * Each frame tints this object's material black, with colourCount as alpha, starting at zero.
 */
using UnityEngine;

[System.Serializable]
public class bgFade : MonoBehaviour
{
	public float colourCount;
	
	public void Start()
	{
		colourCount = 0;
	}
	
	public void Update()
	{
		gameObject.GetComponent<Renderer>().material.color = new Color(0, 0, 0, colourCount);
		
	}
}

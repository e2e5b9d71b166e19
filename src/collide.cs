/*
 * Checks each slide entering this trigger against the directions it accepts. A match adds to the
 * count and the time, and a mismatch sets timer.failed. Every hit slide is destroyed, and a shared
 * countdown decides whether to reselect or create new slides.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class collide : MonoBehaviour
{
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	[System.NonSerialized]
	public static int slideCounter;
	private GameObject timerHolder;

	public void Start()
	{
		// Static, so all instances share it, and every Start resets it to 10.
		slideCounter = 10;
		timerHolder = GameObject.Find("ScriptHolder");
	}
	
	public void Update()
	{
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Slide")
		{				
			// The first direction allowed by both sides counts as success, and the game fails only
			// when none match.
			if(up && ((touch)other.gameObject.GetComponent(typeof(touch))).up)
				SuccessfulSlide();
			else if(down && ((touch)other.gameObject.GetComponent(typeof(touch))).down)
				SuccessfulSlide(); 
			else if(left && ((touch)other.gameObject.GetComponent(typeof(touch))).left)
				SuccessfulSlide(); 
			else if(right && ((touch)other.gameObject.GetComponent(typeof(touch))).right)
				SuccessfulSlide();
			else
				timer.failed = true;
				
			//destroy this piece
			Destroy(other.gameObject);
			StartCoroutine(UpdateSlideCount());
		}
	}
	
	public virtual void SuccessfulSlide()
	{
		countBoard.countHolder.AddCount(1);
		((timer)timerHolder.GetComponent(typeof(timer))).AddTimeFromSlide();
	}
	
	/// <summary>
	/// Waiting a frame lets the destroyed slide disappear before the nearest one is searched for.
	/// </summary>
	public virtual IEnumerator UpdateSlideCount()
	{
		//if there's still slides made, then keep counting down the slides in memory
		if(slideCounter > 1)
		{
			slideCounter -= 1;
			//then find the closest slide to the bottom right
			yield return null;
			((activeSelector)GameObject.Find("/ScriptHolder")
				.GetComponent(typeof(activeSelector))).FindClosestSlide();
		}else if(slideCounter == 1){ //otherwise, create and find the closest slide
			// From 10, nine hits bring it down to 1, and the tenth resets it and creates new
			// slides.
			slideCounter = 10;
			((createSlides)GameObject.Find("/ScriptHolder")
				.GetComponent(typeof(createSlides))).CreateNewSlides();
			yield return null;
			((activeSelector)GameObject.Find("/ScriptHolder")
				.GetComponent(typeof(activeSelector))).FindClosestSlide();
		}
	}
}

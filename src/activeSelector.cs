/*
 * Marks the "Slide"-tagged object nearest to this object as the active slide, then rotates it and
 * moves it to z 0. It runs one frame after Start and again each time collide asks for the next
 * slide.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class activeSelector : MonoBehaviour
{
	private GameObject closest;
	
	public IEnumerator Start()
	{
		yield return null;
		FindClosestSlide();
	}
	
	public void Update()
	{	
	}
	
	//finds the closest slide to the bottom right corner which is where the ball is
	public virtual GameObject FindClosestSlide()
	{
		// Once the game has failed, no slide changes and null is returned.
		if(!timer.failed)
		{
			GameObject[] gos = GameObject.FindGameObjectsWithTag("Slide");
			// Starting at infinity lets the first slide always win, and squared distances keep the
			// same order without square roots.
			float distance = Mathf.Infinity;
			Vector3 position = transform.position;
			foreach(GameObject go in gos)
			{
				Vector3 diff = (go.transform.position - position);
				float curDistance = diff.sqrMagnitude;
				if(curDistance < distance)
				{
					closest = go;
					distance = curDistance;
				}
			}
			((touch)closest.GetComponent(typeof(touch))).isActiveSlide = true;
			closest.transform.Rotate(90, -90, 90);
			Vector3 closestPosition = closest.transform.position;
			closestPosition.z = 0;
			closest.transform.position = closestPosition;
			return closest;
		}
		return null;
	}
}

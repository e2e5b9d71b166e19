using UnityEngine;
using System.Collections;

[System.Serializable]
public class touch : MonoBehaviour
{
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public bool isActiveSlide;
	public float speed = 50;
	private Vector3 swipeStart;
	private Vector3 direction;

	public void Update()
	{
		//only the active slide takes a swipe, not in the pause menu; the longer axis of it gives the way
		if(isActiveSlide && !timer.failed && !buttons.isPaused && direction.sqrMagnitude == 0)
		{
			if(Input.GetMouseButtonDown(0))
				swipeStart = Input.mousePosition;
			if(Input.GetMouseButtonUp(0))
			{
				Vector3 swipe = Input.mousePosition - swipeStart;
				if(Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
					direction = new Vector3(Mathf.Sign(swipe.x), 0, 0);
				else
					direction = new Vector3(0, Mathf.Sign(swipe.y), 0);
			}
		}
		//then it moves that way until a wall takes it
		transform.position += direction * (speed * Time.deltaTime);
	}
}

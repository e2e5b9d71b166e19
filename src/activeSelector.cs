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
		if(!timer.failed)
		{
			GameObject[] gos = null;
			gos = GameObject.FindGameObjectsWithTag("Slide");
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
			int z = 0;
			{
				Vector3 tempVar = closest.transform.position;
				tempVar.z = z;
				closest.transform.position = tempVar;
			}
			return closest;
		}
		return null;
	}
}

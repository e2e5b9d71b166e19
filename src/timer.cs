/*
 * Counts the round down and ends it. Update takes each frame's deltaTime off timeLeft and sets the
 * shared failed flag at zero, and AddTimeFromSlide adds time back. On the first Update that finds
 * failed set, a higher score is stored as the best in PlayerPrefs, and score and best are written
 * into the final score text.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class timer : MonoBehaviour
{
	public float timeLeft = 3;
	public float timeFromSlide = 0.5f;
	[System.NonSerialized]
	public static bool failed;
	[System.NonSerialized]
	public static int localTopScore;
	private bool scoreShown;

	public void Start()
	{
		failed = false;
		localTopScore = PlayerPrefs.GetInt("localTopScore");
	}

	public void Update()
	{
		if(!failed)
		{
			timeLeft -= Time.deltaTime;
			if(timeLeft <= 0)
				failed = true;
		}else if(!scoreShown){
			//once the game is over, keep the best score and show both
			scoreShown = true;
			if(countBoard.count > localTopScore)
			{
				localTopScore = countBoard.count;
				PlayerPrefs.SetInt("localTopScore", localTopScore);
				PlayerPrefs.Save();
			}
			((GUIText)GameObject.Find("GUI Final Score Text").GetComponent(typeof(GUIText))).text = "Score: " + countBoard.count + "\nBest: " + localTopScore;
		}
	}

	public void AddTimeFromSlide()
	{
		timeLeft += timeFromSlide;
	}
}

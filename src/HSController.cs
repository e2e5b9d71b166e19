using UnityEngine;
using System.Collections;

[System.Serializable]
public class HSController : MonoBehaviour
{	
	//This is the bulk of the HS system. Also contained here is are the machanisms for grabbing a player name
	//to tether to their highscore and the Start tells this script not to activate when reloading level.
	string secretKey = "YOUR_SECRET_KEY";//this is code intended to help stop cheating.
	string addScoreUrl = "http://highscores.example/addscore.php?"; 
	string highscoreUrl = "http://highscores.example/display.php"; 
	string rankscoreUrl = "http://highscores.example/rankget.php?";
	public GUIText serverHighScoreText; //I didn't end up using this text to do anything
	private string serverHighScores;
	private string scoreRanking;
	private float areaWidth;
	private float areaHeight;
	private string formName = "";
	[System.NonSerialized]
	public static bool submitted;
	private bool submitting;
	private string textToShow;
	public GUISkin menuSkin;
	public GUISkin menuSkinSmall;
	public GUISkin menuSkinLarge;
	public Texture2D iconSubmit;
	private string playerPrefName;

	[System.NonSerialized]
	public static NetworkReachability internetReachability;
	[System.NonSerialized]
	public static bool isConnectedToInternet;


	/// <summary>
	/// This runs as a coroutine. The score fetch starts before the first yield, while GetName and
	/// the reachability check wait one frame.
	/// </summary>
	public IEnumerator Start()
	{
		//first we load the local scores
		StartCoroutine(getScores());

		//Then a few variable assignments
		submitted = false;
		submitting = false;
		// showingHighScores is static and survives scene reloads, so it is cleared here to start
		// with the form hidden.
		buttons.showingHighScores = false; //tells highscore to NOT load when game starts
		formName = "Player"; //default name
		scoreRanking = "Submitted your best score";

		//wait a while before attempting to load stuff. Internet connection needs it
		yield return null;
		GetName();

		//internet checking
		isConnectedToInternet = false;
		CheckInternetConnection();
	}

	public static void CheckInternetConnection()
	{
		// Only a carrier or LAN route counts as connected. This reports that a route exists, not
		// that the server answers; server failures show up later as WWW errors.
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			isConnectedToInternet = true;
		else
			isConnectedToInternet = false;
	}

	public void GetName()
	{
		//if I've saved a name before, put it in the gui field
		if(PlayerPrefs.HasKey("highscorename"))
		{
			playerPrefName = PlayerPrefs.GetString("highscorename");
			formName = playerPrefName;
		}
	}
	
	public void SetName()
	{
		//if I submit my score, set the playerpref of the name I used
		PlayerPrefs.SetString("highscorename", formName);
		PlayerPrefs.Save();
	}
	
	//this posts the score. Kinda straight forward but using PHP is a new experience
	public IEnumerator postScore(string name, int score)
	{
		// The hash is MD5 of the name, the score as decimal text and secretKey, joined with no
		// separator. The server must build the same string, e.g. name "Ann" and score 120 give
		// "Ann120" followed by the key.
		string hash = md5functions.Md5Sum(name + score + this.secretKey); //this is to help with cheating
		// Only the name is URL-escaped; the hash is taken over the raw name. The score is an int,
		// so it needs no escaping.
		string highscore_url = addScoreUrl + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
		WWW hs_post = new WWW(highscore_url);
		yield return hs_post;
		// Clearing submitting brings the form back so the player can retry. submitted stays false.
		if(!string.IsNullOrEmpty(hs_post.error))
		{
			print("There was an error posting your high score:\n " + hs_post.error);
			submitting = false;
			textToShow = "Sorry, there was an error posting your high score\n\n The server may be down\n Please try again later";
		}else{
			// Setting submitted switches OnGUI to the rank view. getScores then refetches the list
			// and chains into getRank.
			submitted = true;
			scoreRanking = "Submitted, getting rank";
			SetName();
			StartCoroutine(getScores());
		}
	}

	//make a connection to the server and load scores
	public IEnumerator getScores()
	{
		//shows a please wait message
		serverHighScores = "Loading high scores";

		//code that contacts the server and retrieves the data
		WWW hs_get = new WWW(highscoreUrl);
		yield return hs_get;
		if(!string.IsNullOrEmpty(hs_get.error))
		{
			print("There was an error getting the high score:\n " + hs_get.error);
			textToShow = "Sorry, there appears to be a network error \n\n The server may be down\n Please try again later";
			serverHighScores = textToShow;
		}else{
			// Shown as-is in a label, so the server's tabs and newlines do the layout.
			serverHighScores = hs_get.text; //this is a string formatted with \t and \n
		}

		//stops weird behaviour on android devices where the rank hasn't refreshed
		yield return null;
		// getRank runs even when the list fetch failed, and also on the first load from Start.
		// scoreRanking is only drawn once submitted is true.
		scoreRanking = "Submitted, getting rank";
		yield return null;
		// This ranks timer.localTopScore, the same value the submit button posts.
		StartCoroutine(getRank(timer.localTopScore));
	}

	public IEnumerator getRank(int score)
	{	
		//get the rank of the submitted score
		string rankscore_url = rankscoreUrl + "score=" + score;
		WWW hs_get = new WWW(rankscore_url);
		yield return hs_get;
		if(!string.IsNullOrEmpty(hs_get.error))
		{
			print("There was an error retrieving your rank\n " + hs_get.error);
			textToShow = "Sorry, there was an error retrieving your rank\n\n The server may be down\n Please try again later";
			scoreRanking = textToShow;
		}else scoreRanking = hs_get.text;			
	}

	public void OnGUI()
	{
		//this changes the style sheet based on the pixel size of the device
		//the smallest of the three is for low density screens like phones
		if(Screen.width < 480)
			GUI.skin = menuSkinSmall;
		else if(Screen.width >= 1080) //my Nexus 7 ended up at 1080px and looked dodgy because it was too big
			GUI.skin = menuSkinLarge;
		else
			GUI.skin = menuSkin;

		//this generates an area to place gui objects in
		//made with a percent so it scales automatically 
		areaWidth = Screen.width*0.8f;
		areaHeight = Screen.height*0.65f;
		// Centres the area horizontally. Width 1000 gives areaWidth 800 and a left edge of 500 -
		// 400 = 100.
		float beginWidth = (Screen.width*0.5f - areaWidth*0.5f);
		float beginHeight = (Screen.height*0.125f);
		GUILayout.BeginArea(new Rect(beginWidth, beginHeight, areaWidth, areaHeight));

		// The offline message and the form exclude each other through isConnectedToInternet. The
		// submitted view below ignores both flags.
		if(buttons.showingHighScores && !HSController.isConnectedToInternet)
		{
			GUI.Label(new Rect(0, Screen.height*0.13f, Screen.width*0.8f, Screen.height*0.1f), " ", "TopLabel");
			GUI.Label(new Rect(0, Screen.height*0.2f, Screen.width*0.8f, Screen.height*0.6f), "You aren't connected to the internet...\n\nTurn on your connection then hit the highscore button again to view and submit highscores", "TextAreaLabel");
		}

		//at the end of the game, bring up the form to submit, or a please wait while submitting
		if(buttons.showingHighScores && !HSController.submitted && HSController.isConnectedToInternet)
		{
			if(!submitting)
			{
				GUI.Label(new Rect(0, 0, Screen.width*0.2f, Screen.height*0.1f), "Name:");
				formName = GUI.TextField(new Rect(Screen.width*0.2f, 2, Screen.width*0.45f, Screen.height*0.1f), formName);
				if(GUI.Button(new Rect(Screen.width*0.675f, 5, Screen.width*0.125f, Screen.height*0.1f), iconSubmit, "label"))
				{
					StartCoroutine(postScore(formName, timer.localTopScore));
					SetName();
					// Setting submitting hides the button from the next repaint, so one submission
					// starts only one post. The name is saved here before the post succeeds, and
					// again on success.
					submitting = true;
					if(GoogleAnalytics.instance)
						GoogleAnalytics.instance.LogScreen("Highscores: Submit");
				}
			}else{
				GUI.Label(new Rect(0, 20, Screen.width*0.8f, Screen.height*0.1f), "Please Wait", "TextAreaLabel");				
			}
			//normal highscore loading view
			GUI.Label(new Rect(0, Screen.height*0.13f, Screen.width*0.8f, Screen.height*0.1f), "Top 10 Players", "TopLabel");
			GUI.Label(new Rect(0, Screen.height*0.2f, Screen.width*0.8f, Screen.height*0.6f), serverHighScores, "TextAreaLabel");
		}

		//from the above state, show the highscores and rank
		if(HSController.submitted)
		{
			GUI.Label(new Rect(0, 20, Screen.width*0.8f, Screen.height*0.1f), scoreRanking, "TextAreaLabel");
			GUI.Label(new Rect(0, Screen.height*0.13f, Screen.width*0.8f, Screen.height*0.1f), "Top 10 Players", "TopLabel");
			GUI.Label(new Rect(0, Screen.height*0.2f, Screen.width*0.8f, Screen.height*0.6f), serverHighScores, "TextAreaLabel");
		}

		GUILayout.EndArea();
	}
}

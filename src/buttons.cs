using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[System.Serializable]
public class buttons : MonoBehaviour
{
	private float alphaGUI;
	//this is for the gui buttons that everyone sees
	public Texture2D iconRestart;
	public Texture2D iconQuit;
	public Texture2D iconScores;

	//pause menu textures
	public Texture2D iconPlay;
	public Texture2D iconSubmit;
	public Texture2D bannerAd;

	//this is because I need to wait for this class to read it's values on the
	//level change before others?/
	//it gets called at endgame && restart. It's also linked to the start of game
	//on a game over, this gets set to false. On restart, it's false. On quit it's false by default
	//otherwise, only if you press highscore will this value of true be used
	public HSController linkToHSController;
	[System.NonSerialized]
	public static bool showingHighScores;
	
	//refactored some of gui
	private string pauseLink = "https://www.facebook.com/examplestudio";
	private string donateLink = "https://play.google.com/store/apps/details?id=com.example.slidegame";
	[System.NonSerialized]
	public static bool isPaused;
	//pause menu
	public GUISkin pauseMenuSkin;
	public GUISkin pauseMenuSkinSmall;
	public GUISkin pauseMenuSkinLarge;
	
	public void Start()
	{
		alphaGUI = 0;
		showingHighScores = false;
		isPaused = false;
	}
	
	public void Update()
	{
		//during the game, this pauses mobile version
		if(Input.GetKeyUp(KeyCode.Menu) && !timer.failed)
		{
			// timeScale 0 freezes scaled time and physics, but Update still runs, so keys are
			// still read while paused.
			Time.timeScale = 0;
			isPaused = true;
			if(GoogleAnalytics.instance)
				GoogleAnalytics.instance.LogScreen("Paused: Menu");
		}
		
		//here I set what happens when the device back key is hit
		//while this game is running. Shouldn't happen in startscreen
		//which is a preloaded screen (already scaled etc)
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// After a fail, back quits. During play, the first press pauses and a second press
			// quits.
			if(timer.failed)
			{
				if(GoogleAnalytics.instance)
					GoogleAnalytics.instance.LogScreen("Quit: Back Failed");
				Application.Quit();
			}else{
				if(!isPaused)
				{
					Time.timeScale = 0;
					isPaused = true;
					if(GoogleAnalytics.instance)
						GoogleAnalytics.instance.LogScreen("Paused: Back");
				}else{
					if(GoogleAnalytics.instance)
						GoogleAnalytics.instance.LogScreen("Quit: Back x2");
					Application.Quit();
				}
			}
		}
	}
	
	public void OnGUI()
	{
		if(timer.failed)
		{	
			// The alpha grows by 0.005 per OnGUI call rather than per second, so 200 calls reach
			// full opacity. The speed depends on how many GUI events arrive.
			alphaGUI += 0.005f;
			Color guiColour = GUI.color;
			guiColour.a = alphaGUI;
			GUI.color = guiColour;
			
			if(GUI.Button(new Rect(Screen.width*0.1f, Screen.height*0.78f, Screen.width*0.2f, Screen.width*0.2f), iconQuit, "label"))
			{
				if(GoogleAnalytics.instance)
					GoogleAnalytics.instance.LogScreen("Quit");
				Application.Quit();
			}
			
			if(GUI.Button(new Rect(Screen.width*0.4f, Screen.height*0.78f, Screen.width*0.2f, Screen.width*0.2f), iconRestart, "label"))
			{
				RestartGame();
			}
			
			if(GUI.Button(new Rect(Screen.width*0.7f, Screen.height*0.78f, Screen.width*0.2f, Screen.width*0.2f), iconScores, "label"))
			{
				//try to toggle this value.
				//if false, set to true - causing a highscore session to show
				//otherwise, don't do anything.
				if(!showingHighScores)
				{
					showingHighScores = true;
					((GUIText)GameObject.Find("GUI Final Score Text")
						.GetComponent(typeof(GUIText))).text = " ";
					if(GoogleAnalytics.instance)
						GoogleAnalytics.instance.LogScreen("Highscores");
				}else{
					StartCoroutine(linkToHSController.getScores());
				}
				HSController.CheckInternetConnection();
			}

			//yes, decided to throw an ad in the GO screen
			if(Screen.width < 480)
				GUI.skin = pauseMenuSkinSmall;
			else if(Screen.width >= 1080)
				GUI.skin = pauseMenuSkinLarge;
			else
				GUI.skin = pauseMenuSkin;
			if(GUI.Button(new Rect(Screen.width*0f, Screen.height*0.9f, Screen.width*1.0f, Screen.height*0.1f), bannerAd, "adBanner"))
			{
				OpenDonateLink();
			}
				
		}
		
		//bottom rectangle
		if(isPaused)
		{
			//change the gui size
			if(Screen.width < 480)
				GUI.skin = pauseMenuSkinSmall;
			else if(Screen.width >= 1080)
				GUI.skin = pauseMenuSkinLarge;
			else
				GUI.skin = pauseMenuSkin;

			//background area
			GUILayout.BeginArea(new Rect(Screen.width*0.1f, Screen.height*0.28f, Screen.width*0.8f, Screen.height*0.44f), " ", "box");
			
			//text heading
			GUI.Label(new Rect(0, Screen.height*0.05f, Screen.width*0.8f, Screen.height*0.1f), "Paused", "headingLabel");
			
			//this gui button is for CHICKEN
			if(GUI.Button(new Rect(Screen.width*0.075f, Screen.height*0.15f, Screen.width*0.2f, Screen.width*0.2f), iconQuit, "label"))
			{
				if(GoogleAnalytics.instance)
					GoogleAnalytics.instance.LogScreen("Quit: Pause Menu");
				Application.Quit();
			}
			
			//gui button to force a restart
			if(GUI.Button(new Rect(Screen.width*0.3f, Screen.height*0.15f, Screen.width*0.2f, Screen.width*0.2f), iconRestart, "label"))
			{
				isPaused = false;
				// timeScale is global and persists across scene loads, so it must be restored
				// before reloading.
				Time.timeScale = 1;
				RestartGame();
			}
			
			//gui button to resume game
			if(GUI.Button(new Rect(Screen.width*0.525f, Screen.height*0.15f, Screen.width*0.2f, Screen.width*0.2f), iconPlay, "label"))
			{
				StartCoroutine(ResumePlay());
			}
			
			//in order to display a link to facebook - kinda redundant but I wanted to only deal with one style.
			if(GUI.Button(new Rect(Screen.width*0.06f, Screen.height*0.305f, Screen.width*0.6f, Screen.height*0.1f), "Checkout the facebook page for more", "label"))
			{
				OpenLink();
			}
			
			//icon at the end of the link just in case.
			if(GUI.Button(new Rect(Screen.width*0.64f, Screen.height*0.30f, Screen.width*0.125f, Screen.height*0.1f), iconSubmit, "label"))
			{
				OpenLink();
			}
			GUILayout.EndArea();
		}
	}
	
	//resets variables for counters, fade variables
	public virtual void RestartGame()
	{
		// These statics survive LoadScene, so they are reset before it. The value 10 matches
		// collide.slideCounter.
		createSlides.createdCount = 10;
		countBoard.amount = 0;
		countBoard.count = 0;
		failBGFade.colourTime = 0;
		((Renderer)GameObject.Find("BG Fail Plane").GetComponent(typeof(Renderer))).material.color = new Color(0, 0, 0, 0);
		//if I'm saying the game is over, make sure revmob is hidden
		if((revMob.revmob != null) && revMob.showAdverts)
		{
			revMob.revmob.HideBanner();
		}
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Restart");
		SceneManager.LoadScene("001_slidey");
	}
	
	public virtual IEnumerator ResumePlay()
	{
		yield return null;
		// Time resumes one frame before isPaused clears, so the pause menu is drawn for one more
		// frame.
		Time.timeScale = 1;
		yield return null;
		isPaused = false;
	}
	
	public virtual void OpenLink()
	{
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Opened Link");
		Application.OpenURL(pauseLink);
	}
	
	public virtual void OpenDonateLink()
	{
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Opened Donate Link");
		Application.OpenURL(donateLink);
	}
}

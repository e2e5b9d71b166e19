/*
 * Plays scene 001_slidey through Program.Command and checks Program.Shown and the console text
 * from print and Application.OpenURL. xUnit makes a new instance for each test. Its constructor
 * captures Console output, points HttpClient's default proxy at a free port with no listener, and
 * reloads the scene through Begin. Serve instead starts a HighscoreServer on another port and
 * makes it the proxy. Tests run one at a time because the scene, the score and the flags are
 * static.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each part of the game played from scene 001_slidey as example/ builds it and takes typed commands
public class GameTests
{
	/// <summary>
	/// Collects all that the game writes to Console, such as print, OpenURL and analytics lines,
	/// for the assertions on output.
	/// </summary>
	StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		// Nothing listens on the freed port, so each WWW request through this proxy fails unless
		// Serve replaces it.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
		Begin();
	}

	/// <summary>
	/// Resets state that outlives a scene load, since PlayerPrefs and these fields are static and a
	/// test may have paused, gone offline or scored; Load clears quit.
	/// </summary>
	static void Begin()
	{
		PlayerPrefs.DeleteAll();
		countBoard.count = 0;
		Time.timeScale = 1;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Program.Load();
	}

	/// <summary>
	/// Binding to port 0 lets the system pick an unused port, which is read back and released for
	/// the caller.
	/// </summary>
	static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	static void Serve()
	{
		int port = FreePort();
		new HighscoreServer(port);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		Begin();
	}

	//"good" and "bad" swipe the active slide's arrow's way and another way
	static string Do(params string[] lines)
	{
		foreach(string line in lines)
		{
			// The arrow is read off the screen before each line. For left, good sends swipe left
			// and bad sends swipe up; with no active slide, good swipes right and bad swipes up.
			string arrow = Regex.Match(Program.Shown(), "slide: (\\w+)").Groups[1].Value;
			Program.Command(line == "good" ? "swipe " + arrow : line == "bad" ? "swipe " + (arrow == "up" ? "down" : "up") : line);
		}
		return Program.Shown();
	}

	[Fact]
	public void Md5SumGivesTheHexThatPhpGives()
	{
		// abc is a standard MD5 test vector.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", md5functions.Md5Sum("abc"));
	}

	[Fact]
	public void ASwipeItsArrowsWayScoresAddsTimeAndMakesTheNextSlideActive()
	{
		timer clock = GameObject.Find("ScriptHolder").GetComponent<timer>();
		float before = clock.timeLeft;
		string screen = Do("good");
		Assert.Contains("GUI Count Text: 1", screen);
		Assert.True(clock.timeLeft > before);
		Assert.Contains("slide: ", screen);
		// The prefabs are out of Engine.scene, so only clones count: ten were made at the start
		// and one is gone after the swipe.
		Assert.Equal(9, GameObject.FindGameObjectsWithTag("Slide").Length);
	}

	[Fact]
	public void AWrongSwipeEndsTheGame()
	{
		string screen = Do("bad");
		Assert.True(timer.failed);
		Assert.Contains("GUI Final Score Text: Score: 0\nBest: 0", screen);
		Assert.DoesNotContain("slide: ", screen);
	}

	[Fact]
	public void AfterTheTenthSlideTenNewOnesAreMade()
	{
		for(int i = 0; i < 10; i++)
			Do("good");
		Assert.Contains("GUI Count Text: 10", Program.Shown());
		Assert.Contains("slide: ", Program.Shown());
		// Ten correct swipes use up the first batch, so a count of ten means a new batch stands.
		Assert.Equal(10, GameObject.FindGameObjectsWithTag("Slide").Length);
	}

	[Fact]
	public void TheGameEndsWhenTimeRunsOut()
	{
		// Load already ran three frames, so 143 frames of 0.02 seconds use 2.86 of the three
		// seconds; twenty more pass zero.
		Do("wait 140");
		Assert.False(timer.failed);
		Do("wait 20");
		Assert.True(timer.failed);
	}

	[Fact]
	public void GameOverShowsTheScoreDarkensShowsTheBannerAndItsButtonsWork()
	{
		string screen = Do("good", "bad");
		Assert.Contains("GUI Final Score Text: Score: 1\nBest: 1", screen);
		Renderer plane = GameObject.Find("BG Fail Plane").GetComponent<Renderer>();
		float alpha = plane.material.color.a;
		Do("wait 5");
		Assert.True(plane.material.color.a > alpha);
		Assert.Contains("banner shown", output.ToString());
		// bannerAd, like the icon names below, is a texture field name that Placeholders gave its
		// object.
		Do("click bannerAd");
		Assert.Contains("analytics: Opened Donate Link\nopened https://play.google.com/store/apps/details?id=com.example.slidegame", output.ToString());
		screen = Do("click iconScores");
		Assert.Contains("GUI Final Score Text:  \n", screen);
		Assert.Contains("Top 10 Players", screen);
		Assert.Contains("analytics: Highscores", output.ToString());
		Do("click iconQuit");
		Assert.True(Program.quit);
		Assert.Contains("analytics: Quit", output.ToString());
	}

	[Fact]
	public void RestartResetsTheGameAndPlayGoesOn()
	{
		Do("good", "bad");
		string screen = Do("click iconRestart");
		Assert.Contains("banner hidden\nanalytics: Restart", output.ToString());
		Assert.Contains("GUI Count Text: 0", screen);
		Assert.Contains("GUI Final Score Text: \n", screen);
		Assert.Equal(0, failBGFade.colourTime);
		Assert.Equal(20, createSlides.createdCount);
		screen = Do("good", "good", "bad");
		Assert.Contains("GUI Final Score Text: Score: 2\nBest: 2", screen);
	}

	[Fact]
	public void PauseHoldsPlayUntilResumedAndItsLinksOpen()
	{
		string screen = Do("key menu");
		Assert.Contains("Paused", screen);
		Assert.Contains("analytics: Paused: Menu", output.ToString());
		GameObject slide = Array.Find(GameObject.FindGameObjectsWithTag("Slide"), s => s.GetComponent<touch>().isActiveSlide);
		Vector3 at = slide.transform.position;
		// Two hundred frames are more than the 150 that three seconds take at 0.02 seconds, so a
		// running timer would have failed.
		Do("good", "wait 200");
		Assert.Equal(at, slide.transform.position);
		Assert.False(timer.failed);
		Do("click Checkout the facebook page for more", "click iconSubmit");
		// The facebook text button and iconSubmit must each log and open the same link once.
		Assert.Equal(2, Regex.Matches(output.ToString(), "analytics: Opened Link\nopened https://www.facebook.com/examplestudio").Count);
		screen = Do("click iconPlay");
		Assert.DoesNotContain("Paused", screen);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(at, slide.transform.position);
		screen = Do("key escape", "click iconRestart");
		Assert.DoesNotContain("Paused", screen);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("GUI Count Text: 0", screen);
	}

	[Fact]
	public void TheBackKeyAndTheQuitButtonQuit()
	{
		// The first Escape alone does not quit, but the second does; Begin then reloads and clears
		// quit for the next way out.
		Do("key escape");
		Assert.False(Program.quit);
		Do("key escape");
		Assert.True(Program.quit);
		Begin();
		Do("key menu", "click iconQuit");
		Assert.True(Program.quit);
		Begin();
		Do("bad", "key escape");
		Assert.True(Program.quit);
		Assert.Contains("analytics: Paused: Back", output.ToString());
		Assert.Contains("analytics: Quit: Back x2", output.ToString());
		Assert.Contains("analytics: Quit: Pause Menu", output.ToString());
		Assert.Contains("analytics: Quit: Back Failed", output.ToString());
	}

	[Fact]
	public void SubmittedScoresAreRankedAndListedBestFirstAndTheNameIsKept()
	{
		Serve();
		string screen = Do("good", "good", "bad", "click iconScores");
		Assert.Contains("Name:\n[Player]\nTop 10 Players", screen);
		screen = Do("type Ann", "click iconSubmit");
		Assert.Contains("Your rank: 1\nTop 10 Players\nAnn\t2\n", screen);
		Assert.Contains("analytics: Highscores: Submit", output.ToString());
		Assert.Contains("[Ann]", Do("click iconRestart", "bad", "click iconScores"));
		//another phone, another player
		PlayerPrefs.DeleteAll();
		// The server ranks a score as one plus the number of higher scores, so Bob's 1 under Ann's
		// 2 gives rank 2, and the list shows the best first.
		screen = Do("click iconRestart", "good", "bad", "click iconScores", "type Bob", "click iconSubmit");
		Assert.Contains("Your rank: 2\nTop 10 Players\nAnn\t2\nBob\t1\n", screen);
		// Any host reaches the server through the proxy; hash 0 fails the MD5 check, so the score
		// is refused with 403.
		Assert.Equal(HttpStatusCode.Forbidden, new HttpClient().GetAsync("http://highscores.example/addscore.php?name=Eve&score=9&hash=0").Result.StatusCode);
	}

	[Fact]
	public void OfflineTheViewAsksForAConnectionUntilOnline()
	{
		string screen = Do("offline", "bad", "click iconRestart", "bad", "click iconScores");
		Assert.Contains("You aren't connected to the internet", screen);
		Assert.DoesNotContain("Top 10 Players", screen);
		screen = Do("online", "click iconScores");
		Assert.Contains("[Player]\nTop 10 Players", screen);
		screen = Do("offline", "click iconScores");
		Assert.Contains("You aren't connected to the internet", screen);
	}

	[Fact]
	public void WithTheServerDownTheViewShowsTheNetworkErrorAndASubmitGivesTheFormBack()
	{
		// With the default proxy on a freed port, the highscore request fails.
		string screen = Do("bad", "click iconScores");
		Assert.Contains("Sorry, there appears to be a network error", screen);
		screen = Do("click iconSubmit");
		Assert.Contains("Name:\n[Player]", screen);
		Assert.DoesNotContain("Please Wait", screen);
	}
}

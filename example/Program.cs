// The host's part, which Unity plays on a phone: builds scene 001_slidey in code, runs its frames,
// takes typed commands and prints what the screen shows.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// Set by the Application.quitting handler and cleared by Load; Main's read loop and Command's
	/// frame loop both stop once it is true.
	/// </summary>
	public static bool quit;

	/// <summary>
	/// Runs before any use of Program, so scene 001_slidey is registered before Load asks
	/// SceneManager for it.
	/// </summary>
	static Program()
	{
		Application.quitting += () => quit = true;
		Engine.scenes["001_slidey"] = Build;
	}

	public static void Main()
	{
		Load();
		Console.Write(Shown());
		string line;
		while(!quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Command(line);
			Console.Write(Shown());
		}
	}

	/// <summary>
	/// LoadScene runs Build at once. Each frame lists its scripts before calling Start, so clones
	/// that createSlides makes in the first frame only start in the second, which is why more than
	/// one frame runs here.
	/// </summary>
	public static void Load()
	{
		quit = false;
		SceneManager.LoadScene("001_slidey");
		Command("wait 3");
	}

	//the objects and fields that the scene file would hold
	static void Build()
	{
		GameObject holder = new GameObject("ScriptHolder");
		holder.AddComponent<timer>();
		holder.AddComponent<activeSelector>();
		createSlides slides = holder.AddComponent<createSlides>();
		// Placeholders names each texture and skin object after its field, so a command such as
		// click iconQuit presses the GUI.Button drawn with that field.
		buttons menus = Placeholders(holder.AddComponent<buttons>());
		menus.linkToHSController = Placeholders(holder.AddComponent<HSController>());
		holder.AddComponent<revMob>();
		holder.AddComponent<GoogleAnalytics>();
		GameObject count = new GameObject("GUI Count Text");
		count.AddComponent<GUIText>();
		count.AddComponent<countBoard>();
		// timer.Update finds this object by name to write the final score, so the name must stay
		// as it is.
		new GameObject("GUI Final Score Text").AddComponent<GUIText>();
		GameObject plane = new GameObject("BG Fail Plane");
		plane.AddComponent<Renderer>();
		plane.AddComponent<bgFade>();
		plane.AddComponent<failBGFade>();
		// sides and ways are parallel: index 0 puts the up wall at y = 3, and index 2 puts the
		// left wall at x = -3.
		string[] sides = { "up", "down", "left", "right" };
		Vector3[] ways = { new Vector3(0, 3, 0), new Vector3(0, -3, 0), new Vector3(-3, 0, 0), new Vector3(3, 0, 0) };
		slides.slides = new GameObject[4];
		for(int i = 0; i < 4; i++)
		{
			Flagged<collide>("Wall " + sides[i], sides[i]).transform.position = ways[i];
			//prefabs are assets, not scene objects
			slides.slides[i] = Flagged<touch>("Slide " + sides[i], sides[i]);
			// Instantiate copies the tag, so every clone is found by FindGameObjectsWithTag in
			// Shown.
			slides.slides[i].tag = "Slide";
			Engine.scene.Remove(slides.slides[i]);
		}
	}

	/// <summary>
	/// T needs a public bool field named like side, else GetField gives null and the SetValue call
	/// throws; the Collider makes the object take part in trigger checks.
	/// </summary>
	static GameObject Flagged<T>(string name, string side) where T : Component, new()
	{
		GameObject piece = new GameObject(name);
		piece.AddComponent<Collider>();
		typeof(T).GetField(side).SetValue(piece.AddComponent<T>(), true);
		return piece;
	}

	//blank textures and skins, named like their fields
	static T Placeholders<T>(T script)
	{
		foreach(FieldInfo field in typeof(T).GetFields())
			if(field.FieldType == typeof(Texture2D) || field.FieldType == typeof(GUISkin))
			{
				UnityEngine.Object placeholder = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
				placeholder.name = field.Name;
				field.SetValue(script, placeholder);
			}
		return script;
	}

	public static void Command(string line)
	{
		// A split count of 2 keeps everything after the first space as one argument, so click
		// Checkout the facebook page for more clicks that whole text; an unknown first word still
		// runs the default ten frames.
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		int frames = 10;
		switch(words[0])
		{
			// One frame runs with the button down at the origin, then it is lifted 100 units
			// toward up, down or left, or toward right for any other word; Frame clears mouseUp
			// after the first of the ten frames that follow.
			case "swipe":
				Input.mousePosition = new Vector3(0, 0, 0);
				Engine.mouseDown = true;
				Engine.Frame();
				Input.mousePosition = rest == "up" ? new Vector3(0, 100, 0) : rest == "down" ? new Vector3(0, -100, 0) : rest == "left" ? new Vector3(-100, 0, 0) : new Vector3(100, 0, 0);
				Engine.mouseUp = true;
				break;
			case "key":
				// Anything other than menu sends Escape.
				Engine.keyUp = rest == "menu" ? KeyCode.Menu : KeyCode.Escape;
				break;
			case "click":
				Engine.clicked = rest;
				break;
			case "type":
				Engine.typed = rest;
				break;
			case "offline":
				Application.internetReachability = NetworkReachability.NotReachable;
				break;
			case "online":
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "wait":
				// int.Parse throws when the count is missing or not a number.
				frames = int.Parse(rest);
				break;
		}
		for(int i = 0; i < frames && !quit; i++)
			Engine.Frame();
	}

	//the active slide's arrow, the GUITexts and what OnGUI drew last
	public static string Shown()
	{
		string shown = "";
		foreach(GameObject slide in GameObject.FindGameObjectsWithTag("Slide"))
		{
			touch t = slide.GetComponent<touch>();
			// The arrow is the first flag set among up, down and left, else right.
			if(t.isActiveSlide)
				shown += "slide: " + (t.up ? "up" : t.down ? "down" : t.left ? "left" : "right") + "\n";
		}
		foreach(GameObject o in Engine.scene)
			if(o.GetComponent<GUIText>())
				shown += o.name + ": " + o.GetComponent<GUIText>().text + "\n";
		// drawn holds only the last frame's OnGUI output, since Frame clears it before calling
		// OnGUI.
		return shown + string.Join("", Engine.drawn.ConvertAll(label => label + "\n"));
	}
}

// The start: a stand-in for the engine's player. It builds the two scenes that the scripts load
// by name, fills the scripts' inspector fields, runs frames on the UnityEngine stand-in with the
// input typed on standard input, and prints what the screen and the speakers would give.
// Art and sound are blank placeholders named after the fields that hold them.
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// All of its state is static: the level's player script and the flag that hides a newly loaded
/// scene between frames.
/// </summary>
public static class Program {
	/// <summary>
	/// Set when EndlessLevel is built. After a load destroys that scene it stays assigned but tests
	/// false through Object's bool conversion, so hit then only runs a frame.
	/// </summary>
	static GazzaEndless player;
	/// <summary>
	/// Set by Frame when that frame asked for a level. Print then shows the heading and sounds but
	/// no objects, and the next Frame clears it.
	/// </summary>
	static bool bLoaded;	//a scene was loaded and has run no frame yet

	public static void Main () {
		// Invariant culture makes float.Parse read "2.9", and makes the f2 formats print a dot,
		// whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Engine.AddScene("TitleScreen", BuildTitleScreen);
		Engine.AddScene("EndlessLevel", BuildEndlessLevel);
		// Builds the title scene and runs Awake on its active scripts before the first command;
		// Start waits for the first frame.
		Engine.Load("TitleScreen");
		string sLine;
		// Stops at the end of input or as soon as a frame calls Application.Quit, so commands
		// after a quitting one are never read.
		while(!Engine.bQuit && (sLine = System.Console.ReadLine()) != null)
		{
			System.Console.WriteLine("> " + sLine);
			// A blank line gives no words, so FirstOrDefault returns null and Command prints its
			// help.
			Command(sLine.Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
			Print();
			System.Console.WriteLine();
		}
		// Quitting here too saves PlayerPrefs, so a run that simply ends its input still writes
		// the prefs file.
		if(!Engine.bQuit)
			Application.Quit();
	}

	static void BuildTitleScreen () {
		GameObject cube = Make("MenuCube", 0, 0);
		cube.AddComponent<AudioSource>();
		MainMenu menu = cube.AddComponent<MainMenu>();
		menu.fTime = 5f;
		// Face objects are inactive, so they get no frames and Print skips them; only their
		// rotation is read.
		menu.TitleRotation = Face("TitleRotation", 0, 90, 0);
		menu.OptionsRotation = Face("OptionsRotation", 0, 180, 0);
		menu.ResultsRotation = Face("ResultsRotation", 0, 270, 0);
		menu.ControlsRotation = Face("ControlsRotation", 0, 0, 90);
		// One above the other, so that no two areas overlap whatever the face.
		string[] asButtons = { "Play", "Options", "Back", "Credits", "Achievements", "Controls", "Sound" };
		// Each button's field is found by name and set to a zero-sized GUITexture one row lower.
		// Play sits at y 0.9, so its centre is (640, 648) pixels, and Sound, the seventh, sits at
		// y 0.18. A name with no public field of that name makes GetField return null and the call
		// throw.
		for(int i = 0; i < asButtons.Length; i++)
			typeof(MainMenu).GetField(asButtons[i] + "ButtonDetectionArea").SetValue(menu, Make(asButtons[i] + "ButtonDetectionArea", 0.5f, 0.9f - 0.12f * i).AddComponent<GUITexture>());
		// Runs after the buttons are set, since Fill only fills fields that are still null.
		Fill(menu);
		// The four results texts start hidden, and Print lists only objects that are active in the
		// hierarchy.
		foreach(GUIText t in new[] { menu.ScoreResults, menu.HighScoreResults, menu.TotalScoreResults, menu.TotalRunsResults })
			t.active = false;
		menu.LoadingScreen.active = false;
		Make("Camera", 0, 0).AddComponent<Camera>().backgroundColor = Color.black;
	}

	static void BuildEndlessLevel () {
		GameObject gazza = Make("Gazza", 0, 0);
		gazza.AddComponent<AudioSource>();
		gazza.AddComponent<Collider>();
		player = gazza.AddComponent<GazzaEndless>();
		player.StartMessage = "Run, Gazza, run!";
		// At (0.8, 0.6), so touch PauseButton lands at (1024, 432) pixels.
		player.PauseButton = Make("PauseButton", 0.8f, 0.6f).AddComponent<GUITexture>();
		player.Tower = Quad("Tower").gameObject;
		player.Tower.AddComponent<MoveTowerTexture>();
		player.Tower.AddComponent<TowerRotateWithSwipe>();
		player.DeadGazza = Make("DeadGazza", 0, 0);
		// Hiding DeadGazza also hides GazzaImage once it is parented below, since
		// activeInHierarchy follows the parent. Their scripts get no Awake, Start or Update until
		// DeadGazza is shown.
		player.DeadGazza.active = false;
		player.DeadGazza.AddComponent<AudioSource>();
		DeadGazzaImage image = player.DeadGazza.AddComponent<DeadGazzaImage>();
		image.GazzaImage = Quad("GazzaImage").gameObject;
		image.GazzaImage.transform.parent = player.DeadGazza.transform;
		Fill(image);
		Fill(player);
		Quad("Sky").gameObject.AddComponent<AnimateSky>().fScrollSpeed = 0.2f;
		Quad("Sky1").gameObject.AddComponent<AnimateSky1>().fScrollSpeed = 0.1f;
		GameObject counter = Make("FPSCounter", 0.9f, 0.99f);
		counter.AddComponent<GUIText>();
		counter.AddComponent<FPSCounter>();
		Make("Camera", 0, 0).AddComponent<Camera>().backgroundColor = new Color(1f, 0.6f, 0.3f);
	}

	static GameObject Make (string sName, float fX, float fY) {
		GameObject go = new GameObject(sName);
		go.transform.position = new Vector3(fX, fY, 0);
		return go;
	}

	static Transform Face (string sName, float fX, float fY, float fZ) {
		GameObject go = Make(sName, 0, 0);
		go.active = false;
		go.transform.rotation = Quaternion.Euler(fX, fY, fZ);
		return go.transform;
	}

	static Renderer Quad (string sName) {
		Renderer r = Make(sName, 0, 0).AddComponent<Renderer>();
		r.material.mainTexture = new Texture2D { name = sName };
		return r;
	}

	/// <summary>Gives each empty field a placeholder named after it; texts stand one under another.</summary>
	static void Fill (MonoBehaviour b) {
		// Counts only this script's texts, so each call starts again at the top row: the third
		// text sits at y 0.95 - 0.12 = 0.83.
		int iText = 0;
		// GetValue returns object, so this is a plain null test and a field holding a destroyed
		// object is left alone. Null fields of other types, such as strings, match no branch
		// below.
		foreach(FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(b) == null))
		{
			if(f.FieldType == typeof(Texture2D))
				f.SetValue(b, new Texture2D { name = f.Name });
			else if(f.FieldType == typeof(AudioClip))
				f.SetValue(b, new AudioClip { name = f.Name, length = 2f });
			else if(f.FieldType == typeof(Font))
				f.SetValue(b, new Font { name = f.Name });
			else if(f.FieldType == typeof(GameObject))
				f.SetValue(b, Quad(f.Name).gameObject);
			else if(f.FieldType == typeof(GUITexture))
				f.SetValue(b, Make(f.Name, 0.5f, 0.5f).AddComponent<GUITexture>());
			else if(f.FieldType == typeof(Light))
				f.SetValue(b, Make(f.Name, 0, 0).AddComponent<Light>());
			else if(f.FieldType == typeof(GUIText))
			{
				GUIText t = Make(f.Name, 0.05f, 0.95f - 0.06f * iText++).AddComponent<GUIText>();
				t.text = f.Name;
				f.SetValue(b, t);
			}
		}
	}

	static void Command (string[] asWords) {
		switch(asWords.FirstOrDefault())
		{
		case "wait":
			// Seconds become whole frames of 1/60 s: wait 2.9 runs 174 frames and wait 0.05 runs
			// 3. A quit stops the loop early.
			for(int i = (int)System.Math.Round(float.Parse(asWords[1]) * 60); i > 0 && !Engine.bQuit; i--)
				Frame();
			break;
		case "click":
			// The mouse is put at the element's centre and held down for one frame; EndFrame
			// clears the button, so each click is one press. When Find fails, no frame runs.
			if(Find(asWords[1], out Input.mousePosition))
			{
				Input.bMouseButtonDown = true;
				Frame();
			}
			break;
		case "touch":
			if(Find(asWords[1], out Vector3 vPoint))
			{
				Input.touches = new[] { new Touch { position = new Vector2(vPoint.x, vPoint.y), phase = TouchPhase.Began } };
				Frame();
			}
			break;
		case "swipe":
			// A moved touch at the screen centre with DX as its horizontal delta. At the tower's
			// 0.5 degrees per pixel, swipe 100 turns it 50 degrees.
			Input.touches = new[] { new Touch { position = new Vector2(Screen.width / 2, Screen.height / 2), deltaPosition = new Vector2(float.Parse(asWords[1]), 0), phase = TouchPhase.Moved } };
			Frame();
			break;
		case "key":
			// GetKeyDown compares the whole string, so the key must be typed exactly as the
			// scripts ask for it, such as return or space.
			Input.sKeyDown = asWords[1];
			Frame();
			break;
		case "hit":
			// The physics' part: the player's trigger meets an object with that tag at that height.
			if(player)
			{
				// The object stands at height Y and takes the word as both its name and its tag.
				// It is passed straight to OnTriggerEnter before the frame and is destroyed at
				// that frame's end.
				GameObject other = Make(asWords[1], 0, float.Parse(asWords[2]));
				other.tag = asWords[1];
				player.OnTriggerEnter(other.AddComponent<Collider>());
				Object.Destroy(other);
			}
			// The frame runs even without a player, so hit in the title scene just waits one
			// frame.
			Frame();
			break;
		default:
			System.Console.WriteLine("commands: wait S, click NAME, touch NAME, swipe DX, key K, hit TAG Y");
			break;
		}
	}

	/// <summary>The centre of the GUI element on the object of that name.</summary>
	static bool Find (string sName, out Vector3 vCentre) {
		// Searches inactive objects too, so a hidden button can still be clicked; the first match
		// by name wins.
		GameObject go = Engine.lsObjects.Find(o => o.name == sName);
		GUIElement e = go == null ? null : go.GetComponent<GUIElement>();
		vCentre = new Vector3();
		// A missing object, an object without a GUI element and a destroyed one all fail alike
		// through Object's bool conversion.
		if(!e)
		{
			System.Console.WriteLine("no button " + sName);
			return false;
		}
		Rect r = e.GetScreenRect();
		// For a GUIText of four letters at (0.05, 0.95), the rect is (64, 652, 64, 32) and the
		// centre is (96, 668).
		vCentre = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
		return true;
	}

	/// <summary>The last picture of a scene is shown before a load replaces it.</summary>
	static void Frame () {
		// The picture must be printed between Frame and EndFrame, because EndFrame's load destroys
		// the old scene and its last frame would never be shown.
		Engine.Frame();
		if(Engine.sPendingLevel != null)
			Print();
		// Stays set until the next Frame, so a Print after this command shows the new scene's name
		// alone.
		bLoaded = Engine.sPendingLevel != null;
		Engine.EndFrame();
	}

	static void Print () {
		System.Console.WriteLine("== " + Application.loadedLevelName + (bLoaded ? " (loaded, no frame yet)" : ""));
		// With bLoaded set the filter drops every object, leaving only the heading and the sounds.
		foreach(GameObject go in Engine.lsObjects.Where(o => o.activeInHierarchy && !bLoaded))
		{
			GUIText t = go.GetComponent<GUIText>();
			Vector3 v = go.transform.position;
			// A text is shown only when it is enabled, not empty and placed within the screen's 0
			// to 1 square, so moving a text off screen hides it.
			if(t && t.enabled && t.text != "" && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1)
				System.Console.WriteLine(go.name + ": " + t.text + (t.font ? " [" + t.font.name + "]" : ""));
			Renderer r = go.renderer;
			if(r)
			{
				Material m = r.material;
				System.Console.WriteLine(go.name + " shows " + (m.mainTexture ? m.mainTexture.name : "nothing") + string.Format(" offset ({0:f2}, {1:f2}) alpha {2:f2}", m.mainTextureOffset.x, m.mainTextureOffset.y, m.color.a));
			}
			Vector3 e = go.transform.rotation.eulerAngles;
			int[] aiDegrees = { Degrees(e.x), Degrees(e.y), Degrees(e.z) };
			// Only turned objects are reported.
			if(aiDegrees.Any(i => i != 0))
				System.Console.WriteLine(go.name + " turned (" + string.Join(", ", aiDegrees) + ")");
			Camera c = go.GetComponent<Camera>();
			if(c)
				System.Console.WriteLine("camera " + Colour(c.backgroundColor));
			Light l = go.GetComponent<Light>();
			if(l)
				System.Console.WriteLine("light " + Colour(l.color));
		}
		// The list is cleared after each print, so each block shows only what was heard since the
		// print before it.
		foreach(string s in AudioSource.lsHeard)
			System.Console.WriteLine("sound: " + s);
		AudioSource.lsHeard.Clear();
	}

	/// <summary>
	/// Rounds first, then wraps, so 359.6 gives 0. Angles from eulerAngles are never negative, so
	/// the result runs from 0 to 359.
	/// </summary>
	static int Degrees (float fAngle) { return (int)System.Math.Round(fAngle) % 360; }

	/// <summary>
	/// Alpha is left out; each channel prints to two places.
	/// </summary>
	static string Colour (Color c) { return string.Format("({0:f2}, {1:f2}, {2:f2})", c.r, c.g, c.b); }
}

// Stand-in for the Unity engine: the player loop, time, scenes, input, the screen and
// PlayerPrefs. The host registers how each scene is built, loads the first one and runs frames
// of 1/60 s; Application.LoadLevel and Object.Destroy take effect at the end of a frame.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		/// <summary>Scaled time comes in whole frames, so this much slack absorbs float rounding.</summary>
		const double dSlack = 1e-4;

		public static readonly List<GameObject> lsObjects = new List<GameObject>();
		public static string sPendingLevel;
		public static bool bQuit;

		internal static double dTime;
		internal static readonly List<Object> lsDestroyed = new List<Object>();
		internal static readonly List<Invocation> lsInvokes = new List<Invocation>();
		internal static readonly List<AudioSource> lsSounds = new List<AudioSource>();
		static readonly List<Routine> lsRoutines = new List<Routine>();
		static readonly Dictionary<string, System.Action> dScenes = new Dictionary<string, System.Action>();
		static int iFrame;

		internal class Routine { public MonoBehaviour b; public IEnumerator e; public int iWakeFrame; public double dWake; }
		internal class Invocation { public MonoBehaviour b; public string sMethod; public double dNext; public float fRate; }

		public static void AddScene (string sName, System.Action build) { dScenes[sName] = build; }

		/// <summary>Destroys every object of the old scene, builds the named one and wakes its active objects.</summary>
		public static void Load (string sName) {
			foreach(GameObject go in lsObjects)
				Kill(go);
			lsObjects.Clear();
			lsRoutines.Clear();
			lsInvokes.Clear();
			lsSounds.Clear();
			Application.loadedLevelName = sName;
			dScenes[sName]();
			foreach(MonoBehaviour b in Live())
				Wake(b);
		}

		/// <summary>One frame up to its end: sound, Awake and Start where due, Update, then invokes and coroutines.</summary>
		public static void Frame () {
			iFrame++;
			dTime += Time.timeScale / 60.0;
			// Sound runs in real time, paused or not; a clip that does not loop ends after its length.
			foreach(AudioSource a in lsSounds.ToArray())
				if((a.fPlayed += 1 / 60f) >= a.clip.length && !a.loop)
				{
					AudioSource.Note("ends", a.clip);
					lsSounds.Remove(a);
				}
			foreach(MonoBehaviour b in Live())
				Wake(b);
			foreach(MonoBehaviour b in Live())
				if(b.enabled && !b.bStarted)
				{
					b.bStarted = true;
					if(Call(b, "Start") is IEnumerator e)
						b.StartCoroutine(e);
				}
			foreach(MonoBehaviour b in Live())
				if(b.enabled && b.bStarted && b.gameObject.activeInHierarchy)
					Call(b, "Update");
			foreach(Invocation inv in lsInvokes.ToArray())
				for(; !inv.b.bDestroyed && dTime >= inv.dNext - dSlack; inv.dNext += inv.fRate)
					Call(inv.b, inv.sMethod);
			foreach(Routine r in lsRoutines.ToArray())
				if(!r.b.bDestroyed && iFrame >= r.iWakeFrame && dTime >= r.dWake - dSlack)
					Resume(r);
		}

		/// <summary>The frame's end: destroys what was marked, drops the frame's input and loads a pending level.</summary>
		public static void EndFrame () {
			foreach(Object o in lsDestroyed)
			{
				if(o is GameObject go)
				{
					Kill(go);
					lsObjects.Remove(go);
				}
				else if(o is Component c)
					c.gameObject.lsComponents.Remove(c);
				o.bDestroyed = true;
			}
			lsDestroyed.Clear();
			lsRoutines.RemoveAll(r => r.b.bDestroyed);
			lsInvokes.RemoveAll(inv => inv.b.bDestroyed);
			Input.bMouseButtonDown = false;
			Input.sKeyDown = null;
			Input.touches = new Touch[0];
			if(sPendingLevel != null)
			{
				string sLevel = sPendingLevel;
				sPendingLevel = null;
				Load(sLevel);
			}
		}

		internal static void StartRoutine (Routine r) {
			lsRoutines.Add(r);
			Resume(r);
		}

		static void Resume (Routine r) {
			if(!r.e.MoveNext())
			{
				lsRoutines.Remove(r);
				return;
			}
			r.iWakeFrame = iFrame + 1;
			r.dWake = r.e.Current is WaitForSeconds w ? dTime + w.fSeconds : 0;
		}

		static void Kill (GameObject go) {
			go.bDestroyed = true;
			foreach(Component c in go.lsComponents)
				c.bDestroyed = true;
		}

		static void Wake (MonoBehaviour b) {
			if(!b.bAwoken)
			{
				b.bAwoken = true;
				Call(b, "Awake");
			}
		}

		static List<MonoBehaviour> Live () {
			return lsObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.lsComponents.OfType<MonoBehaviour>()).ToList();
		}

		/// <summary>Calls a script's method by name, private ones too, if it has one.</summary>
		static object Call (MonoBehaviour b, string sMethod) {
			MethodInfo m = b.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke(b, null);
		}
	}

	public class WaitForSeconds {
		public readonly float fSeconds;

		public WaitForSeconds (float fTime) { fSeconds = fTime; }
	}

	public static class Time {
		public static float timeScale = 1;

		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static bool showCursor;
	}

	public static class Application {
		public static string loadedLevelName;

		public static void LoadLevel (string sName) { Engine.sPendingLevel = sName; }

		public static void Quit () {
			PlayerPrefs.Save();
			Engine.bQuit = true;
		}
	}

	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>What the host sets for one frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool bMouseButtonDown;
		public static string sKeyDown;
		public static Touch[] touches = new Touch[0];

		public static bool GetMouseButtonDown (int iButton) { return iButton == 0 && bMouseButtonDown; }

		public static bool GetKeyDown (string sKey) { return sKey == sKeyDown; }
	}

	/// <summary>Whole numbers by key, kept in a plain text file in the working folder, one "key=value" a line.</summary>
	public static class PlayerPrefs {
		const string sFile = "PlayerPrefs.txt";
		static Dictionary<string, int> dPrefs;

		static Dictionary<string, int> Prefs {
			get {
				if(dPrefs == null)
					dPrefs = File.Exists(sFile) ? File.ReadAllLines(sFile).Where(s => s.Contains('=')).ToDictionary(s => s.Substring(0, s.LastIndexOf('=')), s => int.Parse(s.Substring(s.LastIndexOf('=') + 1))) : new Dictionary<string, int>();
				return dPrefs;
			}
		}

		public static int GetInt (string sKey) { return Prefs.TryGetValue(sKey, out int i) ? i : 0; }

		public static void SetInt (string sKey, int iValue) { Prefs[sKey] = iValue; }

		public static void Save () { File.WriteAllLines(sFile, Prefs.Select(kv => kv.Key + "=" + kv.Value)); }
	}
}

// Stand-in for the Unity engine: objects, components and assets, with the members that the
// game's scripts and the start example call. Nothing is drawn and no device is driven: the
// host reads the state and prints what the screen and the speakers would give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool bDestroyed;

		/// <summary>A destroyed or missing object is false.</summary>
		public static implicit operator bool (Object o) { return o is not null && !o.bDestroyed; }

		public static bool operator == (Object a, Object b) { return ReferenceEquals(a, b); }
		public static bool operator != (Object a, Object b) { return !ReferenceEquals(a, b); }
		public override bool Equals (object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object o) { Engine.lsDestroyed.Add(o); }
	}

	public class GameObject : Object {
		public bool active = true;
		public string tag;
		public readonly Transform transform;
		internal readonly List<Component> lsComponents = new List<Component>();

		/// <summary>Puts the new object in the scene that is loaded.</summary>
		public GameObject (string sName) {
			name = sName;
			transform = AddComponent<Transform>();
			Engine.lsObjects.Add(this);
		}

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			lsComponents.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return (T)lsComponents.Find(c => c is T); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public bool CompareTag (string sTag) { return tag == sTag; }
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return gameObject.GetComponent<GUIText>(); } }

		/// <summary>Its object's.</summary>
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool bAwoken, bStarted;

		/// <summary>Runs to the first yield at once; the engine resumes it from then on.</summary>
		public void StartCoroutine (IEnumerator e) { Engine.StartRoutine(new Engine.Routine { b = this, e = e }); }

		/// <summary>Calls the named method after fDelay and then every fRate seconds of scaled time.</summary>
		public void InvokeRepeating (string sMethod, float fDelay, float fRate) {
			Engine.lsInvokes.Add(new Engine.Invocation { b = this, sMethod = sMethod, dNext = Engine.dTime + fDelay, fRate = fRate });
		}

		/// <summary>Standard output is the screen's, so this goes to standard error.</summary>
		public static void print (object o) { Console.Error.WriteLine(o); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;

		/// <summary>Turns about its own axes.</summary>
		public void Rotate (float fX, float fY, float fZ) { rotation = rotation * Quaternion.Euler(fX, fY, fZ); }

		/// <summary>Moves along its own axes.</summary>
		public void Translate (float fX, float fY, float fZ) { position = position + rotation * new Vector3(fX, fY, fZ); }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material : Object {
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Font : Object {
		public Material material = new Material();
	}

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		public Color backgroundColor;

		/// <summary>The loaded scene's camera.</summary>
		public static Camera main { get { return Engine.lsObjects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c); } }
	}

	public class Collider : Component { }

	public abstract class GUIElement : Behaviour {
		/// <summary>Where it lies on the screen, in pixels from the bottom left.</summary>
		public abstract Rect GetScreenRect ();

		public bool HitTest (Vector3 vScreenPoint) { return GetScreenRect().Contains(vScreenPoint); }
	}

	public class GUITexture : GUIElement {
		public Rect pixelInset;

		/// <summary>Its position, 0 to 1 of the screen, plus its pixel inset.</summary>
		public override Rect GetScreenRect () {
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : GUIElement {
		public string text = "";
		public Font font;

		/// <summary>One line of 16 by 32 pixel letters hanging from its position, 0 to 1 of the screen.</summary>
		public override Rect GetScreenRect () {
			return new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height - 32, text.Length * 16, 32);
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	/// <summary>Drives no device: it notes what it starts, pauses, stops and ends, for the host to show.</summary>
	public class AudioSource : Behaviour {
		public static readonly List<string> lsHeard = new List<string>();

		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		internal float fPlayed;	//seconds of the clip played since Play

		internal static void Note (string sWhat, AudioClip c) { lsHeard.Add(sWhat + " " + (c ? c.name : "nothing")); }

		public void Play () {
			Note("plays", clip);
			fPlayed = 0;
			Engine.lsSounds.Remove(this);
			if(clip)
				Engine.lsSounds.Add(this);
		}
		public void Pause () { Note("pauses", clip); Engine.lsSounds.Remove(this); }
		public void Stop () { Note("stops", clip); Engine.lsSounds.Remove(this); }
		public void PlayOneShot (AudioClip c) { Note("plays", c); }
	}
}

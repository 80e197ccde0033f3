// A stand-in for the Unity engine, written for this project: its host-facing part. The engine itself is driven
// from here by the example host and the tests; the game's scripts never call it.
//
//   Reset(seed)              clear the scene, coroutines, time, input, log, prefs cache; seed Random
//   Load(build)              build a scene: objects made inside get Awake/OnEnable when build returns
//   Prefab(go)               make an object an asset: outside the scene, only copied by Instantiate
//   RunFrames(n) / RunSeconds(s)   run the frame loop, FrameTime (1/30 s) per frame; Time.time advances
//   SetScreen(w, h), SetPointer(pos, down[, touches]), Tap(pos), Click(button), Press(go, down)
//   Roots, Children(t)       the scene's root objects and a transform's children, in order
//   PrefsPath, Language      where PlayerPrefs is saved; the system language
//   SetAnimatorState(...)    the tag an animator's state carries for a while after a trigger
//   Log, Errors, Triggers(a), Played(s), SocialReports   what happened
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Seconds per frame of the loop (default 1/30 s).</summary>
		public static float FrameTime { get; set; } = 1f / 30f;

		/// <summary>Forgets the scene, coroutines, pending destructions, time, input, log, errors and the
		/// prefs cache (the file stays); seeds UnityEngine.Random.</summary>
		public static void Reset(int seed = 0)
		{
			Engine.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			Social.Reset();
			UnityEngine.Random.Source = new System.Random(seed);
		}

		/// <summary>
		/// Builds a scene as the engine loads one: Awake and OnEnable of the objects made inside
		/// <paramref name="build"/> are held until it returns, so their fields can be set first.
		/// Start runs before the first Update.
		/// </summary>
		public static void Load(Action build)
		{
			Engine.Loading = true;
			try
			{
				build();
			}
			finally
			{
				Engine.Loading = false;
			}
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go.IsLive && go.transform.m_Parent == null) Engine.Activate(go);
			}
		}

		/// <summary>Makes the object an asset (a prefab): out of the scene, never awoken or updated, found or hit;
		/// Instantiate copies it into the scene. Call it in Load or before adding its scripts.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.m_Asset = true;
			return go;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Engine.Frame(FrameTime);
		}

		/// <summary>Runs frames until s seconds have passed (at least one frame).</summary>
		public static void RunSeconds(float s) => RunFrames(Math.Max(1, (int)Math.Ceiling(s / FrameTime - 1E-4f)));

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Sets the pointer (mouse or first touch) in pixels and whether it is pressed; touches
		/// defaults to 1 while pressed and 0 when not.</summary>
		public static void SetPointer(Vector3 screenPosition, bool down, int touches = -1)
		{
			// A new press starts without movement, as a touch does.
			if (down && !Input.s_Down) Input.s_LastFramePosition = screenPosition;
			Input.s_Position = screenPosition;
			Input.s_Down = down;
			Input.s_Touches = touches >= 0 ? touches : down ? 1 : 0;
		}

		/// <summary>A short tap at the pixel: pressed for one frame, released for one frame.</summary>
		public static void Tap(Vector3 screenPosition)
		{
			SetPointer(screenPosition, true);
			RunFrames(1);
			SetPointer(screenPosition, false);
			RunFrames(1);
		}

		/// <summary>Clicks the button as a user would: only if it is active, enabled and interactable.</summary>
		public static bool Click(Button button)
		{
			if (!button || !button.gameObject.IsLive || !button.enabled || !button.interactable) return false;
			button.onClick.Invoke();
			return true;
		}

		/// <summary>Sends OnPointerDown (or OnPointerUp) to the object's pointer handlers.</summary>
		public static void Press(GameObject target, bool down)
		{
			var data = new PointerEventData();
			foreach (Component c in target.m_Components.ToArray())
			{
				if (down && c is IPointerDownHandler d) d.OnPointerDown(data);
				if (!down && c is IPointerUpHandler u) u.OnPointerUp(data);
			}
		}

		/// <summary>The scene's root objects in creation order (assets excluded).</summary>
		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (GameObject go in Engine.Objects.ToArray())
				{
					if (go.transform.m_Parent == null && go.InScene) yield return go;
				}
			}
		}

		public static IReadOnlyList<Transform> Children(Transform t) => t.m_Children.AsReadOnly();

		/// <summary>The PlayerPrefs file; null means $TALVOVO_PREFS or playerprefs.json in the current directory.</summary>
		public static string PrefsPath
		{
			get => PlayerPrefs.s_Path;
			set
			{
				PlayerPrefs.s_Path = value;
				PlayerPrefs.Forget();
			}
		}

		/// <summary>Application.systemLanguage; null means the system's.</summary>
		public static SystemLanguage? Language
		{
			get => Application.s_Language;
			set => Application.s_Language = value;
		}

		/// <summary>After SetTrigger(trigger) the animator's current state has this tag for that many seconds.</summary>
		public static void SetAnimatorState(Animator animator, string trigger, string tag, float seconds) =>
			animator.m_States[trigger] = (tag, seconds);

		/// <summary>Debug.Log / print messages and engine errors since Reset.</summary>
		public static IReadOnlyList<string> Log => Engine.Log;

		/// <summary>Exceptions thrown by scripts (logged and swallowed, as the engine does) since Reset.</summary>
		public static IReadOnlyList<Exception> Errors => Engine.Errors;

		public static IReadOnlyList<string> Triggers(Animator animator) => animator.m_Triggers;

		/// <summary>"Play clip" / "Stop" entries of the audio source.</summary>
		public static IReadOnlyList<string> Played(AudioSource source) => source.m_Record;

		/// <summary>"progress id value" / "score board value" entries reported to the social platform.</summary>
		public static IReadOnlyList<string> SocialReports => Social.Reports;
	}
}

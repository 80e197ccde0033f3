// The host's input and output: one typed line is one action of the player (press a button, tap an object, drag,
// answer a native dialog, wait), after which the frame loop runs on and the host prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TalvoVo.Example
{
	public class Host
	{
		/// <summary>How long the game runs on after an action before the screen is read.</summary>
		public float SettleSeconds = 1f;

		/// <summary>Whether the frames keep pace with the clock, as on a device (the program); otherwise they run
		/// as fast as they can (the tests). Work done outside the frames, such as the network, needs the clock.</summary>
		public bool RealTime;

		/// <summary>Runs the frame loop for that many seconds of game time.</summary>
		public void Run(float seconds)
		{
			if (!RealTime)
			{
				EngineHost.RunSeconds(seconds);
				return;
			}
			var clock = System.Diagnostics.Stopwatch.StartNew();
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / EngineHost.FrameTime - 1E-4f));
			for (int i = 1; i <= frames; i++)
			{
				EngineHost.RunFrames(1);
				int ahead = (int)(i * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0)
					System.Threading.Thread.Sleep(ahead);
			}
		}

		public readonly Scene Scene;

		/// <summary>The camera's field of view as the scene sets it; the screen shows it once a zoom changes it.</summary>
		readonly float FieldOfView;

		public Host(Scene scene)
		{
			Scene = scene;
			FieldOfView = scene.Camera.fieldOfView;
		}

		/// <summary>Applies the settings (a fresh engine), builds the scene and lets it load.</summary>
		public static Host Start(Settings settings, bool realTime = false)
		{
			settings.Apply();
			var host = new Host(Scene.Build()) { RealTime = realTime };
			host.Run(0.5f);
			return host;
		}

		public const string Help =
			"commands: press <button> | tap <object, or Up/Down/Left/Right for a tile in a level> | drag <dx> <dy> | slide <slider> <value> | " +
			"answer <yes|no|rated|remind|declined> | wait <seconds> | screen | help | quit";

		/// <summary>Runs one typed line; returns what to print (an error line, or the screen).</summary>
		public string Execute(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return Screen();
			string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0].ToLowerInvariant())
			{
				case "press":
					{
						Button b = FindButton(arg);
						if (b == null)
							return "no button \"" + arg + "\" on the screen\n" + Screen();
						if (!b.interactable)
							return "button \"" + arg + "\" is not active now\n" + Screen();
						EngineHost.Click(b);
						Run(SettleSeconds);
						return Screen();
					}
				case "tap":
					{
						// The cube's tiles have no names of their own: in a level, a direction names the tile there.
						Vector3? at = null;
						IteamManager tile;
						if (Scene.Player.gameObject.activeInHierarchy && Scene.Player.TheCube != null
							&& Scene.Player.Scan.ScanNearestItems().TryGetValue(arg, out tile))
							at = tile.transform.position;
						GameObject go = at.HasValue ? null : GameObject.Find(arg);
						if (go != null)
							at = go.transform.position;
						if (!at.HasValue)
							return "no object \"" + arg + "\" in sight\n" + Screen();
						Tap(at.Value);
						Run(SettleSeconds);
						return Screen();
					}
				case "drag":
					{
						string[] d = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						float dx, dy;
						if (d.Length != 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
							|| !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
							return "usage: drag <dx> <dy> (pixels)";
						Drag(dx, dy);
						Run(SettleSeconds);
						return Screen();
					}
				case "slide":
					{
						string[] d = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						float v;
						if (d.Length != 2 || !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
							return "usage: slide <slider> <value>";
						GameObject go = GameObject.Find(d[0]);
						Slider slider = go != null ? go.GetComponent<Slider>() : null;
						if (slider == null)
							return "no slider \"" + d[0] + "\" on the screen\n" + Screen();
						slider.value = v;
						Run(SettleSeconds);
						return Screen();
					}
				case "answer":
					{
						MNDialogResult r;
						if (!Enum.TryParse(arg, true, out r))
							return "usage: answer yes|no|rated|remind|declined";
						MobileNativeDialog.HostAnswers.Enqueue(r);
						Run(SettleSeconds);
						return Screen();
					}
				case "wait":
					{
						float s;
						if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s) || s < 0)
							return "usage: wait <seconds>";
						Run(s);
						return Screen();
					}
				case "screen":
					return Screen();
				case "help":
					return Help;
				default:
					return "unknown command; " + Help;
			}
		}

		/// <summary>The active button of that name, preferring one that can be pressed.</summary>
		public Button FindButton(string name)
		{
			Button found = null;
			foreach (Button b in Scene.Buttons)
			{
				if (b != null && b.gameObject.name == name && b.gameObject.activeInHierarchy)
				{
					if (b.interactable)
						return b;
					found = b;
				}
			}
			return found;
		}

		/// <summary>A pointer press over the world point (through the main camera) and its release a frame later.</summary>
		public void Tap(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			EngineHost.Tap(new Vector3(p.x, p.y, 0));
		}

		/// <summary>A press at the screen's centre moved by (dx, dy) pixels over a third of a second, then released.</summary>
		public void Drag(float dx, float dy)
		{
			var start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
			EngineHost.SetPointer(start, true);
			EngineHost.RunFrames(1);
			const int steps = 20;
			for (int i = 1; i <= steps; i++)
			{
				EngineHost.SetPointer(start + new Vector3(dx, dy, 0) * ((float)i / steps), true);
				EngineHost.RunFrames(1);
			}
			EngineHost.SetPointer(start + new Vector3(dx, dy, 0), false);
			EngineHost.RunFrames(1);
		}

		/// <summary>What the screen shows: the active panels with their texts, the buttons, the tappable menu.</summary>
		public string Screen()
		{
			var sb = new StringBuilder();
			if (Scene.Menu != null && Scene.Menu.gameObject.activeInHierarchy)
				sb.Append("main menu: tap Start | tap Reset\n");
			var buttons = new List<string>();
			// The city's UI flies away with the map when a level starts; it is on the screen while the map is.
			GameObject city = Scene.Boss.ShowMap ? Scene.CityCanvas : null;
			foreach (GameObject root in new[] { city, SceneCanvas })
				if (root != null && root.activeInHierarchy)
					Walk(root, string.Empty, sb, buttons);
			GaloInfo info = Scene.CameraManager.CashInfo;
			if (info != null && info.gameObject.activeInHierarchy && info.InfoText != null)
				sb.Append("tile info: " + System.Text.RegularExpressions.Regex.Replace(info.InfoText.text ?? string.Empty, "</?color[^>]*>", string.Empty).Replace("\n", " / ") + "\n");
			if (city != null && Scene.Lives.gameObject.activeInHierarchy)
			{
				int n = 0;
				foreach (LiveState l in Scene.Lives.Lives)
					if (l.StateValue == LiveState.LiveStatesEnum.Available)
						n++;
				sb.Append("lives: " + n + "/" + Scene.Lives.Lives.Length + "\n");
			}
			if (Scene.Camera.fieldOfView != FieldOfView)
				sb.Append("camera field of view: " + Scene.Camera.fieldOfView.ToString("0.#", CultureInfo.InvariantCulture) + "\n");
			if (buttons.Count > 0)
				sb.Append("buttons: " + string.Join(" | ", buttons) + "\n");
			return sb.ToString();
		}

		GameObject SceneCanvas => Scene.Hud != null ? Scene.Hud.transform.parent.gameObject : null;

		static void Walk(GameObject go, string path, StringBuilder sb, List<string> buttons)
		{
			if (go == null || !go.activeSelf)
				return;
			if (go.name == "Debug")
				return;
			var button = go.GetComponent<Button>();
			if (button != null)
			{
				var label = go.GetComponentInChildren<Text>();
				string shown = label != null && label.text.Length > 0 && label.text != go.name ? " (" + label.text + ")" : string.Empty;
				buttons.Add(go.name + shown + (button.interactable ? string.Empty : " [off]"));
				return;
			}
			string here = path.Length == 0 ? go.name : path + "/" + go.name;
			var text = go.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text))
			{
				string plain = System.Text.RegularExpressions.Regex.Replace(text.text, "</?color[^>]*>", string.Empty).Trim();
				if (plain.Length > 0)
					sb.Append(here + ": " + plain.Replace("\n", " / ") + "\n");
			}
			foreach (Transform child in EngineHost.Children(go.transform))
				Walk(child.gameObject, here, sb, buttons);
		}
	}
}

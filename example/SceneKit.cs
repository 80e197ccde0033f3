// The small tools the scene builder uses: named objects, blank UI widgets and blank art, buttons wired the way
// the scene's Inspector would wire them, and the generic fill of the fields that only need a blank widget.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalvoVo.Example
{
	public static class SceneKit
	{
		/// <summary>A new object under the parent (or at the root), at the local position.</summary>
		public static GameObject Obj(string name, Transform parent, Vector3 localPosition = default(Vector3))
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent);
			// Placed in the parent's frame, as an object authored under it.
			go.transform.localPosition = localPosition;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			return go;
		}

		public static GameObject Obj(string name, GameObject parent, Vector3 localPosition = default(Vector3))
		{
			return Obj(name, parent != null ? parent.transform : null, localPosition);
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			var c = go.GetComponent<T>();
			return c != null ? c : go.AddComponent<T>();
		}

		/// <summary>A child object carrying a component.</summary>
		public static T Child<T>(string name, GameObject parent) where T : Component
		{
			return Add<T>(Obj(name, parent));
		}

		public static Text Label(string name, GameObject parent, string text = "")
		{
			var t = Child<Text>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>A button with a label child, wired to the handler as the scene's onClick would be.</summary>
		public static Button Btn(string name, GameObject parent, UnityAction onClick, string label = null)
		{
			var go = Obj(name, parent);
			Add<Image>(go);
			var b = Add<Button>(go);
			Label("Text", go, label ?? name);
			if (onClick != null)
				b.onClick.AddListener(onClick);
			return b;
		}

		/// <summary>A panel: a plain object with a blank image.</summary>
		public static GameObject Panel(string name, GameObject parent, bool active = true)
		{
			var go = Obj(name, parent);
			Add<Image>(go);
			go.SetActive(active);
			return go;
		}

		public static Material Mat(string name = "Blank")
		{
			return new Material((Shader)null) { name = name };
		}

		public static Sprite Spr(string name = "Blank")
		{
			return new Sprite { name = name };
		}

		public static Sprite[] Sprites(int n)
		{
			var arr = new Sprite[n];
			for (int i = 0; i < n; i++)
				arr[i] = Spr("Blank" + i);
			return arr;
		}

		public static AudioClip Clip(string name)
		{
			return new AudioClip(0.5f) { name = name };
		}

		/// <summary>A mesh-rendered object with its own blank material.</summary>
		public static MeshRenderer Rendered(GameObject go)
		{
			Add<MeshFilter>(go).mesh = new Mesh();
			var r = Add<MeshRenderer>(go);
			r.material = Mat(go.name);
			return r;
		}

		public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
		{
			var c = Add<BoxCollider>(go);
			c.size = size;
			c.isTrigger = trigger;
			return c;
		}

		/// <summary>
		/// Fills every unset public field of the script that the scene would fill with nothing but a blank widget:
		/// a Text, Image, Slider, Button, Toggle, GameObject, AudioSource or Animator gets a blank child named after
		/// the field; a Material, Sprite, AudioClip, Mesh or Texture gets a blank asset. Arrays are left alone.
		/// </summary>
		public static void Fill(Component script)
		{
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object current = f.GetValue(script);
				if (current is UnityEngine.Object o ? o != null : current != null)
					continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(GameObject))
					value = Obj(f.Name, script.gameObject);
				else if (t == typeof(Text))
					value = Label(f.Name, script.gameObject);
				else if (t == typeof(Button))
					value = Btn(f.Name, script.gameObject, null);
				else if (t == typeof(Slider))
					value = BlankSlider(f.Name, script.gameObject);
				else if (t == typeof(Image))
					value = Child<Image>(f.Name, script.gameObject);
				else if (t == typeof(Toggle))
					value = Child<Toggle>(f.Name, script.gameObject);
				else if (t == typeof(AudioSource))
					value = Child<AudioSource>(f.Name, script.gameObject);
				else if (t == typeof(Animator))
					value = Child<Animator>(f.Name, script.gameObject);
				else if (t == typeof(TextMesh))
					value = Child<TextMesh>(f.Name, script.gameObject);
				else if (t == typeof(MeshRenderer))
					value = Rendered(Obj(f.Name, script.gameObject));
				else if (t == typeof(Material))
					value = Mat(f.Name);
				else if (t == typeof(Sprite))
					value = Spr(f.Name);
				else if (t == typeof(AudioClip))
					value = Clip(f.Name);
				else if (t == typeof(Mesh))
					value = new Mesh();
				else if (t == typeof(Texture))
					value = new Texture { name = f.Name };
				if (value != null)
					f.SetValue(script, value);
			}
		}

		public static Slider BlankSlider(string name, GameObject parent)
		{
			var go = Obj(name, parent);
			var s = Add<Slider>(go);
			var fill = Obj("Fill", go);
			Add<Image>(fill);
			Add<WarningAnimationUI>(fill);
			s.fillRect = fill.AddComponent<RectTransform>();
			return s;
		}

		/// <summary>Texts of a fixed count under a parent, named Name0, Name1, ...</summary>
		public static Text[] Labels(string name, GameObject parent, int n)
		{
			var arr = new Text[n];
			for (int i = 0; i < n; i++)
				arr[i] = Label(name + i, parent);
			return arr;
		}
	}
}

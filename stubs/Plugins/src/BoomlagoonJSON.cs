// A small replacement for the Boomlagoon JSON library: JSONObject / JSONArray / JSONValue that parse a JSON
// text and write one back, built from what the game's scripts call (the save-game "ProgressInfo").
// It uses the project's own JSONValueType (Assembly-CSharp/src/Boomlagoon/JSON/JSONValueType.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
	/// <summary>One JSON value: a string, number, object, array, boolean or null.</summary>
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		public JSONValue(JSONValueType type)
		{
			Type = type;
		}

		public JSONValue(string str)
		{
			Type = JSONValueType.String;
			Str = str;
		}

		public JSONValue(double number)
		{
			Type = JSONValueType.Number;
			Number = number;
		}

		public JSONValue(JSONObject obj)
		{
			Type = obj == null ? JSONValueType.Null : JSONValueType.Object;
			Obj = obj;
		}

		public JSONValue(JSONArray array)
		{
			Type = array == null ? JSONValueType.Null : JSONValueType.Array;
			Array = array;
		}

		public JSONValue(bool boolean)
		{
			Type = JSONValueType.Boolean;
			Boolean = boolean;
		}

		public static implicit operator JSONValue(string str) { return new JSONValue(str); }
		public static implicit operator JSONValue(double number) { return new JSONValue(number); }
		public static implicit operator JSONValue(JSONObject obj) { return new JSONValue(obj); }
		public static implicit operator JSONValue(JSONArray array) { return new JSONValue(array); }
		public static implicit operator JSONValue(bool boolean) { return new JSONValue(boolean); }

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			switch (Type)
			{
				case JSONValueType.String: WriteString(sb, Str); break;
				case JSONValueType.Number: sb.Append(Number.ToString("R", CultureInfo.InvariantCulture)); break;
				case JSONValueType.Object: Obj.Write(sb); break;
				case JSONValueType.Array: Array.Write(sb); break;
				case JSONValueType.Boolean: sb.Append(Boolean ? "true" : "false"); break;
				default: sb.Append("null"); break;
			}
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s ?? "")
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	/// <summary>A JSON array: an ordered list of values, changed in place.</summary>
	public class JSONArray
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		public int Length { get { return values.Count; } }

		public JSONValue this[int index]
		{
			get { return values[index]; }
			set { values[index] = value; }
		}

		public void Add(JSONValue value)
		{
			values.Add(value);
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < values.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				values[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	/// <summary>A JSON object: named values. A missing key reads as NaN (number), null (array, string)
	/// or false (boolean).</summary>
	public class JSONObject
	{
		private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		public JSONValue this[string key]
		{
			get { JSONValue value; return values.TryGetValue(key, out value) ? value : null; }
			set { values[key] = value; }
		}

		/// <summary>Sets <paramref name="key"/> to <paramref name="value"/>, replacing any earlier value.</summary>
		public void Add(string key, JSONValue value)
		{
			values[key] = value;
		}

		public void Remove(string key)
		{
			values.Remove(key);
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public double GetNumber(string key)
		{
			var value = this[key];
			return value != null && value.Type == JSONValueType.Number ? value.Number : double.NaN;
		}

		public string GetString(string key)
		{
			var value = this[key];
			return value != null && value.Type == JSONValueType.String ? value.Str : null;
		}

		public bool GetBoolean(string key)
		{
			var value = this[key];
			return value != null && value.Type == JSONValueType.Boolean && value.Boolean;
		}

		public JSONArray GetArray(string key)
		{
			var value = this[key];
			return value != null && value.Type == JSONValueType.Array ? value.Array : null;
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (var pair in values)
			{
				if (!first)
					sb.Append(',');
				first = false;
				JSONValue.WriteString(sb, pair.Key);
				sb.Append(':');
				pair.Value.Write(sb);
			}
			sb.Append('}');
		}

		/// <summary>Reads a JSON object from <paramref name="text"/>; null when the text is not one.</summary>
		public static JSONObject Parse(string text)
		{
			if (text == null)
				return null;
			var parser = new Parser(text);
			try
			{
				var value = parser.ReadValue();
				parser.SkipSpace();
				if (parser.Pos != text.Length || value.Type != JSONValueType.Object)
					return null;
				return value.Obj;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		private class Parser
		{
			private readonly string text;
			public int Pos;

			public Parser(string text)
			{
				this.text = text;
			}

			public void SkipSpace()
			{
				while (Pos < text.Length && char.IsWhiteSpace(text[Pos]))
					Pos++;
			}

			private char Next()
			{
				SkipSpace();
				if (Pos >= text.Length)
					throw new FormatException("Unexpected end of JSON text");
				return text[Pos];
			}

			private void Expect(char c)
			{
				if (Next() != c)
					throw new FormatException("Expected '" + c + "' at " + Pos);
				Pos++;
			}

			private bool Literal(string word)
			{
				if (string.CompareOrdinal(text, Pos, word, 0, word.Length) != 0)
					return false;
				Pos += word.Length;
				return true;
			}

			public JSONValue ReadValue()
			{
				char c = Next();
				if (c == '{')
					return ReadObject();
				if (c == '[')
					return ReadArray();
				if (c == '"')
					return ReadString();
				if (Literal("true"))
					return true;
				if (Literal("false"))
					return false;
				if (Literal("null"))
					return new JSONValue(JSONValueType.Null);
				return ReadNumber();
			}

			private JSONValue ReadObject()
			{
				var obj = new JSONObject();
				Expect('{');
				if (Next() == '}')
				{
					Pos++;
					return obj;
				}
				while (true)
				{
					if (Next() != '"')
						throw new FormatException("Expected a key at " + Pos);
					string key = ReadString().Str;
					Expect(':');
					obj.Add(key, ReadValue());
					if (Next() == ',')
					{
						Pos++;
						continue;
					}
					Expect('}');
					return obj;
				}
			}

			private JSONValue ReadArray()
			{
				var array = new JSONArray();
				Expect('[');
				if (Next() == ']')
				{
					Pos++;
					return array;
				}
				while (true)
				{
					array.Add(ReadValue());
					if (Next() == ',')
					{
						Pos++;
						continue;
					}
					Expect(']');
					return array;
				}
			}

			private JSONValue ReadString()
			{
				Expect('"');
				var sb = new StringBuilder();
				while (true)
				{
					if (Pos >= text.Length)
						throw new FormatException("Unterminated string");
					char c = text[Pos++];
					if (c == '"')
						return sb.ToString();
					if (c != '\\')
					{
						sb.Append(c);
						continue;
					}
					if (Pos >= text.Length)
						throw new FormatException("Unterminated string");
					char e = text[Pos++];
					switch (e)
					{
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'u':
							int code;
							if (Pos + 4 > text.Length || !int.TryParse(text.Substring(Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
								throw new FormatException("Bad \\u escape at " + Pos);
							sb.Append((char)code);
							Pos += 4;
							break;
						default: sb.Append(e); break;
					}
				}
			}

			private JSONValue ReadNumber()
			{
				int start = Pos;
				while (Pos < text.Length && "+-0123456789.eE".IndexOf(text[Pos]) >= 0)
					Pos++;
				double number;
				if (!double.TryParse(text.Substring(start, Pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					throw new FormatException("Bad value at " + start);
				return number;
			}
		}
	}
}

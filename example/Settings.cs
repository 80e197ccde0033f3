// The host's settings, from the environment: the game server's host and the address the game pings (both
// default to this machine, 127.0.0.1, so that no run reaches the addresses the game names), where PlayerPrefs
// keeps the save, and the language.
using System;
using UnityEngine;

namespace TalvoVo.Example
{
	public class Settings
	{
		public string ServerHost = "127.0.0.1";
		public string PingAddress = "127.0.0.1";
		public string SaveFile;
		public SystemLanguage? Language;

		public static Settings FromEnvironment()
		{
			var s = new Settings();
			s.ServerHost = Environment.GetEnvironmentVariable("TALVOVO_SERVER_HOST") ?? s.ServerHost;
			s.PingAddress = Environment.GetEnvironmentVariable("TALVOVO_PING_ADDRESS") ?? s.PingAddress;
			s.SaveFile = Environment.GetEnvironmentVariable("TALVOVO_PREFS");
			SystemLanguage lang;
			string l = Environment.GetEnvironmentVariable("TALVOVO_LANGUAGE");
			if (l != null && Enum.TryParse(l, true, out lang))
				s.Language = lang;
			return s;
		}

		/// <summary>Resets the engine and points the game at these settings.</summary>
		public void Apply()
		{
			EngineHost.Reset();
			TalvoVoProtocol.ServerHost = ServerHost;
			TalvoVoProtocol.PingAddress = PingAddress;
			if (SaveFile != null)
				EngineHost.PrefsPath = SaveFile;
			if (Language.HasValue)
				EngineHost.Language = Language.Value;
		}
	}
}

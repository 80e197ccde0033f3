// A stand-in for the Unity engine, written for this project: the social platform (sign-in, achievements,
// scores). Sign-in answers with a local user; reports are recorded (EngineHost.SocialReports), printed on standard
// error and succeed once signed in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public string id { get; private set; } = "";
			public bool authenticated { get; private set; }

			/// <summary>Signs in as the local user: id from $TALVOVO_USER_ID, else "local-player".</summary>
			public void Authenticate(Action<bool> callback)
			{
				id = Environment.GetEnvironmentVariable("TALVOVO_USER_ID") ?? "local-player";
				authenticated = true;
				callback?.Invoke(true);
			}
		}

		static LocalUser s_User = new LocalUser();
		internal static readonly List<string> Reports = new List<string>();

		public static ILocalUser localUser => s_User;

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Report($"progress {achievementID} {progress}");
			callback?.Invoke(s_User.authenticated);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Report($"score {board} {score}");
			callback?.Invoke(s_User.authenticated);
		}

		static void Report(string entry)
		{
			Reports.Add(entry);
			Console.Error.WriteLine("[Social stand-in] " + entry);
		}

		internal static void Reset()
		{
			s_User = new LocalUser();
			Reports.Clear();
		}
	}
}

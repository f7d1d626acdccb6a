// Stand-in for the Unity engine: script attributes, SystemInfo, SleepTimeout and Social (no game service here: sign-in and reports answer false).
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class SystemInfo
	{
		static string id;

		/// <summary>A stable id for this machine: the SHA-1 of its name, in hex.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					StringBuilder sb = new StringBuilder();
					using (SHA1 sha = SHA1.Create())
						foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))) sb.Append(b.ToString("x2"));
					id = sb.ToString();
				}
				return id;
			}
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Social
	{
		static readonly LocalUser user = new LocalUser();

		public static LocalUser localUser { get { return user; } }
		/// <summary>Each report and UI call made, e.g. "ReportScore 120 BOARD", "ShowAchievementsUI".</summary>
		public static readonly System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();

		public static void ReportScore(long score, string board, Action<bool> callback) { calls.Add("ReportScore " + score + " " + board); if (callback != null) callback(false); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { calls.Add("ReportProgress " + achievementID + " " + progress); if (callback != null) callback(false); }
		public static void ShowAchievementsUI() { calls.Add("ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { calls.Add("ShowLeaderboardUI"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The local player; with no sign-in service it never authenticates.</summary>
	public sealed class LocalUser
	{
		public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
	}
}

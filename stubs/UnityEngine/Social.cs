// Stand-in for the engine's Social API and UnityEngine.SocialPlatforms: signed out until Authenticate signs in a local player; scores are logged; achievement progress is recorded and logged.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard
	{
	}

	public interface IScore
	{
	}

	public interface IAchievement
	{
	}

	public interface IAchievementDescription
	{
	}
}

namespace UnityEngine
{
	public static class Social
	{
		// This device's player: the id and name come from the device id.
		class LocalPlayer : ILocalUser
		{
			bool signedIn;

			public bool authenticated
			{
				get { return signedIn; }
			}

			public string id
			{
				get { return signedIn ? "G:" + Key() : ""; }
			}

			public string userName
			{
				get { return signedIn ? "Player" + Key().Substring(0, Math.Min(4, Key().Length)) : ""; }
			}

			public IUserProfile[] friends
			{
				get { return new IUserProfile[0]; }
			}

			public void Authenticate(Action<bool> callback)
			{
				// Sign-in succeeds at once, with no platform prompt, and the callback always
				// receives true.
				signedIn = true;
				Debug.Log("[Social] signed in as " + userName + " (" + id + ")");
				if (callback != null)
				{
					callback(true);
				}
			}

			static string Key()
			{
				StringBuilder key = new StringBuilder();
				foreach (char c in SystemInfo.deviceUniqueIdentifier)
				{
					if (char.IsLetterOrDigit(c))
					{
						key.Append(c);
					}
				}
				return key.Length > 0 ? key.ToString() : "0000";
			}
		}

		static readonly LocalPlayer player = new LocalPlayer();

		/// <summary>Stand-in only: the progress last reported for each achievement.</summary>
		public static readonly Dictionary<string, double> StandInProgress = new Dictionary<string, double>();

		public static ILocalUser localUser
		{
			get { return player; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			// The score goes only to the log, and the signed-in flag alone decides what the
			// callback receives.
			bool ok = player.authenticated;
			Debug.Log("[Social] score " + score + " reported to " + board + (ok ? "" : ": not signed in"));
			if (callback != null)
			{
				callback(ok);
			}
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = player.authenticated;
			if (ok)
			{
				StandInProgress[achievementID] = progress;
			}
			Debug.Log("[Social] achievement " + achievementID + " progress " + progress + (ok ? "" : ": not signed in"));
			if (callback != null)
			{
				callback(ok);
			}
		}

		public static void ShowAchievementsUI()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, double> a in StandInProgress)
			{
				sb.Append(sb.Length > 0 ? "," : "").Append(a.Key).Append('=').Append(a.Value);
			}
			Debug.Log("[Social] achievements shown: " + sb);
		}
	}
}

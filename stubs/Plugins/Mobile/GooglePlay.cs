// Stand-in for the Google Play services plug-in (GooglePlayConnection, GPConnectionState, GooglePlayManager): connect signs in a local player at once; scores and achievements are recorded and logged while connected, and ignored before.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	static GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState state
	{
		get { return _state; }
	}

	// The player is this device's: its id and name come from the device id.
	public void connect()
	{
		if (_state == GPConnectionState.STATE_CONNECTED)
		{
			return;
		}
		StringBuilder key = new StringBuilder();
		foreach (char c in SystemInfo.deviceUniqueIdentifier)
		{
			if (char.IsLetterOrDigit(c))
			{
				key.Append(c);
			}
		}
		string id = key.Length > 0 ? key.ToString() : "0000";
		GooglePlayManager.instance.player = new GooglePlayPlayer("g" + id, "Player" + id.Substring(0, System.Math.Min(4, id.Length)));
		_state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("[GooglePlay] connected as " + GooglePlayManager.instance.player.name + " (" + GooglePlayManager.instance.player.playerId + ")");
	}
}

public class GooglePlayPlayer
{
	public readonly string playerId;
	public readonly string name;

	internal GooglePlayPlayer(string playerId, string name)
	{
		this.playerId = playerId;
		this.name = name;
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	// Null until GooglePlayConnection.instance.connect().
	public GooglePlayPlayer player;

	/// <summary>Stand-in only: the last score submitted to each leaderboard.</summary>
	public readonly Dictionary<string, int> StandInScores = new Dictionary<string, int>();
	/// <summary>Stand-in only: the achievements unlocked, in order.</summary>
	public readonly List<string> StandInAchievements = new List<string>();

	public void SubmitScoreById(string leaderboardId, int score)
	{
		if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			return;
		}
		StandInScores[leaderboardId] = score;
		Debug.Log("[GooglePlay] score " + score + " submitted to " + leaderboardId);
	}

	public void LoadLeaderBoards()
	{
		Debug.Log("[GooglePlay] LoadLeaderBoards");
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		int score;
		Debug.Log("[GooglePlay] leaderboard " + leaderboardId + " shown, my score " + (StandInScores.TryGetValue(leaderboardId, out score) ? score.ToString() : "none"));
	}

	public void ResetLeaderBoard(string leaderboardId)
	{
		StandInScores.Remove(leaderboardId);
		Debug.Log("[GooglePlay] leaderboard " + leaderboardId + " reset");
	}

	public void LoadAchievements()
	{
		Debug.Log("[GooglePlay] LoadAchievements");
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("[GooglePlay] achievements shown, unlocked: " + string.Join(",", StandInAchievements.ToArray()));
	}

	public void UnlockAchievementById(string achievementId)
	{
		if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			return;
		}
		if (!StandInAchievements.Contains(achievementId))
		{
			StandInAchievements.Add(achievementId);
		}
		Debug.Log("[GooglePlay] achievement " + achievementId + " unlocked");
	}

	public void ResetAllAchievements()
	{
		StandInAchievements.Clear();
		Debug.Log("[GooglePlay] achievements reset");
	}
}

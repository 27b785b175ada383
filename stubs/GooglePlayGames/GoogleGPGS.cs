// Stand-in for the Google Play Games plugin's GoogleGPGS: a sign-in service with no network. It logs
// each call and records the achievements and scores it is sent, so a test can read them.
using System.Collections.Generic;
using UnityEngine;

public class GoogleGPGS
{
	static GoogleGPGS shared = new GoogleGPGS();

	static GoogleGPGS()
	{
		// Each fresh engine starts signed out with empty records.
		Engine.Resetting += Renew;
	}

	static void Renew()
	{
		shared = new GoogleGPGS();
	}

	public static GoogleGPGS Instance()
	{
		return shared;
	}

	bool loggedIn;
	readonly List<string> achievements = new List<string>();
	readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

	public IList<string> Achievements
	{
		get { return achievements.AsReadOnly(); }
	}

	public IList<KeyValuePair<string, long>> Scores
	{
		get { return scores.AsReadOnly(); }
	}

	public bool IsUserLoggedIn()
	{
		return loggedIn;
	}

	public void Login()
	{
		loggedIn = true;
		Debug.Log("Google Play Games: signed in");
	}

	public void ShowAllLeaderboards()
	{
		Debug.Log("Google Play Games: show all leaderboards");
	}

	public void UnlockAchievement(string id)
	{
		achievements.Add(id);
		Debug.Log("Google Play Games: unlock achievement " + id);
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		scores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		Debug.Log("Google Play Games: submit score " + score + " to " + leaderboardId);
	}
}

/*
 * Initializes Google Play Games with a default client configuration and debug logging, then starts
 * sign-in on Start and logs whether it succeeded.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Login : MonoBehaviour {
	void Start () {

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

		PlayGamesPlatform.Instance.Authenticate (AuthorizationCallback, true);
	}

	void AuthorizationCallback(bool success)
	{
		Debug.Log(success);
	}
}

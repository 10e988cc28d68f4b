// Stands in for the Google Play Games plugin's platform (sign-in). There are no Play Games services on
// this machine, so Authenticate always answers "not signed in".
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        /// <summary>The platform made by InitializeInstance (null before it).</summary>
        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        /// <summary>The configuration asks for nothing that the stand-in could give, so it is not kept.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        /// <summary>Answers the callback at once with false: nobody can sign in here.</summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("Play Games stand-in: " + (silent ? "silent " : "") + "sign-in requested; no Play Games services here, not signed in");
            }
            callback(false);
        }
    }
}

// Stand-in for the Google Play Games plug-in, not the plug-in itself: sign-in with a local player and
// the real-time room that GoogleNetwork/NetworkManager.cs calls (see shared/design.md).
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        /// <summary>Only a test sets it: the next sign-ins fail.</summary>
        public static bool signInFails;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        public IRealTimeMultiplayerClient RealTime { get; } = new RealTimeClient();
        public ILocalUser localUser { get { return this; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        public void Authenticate(Action<bool> callback) { callback(!signInFails); }
        public void SignOut() { }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

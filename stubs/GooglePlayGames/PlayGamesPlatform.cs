// Stand-in for the Google Play Games plug-in, not the plug-in itself: sign-in with a local player and
// the real-time room that GoogleNetwork/NetworkManager.cs calls (see shared/design.md). Results come
// back on the engine's main thread in a later frame, through a hidden object, as the plug-in's do.
using System;
using System.Collections.Concurrent;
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

        private readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
        private PluginEvents deliverer;

        public PlayGamesPlatform() { RealTime = new RealTimeClient(this); }

        public IRealTimeMultiplayerClient RealTime { get; }
        public ILocalUser localUser { get { return this; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        public void Authenticate(Action<bool> callback)
        {
            bool success = !signInFails;
            Ready();
            Post(() => callback(success));
        }

        public void SignOut() { }

        /// <summary>Queues a result for the main thread; any thread may call it.</summary>
        internal void Post(Action result) { events.Enqueue(result); }

        /// <summary>Makes the hidden object that delivers the results; only the main thread calls it.</summary>
        internal void Ready()
        {
            if (!deliverer) (deliverer = new GameObject("PlayGamesEvents").AddComponent<PluginEvents>()).events = events;
        }
    }

    /// <summary>The hidden object whose Update hands the plug-in's results to the game.</summary>
    internal class PluginEvents : MonoBehaviour
    {
        internal ConcurrentQueue<Action> events;

        private void Awake() { DontDestroyOnLoad(gameObject); }
        private void Update() { while (events.TryDequeue(out Action e)) e(); }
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

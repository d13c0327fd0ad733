// Stand-in only (no Steamworks.NET counterpart): the state of the stand-in Steam client (a running client whose user owns the
// game and no DLC) and the calls tests use to drive it. Nothing in the game or host calls this; only tests do.
using System;
using System.Collections.Generic;

namespace Steamworks.StandIn
{
    public static class SteamState
    {
        public static readonly CSteamID userId = new CSteamID(1UL);

        private static readonly HashSet<uint> _ownedDlc = new HashSet<uint>();
        private static readonly HashSet<string> _achievements = new HashSet<string>();
        private static readonly List<string> _overlayCalls = new List<string>();
        private static readonly Dictionary<Type, List<object>> _callbacks = new Dictionary<Type, List<object>>();
        private static readonly List<KeyValuePair<CSteamID, string>> _friends = new List<KeyValuePair<CSteamID, string>>();

        static SteamState()
        {
            UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        // Test-only: the user now owns (and has installed) the DLC with this id.
        public static void OwnDlc(AppId_t appId)
        {
            _ownedDlc.Add(appId.m_AppId);
        }

        // Test-only: the user now has this immediate friend (the friends list is empty until then).
        public static void AddFriend(CSteamID friendId, string personaName)
        {
            _friends.Add(new KeyValuePair<CSteamID, string>(friendId, personaName));
        }

        // Test-only: delivers a callback to every handler registered for its type, as Steam's callback dispatch does.
        public static void Raise<T>(T callback)
        {
            List<object> handlers;
            if (!_callbacks.TryGetValue(typeof(T), out handlers))
            {
                return;
            }
            foreach (object handler in handlers.ToArray())
            {
                ((Callback<T>)handler).Dispatch(callback);
            }
        }

        // The overlay calls made so far, e.g. "ActivateGameOverlayToStore(487320, k_EOverlayToStoreFlag_AddToCartAndShow)".
        public static IReadOnlyList<string> OverlayCalls
        {
            get { return _overlayCalls; }
        }

        // The achievements set so far.
        public static IReadOnlyCollection<string> Achievements
        {
            get { return _achievements; }
        }

        internal static bool OwnsDlc(AppId_t appId)
        {
            return _ownedDlc.Contains(appId.m_AppId);
        }

        internal static HashSet<string> achievementSet
        {
            get { return _achievements; }
        }

        internal static List<KeyValuePair<CSteamID, string>> friends
        {
            get { return _friends; }
        }

        internal static void Register(Type callbackType, object callback)
        {
            List<object> handlers;
            if (!_callbacks.TryGetValue(callbackType, out handlers))
            {
                handlers = new List<object>();
                _callbacks[callbackType] = handlers;
            }
            handlers.Add(callback);
        }

        // The overlay opens for the call and the user closes it again.
        internal static void ShowOverlay(string call)
        {
            _overlayCalls.Add(call);
            Raise(new GameOverlayActivated_t { m_bActive = 1 });
            Raise(new GameOverlayActivated_t { m_bActive = 0 });
        }

        internal static void RecordCall(string call)
        {
            _overlayCalls.Add(call);
        }

        private static void StandInReset()
        {
            _ownedDlc.Clear();
            _achievements.Clear();
            _overlayCalls.Clear();
            _callbacks.Clear();
            _friends.Clear();
        }
    }
}

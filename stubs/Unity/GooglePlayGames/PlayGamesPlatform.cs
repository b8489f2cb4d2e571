// Stand-in for the Google Play Games plug-in's platform, configuration and sign-in (the service is gone): the account is "g" + the --fb id.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        PlayGamesClientConfiguration config;
        readonly User user = new User();
        bool watching;

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());
        /// <summary>
        /// Setting this turns on no logging here, unlike the plug-in, which prints its debug logs
        /// when it is true.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }
        public ILocalUser localUser => user;
        public RealTimeClient RealTime { get; } = new RealTimeClient();

        internal static string Me => "g" + Host.FbId;
        internal static string Rt(string path) => "http://" + Host.ServerAddr + "/rt/" + path;
        internal static int Pause(int ms) => Host.Speed > 0 ? Math.Max(5, (int)(ms / Host.Speed)) : 5;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance.config = configuration;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        class User : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                bool ok = true;
                try { Web.Text(Rt("signin"), new Dictionary<string, string> { { "me", Me }, { "name", Host.FbName } }); }
                catch (Exception) { ok = false; }
                Host.Post(() =>
                {
                    if (ok && !instance.watching)
                    {
                        instance.watching = true;
                        new Thread(instance.WatchInvitations) { IsBackground = true }.Start();
                    }
                    authenticated = ok;
                    callback(ok);
                });
            }
        }

        void WatchInvitations()
        {
            var seen = new HashSet<int>();
            while (true)
            {
                try
                {
                    foreach (var e in JsonDocument.Parse(Web.Text(Rt("invitations?me=" + Me))).RootElement.EnumerateArray())
                    {
                        int room = e.GetProperty("room").GetInt32();
                        if (!seen.Add(room)) continue;
                        var inv = new Invitation { InvitationId = room.ToString(), Inviter = new Participant { DisplayName = e.GetProperty("inviter").GetString(), ParticipantId = "" } };
                        var d = config.InvitationDelegate;
                        // shouldAutoAccept is always false here, whereas the plug-in passes true
                        // when the player accepted the invitation from a notification.
                        if (d != null) Host.Post(() => d(inv, false));
                    }
                }
                catch (Exception) { }
                Thread.Sleep(Pause(500));
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public struct PlayGamesClientConfiguration
    {
        internal InvitationReceivedDelegate InvitationDelegate;

        public class Builder
        {
            InvitationReceivedDelegate invitationDelegate;

            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
            {
                this.invitationDelegate = invitationDelegate;
                return this;
            }

            /// <summary>
            /// Saved games stay off here. In the plug-in this call enables the saved-games API for
            /// the built configuration.
            /// </summary>
            public Builder EnableSavedGames() => this;

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { InvitationDelegate = invitationDelegate };
        }
    }
}

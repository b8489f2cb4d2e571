// Stand-in for the Google Play Games real-time multiplayer client (the service is gone): rooms over the stand-in server's relay (/rt/...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using static GooglePlayGames.PlayGamesPlatform;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Participant
    {
        public string DisplayName { get; internal set; }
        public string ParticipantId { get; internal set; }
    }

    public class Invitation
    {
        public string InvitationId { get; internal set; }
        public Participant Inviter { get; internal set; }
    }

    public class RealTimeClient
    {
        class Room
        {
            public int Id, Size;
            public bool Connected;
            public RealTimeMultiplayerListener Listener;
            public List<Participant> Participants = new List<Participant>();
            public HashSet<string> Peers = new HashSet<string>();
        }

        Room room;

        /// <summary>
        /// minOpponents is ignored, so the room connects only once maxOpponents plus one players
        /// have joined. The plug-in hands both bounds to auto-matching.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
            => Open("quick", (int)maxOpponents + 1, listener, "variant", variant.ToString());

        /// <summary>
        /// No invitation screen is shown and variant is ignored. The player lands in any waiting
        /// invitation room of that size, while the plug-in opens its UI to choose opponents.
        /// </summary>
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
            => Open("invite", (int)maxOpponents + 1, listener);

        /// <summary>
        /// No inbox is shown. The first waiting invitation room the player is not in is joined,
        /// unlike the plug-in, which shows its inbox UI.
        /// </summary>
        public void AcceptFromInbox(RealTimeMultiplayerListener listener) => Open("accept", 0, listener);

        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) => Open("accept", 0, listener, "room", invitationId);

        /// <summary>
        /// reliable is ignored and the bytes travel as UTF-8 text, so only valid UTF-8 arrives
        /// unchanged. The plug-in sends raw bytes and honours unreliable mode.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data)
        {
            var r = room;
            if (r != null) Call("send", r.Id, Encoding.UTF8.GetString(data));
        }

        public List<Participant> GetConnectedParticipants() => new List<Participant>(room?.Participants ?? new List<Participant>());

        public Participant GetSelf() => new Participant { ParticipantId = "p_" + Me, DisplayName = Host.FbName };

        public void LeaveRoom()
        {
            var r = room;
            if (r == null) return;
            room = null;
            Call("leave", r.Id);
            Echo(r.Listener, r.Connected);
        }

        // A leave or a failed setup is reported unless a newer room was opened meanwhile.
        void Echo(RealTimeMultiplayerListener l, bool connected)
        {
            Host.Post(() =>
            {
                if (room != null) return;
                if (connected) l.OnLeftRoom();
                else l.OnRoomConnected(false);
            });
        }

        void Open(string op, int size, RealTimeMultiplayerListener listener, string key = null, string value = null)
        {
            if (room != null) Call("leave", room.Id);
            room = null;
            var f = new Dictionary<string, string> { { "me", Me }, { "name", Host.FbName }, { "size", size.ToString() } };
            if (key != null) f[key] = value;
            int id = 0;
            try { id = JsonDocument.Parse(Web.Text(Rt(op), f)).RootElement.GetProperty("room").GetInt32(); }
            catch (Exception) { }
            if (id == 0)
            {
                Echo(listener, false);
                return;
            }
            var r = room = new Room { Id = id, Size = size, Listener = listener };
            new Thread(() => Poll(r)) { IsBackground = true }.Start();
        }

        static void Call(string op, int roomId, string data = null)
        {
            var f = new Dictionary<string, string> { { "room", roomId.ToString() }, { "me", Me } };
            if (data != null) f["data"] = data;
            try { Web.Text(Rt(op), f); }
            catch (Exception) { }
        }

        void Deliver(Room r, Action<RealTimeMultiplayerListener> a) => Host.Post(() => { if (room == r) a(r.Listener); });

        void Poll(Room r)
        {
            int since = 0, count = -1;
            while (room == r)
            {
                try
                {
                    var root = JsonDocument.Parse(Web.Text(Rt("poll?room=" + r.Id + "&me=" + Me + "&since=" + since))).RootElement;
                    string state = root.GetProperty("state").GetString();
                    var ps = root.GetProperty("participants").EnumerateArray()
                        .Select(p => new Participant { ParticipantId = p.GetProperty("id").GetString(), DisplayName = p.GetProperty("name").GetString() }).ToList();
                    r.Participants = ps;
                    if (state == "closed")
                    {
                        Host.Post(() => { if (room == r) room = null; });
                        Echo(r.Listener, r.Connected);
                        return;
                    }
                    if (!r.Connected && ps.Count != count)
                    {
                        count = ps.Count;
                        float percent = 100f * count / (r.Size > 0 ? r.Size : 4);
                        Deliver(r, l => l.OnRoomSetupProgress(percent));
                    }
                    if (!r.Connected && state == "connected")
                    {
                        r.Connected = true;
                        r.Peers = new HashSet<string>(ps.Select(p => p.ParticipantId));
                        Deliver(r, l => l.OnRoomConnected(true));
                    }
                    foreach (var e in root.GetProperty("events").EnumerateArray())
                    {
                        since = e.GetProperty("seq").GetInt32();
                        string from = e.GetProperty("from").GetString();
                        if (e.GetProperty("type").GetString() == "msg")
                        {
                            byte[] data = Encoding.UTF8.GetBytes(e.GetProperty("data").GetString());
                            Deliver(r, l => l.OnRealTimeMessageReceived(true, from, data));
                        }
                        else if (r.Peers.Contains(from))
                            Deliver(r, l => l.OnPeersDisconnected(new[] { from }));
                    }
                }
                catch (Exception) { }
                Thread.Sleep(Pause(100));
            }
        }
    }
}

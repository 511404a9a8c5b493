// Stand-in for the Google Play Games plug-in's real-time multiplayer, not the service itself: a
// two-player room over loopback. The first player to ask listens (host, listed first), the second
// connects; messages are length-prefixed bytes, handed to the listener on the engine's main thread.
// Settings: ROOM_HOST (default 127.0.0.1) and ROOM_PORT (default 47100).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Participant
    {
        public string ParticipantId { get; }
        public Participant(string participantId) { ParticipantId = participantId; }
        public override bool Equals(object other) { return other is Participant p && p.ParticipantId == ParticipantId; }
        public override int GetHashCode() { return ParticipantId.GetHashCode(); }
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        bool IsRoomConnected();
        void LeaveRoom();
        Participant GetSelf();
        List<Participant> GetConnectedParticipants();
        void SendMessageToAll(bool reliable, byte[] data);
        void ShowWaitingRoomUI();
    }

    internal class RealTimeClient : IRealTimeMultiplayerClient
    {
        public const string HostId = "p1", GuestId = "p2";

        private readonly PlayGamesPlatform platform;
        private readonly object writing = new object();
        private RealTimeMultiplayerListener listener;
        private TcpListener server;
        private TcpClient link;
        private Stream stream;
        private string self = HostId, other = GuestId;
        private volatile bool connected;

        internal RealTimeClient(PlayGamesPlatform platform) { this.platform = platform; }

        private static IPEndPoint Address()
        {
            string host = Environment.GetEnvironmentVariable("ROOM_HOST") ?? "127.0.0.1";
            string port = Environment.GetEnvironmentVariable("ROOM_PORT") ?? "47100";
            return new IPEndPoint(IPAddress.Parse(host), int.Parse(port));
        }

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            platform.Ready();
            // The other player left the previous room first: what is left of it goes.
            if (!connected && link != null) LeaveRoom();
            self = HostId;
            other = GuestId;
            IPEndPoint address = Address();
            for (int attempt = 0; attempt < 3 && !connected && server == null; attempt++)
            {
                try
                {
                    var client = new TcpClient();
                    client.Connect(address);
                    self = GuestId;
                    other = HostId;
                    Open(client);
                }
                catch (SocketException)
                {
                    try { Listen(address); }
                    catch (SocketException) { server = null; }
                }
            }
            if (!connected && server == null) platform.Post(() => listener.OnRoomConnected(false));
        }

        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            CreateQuickGame(minOpponents, maxOpponents, variant, listener);
        }

        private void Listen(IPEndPoint address)
        {
            server = new TcpListener(address);
            server.Start();
            platform.Post(() => listener.OnRoomSetupProgress(20f));
            TcpListener waiting = server;
            new Thread(() =>
            {
                try { Open(waiting.AcceptTcpClient()); }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
                finally { waiting.Stop(); }
            }) { IsBackground = true }.Start();
        }

        private void Open(TcpClient client)
        {
            client.NoDelay = true;
            link = client;
            stream = client.GetStream();
            connected = true;
            platform.Post(() =>
            {
                listener.OnPeersConnected(new[] { other });
                listener.OnRoomConnected(true);
            });
            Stream reading = stream;
            new Thread(() => Read(reading)) { IsBackground = true }.Start();
        }

        private void Read(Stream reading)
        {
            var length = new byte[4];
            try
            {
                while (Fill(reading, length))
                {
                    var data = new byte[BitConverter.ToInt32(length, 0)];
                    if (!Fill(reading, data)) break;
                    platform.Post(() => listener.OnRealTimeMessageReceived(true, other, data));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            if (reading != stream || !connected) return;
            connected = false;
            platform.Post(() =>
            {
                listener.OnPeersDisconnected(new[] { other });
                listener.OnParticipantLeft(new Participant(other));
            });
        }

        private static bool Fill(Stream reading, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                n = reading.Read(buffer, read, buffer.Length - read);
                if (n == 0) return false;
            }
            return true;
        }

        /// <summary>Closes the link; the other player learns it from the closed connection.</summary>
        public void LeaveRoom()
        {
            bool wasConnected = connected;
            connected = false;
            if (server != null) { server.Stop(); server = null; }
            if (link != null)
            {
                try { link.Client.Shutdown(SocketShutdown.Send); } catch (SocketException) { } catch (ObjectDisposedException) { }
                link.Close();
                link = null;
            }
            if (wasConnected && listener != null) platform.Post(() => listener.OnLeftRoom());
        }

        public bool IsRoomConnected() { return connected; }
        public Participant GetSelf() { return new Participant(self); }

        public List<Participant> GetConnectedParticipants()
        {
            return connected ? new List<Participant> { new Participant(HostId), new Participant(GuestId) } : new List<Participant>();
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (!connected) return;
            try
            {
                lock (writing)
                {
                    stream.Write(BitConverter.GetBytes(data.Length), 0, 4);
                    stream.Write(data, 0, data.Length);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void ShowWaitingRoomUI() { }
    }
}

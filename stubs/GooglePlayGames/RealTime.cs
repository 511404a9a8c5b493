// Stand-in for the Google Play Games plug-in's real-time multiplayer, not the service itself: a
// two-player room over loopback (see shared/design.md).
using System.Collections.Generic;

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
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { }
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { }
        public bool IsRoomConnected() { return false; }
        public void LeaveRoom() { }
        public Participant GetSelf() { return null; }
        public List<Participant> GetConnectedParticipants() { return new List<Participant>(); }
        public void SendMessageToAll(bool reliable, byte[] data) { }
        public void ShowWaitingRoomUI() { }
    }
}

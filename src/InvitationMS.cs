using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;

public class InvitationMS
{
    static InvitationMS instance;

    public static InvitationMS Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InvitationMS();
            }
            return instance;
        }
    }

    /// <summary>
    /// An invitation the player tapped in the notification is taken at once in the lobby; the
    /// others wait in the inbox (MenuS notification button).
    /// </summary>
    public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
        Debug.Log("Undangan main dari " + invitation.Inviter.DisplayName);
        if (shouldAutoAccept && LobbyMMS.instance != null && PlayerStatS.instance.IsMasuk == 1)
        {
            LobbyMMS.instance.terimaUndangan(invitation.InvitationId);
        }
    }
}

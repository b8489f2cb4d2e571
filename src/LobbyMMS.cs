using UnityEngine;

/// <summary>
/// Free match of four: the room connects in GplusMultiS, which then opens PlayMMS.
/// </summary>
public class LobbyMMS : MonoBehaviour
{
    public static LobbyMMS instance;

    void Awake()
    {
        instance = this;
        // A free-match room is kept after the table for the rematch; back in the lobby it is left.
        GplusMultiS.Instance.LeftRoom();
    }

    public void clickInvitationMatch()
    {
        MenuS.instance.canvasLoading.SetActive(true);
        GplusMultiS.Instance.buatRoomMM(3);
    }

    public void clickInbox()
    {
        MenuS.instance.canvasLoading.SetActive(true);
        GplusMultiS.Instance.terimaUndanganMM(null);
    }

    public void terimaUndangan(string idUndangan)
    {
        MenuS.instance.canvasLoading.SetActive(true);
        GplusMultiS.Instance.terimaUndanganMM(idUndangan);
    }
}

/*
 * Runs one shared listener for a Play Games real-time room, used by both the competition table and
 * the free match. StartMatchMaking opens an automatic quick game, while buatRoomMM and
 * terimaUndanganMM open invitation rooms; each of them first leaves any earlier room. The
 * BroadCast methods send short texts to the room, and texts from other participants are kept in
 * order. A persistent PompaPesan object, made when the first message arrives, calls prosesAntrian
 * every frame, and prosesAntrian applies each text through terapkan once the table can take it.
 * The room callbacks share modeRoom, isDiRoom and isInitMulti, which decide which table hears
 * about room events and whether anything is sent.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Play Games real-time room of the competition (modeGame 2) and the free match (modeGame 3).
/// Messages are "S", "C", "D", "P", "R", "U" and "M" texts; received ones wait in antrian until
/// the table is ready for them, checked once per frame.
/// </summary>
public class GplusMultiS : RealTimeMultiplayerListener
{
    static GplusMultiS instance;

    /// <summary>
    /// Made on first access, without a lock, and kept in a static field, so room state lasts across
    /// scene loads.
    /// </summary>
    public static GplusMultiS Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GplusMultiS();
            }
            return instance;
        }
    }

    /// <summary>
    /// Set to "Progress" while a room is being joined and "cancel" after a failed join, and empty
    /// otherwise; LeftRoom keeps "cancel" so the menu can still read it.
    /// </summary>
    public string StateRoom { get; set; } = string.Empty;

    /// <summary>
    /// Set to 2 for the quick game and 3 for invitation rooms before any room call, so the
    /// callbacks know which table to notify.
    /// </summary>
    int modeRoom;
    /// <summary>
    /// isDiRoom is true from the room request until LeftRoom and gates both sending and LeaveRoom.
    /// isInitMulti is true only after the competition table has started.
    /// </summary>
    bool isDiRoom, isInitMulti;
    /// <summary>
    /// Replaced on every successful connect; getAllPlayers returns this list itself, not a copy.
    /// </summary>
    List<Participant> pemain = new List<Participant>();
    string myID = string.Empty;
    List<string> antrian = new List<string>();
    PompaPesan pompa;

    /// <summary>
    /// Exists only to get a per-frame Update, since the outer class is not a MonoBehaviour.
    /// </summary>
    class PompaPesan : MonoBehaviour
    {
        void Update()
        {
            Instance.prosesAntrian();
        }
    }

    public void StartMatchMaking()
    {
        // Leaving first also empties the queue, so texts from the old room never reach the new
        // table.
        LeftRoom();
        modeRoom = 2;
        StateRoom = "Progress";
        if (PlayMultiS.instance != null)
        {
            // The table's matchmaking timeout runs until OnRoomConnected stops it, or until it
            // refuses the room because isCountDownMMOut is set.
            PlayMultiS.instance.startMMTimeOut();
        }
        // Opponent counts leave out this player: with totals of 2 and 4, the request asks for 1 to
        // 3 opponents. Both totals must be at least 1, because 0 wraps to uint.MaxValue.
        uint minLawan = (uint)(PlayerStatS.instance.totAktifPLayerMin - 1);
        uint maxLawan = (uint)(PlayerStatS.instance.totAktifPLayerMax - 1);
        // Set before the request so that callbacks during setup are treated as this room. The
        // variant below is IDtable % 1000 + 1, so IDtable 2005 and IDtable 5 both ask for variant
        // 6.
        isDiRoom = true;
        // Only players of the same table (same variant) meet in one room.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(minLawan, maxLawan, (uint)(PlayerStatS.instance.IDtable % 1000) + 1, this);
    }

    /// <summary>
    /// The invitation screen asks for exactly jumLawan opponents (same minimum and maximum), with
    /// variant 0.
    /// </summary>
    public void buatRoomMM(uint jumLawan)
    {
        mulaiRoomMM();
        PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(jumLawan, jumLawan, 0, this);
    }

    /// <summary>
    /// idUndangan null takes the oldest invitation in the inbox.
    /// </summary>
    public void terimaUndanganMM(string idUndangan)
    {
        mulaiRoomMM();
        if (idUndangan == null)
        {
            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
        }
        else
        {
            PlayGamesPlatform.Instance.RealTime.AcceptInvitation(idUndangan, this);
        }
    }

    /// <summary>
    /// Shared preparation for both invitation paths, so that OnRoomConnected sends them to the free
    /// match.
    /// </summary>
    void mulaiRoomMM()
    {
        LeftRoom();
        modeRoom = 3;
        StateRoom = "Progress";
        isDiRoom = true;
    }

    /// <summary>
    /// Can be called repeatedly: LeaveRoom is only requested while a room is held, but the queue
    /// and isInitMulti are reset on every call.
    /// </summary>
    public void LeftRoom()
    {
        if (isDiRoom)
        {
            isDiRoom = false;
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
        isInitMulti = false;
        antrian.Clear();
        if (StateRoom != "cancel")
        {
            StateRoom = string.Empty;
        }
    }

    public List<Participant> getAllPlayers()
    {
        return pemain;
    }

    public string getMyParticipantID()
    {
        return myID;
    }

    public void BroadCastStatsPemain(string data)
    {
        kirim(data);
    }

    public void BroadCastCardPemain(string data)
    {
        kirim(data);
    }

    /// <summary>
    /// Appends ";" and the current turn seat. The receiver reads the seat after the first ";" and
    /// drops it before parsing, so data must not contain ";" itself.
    /// </summary>
    public void BroadCastDropCard(string data)
    {
        kirim(data + ";" + giliran());
    }

    public void BroadCastPass()
    {
        // For example "P2" when seat 2 has the turn and passes.
        kirim("P" + giliran());
    }

    public void BroadCastChangeToRobot()
    {
        // Receivers mark the seat that has the turn as a robot.
        kirim("R" + giliran());
    }

    public void BroadCastChangeSuperUser()
    {
        kirim("U" + (isMulti() ? GlobalVarMultiS.superUserKe : GlobalVarMMS.superUserKe));
    }

    public void BroadCastClickRematch()
    {
        // Sends this player's seat so the others can set its rematch flag.
        kirim("M" + PlayMMS.instance.noPemain);
    }

    void kirim(string pesan)
    {
        // Reliable send; while no room is held, the text is dropped without notice.
        if (isDiRoom)
        {
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, Encoding.UTF8.GetBytes(pesan));
        }
    }

    /// <summary>
    /// modeGame 2 selects the competition globals; any other value selects the free-match globals.
    /// </summary>
    bool isMulti()
    {
        return PlayerStatS.instance.modeGame == 2;
    }

    int giliran()
    {
        return isMulti() ? GlobalVarMultiS.turnPlayerKe : GlobalVarMMS.turnPlayerKe;
    }

    public void OnRoomSetupProgress(float percent)
    {
        // Only the quick game shows progress, and any progress report marks the room ready.
        if (modeRoom == 2)
        {
            PlayerStatS.instance.isRoomReady = true;
            if (LogS.instance != null)
            {
                LogS.instance.displayLogLoading("Menunggu pemain lain.. " + (int)percent + "%");
            }
        }
    }

    public void OnRoomConnected(bool success)
    {
        if (success)
        {
            // Participants and this player's ID are read before the table starts, so seats can be
            // assigned from them.
            pemain = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
            myID = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
            StateRoom = string.Empty;
            if (modeRoom == 2)
            {
                GlobalVarMultiS.superUserKe = 0;
                // A room that arrives after the table is gone, or after the matchmaking countdown
                // ran out, is left instead of started.
                if (PlayMultiS.instance == null || PlayerStatS.instance.isCountDownMMOut)
                {
                    LeftRoom();
                    return;
                }
                PlayMultiS.instance.stopMMTimeOut();
                // Set before fungsiInit; from this point isSiap accepts competition card texts.
                isInitMulti = true;
                PlayMultiS.instance.fungsiInit();
            }
            else
            {
                GlobalVarMMS.superUserKe = 0;
                // Hands over with 3, the same value as modeGame for the free match.
                MenuS.instance.gotoPlayGame(3);
            }
        }
        else if (isDiRoom)
        {
            // Setup failed, or the connection check of the table gave up during play.
            if (modeRoom == 2)
            {
                // Read before leaving. If play had already begun, the room is only left; the
                // connect-error notice appears only before the game starts.
                bool isMain = PlayMultiS.instance != null && PlayMultiS.instance.isMulai;
                LeftRoom();
                if (!isMain && PlayMultiS.instance != null)
                {
                    PlayMultiS.instance.stopMMTimeOut();
                    PlayMultiS.instance.notifErrorConnectRoom();
                }
            }
            else
            {
                // The menu message is shown only when the player is not yet at the free-match
                // table.
                bool isDiMeja = PlayMMS.instance != null;
                LeftRoom();
                if (!isDiMeja && MenuS.instance != null)
                {
                    // Set after LeftRoom, because LeftRoom would otherwise clear the "Progress"
                    // state to empty.
                    StateRoom = "cancel";
                    MenuS.instance.animIn("Gagal masuk room, belum ada undangan permainan.");
                }
            }
        }
        else if (StateRoom == "Progress")
        {
            // With no room flag set, only a request still marked "Progress" becomes "cancel"; any
            // other state is left unchanged.
            StateRoom = "cancel";
        }
    }

    public void OnLeftRoom()
    {
        // Texts still queued from this room are dropped, so none of them is applied after leaving.
        antrian.Clear();
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        // Each departed participant is passed to the table's cekSuperUser separately.
        foreach (string id in participantIds)
        {
            // Players leave the room when their result shows, which can be before ours: not a robot.
            if (modeRoom == 2 && isInitMulti && PlayMultiS.instance != null && !GlobalVarMultiS.isGameKelar)
            {
                PlayMultiS.instance.cekSuperUser(id);
            }
            else if (modeRoom == 3 && PlayMMS.instance != null && GlobalVarMMS.totPemain > 0)
            {
                // The free match reacts only while players are seated (totPemain above 0).
                PlayMMS.instance.cekSuperUser(id);
            }
        }
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        // Texts sent by this player are ignored by participant ID.
        if (senderId == myID)
        {
            return;
        }
        // Decoded as UTF-8, to match kirim, and stored as text; parsing happens later in terapkan.
        antrian.Add(Encoding.UTF8.GetString(data));
        // Made only on the first received text, and DontDestroyOnLoad keeps it running across
        // scenes. If the object is destroyed, Unity's null check makes pompa null, so the next
        // text makes a new one.
        if (pompa == null)
        {
            GameObject go = new GameObject("GplusMultiS");
            Object.DontDestroyOnLoad(go);
            pompa = go.AddComponent<PompaPesan>();
        }
    }

    /// <summary>
    /// D and P are turn moves: only the oldest one is looked at, and it is played when its seat
    /// has the turn on this table. The others wait until the table can take them.
    /// </summary>
    void prosesAntrian()
    {
        // Once the first D or P has been looked at, whether played or not, later turn moves wait
        // for another frame so their order is kept.
        bool isGiliranDicek = false;
        for (int i = 0; i < antrian.Count; i++)
        {
            string pesan = antrian[i];
            // Every text needs at least one character; an empty one throws here.
            char jenis = pesan[0];
            if (jenis == 'D' || jenis == 'P')
            {
                if (isGiliranDicek)
                {
                    continue;
                }
                isGiliranDicek = true;
                // "P2" gives seat "2". "D90,5,1,2,3,4,5;2" gives "2", the text after the first
                // ";".
                string seat = jenis == 'P' ? pesan.Substring(1) : pesan.Substring(pesan.IndexOf(';') + 1);
                // A move for a seat without the turn stays queued; later texts of other kinds are
                // still looked at in this pass.
                if (!isSiapGiliran(int.Parse(seat)))
                {
                    continue;
                }
            }
            else if (!isSiap(jenis))
            {
                continue;
            }
            // The text is removed before it is applied, so one that throws inside terapkan is not
            // tried again. Decrementing i keeps the loop on the next text.
            antrian.RemoveAt(i);
            i--;
            terapkan(pesan);
        }
    }

    /// <summary>
    /// A move is played only on a started table, with no drop animating, the round still open, and
    /// the turn on the given seat.
    /// </summary>
    bool isSiapGiliran(int seat)
    {
        if (isMulti())
        {
            return PlayMultiS.instance != null && PlayMultiS.instance.isMulai && !PlayMultiS.instance.isDropProses && !GlobalVarMultiS.isGameKelar && GlobalVarMultiS.turnPlayerKe == seat;
        }
        return PlayMMS.instance != null && PlayMMS.instance.isMulai && !PlayMMS.instance.isDropProses && !GlobalVarMMS.isGameKelar && GlobalVarMMS.turnPlayerKe == seat;
    }

    bool isSiap(char jenis)
    {
        if (jenis == 'C')
        {
            if (isMulti())
            {
                return isInitMulti && GlobalVarMultiS.instance != null && !GlobalVarMultiS.isGameKelar;
            }
            return GlobalVarMMS.instance != null && GlobalVarMMS.totPemain > 0 && !GlobalVarMMS.isGameKelar;
        }
        if (jenis == 'M')
        {
            // The rematch flags exist only once this round's result is shown.
            return GlobalVarMMS.isGameKelar && PlayMMS.instance != null && PlayMMS.instance.canvasResult.activeSelf && GlobalVarMMS.isClickRematch != null;
        }
        // S, R and U are applied as soon as they arrive, even before the table exists.
        return true;
    }

    void terapkan(string pesan)
    {
        char jenis = pesan[0];
        // Takes the text after the letter, up to the first ";", and splits it on ",". For example
        // "S0,5,123,Ann, B,7,2" gives seven fields, a name of "Ann, B" (fields 3 to 4), and the
        // last two fields parsed as ints.
        string[] isi = pesan.Substring(1).Split(';')[0].Split(',');
        int n = isi.Length;
        if (jenis == 'S')
        {
            // The name may hold commas: it is everything between fbid and avatar.
            string nama = string.Join(",", isi, 3, n - 5);
            if (isMulti())
            {
                GlobalVarMultiS.InitPemain(int.Parse(isi[0]), int.Parse(isi[1]), isi[2], nama, int.Parse(isi[n - 2]), int.Parse(isi[n - 1]));
            }
            else
            {
                GlobalVarMMS.InitPemain(int.Parse(isi[0]), int.Parse(isi[1]), isi[2], nama, int.Parse(isi[n - 2]), int.Parse(isi[n - 1]));
            }
        }
        else if (jenis == 'C')
        {
            int seat = int.Parse(isi[0]);
            // A hand that already has 7 cards is not dealt again, so a repeated C text changes
            // nothing. The seat must be a valid index into arrPlayer.
            if ((isMulti() ? GlobalVarMultiS.arrPlayer[seat] : GlobalVarMMS.arrPlayer[seat]).Count >= 7)
            {
                return;
            }
            // The cards are fields 1 to 7 and go to positions 0 to 6.
            for (int j = 0; j < 7; j++)
            {
                if (isMulti())
                {
                    GlobalVarMultiS.instance.InitKartu(seat, j, int.Parse(isi[j + 1]));
                }
                else
                {
                    GlobalVarMMS.instance.InitKartu(seat, j, int.Parse(isi[j + 1]));
                }
            }
        }
        else if (jenis == 'D')
        {
            // The rotation was written in the sender's culture, so "90,5" may be 90.5: the last five
            // fields are whole numbers and everything before them is the rotation.
            float rot = float.Parse(string.Join(".", isi, 0, n - 5), CultureInfo.InvariantCulture);
            // "D90,5,1,2,3,4,5;2" gives rotation 90.5 and the ints 1 to 5, while "D90,1,2,3,4,5;2"
            // gives rotation 90. The turn seat after ";" was already used by prosesAntrian.
            if (isMulti())
            {
                PlayMultiS.instance.dropDataReceived(rot, int.Parse(isi[n - 5]), int.Parse(isi[n - 4]), int.Parse(isi[n - 3]), int.Parse(isi[n - 2]), int.Parse(isi[n - 1]));
            }
            else
            {
                PlayMMS.instance.dropDataReceived(rot, int.Parse(isi[n - 5]), int.Parse(isi[n - 4]), int.Parse(isi[n - 3]), int.Parse(isi[n - 2]), int.Parse(isi[n - 1]));
            }
        }
        else if (jenis == 'P')
        {
            if (isMulti())
            {
                PlayMultiS.instance.fungsiPass();
            }
            else
            {
                PlayMMS.instance.fungsiPass();
            }
        }
        else if (jenis == 'R')
        {
            if (isMulti())
            {
                GlobalVarMultiS.isRobot[int.Parse(isi[0])] = true;
            }
            else
            {
                GlobalVarMMS.isRobot[int.Parse(isi[0])] = true;
            }
        }
        else if (jenis == 'U')
        {
            if (isMulti())
            {
                GlobalVarMultiS.superUserKe = int.Parse(isi[0]);
            }
            else
            {
                GlobalVarMMS.superUserKe = int.Parse(isi[0]);
            }
        }
        else if (jenis == 'M')
        {
            // isSiap has already checked that isClickRematch exists and that the result is
            // showing.
            GlobalVarMMS.isClickRematch[int.Parse(isi[0])] = true;
        }
    }
}

/*
 * Runs one online match in which each player holds two-valued cards and plays them onto the two
 * open ends of a chain on the table. Start spawns a preview card and calls fungsiInit, whose
 * initPemain coroutine fills the GlobalVarMMS seat arrays, lets the first listed participant
 * shuffle and broadcast the hands, spawns avatars and then calls mulaiJalan to begin the first
 * turn. A chosen card goes through CekKartu or CekKartuInHandToShowLightDrop, then ClickHead and
 * ShowKartuDiAwal, and is placed by the second of two ConfirmDropKartu calls, which updates the
 * end values on posDrop0/posDrop1, broadcasts the move and calls HabisGa to either finish the game
 * or advance the turn. Update runs the 10-second turn timer, auto-plays on expiry and turns
 * stalled seats into robots, with the device at GlobalVarMMS.superUserKe playing robot seats.
 * Remote moves enter through dropDataReceived, and most shared state lives in the static
 * GlobalVarMMS and PlayerStatS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Scene controller for one match; it is a singleton reached through instance, and its methods
/// assume the GlobalVarMMS seat arrays are indexed by the position of each participant in
/// GplusMultiS.Instance.getAllPlayers().
/// </summary>
public class PlayMMS : MonoBehaviour {

    /// <summary>
    /// Set in Awake with no guard, so the most recently awakened PlayPlayMMS-type component is the
    /// one other code reaches; it is not cleared when the scene unloads.
    /// </summary>
    public static PlayMMS instance;


    /// <summary>
    /// isKlik is set once a card selection has been accepted and the preview shown;
    /// ConfirmDropKartu only acts while it is set, and BackFromDrop clears it together with
    /// isKlik1.
    /// </summary>
    public bool isKlik;
    /// <summary>
    /// Arms the second ConfirmDropKartu call: the first call only sets this flag, the second places
    /// the card, which is why AutoDrop calls ConfirmDropKartu twice.
    /// </summary>
    public bool isKlik1;

    public GameObject sceneCam;
    public GameObject charaCam;

    /// <summary>
    /// kartuAwal is the preview card spawned in Start and repositioned for every move; its first
    /// child is the card body whose children 2 to 5 serve as anchors for the new end markers;
    /// kartuDrop is the prefab cloned for each placed card.
    /// </summary>
    public GameObject kartuAwal;
    public GameObject kartuDrop;

    public GameObject canvasInit;
    public GameObject canvasUI;
    public GameObject canvasPlay;
    public GameObject canvasResult;
    public GameObject canvasPause;
    public GameObject canvasStatusPemain;
    public GameObject canvasLoading;
    public GameObject canvasInfo;

    public GameObject canvasPrice;

    public Text loadingT;
    public Text loadingTotPemainT;

    [Space]
    public Text hasilT;
    public Text j1SkorT;
    public Text j1NamaT;

    [Space]
    public Text passT;

    public Text notifLeftT;

    /// <summary>
    /// posDrop0 and posDrop1 mark the two open ends of the chain; their KartuDiArena.nilai holds
    /// the value a new card must match at that end, and their positions are compared with the
    /// preview to tell which end a card joined.
    /// </summary>
    [Space]
    public GameObject posDrop0;
    [Space]
    public GameObject posDrop1;

    /// <summary>
    /// Moved alongside the matching end marker in ConfirmDropKartu and CekNilaiKartuUntukNextPos;
    /// this class only writes their positions.
    /// </summary>
    [Space]
    public GameObject lookAtA0;
    [Space]
    public GameObject lookAtA1;

    [Space]
    public GameObject lightDrop0;
    [Space]
    public GameObject lightDrop1;

    /// <summary>
    /// Avatar object for each seat; for the local seat the first child holds the hand cards in the
    /// same order as GlobalVarMMS.arrPlayer for that seat.
    /// </summary>
    public GameObject[] playerKe;

    public GameObject buttonRot;

    public GameObject posPlayer;
    public GameObject avatarObj;
    public GameObject mejaObj;

    public Image barTimer;

    public ParticleSystem efekDrop;

    public GameObject UIrematch;

    [Space]
    public bool isLookMeja;

    private bool isMejaClicked;

    public bool isMulai;
    public bool isPlayerCreate;

    /// <summary>
    /// Local player's seat index, set in createPemainObj; compared everywhere with turnPlayerKe to
    /// tell the local turn and with superUserKe to tell whether this device plays robot seats.
    /// </summary>
    public int noPemain;
    /// <summary>
    /// Hand index of the card being played, for any seat; set by a tap, by the auto-play scan, or
    /// from a received drop message.
    /// </summary>
    public int kartuClickKe;
    /// <summary>
    /// While true, the turn timer and all timeout handling in Update are suspended; set when a drop
    /// starts and cleared by mulaiJalan at the next turn.
    /// </summary>
    public bool isDropProses;

    /// <summary>
    /// Holds the turn timer while the pass banner animates; fungsiAnimPassKelar2 clears it just
    /// before the turn moves on.
    /// </summary>
    private bool delayPass;

    /// <summary>
    /// Seconds left in the current turn; mulaiJalan resets it to 10 and barTimer shows timerTurn /
    /// 10.
    /// </summary>
    private float timerTurn = 10;
    private float timerCheck = 3;

    public bool isAnimTgnIn;

    public bool isAnimCam;
    /// <summary>
    /// posCamAwal and rotCamAwal are the camera rest pose behind the local avatar, computed once in
    /// createPemainObj and restored by animCharaCamOut and animCharaCamNextTurn.
    /// </summary>
    [Space]
    private Vector3 posCamAwal;
    private Quaternion rotCamAwal;

    /// <summary>
    /// Snapshots of the two end values taken at the start of each check method; they are not
    /// written back to the end markers except in the opening-double branch of
    /// CekKartuInHandToShowLightDrop.
    /// </summary>
    public int nilaiKartuArenaAtas;
    public int nilaiKartuArenaBawah;

    private int nilaiKartuDitanganAtas;
    private int nilaiKartuDitanganBawah;

    /// <summary>
    /// Y rotation of the last placed card: sent in the drop message for a move this device made,
    /// and taken from the message for a remote move so CekKartuOther can orient the opening preview
    /// the same way.
    /// </summary>
    public float tempRotate;

    private int tempCardValue;

    /// <summary>
    /// tempNilaiAtas, tempNilaiBawah and tempKepala hold the top value, bottom value and end index
    /// (0 or 1) of the last received move; ConfirmDropKartu also overwrites tempKepala for the end
    /// it detects.
    /// </summary>
    private int tempNilaiAtas;

    private int tempNilaiBawah;

    private int tempKepala;

    /// <summary>
    /// juaraPemain receives gradePemain, the count of human rows shown so far by showHasil, when
    /// the local player's row appears, giving the local player's place among humans.
    /// </summary>
    private int juaraPemain;

    private int gradePemain;

    private bool isClickRemath;

    [Header("share")]
    public GameObject tShare;

    public bool isSudahUpdateSuperUser;

    private bool isNotifConnectShow;

    private bool mulaiCek;

    private bool isNotifRobotShow;
    private string ldt = string.Empty;

    private int gradeRobot = 5;

    /// <summary>
    /// Grace countdown that runs after timerTurn reaches zero on another seat's turn; it starts at
    /// 5, goes negative, is compared with several thresholds in Update and is reset to 5 after
    /// every drop.
    /// </summary>
    private float limitTimeDropDelay = 5;

    /// <summary>
    /// Interval in seconds between connectivity checks; mulaiCek stops fCekKoneksi from starting a
    /// new check while one is running.
    /// </summary>
    private float timeCek = 4f;

    /// <summary>
    /// Code of the popup currently shown; infoClose chooses what closing the popup does from it.
    /// </summary>
    private string codeErr = string.Empty;

    /// <summary>
    /// Hides the play canvas before Start so the confirm controls only show once ShowKartuDiAwal
    /// opens them.
    /// </summary>
    private void Awake() {
        instance = this;

        canvasPlay.SetActive(false);
    }
    private void Start() {
		// Initializes DOTween before any tween in this class runs, with only errors logged.
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		GlobalVarMMS.initAwal();

		// The preview card is created at a fixed pose, gets its KartuDropS setup, is hidden and
		// registered with LimitDropCardS like every placed card.
		kartuAwal = Instantiate(Resources.Load("Card/KartuDrop"), new Vector3(0f, 0.658f, 1.482f), Quaternion.Euler(0, 90, 0)) as GameObject;
        kartuAwal.AddComponent<KartuDropS>();
        kartuAwal.GetComponent<KartuDropS>().InitAwal();
        kartuAwal.SetActive(false);
        LimitDropCardS.instance.addToArray(kartuAwal);

        // Shows the stable-connection notice with code "IA"; closing it in infoClose opens a
        // second notice with code "IA2", which then closes normally.
        animCanvasInfoIn("Pastikan Device anda terkoneksi internet yang stabil.", "IA");
        
        fungsiInit();
    }
    /// <summary>
    /// Adds one to the shared player count and shows it against a fixed maximum of 4.
    /// </summary>
    public void updateTotPemain() {
        GlobalVarMMS.totPemain += 1;
        loadingTotPemainT.text = "Finding Match (" + GlobalVarMMS.totPemain + "/4)";
    }

    /// <summary>
    /// Loads participant i's profile picture from the Facebook Graph API into slot i of the init
    /// canvas; a slot that no longer shows the default sprite named "dp0" is skipped, so repeated
    /// calls do not reload it.
    /// </summary>
    IEnumerator getProfPictAllPlayer(int i) {
        Image pict = canvasInit.transform.GetChild(0).GetChild(i).GetComponent<Image>();
        if (pict.sprite.name != "dp0") {
            Debug.Log("sudah ke load");

            yield break;
        }
        using UnityWebRequest www = UnityWebRequest.
        GetTexture("https://graph.facebook.com/" + GlobalVarMMS.FBIDPlayer[i] + "/picture?type=small&height=200&width=200");
        // The response code is checked before isError, so any non-200 result is reported as a lost
        // connection rather than as an error.
        yield return www.Send();

        if (www.responseCode == 200) {
            if (www.isError) {
                //jika load gagal dan error
                animCanvasInfoIn("Terjadi error saat load fb pict, Device anda tidak terkoneksi internet", "EPFB");
            } else {
                // The sprite is cut from the 185 by 185 pixel region at the bottom-left of the
                // downloaded texture, with its pivot at the bottom-left corner.
                pict.sprite = Sprite.Create(DownloadHandlerTexture.GetContent(www), new Rect(0, 0, 185, 185), new Vector2(0, 0)); ;
            }
        } else {
            animCanvasInfoIn("Device anda tidak terkoneksi internet", "EPFB");
        }
    }
    /// <summary>
    /// Clears the PlayerStatS room flags, hides the loading canvas and starts the initPemain setup
    /// coroutine.
    /// </summary>
    public void fungsiInit() {
        PlayerStatS.instance.isPemainKurang = false;
        PlayerStatS.instance.isRoomReady = false;

        canvasLoading.SetActive(false);
        StartCoroutine(initPemain());
    }

    /// <summary>
    /// Sets up the match on a fixed timeline: record participants and broadcast the local stats,
    /// wait 5 seconds, start picture loads and deal if this device is the first participant, wait 5
    /// more seconds, then spawn avatars and start turns; the two waits are the only pause this
    /// method gives the incoming broadcasts before it reads their seat data.
    /// </summary>
    IEnumerator initPemain() {
        loadingT.text = "Inisialiasi pemain";
        // The player count is the participant list size, and seat i is the i-th entry of that list
        // in every loop below.
        GlobalVarMMS.totPemain = GplusMultiS.Instance.getAllPlayers().Count;
        avatarObj.GetComponent<avatarIcon>().setTotSprite(GlobalVarMMS.totPemain);
		



        for (int i = 0; i < GlobalVarMMS.totPemain; i++) {
            LogS.instance.displayLog(GplusMultiS.Instance.getAllPlayers()[i].DisplayName);
            
            GlobalVarMMS.IDGpemain[i] = GplusMultiS.Instance.getAllPlayers()[i].ParticipantId;
            // Only the local seat's GlobalVarMMS entries are filled here; the other seats' names,
            // avatars and IDs are read only after the wait below.
            if (GplusMultiS.Instance.getAllPlayers()[i].ParticipantId == GplusMultiS.Instance.getMyParticipantID()) {
                LogS.instance.displayLog("\nmasuk\n");
                GlobalVarMMS.IDPlayer[i] = PlayerStatS.instance.idPemain;
                GlobalVarMMS.FBIDPlayer[i] = PlayerStatS.instance.FBidPemain;
                GlobalVarMMS.usernamePlayer[i] = PlayerStatS.instance.unPemain;
                GlobalVarMMS.avatarPlayer[i] = PlayerStatS.instance.Avatar;
                GlobalVarMMS.IDply[i] = PlayerStatS.instance.IDply;
                // Stats message format is "S<seat>," followed by id, Facebook id, username, avatar
                // and IDply joined by commas; for seat 2 it begins "S2,".
                GplusMultiS.Instance.BroadCastStatsPemain("S" + i + ","  +
                                                            PlayerStatS.instance.idPemain + "," + 
                                                            PlayerStatS.instance.FBidPemain + "," + 
                                                            PlayerStatS.instance.unPemain + "," + 
                                                            PlayerStatS.instance.Avatar + "," + 
                                                            PlayerStatS.instance.IDply);
            }

        }

        yield return new WaitForSeconds(5);
        // superUserKe is read here after the wait, without being set in this method.
        LogS.instance.displayLog("super User : " + GlobalVarMMS.usernamePlayer[GlobalVarMMS.superUserKe]);
        loadingT.text = "Inisialiasi kartu";

        //buat ngambil fb profile pict
        for (int i = 0; i < GlobalVarMMS.totPemain; i++) {
            // Starts one picture load per seat without waiting for them; each coroutine reports
            // its own failure.
            StartCoroutine(getProfPictAllPlayer(i));
        }

        // Only the device of the first listed participant shuffles and broadcasts the hands, so
        // one deal is shared by the whole room.
        if (GplusMultiS.Instance.getAllPlayers()[0].ParticipantId == GplusMultiS.Instance.getMyParticipantID()) {
            GlobalVarMMS.instance.AcakKartu();
            for (int j = 0; j < GlobalVarMMS.totPemain; j++) {
                string cpl = "C" + j + ",";
                for (int j1 = 0; j1 < 7; j1++) {
                    // Each hand is sent as "C<seat>," plus seven values, each stored card index
                    // plus one; a seat holding indices 0 to 6 is sent as "C1,1,2,3,4,5,6,7" for
                    // seat 1.
                    cpl += (GlobalVarMMS.noListCardPlayer[j, j1] + 1).ToString();
                    if (j1 < 6) cpl += ",";
                }
                GplusMultiS.Instance.BroadCastCardPemain(cpl);
            }
        }

        // This second wait gives the hand messages time to reach GlobalVarMMS.arrPlayer, which
        // createPemainObj reads when labelling the hand cards.
        yield return new WaitForSeconds(5);
        //semuanya
        loadingT.text = "mulai";

        for (int i = 0; i < GlobalVarMMS.totPemain; i++) {
            // A second loader fills the turn-indicator icons held by avatarIcon; it runs
            // separately from the init-canvas loader above.
            StartCoroutine(avatarObj.GetComponent<avatarIcon>().getProfPictAllPlayer(i, GlobalVarMMS.FBIDPlayer[i]));
            if (GplusMultiS.Instance.getAllPlayers()[i].ParticipantId == GplusMultiS.Instance.getMyParticipantID()) {
                LogS.instance.displayLog("\ncreate pemain self\n");
                // The local seat gets the close-up avatar and camera from createPemainObj; all
                // other seats get a plain avatar at their seat position.
                createPemainObj(i);

            } else {
                LogS.instance.displayLog("\ncreate pemain lain\n");
                createPemainObjLain(i);

            }
        }

        //ui aktif
        canvasUIActive();


        // Starts the first turn with GlobalVarMMS.turnPlayerKe as left by the setup code.
        mulaiJalan();

    }

    /// <summary>
    /// Entry point for another device's move: stores the message fields for CekKartuOther and
    /// ConfirmDropKartu, freezes the turn timer with isDropProses and plays the drop animation on
    /// the current turn's avatar.
    /// </summary>
    public void dropDataReceived(float rot, int cardValue, int nilaiAtas, int nilaiBawah, int kepala, int _kartuClickKe) {
        LogS.instance.displayLog("\npemain lain drop\n");
        isDropProses = true;
        kartuClickKe = _kartuClickKe;
        tempRotate = rot;
        tempCardValue = cardValue;
        tempNilaiAtas = nilaiAtas;
        tempNilaiBawah = nilaiBawah;
        tempKepala = kepala;
        playerKe[GlobalVarMMS.turnPlayerKe].GetComponent<AnimAvatar>().AnimDrop();
    }

    /// <summary>
    /// Swaps the loading and init screens for the in-game UI.
    /// </summary>
    public void canvasUIActive() {

        canvasLoading.SetActive(false);
        canvasInit.SetActive(false);
        canvasUI.SetActive(true);
    }
    /// <summary>
    /// Spawns the avatar prefab "Chara/multi/Avatar" plus the seat's avatar number at spawn point i
    /// under posPlayer, then loads its picture.
    /// </summary>
    public void createPemainObjLain(int i) {
        LogS.instance.displayLog("av: " + i);
        GameObject ch = (GameObject)Instantiate(Resources.Load("Chara/multi/Avatar" +
                        GlobalVarMMS.avatarPlayer[i].ToString()),
                        posPlayer.transform.GetChild(i).position,
                        posPlayer.transform.GetChild(i).rotation);


        playerKe[i] = ch;
        StartCoroutine(getProfPict(ch, i));
    }
    /// <summary>
    /// Loads a seat's profile picture into the first child of the avatar's first child; failures
    /// show a popup with code "EPP", which infoClose just hides.
    /// </summary>
    IEnumerator getProfPict(GameObject pemain, int ke) {
        Image pict = pemain.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        using UnityWebRequest www = UnityWebRequest.
        GetTexture("https://graph.facebook.com/" + GlobalVarMMS.FBIDPlayer[ke] + "/picture?type=small&height=200&width=200");
        yield return www.Send();

        if (www.responseCode == 200) {
            if (www.isError) {
                //jika load gagal dan error
                animCanvasInfoIn(www.error, "EPP");
            } else {
                pict.sprite = Sprite.Create(DownloadHandlerTexture.GetContent(www), new Rect(0, 0, 185, 185), new Vector2(0, 0)); ;
            }
        } else {
            animCanvasInfoIn("Device anda tidak terkoneksi internet", "EPP");
        }
    }

    /// <summary>
    /// Builds the local player's view: spawns the avatar at spawn point i, switches to the
    /// character camera, places it 1.1 units outside the seat, parents the avatar to the camera and
    /// labels every hand card with its values from GlobalVarMMS.arrPlayer[i].
    /// </summary>
    public void createPemainObj(int i) {
        isPlayerCreate = true;
        GameObject ch = (GameObject)Instantiate(Resources.Load("Chara/single/Avatar" +
                        PlayerStatS.instance.Avatar.ToString()),
                        posPlayer.transform.GetChild(i).position,
                        posPlayer.transform.GetChild(i).rotation);

        playerKe[i] = ch;
        noPemain = i;
        Debug.Log("noPemain: " + i);
        GlobalVarMMS.avatarPlayer[i] = PlayerStatS.instance.Avatar;

        sceneCam.SetActive(false);
        charaCam.SetActive(true);

        // Rest position starts at the avatar's x and z with the camera's current height; the seat
        // switch below then pushes it outward.
        posCamAwal = new Vector3(playerKe[i].transform.position.x, charaCam.transform.position.y, playerKe[i].transform.position.z);
        rotCamAwal.eulerAngles = new Vector3(21.32f,
                                                posPlayer.transform.GetChild(i).eulerAngles.y,
                                                posPlayer.transform.GetChild(i).eulerAngles.z);


        float d = 1.1f;

        #region cekDiSemua

        // Each seat pushes the camera 1.1 units along a different axis: seat 0 toward -z, seat 1
        // toward -x, seat 2 toward +z, seat 3 toward +x; an avatar at x = 2 on seat 1 gives a
        // camera x of 0.9, and seats above 3 get no offset.
        if (i == 0) {
            charaCam.transform.position = new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z - d);
        } else if (i == 1) {
            charaCam.transform.position = new Vector3(posCamAwal.x - d, posCamAwal.y, posCamAwal.z);
        } else if (i == 2) {
            charaCam.transform.position = new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z + d);
        } else if (i == 3) {
            charaCam.transform.position = new Vector3(posCamAwal.x + d, posCamAwal.y, posCamAwal.z);
        }
        #endregion

        charaCam.transform.eulerAngles = rotCamAwal.eulerAngles;
        // posCamAwal is re-read after the offset, so the rest pose used by the camera-out
        // animations includes it.
        posCamAwal = charaCam.transform.position;
        charaCam.GetComponent<CameraRotate>().initAwalRotX(rotCamAwal.eulerAngles.x, rotCamAwal.eulerAngles.y);


        // The avatar rides under the camera; its local y of -2.41 is the value animTgn lowers the
        // camera's first child from and that BackFromDrop and the camera-out animations restore.
        ch.transform.SetParent(charaCam.transform);
        ch.transform.localPosition = new Vector3(0, -2.41f, 0.99f);
        ch.transform.localRotation = Quaternion.Euler(new Vector3(-12.9f, 0, 0));

        //kartu dan word value
        for (int i1 = 0; i1 < ch.transform.GetChild(0).childCount; i1++) {

            GameObject cD = ch.transform.GetChild(0).GetChild(i1).gameObject;

            cD.AddComponent<CardInHand>();
            cD.GetComponent<CardInHand>().chara = ch;

            ch.transform.GetChild(0).GetChild(i1).GetComponent<NilaiKartu>().
            nilaiKartu(GlobalVarMMS.arrPlayer[i][i1][0], GlobalVarMMS.arrPlayer[i][i1][1]);
        }

    }

    /// <summary>
    /// Handles a participant leaving: marks that seat as a robot, shows a sliding notice and
    /// re-elects the super user; isSudahUpdateSuperUser lets only the first reported departure
    /// through, and later calls just log.
    /// </summary>
    public void cekSuperUser(string idPemainLeft) {
        LogS.instance.displayLog("\nSuperUser: " + GlobalVarMMS.superUserKe);

        #region cekUser
        if (isSudahUpdateSuperUser == false) {
            isSudahUpdateSuperUser = true;
            for (int i = 0; i < GlobalVarMMS.totPemain; i++) {
                if (GlobalVarMMS.IDGpemain[i] == idPemainLeft) {
                    // Marking the seat as a robot lets the super-user device play it from Update
                    // and cekKartuInHandPlayer.
                    GlobalVarMMS.isRobot[i] = true;

                    notifLeftT.gameObject.SetActive(true);
                    notifLeftT.text = GlobalVarMMS.usernamePlayer[i] + " telah keluar room.";

                    notifLeftT.rectTransform.DOAnchorPos(new Vector2(0f, 90f), 1f).OnComplete(
                        () => fungsiAnimNotifTKelar()
                        );

                    fFindSuperUser();

                    LogS.instance.displayLog("\nSuperUser jadi: " + GlobalVarMMS.superUserKe);
                    break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Scans every seat and keeps the last one that is not a robot, so the highest-indexed human
    /// becomes super user; with seat 3 a robot out of 4 the result is seat 2, and if every seat is
    /// a robot superUserKe keeps its old value.
    /// </summary>
    private void fFindSuperUser() {
        for (int i = 0; i < GlobalVarMMS.totPemain; i++) {
            if (GlobalVarMMS.isRobot[i] == false) {
                GlobalVarMMS.superUserKe = i;
            }
        }
    }
    /// <summary>
    /// Second step of the leave notice: fades the text out over half a second before
    /// fungsiAnimNotifTKelar2 resets it.
    /// </summary>
    private void fungsiAnimNotifTKelar() {
        notifLeftT.DOFade(0f, 0.5f).OnComplete(
            () => fungsiAnimNotifTKelar2()
            );

    }
    /// <summary>
    /// Restores full alpha, hides the text and returns it to its start position so the same notice
    /// can slide up again.
    /// </summary>
    private void fungsiAnimNotifTKelar2() {
        notifLeftT.DOFade(1f, 0f);
        notifLeftT.gameObject.SetActive(false);
        notifLeftT.rectTransform.anchoredPosition = new Vector2(0, 0);
    }
    /// <summary>
    /// Sets both end values directly, without moving any marker.
    /// </summary>
    public void initNilaiKartuAwal(int value0, int value1) {
        posDrop0.GetComponent<KartuDiArena>().nilai = value0;
        posDrop1.GetComponent<KartuDiArena>().nilai = value1;
        LogS.instance.displayLog("pd0: " + posDrop0.GetComponent<KartuDiArena>().nilai + ", pd1: "
                                        + posDrop1.GetComponent<KartuDiArena>().nilai);
    }

    /// <summary>
    /// Starts a turn: re-enables the timer at 10 seconds, shows the current player's avatar and
    /// name, decides which cards are playable or whether to pass, and moves the turn icon relative
    /// to the local seat.
    /// </summary>
    public void mulaiJalan() {
        LogS.instance.displayLog("\nmulai jalan");
        isMulai = true;
        isDropProses = false;
        timerTurn = 10;
        avatarObj.GetComponent<avatarIcon>().displayAvatar(GlobalVarMMS.turnPlayerKe, GlobalVarMMS.avatarPlayer[GlobalVarMMS.turnPlayerKe], GlobalVarMMS.usernamePlayer[GlobalVarMMS.turnPlayerKe]);
        fungsiAnimKartuChosen();

        canvasUI.transform.GetChild(1).GetChild(0).GetComponent<IconTurnerS>().posKe(GlobalVarMMS.turnPlayerKe,noPemain);

    }

    /// <summary>
    /// On the local turn, counts and lifts each playable card by 0.03 in y and 0.02 in z; a count
    /// of zero passes the turn for everyone, any other count moves the camera over the table, and
    /// on another seat's turn the camera turns toward that seat unless the table view is open.
    /// </summary>
    private void fungsiAnimKartuChosen() {
        int k0 = posDrop0.GetComponent<KartuDiArena>().nilai;
        int k1 = posDrop1.GetComponent<KartuDiArena>().nilai;
        if (GlobalVarMMS.turnPlayerKe == noPemain) {
            int count = 0;
            for (int i = 0; i < GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe].Count; i++) {
                #region cekByKartu
                int at = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][i][0];
                int bw = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][i][1];

                // Rematch rules: the opening move takes any double without checking the
                // still-in-hand flag, later moves need a card that touches either end and is still
                // in hand.
                if (PlayerStatS.instance.isRematch) {
                    if (GlobalVarMMS.dropKe == 0) {
                        if (at == bw) {
                            count++;
                            Vector3 posKartu = playerKe[noPemain].transform.GetChild(0).GetChild(i).localPosition;
                            if (GlobalVarMMS.turnPlayerKe == noPemain) {
                                playerKe[noPemain].transform.GetChild(0).GetChild(i).DOLocalMove(
                                    new Vector3(posKartu.x, posKartu.y + 0.03f, posKartu.z + 0.02f), 1f);
                            }
                        }
                    } else if (k0 == at || k0 == bw || k1 == at || k1 == bw) {
                        if (GlobalVarMMS.arrKPlayer[GlobalVarMMS.turnPlayerKe, i]) {
                            count++;
                            Vector3 posKartu = playerKe[noPemain].transform.GetChild(0).GetChild(i).localPosition;
                            if (GlobalVarMMS.turnPlayerKe == noPemain) {
                                playerKe[noPemain].transform.GetChild(0).GetChild(i).DOLocalMove(
                                    new Vector3(posKartu.x, posKartu.y + 0.03f, posKartu.z + 0.02f), 1f);
                            }
                        }
                    }
                } else {
                    // Normal rules: a card must touch an end and still be in hand; the opening
                    // move also needs its top to equal end 0 and its bottom to equal end 1, so
                    // with ends 0 and 0 only a 0-0 card counts.
                    if (k0 == at || k0 == bw || k1 == at || k1 == bw) {
                        if (GlobalVarMMS.arrKPlayer[GlobalVarMMS.turnPlayerKe, i]) {
                            if (GlobalVarMMS.dropKe == 0) {
                                if ((k0 == at && k1 == bw)) {
                                    count++;
                                    Vector3 posKartu = playerKe[noPemain].transform.GetChild(0).GetChild(i).localPosition;
                                    if (GlobalVarMMS.turnPlayerKe == noPemain) {
                                        playerKe[noPemain].transform.GetChild(0).GetChild(i).DOLocalMove(
                                            new Vector3(posKartu.x, posKartu.y + 0.03f, posKartu.z + 0.02f), 1f);
                                    }
                                }
                            } else {
                                count++;
                                Vector3 posKartu = playerKe[noPemain].transform.GetChild(0).GetChild(i).localPosition;
                                if (GlobalVarMMS.turnPlayerKe == noPemain) {
                                    playerKe[noPemain].transform.GetChild(0).GetChild(i).DOLocalMove(
                                        new Vector3(posKartu.x, posKartu.y + 0.03f, posKartu.z + 0.02f), 1f);
                                }
                            }

                        }
                    }
                }
                #endregion
            }

            if (count == 0) {
                fungsiPass();
                GplusMultiS.Instance.BroadCastPass();
            } else if (GlobalVarMMS.turnPlayerKe == noPemain) {
                // Raises isLookMeja so a later animCharaCamNextTurn or Back press knows the table
                // view is open.
                isLookMeja = true;
                animCharaCamIn();
            } else if (!isLookMeja) {
                animCharaCamNextTurn();
            }
        } else if (!isLookMeja) {
            animCharaCamNextTurn();
        }
    }

    /// <summary>
    /// Passes the current turn: zeroes the timer and holds it with delayPass, records the pass
    /// through GlobalVarMMS.PlayerCantDropf and shows "&lt;name&gt; pass !!"; the turn only
    /// advances once the banner animation reaches fungsiAnimPassKelar2.
    /// </summary>
    public void fungsiPass() {
        delayPass = true;
        timerTurn = 0;
        LogS.instance.displayLog("\nga ada kartu yg bisa ditaruh");
        GlobalVarMMS.PlayerCantDropf();

        passT.gameObject.SetActive(true);
        passT.text = GlobalVarMMS.usernamePlayer[GlobalVarMMS.turnPlayerKe] + " pass !!";
        passT.rectTransform.DOAnchorPos(new Vector2(0f, 90f), 1f).OnComplete(
            () => fungsiAnimPassKelar()
            );
    }

    /// <summary>
    /// Fades the pass banner over half a second and then calls fungsiAnimPassKelar2.
    /// </summary>
    private void fungsiAnimPassKelar() {
        passT.DOFade(0f, 0.5f).OnComplete(
            () => fungsiAnimPassKelar2()
            );
    }

    /// <summary>
    /// Resets the banner for reuse, releases the timer and auto-drop flags and advances the turn
    /// unless the game ended meanwhile.
    /// </summary>
    private void fungsiAnimPassKelar2() {
        passT.DOFade(1f, 0f);
        passT.gameObject.SetActive(false);
        passT.rectTransform.anchoredPosition = new Vector2(0, 0);
        delayPass = false;

        GlobalVarMMS.isAutoDrop = false;
        if (!GlobalVarMMS.isGameKelar)
            GlobalVarMMS.swapPlayer();
    }

    /// <summary>
    /// Snaps every hand card of the local avatar back to local y -0.011 and z 0.023, undoing the
    /// lift from fungsiAnimKartuChosen; it is called from BackFromDrop only on the local turn, so
    /// the current hand and the local avatar are the same seat.
    /// </summary>
    private void fungsiAnimKartuChosenBack() {
        for (int i = 0; i < GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe].Count; i++) {
            Vector3 posKartu = playerKe[noPemain].transform.GetChild(0).GetChild(i).localPosition;
            playerKe[noPemain].transform.GetChild(0).GetChild(i).localPosition =
                new Vector3(posKartu.x, -0.011f, 0.023f);
        }
    }

    /// <summary>
    /// Per-frame ticker: counts 4 seconds down and then starts one CheckConnection, which clears
    /// mulaiCek when it ends so the countdown resumes.
    /// </summary>
    public void fCekKoneksi() {
        #region CekKoneksi
        if (!mulaiCek) {
            timeCek -= Time.deltaTime;
            if (timeCek < 0) {
                timeCek = 4f;
                mulaiCek = true;
                LogS.instance.displayLog("mulai cek koneksi");
                StartCoroutine(CheckConnection());
            }
        }
        #endregion
    }

    /// <summary>
    /// Sends a ping and polls at the end of every frame; a reply within 7 seconds of level time
    /// ends the check, otherwise the device drops out of the room and shows a "DC" popup that
    /// returns to the menu when closed.
    /// </summary>
    IEnumerator CheckConnection() {

        float startTime = Time.timeSinceLevelLoad;
        Ping ping = new Ping("203.0.113.10");
        while (true) {
            if (ping.isDone) {
                LogS.instance.displayLog("Network available.");
                mulaiCek = false;
                yield break;
            }
            if (Time.timeSinceLevelLoad - startTime > 7.0f) {

                LogS.instance.displayLog("No network.");
                if (!GlobalVarMMS.isGameKelar) {
                    // During play the disconnect goes through the room-connected callback with
                    // false; after the game ends it just leaves the room.
                    GplusMultiS.Instance.OnRoomConnected(false);
                } else {
                    GplusMultiS.Instance.LeftRoom();
                }
                animCanvasInfoIn("Koneksi timeout, kamu keluar permainan", "DC");
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }

    }
    /// <summary>
    /// Handles Escape each frame, runs the turn timer and timeouts while a turn is live, and polls
    /// rematch votes once the local player has voted and no popup is open.
    /// </summary>
    private void Update() {
        
        if (Input.GetKeyDown(KeyCode.Escape)) {
            tombolBack();
        }

        // The timer runs only after mulaiJalan, while no drop is in progress, before the game ends
        // and outside the pass banner.
        if (isMulai && !isDropProses && !GlobalVarMMS.isGameKelar && 
            !delayPass) {
            fungsiCekAllRobot();
            if (timerTurn > 0) {
                timerTurn -= Time.deltaTime;
                // The cast truncates, so the run-out warning fires every frame while 0 < timerTurn
                // < 3; at 2.7 seconds (int) gives 2 and fires, at 3.1 it gives 3 and does not.
                if ((int)timerTurn == 2 || (int)timerTurn == 1 || (int)timerTurn == 0) {
                    avatarObj.GetComponent<avatarIcon>().fTimeRunOut();
                }
            } else {

                LogS.instance.displayLog("\nturnPlayerKe: " + GlobalVarMMS.turnPlayerKe +
                    ", noPemain: " + noPemain);
                // When the local player's own timer runs out, the next playable card is picked and
                // dropped automatically.
                if (GlobalVarMMS.turnPlayerKe == noPemain) {
                    isDropProses = true;
                    GlobalVarMMS.isAutoDrop = true;
                    AutoDrop();

                } else {

                    LogS.instance.displayLog("\nsuperUserKe: " + GlobalVarMMS.superUserKe +
                    ", noPemain: " + noPemain);
                    // Only the super-user device acts for other seats: a robot seat is played at
                    // once, while a human seat gets 5 more seconds, is then turned into a robot,
                    // announced to the room and played.
                    if (GlobalVarMMS.superUserKe == noPemain) {

                        LogS.instance.displayLog("\nturnPlayerKe: " + GlobalVarMMS.turnPlayerKe +
                                        ", robot: " + GlobalVarMMS.isRobot[GlobalVarMMS.turnPlayerKe]);

                        if (GlobalVarMMS.isRobot[GlobalVarMMS.turnPlayerKe]) {
                            isDropProses = true;
                            GlobalVarMMS.isAutoDrop = true;
                            playerKe[GlobalVarMMS.turnPlayerKe].GetComponent<AnimAvatar>().AnimDrop();
                        }

                        #region CekTurTelahR

                        else {
                            limitTimeDropDelay -= Time.deltaTime;
                            if (limitTimeDropDelay < 0) {

                                GlobalVarMMS.isRobot[GlobalVarMMS.turnPlayerKe] = true;
                                limitTimeDropDelay = 5;
                                GplusMultiS.Instance.BroadCastChangeToRobot();
                                playerKe[GlobalVarMMS.turnPlayerKe].GetComponent<AnimAvatar>().AnimDrop();
                            }
                        }
                        #endregion
                    } else {
                        LogS.instance.displayLog("\nturnPlayerKe: " + GlobalVarMMS.turnPlayerKe +
                                                            ", superUserKe: " + GlobalVarMMS.superUserKe);

                        // When the stalled seat is the super user itself, each other device waits
                        // longer the higher its seat: seat 0 acts once limitTimeDropDelay passes
                        // -5 (10 seconds after the timer ends), seat 1 at -10, seat 2 at -15; the
                        // device that acts marks the super user as a robot, re-elects and
                        // broadcasts both changes.
                        if (GlobalVarMMS.turnPlayerKe == GlobalVarMMS.superUserKe) {
                            
                            limitTimeDropDelay -= Time.deltaTime;

                            if (limitTimeDropDelay < (-5 * (noPemain + 1))) {
                                isDropProses = true;
                                GlobalVarMMS.isRobot[GlobalVarMMS.turnPlayerKe] = true;
                                fFindSuperUser();

                                limitTimeDropDelay = 5;
                                GplusMultiS.Instance.BroadCastChangeToRobot();
                                GplusMultiS.Instance.BroadCastChangeSuperUser();
                            }

                        } else {

                            // When neither this device nor the stalled seat is super user, 30
                            // seconds after the timer ends (5 down to -25) the local player
                            // assumes its own link failed, leaves the room and stops the match.
                            limitTimeDropDelay -= Time.deltaTime;

                            if (limitTimeDropDelay < -25) {
                                isDropProses = true;
                                animCanvasInfoIn("Anda keluar dari permainan karena koneksi bermasalah", "DC");

                                limitTimeDropDelay = 5;
                                GplusMultiS.Instance.LeftRoom();
                                isMulai = false;
                            }

                        }
                    }
                }
            }

            // Timer bar goes from full at 10 seconds to empty at 0; it is only refreshed while the
            // timer block above runs.
            barTimer.fillAmount = timerTurn / 10;
        }

        // Waits for rematch votes only while the info popup is closed, so a "DC" popup from
        // updateCekRobotRematch also stops this polling.
        if(isClickRemath && !canvasInfo.activeInHierarchy) {
            updateCekRobotRematch();
        }
    }

    /// <summary>
    /// Once the local seat has been marked as a robot by another device, leaves the room and shows
    /// a "DC" popup; isNotifRobotShow keeps this from repeating every frame.
    /// </summary>
    private void fungsiCekAllRobot() {
        if (!isNotifRobotShow) {

            for (int i = 0; i < 4; i++) {
                if (GlobalVarMMS.isRobot[noPemain] == true) {
                    isNotifRobotShow = true;

                    GplusMultiS.Instance.LeftRoom();

                    animCanvasInfoIn("Anda sudah keluar dari permainan karena koneksi bermasalah", "DC");
                    break;
                }

            }
        }
    }

    /// <summary>
    /// Back during play returns from the table view when it was opened on another seat's turn, and
    /// otherwise toggles the pause screen; after the game ends it only toggles the pause screen.
    /// </summary>
    private void tombolBack() {
        if (!GlobalVarMMS.isGameKelar) {
            if (isLookMeja && noPemain != GlobalVarMMS.turnPlayerKe) {
                tombolBackClicked();
            } else {
                if (canvasPause.activeSelf == false) {
                    canvasPause.SetActive(true);
                    canvasPause.GetComponent<PauseS>().animIn();
                } else {
                    canvasPause.SetActive(false);
                }
            }
        } else {
            if (canvasPause.activeSelf == false) {
                canvasPause.SetActive(true);
                canvasPause.GetComponent<PauseS>().animIn();
            } else {
                canvasPause.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Ignored while a card selection is pending (isKlik), so the table view cannot be closed under
    /// an open preview.
    /// </summary>
    public void tombolBackClicked() {
        if (!isKlik) {
            canvasUI.transform.GetChild(1).gameObject.SetActive(false);
            animCharaCamOut();
            isLookMeja = false;
            isMejaClicked = false;
        }
    }
    /// <summary>
    /// Closes a placed or pending move: restores the camera depending on whether the table view was
    /// opened by LookMeja, clears the selection flags and calls HideKartuAwal, which also advances
    /// the turn through GlobalVarMMS.swapPlayer; nothing happens when isKlik is not set.
    /// </summary>
    public void BackFromDrop() {
        if (isKlik) {
            canvasPlay.SetActive(false);
            if (GlobalVarMMS.turnPlayerKe == noPemain) {
                if (!isMejaClicked) {
                    canvasUI.transform.GetChild(1).gameObject.SetActive(false);
                    animCharaCamOut();
                    isLookMeja = false;
                } else {
                    // A table view opened by LookMeja stays open after the drop, with the avatar
                    // raised back if animTgn had lowered it.
                    canvasUI.transform.GetChild(1).gameObject.SetActive(true);
                    if (isAnimTgnIn) {
                        charaCam.transform.GetChild(0).DOLocalMoveY(-2.41f, 0.5f);
                        isAnimTgnIn = false;
                    }
                    animCharaCamIn();
                }
                fungsiAnimKartuChosenBack();
            } else {
                if (isMejaClicked) {
                    animCharaCamIn();
                }
            }
            GlobalVarMMS.isAutoDrop = false;
            isKlik = false;
            isKlik1 = false;
            HideKartuAwal();

        }
    }
    /// <summary>
    /// Opens the table view on demand; isMejaClicked records that it was user-opened so
    /// BackFromDrop keeps it open.
    /// </summary>
    public void LookMeja() {
        if (!isLookMeja) {
            isMejaClicked = true;
            canvasUI.transform.GetChild(1).gameObject.SetActive(true);
            animCharaCamIn();
            isLookMeja = true;
        }
        
    }

    /// <summary>
    /// Two-step confirm: the first call with a pending selection only arms isKlik1, the second
    /// clones kartuDrop 0.045 below the preview, labels it, updates the ends, broadcasts the move
    /// when this device made it, and calls HabisGa.
    /// </summary>
    public void ConfirmDropKartu() {
        LogS.instance.displayLog("\nklik confirm " + isKlik + ", " + isKlik1);
        if (isKlik) {
            if (!isKlik1) {
                isKlik1 = true;
            } else {
                SoundInGame.playSound("DROP");
                Vector3 posSpawn = new Vector3(kartuAwal.transform.GetChild(0).position.x,
                    kartuAwal.transform.GetChild(0).position.y - 0.045f,
                    kartuAwal.transform.GetChild(0).position.z);

                GameObject ch = Instantiate(kartuDrop, posSpawn, kartuAwal.transform.GetChild(0).rotation);

                // This device authored the move when it is the local turn or a robot seat this
                // device plays; only then are the values read from the hand, and only then is
                // tempRotate taken from the new card.
                if (noPemain == GlobalVarMMS.turnPlayerKe || cekPemainRobotDanSiapaSuperUser(GlobalVarMMS.turnPlayerKe)) {
                    ch.GetComponent<NilaiKartu>().nilaiKartu(GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][0],
                                                        GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][1]);
                    tempRotate = ch.transform.eulerAngles.y;
                    Debug.Log("tempRotate: " + tempRotate);
                } else {
                    ch.GetComponent<NilaiKartu>().nilaiKartu(tempNilaiAtas, tempNilaiBawah);
                }
                efekDrop.transform.position = ch.transform.position;
                efekDrop.time = 0;
                efekDrop.Play();
                LimitDropCardS.instance.addToArray(ch);


                #region cekArena
                //drop awal
                if (GlobalVarMMS.dropKe == 0) {
                    // The opening move clears the rematch flag, so every later turn of this match
                    // uses the normal rules.
                    PlayerStatS.instance.isRematch = false;
                    // The new ends sit on the preview card's anchor children 2 and 3, their
                    // look-at points on 4 and 5, and end 0 takes the card's top value while end 1
                    // takes its bottom value.
                    posDrop0.transform.position = kartuAwal.transform.GetChild(0).GetChild(2).position;
                    posDrop1.transform.position = kartuAwal.transform.GetChild(0).GetChild(3).position;
                    lookAtA0.transform.position = kartuAwal.transform.GetChild(0).GetChild(4).position;
                    lookAtA1.transform.position = kartuAwal.transform.GetChild(0).GetChild(5).position;

                    posDrop0.GetComponent<KartuDiArena>().nilai = kartuAwal.transform.GetChild(0).GetComponent<NilaiKartu>().nilaiKartuAtas;
                    posDrop1.GetComponent<KartuDiArena>().nilai = kartuAwal.transform.GetChild(0).GetComponent<NilaiKartu>().nilaiKartuBawah;

                    kartuAwal.GetComponent<KartuDropS>().getRotatekartuArena(ch, 0);
                    lightDrop0.GetComponent<LightDropS>().kartuPrev0 = kartuAwal.transform.eulerAngles.y;
                    lightDrop1.GetComponent<LightDropS>().kartuPrev1 = kartuAwal.transform.eulerAngles.y;
                } else {
                    // The joined end is found by exact position equality between the preview and
                    // an end marker; tempKepala is set only when one of them matches.
                    if (posDrop0.transform.position == kartuAwal.transform.position) {
                        tempKepala = 0;
                        CekNilaiKartuUntukNextPos(0);
                        kartuAwal.GetComponent<KartuDropS>().getRotatekartuArena(ch, 0);
                        lightDrop0.transform.position = kartuAwal.transform.GetChild(0).position;
                        lightDrop0.GetComponent<LightDropS>().kartuPrev0 = kartuAwal.transform.eulerAngles.y;
                    } else if (posDrop1.transform.position == kartuAwal.transform.position) {
                        tempKepala = 1;
                        CekNilaiKartuUntukNextPos(1);
                        kartuAwal.GetComponent<KartuDropS>().getRotatekartuArena(ch, 1);
                        lightDrop1.transform.position = kartuAwal.transform.GetChild(0).position;
                        lightDrop1.GetComponent<LightDropS>().kartuPrev1 = kartuAwal.transform.eulerAngles.y;
                    }
                }
                #endregion
                // dropKe counts placed cards, so it is 0 only for the opening move;
                // GlobalVarMMS.playerCantDrop is reset to 0 after every drop.
                GlobalVarMMS.isTouchKartu = false;
                GlobalVarMMS.dropKe += 1;
                GlobalVarMMS.playerCantDrop = 0;
                hideKartuInHand();
                avatarObj.GetComponent<avatarIcon>().setTimeRunOut();
                limitTimeDropDelay = 5;
                if (noPemain == GlobalVarMMS.turnPlayerKe || cekPemainRobotDanSiapaSuperUser(GlobalVarMMS.turnPlayerKe)) {
                    // Drop message example: "D90,12,3,5,1,4" is rotation 90, card index 12, values
                    // 3 and 5, end 1 and hand slot 4; unlike the deal message, the card index is
                    // sent without adding one.
                    GplusMultiS.Instance.BroadCastDropCard("D" + tempRotate + "," +
                                                            GlobalVarMMS.noListCardPlayer[GlobalVarMMS.turnPlayerKe, kartuClickKe] + "," +
                                                            nilaiKartuDitanganAtas + "," + nilaiKartuDitanganBawah + "," +
                                                            tempKepala + "," + kartuClickKe);
                } else {
                    // For a received move, the double flags worked out by the preview's KartuDropS
                    // are copied onto both end lights.
                    lightDrop0.GetComponent<LightDropS>().isBalak0 = kartuAwal.GetComponent<KartuDropS>().isBalak0;
                    lightDrop0.GetComponent<LightDropS>().isBalak1 = kartuAwal.GetComponent<KartuDropS>().isBalak1;
                    lightDrop1.GetComponent<LightDropS>().isBalak0 = kartuAwal.GetComponent<KartuDropS>().isBalak0;
                    lightDrop1.GetComponent<LightDropS>().isBalak1 = kartuAwal.GetComponent<KartuDropS>().isBalak1;
                }
                HabisGa();
            }
        }
    }
    /// <summary>
    /// After a card joins end posKe, that end takes the card's other value and its marker moves to
    /// the card's far anchor; for end 0 at value 3, a card with top 3 and bottom 5 moves the marker
    /// to child 3 and sets the end to 5, while a double 3-3 leaves the marker and value unchanged.
    /// </summary>
    public void CekNilaiKartuUntukNextPos(int posKe) {
        nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena>().nilai;
        nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena>().nilai;
        int nka = kartuAwal.transform.GetChild(0).GetComponent<NilaiKartu>().nilaiKartuAtas;
        int nkb = kartuAwal.transform.GetChild(0).GetComponent<NilaiKartu>().nilaiKartuBawah;
        int nki = 0;

        if (posKe == 0) {
            #region cekArena0

            if ((nilaiKartuArenaAtas == nka && nka == nkb)) {
                nki = nkb;
            } else if (nilaiKartuArenaAtas == nka) {
                posDrop0.transform.position = kartuAwal.transform.GetChild(0).GetChild(3).position;
                nki = nkb;
                lookAtA0.transform.position = kartuAwal.transform.GetChild(0).GetChild(5).position;
            } else if (nilaiKartuArenaAtas == nkb) {
                posDrop0.transform.position = kartuAwal.transform.GetChild(0).GetChild(2).position;
                nki = nka;
                lookAtA0.transform.position = kartuAwal.transform.GetChild(0).GetChild(4).position;
            }
            posDrop0.GetComponent<KartuDiArena>().nilai = nki;
            #endregion
        } else {

            #region cekArena1
            if ((nilaiKartuArenaBawah == nka && nka == nkb)) {
                nki = nkb;
            } else if (nilaiKartuArenaBawah == nka) {
                posDrop1.transform.position = kartuAwal.transform.GetChild(0).GetChild(3).position;
                nki = nkb;
                lookAtA1.transform.position = kartuAwal.transform.GetChild(0).GetChild(5).position;
            } else if (nilaiKartuArenaBawah == nkb) {
                posDrop1.transform.position = kartuAwal.transform.GetChild(0).GetChild(2).position;
                nki = nka;
                lookAtA1.transform.position = kartuAwal.transform.GetChild(0).GetChild(4).position;
            }
            posDrop1.GetComponent<KartuDiArena>().nilai = nki;
            #endregion
        }
    }
    /// <summary>
    /// Checks the selected hand card for the current seat, stores its values for the drop message
    /// and, when allowed, sets isKlik and shows the preview; for later moves the end checks run in
    /// order, so a card fitting both ends is sent to end 0.
    /// </summary>
    public void CekKartu() {
        nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena>().nilai;
        nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena>().nilai;
        nilaiKartuDitanganAtas = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][0];
        nilaiKartuDitanganBawah = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][1];
        LogS.instance.displayLog("\n" + GlobalVarMMS.usernamePlayer[GlobalVarMMS.turnPlayerKe] + " : " +
                                    nilaiKartuArenaAtas +
                                    ", " + nilaiKartuArenaBawah + " = "
                                    + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah + "\n");
        // Opening move: a normal round requires the 0-0 tile (a smaller table requires the lowest dealt
        // tile that cekKartuInHandPlayer picked), and a rematch accepts any double.
        if (GlobalVarMMS.dropKe == 0) {
            if (PlayerStatS.instance.isRematch) {
                if (nilaiKartuDitanganAtas == nilaiKartuDitanganBawah) {
                    isKlik = true;
                    animTgn();
                    ShowKartuDiAwal();
                }
            } else {
                // When totPemain is not 4 this opening check accepts any selected card without
                // looking at its values.
                if (GlobalVarMMS.totPemain != 4 || nilaiKartuDitanganAtas == 0 && nilaiKartuDitanganBawah == 0) {
                    isKlik = true;
                    animTgn();
                    ShowKartuDiAwal();
                }
            }
        } else {

            // KartuDropS.cekNilai is passed the end index the card will join; every later move
            // that matches an end shows the preview without lowering the avatar.
            if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas) {
                LogS.instance.displayLog("\naatas=tatas");
                isKlik = true;
                ShowKartuDiAwal();
                kartuAwal.GetComponent<KartuDropS>().cekNilai(0);
            } else if (nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
                LogS.instance.displayLog("\naatas=tbawah");
                isKlik = true;
                ShowKartuDiAwal();
                kartuAwal.GetComponent<KartuDropS>().cekNilai(0);
            } else if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas) {
                LogS.instance.displayLog("\nabawah=tatas");
                isKlik = true;
                ShowKartuDiAwal();
                kartuAwal.GetComponent<KartuDropS>().cekNilai(1);
            } else if (nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
                LogS.instance.displayLog("\nabawah=tbawah");
                isKlik = true;
                ShowKartuDiAwal();
                kartuAwal.GetComponent<KartuDropS>().cekNilai(1);
            }
        }
    }

    /// <summary>
    /// Replays a received move on this device: takes the values from the message, always sets
    /// isKlik and shows the preview, then either applies the sent rotation for an opening move or
    /// positions the preview at the sent end.
    /// </summary>
    public void CekKartuOther() {
        nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena>().nilai;
        nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena>().nilai;
        nilaiKartuDitanganAtas = tempNilaiAtas;
        nilaiKartuDitanganBawah = tempNilaiBawah;
        LogS.instance.displayLog("\n" + GlobalVarMMS.usernamePlayer[GlobalVarMMS.turnPlayerKe] + " : " +
                                    nilaiKartuArenaAtas +
                                    ", " + nilaiKartuArenaBawah + " = "
                                    + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah + "\n");
        if (GlobalVarMMS.dropKe == 0) {
            isKlik = true;
            ShowKartuDiAwal();
            kartuAwal.transform.eulerAngles = new Vector3(kartuAwal.transform.eulerAngles.x,
                tempRotate, kartuAwal.transform.eulerAngles.z);
        } else {
            isKlik = true;
            ShowKartuDiAwal();
            kartuAwal.GetComponent<KartuDropS>().cekNilai(tempKepala);
        }
    }

    /// <summary>
    /// Offers placements for the selected card: an opening move that fits goes straight to the
    /// preview, while a later move lights up each end the card matches, both ends if it fits both,
    /// and leaves the choice to ClickHead; the later-move branch does not set isKlik.
    /// </summary>
    public void CekKartuInHandToShowLightDrop() {
        nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena>().nilai;
        nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena>().nilai;
        nilaiKartuDitanganAtas = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][0];
        nilaiKartuDitanganBawah = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][1];
        LogS.instance.displayLog(nilaiKartuArenaAtas +
                                    ", " + nilaiKartuArenaBawah + " = "
                                    + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah);
        // With 4 players the normal opening needs the 0-0 card, and a rematch opening takes any
        // double and sets both ends to its value; with ends 2 and 6, a card 6-2 later lights both
        // ends.
        if (GlobalVarMMS.totPemain == 4) {
            if (GlobalVarMMS.dropKe == 0) {
                if (PlayerStatS.instance.isRematch) {
                    if (nilaiKartuDitanganAtas == nilaiKartuDitanganBawah) {
                        nilaiKartuArenaAtas = nilaiKartuDitanganAtas;
                        nilaiKartuArenaBawah = nilaiKartuDitanganBawah;
                        posDrop0.GetComponent<KartuDiArena>().nilai = nilaiKartuDitanganAtas;
                        posDrop1.GetComponent<KartuDiArena>().nilai = nilaiKartuDitanganBawah;
                        isKlik = true;
                        animTgn();
                        ShowKartuDiAwal();
                    }
                } else {
                    if (nilaiKartuDitanganAtas == 0 && nilaiKartuDitanganBawah == 0) {
                        isKlik = true;
                        animTgn();
                        ShowKartuDiAwal();
                    }
                }
            } else {
                if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas || nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
                    Debug.Log("aatas=tatas");
                    animTgn();
                    lightDrop0.SetActive(true);
                    lightDrop0.GetComponent<LightDropS>().cekNilai(0, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
                }
                if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas || nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
                    Debug.Log("abawah=tatas");
                    animTgn();
                    lightDrop1.SetActive(true);
                    lightDrop1.GetComponent<LightDropS>().cekNilai(1, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
                }
            }
        } else {
            if (GlobalVarMMS.dropKe == 0) {
                // In games that do not have 4 players, the tile equal to the two starting values opens.
                if ((nilaiKartuArenaAtas == nilaiKartuDitanganAtas) && (nilaiKartuArenaBawah == nilaiKartuDitanganBawah)) {
                    isKlik = true;
                    animTgn();
                    ShowKartuDiAwal();
                }
            } else {
                if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas || nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
                    Debug.Log("aatas=tatas");
                    animTgn();
                    lightDrop0.SetActive(true);
                    lightDrop0.GetComponent<LightDropS>().cekNilai(0, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
                }
                if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas || nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
                    Debug.Log("abawah=tatas");
                    animTgn();
                    lightDrop1.SetActive(true);
                    lightDrop1.GetComponent<LightDropS>().cekNilai(1, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
                }
            }
        }

    }

    /// <summary>
    /// Only on the local turn: moves the camera over the table and lowers the camera's first child
    /// by 0.5 over half a second, with isAnimTgnIn recording it so the restore to -2.41 runs once.
    /// </summary>
    public void animTgn() {
        if (GlobalVarMMS.turnPlayerKe == noPemain) {
            animCharaCamIn();
            isAnimTgnIn = true;
            charaCam.transform.GetChild(0).DOLocalMoveY(charaCam.transform.GetChild(0).transform.localPosition.y - 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Applies the end the player picked: the preview copies that end light's pose and inner
    /// offset, records the end in posisiKartu, takes the double flags from both lights, then the
    /// camera centres above it and both lights are hidden.
    /// </summary>
    public void ClickHead(int palaKe) {
        ShowKartuDiAwal();
        if (palaKe == 0) {
            kartuAwal.transform.position = lightDrop0.transform.position;
            kartuAwal.transform.eulerAngles = lightDrop0.transform.eulerAngles;
            kartuAwal.transform.GetChild(0).localPosition = lightDrop0.transform.GetChild(0).localPosition;
            kartuAwal.GetComponent<KartuDropS>().posisiKartu = 0;
            kartuAwal.GetComponent<KartuDropS>().isBalak0 = lightDrop0.GetComponent<LightDropS>().isBalak0;
            kartuAwal.GetComponent<KartuDropS>().isBalak1 = lightDrop1.GetComponent<LightDropS>().isBalak1;
        } else {
            kartuAwal.transform.position = lightDrop1.transform.position;
            kartuAwal.transform.eulerAngles = lightDrop1.transform.eulerAngles;
            kartuAwal.transform.GetChild(0).localPosition = lightDrop1.transform.GetChild(0).localPosition;
            kartuAwal.GetComponent<KartuDropS>().posisiKartu = 1;
            kartuAwal.GetComponent<KartuDropS>().isBalak0 = lightDrop0.GetComponent<LightDropS>().isBalak0;
            kartuAwal.GetComponent<KartuDropS>().isBalak1 = lightDrop1.GetComponent<LightDropS>().isBalak1;
        }

        kartuAwal.GetComponent<KartuDropS>().initRotAwal();
        animCharaCamToHead();
        lightDrop0.SetActive(false);
        lightDrop1.SetActive(false);
    }
    /// <summary>
    /// Kills running camera tweens first so the move toward the card is not overridden by an
    /// earlier table-view tween.
    /// </summary>
    private void animCharaCamToHead() {
        charaCam.transform.DOKill();
        charaCam.transform
            .DOMove(new Vector3(kartuAwal.transform.GetChild(0).position.x,
                1.4f, kartuAwal.transform.GetChild(0).position.z),
                0.5f);
    }
    /// <summary>
    /// Shows the preview with the hand values on the local turn and with nilaiKartuDitanganAtas and
    /// nilaiKartuDitanganBawah otherwise, which CekKartu or CekKartuOther must have set beforehand,
    /// then opens the confirm canvas.
    /// </summary>
    public void ShowKartuDiAwal() {
        LogS.instance.displayLog("\nshowKartuAwal, turn: " + GlobalVarMMS.turnPlayerKe + "= np: " + noPemain);
        kartuAwal.SetActive(true);
        if (GlobalVarMMS.turnPlayerKe == noPemain) {
            kartuAwal.transform.GetChild(0).GetComponent<NilaiKartu>().
                nilaiKartu(GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][0],
                            GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][kartuClickKe][1]);
        } else {
            kartuAwal.transform.GetChild(0).GetComponent<NilaiKartu>().
                nilaiKartu(nilaiKartuDitanganAtas,
                            nilaiKartuDitanganBawah);
        }

        canvasPlay.SetActive(true);
    }

    /// <summary>
    /// Frames both ends from straight above their midpoint, with the height chosen so the gap
    /// between the ends fits the screen.
    /// </summary>
    public void animCharaCamIn() {

        Vector3 midPos = ((posDrop1.transform.position - posDrop0.transform.position) / 2 + posDrop0.transform.position);
        Vector3 selisih = posDrop1.transform.position - posDrop0.transform.position;
        float mag = selisih.magnitude;
        // Distance is (gap / 2) / (height / width) / tan(fov / 2); with ends 2 apart, a 16:9
        // landscape screen (0.5625) and a 60 degree field of view it is 1 / 0.5625 / 0.577 ≈ 3.08,
        // so the camera goes to about y = 4.98.
        float dis = (mag / 2) / ((float)Screen.height / Screen.width) / Mathf.Tan(0.5f * Mathf.Deg2Rad * Camera.main.fieldOfView);


        charaCam.transform.DOMove(new Vector3(midPos.x, dis + 1.9f, midPos.z), 1.35f);
        charaCam.transform.DORotate(new Vector3(90, 0, 0), 1.35f);
        buttonRot.SetActive(false);
    }

    /// <summary>
    /// Returns to the rest pose with user rotation disabled during the 1.35 second tween; setYCam
    /// re-enables it when the field-of-view tween back to 58 finishes.
    /// </summary>
    public void animCharaCamOut() {
        charaCam.GetComponent<CameraRotate>().enabled = false;
        isAnimCam = true;
        charaCam.transform.DOMove(new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z), 1.35f);
        charaCam.transform.DORotate(new Vector3(rotCamAwal.eulerAngles.x, rotCamAwal.eulerAngles.y, rotCamAwal.eulerAngles.z), 1.35f);
        charaCam.GetComponent<Camera>().DOFieldOfView(58, 1.35f).OnComplete(() => {
            setYCam(rotCamAwal.eulerAngles.y);
        });
        buttonRot.SetActive(true);
        if (isAnimTgnIn) {
            charaCam.transform.GetChild(0).DOLocalMoveY(-2.41f, 0.5f);
            isAnimTgnIn = false;
        }
    }

    /// <summary>
    /// Returns the camera to rest while turning toward the seat whose turn it is: the previous seat
    /// gets CameraRotate.terbesar and the next gets terkecil, with 3- and 2-player exceptions, and
    /// any other seat gets the rest yaw.
    /// </summary>
    public void animCharaCamNextTurn() {
        float rotY = 0;
        int sebelumny = noPemain - 1;
        int berikutny = noPemain + 1;

        // Neighbours wrap around: with 4 players seat 0's previous seat is 3 and seat 3's next
        // seat is 0.
        if (sebelumny < 0) {
            sebelumny = GlobalVarMMS.totPemain - 1;
        }
        if (berikutny > GlobalVarMMS.totPemain - 1) {
            berikutny = 0;
        }

        // With 2 players both neighbours are the other seat and this first branch always wins, so
        // seat 0 turns to terkecil and seat 1 to terbesar.
        if (GlobalVarMMS.turnPlayerKe == sebelumny) {
            if (GlobalVarMMS.totPemain == 4) {
                rotY = charaCam.GetComponent<CameraRotate>().terbesar;
            } else if (GlobalVarMMS.totPemain == 3) {
                if (noPemain == 0) {
                    rotY = rotCamAwal.eulerAngles.y;
                } else if (noPemain == 1) {
                    rotY = charaCam.GetComponent<CameraRotate>().terbesar;
                } else if (noPemain == 2) {
                    rotY = charaCam.GetComponent<CameraRotate>().terbesar;
                }
            } else if (GlobalVarMMS.totPemain == 2) {
                if (noPemain == 0) {
                    rotY = charaCam.GetComponent<CameraRotate>().terkecil;
                } else if (noPemain == 1) {
                    rotY = charaCam.GetComponent<CameraRotate>().terbesar;
                }
            }

        } else if (GlobalVarMMS.turnPlayerKe == berikutny) {
            if (GlobalVarMMS.totPemain == 4) {
                rotY = charaCam.GetComponent<CameraRotate>().terkecil;
            } else if (GlobalVarMMS.totPemain == 3) {
                if (noPemain == 0) {
                    rotY = charaCam.GetComponent<CameraRotate>().terkecil;
                } else if (noPemain == 1) {
                    rotY = charaCam.GetComponent<CameraRotate>().terkecil;
                } else if (noPemain == 2) {
                    rotY = rotCamAwal.eulerAngles.y;
                }
            } else if (GlobalVarMMS.totPemain == 2) {
                if (noPemain == 0) {
                    rotY = charaCam.GetComponent<CameraRotate>().terkecil;
                } else if (noPemain == 1) {
                    rotY = charaCam.GetComponent<CameraRotate>().terbesar;
                }
            }
        } else {
            rotY = rotCamAwal.eulerAngles.y;
        }

        charaCam.GetComponent<CameraRotate>().enabled = false;
        isAnimCam = true;
        charaCam.transform.DOMove(new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z), 1.35f);
        charaCam.transform.DORotate(new Vector3(rotCamAwal.eulerAngles.x, rotY, rotCamAwal.eulerAngles.z), 1.35f);
        charaCam.GetComponent<Camera>().DOFieldOfView(58, 1.35f).OnComplete(() => {
            setYCam(rotY);
        });
        buttonRot.SetActive(true);
        if (isAnimTgnIn) {
            charaCam.transform.GetChild(0).DOLocalMoveY(-2.41f, 0.5f);
            isAnimTgnIn = false;
        }
    }

    /// <summary>
    /// Re-enables user rotation only after the tween ends and centres it on the given yaw.
    /// </summary>
    private void setYCam(float rotY) {
        charaCam.GetComponent<CameraRotate>().enabled = true;
        isAnimCam = false;
        charaCam.GetComponent<CameraRotate>().centerRotateY(rotY);
    }

    /// <summary>
    /// Clears the preview and both end lights, then advances the turn.
    /// </summary>
    public void HideKartuAwal() {
        lightDrop0.SetActive(false);
        lightDrop1.SetActive(false);
        kartuAwal.SetActive(false);
        GlobalVarMMS.swapPlayer();
    }

    /// <summary>
    /// Auto-play scan: tries hand cards in order and plays the first one the rules allow through
    /// CekKartu and AutoDrop, returning at once; a rematch opening also sets both ends to the
    /// chosen double first.
    /// </summary>
    private void cekKartuInHandPlayer() {
        int k0 = posDrop0.GetComponent<KartuDiArena>().nilai;
        int k1 = posDrop1.GetComponent<KartuDiArena>().nilai;
        LogS.instance.displayLog("\njumlahkartu pemain" + GlobalVarMMS.turnPlayerKe.ToString() + " : " + GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe].Count.ToString());

        int i = 0;
        for (i = 0; i < GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe].Count; i++) {
            #region cekbyKartu
            int at = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][i][0];
            int bw = GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe][i][1];

            // With 4 players the normal opening needs the 0-0 card; with fewer players the opening
            // card must match end 0 with its top and end 1 with its bottom.
            if (GlobalVarMMS.totPemain == 4) {
                if (GlobalVarMMS.dropKe == 0) {
                    if (PlayerStatS.instance.isRematch) {
                        if (at == bw) {
                            k0 = at;
                            k1 = bw;
                            posDrop0.GetComponent<KartuDiArena>().nilai = at;
                            posDrop1.GetComponent<KartuDiArena>().nilai = bw;
                            kartuClickKe = i;
                            CekKartu();
                            AutoDrop();
                            return;
                        }
                    } else {
                        if (at == 0 && bw == 0) {
                            kartuClickKe = i;
                            CekKartu();
                            AutoDrop();
                            return;
                        }
                    }
                } else {
                    LogS.instance.displayLog("\nNKA: " + k0 + " = KTA: " + at + "NKB: " + k1 + " : KTB: " + bw);

                    if (k0 == at || k0 == bw || k1 == at || k1 == bw) {
                        if (GlobalVarMMS.arrKPlayer[GlobalVarMMS.turnPlayerKe, i]) {

                            LogS.instance.displayLog("\nclickKartuKe: " + i);

                            kartuClickKe = i;
                            CekKartu();
                            AutoDrop();
                            return;
                        }
                    }
                }
            } else {
                if (GlobalVarMMS.dropKe == 0) {
                    if ((at == k0 && bw == k1)) {
                        kartuClickKe = i;
                        CekKartu();
                        AutoDrop();
                        return;
                    }
                } else {
                    LogS.instance.displayLog("\nNKA: " + k0 + " = KTA: " + at + "NKB: " + k1 + " : KTB: " + bw);

                    if (k0 == at || k0 == bw || k1 == at || k1 == bw) {
                        if (GlobalVarMMS.arrKPlayer[GlobalVarMMS.turnPlayerKe, i]) {

                            LogS.instance.displayLog("\nclickKartuKe: " + i);

                            kartuClickKe = i;
                            CekKartu();
                            AutoDrop();
                            return;
                        }
                    }
                }
            }
            #endregion
        }

        // Only a robot seat played by this device passes here when no card fits; the pass is also
        // broadcast to the room.
        if (cekPemainRobotDanSiapaSuperUser(GlobalVarMMS.turnPlayerKe) && i == GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe].Count) {
            Debug.Log("ga ada kartu yg bisa ditaruh");
            fungsiPass();
            GplusMultiS.Instance.BroadCastPass();
        }
    }

    /// <summary>
    /// True only when seat ke is a robot and this device is the super user, meaning this device
    /// plays that seat.
    /// </summary>
    public bool cekPemainRobotDanSiapaSuperUser(int ke) {
        if (GlobalVarMMS.isRobot[ke] && GlobalVarMMS.superUserKe == noPemain) {
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Hides the played card object only for the local seat; GlobalVarMMS.hideKartuInHandPlayer
    /// records the slot for any seat.
    /// </summary>
    private void hideKartuInHand() {
        if (noPemain == GlobalVarMMS.turnPlayerKe) {
            playerKe[noPemain].transform.GetChild(0).GetChild(kartuClickKe).gameObject.SetActive(false);
        }
        GlobalVarMMS.hideKartuInHandPlayer(GlobalVarMMS.turnPlayerKe, kartuClickKe);
    }

    /// <summary>
    /// Counts cards still flagged in hand for the current seat; zero ends the game with that seat
    /// as winner, otherwise BackFromDrop closes the move and advances the turn.
    /// </summary>
    private void HabisGa() {
        int count = 0;
        for (int i = 0; i < GlobalVarMMS.arrPlayer[GlobalVarMMS.turnPlayerKe].Count; i++) {
            if (GlobalVarMMS.arrKPlayer[GlobalVarMMS.turnPlayerKe, i]) {
                count += 1;
            }
        }
        LogS.instance.displayLog("\ncek sisa kartu di tangan: " + count);
        if (count == 0) {
            LogS.instance.displayLog("\nMENANG!");
            GlobalVarMMS.isGameKelar = true;

            animCamKelar();
        } else {
            BackFromDrop();
        }
    }
    /// <summary>
    /// Hides the game UI and, when PlayerStatS.totAktifPLayerMax is above 1, the local avatar, then
    /// flies the camera to a fixed overview over 2 seconds and widens the view to 75 before the
    /// results are built.
    /// </summary>
    public void animCamKelar() {
        canvasUI.SetActive(false);
        canvasPlay.SetActive(false);
        isAnimCam = true;
        if (PlayerStatS.instance.totAktifPLayerMax > 1) {
            playerKe[noPemain].SetActive(false);
        }
        charaCam.transform.DOKill();
        charaCam.transform.DOMove(new Vector3(0.715f, 2.3f, 0.539f), 2f);
        charaCam.transform.DORotate(new Vector3(5.167f, 147.461f, -0.0910000056f), 2f);
        charaCam.GetComponent<Camera>().DOFieldOfView(75, 2).OnComplete(() => MunculResult());
    }

    /// <summary>
    /// Runs after the end-of-game camera tween so the results open on the overview shot.
    /// </summary>
    private void MunculResult() {
        GlobalVarMMS.resultGame();
    }

    /// <summary>
    /// With no pending selection it chooses a card for the local seat or for a robot seat this
    /// device plays, or replays the received move through CekKartuOther and calls itself again;
    /// with a pending selection it calls ConfirmDropKartu twice to arm and then place.
    /// </summary>
    public void AutoDrop() {
        if (!isKlik) {
            if (noPemain == GlobalVarMMS.turnPlayerKe) {
                cekKartuInHandPlayer();
            } else {
                LogS.instance.displayLog("Pelayer" + GlobalVarMMS.turnPlayerKe + " isrobot =" + GlobalVarMMS.isRobot[GlobalVarMMS.turnPlayerKe]
                    + ", SU: " + GlobalVarMMS.superUserKe + " NP: " + noPemain);
                if (cekPemainRobotDanSiapaSuperUser(GlobalVarMMS.turnPlayerKe)) {
                    cekKartuInHandPlayer();
                } else {
                    CekKartuOther();
                    // CekKartuOther sets isKlik unconditionally, so this recursive call takes the
                    // confirm branch and goes no deeper.
                    AutoDrop();
                }
            }
        } else {
            ConfirmDropKartu();
            ConfirmDropKartu();
        }
    }



    /// <summary>
    /// Clears the result texts before showHasil adds the rows.
    /// </summary>
    public void initHasil() {
        canvasResult.SetActive(true);
        j1NamaT.text = string.Empty;
        j1SkorT.text = string.Empty;
        hasilT.text = string.Empty;
    }

    /// <summary>
    /// Adds one result row: ke 0 fills the winner fields, later rows append to hasilT, robots are
    /// tagged "(R)", and a local row ranked first among humans shows the share button and the "WN"
    /// prize popup.
    /// </summary>
    public void showHasil(int ke,string nama, int skor) {
        string robo = string.Empty;
        if (GlobalVarMMS.isRobotSort[ke]) {
            robo = "(R)";
            gradeRobot -= 1;
        } else {
            robo = string.Empty;
            gradePemain += 1;
        }

        if (ke == 0) {
            j1NamaT.text = nama + " " + robo;
            j1SkorT.text = skor.ToString();
        } else {
            hasilT.text += nama + " = " + skor + " " + robo + "\n";
        }

        LogS.instance.displayLog("\nnama: " + nama + ", UnamePemain: " + GlobalVarMMS.usernamePlayer[noPemain]);
        // gradePemain counts human rows processed so far, so a robot ranked above the local player
        // does not lower its place: rows robot, you, other give you place 1.
        if (nama == GlobalVarMMS.usernamePlayer[noPemain] && !GlobalVarMMS.isRobotSort[ke]) {
            LogS.instance.displayLog("\nJuara: " + ke);
            
            juaraPemain = gradePemain;
            if (juaraPemain == 1) {
                tShare.SetActive(true);
                animCanvasInfoIn("Selamat!!!\nKamu telah menjadi juara 1 di kompetisi ini..", "WN");
            }
        }
    }

    private void OnApplicationFocus(bool hasFocus) {
        if (!hasFocus) {
        }
    }

    /// <summary>
    /// Leaving the app during a started match shows a "DC" popup, and closing it returns to the
    /// menu scene.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        
        if (pauseStatus) {
            if (isMulai) {
                animCanvasInfoIn("Kamu dianggap keluar dari permainan karena membuka aplikasi lain", "DC");
            }
        }
    }

    /// <summary>
    /// Clears the PlayerStatS countdown flags before loading the menu scene.
    /// </summary>
    public void backToMenuS() {
        PlayerStatS.instance.isCountDownOut = false;
        PlayerStatS.instance.isCountDownOut2 = false;
        SceneManager.LoadScene("MenuS");
    }

    public void LeftRoom() {
        GplusMultiS.Instance.LeftRoom();
    }
    public void ClosePauseScene() {
        canvasPause.SetActive(false);
    }
    public void showStatusPemain() {
        canvasStatusPemain.SetActive(true);
        canvasStatusPemain.GetComponent<statusInGame>().animIn();
    }
    public void hideStatusPemain() {
        canvasStatusPemain.SetActive(false);
    }

    /// <summary>
    /// Records the local rematch vote, swaps the rematch buttons, tells the room and starts the
    /// per-frame vote polling in Update.
    /// </summary>
    public void CekRematch() {
        UIrematch.transform.GetChild(0).gameObject.SetActive(true);
        UIrematch.transform.GetChild(1).gameObject.SetActive(false);
        GlobalVarMMS.isClickRematch[noPemain] = true;

        GplusMultiS.Instance.BroadCastClickRematch();
        isClickRemath = true;
    }

    /// <summary>
    /// Any robot seat cancels the rematch: the device leaves and shows a "DC" popup; otherwise the
    /// votes are counted.
    /// </summary>
    public void updateCekRobotRematch() {
        int countRobot = 0;
        for (int i = 0; i < GlobalVarMMS.totPemain; i++) {
            if (GlobalVarMMS.isRobot[i]) {
                countRobot += 1;
                LeftRoom();
                animCanvasInfoIn("Rematch tidak bisa dilakukan karena ada pemain lain yang keluar permainan", "DC");
                break;
            }
        }
        if (countRobot == 0) {
            updateCekClickRematch();
        }
    }
    /// <summary>
    /// When every seat has voted, the match restarts in rematch mode with the first entry of
    /// GlobalVarMMS.IDPlayerSort stored as winner by reloading this scene.
    /// </summary>
    public void updateCekClickRematch() {
        int countRematch = 0;
        for (int i = 0; i < GlobalVarMMS.totPemain; i++) {
            if (GlobalVarMMS.isClickRematch[i]) {
                countRematch += 1;
            }
        }
        if (countRematch == GlobalVarMMS.totPemain) {
            PlayerStatS.instance.isRematch = true;
            PlayerStatS.instance.IDjuara = GlobalVarMMS.IDPlayerSort[0];
            SceneManager.LoadScene("PlayMMS");
        }
    }
    /// <summary>
    /// Shown with code "EG", which infoClose just hides.
    /// </summary>
    public void notifErrorConnectRoom() {
        animCanvasInfoIn("Ada kesalahan dalam pembuatan room!, room gagal dibuat", "EG");
    }


    /// <summary>
    /// Single shared popup: each call replaces its text and codeErr, so the latest caller decides
    /// what closing does, and restarts a bounce from 0.2 to full scale over 0.75 seconds.
    /// </summary>
    public void animCanvasInfoIn(string err,string code) {
        LogS.instance.displayLog("\nShow notif Error");
        canvasInfo.SetActive(true);
        codeErr = code;
        GameObject popupInfo = canvasInfo.transform.GetChild(1).gameObject; ;
        popupInfo.transform.GetChild(0).GetComponent<Text>().text = err;

        popupInfo.GetComponent<RectTransform>().DOKill();
        popupInfo.GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 0.2f);
        popupInfo.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.75f).SetEase(Ease.OutBounce, 5f, 2.5f);
    }
    /// <summary>
    /// Acts on the popup code: "DC" loads the menu, "NW" closes and resumes the match, "WN" sets a
    /// 25-coin bonus of type 4 and opens the prize screen, "IA" opens the second "IA2" notice, and
    /// anything else just closes.
    /// </summary>
    public void infoClose() {
        if (codeErr == "DC") {
            SceneManager.LoadScene("MenuS");
        } else if(codeErr == "NW") {
            canvasInfo.SetActive(false);
            isNotifConnectShow = false;
            isMulai = true;
        } else if (codeErr == "WN") {
            canvasInfo.SetActive(false);
            PlayerStatS.instance.tipeBonusCoin = 4;
            PlayerStatS.instance.jumBonusCoin = 25;
            PlayerStatS.instance.PriceTkomp = 0;
            canvasPrice.SetActive(true);
            canvasPrice.GetComponent<BonusCoinS>().showBonus(0);
        } else if(codeErr == "IA") { //dont app to background
            animCanvasInfoIn("Dilarang meminimize atau membuka aplikasi lain saat ini.", "IA2");

        } else {
            canvasInfo.SetActive(false);

        }
       
    }
}

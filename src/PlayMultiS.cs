/*
 * Runs one multiplayer round of a domino-style tile game: it builds the seats and avatars, times
 * each turn, checks which tiles can go on the two open ends, places the dropped tile, and sends or
 * replays drops through GplusMultiS. Start chooses an entry path from PlayerStatS flags (register,
 * post ready, or show the chart). fungsiInit then runs initPemain, which fills the GlobalVarMultiS
 * seat arrays, creates the avatars and calls mulaiJalan. A turn moves through
 * fungsiAnimKartuChosen, CekKartu or CekKartuOther, two ConfirmDropKartu calls and HabisGa, then
 * BackFromDrop and HideKartuAwal swap the player. Update counts the turn timer down and, once it
 * runs out, auto-drops, plays robot seats, or turns stalled seats into robots, all through shared
 * GlobalVarMultiS statics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PlayMultiS : MonoBehaviour
{
	/// <summary>
	/// isKlik is set once a tile has been accepted and its preview is shown. isKlik1 records the
	/// first of the two ConfirmDropKartu calls; the tile is only placed on the second call, so
	/// AutoDrop calls it twice in a row.
	/// </summary>
	public bool isKlik, isKlik1;
	/// <summary>
	/// Assigned in Awake, so components created after this one can reach the controller without
	/// holding a reference to it.
	/// </summary>
	public static PlayMultiS instance;

	[Header ("Gameobj")]
	public GameObject sceneCam;
	/// <summary>
	/// kartuAwal is the single preview tile built in Start and moved into place for every drop.
	/// kartuDrop is the prefab that ConfirmDropKartu clones to leave a placed tile on the table.
	/// </summary>
	public GameObject charaCam, kartuAwal, kartuDrop;
	public GameObject canvasUI, canvasPlay, canvasResult;
	public GameObject canvasPause, canvasStatusPemain, canvasLoading, canvasLoadingNext, canvasInfo, canvasPrice;

	[Header ("text")]
	public Text loadingT;
	public Text hasilT, j1SkorT, j1NamaT, passT, notifLeftT, countDownT;
	/// <summary>
	/// posDrop0 and posDrop1 mark the two open ends of the chain, and their KartuDiArena.nilai
	/// holds the pip value a new tile must match there. lookAtA0 and lookAtA1 move along with their
	/// ends.
	/// </summary>
	public GameObject posDrop0, posDrop1, lookAtA0, lookAtA1;
	/// <summary>
	/// Highlight markers shown over each end the tapped tile can join. ClickHead copies the chosen
	/// marker's transform and balak flags into kartuAwal.
	/// </summary>
	public GameObject lightDrop0, lightDrop1;
	/// <summary>
	/// Avatar object for each seat, indexed by seat number and filled by createPemainObj and
	/// createPemainObjLain.
	/// </summary>
	public GameObject [] playerKe;
	public GameObject buttonRot, posPlayer, avatarObj, mejaObj;
	public Image barTimer;
	public ParticleSystem efekDrop;

	[Header ("var")]
	public bool isLookMeja;
	/// <summary>
	/// True when the player opened the table view through LookMeja rather than being moved there by
	/// their own turn. BackFromDrop reads it to decide whether the camera stays over the table.
	/// </summary>
	bool isMejaClicked;
	public bool isMulai, isPlayerCreate;
	/// <summary>
	/// noPemain is the local seat index, set in createPemainObj. kartuClickKe is the index, within
	/// the current turn player's hand list, of the tile being dropped.
	/// </summary>
	public int noPemain, kartuClickKe;
	/// <summary>
	/// While true, Update stops the turn timer so a drop being animated or resolved cannot also
	/// time out. mulaiJalan clears it.
	/// </summary>
	public bool isDropProses;
	/// <summary>
	/// Holds Update still while the pass banner animates. fungsiAnimPassKelar2 clears it.
	/// </summary>
	bool delayPass;
	public bool isAnimTgnIn, isAnimCam;
	Vector3 posCamAwal;
	Quaternion rotCamAwal;
	/// <summary>
	/// timerTurn is the time left in the current turn, reset to 10 seconds by mulaiJalan. barTimer
	/// shows timerTurn / 10.
	/// </summary>
	float timerTurn = 10f, timerCheck = 3f;
	string ldt = string.Empty;

	[Space]
	public int nilaiKartuArenaAtas, nilaiKartuArenaBawah;
	int nilaiKartuDitanganAtas, nilaiKartuDitanganBawah;
	public float tempRotate;
	/// <summary>
	/// tempRotate, tempCardValue, tempNilaiAtas, tempNilaiBawah and tempKepala hold the values of a
	/// drop received from another client. For a local drop, tempRotate and tempKepala are filled in
	/// ConfirmDropKartu and sent in the broadcast.
	/// </summary>
	int tempCardValue, tempNilaiAtas, tempNilaiBawah, tempKepala;
	int juaraPemain;
	public int gradePemain;
	/// <summary>
	/// gradeRobot counts down and gradePemain counts up as showHasil lists the places, and each
	/// result is posted with one of them. For example, two humans and then one robot are posted
	/// with grades 1, 2 and 4.
	/// </summary>
	public int gradeRobot = 5;

    /// <summary>
    /// Grace counter that only runs once the turn timer of a remote seat reaches zero. Update acts
    /// when it drops below 0, -5 or -10, which is 5, 10 or 15 seconds after expiry. Every placed
    /// tile resets it to 5.
    /// </summary>
    float limitTimeDropDelay = 5f;
    /// <summary>
    /// Seconds between connection pings in fCekKoneksi.
    /// </summary>
    float timeCek = 4f;

	/// <summary>
	/// The enumerators are created once in Start and kept, so StopCoroutine receives the same
	/// instance that StartCoroutine was given.
	/// </summary>
	IEnumerator fMMtimeOutWhenTimerAlsoOut, fTimerToChartView;
	System.DateTime odate;
	System.TimeSpan countdown;
    /// <summary>
    /// Code passed to animCanvasInfoIn. infoClose branches on it two seconds later.
    /// </summary>
    string codeErr = string.Empty;

    [Header ("Cresult")]
    public GameObject resTback, resTnext, resPanChart, resPanSkor;
    public GameObject resTback2, resTnext2;
    public bool isSudahUpdateSuperUser;
    bool isNotifConnectShow;
    /// <summary>
    /// True while a ping coroutine is running, so fCekKoneksi does not start a second one.
    /// </summary>
    bool mulaiCek;
    bool isNotifRobotShow;

    /// <summary>
    /// Hides the play canvas before any Start runs. ShowKartuDiAwal turns it back on while a tile
    /// preview is up.
    /// </summary>
    void Awake ()
	{
		instance = this;
		canvasPlay.SetActive (false);
	}

	/// <summary>
	/// Sets up DOTween and the reusable preview tile, then takes one of three paths. An
	/// unregistered player is registered; a registered player with enough players posts ready;
	/// otherwise the competition chart is fetched.
	/// </summary>
	void Start ()
	{
		DOTween.Init (false, true, LogBehaviour.ErrorsOnly);
		gradeRobot = 5;
		gradePemain = 0;
		GlobalVarMultiS.initAwal ();

		// The preview tile is loaded from Resources, placed at a fixed table spot turned 90
		// degrees, given a KartuDropS component and kept hidden until a tile is chosen.
		kartuAwal = Instantiate (Resources.Load ("Card/KartuDrop"), new Vector3 (0, 0.658f, 1.482f), Quaternion.Euler (new Vector3 (0, 90, 0))) as GameObject;
		kartuAwal.AddComponent<KartuDropS> ();
		kartuAwal.GetComponent<KartuDropS> ().InitAwal ();
		kartuAwal.SetActive (false);
		// Registered with LimitDropCardS the same way ConfirmDropKartu registers each placed tile.
		LimitDropCardS.instance.addToArray (kartuAwal);

		PlayerStatS.instance.isCountDownMMOut = false;

		// Only created here. The 120-second timeout starts when startMMTimeOut is called, and the
		// chart delay starts when a result is shown.
		fMMtimeOutWhenTimerAlsoOut = MMtimeOutWhenTimerAlsoOut ();
		fTimerToChartView = timerToChartView ();

		LogS.instance.displayLog ("isRegisteredComp: " + PlayerStatS.instance.isRegisteredComp);
		LogS.instance.displayLog ("isPemainKurang: " + PlayerStatS.instance.isPemainKurang);
		if (!PlayerStatS.instance.isRegisteredComp) {
			// The connection warning is only shown for IDtmode 2.
			if (PlayerStatS.instance.IDtmode == 2)
				animCanvasInfoIn ("Pastikan Device anda terkoneksi internet yang stabil.", "IA");

			StartCoroutine (fAPIs.instance.postDaftarComp ());

		} else if (!PlayerStatS.instance.isPemainKurang) {
			LogS.instance.displayLogLoading (string.Empty);
			StartCoroutine (fAPIs.instance.fungsiPostReady ());
		} else {
			// isKelar is cleared before every fungsiShowChartKomp start in this class (here, in
			// showNextResultCanvas and in CekForNextGame).
			fAPIs.isKelar = false;
			StartCoroutine (fAPIs.instance.fungsiShowChartKomp ());
		}
	}

	/// <summary>
	/// Clears the short-handed and room-ready flags, then starts initPemain to build the round.
	/// </summary>
	public void fungsiInit ()
	{
		PlayerStatS.instance.isPemainKurang = false;
		PlayerStatS.instance.isRoomReady = false;

		StartCoroutine (initPemain ());
	}

	/// <summary>
	/// Works in three phases with a 2-second wait between each. First it records participant ids
	/// and sends the local stats. Next it deals the local 7 tiles into GlobalVarMultiS and sends
	/// them. Last it creates every avatar and starts the first turn. Only the local seat's entries
	/// are written here; other seats' values are read later from the same arrays.
	/// </summary>
	IEnumerator initPemain ()
	{
		loadingT.text = "Inisialiasi pemain";
		// The seat count comes from the room's participant list, and seat index i is a position in
		// that list.
		GlobalVarMultiS.totPemain = GplusMultiS.Instance.getAllPlayers ().Count;
		avatarObj.GetComponent<avatarIcon> ().setTotSprite (GlobalVarMultiS.totPemain);

		for (int i = 0; i < GlobalVarMultiS.totPemain; i++) {
			LogS.instance.displayLog (GplusMultiS.Instance.getAllPlayers () [i].DisplayName);
			GlobalVarMultiS.IDGpemain [i] = GplusMultiS.Instance.getAllPlayers () [i].ParticipantId;
			if (GplusMultiS.Instance.getAllPlayers () [i].ParticipantId == GplusMultiS.Instance.getMyParticipantID ()) {
				LogS.instance.displayLog ("\nmasuk\n");
				GlobalVarMultiS.IDPlayer [i] = PlayerStatS.instance.idPemain;
				GlobalVarMultiS.FBIDPlayer [i] = PlayerStatS.instance.FBidPemain;
				GlobalVarMultiS.usernamePlayer [i] = PlayerStatS.instance.unPemain;
				GlobalVarMultiS.avatarPlayer [i] = PlayerStatS.instance.Avatar;
				GlobalVarMultiS.IDply [i] = PlayerStatS.instance.IDply;
				// Stats message for the local seat. For seat 1 it reads "S1,<id>,<fb
				// id>,<name>,<avatar>,<IDply>".
				GplusMultiS.Instance.BroadCastStatsPemain ("S" + i + "," + PlayerStatS.instance.idPemain + "," + PlayerStatS.instance.FBidPemain + "," + PlayerStatS.instance.unPemain + "," + PlayerStatS.instance.Avatar + "," + PlayerStatS.instance.IDply);
			}
		}
		yield return new WaitForSeconds (2f);

		LogS.instance.displayLog ("super User : " + GlobalVarMultiS.usernamePlayer [GlobalVarMultiS.superUserKe]);

		loadingT.text = "Inisialiasi kartu";
		for (int i = 0; i < GlobalVarMultiS.totPemain; i++) {
			if (GplusMultiS.Instance.getAllPlayers () [i].ParticipantId == GplusMultiS.Instance.getMyParticipantID ()) {
				string tempStr0 = "C" + i + ",";
				// Builds "C<seat>," and then the seven tile numbers. The j < 6 test puts commas
				// only between them, for example "C2,a,b,c,d,e,f,g" with no trailing comma.
				for (int j = 0; j < 7; j++) {
					GlobalVarMultiS.instance.InitKartu (i, j, PlayerStatS.instance.tempListCard [j]);
					tempStr0 += PlayerStatS.instance.tempListCard [j];
					if (j < 6) {
						tempStr0 += ",";
					}
				}

				GplusMultiS.Instance.BroadCastCardPemain (tempStr0);
			}
		}
		yield return new WaitForSeconds (2f);


		loadingT.text = "mulai";
		for (int i = 0; i < GlobalVarMultiS.totPemain; i++) {
			// Profile pictures are requested for every seat. The local seat then gets the
			// camera-mounted avatar and the other seats get standing ones.
			StartCoroutine (avatarObj.GetComponent<avatarIcon> ().getProfPictAllPlayer (i, GlobalVarMultiS.FBIDPlayer [i]));
			if (GplusMultiS.Instance.getAllPlayers () [i].ParticipantId == GplusMultiS.Instance.getMyParticipantID ()) {
				LogS.instance.displayLog ("\ncreate pemain self\n");
				createPemainObj (i);
			} else {
				LogS.instance.displayLog ("\ncreate pemain lain\n");
				createPemainObjLain (i);
			}
		}
		// The table update, the UI switch and mulaiJalan run only after all avatars exist, because
		// mulaiJalan reads playerKe and avatarPlayer for the turn seat.
		StartCoroutine (fAPIs.instance.fungsiUpdateTable ());
		canvasUIActive ();
		mulaiJalan ();
	}

	/// <summary>
	/// Entry point for a drop made by another client. It stores the received values in the temp
	/// fields and freezes the turn timer, then plays the drop animation on the turn seat's avatar.
	/// CekKartuOther later reads these fields to rebuild the tile.
	/// </summary>
	public void dropDataReceived (float rot, int cardValue, int nilaiAtas, int nilaiBawah, int kepala, int _kartuClickKe)
	{
		LogS.instance.displayLog ("\npemain lain drop\n");
		isDropProses = true;
		kartuClickKe = _kartuClickKe;

		tempRotate = rot;
		tempCardValue = cardValue;
		tempNilaiAtas = nilaiAtas;
		tempNilaiBawah = nilaiBawah;
		tempKepala = kepala;
		playerKe [GlobalVarMultiS.turnPlayerKe].GetComponent<AnimAvatar> ().AnimDrop ();
	}

	public void canvasUIActive ()
	{
		canvasLoading.SetActive (false);
		canvasResult.SetActive (false);
		canvasUI.SetActive (true);
	}

	/// <summary>
	/// Alternative seat builder that matches the local seat by idPemain instead of participant id.
	/// </summary>
	void createPlayer ()
	{
		for (int i = 0; i < GlobalVarMultiS.totPemain; i++) {
			if (PlayerStatS.instance.idPemain == GlobalVarMultiS.IDPlayer [i]) {
				createPemainObj (i);
			} else {
				createPemainObjLain (i);
			}
		}
	}

	/// <summary>
	/// Remote seats load the "Chara/multi/Avatar&lt;n&gt;" prefab at the spawn point under
	/// posPlayer with the same index, then fetch their picture.
	/// </summary>
	public void createPemainObjLain (int i)
	{
        LogS.instance.displayLog("av: " + i.ToString());
		GameObject tempPemain;
        tempPemain = (GameObject)Instantiate(Resources.Load("Chara/multi/Avatar" + GlobalVarMultiS.avatarPlayer[i].ToString()), posPlayer.transform.GetChild(i).position, posPlayer.transform.GetChild(i).rotation);
		playerKe [i] = tempPemain;
		StartCoroutine (getProfPict (tempPemain, i));
	}

	/// <summary>
	/// Downloads a player's Facebook profile picture and puts it on the Image found at child 0 of
	/// child 0 of the avatar. A non-200 response or a request error shows an "EPP" notice, which
	/// infoClose simply hides.
	/// </summary>
	IEnumerator getProfPict (GameObject pemain, int ke)
	{
		Image pict = pemain.transform.GetChild (0).GetChild (0).GetComponent<Image> ();
		string URL = "https://graph.facebook.com/" + GlobalVarMultiS.FBIDPlayer [ke] + "/picture?type=small&height=200&width=200";
		using UnityWebRequest www = UnityWebRequest.GetTexture (URL);
		yield return www.Send ();
		if (www.responseCode == 200)
		{
			if (www.isError) {
				animCanvasInfoIn (www.error, "EPP");
			} else {
				Texture2D picFB = DownloadHandlerTexture.GetContent (www);
				// The sprite uses a 185 by 185 rectangle taken from the texture's lower-left
				// corner, pivoted at its corner.
				pict.sprite = Sprite.Create (picFB, new Rect (0, 0, 185, 185), new Vector2 (0.0f, 0.0f));
			}
		}
		else
		{
			animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (getPictFB)", "EPP");
		}
	}

	/// <summary>
	/// Builds the local avatar and places the seat camera behind it. The avatar is then parented to
	/// the camera, so the hand follows every camera move. Each hand tile gets a CardInHand
	/// component and its two values from arrPlayer.
	/// </summary>
	public void createPemainObj (int i)
	{
		isPlayerCreate = true;
		GameObject tempPemain;
		tempPemain = (GameObject)Instantiate (Resources.Load ("Chara/single/Avatar" + PlayerStatS.instance.Avatar.ToString ()), posPlayer.transform.GetChild (i).position, posPlayer.transform.GetChild (i).rotation);

		playerKe [i] = tempPemain;
		noPemain = i;
		Debug.Log ("noPemain: " + i);


		GlobalVarMultiS.avatarPlayer [i] = PlayerStatS.instance.Avatar;

		sceneCam.SetActive (false);
		charaCam.SetActive (true);

		// posCamAwal starts at the avatar's x and z at the camera's current height. rotCamAwal is
		// a fixed 21.32-degree pitch plus the seat's yaw.
		posCamAwal = new Vector3 (playerKe [i].transform.position.x, charaCam.transform.position.y, playerKe [i].transform.position.z);
		rotCamAwal.eulerAngles = new Vector3 (21.320f, posPlayer.transform.GetChild (i).eulerAngles.y, posPlayer.transform.GetChild (i).eulerAngles.z);

		// The camera moves back 1.1 units along the seat's axis. For example, seat 1 sets camera x
		// to avatar x minus 1.1. A seat index above 3 leaves the camera where it was.
		float yp = 1.1f;
		if (i == 0) {
			charaCam.transform.position = new Vector3 (posCamAwal.x, posCamAwal.y, posCamAwal.z - yp);
		} else if (i == 1) {
			charaCam.transform.position = new Vector3 (posCamAwal.x - yp, posCamAwal.y, posCamAwal.z);
		} else if (i == 2) {
			charaCam.transform.position = new Vector3 (posCamAwal.x, posCamAwal.y, posCamAwal.z + yp);
		} else if (i == 3) {
			charaCam.transform.position = new Vector3 (posCamAwal.x + yp, posCamAwal.y, posCamAwal.z);
		}
		charaCam.transform.eulerAngles = rotCamAwal.eulerAngles;

		// Stored again after the offset, because animCharaCamOut and animCharaCamNextTurn return
		// the camera to this point.
		posCamAwal = charaCam.transform.position;
		charaCam.GetComponent<CameraRotate> ().initAwalRotX (rotCamAwal.eulerAngles.x, rotCamAwal.eulerAngles.y);
		tempPemain.transform.SetParent (charaCam.transform);
		// Fixed local offset and tilt that put the hand in front of the camera.
		tempPemain.transform.localPosition = new Vector3 (0, -2.41f, 0.99f);
		tempPemain.transform.localRotation = Quaternion.Euler (new Vector3 (-12.9f, 0, 0));
		for (int k = 0; k < tempPemain.transform.GetChild (0).childCount; k++) {
			GameObject tempKart = tempPemain.transform.GetChild (0).GetChild (k).gameObject;
			tempKart.AddComponent<CardInHand> ();
			tempKart.GetComponent<CardInHand> ().chara = tempPemain;
			tempPemain.transform.GetChild (0).GetChild (k).GetComponent<NilaiKartu> ().nilaiKartu (GlobalVarMultiS.arrPlayer [i] [k] [0], GlobalVarMultiS.arrPlayer [i] [k] [1]);
		}
	}

	/// <summary>
	/// Handles a participant who left the room: their seat becomes a robot, a notice slides in and
	/// a new super user is chosen. It acts only while isSudahUpdateSuperUser is false and then sets
	/// it, so later calls do nothing until that public flag is cleared again.
	/// </summary>
	public void cekSuperUser (string idPemainLeft)
	{
		LogS.instance.displayLog ("\nSuperUser: " + GlobalVarMultiS.superUserKe);
		if (!isSudahUpdateSuperUser) {
			isSudahUpdateSuperUser = true;
			for (int i = 0; i < GlobalVarMultiS.totPemain; i++) {
				if (GlobalVarMultiS.IDGpemain [i] == idPemainLeft) {
					GlobalVarMultiS.isRobot [i] = true;
					notifLeftT.gameObject.SetActive (true);
					notifLeftT.text = GlobalVarMultiS.usernamePlayer [i] + " telah keluar room.";
					notifLeftT.rectTransform.DOAnchorPos (new Vector2 (0, 90), 1.0f).OnComplete (fungsiAnimNotifTKelar);
					fFindSuperUser ();
					LogS.instance.displayLog ("\nSuperUser jadi: " + GlobalVarMultiS.superUserKe);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The loop overwrites superUserKe on every human seat, so the highest-numbered seat that is
	/// not a robot wins. For example, isRobot {false, true, false, true} gives superUserKe 2. If
	/// every seat is a robot, the value stays unchanged.
	/// </summary>
	void fFindSuperUser() {
		for (int i = 0; i < GlobalVarMultiS.totPemain; i++) {			
			if (!GlobalVarMultiS.isRobot [i]) {
				GlobalVarMultiS.superUserKe = i;
			}
		}
	}

	/// <summary>
	/// Second step of the leave notice: fade out once the slide-up has finished.
	/// </summary>
	void fungsiAnimNotifTKelar ()
	{
		notifLeftT.DOFade (0, 0.5f).OnComplete (fungsiAnimNotifTKelar2);
	}

	/// <summary>
	/// Puts back full alpha and the starting position so the next notice animates from the same
	/// state.
	/// </summary>
	void fungsiAnimNotifTKelar2 ()
	{
		notifLeftT.DOFade (1, 0);
		notifLeftT.gameObject.SetActive (false);
		notifLeftT.rectTransform.anchoredPosition = new Vector2 (0, 0);
	}

	/// <summary>
	/// Sets the two starting end values used before the first drop. With fewer than four players,
	/// the opening tile must equal this pair in order.
	/// </summary>
	public void initNilaiKartuAwal (int value0, int value1)
	{
		posDrop0.GetComponent<KartuDiArena> ().nilai = value0;
		posDrop1.GetComponent<KartuDiArena> ().nilai = value1;
		LogS.instance.displayLog ("pd0: " + posDrop0.GetComponent<KartuDiArena> ().nilai + ", pd1: " + posDrop1.GetComponent<KartuDiArena> ().nilai);
	}

	/// <summary>
	/// Starts a turn: resets the timer and drop flag, shows the turn player's avatar and turn icon,
	/// then lets fungsiAnimKartuChosen either raise the playable tiles or pass.
	/// </summary>
	public void mulaiJalan ()
	{
		LogS.instance.displayLog ("\nmulai jalan");
		isMulai = true;
		isDropProses = false;
		timerTurn = 10f;
		avatarObj.GetComponent<avatarIcon> ().displayAvatar (GlobalVarMultiS.turnPlayerKe, GlobalVarMultiS.avatarPlayer [GlobalVarMultiS.turnPlayerKe], GlobalVarMultiS.usernamePlayer [GlobalVarMultiS.turnPlayerKe]);
		fungsiAnimKartuChosen ();
		canvasUI.transform.GetChild (1).GetChild (0).GetComponent<IconTurnerS> ().posKe (GlobalVarMultiS.turnPlayerKe, noPemain);
	}

	/// <summary>
	/// On the local turn, raises each playable tile still in hand by 0.03 up and 0.02 forward and
	/// counts them. With none, the turn passes and the pass is broadcast; otherwise the camera
	/// moves over the table. On other players' turns, the camera turns toward the turn player
	/// unless it is already looking at the table.
	/// </summary>
	void fungsiAnimKartuChosen ()
	{
		int nka = posDrop0.GetComponent<KartuDiArena> ().nilai;
		int nkb = posDrop1.GetComponent<KartuDiArena> ().nilai;
		if (GlobalVarMultiS.turnPlayerKe == noPemain) {
			int cekAntarKartu = 0;

			for (int i = 0; i < GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe].Count; i++) {
				int ktA = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [i] [0];
				int ktB = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [i] [1];
				if (nka == ktA || nka == ktB || nkb == ktA || nkb == ktB) {
					// arrKPlayer[seat, i] is true while tile i is still in that hand (HabisGa
					// counts these), so played tiles are never raised.
					if (GlobalVarMultiS.arrKPlayer [GlobalVarMultiS.turnPlayerKe, i]) {
						// The opening drop needs the exact pair. With ends 3 and 5, only a tile
						// stored as 3|5 qualifies. Later drops accept a tile that shares any value
						// with either end, for example 5|2.
						if (GlobalVarMultiS.dropKe == 0) {
							if (nka == ktA && nkb == ktB) {
								cekAntarKartu++;
								Vector3 tempP = playerKe [noPemain].transform.GetChild (0).GetChild (i).localPosition;
								if (GlobalVarMultiS.turnPlayerKe == noPemain) {
									playerKe [noPemain].transform.GetChild (0).GetChild (i).DOLocalMove (new Vector3 (tempP.x, tempP.y + 0.03f, tempP.z + 0.02f), 1, false);
								}
							}
						} else {
							cekAntarKartu++;
							Vector3 tempP = playerKe [noPemain].transform.GetChild (0).GetChild (i).localPosition;
							if (GlobalVarMultiS.turnPlayerKe == noPemain) {
								playerKe [noPemain].transform.GetChild (0).GetChild (i).DOLocalMove (new Vector3 (tempP.x, tempP.y + 0.03f, tempP.z + 0.02f), 1, false);
							}
						}
					}
				}
			}
			if (cekAntarKartu == 0) {
				fungsiPass ();
				GplusMultiS.Instance.BroadCastPass ();
			}
			else {
				if (GlobalVarMultiS.turnPlayerKe == noPemain) {
					isLookMeja = true;
					animCharaCamIn ();
				} else if (!isLookMeja) {
					animCharaCamNextTurn ();
				}
			}
		} else if (!isLookMeja) {
			animCharaCamNextTurn ();
		}
	}

	/// <summary>
	/// Ends the current turn without a drop. It zeroes the timer, records the pass in
	/// GlobalVarMultiS and shows a "&lt;name&gt; pass !!" banner. delayPass keeps Update from
	/// acting until the banner has finished and fungsiAnimPassKelar2 has swapped the player.
	/// </summary>
	public void fungsiPass ()
	{
		delayPass = true;
		timerTurn = 0f;
		LogS.instance.displayLog ("\nga ada kartu yg bisa ditaruh");
		GlobalVarMultiS.PlayerCantDropf ();
		passT.gameObject.SetActive (true);
		passT.text = GlobalVarMultiS.usernamePlayer [GlobalVarMultiS.turnPlayerKe] + " pass !!";
		passT.rectTransform.DOAnchorPos (new Vector2 (0, 90), 1.0f).OnComplete (fungsiAnimPassKelar);
	}

	void fungsiAnimPassKelar ()
	{
		passT.DOFade (0, 0.5f).OnComplete (fungsiAnimPassKelar2);
	}

	/// <summary>
	/// Resets the banner for reuse, clears the auto-drop flag and advances the turn unless the game
	/// has ended.
	/// </summary>
	void fungsiAnimPassKelar2 ()
	{
		passT.DOFade (1, 0);
		passT.gameObject.SetActive (false);
		passT.rectTransform.anchoredPosition = new Vector2 (0, 0);
		delayPass = false;
		GlobalVarMultiS.isAutoDrop = false;
		if (!GlobalVarMultiS.isGameKelar)
			GlobalVarMultiS.swapPlayer ();
	}

	/// <summary>
	/// Undoes the lift from fungsiAnimKartuChosen by setting each hand tile back to local y -0.011
	/// and z 0.023. It is called only on the local turn, when the turn seat's hand list and the
	/// local avatar's tiles are the same hand.
	/// </summary>
	void fungsiAnimKartuChosenBack ()
	{
		for (int i = 0; i < GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe].Count; i++) {
			Vector3 tempP = playerKe [noPemain].transform.GetChild (0).GetChild (i).localPosition;
			playerKe [noPemain].transform.GetChild (0).GetChild (i).localPosition = new Vector3 (tempP.x, -0.011f, 0.023f);
		}
	}

    /// <summary>
    /// Meant to be called once per frame. Every 4 seconds it starts one ping check, and it starts
    /// no other until that check clears mulaiCek.
    /// </summary>
    public void fCekKoneksi()
    {
        if (!mulaiCek)
        {
            timeCek -= Time.deltaTime;
            if (timeCek < 0)
            {
                timeCek = 4.0f;
                mulaiCek = true;
                LogS.instance.displayLog("mulai cek koneksi");
                StartCoroutine(CheckConnection());
            }
        }
    }

    /// <summary>
    /// Polls the ping once per frame. If it completes within 7 seconds of level time the network
    /// counts as up and checks resume. Otherwise the client drops the room connection (or leaves if
    /// the game is over) and shows a "DC" notice, which loads the menu two seconds later.
    /// </summary>
    IEnumerator CheckConnection()
    {
        float startTime = Time.timeSinceLevelLoad;

        Ping ping = new Ping("203.0.113.10");

        while (true)
        {
            if (ping.isDone)
            {
                LogS.instance.displayLog("Network available.");
                mulaiCek = false;
                yield break;
            }

            if ((Time.timeSinceLevelLoad - startTime) > 7)
            {
                LogS.instance.displayLog("No network.");
                if (!GlobalVarMultiS.isGameKelar)
                {
                    GplusMultiS.Instance.OnRoomConnected(false);
                }
                else
                {
                    GplusMultiS.Instance.LeftRoom();
                }
                animCanvasInfoIn("Koneksi timeout, kamu keluar permainan", "DC");
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Matchmaking timeout. After 120 seconds, a table whose status is above 1 removes this player.
    /// Otherwise the client leaves the room, lowers the expected player count once if the room had
    /// been ready, and either reloads LoadingS to rebuild the room or declares this player sole
    /// winner. Example in mode 1: totJuaraTable 3 with a ready room drops to 2, which is still
    /// above 1, so LoadingS reloads.
    /// </summary>
    IEnumerator MMtimeOutWhenTimerAlsoOut ()
	{
		LogS.instance.displayLog ("\nnunggu 120s");
		yield return new WaitForSeconds (120f);

		if (PlayerStatS.instance.stsTable > 1) {
			animCanvasInfoIn ("Koneksi anda bermasalah.\nPemain lain sudah main, anda dikeluarkan", "DC");
		} else {
			LogS.instance.displayLogLoading ("Pemain kurang, room akan dibuat ulang");
			PlayerStatS.instance.isCountDownMMOut = true;
			GplusMultiS.Instance.LeftRoom ();
			LogS.instance.displayLog ("Pemain aktif awal: " + PlayerStatS.instance.totAktifPLayerMax);
			if (PlayerStatS.instance.isRoomReady) {
				if (PlayerStatS.instance.IDtmode == 2) {
					PlayerStatS.instance.totAktifPLayerMax--;
				} else {
					PlayerStatS.instance.totJuaraTable--;
					PlayerStatS.instance.totAktifPLayerMax = PlayerStatS.instance.totJuaraTable;
				}
				PlayerStatS.instance.isRoomReady = false;
			}
			// The minimum is set equal to the reduced maximum, so the rebuilt room waits for
			// exactly that many players.
			PlayerStatS.instance.totAktifPLayerMin = PlayerStatS.instance.totAktifPLayerMax;
			LogS.instance.displayLog ("Pemain aktif setelah dikurangi: " + PlayerStatS.instance.totAktifPLayerMax);
			PlayerStatS.instance.isPemainKurang = true;

			if ((PlayerStatS.instance.totAktifPLayerMax > 1 && PlayerStatS.instance.IDtmode == 2) || (PlayerStatS.instance.totJuaraTable > 1 && PlayerStatS.instance.IDtmode == 1)) {
				yield return new WaitForSeconds (1.0f);
				SceneManager.LoadScene ("LoadingS");
			} else {
				yield return new WaitForSeconds (1.0f);
				fMenangIn1Player (PlayerStatS.instance.stsTable);
			}

			LogS.instance.displayLog ("totAktif: " + PlayerStatS.instance.totAktifPLayerMax);
		}
	}

	/// <summary>
	/// Starts the stored enumerator so stopMMTimeOut can cancel this exact run.
	/// </summary>
	public void startMMTimeOut ()
	{
		StartCoroutine (fMMtimeOutWhenTimerAlsoOut);
	}

	public void stopMMTimeOut ()
	{
		StopCoroutine (fMMtimeOutWhenTimerAlsoOut);
	}

	/// <summary>
	/// Ends the round with this player as the only one left. It sends them to the finale camera and
	/// result screen, unless the table has already moved past status 1, in which case they are
	/// removed with a "DC" notice.
	/// </summary>
	public void fMenangIn1Player (int stsTable)
	{
		Debug.Log ("sts: " + stsTable);
		if (stsTable > 1) {
			animCanvasInfoIn ("table status: " + stsTable + "\nPemain lain sudah main, anda dikeluarkan", "DC");
		} else {
			PlayerStatS.instance.isPemainKurang = false;
			PlayerStatS.instance.isRoomReady = false;
			GlobalVarMultiS.isGameKelar = true;
			sceneCam.SetActive (false);
			charaCam.SetActive (true);
			canvasResult.SetActive (false);
			canvasLoading.SetActive (false);
			animCamKelar ();
			StartCoroutine (fAPIs.instance.fungsiUpdateTable ());
		}
	}

	/// <summary>
	/// Registration countdown. TimeReg runs down to -30 and is shown as TimeReg + 30 in m:ss. For
	/// example, TimeReg 45 shows 75 seconds as "1:15". Crossing -30 clamps it and posts ready once,
	/// because isCountDownRegOut stops the countdown.
	/// </summary>
	void fCountDown ()
	{
		if (!PlayerStatS.instance.isCountDownRegOut && PlayerStatS.instance.isRegisteredComp) {
			PlayerStatS.instance.TimeReg -= Time.deltaTime;
			if (PlayerStatS.instance.TimeReg < -30.0f) {
				LogS.instance.displayLogLoading ("Load Foto semua pemain..");
				PlayerStatS.instance.TimeReg = -30.0f;
				PlayerStatS.instance.isCountDownRegOut = true;
				StartCoroutine (fAPIs.instance.fungsiPostReady ());
			}
			countDownT.text = "Menunggu\n" + string.Format ("{0:0}:{1:00}", Mathf.Floor ((PlayerStatS.instance.TimeReg + 30.0f) / 60.0f), (PlayerStatS.instance.TimeReg + 30.0f) % 60.0f);
		}
		// Mode 2 second wait: once timerCountWait goes below zero, it is clamped to 0 and
		// isCountDownOut2 set. The counter is only read here.
		if (PlayerStatS.instance.IDtmode == 2) {
			if (PlayerStatS.instance.isCountDownRegOut && !PlayerStatS.instance.isCountDownOut2) {
				if (PlayerStatS.instance.timerCountWait < 0) {
					PlayerStatS.instance.isCountDownOut2 = true;
					PlayerStatS.instance.timerCountWait = 0;
					LogS.instance.displayLogLoading ("Cek pemain semeja");
				}
				if (GlobalVarMultiS.isGameKelar)
					countDownT.text = "Menunggu\n" + string.Format ("{0:0}:{1:00}", Mathf.Floor (PlayerStatS.instance.timerCountWait / 60), PlayerStatS.instance.timerCountWait % 60);
			}
		}
	}

	/// <summary>
	/// Escape goes to tombolBack. The turn logic runs only after the round has started, with no
	/// drop in progress, the game not over and no pass banner showing.
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			tombolBack ();

		fCountDown ();
		if (isMulai && !isDropProses && !GlobalVarMultiS.isGameKelar && !delayPass) {
            fungsiCekAllRobot ();
            if (timerTurn > 0) {
                timerTurn -= Time.deltaTime;
                // The integer cast truncates, so the warning fires on every frame while 3 or fewer
                // seconds remain (timer below 3.0).
                if ((int)timerTurn == 2 || (int)timerTurn == 1 || (int)timerTurn == 0) {
                    avatarObj.GetComponent<avatarIcon> ().fTimeRunOut ();
                }
            } else if (GlobalVarMultiS.turnPlayerKe == noPemain) {
				isDropProses = true;
				GlobalVarMultiS.isAutoDrop = true;
				AutoDrop ();
			} else {
				LogS.instance.displayLog("\nsuperUserKe: " + GlobalVarMultiS.superUserKe + ", noPemain: " + noPemain);
				// Only the super-user client drives other seats. A robot seat plays at once. A
				// human seat gets 5 more seconds before it becomes a robot, and the change is
				// broadcast.
				if (GlobalVarMultiS.superUserKe == noPemain) {
					LogS.instance.displayLog("\nturnPlayerKe: " + GlobalVarMultiS.turnPlayerKe + ", robot: " + GlobalVarMultiS.isRobot [GlobalVarMultiS.turnPlayerKe]);
					if (GlobalVarMultiS.isRobot [GlobalVarMultiS.turnPlayerKe]) {
						isDropProses = true;
						GlobalVarMultiS.isAutoDrop = true;
						playerKe [GlobalVarMultiS.turnPlayerKe].GetComponent<AnimAvatar> ().AnimDrop ();
					} else {
						limitTimeDropDelay -= Time.deltaTime;
						if (limitTimeDropDelay < 0) {
							GlobalVarMultiS.isRobot [GlobalVarMultiS.turnPlayerKe] = true;
							limitTimeDropDelay = 5;
							GplusMultiS.Instance.BroadCastChangeToRobot ();
						}
					}
				} else {
					LogS.instance.displayLog("\nturnPlayerKe: " + GlobalVarMultiS.turnPlayerKe + ", superUserKe: " + GlobalVarMultiS.superUserKe);
					// A client that is not the super user watches the super user's own turn. After
					// 10 seconds past expiry it marks that seat a robot, elects a new super user
					// and broadcasts both changes.
					if (GlobalVarMultiS.turnPlayerKe == GlobalVarMultiS.superUserKe) {
						limitTimeDropDelay -= Time.deltaTime;
						if (limitTimeDropDelay < -5) {
							GlobalVarMultiS.isRobot [GlobalVarMultiS.turnPlayerKe] = true;
							fFindSuperUser();
							limitTimeDropDelay = 5;
							GplusMultiS.Instance.BroadCastChangeToRobot ();
							GplusMultiS.Instance.BroadCastChangeSuperUser();
						}
					} else {
						// For any other stalled turn, this client leaves the room itself after 15
						// seconds past expiry.
						limitTimeDropDelay -= Time.deltaTime;
						if (limitTimeDropDelay < -10) {
							animCanvasInfoIn("Anda keluar dari permainan karena koneksi bermasalah", "DC");
							limitTimeDropDelay = 5;
							GplusMultiS.Instance.LeftRoom ();
							isMulai = false;
						}
					}
				}
			}
			// Runs every active frame, so the bar empties as timerTurn reaches zero and stays
			// empty while the grace counters run.
			barTimer.fillAmount = timerTurn / 10.0f;
		}
	}

	/// <summary>
	/// Once the local seat has been marked a robot, the client leaves the room and shows the "DC"
	/// notice. isNotifRobotShow makes this happen only once.
	/// </summary>
	void fungsiCekAllRobot() {
		if (!isNotifRobotShow) {
			for (int i = 0; i < 4; i++) {
				if (GlobalVarMultiS.isRobot [noPemain]) {
					isNotifRobotShow = true;
					GplusMultiS.Instance.LeftRoom ();
					animCanvasInfoIn("Anda sudah keluar dari permainan karena koneksi bermasalah", "DC");
					break;
				}
			}
		}
	}

	/// <summary>
	/// During play, Escape returns the camera from the table if the local player is only watching
	/// another turn. Otherwise it toggles the pause canvas, which is also all it does after the
	/// game ends.
	/// </summary>
	void tombolBack ()
	{
		if (!GlobalVarMultiS.isGameKelar) {
			if (isLookMeja && noPemain != GlobalVarMultiS.turnPlayerKe) {
				tombolBackClicked ();
			} else if (!canvasPause.activeSelf) {
				canvasPause.SetActive (true);
				canvasPause.GetComponent<PauseS> ().animIn ();
			} else {
				canvasPause.SetActive (false);
			}
		} else {
			if (!canvasPause.activeSelf) {
				canvasPause.SetActive (true);
				canvasPause.GetComponent<PauseS> ().animIn ();
			} else {
				canvasPause.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Leaves the table view and hides the turn overlay. It is ignored while a tile is selected
	/// (isKlik), so the preview is not left orphaned.
	/// </summary>
	public void tombolBackClicked ()
	{
		if (!isKlik) {
			canvasUI.transform.GetChild (1).gameObject.SetActive (false);
			animCharaCamOut ();
			isLookMeja = false;
			isMejaClicked = false;
		}
	}

	/// <summary>
	/// Closes a drop, whether it was confirmed or cancelled. On the local turn, the camera goes
	/// back to the seat or stays over the table, and the raised tiles drop back. Then the selection
	/// flags clear and HideKartuAwal advances the turn, so every non-winning drop ends with the
	/// player swap.
	/// </summary>
	public void BackFromDrop ()
	{
		if (isKlik) {
			canvasPlay.SetActive (false);
			if (GlobalVarMultiS.turnPlayerKe == noPemain) {
				if (!isMejaClicked) {
					canvasUI.transform.GetChild (1).gameObject.SetActive (false);
					animCharaCamOut ();
					isLookMeja = false;
				} else {
					canvasUI.transform.GetChild (1).gameObject.SetActive (true);
					if (isAnimTgnIn) {
						charaCam.transform.GetChild (0).DOLocalMoveY (-2.41f, 0.5f, false);
						isAnimTgnIn = false;
					}
					animCharaCamIn ();
				}
				fungsiAnimKartuChosenBack ();
			} else {
				if (isMejaClicked)
					animCharaCamIn ();
			}

			GlobalVarMultiS.isAutoDrop = false;
			isKlik = false;
			isKlik1 = false;
			HideKartuAwal ();
		}
	}

	/// <summary>
	/// Manual table view. isMejaClicked remembers that the player asked for it.
	/// </summary>
	public void LookMeja ()
	{
		if (!isLookMeja) {
			isMejaClicked = true;
			canvasUI.transform.GetChild (1).gameObject.SetActive (true);
			animCharaCamIn ();
			isLookMeja = true;
		}
	}

	/// <summary>
	/// Two-step confirm: the first call only arms isKlik1 and the second places the tile. The
	/// placed copy is cloned 0.045 units below the preview. It gets values from the hand when this
	/// client owns the move, or from the received drop otherwise. The chain ends are then updated,
	/// the tile is removed from the hand, dropKe is incremented, the move is broadcast if owned,
	/// and HabisGa checks for a win.
	/// </summary>
	public void ConfirmDropKartu ()
	{
		LogS.instance.displayLog ("\nklik confirm " + isKlik + ", " + isKlik1);
		if (isKlik) {
			if (!isKlik1) {
				isKlik1 = true;
			} else {
				SoundInGame.playSound ("DROP");
				Vector3 tempPos = new Vector3 (kartuAwal.transform.GetChild (0).position.x, kartuAwal.transform.GetChild (0).position.y - 0.045f, kartuAwal.transform.GetChild (0).position.z);
				GameObject tempCard = Instantiate (kartuDrop, tempPos, kartuAwal.transform.GetChild (0).rotation);
				// This client owns the move when it is the local turn or when it plays a robot
				// seat as super user. In both cases the rotation is read from the placed tile so
				// it can be broadcast.
				if (noPemain == GlobalVarMultiS.turnPlayerKe || cekPemainRobotDanSiapaSuperUser(GlobalVarMultiS.turnPlayerKe)) {
					tempCard.GetComponent<NilaiKartu>().nilaiKartu(GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [0], GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [1]);
					tempRotate = tempCard.transform.eulerAngles.y;
					Debug.Log("tempRotate: " + tempRotate);
				} else {
					tempCard.GetComponent<NilaiKartu>().nilaiKartu(tempNilaiAtas, tempNilaiBawah);
				}

				efekDrop.transform.position = tempCard.transform.position;
				efekDrop.time = 0;
				efekDrop.Play ();
				LimitDropCardS.instance.addToArray (tempCard);

				// On the first drop, both ends come from the preview tile itself: child 2 and
				// child 3 mark its halves, child 4 and child 5 the look-at points, and its top and
				// bottom values become the two end values.
				if (GlobalVarMultiS.dropKe == 0) {
					posDrop0.transform.position = kartuAwal.transform.GetChild (0).GetChild (2).position;
					posDrop1.transform.position = kartuAwal.transform.GetChild (0).GetChild (3).position;
					lookAtA0.transform.position = kartuAwal.transform.GetChild (0).GetChild (4).position;
					lookAtA1.transform.position = kartuAwal.transform.GetChild (0).GetChild (5).position;
					posDrop0.GetComponent<KartuDiArena> ().nilai = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuAtas;
					posDrop1.GetComponent<KartuDiArena> ().nilai = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuBawah;

					kartuAwal.GetComponent<KartuDropS> ().getRotatekartuArena (tempCard, 0);
					lightDrop0.GetComponent<LightDropS> ().kartuPrev0 = kartuAwal.transform.eulerAngles.y;
					lightDrop1.GetComponent<LightDropS> ().kartuPrev1 = kartuAwal.transform.eulerAngles.y;
				} else {
					// On later drops, the preview sits exactly on one end marker (ClickHead or
					// cekNilai put it there). That end becomes tempKepala and is the only end
					// extended.
					if (posDrop0.transform.position == kartuAwal.transform.position) {
						tempKepala = 0;
						CekNilaiKartuUntukNextPos (0);
						kartuAwal.GetComponent<KartuDropS> ().getRotatekartuArena (tempCard, 0);
						lightDrop0.transform.position = kartuAwal.transform.GetChild (0).position;
						lightDrop0.GetComponent<LightDropS> ().kartuPrev0 = kartuAwal.transform.eulerAngles.y;
					} else if (posDrop1.transform.position == kartuAwal.transform.position) {
						tempKepala = 1;
						CekNilaiKartuUntukNextPos (1);
						kartuAwal.GetComponent<KartuDropS> ().getRotatekartuArena (tempCard, 1);
						lightDrop1.transform.position = kartuAwal.transform.GetChild (0).position;
						lightDrop1.GetComponent<LightDropS> ().kartuPrev1 = kartuAwal.transform.eulerAngles.y;
					}
				}

				GlobalVarMultiS.isTouchKartu = false;
				GlobalVarMultiS.dropKe++;
				GlobalVarMultiS.playerCantDrop = 0;
				hideKartuInHand ();
				avatarObj.GetComponent<avatarIcon> ().setTimeRunOut ();
                limitTimeDropDelay = 5;

				if (noPemain == GlobalVarMultiS.turnPlayerKe || cekPemainRobotDanSiapaSuperUser(GlobalVarMultiS.turnPlayerKe)) {
					// Drop message, for example "D<yaw>,<card number>,<top>,<bottom>,<end>,<hand
					// index>". The receiving client's dropDataReceived takes the same fields in
					// this order.
					GplusMultiS.Instance.BroadCastDropCard ("D" + tempRotate + "," + GlobalVarMultiS.noListCardPlayer [GlobalVarMultiS.turnPlayerKe, kartuClickKe] + "," + nilaiKartuDitanganAtas + "," + nilaiKartuDitanganBawah + "," + tempKepala + "," + kartuClickKe);
				} else {
					// For a replayed remote drop, the balak flags computed on the preview are
					// copied to both highlight markers so they stay in step with this client's
					// chain.
					lightDrop0.GetComponent<LightDropS> ().isBalak0 = kartuAwal.GetComponent<KartuDropS> ().isBalak0;
					lightDrop0.GetComponent<LightDropS> ().isBalak1 = kartuAwal.GetComponent<KartuDropS> ().isBalak1;
					lightDrop1.GetComponent<LightDropS> ().isBalak0 = kartuAwal.GetComponent<KartuDropS> ().isBalak0;
					lightDrop1.GetComponent<LightDropS> ().isBalak1 = kartuAwal.GetComponent<KartuDropS> ().isBalak1;
				}
				HabisGa ();
			}
		}
	}

	/// <summary>
	/// Moves one end marker to the far half of the tile just placed, and sets that end's value to
	/// the pip that did not match. Example: end 0 shows 4 and the tile is 4|6, so the marker moves
	/// to child 3 and the end becomes 6. A double 4|4 leaves the marker in place with value 4.
	/// </summary>
	public void CekNilaiKartuUntukNextPos (int posKe)
	{
		nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;
		int nkaja = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuAtas;
		int nkajb = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuBawah;
		int tempAtauB = 0;

		if (posKe == 0) {
			if (nilaiKartuArenaAtas == nkaja && nkaja == nkajb) {
				tempAtauB = nkajb;
			} else if (nilaiKartuArenaAtas == nkaja) {
				posDrop0.transform.position = kartuAwal.transform.GetChild (0).GetChild (3).position;
				tempAtauB = nkajb;
				lookAtA0.transform.position = kartuAwal.transform.GetChild (0).GetChild (5).position;
			} else if (nilaiKartuArenaAtas == nkajb) {
				posDrop0.transform.position = kartuAwal.transform.GetChild (0).GetChild (2).position;
				tempAtauB = nkaja;
				lookAtA0.transform.position = kartuAwal.transform.GetChild (0).GetChild (4).position;
			}
			posDrop0.GetComponent<KartuDiArena> ().nilai = tempAtauB;
		} else {
			if (nilaiKartuArenaBawah == nkaja && nkaja == nkajb) {
				tempAtauB = nkajb;
			} else if (nilaiKartuArenaBawah == nkaja) {
				posDrop1.transform.position = kartuAwal.transform.GetChild (0).GetChild (3).position;
				tempAtauB = nkajb;
				lookAtA1.transform.position = kartuAwal.transform.GetChild (0).GetChild (5).position;
			} else if (nilaiKartuArenaBawah == nkajb) {
				posDrop1.transform.position = kartuAwal.transform.GetChild (0).GetChild (2).position;
				tempAtauB = nkaja;
				lookAtA1.transform.position = kartuAwal.transform.GetChild (0).GetChild (4).position;
			}
			posDrop1.GetComponent<KartuDiArena> ().nilai = tempAtauB;
		}
	}

	/// <summary>
	/// Checks the tile at kartuClickKe in the turn player's hand against the ends. A playable tile
	/// sets isKlik, shows the preview and, after the first drop, lets cekNilai place it on the
	/// matching end.
	/// </summary>
	public void CekKartu ()
	{
		nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuDitanganAtas = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [0];
		nilaiKartuDitanganBawah = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [1];
		LogS.instance.displayLog ("\n" + GlobalVarMultiS.usernamePlayer [GlobalVarMultiS.turnPlayerKe] + " : " + nilaiKartuArenaAtas + ", " + nilaiKartuArenaBawah + " = " + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah + "\n");
		// A four-player table opens with the 0|0 tile, a smaller one with the lowest dealt tile that
		// cekKartuInHandPlayer picked. Later drops must match either open end, and the end being
		// checked decides which end cekNilai uses.
		if (GlobalVarMultiS.dropKe == 0) {
			// && binds tighter than ||, so the condition reads "not four players, or the tile is
			// 0|0". With two or three players, any tile is accepted here for the opening.
			if (GlobalVarMultiS.totPemain != 4 || nilaiKartuDitanganAtas == 0 && nilaiKartuDitanganBawah == 0) {
				isKlik = true;
				animTgn ();
				ShowKartuDiAwal ();
			}
		} else {
			// The top end is tested first, so a tile matching both ends goes on end 0. Example:
			// ends 2 and 5 with tile 5|2: the first test fails (2 against 5), the second matches
			// (2 against 2), and cekNilai(0) is used.
			if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas) {
				LogS.instance.displayLog ("\naatas=tatas");
				isKlik = true;
				ShowKartuDiAwal ();
				kartuAwal.GetComponent<KartuDropS> ().cekNilai (0);
			} else if (nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
				LogS.instance.displayLog ("\naatas=tbawah");
				isKlik = true;
				ShowKartuDiAwal ();
				kartuAwal.GetComponent<KartuDropS> ().cekNilai (0);
			} else if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas) {
				LogS.instance.displayLog ("\nabawah=tatas");
				isKlik = true;
				ShowKartuDiAwal ();
				kartuAwal.GetComponent<KartuDropS> ().cekNilai (1);
			} else if (nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
				LogS.instance.displayLog ("\nabawah=tbawah");
				isKlik = true;
				ShowKartuDiAwal ();
				kartuAwal.GetComponent<KartuDropS> ().cekNilai (1);
			}
		}
	}

	/// <summary>
	/// Rebuilds a drop received from another client without checking it against the ends. The hand
	/// values come from the temp fields. The opening drop takes the sender's yaw; later drops go on
	/// the end the sender reported. isKlik is always set, so the AutoDrop call that follows
	/// confirms at once.
	/// </summary>
	public void CekKartuOther ()
	{
		nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuDitanganAtas = tempNilaiAtas;
		nilaiKartuDitanganBawah = tempNilaiBawah;
		LogS.instance.displayLog ("\n" + GlobalVarMultiS.usernamePlayer [GlobalVarMultiS.turnPlayerKe] + " : " + nilaiKartuArenaAtas + ", " + nilaiKartuArenaBawah + " = " + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah + "\n");
		if (GlobalVarMultiS.dropKe == 0) {
			isKlik = true;
			ShowKartuDiAwal ();
			kartuAwal.transform.eulerAngles = new Vector3 (kartuAwal.transform.eulerAngles.x, tempRotate, kartuAwal.transform.eulerAngles.z);
		} else {
			isKlik = true;
			ShowKartuDiAwal ();
			kartuAwal.GetComponent<KartuDropS> ().cekNilai (tempKepala);
		}
	}

	/// <summary>
	/// Runs when a hand tile is tapped. For an opening drop it shows the preview directly. Later it
	/// lights a marker on every end the tile matches, possibly both, and leaves the choice to
	/// ClickHead.
	/// </summary>
	public void CekKartuInHandToShowLightDrop ()
	{
        nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena>().nilai;
        nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena>().nilai;
        nilaiKartuDitanganAtas = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [0];
		nilaiKartuDitanganBawah = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [1];
		Debug.Log (nilaiKartuArenaAtas + ", " + nilaiKartuArenaBawah + " = " + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah);
		// Four-player tables open with the 0|0 tile, smaller ones with the tile equal to the two
		// starting values.
		if (GlobalVarMultiS.totPemain == 4) {
			if (GlobalVarMultiS.dropKe == 0) {
				if (nilaiKartuDitanganAtas == 0 && nilaiKartuDitanganBawah == 0) {
					// Only the opening branch sets isKlik. Later drops are selected when the
					// player clicks a lit end.
					isKlik = true;
					animTgn ();
					ShowKartuDiAwal ();
				}
			} else {
				if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas || nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
					Debug.Log ("aatas=tatas");
					animTgn ();
					lightDrop0.SetActive (true);
					lightDrop0.GetComponent<LightDropS> ().cekNilai (0, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
				}
				if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas || nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
					Debug.Log ("abawah=tatas");
					animTgn ();
					lightDrop1.SetActive (true);
					lightDrop1.GetComponent<LightDropS> ().cekNilai (1, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
				}
			}
		} else {
			if (GlobalVarMultiS.dropKe == 0) {
				if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas && nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
					isKlik = true;
					animTgn ();
					ShowKartuDiAwal ();
				}
			} else {
				if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas || nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
					Debug.Log ("aatas=tatas");
					animTgn ();
					lightDrop0.SetActive (true);
					lightDrop0.GetComponent<LightDropS> ().cekNilai (0, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
				}
				if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas || nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
					Debug.Log ("abawah=tatas");
					animTgn ();
					lightDrop1.SetActive (true);
					lightDrop1.GetComponent<LightDropS> ().cekNilai (1, nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
				}
			}
		}
	}

	/// <summary>
	/// On the local turn, moves the camera over the table and lowers the camera-mounted hand by 0.5
	/// units. isAnimTgnIn records this so BackFromDrop and the camera-out paths restore the hand to
	/// -2.41.
	/// </summary>
	public void animTgn ()
	{
		if (GlobalVarMultiS.turnPlayerKe == noPemain) {
			animCharaCamIn ();
			isAnimTgnIn = true;
			charaCam.transform.GetChild (0).DOLocalMoveY (charaCam.transform.GetChild (0).transform.localPosition.y - 0.5f, 0.5f, false);
		}
	}

	/// <summary>
	/// Puts the preview on the highlight the player chose: position, yaw and child offset, plus the
	/// balak flags from both markers. initRotAwal then sets its starting rotation. The camera
	/// centres on it and both highlights hide.
	/// </summary>
	public void ClickHead (int palaKe)
	{
		ShowKartuDiAwal ();
        if (palaKe == 0) {
			kartuAwal.transform.position = lightDrop0.transform.position;
			kartuAwal.transform.eulerAngles = lightDrop0.transform.eulerAngles;
			kartuAwal.transform.GetChild (0).localPosition = lightDrop0.transform.GetChild (0).localPosition;
			kartuAwal.GetComponent<KartuDropS> ().posisiKartu = 0;
			kartuAwal.GetComponent<KartuDropS> ().isBalak0 = lightDrop0.GetComponent<LightDropS> ().isBalak0;
			kartuAwal.GetComponent<KartuDropS> ().isBalak1 = lightDrop1.GetComponent<LightDropS> ().isBalak1;
		} else {
			kartuAwal.transform.position = lightDrop1.transform.position;
			kartuAwal.transform.eulerAngles = lightDrop1.transform.eulerAngles;
			kartuAwal.transform.GetChild (0).localPosition = lightDrop1.transform.GetChild (0).localPosition;
			kartuAwal.GetComponent<KartuDropS> ().posisiKartu = 1;
			kartuAwal.GetComponent<KartuDropS> ().isBalak0 = lightDrop0.GetComponent<LightDropS> ().isBalak0;
			kartuAwal.GetComponent<KartuDropS> ().isBalak1 = lightDrop1.GetComponent<LightDropS> ().isBalak1;
		}
		kartuAwal.GetComponent<KartuDropS> ().initRotAwal ();
		animCharaCamToHead ();
		lightDrop0.SetActive (false);
		lightDrop1.SetActive (false);
	}

	void animCharaCamToHead ()
	{
		// Running camera tweens are killed first so the earlier table-view move does not fight
		// this one.
		charaCam.transform.DOKill (false);
        charaCam.transform.DOMove(new Vector3(kartuAwal.transform.GetChild(0).position.x, 1.4f, kartuAwal.transform.GetChild(0).position.z), 0.5f, false);

    }

	/// <summary>
	/// Shows the preview with the tile's values. On the local turn they are read from the hand.
	/// Otherwise they come from nilaiKartuDitangan fields, which CekKartu fills for robot seats and
	/// CekKartuOther fills for remote drops.
	/// </summary>
	public void ShowKartuDiAwal ()
	{
        LogS.instance.displayLog ("\nshowKartuAwal, turn: " + GlobalVarMultiS.turnPlayerKe + "= np: " + noPemain);

        kartuAwal.SetActive (true);
		if (GlobalVarMultiS.turnPlayerKe == noPemain) {
			kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartu (GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [0], GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [kartuClickKe] [1]);
		} else {
			kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartu (nilaiKartuDitanganAtas, nilaiKartuDitanganBawah);
		}
		canvasPlay.SetActive (true);
	}

	/// <summary>
	/// Moves the camera straight above the midpoint between the ends at a height that fits their
	/// distance: height = (distance / 2) / (screen height / width) / tan(fov / 2) + 1.9. Example:
	/// ends 2 units apart on a 1920x1080 screen with a 60-degree field of view gives 1 / 0.5625 /
	/// 0.577 + 1.9, about 4.98.
	/// </summary>
	public void animCharaCamIn ()
	{
		Vector3 Pan1 = (posDrop1.transform.position + posDrop0.transform.position) / 2;
		Vector3 PanB0B1 = posDrop1.transform.position - posDrop0.transform.position;
		float disPanelB0B1 = PanB0B1.magnitude;

		float tanx = Mathf.Tan (Mathf.Deg2Rad * Camera.main.fieldOfView / 2);
		float trotY = (float)Screen.height / Screen.width;
		float zCam1 = (disPanelB0B1 / 2) / trotY / tanx;

		charaCam.transform.DOMove (new Vector3 (Pan1.x, zCam1 + 1.9f, Pan1.z), 1.35f, false);
		charaCam.transform.DORotate (new Vector3 (90, 0, 0), 1.35f, RotateMode.Fast);
		buttonRot.SetActive (false);
	}

	/// <summary>
	/// Returns the camera to the seat view. CameraRotate stays off during the 1.35-second tweens,
	/// and the field-of-view tween's completion turns it back on through setYCam.
	/// </summary>
	public void animCharaCamOut ()
	{
		charaCam.GetComponent<CameraRotate> ().enabled = false;
		isAnimCam = true;

		charaCam.transform.DOMove (new Vector3 (posCamAwal.x, posCamAwal.y, posCamAwal.z), 1.35f, false);
		charaCam.transform.DORotate (new Vector3 (rotCamAwal.eulerAngles.x, rotCamAwal.eulerAngles.y, rotCamAwal.eulerAngles.z), 1.35f, RotateMode.Fast);
		charaCam.GetComponent<Camera>().DOFieldOfView (58f, 1.35f).OnComplete (delegate() { 
			setYCam(rotCamAwal.eulerAngles.y); 
		});
		buttonRot.SetActive (true);
		if (isAnimTgnIn) {
			charaCam.transform.GetChild (0).DOLocalMoveY (-2.41f, 0.5f, false);
			isAnimTgnIn = false;
		}
	}

	/// <summary>
	/// Turns the seat camera toward the player whose turn it is. The previous seat (wrapping to the
	/// last) uses CameraRotate.terbesar or the seat's own yaw, and the next seat uses terkecil or
	/// the seat's yaw, depending on player count. Any other seat faces front. Example with four
	/// players at seat 0: seat 3 is behind and seat 1 is in front.
	/// </summary>
	public void animCharaCamNextTurn ()
	{
		float rotY = 0;
		int noPemainBlkg = noPemain - 1;
		int noPemainDpn = noPemain + 1;
		if (noPemainBlkg < 0) {
			noPemainBlkg = GlobalVarMultiS.totPemain - 1;
		}
		if (noPemainDpn > GlobalVarMultiS.totPemain - 1) {
			noPemainDpn = 0;
		}
		if (GlobalVarMultiS.turnPlayerKe == noPemainBlkg) {
			if (GlobalVarMultiS.totPemain == 4) {
				rotY = charaCam.GetComponent<CameraRotate> ().terbesar;
			} else if (GlobalVarMultiS.totPemain == 3) {
				if (noPemain == 0) {
					rotY = rotCamAwal.eulerAngles.y;//player3
				} else if (noPemain == 1) {
					rotY = charaCam.GetComponent<CameraRotate> ().terbesar;//player1
				} else if (noPemain == 2) {
					rotY = charaCam.GetComponent<CameraRotate> ().terbesar;//player2
				}
			} else if (GlobalVarMultiS.totPemain == 2) {
				if (noPemain == 0) {
					rotY = charaCam.GetComponent<CameraRotate> ().terkecil;//player1
				} else if (noPemain == 1) {
					rotY = charaCam.GetComponent<CameraRotate> ().terbesar;//player2
				}
			}
		} else if (GlobalVarMultiS.turnPlayerKe == noPemainDpn) {
			if (GlobalVarMultiS.totPemain == 4) {
				rotY = charaCam.GetComponent<CameraRotate> ().terkecil;
			} else if (GlobalVarMultiS.totPemain == 3) {
				if (noPemain == 0) {
					rotY = charaCam.GetComponent<CameraRotate> ().terkecil;//player2
				} else if (noPemain == 1) {
					rotY = charaCam.GetComponent<CameraRotate> ().terkecil;//player3
				} else if (noPemain == 2) {
					rotY = rotCamAwal.eulerAngles.y;//player1
				}
			} else if (GlobalVarMultiS.totPemain == 2) {
				if (noPemain == 0) {
					rotY = charaCam.GetComponent<CameraRotate> ().terkecil;//player1
				} else if (noPemain == 1) {
					rotY = charaCam.GetComponent<CameraRotate> ().terbesar;//player2
				}
			}
		} else {
			rotY = rotCamAwal.eulerAngles.y;//front
		}
		charaCam.GetComponent<CameraRotate> ().enabled = false;
		isAnimCam = true;
		charaCam.transform.DOMove (new Vector3 (posCamAwal.x, posCamAwal.y, posCamAwal.z), 1.35f, false);
		charaCam.transform.DORotate (new Vector3 (rotCamAwal.eulerAngles.x, rotY, rotCamAwal.eulerAngles.z), 1.35f, RotateMode.Fast);
		charaCam.GetComponent<Camera>().DOFieldOfView (58f, 1.35f).OnComplete (delegate() { 
			setYCam(rotY); 
		});
		buttonRot.SetActive (true);
		if (isAnimTgnIn) {
			charaCam.transform.GetChild (0).DOLocalMoveY (-2.41f, 0.5f, false);
			isAnimTgnIn = false;
		}
	}

	/// <summary>
	/// Final step of the camera tweens: turns manual rotation back on, clears isAnimCam and
	/// recentres CameraRotate on the yaw the tween ended at.
	/// </summary>
	void setYCam (float rotY)
	{
		charaCam.GetComponent<CameraRotate> ().enabled = true;
		isAnimCam = false;
		charaCam.GetComponent<CameraRotate> ().centerRotateY (rotY);
	}

	/// <summary>
	/// Hides the preview and both highlights, then swaps to the next player. BackFromDrop calls it
	/// at the end of every drop that does not end the game.
	/// </summary>
	public void HideKartuAwal ()
	{
		lightDrop0.SetActive (false);
		lightDrop1.SetActive (false);
		kartuAwal.SetActive (false);
		GlobalVarMultiS.swapPlayer ();
	}

	/// <summary>
	/// Picks a tile automatically: the first one in hand order that can be played. With four
	/// players the opening needs 0|0; with fewer it needs the exact starting pair. Later, any tile
	/// still in hand that shares a value with either end qualifies. The pick goes through CekKartu
	/// and then AutoDrop, which confirms it.
	/// </summary>
	void cekKartuInHandPlayer ()
	{
		int nka = posDrop0.GetComponent<KartuDiArena> ().nilai;
		int nkb = posDrop1.GetComponent<KartuDiArena> ().nilai;
		LogS.instance.displayLog ("\njumlahkartu pemain" + GlobalVarMultiS.turnPlayerKe + " : " + GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe].Count);
		int i = 0;
		for (i = 0; i < GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe].Count; i++) {
			int ktA = 0, ktB = 0;
			ktA = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [i] [0];
			ktB = GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe] [i] [1];
			if (GlobalVarMultiS.totPemain == 4) {
				if (GlobalVarMultiS.dropKe == 0) {
					if (ktA == 0 && ktB == 0) {
						kartuClickKe = i;
						CekKartu ();
						AutoDrop ();
						break;
					}
				} else {
					LogS.instance.displayLog ("\nNKA: " + nka + " = KTA: " + ktA + "NKB: " + nkb + " : KTB: " + ktB);
					if (nka == ktA || nka == ktB || nkb == ktA || nkb == ktB) {
						if (GlobalVarMultiS.arrKPlayer [GlobalVarMultiS.turnPlayerKe, i]) {
							LogS.instance.displayLog ("\nclickKartuKe: " + i);
							kartuClickKe = i;
							CekKartu ();
							AutoDrop ();
							break;
						}
					}
				}
			} else {
				if (GlobalVarMultiS.dropKe == 0) {
					if (ktA == nka && ktB == nkb) {
						kartuClickKe = i;
						CekKartu ();
						AutoDrop ();
						break;
					}
				} else {
					LogS.instance.displayLog ("\nNKA: " + nka + " = KTA: " + ktA + "NKB: " + nkb + " : KTB: " + ktB);
					if (nka == ktA || nka == ktB || nkb == ktA || nkb == ktB) {
						if (GlobalVarMultiS.arrKPlayer [GlobalVarMultiS.turnPlayerKe, i]) {
							LogS.instance.displayLog ("\nclickKartuKe: " + i);
							kartuClickKe = i;
							CekKartu ();
							AutoDrop ();
							break;
						}
					}
				}
			}
		}

		// i equals the hand size only when the loop ran without a break. The pass is issued and
		// broadcast here only for a robot seat played by this client.
		if (cekPemainRobotDanSiapaSuperUser (GlobalVarMultiS.turnPlayerKe) && i == GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe].Count) {
			Debug.Log ("ga ada kartu yg bisa ditaruh");
			fungsiPass ();
			GplusMultiS.Instance.BroadCastPass ();
		}
	}

	/// <summary>
	/// True when the seat is a robot and this client is the super user, which makes this client
	/// responsible for that seat's moves, score posting and broadcasts.
	/// </summary>
	public bool cekPemainRobotDanSiapaSuperUser (int ke)
	{
		return GlobalVarMultiS.isRobot [ke] && GlobalVarMultiS.superUserKe == noPemain;
	}

	/// <summary>
	/// The tile object is hidden only in the local avatar's hand. The removal is recorded in
	/// GlobalVarMultiS for any seat.
	/// </summary>
	void hideKartuInHand ()
	{
		if (noPemain == GlobalVarMultiS.turnPlayerKe) {
			playerKe [noPemain].transform.GetChild (0).GetChild (kartuClickKe).gameObject.SetActive (false);
		}
		GlobalVarMultiS.hideKartuInHandPlayer (GlobalVarMultiS.turnPlayerKe, kartuClickKe);
	}

	/// <summary>
	/// Counts the tiles still in the turn player's hand. At zero the game is over and the finale
	/// camera plays. Otherwise BackFromDrop closes the drop and advances the turn.
	/// </summary>
	void HabisGa ()
	{
		int jumlahKartuInHand = 0;
		for (int i = 0; i < GlobalVarMultiS.arrPlayer [GlobalVarMultiS.turnPlayerKe].Count; i++) {
			if (GlobalVarMultiS.arrKPlayer [GlobalVarMultiS.turnPlayerKe, i]) {
				jumlahKartuInHand++;
			}
		}
		LogS.instance.displayLog ("\ncek sisa kartu di tangan: " + jumlahKartuInHand);
		if (jumlahKartuInHand == 0) {
			LogS.instance.displayLog ("\nMENANG!");
			GlobalVarMultiS.isGameKelar = true;
			animCamKelar ();
		} else {
			BackFromDrop ();
		}
	}

	/// <summary>
	/// Finale: hides the local avatar when more than one player was active, kills running camera
	/// tweens, moves the camera to a fixed overview over 2 seconds, and shows results when the
	/// field-of-view tween finishes.
	/// </summary>
	public void animCamKelar ()
	{
		isAnimCam = true;
		if (PlayerStatS.instance.totAktifPLayerMax > 1) {
			playerKe [noPemain].SetActive (false);
		}
		charaCam.transform.DOKill (false);
		charaCam.transform.DOMove (new Vector3 (0.715f, 2.300f, 0.539f), 2f, false);
		charaCam.transform.DORotate (new Vector3 (5.167f, 147.461f, -0.091f), 2f, RotateMode.Fast);
		charaCam.GetComponent<Camera>().DOFieldOfView (75f, 2.0f).OnComplete(MunculResult);
	}

	/// <summary>
	/// With several active players, GlobalVarMultiS builds the results. For a lone player, the
	/// result screen is filled directly, a score of 0 with grade 1 is posted, and the chart follows
	/// 3 seconds later.
	/// </summary>
	void MunculResult ()
	{
		if (PlayerStatS.instance.totAktifPLayerMax > 1) {
			GlobalVarMultiS.resultGame ();
		} else {
			initHasil ();
			j1NamaT.text = PlayerStatS.instance.unPemain;
			j1SkorT.text = "0";
			gradePemain++;
			StartCoroutine (fAPIs.instance.fungsiPostScore (0, PlayerStatS.instance.IDply, PlayerStatS.instance.idPemain, 0, false, gradePemain));
			StartCoroutine (fTimerToChartView);
            resTnext.SetActive(true);
        }
	}

	/// <summary>
	/// With nothing selected yet, it picks a tile: from the hand for the local seat or for a robot
	/// seat this client plays, otherwise from the received drop. In the received-drop case,
	/// CekKartuOther always sets isKlik, so the recursive call goes straight to the two confirms.
	/// If no tile can be picked, isKlik stays false and nothing is confirmed.
	/// </summary>
	public void AutoDrop ()
	{
		if (!isKlik) {
			if (noPemain == GlobalVarMultiS.turnPlayerKe) {
				cekKartuInHandPlayer ();
			} else {
				LogS.instance.displayLog("Pelayer" + GlobalVarMultiS.turnPlayerKe + " isrobot =" + GlobalVarMultiS.isRobot [GlobalVarMultiS.turnPlayerKe] + ", SU: " + GlobalVarMultiS.superUserKe + " NP: " + noPemain);
				if (cekPemainRobotDanSiapaSuperUser (GlobalVarMultiS.turnPlayerKe)) {					
					cekKartuInHandPlayer ();
				} else {
					CekKartuOther ();
					AutoDrop ();
				}
			}
		} else {
			ConfirmDropKartu ();
			ConfirmDropKartu ();
		}
	}

	/// <summary>
	/// Switches to the result canvas with the score panel up and clears the texts that showHasil
	/// fills.
	/// </summary>
	public void initHasil ()
	{
		canvasUI.SetActive (false);
		canvasPlay.SetActive (false);
		canvasResult.SetActive (true);

        resPanChart.SetActive(false);
        resPanSkor.SetActive(true);

        j1NamaT.text = string.Empty;
		j1SkorT.text = string.Empty;
		hasilT.text = string.Empty;
	}

	/// <summary>
	/// Adds one finishing place to the result screen: ke 0 is the winner's line, later places are
	/// appended to hasilT. Only the super-user client posts scores, with grades from the two
	/// counters. When the line is the local human player's, grade 1 leads to the chart and any
	/// other grade shows the back button.
	/// </summary>
	public void showHasil (int ke, string nama, int skor)
	{		
		string cekRobot = string.Empty;
		if (GlobalVarMultiS.isRobotSort [ke]) {//deteksi robot
			cekRobot = "(R)";
			gradeRobot--;
			if (GlobalVarMultiS.superUserKe == noPemain)
				StartCoroutine (fAPIs.instance.fungsiPostScore (ke, GlobalVarMultiS.IDplySort [ke], GlobalVarMultiS.IDPlayerSort [ke], GlobalVarMultiS.skorPlayerSort0 [ke], GlobalVarMultiS.isRobotSort [ke], gradeRobot));
		} else {
			cekRobot = string.Empty;
			gradePemain++;
			if (GlobalVarMultiS.superUserKe == noPemain)
				StartCoroutine (fAPIs.instance.fungsiPostScore (ke, GlobalVarMultiS.IDplySort [ke], GlobalVarMultiS.IDPlayerSort [ke], GlobalVarMultiS.skorPlayerSort0 [ke], GlobalVarMultiS.isRobotSort [ke], gradePemain));
		}
		if (ke == 0) {
			j1NamaT.text = nama + " " + cekRobot;//sebagai juara satu
			j1SkorT.text = skor.ToString ();
		} else {
			hasilT.text += nama + " = " + skor + " " + cekRobot + "\n";
		}
		LogS.instance.displayLog ("\nnama: " + nama + ", UnamePemain: " + GlobalVarMultiS.usernamePlayer [noPemain]);
		// Matching by username alone would also catch a robot seat carrying the same name, so
		// robot lines are excluded.
		if (nama == GlobalVarMultiS.usernamePlayer [noPemain] && !GlobalVarMultiS.isRobotSort [ke]) {//deteksi pemain sendiri
			LogS.instance.displayLog ("\nJuara: " + ke);
			juaraPemain = gradePemain;//deteksi juara berapa
			if (juaraPemain == 1) {
				StartCoroutine (fTimerToChartView);
                resTnext.SetActive(true);
            } else {
				PlayerStatS.instance.isCountDownOut2 = true;
                resTback.SetActive(true);
            }
		}
	}

	void OnApplicationFocus (bool hasFocus)
	{
	}

	/// <summary>
	/// Going to the background counts as leaving: the "DC" notice loads the menu after two seconds.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			animCanvasInfoIn ("Kamu dianggap keluar dari permainan karena membuka aplikasi lain", "DC");
		}
	}

	/// <summary>
	/// Clears both wait flags before loading the menu, so the next visit starts its countdowns
	/// afresh.
	/// </summary>
	public void backToMenuS ()
	{
		PlayerStatS.instance.isCountDownOut = false;
		PlayerStatS.instance.isCountDownOut2 = false;
		SceneManager.LoadScene ("MenuS");
	}

	public void LeftRoom ()
	{
		GplusMultiS.Instance.LeftRoom ();
	}

	public void ClosePauseScene ()
	{
		canvasPause.SetActive (false);
	}

	public void showStatusPemain ()
	{
		canvasStatusPemain.SetActive (true);
		canvasStatusPemain.GetComponent<statusInGame> ().animIn ();
	}

	public void hideStatusPemain ()
	{
		canvasStatusPemain.SetActive (false);
	}

	public void notifErrorConnectRoom ()
	{
		StartCoroutine (fungsiUlangScene ());
	}

	/// <summary>
	/// Shows the rebuild message for 3 seconds, then reloads LoadingS.
	/// </summary>
	IEnumerator fungsiUlangScene ()
	{
		LogS.instance.displayLogLoading ("Room gagal dibuat, room akan dibuat ulang");
		yield return new WaitForSeconds (3);
		SceneManager.LoadScene ("LoadingS");
	}

	/// <summary>
	/// Shows a message that pops from 0.2 scale with a bounce and schedules infoClose after 2
	/// seconds. The code decides what infoClose then does. Each call adds another scheduled
	/// infoClose, and infoClose cancels all pending ones.
	/// </summary>
	public void animCanvasInfoIn (string err, string code)
	{
		LogS.instance.displayLog ("\nShow notif Error");
		canvasInfo.SetActive (true);
		codeErr = code;
		Invoke ("infoClose", 2);
		GameObject tempInfo = canvasInfo.transform.GetChild (1).gameObject;
		tempInfo.transform.GetChild (0).GetComponent<Text> ().text = err;
		tempInfo.GetComponent<RectTransform> ().DOKill (false);
		tempInfo.GetComponent<RectTransform> ().localScale = new Vector3 (.2f, 0.2f, 0.2f);
		tempInfo.GetComponent<RectTransform> ().DOScale (new Vector3 (1f, 1f, 1f), 0.75f).SetEase (Ease.OutBounce, 5f, 2.5f);
	}

	/// <summary>
	/// "DC" and "LATE" go to the menu, "NW" hides the notice and resumes play, and "WN" opens the
	/// bonus-coin canvas. "IA" chains a second warning as "IA2", which falls to the last branch and
	/// just hides. Any other code only hides the notice.
	/// </summary>
	public void infoClose ()
	{
		if (codeErr == "DC" || codeErr == "LATE") {
			SceneManager.LoadScene ("MenuS");
			CancelInvoke ("infoClose");
		} else if (codeErr == "NW") {
			canvasInfo.SetActive (false);
			isNotifConnectShow = false;
			isMulai = true;
			CancelInvoke ("infoClose");
		} else if (codeErr == "WN") {
			canvasInfo.SetActive (false);
			PlayerStatS.instance.tipeBonusCoin = 0;
			PlayerStatS.instance.jumBonusCoin = 0;
			canvasPrice.SetActive (true);
			canvasPrice.GetComponent<BonusCoinS> ().showBonus (1);
			CancelInvoke ("infoClose");
		} else if (codeErr == "IA") {
			animCanvasInfoIn ("Dilarang meminimize atau membuka aplikasi lain saat ini.", "IA2");
			CancelInvoke ("infoClose");
			Invoke ("infoClose", 2f);
		} else {
			canvasInfo.SetActive (false);
			CancelInvoke ("infoClose");
		}
	}

	/// <summary>
	/// Waits 3 seconds on the score panel before moving on to the chart panel.
	/// </summary>
	IEnumerator timerToChartView ()
	{
		yield return new WaitForSeconds (3);
		showNextResultCanvas ();
	}

	public void stopTimerToCanvasView ()
	{
		StopCoroutine (fTimerToChartView);
	}

	/// <summary>
	/// Swaps the score panel for the chart panel. In mode 1 it loads the player's picture, shows
	/// the back button and raises a "WN" notice, which opens the bonus canvas. Otherwise it shows
	/// loading and waits for the chart.
	/// </summary>
	public void showNextResultCanvas ()
	{
        resPanChart.SetActive(true);
        resPanSkor.SetActive(false);
		if (PlayerStatS.instance.IDtmode == 1) {
			StartCoroutine (fAPIs.instance.getProfPictAllPlayer (0, PlayerStatS.instance.FBidPemain, 2));
			resTback2.SetActive (true);
			animCanvasInfoIn ("Selamat!!!\nKamu telah menjadi juara 1 di kompetisi ini..", "WN");
		} else {
			canvasLoading.SetActive (true);
			LogS.instance.displayLogLoading ("Menunggu para juara\ndari meja lain..");
			fAPIs.isKelar = false;
			StartCoroutine (fAPIs.instance.fungsiShowChartKomp ());
		}
	}

	/// <summary>
	/// Clears isKelar and fetches the competition chart again.
	/// </summary>
	public void CekForNextGame ()
	{
		fAPIs.isKelar = false;
		StartCoroutine (fAPIs.instance.fungsiShowChartKomp ());
	}
}

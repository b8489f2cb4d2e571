/*
 * Runs a four-seat single-player match in which each card carries two values and is laid against
 * one of two open ends on the table; GlobalVarSingleS holds the shared hands, turn index, drop
 * count and game-over flag. Awake and Start call GlobalVarSingleS.AcakKartu, put the local player
 * in exactly one random seat with the camera attached to it, build the preview card and open the
 * first turn with mulaiJalan. Each turn, mulaiJalan sets a countdown, and fungsiAnimKartuChosen
 * either lifts the playable cards or announces a pass; when the countdown runs out, Update plays
 * for that seat. A drop goes from CekKartu or ClickHead (which show the kartuAwal preview) to two
 * ConfirmDropKartu calls and then HabisGa, which either ends the game or goes through BackFromDrop
 * and HideKartuAwal to GlobalVarSingleS.swapPlayer. Camera moves between the seat view and a
 * top-down table view are DOTween animations that switch CameraRotate off while they run.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;

public class PlaySingleS : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can reach it only once this object has awoken; loading
	/// the scene again reassigns it.
	/// </summary>
	public static PlaySingleS instance; //jika dipanggil di script lain
	/// <summary>
	/// isKlik is set once a chosen card has passed the checks and the preview is shown. isKlik1
	/// arms the confirm step: the first ConfirmDropKartu call only sets it, and the second places
	/// the card. BackFromDrop clears both.
	/// </summary>
	public bool isKlik, isKlik1;
	public GameObject charaCam;
	/// <summary>
	/// Preview card built in Start and hidden until a card is chosen; its first child holds
	/// NilaiKartu, and that child's children 2 to 5 are the anchors the open ends and look-at
	/// markers are moved to.
	/// </summary>
	public GameObject kartuAwal;
	/// <summary>
	/// Prefab cloned once for each confirmed drop, just above the preview's card.
	/// </summary>
	public GameObject kartuDrop;
	public GameObject canvasUI, canvasPlay, canvasResult, canvasPause, canvasStatusPemain;
	//
	public UnityEngine.UI.Text j1NamaT, j1SkorT;
	public UnityEngine.UI.Text hasilT, passT;
	/// <summary>
	/// The two open ends. KartuDiArena.nilai on each is the value a card must match there, and
	/// animCharaCamIn frames the camera on the midpoint between them.
	/// </summary>
	public GameObject posDrop0, posDrop1;
	public GameObject lookAtA0, lookAtA1;
	/// <summary>
	/// Markers shown at each end the chosen card fits; ClickHead copies a marker's transform onto
	/// the preview.
	/// </summary>
	public GameObject lightDrop0, lightDrop1;

	// player
	public GameObject[] playerKe;
	public GameObject buttonRot;
	/// <summary>
	/// True while the camera looks down on the table; fungsiAnimKartuChosen and tombolBack branch
	/// on it.
	/// </summary>
	public bool isLookMeja;
	/// <summary>
	/// Set only by LookMeja, so BackFromDrop can tell a table view the player asked for from one
	/// opened by the start of their turn.
	/// </summary>
	bool isMejaClicked;
	public GameObject posPlayer;
	public GameObject avatarObj;
	public GameObject mejaObj;
	public Image barTimer;
	public ParticleSystem efekDrop;
	/// <summary>
	/// Update's countdown stays off until mulaiJalan first sets this.
	/// </summary>
	bool isMulai;
	/// <summary>
	/// Divisor for the timer bar; mulaiJalan only ever sets it to 10 or to a rounded value from 2
	/// to 5, so it is never zero.
	/// </summary>
	float timerTurnMax = 10f;
	float timerTurn = 10f;
	/// <summary>
	/// Filled in buat with the local seat's camera view; animCharaCamOut and animCharaCamNextTurn
	/// fly back to it.
	/// </summary>
	private Vector3 posCamAwal;
	private Quaternion rotCamAwal;
	public bool isPlayerCreate;
	/// <summary>
	/// Holds the countdown in Update while the pass text is animating; fungsiAnimPassKelar2 clears
	/// it.
	/// </summary>
	bool delayPass;
	/// <summary>
	/// Seat index of the local player, set in buat.
	/// </summary>
	public int noPemain;
	int nilaiKartuArenaAtas, nilaiKartuArenaBawah;
	int nilaiKartuDitanganAtas, nilaiKartuDitanganBawah;
	/// <summary>
	/// Index of the chosen card in the current turn player's hand, read by CekKartu,
	/// ShowKartuDiAwal, ConfirmDropKartu and hideKartuInHand.
	/// </summary>
	public int kartuClickKe;
	/// <summary>
	/// Set when the countdown reaches zero so Update starts only one automatic drop per turn;
	/// mulaiJalan resets it.
	/// </summary>
	public bool isDropProses;
	/// <summary>
	/// True while animTgn has lowered the hand; every restore moves the hand back to the absolute
	/// local y of -2.41 that buat gives it.
	/// </summary>
	public bool isAnimTgnIn = false;
	public bool isAnimCam = false;
	// Use this for initialization

	void Awake(){
		instance = this;
		// AcakKartu runs here, before Start, so whatever it prepares in GlobalVarSingleS exists
		// before buat reads arrPlayer for the local hand.
		canvasPlay.SetActive(false);
		GlobalVarSingleS.AcakKartu ();
	}

	void Start () {
		// Tween recycling off, safe mode on, and only errors logged.
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
		createPlayer ();

		// The preview is created at a fixed spot on the table, turned 90 degrees about Y,
		// initialised and then hidden. mulaiJalan comes last because fungsiAnimKartuChosen needs
		// playerKe and noPemain set.
		kartuAwal = Instantiate(Resources.Load("Card/KartuDrop"), new Vector3 (0, 0.658f, 1.482f), Quaternion.Euler ( new Vector3 (0, 90, 0))) as GameObject;
		kartuAwal.AddComponent<KartuDropS> ();
		kartuAwal.GetComponent<KartuDropS> ().InitAwal ();
		kartuAwal.SetActive (false);
		mulaiJalan ();
	}

	void createPlayer(){
		
		// Each seat has a 3-in-5 chance of becoming the local player until one has, and seat 3 is
		// forced if none has yet, so exactly one buat call happens: seat 0 with 0.6, seat 1 with
		// 0.24, seat 2 with 0.096 and seat 3 with 0.064.
		for (int i = 0; i < 4; i++) {
			//randomize avatar
			int randNoPemain = Random.Range(0, 5);
			if (randNoPemain < 3 && !isPlayerCreate) {
				buat (i);
			} else if (i == 3 && !isPlayerCreate) {
				buat (i);
			} else {
				// Each other seat gets a random avatar from the "multi" set. Even avatar ids take
				// the name from namaCowo and odd ids from namaCewe, in both cases at the seat's
				// own index.
				int randomAV = fungsiRandomAV ();
				GameObject tPlayer = Instantiate (Resources.Load ("Chara/multi/Avatar" + randomAV), posPlayer.transform.GetChild (i).position, posPlayer.transform.GetChild (i).rotation) as GameObject;

				GlobalVarSingleS.avatarPlayer [i] = randomAV;

				Debug.Log ("av" + i + ": " + GlobalVarSingleS.avatarPlayer [i]);
				if (randomAV == 0 || randomAV == 2 || randomAV == 4) {
					GlobalVarSingleS.namaPlayer[i] = GlobalVarSingleS.namaCowo [i];
				} else if (randomAV == 1 || randomAV == 3 || randomAV == 5) {
					GlobalVarSingleS.namaPlayer[i] = GlobalVarSingleS.namaCewe [i];
				}

				playerKe [i] = tPlayer;

				// The same avatar id picks the sprite shown on this seat's ListPictFBS.
				tPlayer.transform.GetChild (0).GetChild (0).GetComponent<ListPictFBS> ().changeSprite (randomAV);
			}
		}
		     
	}

	/// <summary>
	/// Random.Range(0, 100) gives 0 to 99, and the thresholds work out to 84, 68, 52, 36 and 20.
	/// Values 0 to 20 give avatar 0 (21%), avatars 1 to 4 each get 16 values (16% each), and 85 to
	/// 99 give avatar 5 (15%). For example, 60 is above 52, so it gives 3.
	/// </summary>
	int fungsiRandomAV(){
		int randAv = Random.Range (0, 100);
		if (randAv > 84) {
			return 5;
		} else if (randAv > 84 - 16) {
			return 4;
		} else if (randAv > 68 - 16) {
			return 3;
		} else if (randAv > 52 - 16) {
			return 2;
		} else if (randAv > 36 - 16) {
			return 1;
		}
		return 0;
	}

	void buat(int i){
		isPlayerCreate = true;
		// The local seat loads from the "single" set using PlayerStatS's avatar and name.
		GameObject tPlayer = Instantiate (Resources.Load ("Chara/single/Avatar" + PlayerStatS.instance.Avatar), posPlayer.transform.GetChild (i).position, posPlayer.transform.GetChild (i).rotation) as GameObject;
		playerKe [i] = tPlayer;
		noPemain = i;
		GlobalVarSingleS.namaPlayer [noPemain] = PlayerStatS.instance.unPemain;
		GlobalVarSingleS.avatarPlayer [i] = PlayerStatS.instance.Avatar;
		//set cam
		posCamAwal = new Vector3(playerKe[i].transform.position.x, charaCam.transform.position.y, playerKe[i].transform.position.z);
		rotCamAwal.eulerAngles = new Vector3(21.32f, posPlayer.transform.GetChild(i).eulerAngles.y, posPlayer.transform.GetChild(i).eulerAngles.z);
		float lebarCamKe = 1.1f;
		// The camera is pulled 1.1 units behind the seat along the axis that seat faces: seat 0
		// along -z, seat 1 along -x, seat 2 along +z and seat 3 along +x.
		if(i == 0){
			charaCam.transform.position = new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z - lebarCamKe);
		}else if(i == 1){
			charaCam.transform.position = new Vector3(posCamAwal.x - lebarCamKe, posCamAwal.y, posCamAwal.z);
		}else if(i == 2){
			charaCam.transform.position = new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z + lebarCamKe);
		}else if(i == 3){
			charaCam.transform.position = new Vector3(posCamAwal.x + lebarCamKe, posCamAwal.y, posCamAwal.z);
		}

		charaCam.transform.eulerAngles = rotCamAwal.eulerAngles;
		// Read again after the offset so posCamAwal holds the shifted camera position, not the
		// seat position.
		posCamAwal = charaCam.transform.position;
		charaCam.GetComponent<CameraRotate>().initAwalRotX(rotCamAwal.eulerAngles.x, rotCamAwal.eulerAngles.y);
		// The avatar is parented to the camera so the hand in its first child follows every camera
		// move; animTgn and the restore code move that child.
		tPlayer.transform.SetParent(charaCam.transform);
		tPlayer.transform.localPosition = new Vector3(0,-2.41f,0.99f);
		tPlayer.transform.localRotation = Quaternion.Euler(new Vector3(-12.9f,0,0));

		//set karty di tangan, di script ini bukan di class player, soalnya pemain lain ga ada kartu
		for (int j = 0; j < tPlayer.transform.GetChild (0).childCount; j++) {
			tPlayer.transform.GetChild (0).GetChild (j).gameObject.AddComponent<CardInHand> ().chara = tPlayer;

			tPlayer.transform.GetChild (0).GetChild (j).GetComponent<NilaiKartu> ()
				.nilaiKartu (GlobalVarSingleS.arrPlayer [i] [j] [0], GlobalVarSingleS.arrPlayer [i] [j] [1]);
		}

	}

	// Jalanan turn
	public void mulaiJalan(){
		isMulai = true;
		isDropProses = false;
		if (GlobalVarSingleS.turnPlayerKe != noPemain) {
			// Other seats get a rounded random turn length. For example, 3.6 rounds to 4, so the
			// bar drains over 4 seconds. The local player gets 10 seconds.
			float randTime = Random.Range (2f, 5f);
			Debug.Log ("randTime: " + Mathf.Round (randTime));
			timerTurnMax = Mathf.Round(randTime);
			timerTurn = Mathf.Round(randTime);
		} else {
			timerTurnMax = 10f;
			timerTurn = 10f;
		}
		avatarObj.GetComponent<avatarIcon> ().displayAvatar(GlobalVarSingleS.turnPlayerKe, GlobalVarSingleS.avatarPlayer[GlobalVarSingleS.turnPlayerKe], GlobalVarSingleS.namaPlayer[GlobalVarSingleS.turnPlayerKe]);
		// May zero the timer and start a pass before the turn icon updates below.
		fungsiAnimKartuChosen ();
		canvasUI.transform.GetChild (1).GetChild (0).GetComponent<IconTurnerS> ().posKe (GlobalVarSingleS.turnPlayerKe,noPemain);
	}

	//dipanggil lagi ketika klik confirm 'DROP' ataupun saat click balik bagian kanan untuk 'BATAL'
	void fungsiAnimKartuChosen(){
		int posAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		int posBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;
		int isBisa = 0;
		for (int j = 0; j < GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe].Count; j++) {
			int radA = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [j] [0];
			int radB = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [j] [1];

			if (posAtas == radA || posAtas == radB || posBawah == radA || posBawah == radB) {
				if (GlobalVarSingleS.arrKPlayer [GlobalVarSingleS.turnPlayerKe, j]) {//kartu masih di tangan

					//ketika posisi teratas belum ditentukan
					if (GlobalVarSingleS.dropKe == 0) {
						if (posAtas == radA && posBawah == radB) {//2, 2 = 3, 3
							isBisa++;
							Vector3 cardLocalPos = playerKe [noPemain].transform.GetChild (0).GetChild (j).localPosition;
							if (GlobalVarSingleS.turnPlayerKe == noPemain) {
								playerKe [noPemain].transform.GetChild (0).GetChild (j).DOLocalMove (new Vector3 (cardLocalPos.x, cardLocalPos.y + 0.03f, cardLocalPos.z + 0.02f), 1f);
							}
						}
					} else {//ketika posisi tengah sudah ditentukan
						isBisa++;
						Vector3 cardLocalPos = playerKe [noPemain].transform.GetChild (0).GetChild (j).localPosition;
						if (GlobalVarSingleS.turnPlayerKe == noPemain) {
							playerKe [noPemain].transform.GetChild (0).GetChild (j).DOLocalMove (new Vector3 (cardLocalPos.x, cardLocalPos.y + 0.03f, cardLocalPos.z + 0.02f), 1f);
						}
					}
				}
			}
		}

		// No playable card means a pass. timerTurn is zeroed, and delayPass keeps Update from
		// acting on it while the text slides up 90 over one second, then fades out in
		// fungsiAnimPassKelar, and only then does fungsiAnimPassKelar2 hand the turn on.
		if (isBisa == 0) {//jika ga ada kartu yang bs di taruh, maka pemain itu Pass
			delayPass = true;
			timerTurn = 0;
			Debug.Log ("ga ada kartu yg bisa ditaruh");
			passT.gameObject.SetActive (true);
			passT.text = GlobalVarSingleS.namaPlayer [GlobalVarSingleS.turnPlayerKe] + " pass !!";
			passT.rectTransform.DOAnchorPos (new Vector2 (0, 90), 1).OnComplete (() => fungsiAnimPassKelar ());
		} else if (GlobalVarSingleS.turnPlayerKe == noPemain) {
			isLookMeja = true;
			animCharaCamIn ();
		} else if (!isLookMeja) {
			animCharaCamNextTurn (); 
		}
	}

	void fungsiAnimPassKelar(){
		passT.DOFade (0, 0.5f).OnComplete(() => fungsiAnimPassKelar2 ());
	}
	void fungsiAnimPassKelar2(){
		// Alpha, visibility and position are restored so the next pass can run the same animation
		// from the start.
		passT.DOFade (1, 0);
		passT.gameObject.SetActive (false);
		passT.rectTransform.anchoredPosition = new Vector2 (0, 0);
		delayPass = false;
		GlobalVarSingleS.isAutoDrop = false;
		GlobalVarSingleS.PlayerCantDropf ();
		// swapPlayer runs only if the game is still not over after PlayerCantDropf.
		if (!GlobalVarSingleS.isGameKelar) {
			GlobalVarSingleS.swapPlayer ();
		}
	}

	/// <summary>
	/// Puts each local hand card back to y -0.011 and z 0.023, keeping its x, which undoes the lift
	/// from fungsiAnimKartuChosen.
	/// </summary>
	void fungsiAnimKartuChosenBack(){//ketika pemain click back barulah kartu kembali memargin bawah
		for (int j = 0; j < GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe].Count; j++) {
			Vector3 cardLocalPos = playerKe [noPemain].transform.GetChild (0).GetChild (j).localPosition;
			playerKe [noPemain].transform.GetChild (0).GetChild (j).localPosition = new Vector3 (cardLocalPos.x, -0.011f, 0.023f);
		}
	}

	// Update is called once per frame
	void Update () {
		// Escape is also what Unity reports for the Android back button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			tombolBack ();
		}

		// The countdown runs only after the first turn has started, and not while a drop is in
		// progress, after the game is over, or during a pass.
		if (isMulai && !isDropProses && !GlobalVarSingleS.isGameKelar && !delayPass) {
			if (timerTurn > 0) {
				timerTurn -= Time.deltaTime;
				// The cast truncates, so the warning fires on every frame once fewer than three
				// seconds remain; for example, 2.7 becomes 2.
				if ((int)timerTurn == 2 || (int)timerTurn == 1 || (int)timerTurn == 0) {
					avatarObj.GetComponent<avatarIcon> ().fTimeRunOut ();
				}
			} else {
				Debug.Log ("pemain" + GlobalVarSingleS.turnPlayerKe + " turn finished");

				// Set before acting so this branch runs once per turn. The local seat plays
				// through AutoDrop, and other seats play through their AnimDrop.
				isDropProses = true;
				GlobalVarSingleS.isAutoDrop = true;
				if (GlobalVarSingleS.turnPlayerKe == noPemain) {
					AutoDrop ();
				} else {
					playerKe [GlobalVarSingleS.turnPlayerKe].GetComponent<AnimAvatar> ().AnimDrop ();
				}
			}
			// For example, 7.5 seconds left out of 10 fills the bar to 0.75.
			barTimer.fillAmount = timerTurn / timerTurnMax;
		}
	}

	/// <summary>
	/// Does nothing once the game is over. In the table view during another seat's turn, back
	/// leaves the table; otherwise it toggles the pause canvas and plays its intro only when
	/// opening it.
	/// </summary>
	void tombolBack(){
		if (!GlobalVarSingleS.isGameKelar) {
			if (isLookMeja) {
				if (noPemain != GlobalVarSingleS.turnPlayerKe) {
					tombolBackClicked ();
				} else {
					if (!canvasPause.activeSelf) {
						canvasPause.SetActive (true);
						canvasPause.GetComponent<PauseS> ().animIn ();
					} else {
						canvasPause.SetActive (false);
					}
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
	}

	//bagian anim player cam++
	public void tombolBackClicked(){
		// Blocked while a card is chosen, so the preview can't be left behind on screen.
		if (!isKlik) {
			canvasUI.transform.GetChild (1).gameObject.SetActive (false);
			animCharaCamOut ();
			isLookMeja = false;
			isMejaClicked = false;
		}
	}

	/// <summary>
	/// Acts only when a card has been chosen. On the local turn it returns to the seat view unless
	/// the table view came from LookMeja, in which case it restores the hand and reframes the
	/// table. It always lowers the lifted cards and clears both click flags, and it ends in
	/// HideKartuAwal, which calls swapPlayer.
	/// </summary>
	public void BackFromDrop(){
		if (isKlik) {
			canvasPlay.SetActive (false);
			if (GlobalVarSingleS.turnPlayerKe == noPemain) {
				if (!isMejaClicked) {
					canvasUI.transform.GetChild (1).gameObject.SetActive (false);
					animCharaCamOut ();
					isLookMeja = false;
				} else {
					canvasUI.transform.GetChild (1).gameObject.SetActive (true);
					if (isAnimTgnIn) {
						charaCam.transform.GetChild (0).DOLocalMoveY (-2.41f, 0.5f);
						isAnimTgnIn = false;
					}
					animCharaCamIn ();
				}
				fungsiAnimKartuChosenBack ();
			} else {
				if (isMejaClicked) {
					animCharaCamIn ();
				}
			}
			GlobalVarSingleS.isAutoDrop = false;
			isKlik = false;
			isKlik1 = false;
			HideKartuAwal ();
		}
	}

	/// <summary>
	/// Only enters the table view; marks isMejaClicked so BackFromDrop keeps that view afterwards.
	/// </summary>
	public void LookMeja(){
		if (!isLookMeja) {
			isMejaClicked = true;
			canvasUI.transform.GetChild (1).gameObject.SetActive (true);
			animCharaCamIn ();
			isLookMeja = true;
		}
	}
		
	/// <summary>
	/// Two calls are needed: the first only sets isKlik1, and the second places the card, which is
	/// why AutoDrop calls this twice.
	/// </summary>
	public void ConfirmDropKartu(){
		Debug.Log ("klik confirm " + isKlik + ", " + isKlik1);
		if (isKlik) {
			if (isKlik1) {
				SoundInGame.playSound ("DROP");

				// The placed copy sits 0.04 above the preview's card and takes the chosen card's
				// values.
				Vector3 posKartu = new Vector3(kartuAwal.transform.GetChild(0).position.x, kartuAwal.transform.GetChild(0).position.y + 0.04f, kartuAwal.transform.GetChild(0).position.z);
				GameObject kartuArena = Instantiate (kartuDrop, posKartu, kartuAwal.transform.GetChild(0).rotation);

				kartuArena.GetComponent<NilaiKartu> ().nilaiKartu(GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [0], GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [1]);

				efekDrop.transform.position = kartuArena.transform.position;
				efekDrop.time = 0f;
				efekDrop.Play ();
				// On the first drop, both ends move to the preview's anchors 2 and 3 and take its
				// top and bottom values. Later drops pick the end whose position equals the
				// preview's; Unity's Vector3 == allows only a tiny tolerance, and if neither end
				// matches, only the shared steps after this branch run.
				if (GlobalVarSingleS.dropKe == 0) { //ketika kartu pertama
					posDrop0.transform.position = kartuAwal.transform.GetChild (0).GetChild (2).position;
					posDrop1.transform.position = kartuAwal.transform.GetChild (0).GetChild (3).position;
					lookAtA0.transform.position = kartuAwal.transform.GetChild (0).GetChild (4).position;
					lookAtA1.transform.position = kartuAwal.transform.GetChild (0).GetChild (5).position;
					posDrop0.GetComponent<KartuDiArena> ().nilai = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuAtas;
					posDrop1.GetComponent<KartuDiArena> ().nilai = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuBawah;

					kartuAwal.GetComponent<KartuDropS> ().getRotatekartuArena (kartuArena, 0);
					lightDrop0.GetComponent<LightDropS> ().kartuPrev0 = kartuAwal.transform.eulerAngles.y;
					lightDrop1.GetComponent<LightDropS> ().kartuPrev1 = kartuAwal.transform.eulerAngles.y;
				} else if (posDrop0.transform.position == kartuAwal.transform.position) {// ketika di pos0
					CekNilaiKartuUntukNextPos (0);
					kartuAwal.GetComponent<KartuDropS> ().getRotatekartuArena (kartuArena, 0);
					lightDrop0.transform.position = kartuAwal.transform.GetChild (0).position;
					lightDrop0.GetComponent<LightDropS> ().kartuPrev0 = kartuAwal.transform.eulerAngles.y;
				} else if (posDrop1.transform.position == kartuAwal.transform.position) {// ketika di pos1
					CekNilaiKartuUntukNextPos (1);
					kartuAwal.GetComponent<KartuDropS> ().getRotatekartuArena (kartuArena, 1);
					lightDrop1.transform.position = kartuAwal.transform.GetChild (0).position;
					lightDrop1.GetComponent<LightDropS> ().kartuPrev1 = kartuAwal.transform.eulerAngles.y;
				}
				GlobalVarSingleS.isTouchKartu = false;
				GlobalVarSingleS.dropKe++;
				hideKartuInHand ();
				// playerCantDrop goes back to 0 after each successful drop.
				GlobalVarSingleS.playerCantDrop = 0;
				avatarObj.GetComponent<avatarIcon> ().setTimeRunOut ();
				//++Habis ga
				HabisGa ();
			} else {
				isKlik1 = true;
			}
		}
	}

	/// <summary>
	/// After a card is laid at end posKe, the end takes the card's other value and moves to the
	/// card's far anchor. For example, if end 0 has value 4 and the card is 4/6, posDrop0 moves to
	/// anchor 3 and its look-at marker to anchor 5, and its value becomes 6. For a card with both
	/// values equal to the end's value, only the value is set, and the end stays where it is. If
	/// neither value matches, the value becomes 0.
	/// </summary>
	public void CekNilaiKartuUntukNextPos(int posKe){
		nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;
		int nilaiKartuAtasBelakang = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuAtas;
		int nilaiKartuBawahBelakang = kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartuBawah;

		int harusnyaJugaA = 0;
		if (posKe == 0) {//ketika yang di cek diposisi ke , ga boleh sama harimau semua, ga boleh ada sisi yg sama
			if (nilaiKartuArenaAtas == nilaiKartuAtasBelakang && nilaiKartuAtasBelakang == nilaiKartuBawahBelakang) {//harimau
				harusnyaJugaA = nilaiKartuBawahBelakang;
			} else if (nilaiKartuArenaAtas == nilaiKartuAtasBelakang) {//harimau
				posDrop0.transform.position = kartuAwal.transform.GetChild (0).GetChild (3).position;
				harusnyaJugaA = nilaiKartuBawahBelakang;
				lookAtA0.transform.position = kartuAwal.transform.GetChild (0).GetChild (5).position;
			} else if (nilaiKartuArenaAtas == nilaiKartuBawahBelakang) {//ular
				posDrop0.transform.position = kartuAwal.transform.GetChild (0).GetChild (2).position;
				harusnyaJugaA = nilaiKartuAtasBelakang;
				lookAtA0.transform.position = kartuAwal.transform.GetChild (0).GetChild (4).position;
			}
			posDrop0.GetComponent<KartuDiArena> ().nilai = harusnyaJugaA;
		} else { //posKe == 1
			if (nilaiKartuArenaBawah == nilaiKartuAtasBelakang && nilaiKartuAtasBelakang == nilaiKartuBawahBelakang) {//harimau
				harusnyaJugaA = nilaiKartuBawahBelakang;
			} else if (nilaiKartuArenaBawah == nilaiKartuAtasBelakang) {//harimau
				posDrop1.transform.position = kartuAwal.transform.GetChild (0).GetChild (3).position;
				harusnyaJugaA = nilaiKartuBawahBelakang;
				lookAtA1.transform.position = kartuAwal.transform.GetChild (0).GetChild (5).position;
			} else if (nilaiKartuArenaBawah == nilaiKartuBawahBelakang) {//ular
				posDrop1.transform.position = kartuAwal.transform.GetChild (0).GetChild (2).position;
				harusnyaJugaA = nilaiKartuAtasBelakang;
				lookAtA1.transform.position = kartuAwal.transform.GetChild (0).GetChild (4).position;
			}
			posDrop1.GetComponent<KartuDiArena> ().nilai = harusnyaJugaA;
		}
	}

	/// <summary>
	/// Accepts the chosen card by showing the preview and setting isKlik. While dropKe is 0, only a
	/// card with both values 0 is accepted. After that, the first match wins in the order top-top,
	/// top-bottom, bottom-top, bottom-bottom, so a card that fits both ends goes to end 0. For
	/// example, with ends 5 and 2, a 2/6 card fails the first two tests and matches bottom-top, so
	/// cekNilai gets 1. If nothing matches, nothing changes.
	/// </summary>
	public void CekKartu(){
		nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuDitanganAtas = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [0];
		nilaiKartuDitanganBawah = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [1];
		Debug.Log (nilaiKartuArenaAtas + ", " + nilaiKartuArenaBawah + " = " + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah);

		if (GlobalVarSingleS.dropKe == 0) {
			if (nilaiKartuDitanganAtas == 0 && nilaiKartuDitanganBawah == 0) {
				isKlik = true;
				animTgn ();
				ShowKartuDiAwal ();
			}
		} else if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas) {
			Debug.Log ("aatas=tatas");
			isKlik = true; ShowKartuDiAwal ();
			kartuAwal.GetComponent<KartuDropS> ().cekNilai (0);

		} else if (nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
			Debug.Log ("aatas=tbawah");
			isKlik = true; ShowKartuDiAwal ();
			kartuAwal.GetComponent<KartuDropS> ().cekNilai (0);

		} else if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas) {
			Debug.Log ("abawah=tatas");
			isKlik = true; ShowKartuDiAwal ();
			kartuAwal.GetComponent<KartuDropS> ().cekNilai (1);

		} else if (nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
			Debug.Log ("abawah=tbawah");
			isKlik = true; ShowKartuDiAwal ();
			kartuAwal.GetComponent<KartuDropS> ().cekNilai (1);
		}
	}

	/// <summary>
	/// Uses the same inputs as CekKartu, but instead of choosing one end it lights a marker at
	/// every end the card fits, so both markers can show and the player picks one through
	/// ClickHead.
	/// </summary>
	public void CekKartuInHandToShowLightDrop(){
		nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;
		nilaiKartuDitanganAtas = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [0];
		nilaiKartuDitanganBawah = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [1];

		Debug.Log (nilaiKartuArenaAtas + ", " + nilaiKartuArenaBawah + " = " + nilaiKartuDitanganAtas + ", " + nilaiKartuDitanganBawah);
		if (GlobalVarSingleS.dropKe == 0) {
			if (nilaiKartuDitanganAtas == 0 && nilaiKartuDitanganBawah == 0) {
				isKlik = true;
				animTgn ();
				ShowKartuDiAwal ();
			}
		} else {
			if (nilaiKartuArenaAtas == nilaiKartuDitanganAtas || nilaiKartuArenaAtas == nilaiKartuDitanganBawah) {
				Debug.Log ("aatas=tatas");
				animTgn ();
				lightDrop0.SetActive (true);
				lightDrop0.GetComponent<LightDropS> ().cekNilai (0,nilaiKartuDitanganAtas,nilaiKartuDitanganBawah);
			}
			if (nilaiKartuArenaBawah == nilaiKartuDitanganAtas || nilaiKartuArenaBawah == nilaiKartuDitanganBawah) {
				Debug.Log ("abawah=tatas");
				animTgn ();
				lightDrop1.SetActive (true);
				lightDrop1.GetComponent<LightDropS> ().cekNilai (1,nilaiKartuDitanganAtas,nilaiKartuDitanganBawah);
			}
		}

	}
		
	/// <summary>
	/// Only on the local turn: frames the table and lowers the hand 0.5 below its current local y
	/// over half a second.
	/// </summary>
	public void animTgn(){
		if (GlobalVarSingleS.turnPlayerKe == noPemain) {
			animCharaCamIn ();
			isAnimTgnIn = true;
			charaCam.transform.GetChild (0).DOLocalMoveY (((charaCam.transform.GetChild (0).transform.localPosition.y)-0.5f), 0.5f);
		}
	}

	/// <summary>
	/// Copies the chosen marker's position, rotation and card offset onto the preview, tells
	/// KartuDropS which end it is on, and passes both markers' isBalak flags whichever end was
	/// picked.
	/// </summary>
	public void ClickHead(int palaKe){
		ShowKartuDiAwal ();
		if (palaKe == 0) {//karena di pos0
			kartuAwal.transform.position = lightDrop0.transform.position;
			kartuAwal.transform.eulerAngles = lightDrop0.transform.eulerAngles;
			kartuAwal.transform.GetChild (0).localPosition = lightDrop0.transform.GetChild(0).localPosition;
			kartuAwal.GetComponent<KartuDropS>().posisiKartu = 0;
			kartuAwal.GetComponent<KartuDropS>().isBalak0 = lightDrop0.GetComponent<LightDropS> ().isBalak0;
			kartuAwal.GetComponent<KartuDropS>().isBalak1 = lightDrop1.GetComponent<LightDropS> ().isBalak1;

		} else {
			kartuAwal.transform.position = lightDrop1.transform.position;
			kartuAwal.transform.eulerAngles = lightDrop1.transform.eulerAngles;
			kartuAwal.transform.GetChild (0).localPosition = lightDrop1.transform.GetChild(0).localPosition;
			kartuAwal.GetComponent<KartuDropS>().posisiKartu = 1;
			kartuAwal.GetComponent<KartuDropS>().isBalak0 = lightDrop0.GetComponent<LightDropS> ().isBalak0;
			kartuAwal.GetComponent<KartuDropS> ().isBalak1 = lightDrop1.GetComponent<LightDropS> ().isBalak1;
		}
		kartuAwal.GetComponent<KartuDropS> ().initRotAwal ();
		animCharaCamToHead ();
		lightDrop0.SetActive (false); lightDrop1.SetActive (false);
	}

	/// <summary>
	/// Reads the values from the turn player's hand at kartuClickKe, so kartuClickKe must be set
	/// before this is called.
	/// </summary>
	public void ShowKartuDiAwal(){
		kartuAwal.SetActive (true);
		kartuAwal.transform.GetChild (0).GetComponent<NilaiKartu> ().nilaiKartu(GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [0], GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [kartuClickKe] [1]);
		canvasPlay.SetActive(true);
	}

	/// <summary>
	/// Raises the camera over the midpoint between the ends, high enough for their span to fit the
	/// view. For example, ends 1.0 apart on a 1080x1920 screen (height/width 0.5625) with a 60
	/// degree field of view give 0.5 / 0.5625 / tan 30° ≈ 1.54, so the camera sits at y 3.44
	/// looking straight down. The field of view used is Camera.main's.
	/// </summary>
	public void animCharaCamIn(){
		Debug.Log ("anim in");
		Vector3 posTengah = ((posDrop1.transform.position-posDrop0.transform.position)/2+posDrop0.transform.position);
		Vector3 localPos = posDrop1.transform.position-posDrop0.transform.position;
		float jarak = localPos.magnitude;
		float reqDistance = ((jarak / 2) / ((float)Screen.height/Screen.width))/Mathf.Tan(Camera.main.fieldOfView/2 * Mathf.Deg2Rad);
		charaCam.transform.DOMove (new Vector3 (posTengah.x , reqDistance + 1.9f, posTengah.z),1.35f);
		charaCam.transform.DORotate(new Vector3 (90, 0, 0), 1.35f);
		buttonRot.SetActive(false);
	}

	//bikin player lain berubah layer, karena layer lain digunakan oleh pemain + kartu
	void hideShowOtherPemain(int ke){
		for (int i = 0; i < 4; i++) {
			if (playerKe [i] != playerKe [noPemain]) {
				playerKe [i].layer = ke;
			}
		}
	}
	void animCharaCamToHead(){
		// Kills the camera's running tweens first so an unfinished table move or rotation does not
		// fight this half-second drop to 1.4 above the preview's card.
		charaCam.transform.DOKill ();
		charaCam.transform.DOMove (new Vector3(kartuAwal.transform.GetChild(0).position.x , 1.4f, kartuAwal.transform.GetChild(0).position.z),0.5f);
	}

	/// <summary>
	/// CameraRotate is switched off for the 1.35 second flight so it doesn't override the tween;
	/// setYCam turns it back on when the field of view tween to 58 finishes.
	/// </summary>
	public void animCharaCamOut(){
		charaCam.GetComponent<CameraRotate> ().enabled = false;
		isAnimCam = true;
		charaCam.transform.DOMove (new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z),1.35f);
		charaCam.transform.DORotate (new Vector3 (rotCamAwal.eulerAngles.x, rotCamAwal.eulerAngles.y, rotCamAwal.eulerAngles.z), 1.35f);
		charaCam.GetComponent<Camera> ().DOFieldOfView (58f, 1.35f).OnComplete (() => setYCam (rotCamAwal.eulerAngles.y));
		buttonRot.SetActive (true);
		if (isAnimTgnIn) {
			charaCam.transform.GetChild (0).DOLocalMoveY (-2.41f, 0.5f);
			isAnimTgnIn = false;
		}
	}

	/// <summary>
	/// Points the camera at the seat whose turn it is, with seat numbers wrapping 0 to 3. The seat
	/// before the local one uses CameraRotate.terbesar, the seat after it uses terkecil, and the
	/// opposite seat uses the seat's own yaw. For example, with noPemain 0, seat 3 is before, seat
	/// 1 is after, and seat 2 is opposite.
	/// </summary>
	public void animCharaCamNextTurn(){
		float rotY = 0;
		int noPemainBlkg = noPemain - 1;
		int noPemainDpn = noPemain + 1;
		if (noPemainBlkg < 0) {
			noPemainBlkg = 3;
		}
		if (noPemainDpn > 3) {
			noPemainDpn = 0;
		}
		if (GlobalVarSingleS.turnPlayerKe == noPemainBlkg) {
			rotY = charaCam.GetComponent<CameraRotate> ().terbesar;
		} else if (GlobalVarSingleS.turnPlayerKe == noPemainDpn) {
			rotY = charaCam.GetComponent<CameraRotate> ().terkecil;
		} else {
			rotY = rotCamAwal.eulerAngles.y;
		}

		charaCam.GetComponent<CameraRotate> ().enabled = false;
		isAnimCam = true;
		charaCam.transform.DOMove (new Vector3(posCamAwal.x, posCamAwal.y, posCamAwal.z),1.35f);
		charaCam.transform.DORotate (new Vector3 (rotCamAwal.eulerAngles.x, rotY, rotCamAwal.eulerAngles.z), 1.35f);
		charaCam.GetComponent<Camera> ().DOFieldOfView (58f, 1.35f).OnComplete (() => setYCam (rotY));
		buttonRot.SetActive (true);
		if (isAnimTgnIn) {
			charaCam.transform.GetChild (0).DOLocalMoveY (-2.41f, 0.5f);
			isAnimTgnIn = false;
		}
	}
		
	/// <summary>
	/// Hands control back to CameraRotate, centred on the yaw the tween ended at.
	/// </summary>
	void setYCam(float nilai){
		charaCam.GetComponent<CameraRotate> ().enabled = true;
		isAnimCam = false;
		charaCam.GetComponent<CameraRotate> ().centerRotateY (nilai);
	}
	//end

	//++end
	public void HideKartuAwal(){
		lightDrop0.SetActive (false); lightDrop1.SetActive (false);
		kartuAwal.SetActive (false);
		// Hiding the preview also hands the turn on through swapPlayer.
		GlobalVarSingleS.swapPlayer ();
	}

	/// <summary>
	/// Chooses the local player's automatic card. While dropKe is 0, it takes the first card with
	/// both values 0; later, the first card still in hand that matches an end. It then calls
	/// CekKartu, which sets isKlik, and AutoDrop, which now confirms twice. If no card qualifies,
	/// nothing happens.
	/// </summary>
	void cekKartuInHandPlayer(){
		int posAtas = posDrop0.GetComponent<KartuDiArena> ().nilai;
		int posBawah = posDrop1.GetComponent<KartuDiArena> ().nilai;

		for (int j = 0; j < GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe].Count; j++) {
			int radA = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [j] [0];
			int radB = GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe] [j] [1];

			if (GlobalVarSingleS.dropKe == 0) {
				if (radA == 0 && radB == 0) {
					kartuClickKe = j;
					CekKartu ();
					AutoDrop ();
					return;
				}
			}else if (posAtas == radA || posAtas == radB || posBawah == radA || posBawah == radB) {
				if (GlobalVarSingleS.arrKPlayer [GlobalVarSingleS.turnPlayerKe, j]) {
					kartuClickKe = j;
					CekKartu();
					AutoDrop ();
					return;
				}
			}
		}
	}

	void hideKartuInHand(){
		// The 3D card exists only for the local seat; the GlobalVarSingleS call runs for every
		// seat before HabisGa counts arrKPlayer.
		if (noPemain == GlobalVarSingleS.turnPlayerKe) {
			playerKe [noPemain].transform.GetChild (0).GetChild(kartuClickKe).gameObject.SetActive (false);
		}
		GlobalVarSingleS.hideKartuInHandPlayer (GlobalVarSingleS.turnPlayerKe, kartuClickKe);
	}

	/// <summary>
	/// Counts the turn player's arrKPlayer entries that are still true. Zero means that player has
	/// emptied their hand: isGameKelar stops the countdown and back handling, and the ending camera
	/// plays. Otherwise BackFromDrop passes the turn on.
	/// </summary>
	void HabisGa(){
		int isMenang = 0;
		for (int j = 0; j < GlobalVarSingleS.arrPlayer [GlobalVarSingleS.turnPlayerKe].Count; j++) {
			if (GlobalVarSingleS.arrKPlayer [GlobalVarSingleS.turnPlayerKe, j]) {
				isMenang++;
			}
		}
		if (isMenang == 0) {
			Debug.Log ("MENANG!");
			GlobalVarSingleS.isGameKelar = true;
			//++Animasi kemenangan
			animCamKelar ();
		} else {
			BackFromDrop ();
		}
	}

	/// <summary>
	/// Hides the local avatar, flies the camera over two seconds to a fixed viewpoint with a 75
	/// degree field of view, and shows the result when the field of view tween completes.
	/// </summary>
	public void animCamKelar(){
		isAnimCam = true;
		playerKe [noPemain].SetActive (false);
		charaCam.transform.DOMove (new Vector3 (0.715f, 2.3f, 0.539f), 2f);
		charaCam.transform.DORotate (new Vector3 (6.745f, 147.422f, -0.104f), 2f);
		charaCam.GetComponent<Camera> ().DOFieldOfView (75f, 2f).OnComplete (() => MunculResult ());
	}

	void MunculResult(){
		GlobalVarSingleS.resultGame ();
	}

	//++Auto drop class player saat giliran mereka random
	public void AutoDrop(){
		// With no card chosen, it picks one; with a card chosen, the first ConfirmDropKartu call
		// arms isKlik1 and the second places the card. If isKlik1 was already set, the first call
		// places the card, BackFromDrop clears isKlik, and the second call does nothing.
		if (!isKlik) {
			cekKartuInHandPlayer ();
		} else {
			ConfirmDropKartu ();
			ConfirmDropKartu ();
		}
	}
		
	//++Dari sini ke bawah bagian hasil akhir + tombol
	public void initHasil(){
		// Clears the texts so showHasil can fill them again.
		canvasUI.SetActive(false);
		canvasPlay.SetActive(false);
		canvasResult.SetActive(true);

		j1NamaT.text = string.Empty;
		j1SkorT.text = string.Empty;
		hasilT.text = string.Empty;
	}

	public void showHasil(int ke, string nama, int skor){
		// Entry 0 fills the player's own name and score fields; every other entry adds a "name =
		// score" line to hasilT.
		if (ke == 0) {
			j1NamaT.text = nama;
			j1SkorT.text = skor.ToString();
		} else {
			hasilT.text += nama + " = " + skor + "\n";
		}
	}

	//btnOnClick
	public void backToMenuS(){
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MenuS");
	}

	public void replayGame(){
		// Reloading this scene runs Awake again, which calls AcakKartu and reassigns instance.
		UnityEngine.SceneManagement.SceneManager.LoadScene ("PlaySingleS");
	}

	//pause btnclick
	public void ClosePauseScene(){
		canvasPause.SetActive(false);
	}

	//statuspemainclick
	public void showStatusPemain(){
		canvasStatusPemain.SetActive (true);
		canvasStatusPemain.GetComponent<statusInGame> ().animIn ();
	}
	public void hideStatusPemain(){
		canvasStatusPemain.SetActive (false);
	}
}

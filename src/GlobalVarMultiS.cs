using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static state for one round, shared by every scene script; initAwal must run before a new deal.
/// </summary>
public class GlobalVarMultiS : MonoBehaviour {

	public static GlobalVarMultiS instance;

	public static List<List<int>>[] arrPlayer = new List<List<int>>[4]; //list kartu yang dimiliki tiap player. max 4 (jumlah pemain)
	public static int[] skorPlayer = new int[4]; //skor tiap player

	int ke = 0;

	public static int dropKe = 0; //jumlah pemain yang sudah drop (maju++)
	public static int turnPlayerKe = 0; //turn giliran player ke (0 - totPemain-1)

	public static bool isGameKelar = false; //cek udah kelar belum
	public static int playerCantDrop = 0; //jumlah pemain yang tidak bisa drop dan di skip (maju++)

	public static bool isAutoDrop = false; //cek nyala autodrop toggle
	public static bool isTouchKartu = false; //cek sudah sentuh kartu atau belum 
	public static List<List<int>> arrKartu = new List<List<int>> {
		//Just For Array kartu (28 buah)
		new List<int>(){0, 0}, new List<int>(){0, 1}, new List<int>(){0, 2}, new List<int>(){0, 3}, new List<int>(){0, 4}, new List<int>(){0, 5}, new List<int>(){0, 6},
		new List<int>(){1, 1}, new List<int>(){1, 2}, new List<int>(){1, 3}, new List<int>(){1, 4}, new List<int>(){1, 5}, new List<int>(){1, 6},
		new List<int>(){2, 2}, new List<int>(){2, 3}, new List<int>(){2, 4}, new List<int>(){2, 5}, new List<int>(){2, 6},
		new List<int>(){3, 3}, new List<int>(){3, 4}, new List<int>(){3, 5}, new List<int>(){3, 6},
		new List<int>(){4, 4}, new List<int>(){4, 5}, new List<int>(){4, 6},
		new List<int>(){5, 5}, new List<int>(){5, 6},
		new List<int>(){6, 6},
	};

	/// <summary>
	/// Shallow copy: the hands hold the same inner lists as arrKartu, so changing a tile's pips
	/// changes it everywhere.
	/// </summary>
	public static List<List<int>> temp = new List<List<int>>(arrKartu); //copy semua kartu disimpan secara temporary

	 //cek kartu di tangan pemain jika 'true' maka kartu masih ada di tangan dan belum dijalankan,
	// 'false' kartu sudah dijalankan dan tidak bisa dijalankan lagi 
	public static bool[,] arrKPlayer = new bool[4, 7];

	//Array 2 dimensi untuk simpan index urutan kartu terakhir dari masing - masing pemain
	// kartu tangan 1 slot <-> list 1 slot, dan di tangan 1 slot <-> array 1 slot
	public static int[,] noListCardPlayer = new int[4, 7]; 

	public static int[] IDPlayer = new int[4];
	public static string[] FBIDPlayer = new string[4];
		public static string[] usernamePlayer = new string[4];
	public static int[] avatarPlayer = new int[4];
	public static int[] kartuPeKe = new int[4]; //jumlah kartu masing sisa dari masing-masing player

	public static int superUserKe = 0;

	public static string[] IDGpemain = new string[4];

	public static bool[] isRobot = new bool[4]; //cek robot bnuan
	public static int[] skorPlayerSort0;  
	public static int[] skorPlayerSort1;
	public static int[] skorPlayerSort2;
	public static int[] skorPlayerSort3;
	public static string[] usernamePlayerSort;
	public static int[] IDPlayerSort;
	public static int[] IDplySort;
	public static int[] IDply = new int[4];
	public static bool[] isRobotSort;
	public static int totPemain = 0; //total player sbnrnya
	public static int lowestCard = 0;

	public static int []totPemainKosong = new int[4];
	public static bool []totPemainJuara = new bool[4];

	void Awake () {
		instance = this;
	}

	public static void initAwal(){
		dropKe = 0;
		turnPlayerKe = 0;
		isGameKelar = false;
		playerCantDrop = 0;
		isAutoDrop = false;
		isTouchKartu = false;
		instance.ke = 0;
		for (int a = 0; a < 4; a++) {
			arrPlayer [a] = new List<List<int>> ();
			kartuPeKe [a] = 0;
		}
		for (int b = 0; b < 4; b++) {
			for (int l = 0; l < 7; l++) {
				arrKPlayer [b, l] = true;
			}
		}
		for (int a = 0; a < 4; a++) {
			isRobot [a] = false;
			skorPlayer [a] = 0;
		}
	}

	//buat player 1 (diri sendiri) baik player pertama ataupun player kedua
	public static void InitPemain(int ke, int ID, string fbID, string username, int avatarPemain, int idply) {
		LogS.instance.displayLog ("pemainKe: " + ke + ", ID: " + ID +", userName: "+ username + ", Avatar: " + avatarPemain);
		IDPlayer [ke] = ID;
		FBIDPlayer [ke] = fbID;
		usernamePlayer [ke] = username;
		avatarPlayer [ke] = avatarPemain;
		IDply[ke] = idply;
	}

	public void InitKartu(int pemainKe, int kartuDiTangan, int kartuKe) {
		noListCardPlayer [pemainKe, kartuDiTangan] = kartuKe - 1;
		// kartuKe is 1-based (1..28) while temp is 0-based, so kartuKe 1 is the 0-0 tile.
		arrPlayer [pemainKe].Add(temp[kartuKe - 1]); //baru 
		if (totPemain == 4) {
			// With four players all 28 tiles are dealt, so whoever holds 0-0 starts.
			if(kartuKe == 1 ) { //kartu nol nol selalu diawal
				turnPlayerKe = pemainKe;
			}
		}
		else {
			// initAwal resets ke, so the first dealt tile of each round seeds lowestCard.
			if (ke == 0) {
				lowestCard = kartuKe;
				ke++;
			}
			// Uses <=, so on a tie the tile dealt later wins; lower kartuKe means lower position
			// in arrKartu.
			if(kartuKe <= lowestCard ) { //yg dapat kartu terkecil ini
				lowestCard = kartuKe;
				turnPlayerKe = pemainKe;
				PlayMultiS.instance.initNilaiKartuAwal (temp[kartuKe - 1][0], temp[kartuKe - 1][1]); //nilai kartu awal
			}
		}
		LogS.instance.displayLog ("kartuKe: " + kartuKe + ", LC: " + lowestCard + ", firstTurn: " + turnPlayerKe);
	}

	public static void hideKartuInHandPlayer(int playerKe, int kartuKe) {
		arrKPlayer [playerKe, kartuKe] = false; // lgsung di drop;
		LogS.instance.displayLog ("\nkartu ke" + kartuKe + " dari player" + playerKe + ", drop:" + arrKPlayer [playerKe, kartuKe]);
	}

	public static void swapPlayer() {
		// Wraps after totPemain-1, e.g. with 3 players the order is 0,1,2,0.
		turnPlayerKe += 1;
		if (turnPlayerKe > totPemain - 1) {
			turnPlayerKe = 0;
		}
		PlayMultiS.instance.mulaiJalan ();
	}

	public static void PlayerCantDropf() {
		// The round ends only when this count reaches totPemain; with totPemain 0 the equality
		// never holds.
		playerCantDrop += 1;
		if (playerCantDrop == totPemain) {
			LogS.instance.displayLog ("\nkelar game");
			isGameKelar = true;
			PlayMultiS.instance.animCamKelar ();
		}
	}

	public static void resultGame(){
		skorPlayerSort0 = new int[totPemain];
		skorPlayerSort1 = new int[totPemain];
		skorPlayerSort2 = new int[totPemain];
		skorPlayerSort3 = new int[totPemain];
		usernamePlayerSort = new string[totPemain];
		IDPlayerSort = new int[totPemain];
		IDplySort = new int[totPemain];
		isRobotSort = new bool[totPemain];
		PlayMultiS.instance.initHasil ();

		// b follows arrPlayer order, which matches arrKPlayer slots only if tiles were added in
		// hand-slot order; more than 7 tiles would overrun arrKPlayer.
		for (int a = 0; a < totPemain; a++) {
			int b = 0;
			foreach (List<int> kartu in arrPlayer [a]) {
				if (arrKPlayer [a, b]) {
					// Adds to skorPlayer without clearing it, so a second call doubles the score
					// unless initAwal ran in between.
					skorPlayer [a] += kartu [0] + kartu [1];
				}
				b++;
			}
			LogS.instance.displayLog (usernamePlayer[a] + "(" + a + "): " + skorPlayer [a]);
		}

		// Each key array is copied separately because Array.Sort reorders its keys, and each sort
		// can carry only one companion array.
		Array.Copy (skorPlayer, skorPlayerSort0, totPemain);
		Array.Copy (skorPlayer, skorPlayerSort1, totPemain);
		Array.Copy (skorPlayer, skorPlayerSort2, totPemain);
		Array.Copy (skorPlayer, skorPlayerSort3, totPemain);
		Array.Copy (usernamePlayer, usernamePlayerSort, totPemain);
		Array.Copy (IDply, IDplySort, totPemain);
		Array.Copy (IDPlayer, IDPlayerSort, totPemain);
		Array.Copy (isRobot, isRobotSort, totPemain);
		// Ascending sort: fewest remaining pips ranks first, e.g. scores 12,3,7 order as 3,7,12.
		// Equal scores have no guaranteed order between the four sorts.
		Array.Sort (skorPlayerSort0, usernamePlayerSort);
		Array.Sort (skorPlayerSort1, IDplySort);
		Array.Sort (skorPlayerSort2, IDPlayerSort);
		Array.Sort (skorPlayerSort3, isRobotSort);


		for(int a = 0; a < totPemain; a++) {
			PlayMultiS.instance.showHasil (a, usernamePlayerSort [a], skorPlayerSort0 [a]);
		}

		// Leaves the room after the results are shown; call this last.
		GplusMultiS.Instance.LeftRoom ();
	}
}

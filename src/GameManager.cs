/*
 * Runs a turn-based match over a static list of PlayerManager entries. Awake sets up the shared
 * instance and the two cached waits, and Start runs an HTTP read-modify-write of a JSON document.
 * GameLoop runs setKartu and then mulaiGame in that order: the first fetches the UI Text fields
 * and places each player, and the second sets isMulai. After that, Update counts down timerTurn
 * and refreshes the turn text. Cmd_CekKartu checks the held pair nilaiKartuDitanganAtas/Bawah
 * against the two arena values; on a match it enables clicking for the current player and shows
 * kartuAwal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
	#region Public Class Variable
	/// <summary>
	/// Assigned in Awake so other scripts can reach this manager; the most recent Awake wins.
	/// </summary>
	public static GameManager instance;

	public GameObject[] playerPrefab; 
	public Transform[] transPoint; 
	public GameObject sceneCamera; 
	public GameObject iconTurn; 
	public GameObject posDrop0,posDrop1,kartuAwal;
	#region cek Kartu
	[Space][Header("cek Kartu")]
	public int nilaiKartuArenaAtas; 
	public int nilaiKartuArenaBawah; 
	public int nilaiKartuDitanganAtas; 
	public int nilaiKartuDitanganBawah; 
	#endregion
	#region UI
	[Space][Header("UI")]
	public GameObject canvasUI; 
	public GameObject canvasLoading; 
	public GameObject canvasResult; 
	Text timerT; 
	Text turnPlayerT; 
	Text listPlayerT; 
	#endregion

	[HideInInspector]
	public bool isGameKelar; 
	[HideInInspector]
	public bool isMulai; 

	[HideInInspector]
	public int dropKe; 
	[HideInInspector]
	public int jumPemain; 
	[HideInInspector]
	public int turnPlayerKe; 
	[HideInInspector]
	public int playerCantDrop; 
	[HideInInspector]
	public int kartuClicked; 
	public string[] playerNama = new string[4]; 

	/// <summary>
	/// Static, so it is shared by every GameManager and filled only through AddPlayer; turnPlayerKe
	/// indexes into it, so an entry must exist for the current turn.
	/// </summary>
	public static List<PlayerManager> m_player = new List<PlayerManager>();
	public GameObject[] playerList = new GameObject[4];

	[HideInInspector]
	public float timerTurn=10f; 

	/// <summary>
	/// Created once in Awake and reused by setKartu and mulaiGame, which avoids a new allocation
	/// per yield.
	/// </summary>
	WaitForSeconds m_StartWait;
	WaitForSeconds m_EndWait;
	#endregion

	public struct Listkartu{
		public int kartuAtas; 
		public int kartuBawah; 
		public bool isInHand; 
	}

	private void Awake()
	{
		instance = this;
		m_StartWait = new WaitForSeconds(2f);
		m_EndWait = new WaitForSeconds(2f);
		addPemain();
		cekJumPemain();
	}

	private void Start()
	{
		string urlWww = "http://localhost/tes/initKartu.json";
		WWW www = new WWW(urlWww);
		StartCoroutine(reqGetData(www));

	}

	/// <summary>
	/// On success it parses the text, sets element 0 of array "A" to "100", serializes the result
	/// and sends it back as a UTF-8 JSON body. For example, A [3,4] logs "3, 4= 7" and then "100,
	/// 4= 104". On failure it only logs the error.
	/// </summary>
	IEnumerator reqGetData(WWW www)
	{
		yield return www;
		if(www.error == null){
			Debug.Log(www.text);
			var N = SimpleJSON.JSON.Parse(www.text);
    		Debug.Log( N["A"] );
    		Debug.Log(N["A"][0] + ", "+N["A"][1]+ "= " + (N["A"][0].AsInt+N["A"][1].AsInt));
    		SimpleJSON.JSONArray test = N["A"].AsArray;
    		Debug.Log(test);
    		Debug.Log(test[0] + ", "+test[1]+ "= " + (test[0].AsInt+test[1].AsInt));
    		test[0] = "100";
    		Debug.Log(test);
    		Debug.Log(test[0] + ", "+test[1]+ "= " + (test[0].AsInt+test[1].AsInt));
    		N["A"] = test;
    		string hasil = N.ToString();
    		Debug.Log("hasil: " + JsonUtility.ToJson(hasil));
    		WWWForm form = new WWWForm();
    		form.AddField(www.text,hasil);
    		//Required headers
            Dictionary<string, string> headers = form.headers;
            byte[] rawData = System.Text.Encoding.UTF8.GetBytes(hasil);
            // Dictionary.Add throws if the key already exists, so any existing Content-Type is
            // removed first.
            headers.Remove("Content-Type");
            headers.Add("Content-Type", "application/json");
            headers.Add("Accept", "application/json");
    		string urlWwwEdit = "http://localhost/tes/initKartu.json";
			// Supplying a body makes WWW send a POST; the response is handled by reqPutData.
			WWW wwwEdit = new WWW(urlWwwEdit,rawData,headers);
			StartCoroutine(reqPutData(wwwEdit));
		}else{
			Debug.Log("error:" + www.error);	
		}
	}

	IEnumerator reqPutData(WWW wwwEdit)
	{
		yield return wwwEdit;

		if(wwwEdit.error == null){
			Debug.Log("sudah di update!");
			Debug.Log(wwwEdit.text);
		}else{
			Debug.Log("error:" + wwwEdit.error);	
		}
	}

	
	void cekJumPemain()
    {
    }

	void addPemain()
	{
	}

    void mulai()
    {
		canvasLoading.SetActive(false);
		canvasUI.SetActive(true);
		sceneCamera.SetActive(false);
    	// Assumes child 2 of canvasUI carries a Text; RpcsetKartu uses children 0 and 1 for the
    	// timer and the turn text.
    	listPlayerT = canvasUI.transform.GetChild(2).GetComponent<Text>();
    	for (int i = 0; i < jumPemain; i++)
    	{
    		// Appends with +=, so each call adds lines again; jumPemain must not exceed
    		// playerNama's 4 slots.
    		listPlayerT.text+= "Player"+i+": "+playerNama[i]+"\n";
    	}
    }	

	/// <summary>
	/// Setup runs before the entry is added, so m_player only receives entries that have been set
	/// up.
	/// </summary>
	public static void AddPlayer(GameObject _pemain,int _pemainKe, int _pAvatar, string _nama, int _localID)
	{

		PlayerManager pemain = new PlayerManager ();
		pemain.p_instance = _pemain;
		pemain.playerKe =_pemainKe;
		pemain.avatar =_pAvatar;
		pemain.p_nama =_nama;
		pemain.p_localID = _localID;
		pemain.Setup ();
		Debug.Log("slot pemainKe: "+_pemainKe);
		m_player.Add(pemain);
	}

	void initConnect()
	{
		if (playerPrefab == null) {
			Debug.LogError("<Color=Red><b>Missing</b></Color> playerPrefab Reference. Please set it up in GameObject 'Game Manager'",this);
		}
	}

	IEnumerator GameLoop () 
	{
		Debug.Log("mulai game");
		yield return new WaitForSeconds (2f);
		yield return StartCoroutine (setKartu ());
		yield return StartCoroutine (mulaiGame ());
	}

	IEnumerator setKartu() 
	{	
		initKartu ();
		// RpcsetKartu assigns timerT and turnPlayerT before mulaiGame sets isMulai. Update reads
		// those fields only once isMulai is true, so this order keeps them non-null.
		RpcsetKartu ();
		yield return m_StartWait;
	}

	void RpcsetKartu () 
	{
		canvasUI.SetActive (true);
		timerT = canvasUI.transform.GetChild(0).GetComponent<Text>();
		turnPlayerT = canvasUI.transform.GetChild(1).GetComponent<Text>();
		turnPlayerT.text = "turn: "+turnPlayerKe;
    	listPlayerT = canvasUI.transform.GetChild(2).GetComponent<Text>();
    	sceneCamera.SetActive(false);
		setPosAwal ();
	}

	void initKartu ()
	{
		// Covers every pair with i ≤ j from 0 to 6: (0,0), (0,1) … (6,6), 28 in total.
		for (int i = 0; i < 7; i++) {
			for (int j=i; j < 7;j++) {
				Listkartu temp = new Listkartu();
				temp.kartuAtas = i;
				temp.kartuBawah = j;
				temp.isInHand = true;
			}
		}
	}

	public void cekBalak0(int PlayerKe,int kAtas, int kBawah)
	{
		// Only the (0,0) pair hands the first turn to PlayerKe.
		if(kAtas == 0 && kBawah == 0)
		{
			Debug.Log ("playerKe "+PlayerKe+" jalan first");
			turnPlayerKe = PlayerKe;
		}

	}

	void setPosAwal()
	{
		for (int i = 0; i < m_player.Count; i++) {
			// m_PlayerNumber must be below transPoint.Length.
			m_player [i].transPoint = transPoint [m_player [i].m_Setup.m_PlayerNumber];
			m_player [i].setAwal ();
			listPlayerT.text += "pemain"+i+": "+m_player[i].p_nama+",av:"+m_player [i].avatar+"\n";
		}
	}

	IEnumerator mulaiGame () 
	{
		isMulai = true;
		Rpc_mulaiGame ();
		yield return m_StartWait;
	}

	void Rpc_mulaiGame () 
	{
	}

	void Update () 
	{
		if (isMulai) {
			if (!isGameKelar) {
				// The countdown stops at or below zero and is not reset here. The cast truncates,
				// so 9.7 shows "9".
				if(timerTurn > 0){
					timerTurn -= Time.deltaTime;
					timerT.text = (int) timerTurn + "";
				}
				turnPlayerT.text = "Turn: "+m_player [turnPlayerKe].p_nama+"\nNilai Kartu di arena: "+posDrop0.GetComponent<KartuDiArena>().nilai+","+posDrop1.GetComponent<KartuDiArena>().nilai;
			}
		}
	}

	void swapPlayer () 
	{
		// Cycles 0→1→2→3→0 whatever the value of jumPemain.
		turnPlayerKe++;
		if(turnPlayerKe > 3)
		{
			turnPlayerKe = 0;
		}
	}

	#region CEK KARTU
	void PlayerCantDropf()
	{
		playerCantDrop++;
		// The message is logged only when the count equals exactly 4; the counter is not reset
		// here.
		if(playerCantDrop == 4)
		{
			Debug.Log ("kelar game");
		}
	}
		
	public void Cmd_CekKartu()
	{
		nilaiKartuArenaAtas = posDrop0.GetComponent<KartuDiArena>().nilai;
		nilaiKartuArenaBawah = posDrop1.GetComponent<KartuDiArena>().nilai;
		Debug.Log (nilaiKartuArenaAtas+", "+nilaiKartuArenaBawah+" = "+nilaiKartuDitanganAtas+", "+nilaiKartuDitanganBawah);
		// While dropKe is 0, only the (0,0) pair is accepted. Later, either end may match: with
		// arena 3,5 and hand 5,6, the second branch matches on 5.
		if(dropKe == 0)
		{
			if(nilaiKartuDitanganAtas==0 && nilaiKartuDitanganBawah==0)
			{
				m_player [turnPlayerKe].m_PlayerS.isKlik = true;
				ShowKartuDiAwal ();
			}
		}else
		{
			if(nilaiKartuArenaAtas==nilaiKartuDitanganAtas || nilaiKartuArenaAtas==nilaiKartuDitanganBawah)
			{
				Debug.Log ("aatas=tatas atau aatas=tbawah");
				m_player [turnPlayerKe].m_PlayerS.isKlik = true;
				ShowKartuDiAwal ();
			}else
			if(nilaiKartuArenaBawah==nilaiKartuDitanganAtas || nilaiKartuArenaBawah==nilaiKartuDitanganBawah)
			{
				Debug.Log ("abawah=tatas atau abawah=tbawah");
				m_player [turnPlayerKe].m_PlayerS.isKlik = true;
				ShowKartuDiAwal ();
			}
		}
	}

	void ShowKartuDiAwal()
	{
		Debug.Log ("animCam");
		// Plays the current player's camera animation and then activates kartuAwal.
		m_player [turnPlayerKe].m_PlayerS.CameraAnimIn();
		kartuAwal.SetActive (true);
	}

	#endregion
}

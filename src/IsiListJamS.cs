/*
 * Fills one time-slot row of a competition list and, when tapped, hands its details to CompetisiS
 * for confirmation if the player has enough coins.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class IsiListJamS : MonoBehaviour
{
	public Text jamT;
	public Text feeT;
	public Text poinT;

	private int id_tkom;
	private int fee;
	private int poin;
	private int tkom_tmode;

	private string tglT = string.Empty;
	private string jamTs = string.Empty;
	private string tglANDdate = string.Empty;
	private string nama = string.Empty;

	public void init(int _id_tkom, string _jam, int _fee, int _poin, string _nama, int _tkom_tmode)
	{
		id_tkom = _id_tkom;
		fee = _fee;
		nama = _nama;
		poin = _poin;
		tkom_tmode = _tkom_tmode;

		tglANDdate = _jam;
		// The timestamp must contain a 'T': the part before it becomes the date and the part after
		// it the time. Without it, the read at index 1 throws.
		string[] jamSplit = tglANDdate.Split(new char[]
		{
			'T'
		});
		tglT = jamSplit[0];
		jamTs = jamSplit[1];

		jamT.text = "Jam " + jamSplit[1];
		feeT.text = _fee.ToString();
		poinT.text =_poin.ToString();
	}

	public void klikDaftar()
	{
		// Needs a positive balance that covers the fee; with fee 50 and 40 coins, or any fee with
		// 0 coins, the message is shown.
		if (PlayerStatS.instance.Coin > 0 && fee <= PlayerStatS.instance.Coin)
		{
			CompetisiS.instance.confirmFee = fee;
			CompetisiS.instance.confirmTkom = id_tkom;
			CompetisiS.instance.confirmTgl = tglT;
			CompetisiS.instance.confirmJam = jamTs;
			CompetisiS.instance.confirmTimeForNotif = tglANDdate;
			CompetisiS.instance.confirmNamaKomp = nama;
			CompetisiS.instance.confirmTprize = poin;
			CompetisiS.instance.confirmTkomTmode = tkom_tmode;
			CompetisiS.instance.confirmShow(1);
		}
		else
		{
			MenuS.instance.animIn("Koin anda tidak mencukupi untuk memdaftar.");
		}
	}
}

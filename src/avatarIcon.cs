/*
 * Shows a player's avatar, name and turn highlight, and runs a countdown warning on the timer
 * icon. In mode 0 the picture comes from gambarAV; otherwise it comes from gambar, which
 * setTotSprite must size and getProfPictAllPlayer fills with a downloaded profile picture per
 * player. displayAvatar clears any running warning through setTimeRunOut. Repeated calls to
 * fTimeRunOut then play the warning sound once and pop up to three timer sprites. Each pop waits
 * until onKelarAnim reports that the previous tween has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;

public class avatarIcon : MonoBehaviour {
	public Image contIAV;
	private Sprite[] gambar;
	public Sprite[] gambarAV;
	public GameObject cahayaAv,Itimer;
	public Text namaT;
	private int sKe;
	private bool isPlay,isSoundROPlay;

	void Start () {
		sKe = 0;
		isPlay = false;
		isSoundROPlay = false;
	}

	public void setTotSprite(int tot){
		gambar = new Sprite [tot];
	}

	/// <summary>
	/// A coroutine that must be started with StartCoroutine; ke must fall inside the array size
	/// given to setTotSprite.
	/// </summary>
	public IEnumerator getProfPictAllPlayer(int ke,string IDfb){
		using UnityWebRequest www = UnityWebRequest.GetTexture ("https://graph.facebook.com/" + IDfb + "/picture?type=small&height=120&width=120");
		yield return www.Send ();
		// A non-200 response shows a no-connection message in modes 2 and 3; in other modes the
		// failure passes without notice and the slot stays empty.
		if (www.responseCode == 200) {
			if (www.isError) {
				if (PlayerStatS.instance.modeGame == 2) {
					PlayMultiS.instance.animCanvasInfoIn ("Terjadi error saat get data pictFB", "DC");
				} else if (PlayerStatS.instance.modeGame == 3) {
					PlayMMS.instance.animCanvasInfoIn ("Terjadi error saat get data pictFB", "DC");
				}
			} else {
				// The sprite rect covers 120 by 120 pixels, the size requested in the URL.
				gambar [ke] = Sprite.Create (DownloadHandlerTexture.GetContent (www), new Rect (0, 0, 120, 120), new Vector2 (0, 0));
				LogS.instance.displayLog ("dapat");
			}
		} else {
			if (PlayerStatS.instance.modeGame == 2) {
				PlayMultiS.instance.animCanvasInfoIn ("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet", "DC");
			} else if (PlayerStatS.instance.modeGame == 3) {
				PlayMMS.instance.animCanvasInfoIn ("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet", "DC");
			}
		}
	}

	public void displayAvatar(int pemainKe,int ke,string nama){
		setTimeRunOut ();
		if (PlayerStatS.instance.modeGame == 0) {
			GetComponent<Image>().sprite = gambarAV [ke];
		} else {
			// gambar is indexed by player number, so the slot is still null if that player's
			// download has not finished.
			contIAV.sprite = gambar [pemainKe];
		}
		namaT.text = nama;
		// && binds tighter than ||, so each mode is paired with its own player-number check.
		if (PlayerStatS.instance.modeGame == 0 && pemainKe == PlaySingleS.instance.noPemain ||
			PlayerStatS.instance.modeGame == 2 && pemainKe == PlayMultiS.instance.noPemain ||
			PlayerStatS.instance.modeGame == 3 && pemainKe == PlayMMS.instance.noPemain) {
			cahayaAv.SetActive(true);
			if (PlayerStatS.instance.IsVibrate) {
				Handheld.Vibrate ();
			}
		} else {
			cahayaAv.SetActive (false);
		}
	}

	public void setTimeRunOut(){
		if (isSoundROPlay) {
			isSoundROPlay = false;
			SoundInGame.stopTimeRO ();
		}
		isPlay = false;
		sKe = 0;
		Itimer.GetComponent<RectTransform>().DOKill ();
		Itimer.GetComponent<RectTransform>().localScale = new Vector3 (0, 0, 0);
	}

	public void fTimeRunOut(){
		if (!isSoundROPlay) {
			isSoundROPlay = true;
			SoundInGame.playSound ("TimeRO");
		}
		// sKe counts the steps 0, 1 and 2, and isPlay blocks a new step while a tween runs, giving
		// at most three pops until setTimeRunOut resets both.
		if (!isPlay && sKe < 3) {
			isPlay = true;
			if (PlayerStatS.instance.IsVibrate) {
				Handheld.Vibrate ();
			}
			Itimer.GetComponent<ListGambarS> ().changeSprite (sKe);
			Itimer.GetComponent<RectTransform>().localScale = new Vector3 (0, 0, 0);
			// OnComplete clears isPlay so that the next call can start the next step.
			Itimer.GetComponent<RectTransform>().DOScale (new Vector3 (1f, 1f, 1f), .9f).SetEase (Ease.OutBack,10,5).OnComplete(onKelarAnim);
			sKe++;
		}
	}

	void onKelarAnim(){
		isPlay = false;
	}
}

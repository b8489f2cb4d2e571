/*
 * Starts four picture downloads for fixed IDs. Displays picture 0 once its download completes, and
 * each Escape press after that shows the next picture, wrapping after the fourth. It also provides
 * avatar display and a countdown warning that work as in avatarIcon. sKe is shared by the picture
 * cycle and the countdown, so setTimeRunOut also sends the cycle back to the first picture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;

public class avatarIcon1 : MonoBehaviour {
	public Image contIAV;
	private string[] IDfb;
	private Sprite[] gambar;
	public GameObject cahayaAv,Itimer;
	private int sKe;
	private bool isPlay,isSoundROPlay;

	void Start () {
		sKe = 0;
		isPlay = false;
		isSoundROPlay = false;
		gambar = new Sprite [4];
		IDfb = new string[4];
		IDfb [0] = "100000000000001";
		IDfb [1] = "100000000000002";
		IDfb [2] = "100000000000003";
		IDfb [3] = "100000000000004";
		// The four coroutines run at the same time, and the order in which they finish is not
		// fixed.
		for (int a = 0; a < 4; a++) {
			StartCoroutine (getProfPictAllPlayer (a));
		}
	}

	IEnumerator getProfPictAllPlayer(int ke){
		using UnityWebRequest www = UnityWebRequest.GetTexture ("https://graph.facebook.com/" + IDfb [ke] + "/picture?type=small&height=120&width=120");
		yield return www.Send ();
		// Non-200 responses are ignored and leave that slot null.
		if (www.responseCode == 200) {
			if (www.isError) {
				Debug.LogError (www.error);
			} else {
				Debug.Log ("spriteKe: " + ke);
				gambar [ke] = Sprite.Create (DownloadHandlerTexture.GetContent (www), new Rect (0, 0, 120, 120), new Vector2 (0, 0));
				Debug.Log ("dapat");
				// Only the completion of index 0 triggers the first display.
				if (ke == 0) {
					changeAV ();
				}
			}
		}
	}
		
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			changeAV ();
		}
	}

	/// <summary>
	/// Shows gambar[sKe] and then advances the counter; 3 steps to 4, which wraps to 0.
	/// </summary>
	void changeAV(){
		Debug.Log ("ke: " + sKe+", FbID: "+IDfb[sKe]);
		contIAV.sprite = gambar [sKe];
		sKe++;
		if (sKe > 3) {
			sKe = 0;
		}
	}

	public void displayAvatar(int pemainKe,int ke,string nama){
		setTimeRunOut ();
		// The sprite is chosen by ke, which must be between 0 and 3.
		GetComponent<Image>().sprite = gambar [ke];
		// The name label is expected on the first child of the first child.
		transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = nama;
		// Only modes 0 and 2 can turn the highlight on; mode 3 always turns it off.
		if (PlayerStatS.instance.modeGame == 0 && pemainKe == PlaySingleS.instance.noPemain ||
			PlayerStatS.instance.modeGame == 2 && pemainKe == PlayMultiS.instance.noPemain) {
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
		// As in the cycle, sKe caps the pops at three and isPlay waits for each tween to finish.
		if (!isPlay && sKe < 3) {
			isPlay = true;
			if (PlayerStatS.instance.IsVibrate) {
				Handheld.Vibrate ();
			}
			Itimer.GetComponent<ListGambarS> ().changeSprite (sKe);
			Itimer.GetComponent<RectTransform>().localScale = new Vector3 (0, 0, 0);
			Itimer.GetComponent<RectTransform>().DOScale (new Vector3 (1f, 1f, 1f), .9f).SetEase (Ease.OutBack,10,5).OnComplete(onKelarAnim);
			sKe++;
		}
	}

	void onKelarAnim(){
		isPlay = false;
	}
}

/*
 * Runs a tutorial overlay in which the slide index picks a ListGambarS image plus a matching
 * hand-pointer pose and clickable area. ClickNext advances until the images run out and then shows
 * End, and ClickUlang rewinds to the first slide.
 */
using UnityEngine;
using DG.Tweening;

public class TutS : MonoBehaviour 
{
	public GameObject title, End, isi, HandIc,areaBtn;
	private int slide;

	[Header("==HandIcon==")]
	public Vector2[] posHand;
	public float[] rotHand;

	[Header("==AreaButton==")]
	public Vector2[] posAreaBtn;
	public Vector2[] sizeAreaBtn;

	// Start is called before the first frame update
	void Start()
	{
		title.SetActive (true);
		End.SetActive (false);
		slide = 0;
		changeImg ();
		fAnimHand ();
	}

	void fAnimHand()
	{
		fCome ();
	}

	void fCome()
	{
		// fCome and fBack start each other on completion, giving an endless bob of the hand's
		// first child between y 12 and 0, 0.25 s each way.
		HandIc.transform.GetChild (0).GetComponent<RectTransform>().DOAnchorPosY(12f, 0.25f).SetEase(Ease.OutBack).OnComplete(fBack);
	}

	void fBack()
	{
		HandIc.transform.GetChild (0).GetComponent<RectTransform>().DOAnchorPosY(0f, 0.25f).SetEase(Ease.OutBack).OnComplete(fCome);
	}

	#region TOMBOL

	public void ClickStart()
	{
		title.SetActive (false);
	}

	public void ClickClose()
	{
		End.SetActive (false);
		gameObject.SetActive (false);
	}

	public void ClickUlang()
	{
		title.SetActive (true);
		End.SetActive (false);
		slide = 0;
		changeImg ();
	}

	public void ClickNext()
	{
		// Once End shows, slide stays past the last image and changeImg is skipped until
		// ClickUlang resets it.
		slide += 1;
		if (slide < isi.GetComponent<ListGambarS> ().gambar.Length) {
			changeImg ();
		} else {
			End.SetActive (true);
		}
	}
	#endregion

	void changeImg()
	{
		isi.GetComponent<ListGambarS> ().changeSprite (slide);

		HandIc.GetComponent<RectTransform> ().localPosition = posHand [slide];
		HandIc.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (0, 0, rotHand [slide]);

		areaBtn.GetComponent<RectTransform> ().localPosition = posAreaBtn [slide];
		areaBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeAreaBtn[slide].x, sizeAreaBtn[slide].y);
	}
}

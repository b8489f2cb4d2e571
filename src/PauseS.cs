/*
 * Pops the pause frame in by tweening its scale from 0.2 to 1 over 0.75 seconds with a bounce
 * ease.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PauseS : MonoBehaviour {
	public Image frame;
	// Use this for initialization
	void Start () {
		
	}

	public void animIn(){
		frame.rectTransform.DOKill();
		frame.rectTransform.localScale = new Vector3(.2f, .2f, .2f);
		frame.rectTransform.DOScale(new Vector3(1f, 1f, 1f), .75f).SetEase(Ease.OutBounce , 5f, 2.5f);
	}
}

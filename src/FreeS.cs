/*
 * Menu panel handlers: animIn bounces the frame up to full size, and the buttons start single play
 * or matchmaking through MenuS.instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeS : MonoBehaviour {

	public Image frame;  

	void Start () {
		
	}

	public void animIn(){
		
		// Stops any running tween on the frame so that a repeated call restarts from 0.2 scale.
		frame.rectTransform.DOKill ();
		frame.rectTransform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		frame.rectTransform.DOScale (new Vector3(1f,1f,1f),0.75f).SetEase(Ease.OutBounce,5,2.5f);

	}

	public void clickSingle(){
		if (!MenuS.instance.isloadingProcess) {
			MenuS.instance.gotoPlayGame (0); 
		}
	}

	public void clickMatchMaking(){
		

		MenuS.instance.loginGPlusFree (); 

	}

}

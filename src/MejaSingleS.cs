/*
 * Clicking the table opens its view unless the camera is animating.
 */
using UnityEngine;

public class MejaSingleS : MonoBehaviour {
	void Start () {
	}
	
	public void clickMeja(){
		if(!PlaySingleS.instance.isAnimCam && !PlaySingleS.instance.isLookMeja){
			PlaySingleS.instance.LookMeja();
		}
	}
}

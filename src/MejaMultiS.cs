/*
 * Asks PlayMultiS to look at the table, only when no camera animation or table view is already
 * active.
 */
using UnityEngine;

public class MejaMultiS : MonoBehaviour {

	void Start () {
	
	}
	
	public void clickMeja() {
		if (!PlayMultiS.instance.isAnimCam && !PlayMultiS.instance.isLookMeja) {
			PlayMultiS.instance.LookMeja ();
		}
	}

}

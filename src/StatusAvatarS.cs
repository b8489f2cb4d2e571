/*
 * Forwards a click to showStatusPemain on the play singleton for mode 0, 2 or 3; other modes do
 * nothing.
 */
using UnityEngine;

public class StatusAvatarS : MonoBehaviour {
	public void klik(){
		if (PlayerStatS.instance.modeGame == 0) {
			PlaySingleS.instance.showStatusPemain ();
		} else if (PlayerStatS.instance.modeGame == 2) {
			PlayMultiS.instance.showStatusPemain ();
		} else if (PlayerStatS.instance.modeGame == 3) {
			PlayMMS.instance.showStatusPemain ();
		}
	}
}

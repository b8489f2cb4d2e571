/*
 * Forwards the tag of each collider entering this trigger to LimitDropCardS, in modes 2 and 3
 * only.
 */
using UnityEngine;

public class CardDropTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		if (PlayerStatS.instance.modeGame == 2 || PlayerStatS.instance.modeGame == 3) {
			LimitDropCardS.instance.MoveCuzLimit (other.tag);
		}
	}
}

/*
 * Shows one child at a time: changeAvatar hides the child at the last index and shows child ke;
 * child 0 is taken as shown at first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListAvatar : MonoBehaviour {
	public GameObject[] av;
	int beforeTemp;
	void Start () {
		
	}

	public void changeAvatar(int ke){

		if (beforeTemp != ke) {
			transform.GetChild (beforeTemp).gameObject.SetActive (false); 
			transform.GetChild (ke).gameObject.SetActive (true);
			beforeTemp = ke;
		}
	}
}

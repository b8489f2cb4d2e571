/*
 * Shows gambar[0] on this Image at Awake; changeSprite swaps to gambar[ke].
 */
using UnityEngine;
using UnityEngine.UI;

public class ListGambarS : MonoBehaviour {

	public Sprite[] gambar;
	void Awake () {
		GetComponent<Image> ().sprite = gambar [0];
	}

	public void changeSprite(int ke){
		GetComponent<Image> ().sprite = gambar [ke];
	}
}

/*
 * Switches this Image between two sprites according to an index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListPictFBS : MonoBehaviour {

	public Sprite[] gambar;
	void Awake () {
		GetComponent<Image> ().sprite = gambar [0];
	}

	public void changeSprite(int ke){
		// For example, ke 0 or 2 shows gambar[0], while 1 or 3 shows gambar[1].
		if (ke == 0 || ke == 2) {
			GetComponent<Image> ().sprite = gambar [0];
		} else {
			GetComponent<Image> ().sprite = gambar [1];
		}

	}
}

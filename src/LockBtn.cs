/*
 * Toggles the attached Image between gambar[0] and gambar[1]; ke starts at 0, so the first call
 * shows gambar[1].
 */
using UnityEngine;
using UnityEngine.UI;

public class LockBtn : MonoBehaviour {
    public Sprite[] gambar;
    int ke;
	// Use this for initialization
	void Start () 
    {
        ke = 0;    
	}
	
	public void changeIcon()
    {
        ke ++;
        if(ke > 1)
        {
            ke = 0;
        }
        GetComponent<Image>().sprite = gambar[ke];
    }
}

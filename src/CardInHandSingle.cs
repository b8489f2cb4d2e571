/*
 * Handles clicks on a hand card, whose index is the last character of the object name (e.g.
 * "Kartu3" gives 3); on the local player's turn the index goes to PlaySingleS.instance.CekKartu.
 */
using UnityEngine;

public class CardInHandSingle : MonoBehaviour {
    int KartuKe;
    public GameObject chara;
	// Use this for initialization
	void Start () {
        KartuKe = System.Convert.ToInt32(gameObject.name.Substring(gameObject.name.Length - 1));
    }
	
    public void OnMouseUp()
    {
        if (GlobalVarSingleS.turnPlayerKe == PlaySingleS.instance.noPemain) {
            fungsiKlikKartu();
        }
    }

    public void fungsiKlikKartu () {
        PlaySingleS.instance.kartuClickKe = KartuKe;
        PlaySingleS.instance.CekKartu();
    }
}

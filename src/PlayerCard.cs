/*
 * Holds a hand object and a PlayerS reference set on the component.
 */
using UnityEngine;

public class PlayerCard : MonoBehaviour {
	public GameObject KartuInHand;
	public PlayerS playerS;

	public void initCard(int playerKe){
	}
}

/*
 * Holds a card's number and a reference to another card object.
 */
using UnityEngine;
using UnityEngine.UI;

public class KartuDiArena : MonoBehaviour {
	public int nilai;
	public GameObject kartuPrev;
}

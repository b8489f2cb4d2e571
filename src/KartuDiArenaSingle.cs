/*
 * Data-only component holding an int nilai and a GameObject reference kartuPrev.
 */
using UnityEngine;

public class KartuDiArenaSingle : MonoBehaviour {
    public int nilai;
    public GameObject kartuPrev;
}

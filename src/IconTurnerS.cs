/*
 * Turns iconT with a one-second DOTween rotation to face seat ke. Its first child shows sprite 0
 * when ke is the player's own seat NoPemain, and sprite 1 otherwise.
 */
using UnityEngine;
using DG.Tweening;

public class IconTurnerS : MonoBehaviour {
    public GameObject iconT;
    // Use this for initialization
    void Start () {
		
	}

	public void posKe(int ke, int NoPemain) {
        if (NoPemain == ke)
        {
            iconT.transform.GetChild(0).GetComponent<ListGambarS>().changeSprite(0);
        }
        else
        {
            iconT.transform.GetChild(0).GetComponent<ListGambarS>().changeSprite(1);
        }
        if (ke == 0)
        {
            // Seat ke maps to -90 × ke degrees on Z, so ke 2 gives -180; other values change only
            // the sprite.
            iconT.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 0), 1f, RotateMode.Fast);
        }
        if (ke == 1)
        {
            iconT.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -90), 1f, RotateMode.Fast);
        }
        else if (ke == 2)
        {
            iconT.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -180), 1f, RotateMode.Fast);
        }
        else if (ke == 3)
        {
            iconT.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -270), 1f, RotateMode.Fast);
        }
    }
}

/*
 * Shows gambar[0] on the SpriteRenderer at start; changeSprite shows any other entry by index.
 */
using UnityEngine;

public class ListSprite : MonoBehaviour
{
    public Sprite[] gambar;
    // Use this for initialization
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = gambar[0];
    }

    public void changeSprite(int ke)
    {
        GetComponent<SpriteRenderer>().sprite = gambar[ke];
    }
}

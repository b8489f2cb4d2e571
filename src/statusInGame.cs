/*
 * Pops up an in-game status frame, filling two of its text children and bouncing it into view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class statusInGame : MonoBehaviour
{
    public Image frame;
    private void Start()
    {

    }
    public void animIn()
    {
        init();
        // Killing any running scale tween first lets a repeated call restart from 0.2 instead of
        // fighting an unfinished bounce.
        frame.rectTransform.DOKill();
        frame.rectTransform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        frame.rectTransform.DOScale(new Vector3(1, 1, 1), 0.75f).SetEase(Ease.OutBounce, 5f, 2.5f);
    }

    /// <summary>
    /// Requires the frame to have at least four children.
    /// </summary>
    private void init() 
    {
        if (PlayerStatS.instance.modeGame == 0) 
        {
            frame.transform.GetChild(2).GetComponent<Text>().text = "dfr3434asasd233";
            frame.transform.GetChild(3).GetComponent<Text>().text = "34 Kali";
        }
        else 
        {
            frame.transform.GetChild(2).GetComponent<Text>().text = "dfr3434asasd233";
            frame.transform.GetChild(3).GetComponent<Text>().text = "34 Kali";
        }
    }
}

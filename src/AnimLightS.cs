/*
 * Pulses a highlight on the child Image at index ke by looping its alpha toward 0.25 and back;
 * hiding stops that tween and sets alpha to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimLightS : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }


    public void ShowAnimLight(int ke)
    {
        transform.GetChild(ke).GetComponent<Image>().DOFade(0.25f, 1).SetLoops(-1, LoopType.Yoyo);
    }

    public void HideAnimLight(int ke)
    {
        transform.GetChild(ke).GetComponent<Image>().DOKill();
        transform.GetChild(ke).GetComponent<Image>().DOFade(0, 0);
    }

}

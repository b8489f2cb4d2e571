/*
 * Animates the notification panel in and blocks its back button until the slide-in finishes. The
 * back button hands closing to MenuS. Start separately chains two logging coroutines, which run
 * about three seconds in total.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NotifS : MonoBehaviour
{
    public Image frame;
    bool isAnim;

    void Start()
    {
        StartCoroutine(cGabung());
    }

    System.Collections.IEnumerator cGabung()
    {
        // Yielding on StartCoroutine makes cAkhir start only after cAwal's 2-second wait has
        // finished.
        yield return StartCoroutine(cAwal());
        yield return StartCoroutine(cAkhir());
    }

    System.Collections.IEnumerator cAwal()
    {
        yield return new WaitForSeconds(2f);
        Debug.Log("cAwal");
    }

    System.Collections.IEnumerator cAkhir()
    {
        Debug.Log("cAkhir");
        yield return new WaitForSeconds(1f);
        Debug.Log("cAkhir wait 1f");
    }

    /// <summary>
    /// Slides the frame from y -528.2 to -59 over 0.75 seconds. DOKill first stops any previous
    /// slide, so re-opening restarts from the bottom.
    /// </summary>
    public void animIn()
    {
        isAnim = true;
        frame.rectTransform.DOKill();
        frame.rectTransform.anchoredPosition = new Vector2(0, -528.2f);

        frame.rectTransform.DOAnchorPosY(-59f, 0.75f)
        .SetEase(Ease.OutElastic, 5f, 2.5f).OnComplete(animKelar);
    }

    void animKelar()
    {
        isAnim = false;
    }

    /// <summary>
    /// Back is ignored while isAnim is true, so the panel cannot close mid-slide.
    /// </summary>
    public void klikBack()
    {
        if (!isAnim)
        {
            MenuS.instance.NotifBackToMenus();
        }
    }

}

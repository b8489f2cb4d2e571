/*
 * Keeps three settings toggles and the shared player flags in sync. animIn copies sound effects,
 * music and vibration into the first three toggles of the frame before its scale-pop. changeToggle
 * copies a toggle's new state back, and the music toggle also starts or stops the lobby track.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OptionS : MonoBehaviour
{
    public Image frame;

    void Start()
    {

    }

    public void animIn()
    {
        frame.transform.GetChild(0).GetComponent<Toggle>().isOn = PlayerStatS.instance.IsSFX;
        frame.transform.GetChild(1).GetComponent<Toggle>().isOn = PlayerStatS.instance.IsBGM;
        frame.transform.GetChild(2).GetComponent<Toggle>().isOn = PlayerStatS.instance.IsVibrate;
        frame.rectTransform.DOKill();
        frame.rectTransform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        frame.rectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.75f)
        .SetEase(Ease.OutElastic, 5f, 2.5f);
    }

    /// <summary>
    /// tipe is both the setting selector and the child index of the toggle read. 0 is sound
    /// effects, 1 is music, and any other value writes vibration. The value is read from the
    /// toggle, so this must run after the toggle has changed.
    /// </summary>
    public void changeToggle(int tipe)
    {
        if(tipe == 0)
        {
            PlayerStatS.instance.IsSFX = frame.transform.GetChild(tipe).GetComponent<Toggle>().isOn;
            Debug.Log("isSFX: " + PlayerStatS.instance.IsSFX);
        }
        else if (tipe == 1)
        {
            PlayerStatS.instance.IsBGM = frame.transform.GetChild(tipe).GetComponent<Toggle>().isOn;
            Debug.Log("isBGM: " + PlayerStatS.instance.IsBGM);
            if(PlayerStatS.instance.IsBGM)
            {
                SoundManagerS.playSound("BGMLOBBY");
            }
            else
            {
                SoundManagerS.stopBGM();
            }
        }
        else
        {
            PlayerStatS.instance.IsVibrate = frame.transform.GetChild(tipe).GetComponent<Toggle>().isOn;
            Debug.Log("isVibrate: " + PlayerStatS.instance.IsVibrate);
        }
    }



}

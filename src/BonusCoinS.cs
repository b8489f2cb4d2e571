/*
 * Shows a bonus popup and, on tap, claims the reward from the game server. showBonus chooses coin
 * or point mode and starts the frame, light and particle animations. getCoinPoin stops the light
 * loops and runs fungsiAddBonus, which posts to add_coin and, on code 1, credits PlayerStatS
 * according to the active scene. Amounts are read from PlayerStatS both when shown and when
 * posted, so callers set them before calling showBonus.
 */
using System;
using System.Collections;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class BonusCoinS : MonoBehaviour
{
    public Image frame, ligth;
    public Text nilaiT;
    public Image imgTeks;
    public ParticleSystem partikel;
    public GameObject koinMoveAr;
    /// <summary>
    /// Offset used by kelarAnim; it is reset to 3 before each coin animation and decremented as
    /// each coin tween finishes.
    /// </summary>
    private int minus = 3;
    private int KoinOrPoin;
    /// <summary>
    /// Set by the first tap and cleared by showBonus or a failed claim, so repeated taps start only
    /// one request.
    /// </summary>
    private bool isTap;
    private int htime;
    private int mtime;
    /// <summary>
    /// tipe 0 shows jumBonusCoin with sprite 0; any other value shows PriceTkomp with sprite 1 and
    /// changes the coin_type that is sent.
    /// </summary>
    public void showBonus(int tipe)
    {
        isTap = false;
        KoinOrPoin = tipe;
        if (tipe == 0)
        {
            nilaiT.text = PlayerStatS.instance.jumBonusCoin.ToString();
            imgTeks.GetComponent<ListGambarS>().changeSprite(0);
        }
        else
        {
            nilaiT.text = PlayerStatS.instance.PriceTkomp.ToString();
            imgTeks.GetComponent<ListGambarS>().changeSprite(1);
        }
        partikelPlay(0);
        frame.rectTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        ligth.rectTransform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        frame.rectTransform.DOScale(new Vector3(1, 1, 1), 1).SetEase(Ease.OutBounce, 10f, 5f);
        ligth.rectTransform.DOScale(new Vector3(1, 1, 1), 1).SetEase(Ease.OutBounce, 10f, 5f);
        // The light spins a full turn every 8 seconds and pulses its alpha to 0.25 and back, both
        // forever, until getCoinPoin kills them.
        ligth.rectTransform.DORotate(new Vector3(0, 0, 359), 8, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        ligth.DOFade(0.25f, 1).SetLoops(-1, LoopType.Yoyo);
    }
    /// <summary>
    /// Mode 0 is the opening burst and mode 1 the claim burst; other values keep the previous
    /// settings. Setting time to 0 restarts the system from the beginning.
    /// </summary>
    private void partikelPlay(int animKe)
    {
        var _shape = partikel.shape;
        if (animKe == 0)
        {
            partikel.startDelay = 0.15f;
            _shape.radius = 1.64f;
        }
        else if (animKe == 1)
        {
            partikel.startDelay = 0;
            _shape.radius = 1f;
        }
        partikel.time = 0;
        partikel.Play();
    }

    public void getCoinPoin()
    {
        if (!isTap)
        {
            isTap = true;
            // The scale and rotation tweens target the RectTransform and the fade targets the
            // Image, so both targets are killed.
            ligth.rectTransform.DOKill();
            ligth.DOKill();

            StartCoroutine(fungsiAddBonus());
        }
    }

    IEnumerator fungsiCekBonus()
    {
        Debug.Log("cek");
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "server_info");
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                Debug.Log("error cekAddCoin");
                if (SceneManager.GetActiveScene().name == "MenuS")
                {
                    MenuS.instance.animIn("ada kesalahan dalam cek bonus");
                }
                else
                {
                    PlayMultiS.instance.animCanvasInfoIn("ada kesalahan dalam post bonus", string.Empty);
                }
            }
            else
            {
                JSONNode datauser = JSON.Parse(www.downloadHandler.text);
                Debug.Log(www.downloadHandler.text);
                DateTime dt = DateTime.Parse(datauser["servertime"]);
                htime = dt.Hour;
                mtime = dt.Minute;
                StartCoroutine(fungsiAddBonus());
            }
        }
        else
        {
            Debug.Log("error res: " + www.responseCode);
        }
    }

    IEnumerator fungsiAddBonus()
    {
        WWWForm formData = new WWWForm();
        formData.AddField("device_id", PlayerStatS.instance.deviceIDPemain);
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        // Only coin_type differs between modes, and it is forced to "0" for points; after
        // postSubmitScore.getPoin the form carries coin_value 0 and point_value 100.
        if (KoinOrPoin == 0)
        {
            formData.AddField("coin_type", PlayerStatS.instance.tipeBonusCoin.ToString());
            formData.AddField("coin_value", PlayerStatS.instance.jumBonusCoin);
            formData.AddField("point_value", PlayerStatS.instance.PriceTkomp);
        }
        else
        {
            formData.AddField("coin_type", "0");
            formData.AddField("coin_value", PlayerStatS.instance.jumBonusCoin);
            formData.AddField("point_value", PlayerStatS.instance.PriceTkomp);
        }

        using UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "add_coin", formData);
        yield return www.Send();

        // isError with a 200 status shows a message and unlocks tapping; any other status goes to
        // notifErr with mode 0.
        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                isTap = false;
                if (SceneManager.GetActiveScene().name == "MenuS")
                {
                    MenuS.instance.animIn("ada kesalahan dalam post bonus");
                }
                else
                {
                    PlayMultiS.instance.animCanvasInfoIn("ada kesalahan dalam post bonus", string.Empty);
                }
            }
            else
            {
                JSONNode addCoinS = JSON.Parse(www.downloadHandler.text);
                // Other codes go to notifErr; a code of 0 or below shows the connection message
                // rather than the code.
                if (addCoinS["code"].AsInt == 1)
                {
                    Debug.Log("sukses");
                    partikelPlay(1);
                    // In a scene not listed here nothing is credited and isTap stays set.
                    if (SceneManager.GetActiveScene().name == "MenuS")
                    {
                        AppFlyerS.instance.Track_Get_Coin();
                        // The target is fixed at call time, so with a bonus of 50 Coin counts from
                        // 200 to 250 over 1.5 seconds.
                        DOTween.To(() => PlayerStatS.instance.Coin, x => PlayerStatS.instance.Coin = x, PlayerStatS.instance.Coin + PlayerStatS.instance.jumBonusCoin, 1.5f);
                        minus = 3;
                        // The completion lambdas share the loop variable, which is already 4 when
                        // they run, so kelarAnim gets 4 each time and minus 3, 2, 1 maps it to
                        // children 1, 2, 3 in finishing order.
                        for (int i = 1; i < 4; i++)
                        {
                            GameObject koinRoot = koinMoveAr.transform.GetChild(i).gameObject;
                            koinRoot.SetActive(true);
                            koinRoot.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-71.87f, 266.62f), 0.5f,
                            false).SetDelay(i * 0.2f).OnComplete(() => { kelarAnim(i); });
                        }
                        gameObject.SetActive(false);
                        MenuS.instance.cekBonusTipe();
                    }
                    else if (SceneManager.GetActiveScene().name == "PlayMultiS")
                    {
                        AppFlyerS.instance.Track_Get_Poin();
                        // Points are added at once, with no counting tween.
                        PlayerStatS.instance.Poin += PlayerStatS.instance.PriceTkomp;
                        gameObject.SetActive(false);
                    }
                    else if (SceneManager.GetActiveScene().name == "PlayMMS")
                    {
                        AppFlyerS.instance.Track_Get_Coin();
                        PlayerStatS.instance.Coin += PlayerStatS.instance.jumBonusCoin;
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    Debug.Log("error");
                    notifErr(addCoinS["code"].AsInt);
                }
            }
        }
        else
        {
            notifErr();
        }
    }

    private void kelarAnim(int i)
    {
        // Returns the finished coin to the anchor origin, hidden, ready for the next claim.
        GameObject koinRoot = koinMoveAr.transform.GetChild(i - minus).gameObject;
        koinRoot.SetActive(false);
        koinRoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        minus--;
    }

    /// <summary>
    /// Positive modes are server codes shown in the message, and mode 0 shows the connection
    /// message. Each scene has its own panel.
    /// </summary>
    private void notifErr(int mode = 0)
    {
        isTap = false;
        if (SceneManager.GetActiveScene().name == "MenuS")
        {
            if (mode > 0)
            {
                MenuS.instance.animIn("Error addCoin, code: " + mode);
            }
            else
            {
                MenuS.instance.animIn("Device anda tidak terkoneksi internet");
            }
        }
        else if (SceneManager.GetActiveScene().name == "PlayMultiS")
        {
            if (mode > 0)
            {
                PlayMultiS.instance.animCanvasInfoIn("Error addCoin, code: " + mode, "EE");
            }
            else
            {
                PlayMultiS.instance.animCanvasInfoIn("Device anda tidak terkoneksi internet", "EE");
            }
        }
        else if (SceneManager.GetActiveScene().name == "PlayMMS")
        {
            if (mode > 0)
            {
                PlayMMS.instance.animCanvasInfoIn("Error addCoin, code: " + mode, "EE");
            }
            else
            {
                PlayMMS.instance.animCanvasInfoIn("Device anda tidak terkoneksi internet", "EE");
            }
        }
    }
}

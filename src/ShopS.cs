/*
 * Runs the shop panel with two tabs: tab 0 animates the coin bars, and tab 1 downloads the redeem
 * list and fills it with RedeemItemS entries. A redeem goes through three steps. beliItem checks
 * points and opens the contact form, kirimForm validates the form and shows the confirm dialog,
 * and confirm(0) deducts points locally and posts the request, adding the points back if it fails.
 * The pending item is held in fields between these calls, so beliItem must run first. A coin
 * purchase goes through postKoinBuy, which fetches the server time, then posts the bought coins
 * and credits them locally on success.
 */
using DG.Tweening;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ShopS : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so RedeemItemS entries created later can call beliItem; only the most recently
    /// awakened shop can be reached this way.
    /// </summary>
    public static ShopS instance;
    [Header("obj")]
    public Image frame;
    public GameObject listPanel, listPanelAtas;
    public GameObject canvasConfirm;
    public GameObject canvasForm, kpPanel;
    [Space]
    public GameObject loadingIc;
    public GameObject listPrefabRedeem;
    /// <summary>
    /// Content object of the redeem page's list, looked up again on each createRedeemInList.
    /// </summary>
    private GameObject contRedeem;

    /// <summary>
    /// Pending redeem set by beliItem and read by fpostRedeem. A second click before confirming
    /// replaces it.
    /// </summary>
    private int idRedeem;
    private string nameRedeem = string.Empty;
    private int harga;

    [Header("Obj Form")]
    public InputField namaStr;
    public InputField hpStr;
    public InputField emailStr;

    /// <summary>
    /// Hour and minute parsed from the server time in fungsiCekIAP.
    /// </summary>
    private int htime, mtime;

    private void Awake()
    {
        instance = this;

    }

    // Use this for initialization
    void Start()
    {
        klikTAtas(0);  
    }

    /// <summary>
    /// Children of listPanel are tab pages, and children of listPanelAtas from index 1 up are their
    /// buttons, so page ke pairs with button ke + 1. Tab 0 shows page 0, highlights button 1, hides
    /// page 1 and dims button 2. Any other ke hides page 0 and dims button 1, so ke = 1 swaps the
    /// two tabs.
    /// </summary>
    public void klikTAtas(int ke)
    {
        if (ke == 0)
        {
            listPanel.transform.GetChild(ke).gameObject.SetActive(true);


            listPanelAtas.transform.GetChild(ke + 1).GetComponent<ListGambarS>().changeSprite(1);
            


            listPanel.transform.GetChild(1).gameObject.SetActive(false);

            listPanelAtas.transform.GetChild(2).GetComponent<ListGambarS>().changeSprite(0);

            
            animInPanelCoin();
        }
        else
        {
            // Old entries are cleared and the spinner is shown before the download; getRedeemItem
            // clears the list again when the data arrives.
            fungsiClearList(1);
            loadingIc.SetActive(true);

            listPanel.transform.GetChild(ke).gameObject.SetActive(true);

            listPanelAtas.transform.GetChild(ke + 1).GetComponent<ListGambarS>().changeSprite(1);
           

            listPanel.transform.GetChild(0).gameObject.SetActive(false);

            listPanelAtas.transform.GetChild(1).GetComponent<ListGambarS>().changeSprite(0);

            StartCoroutine(getRedeemItem());
        }
    }

    public void animIn()
    {
        // Always reopens on the coin tab.
        klikTAtas(0);

        frame.rectTransform.DOKill();
        frame.rectTransform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        frame.rectTransform.DOScale(new Vector3(1, 1, 1), 0.75f).SetEase(Ease.OutBounce, 5, 2.5f);

    }

    void animInPanelCoin()
    {
        // The coin page's first child holds a rotating element at index 0, a container of bars at
        // 2 and a container of particle systems at 3. Bar i is paired with the particle system at
        // the same index.
        GameObject ikiS = listPanel.transform.GetChild(0).GetChild(0).gameObject;

        ikiS.GetComponent<RectTransform>().DOKill();
        ikiS.GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 0.2f);
        ikiS.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.75f).SetEase(Ease.OutBounce, 5, 2.5f);
              

        var bar = ikiS.transform.GetChild(2).gameObject;
        var lspbar = ikiS.transform.GetChild(3).gameObject;

        for (int i = 0; i < bar.transform.childCount; i++)
        {
            GameObject ikiBar = bar.transform.GetChild(i).gameObject;
            ikiBar.GetComponent<RectTransform>().DOKill();
            ikiBar.GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 0.2f);
            // Bars bounce in one after another: bar 0 starts after 0.1 s, bar 1 after 0.3 s and
            // bar 2 after 0.5 s.
            ikiBar.GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.75f).SetEase(Ease.OutBounce, 5, 2.5f).SetDelay((i * 0.2f) + 0.1f);


            GameObject ikiS2 = lspbar.transform.GetChild(i).gameObject;
            // Rewinding to time 0 before Play restarts the effect from the beginning each time the
            // tab opens.
            ikiS2.GetComponent<ParticleSystem>().time = 0;
            ikiS2.GetComponent<ParticleSystem>().Play();
        }

        GameObject ikiS3 = ikiS.transform.GetChild(0).gameObject;
        ikiS3.GetComponent<RectTransform>().DOKill();
        ikiS3.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // Makes one full turn every 8 seconds, linear and looping forever. The rotation is reset
        // to zero first, so a restart begins from the same angle.
        ikiS3.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 359), 8, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

    }

    /// <summary>
    /// The pending fields and tracking are set before the point check, so they also record a click
    /// the player cannot afford.
    /// </summary>
    public void beliItem(int id, string rname, int _harga)
    {
        idRedeem = id;
        nameRedeem = rname;
        harga = _harga;

        AppFlyerS.instance.Track_Click_Redeem(nameRedeem);

        // With 300 points, an item priced 300 passes and opens the form; an item priced 301 shows
        // the not-enough-points message.
        if (PlayerStatS.instance.Poin >= harga)
        {
            canvasForm.SetActive(true);
            kpPanel.SetActive(false);
        }
        else
        {
            MenuS.instance.animIn("Poin anda tidak mencukupi untuk redeem produk ini.");
        }
    }
    
    /// <summary>
    /// Strips single and double quotes from the name and email and writes the stripped text back
    /// into the fields. It then requires a non-empty name, a phone longer than 5 characters, and an
    /// email longer than 3 characters that contains @. The phone field is not stripped.
    /// </summary>
    public void kirimForm()
    {
        Debug.Log(namaStr.text.Length + ", "+ hpStr.text.Length +", "+ emailStr.text.Length);
        namaStr.text = namaStr.text.Replace("'", string.Empty);
        namaStr.text = namaStr.text.Replace("\"", string.Empty);

        emailStr.text = emailStr.text.Replace("'", string.Empty);
        emailStr.text = emailStr.text.Replace("\"", string.Empty);
        
        if (namaStr.text.Length > 0 && hpStr.text.Length > 5 && emailStr.text.Length > 3 && emailStr.text.Contains("@"))
        {

            canvasForm.SetActive(false);
            // The form is hidden, not cleared, because fpostRedeem reads these fields later to
            // compose its message.
            kpPanel.SetActive(true);

            canvasConfirm.SetActive(true);
            canvasConfirm.transform.GetChild(1).GetComponent<RectTransform>().DOKill();
            canvasConfirm.transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 0.2f);
            canvasConfirm.transform.GetChild(1).GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.75f).SetEase(Ease.OutBounce, 5, 2.5f);
        }
        else
        {
            MenuS.instance.animIn("Nama, no hp atau email tidak boleh kosong atau tidak valid");
        }
    }

    /// <summary>
    /// ke 0 sends the redeem. Any other value only closes the dialog and leaves the pending item
    /// and form text in place.
    /// </summary>
    public void confirm(int ke)
    {
        if (ke == 0)
        {
            Debug.Log("kirim");
            StartCoroutine(fpostRedeem());
        }
        else
        {
            canvasConfirm.SetActive(false);
        }
    }

    /// <summary>
    /// Starts the coin-credit chain; hargaKe, tipe and jumlah pass unchanged through both
    /// coroutines.
    /// </summary>
    public void postKoinBuy(int hargaKe, int tipe, int jumlah, string trxID, string pyload)
    {
        Debug.Log("fungsi posKoinBuy");
        StartCoroutine(fungsiCekIAP(hargaKe, tipe, jumlah, trxID, pyload));
    }
    public void postKoinBuy25K()
    {
        Debug.Log("fungsi posKoinBuy25");
    }

    /// <summary>
    /// Fetches the server time first and posts the coins only when that request succeeds. A non-200
    /// reply is only logged, with no message shown and no coins added.
    /// </summary>
    IEnumerator fungsiCekIAP(int hargaKe, int tipe, int jumlah, string trxID, string pyload)
    {
        Debug.Log("cek");
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "server_info");
        yield return www.Send();
        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                Debug.Log("error cekIapCoin");
                MenuS.instance.animIn("ada kesalahan dalam iap");
            }
            else
            {
                //server id
                var test = JSON.Parse(www.downloadHandler.text);

                Debug.Log(www.downloadHandler.text);

                // DateTime.Parse throws on a value it cannot parse, which ends the coroutine
                // before any coins are posted.
                System.DateTime datetime = System.DateTime.Parse(test["servertime"]);
                htime = datetime.Hour;
                mtime = datetime.Minute;

                StartCoroutine(fungiPostKoin(hargaKe, tipe, jumlah, trxID, pyload));
            }
        }
        else
        {

            Debug.Log("error res: " + www.responseCode.ToString());
        }
    }


    /// <summary>
    /// Posts the device id, user id, coin type and amount, with a point value of 0. Coins are
    /// credited locally only when the JSON code is 1, so a 200 reply with any other code leaves
    /// Coin unchanged and shows that code.
    /// </summary>
    IEnumerator fungiPostKoin(int hargaKe, int tipe, int jumlah, string trxID = "==texID==", string pyload = "{}")
    {
        WWWForm formData = new WWWForm();

        formData.AddField("device_id", PlayerStatS.instance.deviceIDPemain);
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        formData.AddField("coin_type", tipe.ToString());
        formData.AddField("coin_value", jumlah.ToString());
        formData.AddField("point_value", 0.ToString());


        using UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "add_coin", formData);

        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                MenuS.instance.animIn("ada kesalahan dalam post koin");
            }
            else
            {
                var N = JSON.Parse(www.downloadHandler.text);

                if (N["code"].AsInt == 1)
                {
                    AppFlyerS.instance.Track_Purchase(hargaKe, tipe.ToString(), jumlah.ToString());

                    // Coin reads and rewrites PlayerPrefs, so with 1000 saved and jumlah 500 the
                    // stored value becomes 1500.
                    PlayerStatS.instance.Coin += jumlah;
                    Debug.Log("bonus ok!:" + PlayerStatS.instance.Coin);
                }
                else
                {
                    MenuS.instance.animIn("ErrCode: "+ N["code"].AsInt + "\nada error saat iap");
                }
            }

        }
        else
        {
            MenuS.instance.animIn("Device anda tidak terkoneksi internet");
            yield break;

        }
    }


    /// <summary>
    /// Builds one entry per element of the returned JSON array, in order. The spinner is hidden on
    /// every path, including errors.
    /// </summary>
    IEnumerator getRedeemItem()
    {
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "redeem_list");
        yield return www.Send();
        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                loadingIc.SetActive(false);
                MenuS.instance.animIn("ada kesalahan dalam get redeem");
            }
            else
            {
                var N = JSON.Parse(www.downloadHandler.text);

                Debug.Log("dapat"+N.Count);
                // Cleared again after the download so entries left from an earlier request are not
                // duplicated.
                fungsiClearList(1);
                for (int i = 0; i < N.Count; i++)
                {

                    createRedeemInList(N[i]["status"].AsInt, N[i]["image_path"], N[i]["id"].AsInt, N[i]["redeem_name"], N[i]["price_poin"].AsInt, N[i]["type_prize_id"].AsInt, N[i]["operator_name"], N[i]["operatorid"].AsInt);

                }

                loadingIc.SetActive(false);
            }

        }
        else
        {
            loadingIc.SetActive(false);
            MenuS.instance.animIn("Device anda tidak terkoneksi internet");
            yield break;

        }
    }

    /// <summary>
    /// SetParent keeps the world transform, so the scale is reset to 1 afterwards; otherwise the
    /// container's scale would shrink or grow the entry.
    /// </summary>
    void createRedeemInList(int _stat, string urlImg, int _id, string _redName, int _priceP, int _typePrize, string _opName, int _opID)
    {
        contRedeem = listPanel.transform.GetChild(1).GetChild(0).gameObject;

        GameObject objRedeem = Instantiate(listPrefabRedeem, Vector3.zero, Quaternion.identity);
        objRedeem.GetComponent<RectTransform>().SetParent(contRedeem.GetComponent<RectTransform>());
        objRedeem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        objRedeem.GetComponent<RedeemItemS>().init(_stat, urlImg, _id, _redName, _priceP, _typePrize, _opName, _opID);

    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays fixed during the loop and
    /// every child is removed.
    /// </summary>
    void fungsiClearList(int panelKe)
    {
        if (listPanel.transform.GetChild(panelKe).GetChild(0).childCount > 0)
            for (int i = 0; i < listPanel.transform.GetChild(panelKe).GetChild(0).childCount; i++)
            {
                Destroy(listPanel.transform.GetChild(panelKe).GetChild(0).GetChild(i).gameObject);
            }
    }

    /// <summary>
    /// Points are deducted locally before the request, and last_point carries the balance after the
    /// deduction: 500 points and a price of 200 send 300. Both failure branches add the price back.
    /// </summary>
    IEnumerator fpostRedeem()
    {
        PlayerStatS.instance.Poin -= harga;

        WWWForm formData = new WWWForm();

        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        formData.AddField("redeem_id", idRedeem.ToString());
        formData.AddField("last_point", PlayerStatS.instance.Poin.ToString());
        // The message embeds the name, phone and email as typed, minus the quotes removed in
        // kirimForm.
        formData.AddField("red_msg", "Saya "+ namaStr.text + ", no HP: "+ hpStr.text +", email: "+ emailStr.text +" ingin redeem "+ nameRedeem +", mohon utk sgr di proses. tks.");
        
        using UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "redeem_request", formData);
        
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                MenuS.instance.animIn("terdapat error dalam redeem");
                PlayerStatS.instance.Poin += harga;
            }
            else
            {
                AppFlyerS.instance.Track_Redeem(idRedeem.ToString(), nameRedeem);
                
                MenuS.instance.animIn("Terima kasih, redeem anda akan segera diproses. CS Gaple akan menghubungi anda.");


                // The dialog closes only on success; after a failure it stays open.
                canvasConfirm.SetActive(false);
            }
        }
        else
        {
            MenuS.instance.animIn("Device anda tidak terkoneksi internet");
            PlayerStatS.instance.Poin += harga;
            yield break;

        }
    }
}

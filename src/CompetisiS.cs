/*
 * Drives the competition list screen. Choosing a tab in klikTipeCompt shows the matching panel and
 * highlight, clears that panel's old rows, shows the progress overlay and starts getListComp.
 * getListComp fetches the upcoming competitions for that mode and turns each JSON entry into a
 * PanelCompS row through createCompInList. Registration is a two-step dialog: a row fills the
 * public confirm* fields and calls confirmShow, then confirm acts on the stored state. A confirmed
 * registration is checked against the local store, charges the coin fee, saves locally, shows the
 * registration popup and schedules start-time local notifications.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using SimpleJSON;
using DG.Tweening;

public class CompetisiS : MonoBehaviour {

    /// <summary>
    /// Set in Awake and used by PanelCompS rows to reach this component, so only one instance
    /// should be alive at a time.
    /// </summary>
    public static CompetisiS instance;

    public GameObject titleI, panelCompI;
    private int isMasukList;
    /// <summary>
    /// Row container last used by createCompInList; it is reassigned for every row, so it only
    /// holds the panel of the latest entry.
    /// </summary>
    private GameObject contList;
    public GameObject listPrefabTerRegister;
    public GameObject canvasConfirm, canvasNotifReg;
    /// <summary>
    /// Indexed in parallel with the children of panelCompI: entry i is the highlight for
    /// competition type i.
    /// </summary>
    public GameObject[] lightObjs;
    public GameObject ProgressObj;
    /// <summary>
    /// Changed only through imgProgress; while true, klikTipeCompt ignores clicks, so a second list
    /// request cannot start before the first one returns.
    /// </summary>
    private bool isProgress;
    /// <summary>
    /// The row waiting for leave confirmation, set by PanelCompS.destroyThis and destroyed when
    /// confirm accepts with state 0.
    /// </summary>
    public GameObject listObjTemp;

    /// <summary>
    /// Records which dialog confirmShow opened (0 leave, anything else register), so confirm knows
    /// what to do on accept.
    /// </summary>
    public int state;
    public Text infoT;
    /// <summary>
    /// Index of the selected tab, kept so confirmShow can name the competition type in the
    /// registration prompt.
    /// </summary>
    private int jenisKe;
    /// <summary>
    /// Filled by PanelCompS.klikDaftar before confirmShow(1); they carry the chosen competition
    /// into the prompt, the local save and the notification schedule.
    /// </summary>
    public int confirmTkom, confirmFee, confirmTprize, confirmTkomTmode;
    /// <summary>
    /// confirmTimeForNotif is the raw start string later passed to DateTime.Parse; confirmTgl and
    /// confirmJam are its date and time halves, split at 'T', and are shown in the popup.
    /// </summary>
    public string confirmTgl = string.Empty, confirmJam = string.Empty, confirmTimeForNotif = string.Empty, confirmNamaKomp = string.Empty;
    public Text noteT;

    /// <summary>
    /// Shared scratch value, overwritten by every method that measures time until a start.
    /// </summary>
    private System.TimeSpan countdown;

    void Awake() {
        instance = this;
        isProgress = false;
    }

    /// <summary>
    /// Keeps the guard flag and the visible overlay in step; every request path ends here with
    /// false so that tabs become clickable again.
    /// </summary>
    private void imgProgress(bool isShow) {
        isProgress = isShow;
        ProgressObj.SetActive(isShow);
    }

    /// <summary>
    /// Always opens the first competition type.
    /// </summary>
    public void cekList() {
        klikTipeCompt(0);
    }

    /// <summary>
    /// Requests the competitions of the player idPemain and parses the reply as a JSON array,
    /// comparing each entry's tkom_start with the device clock.
    /// </summary>
    IEnumerator fungiCekListComp() {
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "user_competition/" + PlayerStatS.instance.idPemain);
        yield return www.Send();
        if (www.responseCode == 200) {
            if (www.isError) {
                imgProgress(false);
                MenuS.instance.animIn(www.error);
            } else {
                imgProgress(false);

                JSONNode result = JSON.Parse(www.downloadHandler.text);
                JSONArray myList = result.AsArray;

                Debug.Log(myList.Count);

                for (int i = 0; i < myList.Count; i++) {

                    DateTime odate = System.DateTime.Parse((string)myList[i]["tkom_start"]);
                    countdown = odate - System.DateTime.Now;
                    if (Mathf.Floor((float)countdown.TotalHours) > -2) {

                    }
                }
            }
        } else {
            imgProgress(false);
            MenuS.instance.animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (cekListComp)");
        }
    }

    /// <summary>
    /// Hides the overlay before going back so it does not stay on top of the menu if a request is
    /// still pending.
    /// </summary>
    public void kembali() {
        imgProgress(false);
        MenuS.instance.ListCompBackToMenus();
    }

    public void masukCompt() {
        isMasukList = 1;
    }

    /// <summary>
    /// Tab handler: tipe picks the title sprite, the visible panel and the highlight. Old rows are
    /// cleared before the request so new rows never mix with old ones. A tipe beyond the child
    /// count leaves every panel hidden.
    /// </summary>
    public void klikTipeCompt(int tipe) {
        if (!isProgress) {
            titleI.GetComponent<ListGambarS>().changeSprite(tipe);

            for (int i = 0; i < panelCompI.transform.childCount; i++) {
                if (i == tipe) {
                    jenisKe = i;
                    Debug.Log("jeniske :" + jenisKe);
                    panelCompI.transform.GetChild(i).gameObject.SetActive(true);
                    fungsiClearList(0, i);
                } else {
                    panelCompI.transform.GetChild(i).gameObject.SetActive(false);
                }

            }

            for (int i = 0; i < lightObjs.Length; i++) {
                if (i == tipe) {
                    lightObjs[i].SetActive(true);
                } else {
                    lightObjs[i].SetActive(false);
                }
            }

            // The overlay goes up before the coroutine starts, and every branch of getListComp
            // takes it down again, which reopens the isProgress guard.
            imgProgress(true);
            StartCoroutine(getListComp(tipe));
        }
    }

    /// <summary>
    /// Reads the stored competitions from SaveLoadCompS as a JSON array. When no file exists it
    /// only shows a message and leaves the overlay as it was.
    /// </summary>
    private void fungsiLoadCompFromLocal() {
        Debug.Log("file exist: " + SaveLoadCompS.instance.isFileExist());
        if (!SaveLoadCompS.instance.isFileExist()) {
            MenuS.instance.animIn("Database Local tidak ditemukan!..");
        } else {
            imgProgress(false);
            JSONNode result = JSON.Parse(SaveLoadCompS.instance.getAllComp());
            JSONArray myList = result.AsArray;

            Debug.Log(myList.Count);

            for (int i = 0; i < myList.Count; i++) {

                DateTime odate = System.DateTime.Parse((string)myList[i]["tkom_start"]);
                countdown = odate - System.DateTime.Now;
                if (Mathf.Floor((float)countdown.TotalHours) > -2) {

                }
            }
        }
    }

    /// <summary>
    /// Only panelKe 0 clears anything; it removes every row under the first child of panel ke.
    /// Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay stable
    /// during the loop.
    /// </summary>
    private void fungsiClearList(int panelKe, int ke) {

        if (panelKe == 0 && panelCompI.transform.GetChild(ke).GetChild(0).childCount > 0) {
            for (int i = 0; i < panelCompI.transform.GetChild(ke).GetChild(0).childCount; i++) {
                Destroy(panelCompI.transform.GetChild(ke).GetChild(0).GetChild(i).gameObject);
            }
        }

    }

    /// <summary>
    /// GETs the upcoming competitions for one mode and makes one row per array element. String
    /// fields pass through SimpleJSON's implicit string conversion.
    /// </summary>
    IEnumerator getListComp(int tkom_tmode) {
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "upcoming_competition?tkom_tmode=" + tkom_tmode);
        yield return www.Send();
        if (www.responseCode == 200) {
            if (www.isError) {
                imgProgress(false);
                MenuS.instance.animIn(www.error);
            } else {
                imgProgress(false);

                JSONNode result = JSON.Parse(www.downloadHandler.text);
                JSONArray myList = result.AsArray;

                Debug.Log(myList.Count);

                for (int i = 0; i < myList.Count; i++) {

                    // The panel comes from the entry's own tkom_tmode, not the argument, so an
                    // entry reporting another mode lands in that mode's list.
                    createCompInList(myList[i]["id_tkom"].AsInt, myList[i]["tkom_tmode"].AsInt, myList[i]["tkom_name"], myList[i]["tkom_regprice"].AsInt, myList[i]["tkom_tprize"].AsInt, myList[i]["tkom_start"], myList[i]["servertime"]);

                }
            }
        } else {
            imgProgress(false);
            MenuS.instance.animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (getListComp)");
        }
    }

    /// <summary>
    /// Shows the overlay and requests the competitions on one date for one mode; every branch of
    /// fungiGetListCompJam takes the overlay down again.
    /// </summary>
    public void klikInfo(string tglComp, int _tkom_tmode, string tglT) {
        imgProgress(true);
        isMasukList = 2;

        for (int i = 0; i < 4; i++) {
            if (_tkom_tmode == i) {
                fungsiClearList(1, i);
            } else {

            }
        }

        StartCoroutine(fungiGetListCompJam(tglComp, _tkom_tmode));
    }

    /// <summary>
    /// Sends the date and mode as query parameters and compares each returned start with the device
    /// clock in whole minutes.
    /// </summary>
    IEnumerator fungiGetListCompJam(string tglComp, int _tkom_tmode) {
        Debug.Log(tglComp + ", " + _tkom_tmode);
        using UnityWebRequest www = UnityWebRequest.Get("http://" + PlayerStatS.instance.ipAddr + "competition_in_date?date=" + tglComp + "&tkom_tmode=" + _tkom_tmode);
        yield return www.Send();
        if (www.responseCode == 200) {
            if (www.isError) {
                imgProgress(false);
                MenuS.instance.animIn(www.error);
            } else {
                imgProgress(false);

                JSONNode result = JSON.Parse(www.downloadHandler.text);
                JSONArray myList = result.AsArray;

                Debug.Log(myList.Count);

                for (int i = 0; i < myList.Count; i++) {

                    DateTime odate = System.DateTime.Parse((string)myList[i]["tkom_start"]);
                    countdown = odate - System.DateTime.Now;
                    if (Mathf.Floor((float)countdown.TotalMinutes) > 1) {

                    }
                }
            }
        } else {
            imgProgress(false);
            MenuS.instance.animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (getListCompJam)");
        }
    }

    /// <summary>
    /// Rows go under the first child of panel _tkom_tmode. Scale is reset to 1 after SetParent
    /// because the one-argument SetParent keeps the world scale, which under a scaled canvas would
    /// shrink or enlarge the row.
    /// </summary>
    public void createCompInList(int _id_tkom, int _tkom_tmode, string tkom_name, int tkom_regprice, int tkom_tprize, string tkom_start, string servertime) {
        contList = panelCompI.transform.GetChild(_tkom_tmode).GetChild(0).gameObject;
        GameObject clone = Instantiate(listPrefabTerRegister, Vector3.zero, Quaternion.identity);
        clone.GetComponent<RectTransform>().SetParent(contList.GetComponent<RectTransform>());
        clone.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        clone.GetComponent<PanelCompS>().init(_id_tkom, _tkom_tmode, tkom_name, tkom_regprice, tkom_tprize, tkom_start, servertime);
    }

    /// <summary>
    /// ke 0 shows the leave prompt. Any other value shows the registration prompt with confirmFee
    /// and a type word from jenisKe; a jenisKe outside 0–3 leaves the word empty.
    /// </summary>
    public void confirmShow(int ke) {
        state = ke;
        canvasConfirm.SetActive(true);
        if (ke == 0) {
            infoT.text = "Kamu akan keluar dari pertandingan ini dan refund 50% dari biaya daftar?";
        } else {
            string jenis = string.Empty;
            if (jenisKe == 0) {
                jenis = "harian";
            } else if (jenisKe == 1) {
                jenis = "mingguan";
            } else if (jenisKe == 2) {
                jenis = "bulanan";
            } else if (jenisKe == 3) {
                jenis = "event";
            }

            infoT.text = "Kamu akan mendaftar pertandingan dengan fee " + confirmFee + " untuk kompetisi " + jenis + "?";
        }

        // Killing the running tween first means a quick reopen restarts cleanly: the panel snaps
        // to 0.2 scale and bounces to 1 over 0.75 s.
        canvasConfirm.transform.GetChild(1).GetComponent<RectTransform>().DOKill();
        canvasConfirm.transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 0.2f);
        canvasConfirm.transform.GetChild(1).GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.75f).SetEase(Ease.OutBounce, 5f, 2.5f);

    }

    /// <summary>
    /// pilih 0 accepts; any other value only closes the dialog. On accept, state 0 destroys the
    /// pending row and state 1 starts registration with the overlay up. The dialog closes in every
    /// case.
    /// </summary>
    public void confirm(int pilih) {
        if (pilih == 0) {
            if (state == 0) {
                listObjTemp.GetComponent<PanelCompS>().confirmDestroy();
            } else if (state == 1) {
                imgProgress(true);
                fungsiCekComp();
            }
        }
        canvasConfirm.SetActive(false);
    }

    /// <summary>
    /// A cekRegComp result of 0 means there is no local registration yet, so the save goes ahead;
    /// any other value reports a duplicate and drops the overlay.
    /// </summary>
    private void fungsiCekComp() {
        Debug.Log(SaveLoadCompS.instance.cekRegComp() + " : " + confirmTkom);
        if (SaveLoadCompS.instance.cekRegComp() == 0) {
            fungsiSaveCompLocal();
        } else {
            imgProgress(false);
            MenuS.instance.animIn("Ckckck..\nAnda sudah terdaftar di kompetisi ini.");
        }
    }

    /// <summary>
    /// The overlay is dropped first so that klikTipeCompt(0) below passes the isProgress guard and
    /// reloads the list. Then the fee is charged, the save is made, the popup is shown and two
    /// notifications are scheduled.
    /// </summary>
    private void fungsiSaveCompLocal() {
        imgProgress(false);
        PlayerStatS.instance.Coin -= confirmFee;
        SaveLoadCompS.instance.saveToLocalDB();
        klikTipeCompt(0);
        isMasukList = 0;

        animIn(confirmTgl, confirmJam);

        DateTime odate = System.DateTime.Parse(confirmTimeForNotif);
        countdown = odate - System.DateTime.Now;
        // Both counters start as the whole minutes until start. For a start 30 minutes away, the
        // first alarm fires after (30−5)×60 = 1500 s and the second after (30−1)×60 = 1740 s.
        long timeRegNotif = System.Convert.ToInt64(Mathf.Round((float)countdown.TotalMinutes));
        long timeRegNotif2 = System.Convert.ToInt64(Mathf.Round((float)countdown.TotalMinutes));
        if (timeRegNotif > 5) {
            timeRegNotif -= 5;
            LocalNotification.SendNotification(confirmTkom, System.Convert.ToInt64(timeRegNotif * 60), "KOMPETISI " + confirmNamaKomp + " AKAN DIMULAI!", "Ayo Masuk Game Gaple Live!!, kompetisi akan dimulai 5 menit lagi..", new Color32(0xff, 68, 68, 255), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
        } else {
            // When five minutes or less remain, the notification fires after one second with a
            // "less than 5 minutes" text.
            LocalNotification.SendNotification(confirmTkom, 1L, "KOMPETISI " + confirmNamaKomp + " AKAN DIMULAI!", "Ayo Masuk Game Gaple Live!!, kompetisi akan dimulai < 5 menit lagi..", new Color32(0xff, 68, 68, 255), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
        }

        if (timeRegNotif2 > 1) {
            timeRegNotif2 -= 1;
            // The id is the negated competition id, so this one-minute alarm is scheduled
            // separately from the five-minute alarm on the positive id.
            LocalNotification.SendNotification(-confirmTkom, System.Convert.ToInt64(timeRegNotif2 * 60), "KOMPETISI " + confirmNamaKomp + " AKAN DIMULAI!", "Ayo Masuk Game Gaple Live!!, kompetisi akan dimulai 1 menit lagi..", new Color32(0xff, 68, 68, 255), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
        } else {
            LocalNotification.SendNotification(-confirmTkom, 1L, "KOMPETISI " + confirmNamaKomp + " AKAN DIMULAI!", "Ayo Masuk Game Gaple Live!!, kompetisi akan dimulai..", new Color32(0xff, 68, 68, 255), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
        }
    }

    /// <summary>
    /// Posts the registration with competition, user and device ids. A response code of 0 means the
    /// player is already registered; otherwise the fee is charged on the server through
    /// fungiKoinReg as coin type 3 with a negative amount.
    /// </summary>
    IEnumerator postDaftarComp() {
        WWWForm formData = new WWWForm();
        formData.AddField("id_tkom", confirmTkom.ToString());
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        formData.AddField("device_id", PlayerStatS.instance.deviceIDPemain);

        using (UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "register_competition", formData)) {
            yield return www.Send();
            if (www.responseCode == 200) {
                if (www.isError) {
                    imgProgress(false);
                    MenuS.instance.animIn(www.error);
                } else {
                    Debug.Log("sukses upload");

                    JSONNode result = JSON.Parse(www.downloadHandler.text);
                    if (result["code"].AsInt == 0) {
                        imgProgress(false);
                        MenuS.instance.animIn("Ckckck..\nAnda sudah terdaftar di kompetisi ini.");
                    } else {
                        StartCoroutine(fungiKoinReg(3, -confirmFee));
                    }
                }
            } else {
                imgProgress(false);
                MenuS.instance.animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (regComp)");
            }
        }
    }

    /// <summary>
    /// Posts a coin change with zero points. On success it records the tracking event, charges the
    /// fee locally, reloads the first tab, shows the popup and schedules only the five-minute
    /// alarm.
    /// </summary>
    IEnumerator fungiKoinReg(int tipe, int jumlah) {
        WWWForm formData = new WWWForm();
        formData.AddField("device_id", PlayerStatS.instance.deviceIDPemain);
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        formData.AddField("coin_type", tipe.ToString());
        formData.AddField("coin_value", jumlah.ToString());
        formData.AddField("point_value", "0");
        using (UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "add_coin", formData)) {
            yield return www.Send();
            if (www.responseCode == 200) {
                if (www.isError) {
                    imgProgress(false);
                    MenuS.instance.animIn("ada kesalahan dalam post koin");
                } else {
                    AppFlyerS.instance.Track_Register_Competition();
                    imgProgress(false);
                    PlayerStatS.instance.Coin -= confirmFee;
                    klikTipeCompt(0);
                    isMasukList = 0;

                    animIn(confirmTgl, confirmJam);

                    DateTime odate = System.DateTime.Parse(confirmTimeForNotif);
                    countdown = odate - System.DateTime.Now;
                    long timeRegNotif = System.Convert.ToInt64(Mathf.Round((float)countdown.TotalMinutes));
                    if (timeRegNotif > 5) {
                        timeRegNotif -= 5;
                        LocalNotification.SendNotification(confirmTkom, System.Convert.ToInt64(timeRegNotif * 60), "KOMPETISI " + confirmNamaKomp + " AKAN DIMULAI!", "Ayo Masuk Game Gaple Live!!, kompetisi akan dimulai 5 menit lagi..", new Color32(0xff, 68, 68, 255), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
                    } else {
                        LocalNotification.SendNotification(confirmTkom, 1L, "KOMPETISI " + confirmNamaKomp + " AKAN DIMULAI!", "Ayo Masuk Game Gaple Live!!, kompetisi akan dimulai < 5 menit lagi..", new Color32(0xff, 68, 68, 255), true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
                    }
                }
            } else {
                imgProgress(false);
                MenuS.instance.animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (koinReg)");
            }
        }
    }

    /// <summary>
    /// Writes the date and time into the first two texts of the popup's second child, then plays
    /// the same 0.2→1 bounce as confirmShow.
    /// </summary>
    public void animIn(string tglT, string jamT) {
        canvasNotifReg.SetActive(true);

        GameObject temps = canvasNotifReg.transform.GetChild(1).gameObject;
        temps.transform.GetChild(0).GetComponent<Text>().text = tglT;
        temps.transform.GetChild(1).GetComponent<Text>().text = jamT;

        temps.GetComponent<RectTransform>().DOKill();
        temps.GetComponent<RectTransform>().localScale = new Vector3(0.2f, 0.2f, 0.2f);
        temps.GetComponent<RectTransform>().DOScale(new Vector3(1f, 1f, 1f), 0.75f).SetEase(Ease.OutBounce, 5f, 2.5f);
    }

    public void infoNotifRegClose() {
        canvasNotifReg.SetActive(false);
    }
}

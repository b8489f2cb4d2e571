/*
 * One row in the competition list. init copies a server entry into the row's texts and private
 * fields, splits the start string at 'T' into date and time, and compares the start with the
 * server time to decide whether joining is open. klikDaftar hands the stored entry to CompetisiS
 * through its confirm* fields for registration. klikJoin copies it into PlayerStatS match settings
 * and switches to the game. destroyThis and confirmDestroy remove the row through the CompetisiS
 * confirmation dialog.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;

public class PanelCompS : MonoBehaviour {

    public Image glowI;
    public Text judul, tgl, timeT, feeT, turnamenT;
    public GameObject Tjoin;

    private int id_tkom, tkom_tmode, priceTkomp, fee;
    /// <summary>
    /// tglANDdate keeps the raw start string for notification timing; _tglTemp and _jamTemp are its
    /// halves, passed on for the registration popup.
    /// </summary>
    private string tglANDdate = string.Empty, _tglTemp, _jamTemp;
    private bool siapMain;

    /// <summary>
    /// Start time and server time come from the same entry. countdown is computed once in init, so
    /// the join state and TimeReg reflect the server clock when the list loaded, not the current
    /// time.
    /// </summary>
    private DateTime odate, st;
    private System.TimeSpan countdown;

    /// <summary>
    /// tkom_start must contain 'T' with a "yyyy-MM-dd" date before it; otherwise indexing sp[1] or
    /// s[2] throws.
    /// </summary>
    public void init(int _id_tkom, int _tkom_tmode, string tkom_name, int tkom_regprice, int tkom_tprize, string tkom_start, string servertime) {
        id_tkom = _id_tkom;
        tkom_tmode = _tkom_tmode;
        cektipeKomp(tkom_tmode);
        judul.text = tkom_name;
        feeT.text = tkom_regprice.ToString();
        priceTkomp = tkom_tprize;
        fee = tkom_regprice;
        tglANDdate = tkom_start;
        string[] sp = tglANDdate.Split('T');
        _tglTemp = sp[0];
        _jamTemp = sp[1];
        odate = System.DateTime.Parse(tkom_start);
        st = System.DateTime.Parse(servertime);
        string[] s = sp[0].Split('-');
        // The weekday comes from the parsed DateTime, while the day, month and year are the string
        // pieces. The month piece "03", for example, goes through convertBln.
        tgl.text = convertHari(odate.DayOfWeek.ToString()) + ",\n" + s[2] + " " + convertBln(s[1]) + " " + s[0];
        timeT.text = "JAM\n" + sp[1];

        if (PlayerStatS.modeCek == 1) {
            glowI.gameObject.SetActive(true);
            ShowAnimLight();
        }

        countdown = odate - st;

        // A start more than 50 seconds away blocks joining. For example, 120 s ahead is not ready;
        // 30 s ahead, or a start already passed, is ready.
        if (Mathf.Round((float)countdown.TotalSeconds) > 50) {
            siapMain = false;
            Tjoin.transform.GetChild(0).GetComponent<Text>().fontSize = 10;
            Tjoin.transform.GetChild(0).GetComponent<Text>().text = "SEGERA!";
        } else {
            siapMain = true;
            Tjoin.transform.GetChild(0).GetComponent<Text>().fontSize = 10;
            Tjoin.transform.GetChild(0).GetComponent<Text>().text = "MASUK!";
        }
    }

    /// <summary>
    /// Values outside 0–3 leave the label as it was.
    /// </summary>
    private void cektipeKomp(int ke) {
        if (ke == 0) {
            turnamenT.text = "TURNAMEN HARIAN";
        } else if (ke == 1) {
            turnamenT.text = "TURNAMEN MINGGUAN";
        } else if (ke == 2) {
            turnamenT.text = "TURNAMEN BULANAN";
        } else if (ke == 3) {
            turnamenT.text = "TURNAMEN EVENT";
        }
    }

    /// <summary>
    /// Pulses the glow alpha to 0.25 over 1 s and back, looping forever; HideAnimLight kills that
    /// tween and sets the alpha to 0 at once.
    /// </summary>
    public void ShowAnimLight() {
        glowI.DOFade(0.25f, 1f).SetLoops(-1, LoopType.Yoyo);
    }

    public void HideAnimLight() {
        glowI.DOKill();
        glowI.DOFade(0, 0);
    }

    /// <summary>
    /// Matches the English DayOfWeek names, which do not depend on culture; any other input returns
    /// an empty string.
    /// </summary>
    private string convertHari(string day) {
        string daynya = string.Empty;
        if (day == "Sunday") {
            daynya = "Minggu";
        } else if (day == "Monday") {
            daynya = "Senin";
        } else if (day == "Tuesday") {
            daynya = "Selasa";
        } else if (day == "Wednesday") {
            daynya = "Rabu";
        } else if (day == "Thursday") {
            daynya = "Kamis";
        } else if (day == "Friday") {
            daynya = "Jum'at";
        } else if (day == "Saturday") {
            daynya = "Sabtu";
        }

        return daynya;

    }

    /// <summary>
    /// Expects a two-digit, zero-padded month; "3" or "13" returns an empty string.
    /// </summary>
    private string convertBln(string bln) {
        string blnnya = string.Empty;
        if (bln == "01") {
            blnnya = "Januari";
        } else if (bln == "02") {
            blnnya = "Februari";
        } else if (bln == "03") {
            blnnya = "Maret";
        } else if (bln == "04") {
            blnnya = "April";
        } else if (bln == "05") {
            blnnya = "Mei";
        } else if (bln == "06") {
            blnnya = "Juni";
        } else if (bln == "07") {
            blnnya = "Juli";
        } else if (bln == "08") {
            blnnya = "Agustus";
        } else if (bln == "09") {
            blnnya = "September";
        } else if (bln == "10") {
            blnnya = "Oktober";
        } else if (bln == "11") {
            blnnya = "November";
        } else if (bln == "12") {
            blnnya = "Desember";
        }

        return blnnya;
    }

    /// <summary>
    /// Coins must be positive and at least the fee, so a zero-fee entry is still refused at 0
    /// coins. The fields are copied before confirmShow(1) because its prompt reads confirmFee.
    /// </summary>
    public void klikDaftar() {
        if (PlayerStatS.instance.Coin > 0 && PlayerStatS.instance.Coin >= fee) {
            CompetisiS.instance.confirmFee = fee;
            CompetisiS.instance.confirmTkom = id_tkom;
            CompetisiS.instance.confirmTgl = _tglTemp;
            CompetisiS.instance.confirmJam = _jamTemp;
            CompetisiS.instance.confirmTimeForNotif = tglANDdate;
            CompetisiS.instance.confirmNamaKomp = judul.text;
            CompetisiS.instance.confirmTprize = priceTkomp;
            CompetisiS.instance.confirmTkomTmode = tkom_tmode;
            CompetisiS.instance.confirmShow(1);
        } else {
            MenuS.instance.animIn("Koin anda tidak mencukupi untuk memdaftar.");
        }
    }

    /// <summary>
    /// Copies the entry into PlayerStatS as a four-player mode-2 match and resets the countdown
    /// flags. The wait timer is 480 s plus the seconds to start: a start 30 s away gives 510, and
    /// one 20 s past gives 460.
    /// </summary>
    public void klikJoin() {
        if (siapMain) {
            if (PlayerStatS.instance.Coin > 0 && PlayerStatS.instance.Coin >= fee) {
                PlayerStatS.instance.IDtkom = id_tkom;
                PlayerStatS.instance.PriceTkomp = priceTkomp;
                PlayerStatS.instance.FeeTkomp = fee;
                PlayerStatS.instance.TimeReg = Mathf.Round((float)countdown.TotalSeconds);
                PlayerStatS.instance.TimeStart = Mathf.Round((float)countdown.TotalSeconds);
                PlayerStatS.instance.timerCountWait = Mathf.Round(480 + PlayerStatS.instance.TimeReg);
                PlayerStatS.instance.IDtmode = 2;
                PlayerStatS.instance.isPemainKurang = false;
                PlayerStatS.instance.isRegisteredComp = false;
                PlayerStatS.instance.totAktifPLayerMin = 4;
                PlayerStatS.instance.totAktifPLayerMax = 4;
                PlayerStatS.instance.totJuaraTable = 0;
                PlayerStatS.instance.isCountDownRegOut = false;
                PlayerStatS.instance.isCountDownOut = false;
                PlayerStatS.instance.isCountDownOut2 = false;
                Debug.Log("iscdo2: " + PlayerStatS.instance.isCountDownOut2);

                if (PlayerStatS.modeCek == 1) {
                    PlayerStatS.modeCek = 0;
                }

                MenuS.instance.gotoPlayGame(2);
            } else {
                MenuS.instance.animIn("Koin anda tidak mencukupi untuk memdaftar.");
            }
        } else {
            MenuS.instance.animIn("Kompetisi belum dimulai");
        }
    }

    /// <summary>
    /// Polls once per frame, measuring from the first poll, until the ping finishes or more than 10
    /// seconds pass, then either opens the game or reports a connection failure.
    /// </summary>
    IEnumerator CheckConnection() {
        float startTime = Time.timeSinceLevelLoad;

        Ping ping = new Ping("203.0.113.10");

        while (true) {
            if (ping.isDone) {
                if (PlayerStatS.modeCek == 1) {
                    PlayerStatS.modeCek = 0;
                }

                MenuS.instance.gotoPlayGame(2);
                yield break;
            }
            if (Time.timeSinceLevelLoad - startTime > 10.0f) {
                MenuS.instance.animIn("Koneksi gagal, silahkan cek koneksi anda.");
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Posts readiness for PlayerStatS.IDtkom and stores the group, table, mode and player ids plus
    /// the card values from the reply. tempListCard must hold at least as many slots as carduser
    /// has entries.
    /// </summary>
    IEnumerator fungsiPostReady() {
        WWWForm formData = new WWWForm();
        formData.AddField("id_tkom", PlayerStatS.instance.IDtkom.ToString());
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post("http://" + PlayerStatS.instance.ipAddr + "ready_to_play", formData)) {
            yield return www.Send();
            if (www.responseCode == 200) {
                if (www.isError) {
                    MenuS.instance.animIn("Error saat post kirim, cek koneksi anda");
                } else {

                    JSONNode result = JSON.Parse(www.downloadHandler.text);
                    PlayerStatS.instance.IDGroup = result["playersts"]["group_play"].AsInt;
                    PlayerStatS.instance.IDtable = result["playersts"]["tableid"].AsInt;
                    PlayerStatS.instance.IDtmode = result["playersts"]["id_tmode"].AsInt;
                    PlayerStatS.instance.IDply = result["playersts"]["id_ply"].AsInt;

                    for (int i = 0; i < result["carduser"].Count; i++) {
                        PlayerStatS.instance.tempListCard[i] = result["carduser"][i]["card_value"].AsInt;
                    }

                    MenuS.instance.gotoPlayGame(2);
                }
            } else {
                MenuS.instance.animIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (ready)");
            }
        }
    }

    /// <summary>
    /// Leaving takes two steps: this marks the row as pending and opens the leave prompt, and the
    /// row is destroyed only when confirm accepts and calls confirmDestroy.
    /// </summary>
    public void destroyThis() {
        CompetisiS.instance.listObjTemp = gameObject;
        CompetisiS.instance.confirmShow(0);
    }

    public void confirmDestroy() {
        Destroy(gameObject);
    }
}

/*
 * Runs the client side of the competition flow against the game server at
 * PlayerStatS.instance.ipAddr. JSON replies update PlayerStatS.instance and the static
 * GlobalVarMultiS arrays. The coroutines run in order: postDaftarComp registers the player and
 * charges the fee through fungiKoinReg, then fungsiPostReady gets the group, table and cards and
 * starts fungsiShowChartKomp. That poll runs until it starts matchmaking, grants a lone win,
 * reloads for the final table or forces the server to create that table. The static isKelar flag
 * ends the poll and is shared with fungsiPostScore, and every failed request shows a PlayMultiS
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using SimpleJSON;
using System;
using DG.Tweening;

public class fAPIs : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts reach whichever component woke last.
    /// </summary>
    public static fAPIs instance = null;
    /// <summary>
    /// Static, so it is shared across instances. While it is false fungsiShowChartKomp keeps
    /// polling, and once it is true the loop stops at its next check.
    /// </summary>
    public static bool isKelar;
    int htime, mtime;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Registers the player for competition IDtkom and branches on the reply code. Code 0 shows the
    /// "REG" dialog and marks the player registered at once. Code 2 only shows the "LATE" dialog.
    /// Any other code sets the wait timers and charges the entry fee, and the player is marked
    /// registered only after that charge succeeds.
    /// </summary>
    public IEnumerator postDaftarComp()//id_tkom, user_id, device_id
    {
        WWWForm formData = new WWWForm();
        formData.AddField("id_tkom", PlayerStatS.instance.IDtkom.ToString());
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        formData.AddField("device_id", PlayerStatS.instance.deviceIDPemain);
        // ipAddr is joined straight onto the endpoint name, so it must include any port and the
        // trailing slash.
        string hostS = "http://" + PlayerStatS.instance.ipAddr + "register_competition";
        using UnityWebRequest www = UnityWebRequest.Post(hostS, formData);
        // The coroutine resumes here once the request completes, and the using declaration
        // disposes www when the method returns.
        yield return www.Send();

        // Status 200 is checked before isError, so a request that never got a response falls into
        // the non-200 branch with the "DC" dialog.
        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                PlayMultiS.instance.animCanvasInfoIn("Ada kesalahan dalam daftar kompetisi: " + www.error, "DC");
            }
            else
            {
                Debug.Log("sukses reg" + www.downloadHandler.text);
                JSONNode dataUserReg = JSON.Parse(www.downloadHandler.text);
                if (dataUserReg["code"].AsInt == 0)
                {
                    PlayMultiS.instance.animCanvasInfoIn("Anda sudah terdaftar di kompetisi ini.", "REG");
                    // DateTime.Parse throws if servertime is missing or malformed, and then the
                    // coroutine ends with no timer set.
                    DateTime dt = DateTime.Parse(dataUserReg["servertime"]);
                    htime = dt.Hour;
                    mtime = dt.Minute;
                    // The timers count from the server clock. With a server time at second 25,
                    // TimeReg is 35 and timerCountWait is 480 + 35 = 515.
                    PlayerStatS.instance.TimeReg = Mathf.Round(60 - System.Convert.ToInt32(dt.Second));
                    PlayerStatS.instance.TimeStart = 0;
                    PlayerStatS.instance.timerCountWait = Mathf.Round(480 + PlayerStatS.instance.TimeReg);//8 menit dalam detik
                    PlayerStatS.instance.isCountDownRegOut = false;
                    PlayerStatS.instance.isRegisteredComp = true;
                    LogS.instance.displayLogLoading("Register kompetisi berhasil!,\nmenunggu pemain lain.");
                }
                else if (dataUserReg["code"].AsInt == 2)
                {
                    PlayMultiS.instance.animCanvasInfoIn("Kompetisi sedang berlangsung.\nSilahkan daftar kompetisi berikutnya", "LATE");
                }
                else
                {
                    DateTime dt = DateTime.Parse(dataUserReg["servertime"]);
                    htime = dt.Hour;
                    mtime = dt.Minute;
                    PlayerStatS.instance.TimeReg = Mathf.Round(60 - System.Convert.ToInt32(dt.Second));
                    PlayerStatS.instance.TimeStart = 0;
                    PlayerStatS.instance.timerCountWait = Mathf.Round(480 + PlayerStatS.instance.TimeReg);//8 menit dalam detik
                    PlayerStatS.instance.isCountDownRegOut = false;
                    // The fee is passed negated: a fee of 10 posts coin_value -10 and, on success,
                    // lowers Coin by 10.
                    StartCoroutine(fungiKoinReg(3, -PlayerStatS.instance.FeeTkomp));
                }
            }
        }
        else
        {
            PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (postReg)", "DC");
        }
    }
    /// <summary>
    /// Posts a coin change of jumlah with coin type tipe and zero points. Only reply code 1 adds
    /// jumlah to Coin locally, records the registration event and sets isRegisteredComp, so any
    /// failure leaves all three untouched.
    /// </summary>
    IEnumerator fungiKoinReg(int tipe, int jumlah)
    {
        WWWForm formData = new WWWForm();
        formData.AddField("device_id", PlayerStatS.instance.deviceIDPemain);
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        formData.AddField("coin_type", tipe.ToString());
        formData.AddField("coin_value", jumlah.ToString());
        formData.AddField("point_value", "0");
        string hostS = "http://" + PlayerStatS.instance.ipAddr + "add_coin";
        using UnityWebRequest www = UnityWebRequest.Post(hostS, formData);
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                PlayMultiS.instance.animCanvasInfoIn("ada kesalahan dalam post koin", "ERC");
            }
            else
            {
                JSONNode hasil = JSON.Parse(www.downloadHandler.text);
                Debug.Log(www.downloadHandler.text);
                if (hasil["code"].AsInt == 1)
                {
                    PlayerStatS.instance.Coin += jumlah;
                    AppFlyerS.instance.Track_Register_Competition();
                    PlayerStatS.instance.isRegisteredComp = true;
                    LogS.instance.displayLogLoading("Register kompetisi berhasil!,\nmenunggu pemain lain.");
                }
                else
                {
                    PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + hasil["code"].AsInt + "\nada error saat reg (koinReg)", "DC");
                }
            }
        }
        else
        {
            PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (koinReg)", "DC");
        }
    }

    /// <summary>
    /// Tells the server the player is ready in competition IDtkom and mode IDtmode, then stores the
    /// group, table, mode and ply ids from the reply. The later group poll, score post and table
    /// update all read these ids.
    /// </summary>
    public IEnumerator fungsiPostReady()//id_tkom, id_tmode, user_id
    {
        WWWForm formData = new WWWForm();
        formData.AddField("id_tkom", PlayerStatS.instance.IDtkom.ToString());
        formData.AddField("id_tmode", PlayerStatS.instance.IDtmode.ToString());
        formData.AddField("user_id", PlayerStatS.instance.idPemain.ToString());
        string hostS = "http://" + PlayerStatS.instance.ipAddr + "ready_to_play";
        using UnityWebRequest www = UnityWebRequest.Post(hostS, formData);
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                PlayMultiS.instance.canvasLoadingNext.SetActive(false);
                PlayMultiS.instance.animCanvasInfoIn("Error saat post kirim, cek koneksi anda", "DC");
            }
            else
            {
                JSONNode dataUser = JSON.Parse(www.downloadHandler.text);
                PlayerStatS.instance.IDGroup = dataUser["playersts"]["group_play"].AsInt;
                PlayerStatS.instance.IDtable = dataUser["playersts"]["tableid"].AsInt;
                PlayerStatS.instance.IDtmode = dataUser["playersts"]["id_tmode"].AsInt;
                PlayerStatS.instance.IDply = dataUser["playersts"]["id_ply"].AsInt;
                // tempListCard needs at least as many slots as carduser has entries, or the
                // indexed write throws.
                for (int i = 0; i < dataUser["carduser"].Count; i++)
                {
                    PlayerStatS.instance.tempListCard[i] = dataUser["carduser"][i]["card_value"].AsInt;
                }
                // IDtmode is read after the reply overwrote it, so the tracked event follows the
                // mode the server assigned, not the one sent.
                yield return new WaitForSeconds(3f);
                if (PlayerStatS.instance.IDtmode == 2)
                {
                    AppFlyerS.instance.Track_Join_Competition();
                }
                else
                {
                    AppFlyerS.instance.Track_Join_Competition_Final();
                }
                LogS.instance.displayLogLoading("Pemain " + PlayerStatS.instance.idPemain + " siap main");
                yield return new WaitForSeconds(1f);
                // isCountDownOut being true is what lets the poll start play with fewer than four
                // active players.
                PlayerStatS.instance.isCountDownOut = true;
                PlayerStatS.instance.TimeStart = 0;
                LogS.instance.displayLogLoading("Siap main, Cek pemain semeja");
                // isKelar must be reset before the poll starts. A previous run may have left it
                // true, and the loop would then exit without sending a request.
                isKelar = false;
                StartCoroutine(fungsiShowChartKomp());
            }
        }
        else
        {
            PlayMultiS.instance.canvasLoadingNext.SetActive(false);
            PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (PostReady)", "DC");
        }
    }

    /// <summary>
    /// Polls group_play_info for IDGroup until isKelar becomes true. Each pass rebuilds the
    /// per-table tallies from the reply array, treating entries 0–3, 4–7, 8–11 and 12–15 as tables
    /// 0 to 3, and starts picture loads for the result screen. It then finds the player's own row
    /// to start the match, grant a lone win, move to the final table or poll again.
    /// </summary>
    public IEnumerator fungsiShowChartKomp()
    {
        while (!isKelar)
        {
            string hostS = "http://" + PlayerStatS.instance.ipAddr + "group_play_info/" + PlayerStatS.instance.IDGroup;
            using UnityWebRequest www = UnityWebRequest.Get(hostS);
            yield return www.Send();

            if (www.responseCode == 200)
            {
                // An error inside a 200 reply only shows the dialog; isKelar stays false, so the
                // loop sends the next request straight away.
                if (www.isError)
                {
                    PlayMultiS.instance.animCanvasInfoIn("Error saat cek Pemain, silahkan cek koneksi anda", "DC");
                }
                else
                {
                    JSONNode dataUser = JSON.Parse(www.downloadHandler.text);

                    // This pause sets the minimum gap between requests while waiting.
                    yield return new WaitForSeconds(2f);
                    // When isPemainKurang is true, both these resets and the increments below are
                    // skipped, so the counters keep their earlier values.
                    if (!PlayerStatS.instance.isPemainKurang)
                    {
                        PlayerStatS.instance.totAktifPLayerMax = 0;
                        PlayerStatS.instance.totJuaraTable = 0;
                    }
                    // The per-table arrays are cleared on every pass so they reflect only the
                    // latest reply.
                    for (int i = 0; i < 4; i++)
                    {
                        GlobalVarMultiS.totPemainKosong[i] = 0;
                        GlobalVarMultiS.totPemainJuara[i] = false;
                    }
                    int slotWinnerKe = 0;
                    // totPemainKosong counts entries with status above 0 per table, and
                    // totPemainJuara flags a table that holds a grade-1 entry. For example, entry
                    // 9 with status 1 adds to totPemainKosong[2]; entries from 16 upward are never
                    // tallied.
                    for (int i = 0; i < dataUser.Count; i++)
                    {
                        if (dataUser[i]["status"].AsInt > 0)//status game over or still playing
                        {
                            if (i < 4)
                            {
                                GlobalVarMultiS.totPemainKosong[0]++;
                                if (dataUser[i]["grade"].AsInt == 1)
                                {
                                    GlobalVarMultiS.totPemainJuara[0] = true;
                                }
                            }
                            else if (i < 8)
                            {
                                GlobalVarMultiS.totPemainKosong[1]++;
                                if (dataUser[i]["grade"].AsInt == 1)
                                {
                                    GlobalVarMultiS.totPemainJuara[1] = true;
                                }
                            }
                            else if (i < 12)
                            {
                                GlobalVarMultiS.totPemainKosong[2]++;
                                if (dataUser[i]["grade"].AsInt == 1)
                                {
                                    GlobalVarMultiS.totPemainJuara[2] = true;
                                }
                            }
                            else if (i < 16)
                            {
                                GlobalVarMultiS.totPemainKosong[3]++;
                                if (dataUser[i]["grade"].AsInt == 1)
                                {
                                    GlobalVarMultiS.totPemainJuara[3] = true;
                                }
                            }
                        }
                        if (dataUser[i]["user_id"].AsInt > 0)
                        {
                            if (dataUser[i]["status"].AsInt == 1 || dataUser[i]["status"].AsInt == 2)//1 masih main 2 game over dan nunggu menang
                            {
                                if (dataUser[i]["id_tmode"].AsInt == 2)//meja semi
                                {
                                    // In chart 0, each semifinal row uses its own reply position i
                                    // as its slot.
                                    StartCoroutine(getProfPictAllPlayer(i, dataUser[i]["fb_id"], 0));
                                }
                            }

                            if (dataUser[i]["status"].AsInt == 2)//1 masih main 2 game over dan nunggu menang
                            {
                                if (dataUser[i]["grade"].AsInt == 1)//grade 1 artinya dia menang .
                                {
                                    if (!PlayerStatS.instance.isPemainKurang)
                                    {
                                        PlayerStatS.instance.totJuaraTable++;
                                    }

                                    // A table winner goes into chart 1 at its table number, so
                                    // entry 13 fills slot 3.
                                    if (i > 11)
                                    {
                                        StartCoroutine(getProfPictAllPlayer(3, dataUser[i]["fb_id"], 1));
                                    }
                                    else if (i > 7)
                                    {
                                        StartCoroutine(getProfPictAllPlayer(2, dataUser[i]["fb_id"], 1));
                                    }
                                    else if (i > 3)
                                    {
                                        StartCoroutine(getProfPictAllPlayer(1, dataUser[i]["fb_id"], 1));
                                    }
                                    else
                                    {
                                        StartCoroutine(getProfPictAllPlayer(0, dataUser[i]["fb_id"], 1));
                                    }
                                }
                            }
                            // Final-mode winners fill chart 2 in reply order, and slotWinnerKe
                            // tracks the next free slot.
                            if (dataUser[i]["id_tmode"].AsInt == 1 && dataUser[i]["grade"].AsInt == 1)
                            {
                                StartCoroutine(getProfPictAllPlayer(slotWinnerKe, dataUser[i]["fb_id"], 2));
                                slotWinnerKe++;
                            }
                        }

                        // totAktifPLayerMax counts semifinal rows still at status 1 on the
                        // player's own table.
                        if (!PlayerStatS.instance.isPemainKurang)
                        {
                            if (dataUser[i]["tableid"].AsInt == PlayerStatS.instance.IDtable)
                            {
                                if (dataUser[i]["status"].AsInt == 1)
                                {
                                    if (dataUser[i]["id_tmode"].AsInt == 2)
                                    {
                                        PlayerStatS.instance.totAktifPLayerMax++;
                                    }
                                }
                            }
                        }
                    }

                    // This second pass finds the player's own row, and stsTable is copied from it
                    // before any branch reads it.
                    for (int i = 0; i < dataUser.Count; i++)
                    {
                        if (dataUser[i]["user_id"].AsInt == PlayerStatS.instance.idPemain)
                        {
                            PlayerStatS.instance.stsTable = dataUser[i]["t_sts"].AsInt;
                            if (dataUser[i]["id_tmode"].AsInt == 2 && dataUser[i]["id_tmode"].AsInt == PlayerStatS.instance.IDtmode)
                            {
                                if (dataUser[i]["status"].AsInt == 1)
                                {
                                    LogS.instance.displayLogLoading("Pemain ke " + PlayerStatS.instance.idPemain + " masuk");

                                    // A full table of four starts matchmaking at once, unless
                                    // stsTable is above 1, which shows the disconnect dialog
                                    // instead. Every exit also sets isKelar, which fungsiPostReady
                                    // resets before a new poll.
                                    if (PlayerStatS.instance.totAktifPLayerMax == 4)
                                    {
                                        PlayerStatS.instance.totAktifPLayerMin = PlayerStatS.instance.totAktifPLayerMax;
                                        PlayerStatS.instance.isCountDownOut = true;
                                        LogS.instance.displayLogLoading("Siap main..");
                                        isKelar = true;
                                        if (PlayerStatS.instance.stsTable > 1)
                                        {
                                            PlayMultiS.instance.animCanvasInfoIn("Koneksi anda bermasalah.\nPemain lain sudah main, anda dikeluarkan", "DC");
                                        }
                                        else
                                        {
                                            GplusMultiS.Instance.StartMatchMaking();
                                        }
                                        yield break;
                                    }
                                    // With the countdown flag set, play starts with whoever is
                                    // active. Two or three players go to matchmaking with
                                    // totAktifPLayerMin pinned to that count. One or none hands
                                    // the win to fMenangIn1Player.
                                    if (PlayerStatS.instance.isCountDownOut)
                                    {
                                        LogS.instance.displayLogLoading("Siap main..");
                                        if (PlayerStatS.instance.totAktifPLayerMax > 1)
                                        {
                                            PlayerStatS.instance.totAktifPLayerMin = PlayerStatS.instance.totAktifPLayerMax;
                                            isKelar = true;
                                            if (PlayerStatS.instance.stsTable > 1)
                                            {
                                                PlayMultiS.instance.animCanvasInfoIn("Koneksi anda bermasalah.\nPemain lain sudah main, anda dikeluarkan", "DC");
                                            }
                                            else
                                            {
                                                GplusMultiS.Instance.StartMatchMaking();
                                            }
                                        }
                                        else
                                        {
                                            isKelar = true;
                                            PlayMultiS.instance.fMenangIn1Player(PlayerStatS.instance.stsTable);
                                        }
                                        yield break;
                                    }
                                    // Still waiting: two more seconds pass before the scan
                                    // continues and the next request goes out.
                                    LogS.instance.displayLogLoading("Data diperbaharui..");
                                    yield return new WaitForSeconds(2f);
                                }
                                else if (dataUser[i]["status"].AsInt == 2)
                                {
                                    Debug.Log("list pemainKOSONG (status 2): " + GlobalVarMultiS.totPemainKosong[0] + ", " + GlobalVarMultiS.totPemainKosong[1] + ", " + GlobalVarMultiS.totPemainKosong[2] + ", " + GlobalVarMultiS.totPemainKosong[3]);
                                    LogS.instance.displayLogLoading("Menunggu para juara\ndari meja lain..");
                                    // Four table winners in the group switch the player to mode 1,
                                    // set both player limits to four and reload through the
                                    // LoadingS scene.
                                    if (PlayerStatS.instance.totJuaraTable == 4)
                                    {
                                        PlayerStatS.instance.IDtmode = 1;
                                        PlayerStatS.instance.isCountDownOut2 = true;
                                        PlayerStatS.instance.totAktifPLayerMax = PlayerStatS.instance.totJuaraTable;
                                        PlayerStatS.instance.totAktifPLayerMin = PlayerStatS.instance.totJuaraTable;
                                        isKelar = true;
                                        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingS");
                                        yield break;
                                    }

                                    // fCekPemainDiMejaLain may set isCountDownOut2. The flag is
                                    // read after the two-second wait, and when set the final table
                                    // is forced with fewer than four winners.
                                    fCekPemainDiMejaLain(i);

                                    yield return new WaitForSeconds(2f);

                                    if (PlayerStatS.instance.isCountDownOut2)
                                    {
                                        PlayMultiS.instance.canvasLoading.SetActive(true);
                                        LogS.instance.displayLogLoading("Pemain kurang dari 4, meja final akan dibuat");
                                        yield return new WaitForSeconds(1f);
                                        isKelar = true;
                                        StartCoroutine(fungsiForceCreateTableFinal());
                                        yield break;
                                    }
                                    else
                                    {
                                        LogS.instance.displayLogLoading("Data diperbaharui..");
                                        yield return new WaitForSeconds(2f);
                                    }
                                }
                            }
                            else if (dataUser[i]["id_tmode"].AsInt == 1 && dataUser[i]["id_tmode"].AsInt == PlayerStatS.instance.IDtmode)
                            {
                                // In final mode nothing happens until isCountDownOut2 is set.
                                // After that, more than one winner starts matchmaking and a single
                                // winner wins outright.
                                LogS.instance.displayLogLoading("Siap main di meja final!");
                                if (PlayerStatS.instance.isCountDownOut2)
                                {
                                    if (PlayerStatS.instance.totJuaraTable > 1)
                                    {
                                        PlayerStatS.instance.totAktifPLayerMax = PlayerStatS.instance.totJuaraTable;
                                        PlayerStatS.instance.totAktifPLayerMin = PlayerStatS.instance.totJuaraTable;
                                        isKelar = true;
                                        if (PlayerStatS.instance.stsTable > 1)
                                        {
                                            PlayMultiS.instance.animCanvasInfoIn("Koneksi anda bermasalah.\nPemain lain sudah main, anda dikeluarkan", "DC");
                                        }
                                        else
                                        {
                                            GplusMultiS.Instance.StartMatchMaking();
                                        }
                                    }
                                    else
                                    {
                                        isKelar = true;
                                        PlayMultiS.instance.fMenangIn1Player(PlayerStatS.instance.stsTable);
                                    }
                                    yield break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Unlike the isError branch, a non-200 reply ends polling for good.
                isKelar = true;
                PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (ShowChComp)", "DC");
            }
        }
    }

    /// <summary>
    /// Finds the table of entry index j and sets isCountDownOut2 only when each of the other three
    /// tables passes cekStatusKosongOrAdaJuara. For example, j 5 checks tables 0, 2 and 3. Indexes
    /// of 16 and above change nothing.
    /// </summary>
    void fCekPemainDiMejaLain(int j)
    {
        if (j < 4)//0--3
        {
            if (cekStatusKosongOrAdaJuara(1) && cekStatusKosongOrAdaJuara(2) && cekStatusKosongOrAdaJuara(3))
            {
                PlayerStatS.instance.isCountDownOut2 = true;
                LogS.instance.displayLogLoading("Cek pemain semeja 1");
            }
        }
        else if (j < 8)//4--7
        {
            if (cekStatusKosongOrAdaJuara(0) && cekStatusKosongOrAdaJuara(2) && cekStatusKosongOrAdaJuara(3))
            {
                PlayerStatS.instance.isCountDownOut2 = true;
                LogS.instance.displayLogLoading("Cek pemain semeja 2");
            }
        }
        else if (j < 12)//8--11
        {
            if (cekStatusKosongOrAdaJuara(0) && cekStatusKosongOrAdaJuara(1) && cekStatusKosongOrAdaJuara(3))
            {
                PlayerStatS.instance.isCountDownOut2 = true;
                LogS.instance.displayLogLoading("Cek pemain semeja 3");
            }
        }
        else if (j < 16)//12--15
        {
            if (cekStatusKosongOrAdaJuara(0) && cekStatusKosongOrAdaJuara(1) && cekStatusKosongOrAdaJuara(2))
            {
                PlayerStatS.instance.isCountDownOut2 = true;
                LogS.instance.displayLogLoading("Cek pemain semeja 4");
            }
        }
    }

    /// <summary>
    /// True when the table has no entry with status above 0 or holds a grade-1 entry. It reads the
    /// tallies from the latest fungsiShowChartKomp pass, so it only means something after that pass
    /// fills them.
    /// </summary>
    bool cekStatusKosongOrAdaJuara(int mejaKe)
    {
        if (GlobalVarMultiS.totPemainKosong[mejaKe] == 0 || GlobalVarMultiS.totPemainJuara[mejaKe])
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Loads a profile picture into slot i of chart chartKe on the result canvas; the callers use
    /// chart 0 for semifinal rows, chart 1 for table winners and chart 2 for final winners. The
    /// download runs only while the Image still shows the sprite named "dp0", so repeated polls
    /// don't fetch the same slot again.
    /// </summary>
    public IEnumerator getProfPictAllPlayer(int i, string fbID, int chartKe)
    {
        // The child path must exist and end in an Image that has a sprite, or this lookup throws
        // before any request is made.
        Image pict = PlayMultiS.instance.canvasResult.transform.GetChild(0).GetChild(0).GetChild(chartKe).GetChild(i).GetComponent<Image>();
        if (pict.sprite.name != "dp0")
        {
            Debug.Log("sudah ke load");
        }
        else
        {
            string hostS = "https://graph.facebook.com/" + fbID + "/picture?type=small&height=100&width=100";
            using UnityWebRequest www = UnityWebRequest.GetTexture(hostS);
            yield return www.Send();

            if (www.responseCode == 200)
            {
                if (www.isError)
                {
                    PlayMultiS.instance.animCanvasInfoIn("Terdapat error saat getPic ke " + i, "EG");
                }
                else
                {
                    // The sprite takes a fixed 100×100 rect from the texture, matching the size
                    // asked for in the URL, with its pivot at the bottom-left corner.
                    pict.sprite = Sprite.Create(DownloadHandlerTexture.GetContent(www), new Rect(0, 0, 100, 100), new Vector2(0, 0));
                }
            }
            else
            {
                PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (getPictAllP)", "DC");
            }
        }
        yield break;
    }

    /// <summary>
    /// Asks the server to create the final table for this group. On success it switches to mode 1,
    /// copies totJuaraTable into both player limits and reloads through LoadingS after one second.
    /// </summary>
    IEnumerator fungsiForceCreateTableFinal()
    {
        WWWForm formData = new WWWForm();
        formData.AddField("id_tkom", PlayerStatS.instance.IDtkom.ToString());
        formData.AddField("group_play", PlayerStatS.instance.IDGroup.ToString());
        string hostS = "http://" + PlayerStatS.instance.ipAddr + "force_create_table_final";
        using UnityWebRequest www = UnityWebRequest.Post(hostS, formData);
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                PlayMultiS.instance.canvasLoadingNext.SetActive(false);
                PlayMultiS.instance.animCanvasInfoIn("Error saat buat meja final, cek koneksi anda", "DC");
            }
            else
            {
                LogS.instance.displayLogLoading("Meja final sukses dibuat");
                PlayerStatS.instance.IDtmode = 1;
                PlayerStatS.instance.isCountDownOut2 = true;
                PlayerStatS.instance.totAktifPLayerMax = PlayerStatS.instance.totJuaraTable;
                PlayerStatS.instance.totAktifPLayerMin = PlayerStatS.instance.totJuaraTable;
                yield return new WaitForSeconds(1f);
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingS");
            }
        }
        else
        {
            PlayMultiS.instance.canvasLoadingNext.SetActive(false);
            PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (FcreateTFinal)", "DC");
        }
    }

    /// <summary>
    /// Posts one player's or robot's result for ply IDplySort. isRobotSort only changes the
    /// is_robot field and which log line is written; the grade sent is always gradeHasil. juaraKe
    /// only feeds the log, where it appears as juaraKe + 1.
    /// </summary>
    public IEnumerator fungsiPostScore(int juaraKe, int IDplySort, int IDPlayerSort, int skorPlayerSort0, bool isRobotSort, int gradeHasil)
    {
        Debug.Log("semi final!");
        LogS.instance.displayLog("\nPost IDplySort: " + IDplySort + ", IDPlayerSort: " + IDPlayerSort + ", skorPlayerSort0: " + skorPlayerSort0 + ", grade: " + (juaraKe + 1) + ", isRobotSort: " + isRobotSort);
        LogS.instance.displayLog("\n\ngradeRobot: " + PlayMultiS.instance.gradeRobot + ", gradePemain: " + PlayMultiS.instance.gradePemain);
        WWWForm formData = new WWWForm();
        formData.AddField("id_ply", IDplySort.ToString());
        formData.AddField("user_id", IDPlayerSort.ToString());
        formData.AddField("score", skorPlayerSort0.ToString());
        if (isRobotSort)
        {
            formData.AddField("is_robot", "1");
            formData.AddField("grade", gradeHasil.ToString());
            LogS.instance.displayLog("gradeRobot: " + gradeHasil.ToString());
        }
        else
        {
            formData.AddField("is_robot", "0");
            formData.AddField("grade", gradeHasil.ToString());
            LogS.instance.displayLog("gradePemain: " + gradeHasil.ToString());
        }
        string hostS = "http://" + PlayerStatS.instance.ipAddr + "push_score";
        using UnityWebRequest www = UnityWebRequest.Post(hostS, formData);
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                PlayMultiS.instance.animCanvasInfoIn("Error kirim skor", "EE");
            }
            else
            {
                LogS.instance.displayLog("\nSukses Post:\nisRobotSort: " + isRobotSort + ", IDplySort: " + IDplySort + ", IDply: " + PlayerStatS.instance.IDply);
                JSONNode dataUser = JSON.Parse(www.downloadHandler.text);
                // Reply code 2 stops the competition poll through isKelar and shows the disconnect
                // dialog; other codes are accepted without action.
                if (dataUser["code"].AsInt == 2)
                {
                    isKelar = true;
                    PlayMultiS.instance.animCanvasInfoIn("koneksi anda bermasalah, sudah ada pemenang!", "DC");
                }
            }
        }
        else
        {
            PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (postScore)", "EE");
        }
    }

    /// <summary>
    /// Posts a fixed status value for table IDtable. Success only writes a log line, and neither
    /// outcome changes PlayerStatS.
    /// </summary>
    public IEnumerator fungsiUpdateTable()
    {
        WWWForm formData = new WWWForm();
        formData.AddField("meja_id", PlayerStatS.instance.IDtable.ToString());
        formData.AddField("sts", "3");//coba sts 3 langsung menang
        string hostS = "http://" + PlayerStatS.instance.ipAddr + "update_meja";
        using UnityWebRequest www = UnityWebRequest.Post(hostS, formData);
        yield return www.Send();

        if (www.responseCode == 200)
        {
            if (www.isError)
            {
                PlayMultiS.instance.animCanvasInfoIn("Error saat update table status", "UTS");
            }
            else
            {
                Debug.Log("skses sts: " + PlayerStatS.instance.stsTable);
            }
        }
        else
        {
            PlayMultiS.instance.animCanvasInfoIn("ErrCode: " + www.responseCode + "\nDevice anda tidak terkoneksi internet (update table status)", "EE");
        }
        yield break;
    }
}

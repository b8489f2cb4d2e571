using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

// Competition play over Play Games rooms (GplusMultiS, PlayMultiS, the final and the prize).
public class CompetitionPlayTests
{
    /// <summary>
    /// One client is shared by every Api call, so a request never creates a client of its own.
    /// </summary>
    static readonly HttpClient http = new HttpClient();

    /// <summary>
    /// Sends a GET when no form pairs are given and a form-encoded POST otherwise, blocks on the
    /// result and parses the body as JSON. form alternates keys and values, so ("id_tkom", "7")
    /// posts id_tkom=7. The i + 1 &lt; form.Length bound drops a trailing odd key, and a repeated
    /// key keeps its last value. A body that is not JSON throws in JsonDocument.Parse.
    /// </summary>
    static JsonElement Api(string path, params string[] form)
    {
        string url = "http://127.0.0.1:" + Phones.Port + "/" + path;
        var d = new Dictionary<string, string>();
        for (int i = 0; i + 1 < form.Length; i += 2)
            d[form[i]] = form[i + 1];
        // An empty form selects the GET branch, so endpoints addressed only by path or query, such
        // as check_fb/{id}, must be called without pairs. GetStringAsync throws on a non-success
        // status, while the POST branch reads the body whatever the status.
        string s = form.Length == 0 ? http.GetStringAsync(url).Result : http.PostAsync(url, new FormUrlEncodedContent(d)).Result.Content.ReadAsStringAsync().Result;
        return JsonDocument.Parse(s).RootElement;
    }

    /// <summary>
    /// Hands pesan, UTF-8 encoded, straight to GplusMultiS's receive handler with dari as the
    /// sender id; no network is involved.
    /// </summary>
    static void Terima(string dari, string pesan) => GplusMultiS.Instance.OnRealTimeMessageReceived(true, dari, Encoding.UTF8.GetBytes(pesan));

    /// <summary>
    /// Looks up the sender id that the game stored for the seat in IDGpemain, so it works only
    /// after that seat's S message has been applied.
    /// </summary>
    static void Kirim(string pesan, int seat) => Terima(GlobalVarMultiS.IDGpemain[seat], pesan);

    static string Teks(GameObject g) => g.GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>
    /// The phone's default hand, passed to Meja as kartu.
    /// </summary>
    static readonly int[] Kartu = { 22, 23, 24, 25, 26, 27, 28 };
    /// <summary>
    /// Peer names by peer index k. Index 0 holds a comma, even though the S message that Meja
    /// builds is itself comma-separated.
    /// </summary>
    static readonly string[] Nama = { "Sari, S.Kom", "Tono", "Wati" };

    // The phone at a table whose peers are seated by the server and join its room through the
    // relay; their messages are handed to GplusMultiS here. The deal is fixed: the phone holds
    // kartu and the peers, in seat order, the given tiles.
    static void Meja(bool phoneLast, int[] kartu, params int[][] tangan)
    {
        // A fresh eight-hex-digit suffix gives every call an id that no earlier run has used.
        Phones.Boot("cp_" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Phones.ToMenu("Sari", facebook: true);
        // check_fb is made 3 s after post_fb, so this wait makes sure the phone's user id exists
        // before it joins.
        Phones.Run("wait 3");
        // Uses the last upcoming competition of mode 3 that the server lists; the peers and the
        // phone all join this one.
        JsonElement comp = Api("upcoming_competition?tkom_tmode=3").EnumerateArray().Last();
        int idTkom = comp.GetProperty("id_tkom").GetInt32();
        // For each peer: its relay id (Me), the server table it was seated at, and its id_ply.
        var peers = new List<(string Me, int Meja, int Ply)>();
        for (int k = 0; k < tangan.Length; k++)
        {
            // The g0 or g2 prefix goes together with phoneLast. The seats assigned below and the
            // noPemain check both depend on it.
            string fb = "cpeer" + Guid.NewGuid().ToString("N"), me = (phoneLast ? "g0" : "g2") + k + fb;
            // Each peer is a real server account: post_fb creates it, check_fb gives its user_id,
            // and it then registers and readies. The playersts reply carries its table and id_ply.
            Api("post_fb", "device_id", fb, "fb_id", fb, "name", Nama[k]);
            int id = Api("check_fb/" + fb).GetProperty("user_id").GetInt32();
            Api("register_competition", "id_tkom", "" + idTkom, "user_id", "" + id, "device_id", fb);
            JsonElement r = Api("ready_to_play", "id_tkom", "" + idTkom, "id_tmode", "2", "user_id", "" + id).GetProperty("playersts");
            peers.Add((me, r.GetProperty("tableid").GetInt32(), r.GetProperty("id_ply").GetInt32()));
        }

        // Joined from a list row that shows MASUK! whatever the clock says.
        PlayerStatS.instance.Coin = 100;
        Phones.Run(Kompetisi, Kompetisi, "wait 1");
        string start = comp.GetProperty("tkom_start").GetString();
        // The row's start is the server's tkom_start, and its other time is 30 s earlier in the
        // same yyyy-MM-ddTHH:mm:ss form; a start of 12:00:00 gives 11:59:30.
        CompetisiS.instance.createCompInList(idTkom, 0, "Meja", 5, 50, start, DateTime.Parse(start).AddSeconds(-30).ToString("yyyy-MM-ddTHH:mm:ss"));
        Transform list = Phones.Obj("MenuRoot/canvasCompList/panelCompI/panel0/list").transform;
        // The row is taken to be the list's last child. Naming it Meja gives the click below a
        // fixed path.
        list.GetChild(list.childCount - 1).name = "Meja";
        Phones.Run("click MenuRoot/canvasCompList/panelCompI/panel0/list/Meja/Tjoin");
        // Polls one game-second at a time, at most 120 times, until the room state is Progress. A
        // timeout ends the loop without failing; the table check below then fails.
        for (int i = 0; i < 120 && GplusMultiS.Instance.StateRoom != "Progress"; i++)
            Phones.Run("wait 1");
        // Only the first peer's table is compared with the phone's.
        Assert.Equal(peers[0].Meja, PlayerStatS.instance.IDtable);

        // The phone's expected seat: after all peers when phoneLast (3 with three peers), and 0
        // otherwise.
        int saya = phoneLast ? tangan.Length : 0;
        // The fixed hand is put in before any peer message. Exactly seven entries are copied, so
        // kartu needs at least seven.
        Array.Copy(kartu, PlayerStatS.instance.tempListCard, 7);
        for (int k = 0; k < tangan.Length; k++)
        {
            // With phoneLast the peers take seats 0 to 2; otherwise they take seats 1 to 3.
            int seat = phoneLast ? k : k + 1;
            // The S message carries the seat, k + 1, the fb id 10k, the name, k and the server's
            // id_ply. For example, peer 1 in seat 2 sends S2,2,101,Tono,1,… so FBIDPlayer[2]
            // should read 101.
            Terima("p_" + peers[k].Me, "S" + seat + "," + (k + 1) + ",10" + k + "," + Nama[k] + "," + k + "," + peers[k].Ply);
            // The C message gives the seat's seven tiles. The game is expected to store each one
            // lower in noListCardPlayer, so tile 8 becomes 7.
            Terima("p_" + peers[k].Me, "C" + seat + "," + string.Join(",", tangan[k]));
            // variant is the table id's last three digits plus one (table 4012 gives 13). size
            // counts the peers plus the phone.
            Api("rt/quick", "me", peers[k].Me, "name", Nama[k], "variant", "" + (peers[k].Meja % 1000 + 1), "size", "" + (tangan.Length + 1));
        }
        // Up to 500 steps of 5 ms real time and 0.1 game-seconds, until play starts.
        for (int i = 0; i < 500 && !PlayMultiS.instance.isMulai; i++)
        {
            Thread.Sleep(5);
            Phones.Run("wait 0.1");
        }
        Assert.True(PlayMultiS.instance.isMulai);
        // The phone's seat in play must equal saya, which confirms the seat order that the relay
        // ids imply.
        Assert.Equal(saya, PlayMultiS.instance.noPemain);
    }

    const string Tut = "click MenuRoot/canvasTut/", Kompetisi = "click MenuRoot/canvasMenu/btnCompetition";

    /// <summary>
    /// One scripted phone: choose avatar 2 and a name, sign in with Facebook, collect the bonus,
    /// open Kompetisi, step through its first-entry tutorial, and open it again to join. It then
    /// waits 700 game-seconds, prints, collects the prize, leaves the result, prints again and
    /// quits.
    /// </summary>
    static string[] Skrip(string nama) => new[] { "wait 2.1", "click pilihAvatar2", "type inputNama " + nama, "click confirmAvatar",
        "click btnFacebook", "wait 10", "click MenuRoot/canvasBonusCoin/btnCollect", "wait 5", Kompetisi, Tut + "title/btnStart", Tut + "areaBtn",
        Tut + "areaBtn", Tut + "areaBtn", Tut + "End/btnClose", Kompetisi, "wait 5", "click Tjoin", "wait 700", "show",
        "click canvasPrice/btnCollect", "wait 10", "click canvasResult/resTback2", "wait 3", "show", "quit" };

    /// <summary>
    /// The winner is the one phone whose output shows a prize of 100. It must also have joined the
    /// final and end with 190 coins and 100 points.
    /// </summary>
    [Fact]
    public void FourPhonesJoinFromTheMenuPlayOneTableAndItsWinnerWinsTheFinalAndThePrize()
    {
        // The list offers MASUK! from 50 s before the start, and the server starts a competition at the
        // next whole minute at least 20 s away: the phones reach the list a few seconds after they start.
        // At speed 4 the game's fixed waits for the other phones and the server leave them seconds of real time.
        while (DateTime.Now.Second < 10 || DateTime.Now.Second > 28)
            Thread.Sleep(200);
        string[] nama = { "ani", "budi", "citra", "dewi" };
        // All four processes start, each with new data and speed 4, before any output is read, so
        // they play at the same time.
        Process[] p = nama.Select(n => Phones.Start("cj_" + n, Phones.NewData(), 4, Skrip(n))).ToArray();
        string[] hasil = p.Select(x => Phones.Output(x, 400)).ToArray();

        Assert.All(hasil, h => Assert.Contains("[AppsFlyer] af_register_competition", h));
        // A result of -1 fails the next assert, which prints all four outputs.
        int juara = Array.FindIndex(hasil, h => h.Contains("canvasPrice/frame/nilaiT: 100"));
        Assert.True(juara >= 0, string.Join("\n=====\n", hasil));
        Assert.Contains("[AppsFlyer] af_join_competition_final", hasil[juara]);
        Assert.Contains("MenuRoot/canvasMenu2/koinT: 190\nMenuRoot/canvasMenu2/poinT: 100", hasil[juara]);
        // For every other phone, its result-score lines in print order. They must match across
        // phones and begin with the winner's name followed by a space.
        string[][] layar = hasil.Where((h, i) => i != juara)
            .Select(h => h.Split('\n').Where(l => l.StartsWith("canvasResult/resPanSkor/")).ToArray()).ToArray();
        Assert.All(layar, l => Assert.Equal(layar[0], l));
        Assert.Equal("canvasResult/resPanSkor/j1NamaT: " + nama[juara] + " ", layar[0][0]);
        // No score line may carry the (R) mark that FreeMatchTests expects beside a leaver's seat.
        Assert.DoesNotContain("(R)", string.Concat(layar[0]));
        Assert.All(hasil.Where((h, i) => i != juara), h => Assert.DoesNotContain("canvasPrice/frame/nilaiT", h));
    }

    /// <summary>
    /// Peer hands 1 to 21 in order; with Kartu (22 to 28) every tile number from 1 to 28 is dealt
    /// once.
    /// </summary>
    static readonly int[][] Urut = { new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { 8, 9, 10, 11, 12, 13, 14 }, new[] { 15, 16, 17, 18, 19, 20, 21 } };

    [Fact]
    public void DropsAndPassesArePlayedInTurnOrderAndAPlayerLeavingAfterTheEndIsNoRobot()
    {
        Meja(false, Kartu, Urut);
        // Seat 1 holds tile 1 and has the first turn. The drop and the three passes arrive in one
        // burst, and the asserts below expect them to be played out in turn.
        Kirim("D90,0,0,0,0,0;1", 1);
        Kirim("P2", 2);
        Kirim("P3", 3);
        Kirim("P1", 1);
        Phones.Run("wait 0.5");
        // The drop has not landed after 0.5 game-seconds but has after 1.5, taking seat 1's first
        // tile.
        Assert.Equal(0, GlobalVarMultiS.dropKe);
        Phones.Run("wait 1");
        Assert.Equal(1, GlobalVarMultiS.dropKe);
        Assert.False(GlobalVarMultiS.arrKPlayer[1, 0]);
        // Tono sits in seat 2, so the pass shown is the first one sent.
        Assert.Equal("Tono pass !!", Teks(PlayMultiS.instance.passT.gameObject));
        Phones.Run("wait 5");
        // The game is over, but the result stays hidden at this point.
        Assert.True(GlobalVarMultiS.isGameKelar);
        Assert.False(PlayMultiS.instance.canvasResult.activeSelf);

        // The result appears once a peer leaves after the end, and that peer is not turned into a
        // robot.
        GplusMultiS.Instance.OnPeersDisconnected(new[] { GlobalVarMultiS.IDGpemain[1] });
        string log = Phones.Run("wait 3", "show");
        Assert.Contains("canvasResult/resPanSkor/j1NamaT: Sari, S.Kom \n", log);
        // The score list cuts Sari, S.Kom at its comma. Its separators print as a literal
        // backslash-n.
        Assert.Contains("canvasResult/resPanSkor/hasilT: Tono = 31 \\nWati = 47 \\nSari = 69 \\n", log);
        Assert.Equal(4, log.Split("semi final!").Length - 1);
        Assert.False(GlobalVarMultiS.isRobot[1]);
    }

    [Fact]
    public void APeerWhoLeavesMidGameBecomesARobotThatTheSuperUserPlays()
    {
        // The phone sits last (seat 3). Seat 0 drops first, which passes the turn to seat 1.
        Meja(true, Kartu, new[] { 1, 8, 9, 10, 11, 12, 13 }, new[] { 2, 3, 4, 5, 6, 7, 14 }, new[] { 15, 16, 17, 18, 19, 20, 21 });
        Kirim("D90,0,0,0,0,0;0", 0);
        Phones.Run("wait 2");
        Assert.Equal(1, GlobalVarMultiS.turnPlayerKe);

        GplusMultiS.Instance.OnPeersDisconnected(new[] { GlobalVarMultiS.IDGpemain[1] });
        Assert.True(GlobalVarMultiS.isRobot[1]);
        // Seat 3 is the phone's, so this phone plays the robot.
        Assert.Equal(3, GlobalVarMultiS.superUserKe);
        Assert.Equal("Tono telah keluar room.", Teks(PlayMultiS.instance.notifLeftT.gameObject));
        // The robot waits more than 8 game-seconds: dropKe is still 1 then and becomes 2 within 4
        // more. By then seat 1's first tile is gone and the turn has moved to seat 2.
        Phones.Run("wait 8");
        Assert.Equal(1, GlobalVarMultiS.dropKe);
        Phones.Run("wait 4");
        Assert.Equal(2, GlobalVarMultiS.dropKe);
        Assert.False(GlobalVarMultiS.arrKPlayer[1, 0]);
        Assert.Equal(2, GlobalVarMultiS.turnPlayerKe);
    }

    [Fact]
    public void AtATableOfTwoWithoutTheDoubleBlankTheLowestTileOpensWhenTheTimerRunsOut()
    {
        // Tile 2 is the lowest dealt (the peer's lowest is 3), so the phone's seat 0 leads.
        Meja(false, new[] { 2, 9, 15, 20, 24, 26, 28 }, new[] { 3, 8, 10, 16, 21, 22, 27 });
        Assert.Equal(0, GlobalVarMultiS.turnPlayerKe);
        // Tapping a tile hides kartuAwal, but the drop comes only when the turn timer runs out,
        // within 11 game-seconds, and it plays seat 0's first tile.
        Phones.Run("tap Kartu1");
        Assert.False(PlayMultiS.instance.kartuAwal.activeSelf);
        Phones.Run("wait 11");
        Assert.Equal(1, GlobalVarMultiS.dropKe);
        Assert.False(GlobalVarMultiS.arrKPlayer[0, 0]);
        Assert.Equal(1, GlobalVarMultiS.turnPlayerKe);

        PlayMultiS p = PlayMultiS.instance;
        Phones.Run("wait 2", "tap Meja", "wait 1.5");
        // After Meja is tapped, the camera must settle at the height TinggiMeja computes from the
        // two drop ends, to three decimals.
        Assert.Equal(Phones.TinggiMeja(p.posDrop0, p.posDrop1, p.charaCam), p.charaCam.transform.position.y, 3);

        // The next deal on the same table is led by its own lowest tile.
        GlobalVarMultiS.initAwal();
        // InitKartu passes 5 with seat 1 and then 9 with seat 0. The expected lowestCard 5 and
        // lead for seat 1 show that a later, higher tile does not take over.
        GlobalVarMultiS.instance.InitKartu(1, 0, 5);
        GlobalVarMultiS.instance.InitKartu(0, 0, 9);
        Assert.Equal((5, 1), (GlobalVarMultiS.lowestCard, GlobalVarMultiS.turnPlayerKe));
    }

    [Fact]
    public void StatsAndCardsFillTheSeatsEvenBeforeTheRoomIsUpThenSuperUserAndRobotMarksSendThisPhoneOut()
    {
        Meja(false, Kartu, Urut);
        // Seat 0 is the phone, so after skipping it the peers' names are in seat order.
        Assert.Equal(new[] { "Sari, S.Kom", "Tono", "Wati" }, GlobalVarMultiS.usernamePlayer.Skip(1));
        Assert.Equal("101", GlobalVarMultiS.FBIDPlayer[2]);
        // Peer 2 in seat 3 sent k + 1 = 3 and k = 2, and the stored avatar equals the latter.
        Assert.Equal(2, GlobalVarMultiS.avatarPlayer[3]);
        for (int k = 0; k < 3; k++)
            Assert.Equal(Urut[k].Select(v => v - 1), Enumerable.Range(0, 7).Select(j => GlobalVarMultiS.noListCardPlayer[k + 1, j]));
        Assert.Equal(1, GlobalVarMultiS.turnPlayerKe);
        // A repeated C for seat 1 must leave arrPlayer[1] at seven tiles, not fourteen.
        Kirim("C1," + string.Join(",", Urut[1]), 1);

        // U2 and then R0 from seat 2 are expected to make seat 2 the super user and mark seat 0,
        // this phone, as a robot. That shows the infoT notice and returns to MenuS 2.1
        // game-seconds later.
        Kirim("U2", 2);
        Kirim("R0", 2);
        Phones.Run("wait 0.1");
        Assert.Equal(7, GlobalVarMultiS.arrPlayer[1].Count);
        Assert.Equal(2, GlobalVarMultiS.superUserKe);
        Assert.True(GlobalVarMultiS.isRobot[0]);
        Assert.Equal("Anda sudah keluar dari permainan karena koneksi bermasalah", Teks(Phones.Obj("canvasInfo/frame/infoT")));
        Phones.Run("wait 2.1");
        Assert.Equal("MenuS", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}

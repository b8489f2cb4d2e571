/*
 * Plays the free match against the relay's HTTP endpoints. Rt posts form pairs to /rt/<op>, Kirim
 * sends a room message as one of three players the test controls, and Sampai steps the phone's
 * game time until a condition holds. KeMeja must run first in each fact that uses them: it opens
 * the room from the phone's menu, has the players accept and announce themselves, optionally
 * deals, and sets the static ids, room and kursi0 that the other helpers read. MainSampaiHasil
 * then passes for those players until the result shows. The last fact instead compares the output
 * of four phone processes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The free match (LobbyMMS, InvitationMS, PlayMMS) from the menu to its result and the rematch.
public class FreeMatchTests
{
    static readonly string[] nama = { "Ana", "Dedi", "Eka" };
    /// <summary>
    /// Set by KeMeja: the players' relay ids, the room id and player 0's seat. Player k sits at
    /// kursi0 + k.
    /// </summary>
    static string[] ids;
    static int room, kursi0;

    /// <summary>
    /// Posts alternating keys and values as a form and returns the raw body. f must have an even
    /// length; an odd one throws IndexOutOfRangeException when reading f[i + 1].
    /// </summary>
    static string Rt(string op, params string[] f)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i < f.Length; i += 2)
            d[f[i]] = f[i + 1];
        using var http = new HttpClient();
        return http.PostAsync("http://127.0.0.1:" + Phones.Port + "/rt/" + op, new FormUrlEncodedContent(d)).Result.Content.ReadAsStringAsync().Result;
    }

    // What the test's player k (seat kursi0 + k) sends to the room.
    static void Kirim(int k, string data)
    {
        Rt("send", "room", room.ToString(), "me", ids[k], "data", data);
        // Every send is followed by a 50 ms real-time pause, so four C deals take 200 ms.
        Thread.Sleep(50);
    }

    // Short steps while the relay delivers, until the phone shows it.
    static void Sampai(Func<bool> kelar)
    {
        // At most 200 rounds of 10 ms real time and 0.05 game-seconds (10 game-seconds in all).
        // The final assert fails if the condition never held.
        for (int i = 0; i < 200 && !kelar(); i++)
        {
            Thread.Sleep(10);
            Phones.Run("wait 0.05");
        }
        Assert.True(kelar());
    }

    // Rina opens the free-match room from the menu; three players played by the test take its invitation and send
    // their profiles (and the deal, if given). Ids "a.." sort before Rina's and "h.." after, so she sits last or deals.
    static void KeMeja(string awal, params string[] kartu)
    {
        Phones.Boot("Rina");
        // Clears names left over from an earlier test in the same process, because the wait below
        // checks a name slot.
        Array.Clear(GlobalVarMMS.usernamePlayer);
        Phones.ToMenu("Rina", facebook: true);
        Phones.Run("wait 14", "click MenuRoot/canvasMenu/btnFreeMatch", "click MenuRoot/canvasFreeMatch/frame/btnMatchMaking",
            "click MenuRoot/canvasFreeMatch/frame/btnMatchMaking");
        ids = new[] { awal + "1", awal + "2", awal + "3" };
        // kursi0 is 0 when the players sort first, which leaves Rina seat 3, and 1 otherwise,
        // which gives Rina seat 0.
        kursi0 = awal == "a" ? 0 : 1;
        for (int k = 0; k < 3; k++)
            room = int.Parse(Regex.Match(Rt("accept", "me", ids[k], "name", nama[k]), @"\d+").Value);
        for (int k = 0; k < 3; k++)
            Kirim(k, "S" + (kursi0 + k) + "," + (901 + k) + ",fb" + k + "," + nama[k] + ",0,0");
        foreach (string c in kartu)
            Kirim(0, c);
        // The last player's stored name means all three S messages have been applied.
        Sampai(() => GlobalVarMMS.usernamePlayer[kursi0 + 2] == nama[2]);
        Phones.Run("wait 12", "click canvasInfo/frame/btnOK", "click canvasInfo/frame/btnOK");
        Assert.Equal("PlayMMS", SceneManager.GetActiveScene().name);
    }

    // The test's players k pass on their turns until the result shows; its notices are closed.
    static void MainSampaiHasil(params int[] k)
    {
        // giliran remembers the turn already handled, so each turn gets at most one pass.
        int giliran = -1;
        // 1500 steps of half a game-second bound the loop, and the loop itself does not fail on a
        // timeout.
        for (int i = 0; i < 1500 && !PlayMMS.instance.canvasResult.activeSelf; i++)
        {
            if (PlayMMS.instance.isMulai && GlobalVarMMS.turnPlayerKe != giliran)
            {
                giliran = GlobalVarMMS.turnPlayerKe;
                // Only listed players pass. The phone's turns and those of unlisted seats, such as
                // a robot's, are left to the game.
                if (k.Contains(giliran - kursi0))
                {
                    // The pass names the seat: with kursi0 1, player 1 sends P2.
                    Kirim(giliran - kursi0, "P" + giliran);
                    Sampai(() => PlayMMS.instance.passT.gameObject.activeSelf);
                }
            }
            Phones.Run("wait 0.5");
        }
        // Closes each info notice still open, one click at a time.
        while (PlayMMS.instance.canvasInfo.activeSelf)
            Phones.Run("click canvasInfo/frame/btnOK");
    }

    [Fact]
    public void RematchWaitsForAllFourThenTheLastWinnerHoldsADoubleAndLeads()
    {
        KeMeja("h");
        // With "h" ids Rina deals from seat 0.
        Assert.Equal(0, PlayMMS.instance.noPemain);
        MainSampaiHasil(0, 1, 2);
        // The winner's seat is the index in IDPlayer of the first IDPlayerSort id, and that seat
        // must hold the lowest score.
        int juara = Array.IndexOf(GlobalVarMMS.IDPlayer, GlobalVarMMS.IDPlayerSort[0]);
        Assert.Equal(GlobalVarMMS.skorPlayer.Min(), GlobalVarMMS.skorPlayer[juara]);
        Assert.DoesNotContain(true, GlobalVarMMS.isRobot);

        PlayMMS meja = PlayMMS.instance;
        Phones.Run("click canvasResult/UIrematch/btnRematch");
        // Rina plus seats 1 and 3 asking for a rematch is not enough: the same PlayMMS stays and
        // the waiting text shows.
        Kirim(0, "M1");
        Kirim(2, "M3");
        Sampai(() => GlobalVarMMS.isClickRematch[1] && GlobalVarMMS.isClickRematch[3]);
        Phones.Run("wait 1");
        Assert.Same(meja, PlayMMS.instance);
        Assert.True(Phones.Obj("canvasResult/UIrematch/waitingT").activeInHierarchy);

        Kirim(1, "M2");
        // Seat 2's request completes the four, and a new PlayMMS instance marks the new deal.
        Sampai(() => PlayMMS.instance != meja);
        string layar = Phones.Run("wait 10.2", "show");
        Assert.Equal(juara, GlobalVarMMS.turnPlayerKe);
        // The last winner leads and holds at least one double.
        Assert.Contains(GlobalVarMMS.arrPlayer[juara], t => t[0] == t[1]);
        Assert.Contains("canvasUI/HUD/avatarObj/namaT: " + GlobalVarMMS.usernamePlayer[juara] + "\n", layar);

        meja = PlayMMS.instance;
        Phones.Run("wait 2");
        // One drop end moves 0.5 to the right before the camera move replays, and the height must
        // follow the new ends.
        meja.posDrop1.transform.position += new Vector3(0.5f, 0, 0);
        meja.animCharaCamIn();
        Phones.Run("wait 1.5");
        Assert.Equal(Phones.TinggiMeja(meja.posDrop0, meja.posDrop1, meja.charaCam), meja.charaCam.transform.position.y, 3);

        // Dealt for three, the empty seat's tiles stay out of play and a seated player leads.
        PlayerStatS.instance.isRematch = false;
        GlobalVarMMS.totPemain = 3;
        // Twenty fresh three-player deals must each give the turn to seats 0 to 2, never to the
        // empty fourth seat.
        for (int r = 0; r < 20; r++)
        {
            GlobalVarMMS.initAwal();
            GlobalVarMMS.instance.AcakKartu();
            Assert.InRange(GlobalVarMMS.turnPlayerKe, 0, 2);
        }
    }

    [Fact]
    public void ALeaversSeatIsPlayedAsARobotAndTheRematchIsThenRefused()
    {
        // The test deals: Rina (seat 3) has 0|0 and a chain to 3|3, Dedi 0|4 and the tiles of 4, 5 and 6 only.
        KeMeja("a", "C0,3,4,6,7,10,11,12", "C1,5,23,24,26,27,28,25", "C2,13,16,17,18,20,21,22", "C3,1,2,8,9,14,15,19");
        // Rina's hand, the C3 line, gets the first turn.
        Assert.Equal(3, GlobalVarMMS.turnPlayerKe);
        // Dedi leaves the relay room. The phone, at seat 3, must become the super user that plays
        // his robot.
        Rt("leave", "room", room.ToString(), "me", ids[1]);
        Thread.Sleep(50);
        Assert.Contains("canvasUI/HUD/notifLeftT: Dedi telah keluar room.", Phones.Run("wait 0.5", "show"));
        Assert.True(GlobalVarMMS.isRobot[1]);
        Assert.Equal(3, GlobalVarMMS.superUserKe);

        // Only Ana and Eka pass; Dedi's seat is left to the robot.
        MainSampaiHasil(0, 2);
        string layar = Phones.Run("show");
        Assert.Contains("canvasResult/j1NamaT: Rina \ncanvasResult/j1SkorT: 0\n", layar);
        Assert.Contains("Dedi = 10 (R)", layar);

        Phones.Run("click canvasResult/UIrematch/btnRematch");
        // Requests from the two players who stayed are met with the refusal notice, and OK leads
        // back to MenuS.
        Kirim(0, "M0");
        Kirim(2, "M2");
        Assert.Contains("canvasInfo/frame/infoT: Rematch tidak bisa dilakukan karena ada pemain lain yang keluar permainan",
            Phones.Run("wait 1", "show"));
        Phones.Run("click canvasInfo/frame/btnOK", "wait 1");
        Assert.Equal("MenuS", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BackWhileTheRoomIsSetUpCancelsItAndHidesTheLoadingPanel()
    {
        Phones.Boot("Rudi");
        Phones.ToMenu("Rudi");
        Phones.Run("click MenuRoot/canvasMenu/btnFreeMatch", "click MenuRoot/canvasFreeMatch/frame/btnMatchMaking",
            "click MenuRoot/canvasFreeMatch/frame/btnMatchMaking");
        Assert.True(Phones.Obj("MenuRoot/canvasLoading").activeSelf);
        // Progress is the room state while setup runs.
        Assert.Equal("Progress", GplusMultiS.Instance.StateRoom);

        Phones.Run("key Escape", "wait 0.5");
        Assert.False(Phones.Obj("MenuRoot/canvasLoading").activeSelf);
        Assert.Equal("", GplusMultiS.Instance.StateRoom);
        // A new relay user who signs in must find no invitation, showing the cancelled room
        // invited nobody.
        Rt("signin", "me", "z9", "name", "Zed");
        Assert.Equal("[]", Rt("invitations", "me", "z9"));
    }

    // Scripts run in step: a phone that presses later waits less afterwards.
    static string[] Script(string n, int tunda, bool inbox)
    {
        // The two waits always add up to 75 game-seconds: tunda 4 gives 19 before the menu and 56
        // after. inbox replaces matchmaking with closing the panel and opening the inbox.
        var s = new List<string> { "wait 2.1", "click pilihAvatar1", "type inputNama " + n, "click confirmAvatar", "click btnFacebook",
            "wait " + (15 + tunda), "click MenuRoot/canvasMenu/btnFreeMatch" };
        s.AddRange(inbox ? new[] { "click MenuRoot/canvasFreeMatch/frame/btnClose", "click MenuRoot/canvasMenu/btnInbox" }
            : new[] { "click MenuRoot/canvasFreeMatch/frame/btnMatchMaking", "click MenuRoot/canvasFreeMatch/frame/btnMatchMaking" });
        // After the notices come 500 game-seconds of play, a print, then share, prize, rematch and
        // 18 more seconds before quitting.
        s.AddRange(new[] { "wait " + (60 - tunda), "click canvasInfo/frame/btnOK", "wait 0.5", "click canvasInfo/frame/btnOK", "wait 500", "show",
            "click canvasResult/tShare/btnShare", "wait 1", "click canvasInfo/frame/btnOK", "wait 1", "click canvasPrice/btnCollect", "wait 3",
            "click canvasResult/UIrematch/btnRematch", "wait 18", "quit" });
        return s.ToArray();
    }

    [Fact]
    public void FourPhonesPlayAFreeMatchToItsResultAndARematchOneJoiningFromTheInbox()
    {
        // At speed 4 the game's fixed 5 s waits for the other phones' messages leave them over a second of real time.
        string[] n = { "Budi", "Sari", "Joko", "Wati" };
        // Phones 0 to 2 get tunda 0, 2 and 4. The inbox phone, Wati, gets 20, so it waits 35
        // game-seconds before the menu and 40 after.
        string[] o = Enumerable.Range(0, 4).Select(i => Phones.Start(n[i], Phones.NewData(), 4, Script(n[i], i < 3 ? 2 * i : 20, i == 3)))
            .ToArray().Select(p => Phones.Output(p, 400)).ToArray();

        // Cuts out the winner line, the score line and hasilT from each output; all four must
        // match.
        string[] hasil = o.Select(x => Regex.Match(x, @"canvasResult/j1NamaT: .*\n.*\ncanvasResult/hasilT: .*").Value).ToArray();
        Assert.All(hasil, h => Assert.Equal(hasil[0], h));
        // The winner's name comes from j1NamaT. The others must be exactly the names scored in
        // hasilT.
        string juara = Regex.Match(hasil[0], @"j1NamaT: (\w+) \ncanvasResult/j1SkorT: \d+").Groups[1].Value;
        string[] lain = n.Where(x => x != juara).OrderBy(x => x).ToArray();
        Assert.Equal(lain, Regex.Matches(hasil[0], @"([A-Z]\w+) = \d+").Select(m => m.Groups[1].Value).OrderBy(x => x));

        int w = Array.IndexOf(n, juara);
        Assert.Equal(new[] { w }, Enumerable.Range(0, 4).Where(i => o[i].Contains("Selamat!!!")));
        Assert.Contains("[AppsFlyer] af_getCoin {af_coin_type=4, af_coin_value=25", o[w]);
        // The winner's feed post lists the other three, separated by commas, in any order.
        string post = Regex.Match(o[w], @"\[Facebook\] feed .* / Senang sekali bermain bersama kalian (.*)\. picture").Groups[1].Value;
        Assert.Equal(lain, post.Split(", ").OrderBy(x => x));

        // The rematch deal (InitKartu prints the last winner's tiles) is the same everywhere and gives his seat a double.
        string kursi = Regex.Match(o[w], @"noPemain: (\d)").Groups[1].Value;
        // Each output's InitKartu lines, joined in order. They must be identical on all phones and
        // all name the winner's seat, and at least one tile must be a double.
        string[] bagi = o.Select(x => string.Join("\n", Regex.Matches(x, @"pemain: \d, kartuKe: \d+\n\d, \d").Select(m => m.Value))).ToArray();
        Assert.All(bagi, b => Assert.Equal(bagi[0], b));
        Assert.All(Regex.Matches(bagi[0], @"pemain: (\d)"), m => Assert.Equal(kursi, m.Groups[1].Value));
        Assert.Contains(Regex.Matches(bagi[0], @"(\d), (\d)"), m => m.Groups[1].Value == m.Groups[2].Value);
    }
}

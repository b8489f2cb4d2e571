/*
 * Plays the single-player table by sending taps, clicks, drags and keys through Phones.Run, and
 * reads or overwrites the static state in GlobalVarSingleS (aliased G) and the PlaySingleS
 * instance. Meja reaches the table from the menu. Tangan rewrites a seat's hand, Giliran also
 * gives that seat the turn, Buka opens the game with 0|0 from the local seat, and Ujung overrides
 * the two open ends. Tests chain them in that order, Buka first, then Ujung and Giliran to stage a
 * position, and then check lights, ends, turn counters and the result text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using G = GlobalVarSingleS;

// The single-player table (PlaySingleS) played from the menu to its result.
public class SingleGameTests
{
    // From the menu's single-player button to the table, before any turn timer can run out.
    static PlaySingleS Meja()
    {
        Phones.Boot();
        Phones.ToMenu();
        Phones.Run("click btnFreeMatch", "wait 1", "click btnSingle", "wait 1");
        Assert.Equal("PlaySingleS", SceneManager.GetActiveScene().name);
        return PlaySingleS.instance;
    }

    // The seat holds these tiles in slots 0.. and has played the rest.
    static void Tangan(int seat, params string[] kartu)
    {
        // Every seat has seven slots, and arrKPlayer marks those still in hand. A tile string is
        // "a|b" with single digits, so characters 0 and 2 give the pips: "0|3" becomes {0, 3}.
        // Slots past the given tiles keep their old values but are marked as played.
        for (int j = 0; j < 7; j++)
        {
            if (j < kartu.Length)
                G.arrPlayer[seat][j] = new List<int> { kartu[j][0] - '0', kartu[j][2] - '0' };
            G.arrKPlayer[seat, j] = j < kartu.Length;
        }
    }

    static void Giliran(int seat, params string[] kartu)
    {
        Tangan(seat, kartu);
        // The turn is set before mulaiJalan so that the turn that starts belongs to this seat.
        G.turnPlayerKe = seat;
        PlaySingleS.instance.mulaiJalan();
    }

    /// <summary>
    /// Signed shortest turn from dari to ke, in [-180, 180). For 350 to 10: (10-350)%360 = -340,
    /// +540 = 200, %360 = 200, -180 = 20.
    /// </summary>
    static float Beda(float dari, float ke) => ((ke - dari) % 360 + 540) % 360 - 180;

    static int Nilai(GameObject posDrop) => posDrop.GetComponent<KartuDiArena>().nilai;

    // The local seat opens with 0|0 by taps (a tile other than 0|0 shows nothing); the next seat can answer.
    static PlaySingleS Buka()
    {
        PlaySingleS p = Meja();
        // The next seat gets tiles with a 0, so it can answer the opening.
        Tangan((p.noPemain + 1) % 4, "0|1", "1|1");
        Giliran(p.noPemain, "0|3", "0|0", "2|2");
        // Slot 0 holds 0|3, and only 0|0 may open, so this tap must show nothing.
        Phones.Run("tap Kartu0");
        Assert.False(p.kartuAwal.activeSelf);
        Phones.Run("tap Kartu1");
        Assert.True(p.kartuAwal.activeSelf && p.canvasPlay.activeSelf);
        Phones.Run("tap KartuDrop(Clone)");
        // After the drop, one tile is down, slot 1 has left the hand, and both ends read 0.
        Assert.Equal((1, false, 0, 0), (G.dropKe, G.arrKPlayer[p.noPemain, 1], Nilai(p.posDrop0), Nilai(p.posDrop1)));
        Assert.Equal((p.noPemain + 1) % 4, G.turnPlayerKe);
        return p;
    }

    static void Ujung(PlaySingleS p, int nol, int satu)
    {
        p.posDrop0.GetComponent<KartuDiArena>().nilai = nol;
        p.posDrop1.GetComponent<KartuDiArena>().nilai = satu;
    }

    [Fact]
    public void AWholeGameFromTheMenuIsPlayedByTapsToItsResultThenReplayed()
    {
        PlaySingleS p = Meja();
        int no = p.noPemain;
        // The first turn belongs to whichever seat was dealt 0|0.
        Assert.Equal(System.Array.FindIndex(G.arrPlayer, t => t.Any(k => k[0] == 0 && k[1] == 0)), G.turnPlayerKe);
        Assert.Equal("Budi", G.namaPlayer[no]);
        for (int i = 0; i < 4; i++)
            Assert.True(i == no || p.playerKe[i].GetComponent<AnimAvatar>() != null && G.namaPlayer[i].Length > 0);
        string[] nama = (string[])G.namaPlayer.Clone();

        int ditaruh = 0, giliran = 0;
        // Runs at most 3000 steps of 0.1 s, stopping once the result canvas shows.
        for (int f = 0; f < 3000 && !p.canvasResult.activeSelf; f++)
        {
            // A local turn is counted only while no pass notice is shown, no drop is in progress
            // and the game is not over.
            if (G.turnPlayerKe == no && !p.passT.gameObject.activeSelf && !p.isDropProses && !G.isGameKelar)
            {
                giliran++;
                // Tries each slot still in hand until the turn moves on. An opening tile is
                // dropped by tapping it, a tile that lights an end is placed there and confirmed
                // with btnDrop, and any other tile is skipped.
                for (int j = 0; j < 7 && G.turnPlayerKe == no; j++)
                {
                    if (!G.arrKPlayer[no, j])
                        continue;
                    Phones.Run("tap Kartu" + j);
                    if (p.kartuAwal.activeSelf)
                        Phones.Run("tap KartuDrop(Clone)");
                    else if (p.lightDrop0.activeSelf || p.lightDrop1.activeSelf)
                        Phones.Run("tap " + (p.lightDrop0.activeSelf ? "LightDrop0" : "LightDrop1"), "click canvasPlay/btnDrop");
                    else
                        continue;
                    ditaruh++;
                }
            }
            Phones.Run("wait 0.1");
        }
        // Each counted local turn must have placed exactly one tile.
        Assert.True(p.canvasResult.activeSelf && ditaruh > 0 && ditaruh == giliran);

        // Each seat's pips left in hand; the result lists all four, lowest first.
        var harap = Enumerable.Range(0, 4).Select(i => (nama[i], Enumerable.Range(0, 7).Where(j => G.arrKPlayer[i, j])
            .Sum(j => G.arrPlayer[i][j][0] + G.arrPlayer[i][j][1]))).ToList();
        // A game ends either with an emptied hand or after four passes in a row.
        Assert.True(harap.Any(h => h.Item2 == 0) || G.playerCantDrop == 4);
        // Reads the first line's name and score, then three "name = score" entries separated by a
        // literal \n in the text.
        Match m = Regex.Match(Phones.Run("show"), @"j1NamaT: (\w+)\ncanvasResult/j1SkorT: (\d+)\ncanvasResult/hasilT: (\w+) = (\d+)\\n(\w+) = (\d+)\\n(\w+) = (\d+)\\n");
        Assert.True(m.Success);
        var hasil = Enumerable.Range(0, 4).Select(i => (m.Groups[1 + 2 * i].Value, int.Parse(m.Groups[2 + 2 * i].Value))).ToList();
        // Scores must appear in ascending order, and the name-score pairs must match the pips left
        // in each hand.
        Assert.Equal(harap.Select(h => h.Item2).OrderBy(n => n), hasil.Select(h => h.Item2));
        Assert.Equal(harap.OrderBy(h => h.Item1), hasil.OrderBy(h => h.Item1));

        Phones.Run("click canvasResult/btnReplay", "wait 1");
        Assert.NotSame(p, PlaySingleS.instance);
        // Replay builds a new table: the result is hidden, no tiles are down and every hand holds
        // seven tiles again.
        Assert.True(!PlaySingleS.instance.canvasResult.activeSelf && G.dropKe == 0 && G.arrPlayer.All(t => t.Count == 7));
        Assert.DoesNotContain("Exception", Phones.Log);
    }

    [Fact]
    public void PauseTableViewStatusAndCameraTurnButtonsWithTheirLock()
    {
        PlaySingleS p = Buka();
        p.isDropProses = true;
        Phones.Run("wait 1.5");
        Transform cam = p.charaCam.transform;
        float y0 = cam.eulerAngles.y;
        Phones.Run("drag canvasUI/HUD/buttonRot/btnRight 0 0", "wait 0.5");
        float y1 = cam.eulerAngles.y;
        // Holding btnRight for 0.5 s turns the camera between 5 and 8 degrees.
        Assert.InRange(Beda(y0, y1), 5f, 8f);
        // While locked, the turn buttons leave the camera where it is; unlocking lets btnLeft turn
        // it the other way.
        Phones.Run("click canvasUI/HUD/buttonRot/btnLock", "drag canvasUI/HUD/buttonRot/btnLeft 0 0", "wait 0.5");
        Assert.Equal(y1, cam.eulerAngles.y);
        Phones.Run("click canvasUI/HUD/buttonRot/btnLock", "drag canvasUI/HUD/buttonRot/btnLeft 0 0", "wait 0.5");
        Assert.InRange(Beda(y1, cam.eulerAngles.y), -8f, -5f);

        Phones.Run("tap Meja", "wait 1.5", "click canvasUI/tableView/btnBack", "wait 1.5");
        // Child 1 of canvasUI is the panel that the test expects to show only while looking at the
        // table.
        Assert.False(p.isLookMeja || p.canvasUI.transform.GetChild(1).gameObject.activeSelf);
        Phones.Run("tap Meja", "wait 1.5");
        Assert.True(p.isLookMeja && p.canvasUI.transform.GetChild(1).gameObject.activeSelf);
        // In table view the camera's height must match Phones.TinggiMeja to three decimals.
        Assert.Equal(Phones.TinggiMeja(p.posDrop0, p.posDrop1, p.charaCam), cam.position.y, 3);
        Phones.Run("key Escape", "wait 1.5");
        // Escape in table view only leaves the view; it does not open pause.
        Assert.False(p.isLookMeja || p.canvasUI.transform.GetChild(1).gameObject.activeSelf || p.canvasPause.activeSelf);

        Assert.Contains("canvasPause/frame/titleT: Pause", Phones.Run("key Escape", "show"));
        Assert.DoesNotContain("canvasPause", Phones.Run("click canvasPause/frame/btnResume", "show"));
        // Two Escapes open pause and close it again.
        Assert.DoesNotContain("canvasPause", Phones.Run("key Escape", "key Escape", "show"));

        string status = Phones.Run("tap canvasUI/HUD/avatarObj", "show");
        Assert.Contains("canvasStatusPemain/frame/idT: dfr3434asasd233", status);
        Assert.DoesNotContain("canvasStatusPemain", Phones.Run("click canvasStatusPemain/frame/btnClose", "show"));

        Phones.Run("key Escape", "click canvasPause/frame/btnMenu", "wait 1");
        Assert.Equal("MenuS", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ATapLightsOnlyTheEndsTheTileFits()
    {
        PlaySingleS p = Buka();
        // The ends are now 2 and 5.
        Ujung(p, 2, 5);
        // Each case gives a tile and whether the 2 end and the 5 end should light: 5|2 fits both
        // and 1|6 neither. The opening tile never shows, because tiles are already down.
        foreach ((string kartu, bool nol, bool satu) in new[] { ("2|3", true, false), ("4|5", false, true), ("5|2", true, true), ("1|6", false, false) })
        {
            // The lights are cleared first so that a light from the previous case cannot carry
            // over.
            p.lightDrop0.SetActive(false);
            p.lightDrop1.SetActive(false);
            Giliran(p.noPemain, kartu);
            Phones.Run("tap Kartu0");
            Assert.Equal((nol, satu, false), (p.lightDrop0.activeSelf, p.lightDrop1.activeSelf, p.kartuAwal.activeSelf));
        }
    }

    [Fact]
    public void APlacedTileMovesItsEndToItsOtherValueADoubleKeepsItAndOnlyAPlainTileTurns()
    {
        PlaySingleS p = Buka();
        Ujung(p, 2, 5);
        Vector3 ujung0 = p.posDrop0.transform.position, ujung1 = p.posDrop1.transform.position;

        // 6|2 fits the 2 end, and 5|5 fits only the 5 end.
        Giliran(p.noPemain, "6|2", "1|1", "5|5");
        Phones.Run("tap Kartu0", "tap LightDrop0");
        // Placed at a yaw under 45, the tile keeps it: its window wraps past 0.
        p.kartuAwal.transform.eulerAngles = new Vector3(0, 20, 0);
        p.kartuAwal.GetComponent<KartuDropS>().initRotAwal();
        Phones.Run("wait 0.1");
        Assert.Equal(20f, p.kartuAwal.transform.eulerAngles.y, 2);
        float yaw = p.kartuAwal.transform.eulerAngles.y;
        Phones.Run("drag KartuDrop(Clone) 30 0");
        // The drag turns the placed plain tile by 40 to 45 degrees either way.
        Assert.InRange(System.Math.Abs(Beda(yaw, p.kartuAwal.transform.eulerAngles.y)), 40f, 45f);
        // End 0 takes the tile's other value, 6, and moves; end 1 stays 5.
        Assert.Equal((6, 5), (Nilai(p.posDrop0), Nilai(p.posDrop1)));
        Assert.NotEqual(ujung0, p.posDrop0.transform.position);

        G.turnPlayerKe = p.noPemain;
        p.mulaiJalan();
        Phones.Run("tap Kartu2");
        Assert.False(p.lightDrop0.activeSelf);
        Phones.Run("tap LightDrop1");
        yaw = p.kartuAwal.transform.eulerAngles.y;
        Phones.Run("drag KartuDrop(Clone) 30 0");
        // A double keeps its yaw under the same drag, and its end keeps both value and position;
        // dropKe is 3 after the opening and two placements.
        Assert.Equal(yaw, p.kartuAwal.transform.eulerAngles.y);
        Assert.Equal((6, 5, 3), (Nilai(p.posDrop0), Nilai(p.posDrop1), G.dropKe));
        Assert.Equal(ujung1, p.posDrop1.transform.position);
    }

    [Fact]
    public void AnEmptyHandEndsTheGameWithTheWinnerFirstAndBackGoesToTheMenu()
    {
        PlaySingleS p = Buka();
        Ujung(p, 2, 5);
        // Placing the only tile, 2|6, on the 2 end empties the hand.
        Giliran(p.noPemain, "2|6");
        Phones.Run("tap Kartu0", "tap LightDrop0", "tap KartuDrop(Clone)");
        // The game is over at once, but the result shows only after a delay, hence the 2.1 s wait.
        Assert.True(G.isGameKelar && !p.canvasResult.activeSelf);
        string show = Phones.Run("wait 2.1", "show");
        Assert.Contains("canvasResult/j1NamaT: Budi\ncanvasResult/j1SkorT: 0\n", show);
        Phones.Run("click canvasResult/btnMenu", "wait 1");
        Assert.Equal("MenuS", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void APlayerWithNothingToPlayPassesFourPassesInARowEndTheGameAndTheResultListsPipsLowestFirst()
    {
        PlaySingleS p = Buka();
        // Both ends are 6 and no hand holds a 6, so every seat must pass; pips are seat 0 = 9,
        // seat 1 = 2, seat 2 = 17, seat 3 = 5.
        Ujung(p, 6, 6);
        Tangan(0, "1|2", "3|3");
        Tangan(1, "0|2");
        Tangan(2, "4|5", "4|4");
        Tangan(3, "0|5");
        string[] nama = (string[])G.namaPlayer.Clone();
        G.turnPlayerKe = 3;
        p.mulaiJalan();
        Assert.Contains("canvasUI/HUD/passT: " + nama[3] + " pass !!", Phones.Run("show"));
        Phones.Run("wait 1.6");
        // The turn wraps from seat 3 to seat 0, one pass is counted, and seat 3 still holds its
        // tile.
        Assert.Equal((0, 1, true), (G.turnPlayerKe, G.playerCantDrop, G.arrKPlayer[3, 0]));
        Phones.Run("wait 3.9");
        // The fourth pass lands between 5.5 and 6.5 s after the first notice.
        Assert.False(G.isGameKelar);
        Phones.Run("wait 1");
        Assert.Equal((4, true), (G.playerCantDrop, G.isGameKelar));
        string show = Phones.Run("wait 2.1", "show");
        // Lowest first: seat 1 (2), then 3 (5), 0 (9) and 2 (17).
        Assert.Contains("canvasResult/j1NamaT: " + nama[1] + "\ncanvasResult/j1SkorT: 2\ncanvasResult/hasilT: " + nama[3] + " = 5\\n" + nama[0] + " = 9\\n" + nama[2] + " = 17\\n", show);
    }
}

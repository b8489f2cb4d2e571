/*
 * Drives the menu's competition list through Phones: each test boots a phone, reaches the menu,
 * opens the list, then clicks paths and reads back Text components, coins, the save file and the
 * log that Phones.Run returns. Expected rows either come from the local server's
 * upcoming_competition endpoint or are put in with CompetisiS.createCompInList at fixed start and
 * server times. Dates are checked against Indonesian day and month names built here by Tgl, and
 * the join word against the 50-second rule.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The competition list and registration from the menu.
public class CompetitionListTests
{
    /// <summary>
    /// Row0 reaches a row by the clone name that every list row shares, and the tests use it only
    /// for the first server row.
    /// </summary>
    const string C = "MenuRoot/canvasCompList", Row0 = C + "/panelCompI/panel0/list/PanelComp(Clone)/";
    const string Yes = "click " + C + "/canvasConfirm/frame/btnYes", Ok = "click MenuRoot/canvasError/frame/btnOK";
    const string Fmt = "yyyy-MM-ddTHH:mm:ss", Kompetisi = "click MenuRoot/canvasMenu/btnCompetition", Next = "click MenuRoot/canvasTut/areaBtn";
    /// <summary>
    /// The first menu press opens this tutorial: Start, three taps on the area button, then Close.
    /// </summary>
    static readonly string[] Tutorial = { "click MenuRoot/canvasTut/title/btnStart", Next, Next, Next, "click MenuRoot/canvasTut/End/btnClose" };
    /// <summary>
    /// Indexed by (int)DayOfWeek, which starts at Sunday in .NET, so Minggu comes first.
    /// </summary>
    static readonly string[] Hari = { "Minggu", "Senin", "Selasa", "Rabu", "Kamis", "Jum'at", "Sabtu" };
    static readonly string[] Bulan = { "Januari", "Februari", "Maret", "April", "Mei", "Juni", "Juli", "Agustus", "September", "Oktober", "November", "Desember" };
    /// <summary>
    /// Indexed by tab number: panel0 is HARIAN and panel3 is EVENT, as the tests open them.
    /// </summary>
    static readonly string[] Jenis = { "HARIAN", "MINGGUAN", "BULANAN", "EVENT" };

    static string Teks(string path) => Phones.Obj(path).GetComponent<Text>().text;
    static string Error => Teks("MenuRoot/canvasError/frame/errT");
    static Transform List(int tab) => Phones.Obj(C + "/panelCompI/panel" + tab + "/list").transform;
    /// <summary>
    /// Example: 3 Jan 2027 is a Sunday and gives Minggu, a comma and line break, then 03 Januari
    /// 2027; dd keeps the leading zero.
    /// </summary>
    static string Tgl(DateTime d) => Hari[(int)d.DayOfWeek] + ",\n" + d.ToString("dd") + " " + Bulan[d.Month - 1] + " " + d.Year;
    /// <summary>
    /// ParseExact in the invariant culture throws if a server field is not in exactly this
    /// seconds-precision form, so a format change fails the test here.
    /// </summary>
    static DateTime Waktu(JsonElement e, string f) => DateTime.ParseExact(e.GetProperty(f).GetString(), Fmt, CultureInfo.InvariantCulture);

    /// <summary>
    /// Blocks on .Result for the server's own list of the tab, passed as tkom_tmode, so each check
    /// compares against what the server says at that moment.
    /// </summary>
    static JsonElement[] Upcoming(int tab) => JsonDocument.Parse(new HttpClient()
        .GetStringAsync("http://127.0.0.1:" + Phones.Port + "/upcoming_competition?tkom_tmode=" + tab).Result).RootElement.EnumerateArray().ToArray();

    // A guest in the menu who has seen the tutorial, with the daily list open.
    static void OpenList()
    {
        Phones.Boot();
        Phones.ToMenu();
        // The first press only opens the tutorial, so the button is pressed again after it closes,
        // and the wait comes before anything reads the list.
        Phones.Run(Kompetisi);
        Phones.Run(Tutorial);
        Phones.Run(Kompetisi, "wait 1");
    }

    // A daily row at a known start and server time, put in through the list and named so that a path finds it.
    static string Row(int id, string nama, int fee, string start, string server)
    {
        // Tab 0 puts the row in the daily list; the new row is taken to be the last child, so the
        // rename must follow straight after this call.
        CompetisiS.instance.createCompInList(id, 0, nama, fee, 100, start, server);
        // Every created row carries the same clone name, so without a name of its own no path
        // could single it out.
        List(0).GetChild(List(0).childCount - 1).name = nama;
        return C + "/panelCompI/panel0/list/" + nama + "/";
    }

    // The tab's rows as the server lists them now; the phone asked a moment before, so the join word is checked away from the 50 s edge.
    static void SameAsServer(int tab)
    {
        JsonElement[] server = Upcoming(tab);
        Assert.NotEmpty(server);
        // The counts must match and rows are compared by index, so the list must keep the server's
        // order.
        Assert.Equal(server.Length, List(tab).childCount);
        for (int i = 0; i < server.Length; i++)
        {
            PanelCompS p = List(tab).GetChild(i).GetComponent<PanelCompS>();
            DateTime start = Waktu(server[i], "tkom_start");
            Assert.Equal(server[i].GetProperty("tkom_name").GetString(), p.judul.text);
            Assert.Equal(server[i].GetProperty("tkom_regprice").GetInt32().ToString(), p.feeT.text);
            Assert.Equal(Tgl(start), p.tgl.text);
            Assert.Equal("JAM\n" + start.ToString("HH:mm:ss"), p.timeT.text);
            Assert.Equal("TURNAMEN " + Jenis[tab], p.turnamenT.text);
            // Seconds from server time to start: start 20:01:00 at server 20:00:00 gives 60, so
            // SEGERA!, while 30 gives MASUK!.
            double sisa = (start - Waktu(server[i], "servertime")).TotalSeconds;
            if (Math.Abs(sisa - 50) > 1)
                Assert.Equal(sisa > 50 ? "SEGERA!" : "MASUK!", p.Tjoin.transform.GetChild(0).GetComponent<Text>().text);
        }
    }

    [Fact]
    public void FirstPressShowsTheTutorialThenTheListShowsEachTabFromTheServerAndBackReturnsToTheMenu()
    {
        Phones.Boot();
        Phones.ToMenu();
        Phones.Run(Kompetisi);
        // The first press shows the tutorial instead of the list.
        Assert.True(Phones.Obj("MenuRoot/canvasTut").activeSelf);
        Assert.False(Phones.Obj(C).activeSelf);
        Phones.Run(Tutorial);

        Phones.Run(Kompetisi, "wait 1");
        // Once the list is reached, the local user is authenticated.
        Assert.True(Social.localUser.authenticated);
        Assert.True(Phones.Obj(C).activeSelf);
        SameAsServer(0);
        // The Event tab hides the daily panel and shows tab 3's rows.
        Phones.Run("click " + C + "/btnEvent", "wait 1");
        Assert.False(Phones.Obj(C + "/panelCompI/panel0").activeSelf);
        SameAsServer(3);
        Phones.Run("click " + C + "/btnHarian", "wait 1");
        SameAsServer(0);

        Phones.Run("click " + C + "/btnBack");
        Assert.False(Phones.Obj(C).activeSelf);
        Assert.True(Phones.Obj("MenuRoot/canvasMenu").activeSelf);
    }

    [Fact]
    public void RegisteringFromTheListKeepsItTakesTheFeeShowsTheNoticeRemindsTwiceAndThenRefusesAndRemoves()
    {
        OpenList();
        // 100 coins cover the first row only while its fee is at most 100, since a fee above the
        // coins is refused before the confirm box appears.
        PlayerStatS.instance.Coin = 100;
        JsonElement comp = Upcoming(0)[0];
        int id = comp.GetProperty("id_tkom").GetInt32(), fee = comp.GetProperty("tkom_regprice").GetInt32();
        // Splitting tkom_start at T gives the date and the time that the notice shows in separate
        // fields.
        string[] start = comp.GetProperty("tkom_start").GetString().Split('T');

        Phones.Run("click " + Row0 + "btnDaftar");
        Assert.Equal("Kamu akan mendaftar pertandingan dengan fee " + fee + " untuk kompetisi harian?", Teks(C + "/canvasConfirm/frame/infoT"));
        // With show, the returned log carries the on-screen texts, where the coin label must read
        // 100 minus the fee.
        string log = Phones.Run(Yes, "wait 1", "show");
        Assert.Contains("MenuRoot/canvasMenu2/koinT: " + (100 - fee), log);
        Assert.Equal(start[0], Teks(C + "/canvasNotifReg/frame/tglT"));
        Assert.Equal(start[1], Teks(C + "/canvasNotifReg/frame/jamT"));
        string nama = comp.GetProperty("tkom_name").GetString();
        // Exactly one reminder is scheduled under the id and exactly one under minus the id, so
        // registering sets two and no more.
        Assert.Single(Regex.Matches(log, @"\[LocalNotification\] #" + id + @" in \d+s: KOMPETISI " + nama + " AKAN DIMULAI!"));
        Assert.Single(Regex.Matches(log, @"\[LocalNotification\] #-" + id + @" in \d+s: KOMPETISI " + nama + " AKAN DIMULAI!"));
        Assert.Contains("\"id_tkom\":" + id + ",", SaveLoadCompS.instance.getAllComp());

        // Registering a second time is refused and takes no second fee.
        Phones.Run("click " + C + "/canvasNotifReg/frame/btnOK", "click " + Row0 + "btnDaftar", Yes);
        Assert.Equal("Ckckck..\nAnda sudah terdaftar di kompetisi ini.", Error);
        Assert.Equal(100 - fee, PlayerStatS.instance.Coin);

        int n = List(0).childCount;
        // Ok first closes the error box; removing asks about a 50% refund and then drops exactly
        // one row.
        Phones.Run(Ok, "click " + Row0 + "btnHapus");
        Assert.Equal("Kamu akan keluar dari pertandingan ini dan refund 50% dari biaya daftar?", Teks(C + "/canvasConfirm/frame/infoT"));
        Phones.Run(Yes);
        Assert.Equal(n - 1, List(0).childCount);
    }

    // Starts 32 days apart: one in each month, the weekday moving on by 4, so all seven come up.
    [Fact]
    public void DayDateAndHourAreWrittenInIndonesianForEveryWeekdayAndMonth()
    {
        OpenList();
        for (int i = 0; i < 12; i++)
        {
            // For i = 0 this is Sunday 3 Jan 2027; the time of day stays 21:05:30 for every row.
            DateTime d = new DateTime(2027, 1, 3, 21, 5, 30).AddDays(32 * i);
            string row = Row(900 + i, "k" + i, 10, d.ToString(Fmt), "2027-01-01T00:00:00");
            Assert.Equal(Tgl(d), Teks(row + "tgl"));
            Assert.Equal("JAM\n21:05:30", Teks(row + "timeT"));
        }
    }

    [Fact]
    public void JoiningOpensFiftySecondsBeforeTheStartNeedsTheFeeInCoinsAndThenGoesToPlayMultiS()
    {
        OpenList();
        // Against this server time the rows start 51, 50 and -30 seconds away: 51 still shows
        // SEGERA!, while exactly 50 and a start already passed show MASUK!.
        const string server = "2027-03-02T20:00:00";
        string segera = Row(951, "s51", 10, "2027-03-02T20:00:51", server);
        string masuk = Row(950, "m50", 10, "2027-03-02T20:00:50", server);
        string mulai = Row(952, "gratis", 0, "2027-03-02T19:59:30", server);
        Assert.Equal("SEGERA!", Teks(segera + "Tjoin/joinT"));
        Assert.Equal("MASUK!", Teks(masuk + "Tjoin/joinT"));
        Assert.Equal("MASUK!", Teks(mulai + "Tjoin/joinT"));

        // 10 coins meet the fee of 10, so this refusal comes from the start being 51 s away, not
        // from coins.
        PlayerStatS.instance.Coin = 10;
        Phones.Run("click " + segera + "Tjoin");
        Assert.Equal("Kompetisi belum dimulai", Error);
        PlayerStatS.instance.Coin = 9;
        // Each step first closes the previous error with Ok; 9 coins fall one short of the fee.
        Phones.Run(Ok, "click " + masuk + "Tjoin");
        Assert.Equal("Koin anda tidak mencukupi untuk memdaftar.", Error);
        PlayerStatS.instance.Coin = 0;
        // With a fee of 0 and no coins an error box still opens.
        Phones.Run(Ok, "click " + mulai + "Tjoin");
        Assert.True(Phones.Obj("MenuRoot/canvasError").activeSelf);

        PlayerStatS.instance.Coin = 10;
        // Enough coins on the 50 s row lead to PlayMultiS, storing the row id and TimeReg 50, the
        // seconds from server time to start.
        Phones.Run(Ok, "click " + masuk + "Tjoin", "wait 1");
        Assert.Equal("PlayMultiS", SceneManager.GetActiveScene().name);
        Assert.Equal(950, PlayerStatS.instance.IDtkom);
        Assert.Equal(50, PlayerStatS.instance.TimeReg);
    }

    [Fact]
    public void RegisteringNeedsTheFeeInCoinsNoCancelsAndAFarStartRemindsFiveAndOneMinuteBefore()
    {
        OpenList();
        // The start lies 600 s after now, and Fmt cuts both times to whole seconds.
        string row = Row(960, "Jauh", 30, DateTime.Now.AddMinutes(10).ToString(Fmt), DateTime.Now.ToString(Fmt));
        string confirm = C + "/canvasConfirm";
        PlayerStatS.instance.Coin = 29;
        Phones.Run("click " + row + "btnDaftar");
        Assert.Equal("Koin anda tidak mencukupi untuk memdaftar.", Error);
        Assert.False(Phones.Obj(confirm).activeSelf);

        PlayerStatS.instance.Coin = 30;
        // No closes the box without writing a save file or taking coins.
        Phones.Run(Ok, "click " + row + "btnDaftar", "click " + confirm + "/frame/btnNo");
        Assert.False(Phones.Obj(confirm).activeSelf);
        Assert.False(SaveLoadCompS.instance.isFileExist());
        Assert.Equal(30, PlayerStatS.instance.Coin);

        string log = Phones.Run("click " + row + "btnDaftar", Yes);
        Assert.Equal(0, PlayerStatS.instance.Coin);
        // Reminders at 600 - 300 = 300 s (five minutes before) and 600 - 60 = 540 s (one minute
        // before), and the fee of 30 leaves 0 coins.
        Assert.Matches(@"\[LocalNotification\] #960 in 300s: KOMPETISI Jauh AKAN DIMULAI! - .*dimulai 5 menit lagi", log);
        Assert.Matches(@"\[LocalNotification\] #-960 in 540s: KOMPETISI Jauh AKAN DIMULAI! - .*dimulai 1 menit lagi", log);
    }
}

/*
 * Boots a single phone and drives the splash, the login and the menu through Phones.Run. State is
 * read from the printed screen, the scene name and the game's singletons. Detik turns the printed
 * free-coin countdown into seconds. Several facts boot twice with the same data to check what
 * survives a restart.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start (SplashS -> LoginS -> MenuS) and the menu's own panels.
public class MenuTests
{
    static bool Aktif(string path) => Phones.Obj(path).activeInHierarchy;

    /// <summary>
    /// Reads the first freeCoin timer as minutes:seconds, so 59:55 gives 3595. If the timer is
    /// missing it fails and prints the whole screen.
    /// </summary>
    static int Detik(string show)
    {
        Match m = Regex.Match(show, @"freeCoin/timer/timerT: (\d+):(\d+)");
        Assert.True(m.Success, show);
        return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
    }

    [Fact]
    public void NewGuestGoesFromTheSplashThroughLoginToTheMenuWithCoinsPointsAndACountdown()
    {
        Phones.Boot();
        // The splash must last between 1.9 and 2.1 game-seconds.
        Phones.Run("wait 1.9");
        Assert.Equal("SplashS", SceneManager.GetActiveScene().name);
        Phones.Run("wait 0.2");
        Assert.Equal("LoginS", SceneManager.GetActiveScene().name);

        string menu = Phones.Run("click pilihAvatar2", "type inputNama Budi", "click confirmAvatar", "click btnGuest", "wait 1", "show");
        Assert.Equal("MenuS", SceneManager.GetActiveScene().name);
        Assert.Equal("Budi", PlayerStatS.instance.unPemain);
        Assert.Equal(2, PlayerStatS.instance.Avatar);
        Assert.Contains("MenuRoot/canvasMenu2/koinT: 0", menu);
        Assert.Contains("MenuRoot/canvasMenu2/poinT: 0", menu);
        int awal = Detik(menu);
        // The countdown starts within ten seconds of an hour.
        Assert.InRange(awal, 3590, 3599);
        // Five game-seconds later it must read 4 to 6 lower.
        Assert.InRange(Detik(Phones.Run("wait 5", "show")), awal - 6, awal - 4);
        Assert.True(Aktif("MenuRoot/canvasMenu"));
        Assert.DoesNotContain("Exception", Phones.Log);
    }

    [Fact]
    public void OptionsSwitchedOffStayOffAfterARestartAndBgmStopsAndRestartsTheLobbyMusic()
    {
        // Boot returns the phone's data so that a later Boot can restart with it.
        string data = Phones.Boot();
        Phones.ToMenu();
        Phones.Run("click MenuRoot/canvasMenu/btnOption");
        Assert.Contains("[Sound] stop BGM", Phones.Run("toggle toggleBGM off"));
        Assert.Contains("[Sound] play BGMLOBBY", Phones.Run("toggle toggleBGM on"));
        Phones.Run("toggle toggleSFX off", "toggle toggleBGM off", "toggle toggleVibrate off",
            "click MenuRoot/canvasOption/frame/btnClose", "quit");

        Phones.Boot(data: data);
        string log = Phones.ToMenu();
        // After the restart nothing plays, because BGM stays off.
        Assert.DoesNotContain("[Sound] play", log);
        Phones.Run("click MenuRoot/canvasMenu/btnOption");
        foreach (string t in new[] { "toggleSFX", "toggleBGM", "toggleVibrate" })
            Assert.False(Phones.Obj("MenuRoot/canvasOption/frame/" + t).GetComponent<Toggle>().isOn, t);
        Assert.False(PlayerStatS.instance.IsSFX || PlayerStatS.instance.IsBGM || PlayerStatS.instance.IsVibrate);
    }

    [Fact]
    public void EscapeClosesTheTopPanelFirstThenTogglesTheExitDialogWhoseYesKeepsTheTimer()
    {
        string data = Phones.Boot();
        Phones.ToMenu();
        Phones.Run("click MenuRoot/canvasMenu/btnFreeMatch");
        Assert.True(Aktif("MenuRoot/canvasFreeMatch"));
        // The first Escape only closes the free-match panel; the exit dialog stays shut.
        Phones.Run("key Escape");
        Assert.False(Aktif("MenuRoot/canvasFreeMatch"));
        Assert.False(Aktif("MenuRoot/canvasExit"));

        Phones.Run("key Escape");
        Assert.True(Aktif("MenuRoot/canvasExit"));
        Phones.Run("click MenuRoot/canvasExit/btnNo");
        Assert.False(Aktif("MenuRoot/canvasExit"));
        Assert.True(Aktif("MenuRoot/canvasMenu"));
        Assert.False(Host.QuitRequested);

        // Yes only asks the host to quit. The timer, then about 3535, must come back within half a
        // second after a reboot with the same data.
        Phones.Run("wait 60", "key Escape", "click MenuRoot/canvasExit/btnYes");
        Assert.True(Host.QuitRequested);
        float sisa = PlayerStatS.instance.timerFreeCoin;
        Assert.InRange(sisa, 3530, 3540);

        Phones.Boot(data: data);
        Phones.Run("wait 0.1");
        Assert.Equal(sisa, PlayerStatS.instance.timerFreeCoin, 0.5f);
    }

    [Fact]
    public void NotificationsBackWorksOnlyAfterTheSlide()
    {
        Phones.Boot();
        Phones.ToMenu();
        // Back pressed 0.5 game-seconds after opening is ignored; 0.3 seconds later it works.
        Phones.Run("click MenuRoot/canvasMenu/btnNotif", "wait 0.5", "click MenuRoot/canvasNotif/frame/btnBack");
        Assert.True(Aktif("MenuRoot/canvasNotif"));
        Phones.Run("wait 0.3", "click MenuRoot/canvasNotif/frame/btnBack");
        Assert.False(Aktif("MenuRoot/canvasNotif"));
    }

    [Fact]
    public void TutorialsStepThroughEverySlideAndTheGameOneShowsOnTheFirstEntryOnly()
    {
        string data = Phones.Boot();
        Phones.ToMenu();
        string tut = "MenuRoot/canvasTutGame", next = "click MenuRoot/canvasTutGame/areaBtn";
        Assert.True(Aktif(tut));
        Image isi = Phones.Obj(tut + "/isi").GetComponent<Image>();
        Phones.Run("click " + tut + "/title/btnStart");
        Assert.False(Aktif(tut + "/title"));
        // Two areaBtn clicks show isi2, and the third opens End.
        Phones.Run(next, next);
        Assert.Equal("isi2", isi.sprite.name);
        Assert.False(Aktif(tut + "/End"));
        Phones.Run(next);
        Assert.True(Aktif(tut + "/End"));
        // btnUlang returns to isi0 and the title.
        Phones.Run("click " + tut + "/End/btnUlang");
        Assert.Equal("isi0", isi.sprite.name);
        Assert.True(Aktif(tut + "/title"));
        Assert.False(Aktif(tut + "/End"));
        Phones.Run(next, next, next, "click " + tut + "/End/btnClose");
        Assert.False(Aktif(tut));

        // The other tutorials still show on their own first entry.
        Phones.Run("click MenuRoot/canvasMenu/btnCompetition");
        Assert.True(Aktif("MenuRoot/canvasTut"));
        Phones.Run("click MenuRoot/canvasMenu/btnFreeMatch", "click MenuRoot/canvasFreeMatch/frame/btnMatchMaking");
        Assert.True(Aktif("MenuRoot/canvasTutMM"));

        Phones.Boot(data: data);
        Phones.ToMenu();
        // After a restart with the same data, the game tutorial stays hidden.
        Assert.False(Aktif(tut));
    }
}

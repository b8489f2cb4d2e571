/*
 * Drives ShareS on a booted phone that is set up as a four-player match won by the local player,
 * and checks what each share path leaves in the shared Phones log. The three paths are a feed
 * post, a screen upload followed by a link post, and an Android send intent carrying a saved
 * image. Menang must run first in every test, because it boots the phone, fills the global name
 * table and creates the component.
 */
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The winner's three shares (ShareS behind PlayMMS.tShare) name the real opponents.
public class ShareTests
{
    /// <summary>
    /// Holds the data directory path returned by Phones.Boot, so the screenshot test can compare
    /// the saved file's folder against it.
    /// </summary>
    static string data;

    // Budi's phone after a free match he won against Sari, Wati and Joko, with the names the table leaves.
    static ShareS Menang()
    {
        data = Phones.Boot("Budi");
        Phones.ToMenu("Budi");
        GlobalVarMMS.totPemain = 4;
        // Names are copied in place into the existing array, so the local player sits at index 2
        // and the others must come out in seat order 0, 1, 3.
        new[] { "Sari", "Wati", "Budi", "Joko" }.CopyTo(GlobalVarMMS.usernamePlayer, 0);
        return new GameObject("tShare").AddComponent<ShareS>();
    }

    [Fact]
    public void ShareFeedNamesTheOtherThreeAndKeepsThePlayersNames()
    {
        Menang().Share();
        Phones.Run("wait 0.1");
        Assert.Contains("[Facebook] feed http://studio.example/gaplek/ \"Gaple Live\" Ayoo Teman-teman yang lain, mari main Gaple Live / "
            + "Senang sekali bermain bersama kalian Sari, Wati, Joko. picture", Phones.Log);
        // The log must also hold a post id on its own line: the host's Facebook id, an underscore,
        // then digits.
        Assert.Matches("\n" + Host.FbId + @"_\d+\r?\n", Phones.Log);
        // Sharing must leave the local name and the global name array unchanged.
        Assert.Equal("Budi", PlayerStatS.instance.unPemain);
        Assert.Equal(new[] { "Sari", "Wati", "Budi", "Joko" }, GlobalVarMMS.usernamePlayer);
    }

    static byte[] Unduh(string url)
    {
        using var http = new HttpClient();
        return http.GetByteArrayAsync(url).Result;
    }

    [Fact]
    public void ShareImgurUploadsTheScreenAndSharesItsLinkWithTheOtherThree()
    {
        ShareS share = Menang();
        share.ShareLink();
        // Before any upload, ShareLink already logs the photo message, with nothing after "photo
        // ".
        Assert.Matches(@"Sari, Wati, Joko\. photo \r?\n", Phones.Log);
        share.shareImgur();
        Phones.Run("wait 0.5");
        // Captures the image address served by the local test host on Phones.Port, which is then
        // downloaded to check its first four bytes.
        Match m = Regex.Match(Phones.Log, "\\[Facebook\\] feed link http://studio.example/gaplek/ \"Gaple Live\" "
            + @"Senang sekali bermain bersama kalian Sari, Wati, Joko\. photo (http://127\.0\.0\.1:" + Phones.Port + @"/imgur/i/\d+\.png)");
        Assert.True(m.Success, Phones.Log);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, Unduh(m.Groups[1].Value)[..4]);
    }

    [Fact]
    public void ShareScreenShotSavesAPngAndSendsItWithTheWinnersMessage()
    {
        Menang().shareScreenShot();
        Phones.Run("wait 0.1");
        Match m = Regex.Match(Phones.Log, @"\[Android\] com\.unity3d\.player\.UnityPlayer\.currentActivity\.startActivity\(android\.content\.Intent"
            + @"\.setAction\(ACTION_SEND\)\.putExtra\(EXTRA_STREAM, android\.net\.Uri\.parse\(file://(.+?\.png)\)\).*"
            + @"\.putExtra\(EXTRA_TEXT, Budi telah berhasil menang main Gaple melawan Sari, Wati, Joko\. Ayo main Gaple Live");
        Assert.True(m.Success, Phones.Log);
        // The image must be saved directly inside the booted data directory.
        Assert.Equal(Path.GetFullPath(data), Path.GetDirectoryName(m.Groups[1].Value));
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(m.Groups[1].Value)[..4]);
    }
}

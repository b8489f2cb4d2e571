/*
 * Checks the menu's server jobs on one booted phone. Facebook boots with an id and optional saved
 * data, signs in and waits out the check. Registered also collects the welcome bonus, so it starts
 * at 200 coins. ToRedeemForm opens the redeem tab and clicks the item with the given points, Kirim
 * fills in and sends the form, and Error reads the error panel. A plain guest boot runs the
 * refusal paths.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's server jobs against the stand-in server: registration, free coin, profile, shop, bought coins.
public class ServerJobTests
{
    const string Bonus = "MenuRoot/canvasBonusCoin/btnCollect";
    const string Form = "MenuRoot/canvasShop/canvasForm/", Ok = "click MenuRoot/canvasError/frame/btnOK";
    const string Item = "click MenuRoot/canvasShop/frame/listPanel/panelRedeem/content/RedeemItem(Clone)";

    static bool Aktif(string path) => Phones.Obj(path).activeInHierarchy;

    // A Facebook sign-in: post_fb, check_fb 3 s later, then the welcome bonus.
    static string Facebook(string fb, string data = null)
    {
        // The data is returned and can be passed back in, so the same device signs in again.
        data = Phones.Boot(fb, data);
        Phones.ToMenu("Sari", facebook: true);
        Phones.Run("wait 3");
        return data;
    }

    static void Registered(string fb)
    {
        Facebook(fb);
        Phones.Run("click " + Bonus, "wait 2");
    }

    static void ToRedeemForm(int poin)
    {
        Phones.Run("click MenuRoot/canvasMenu/btnShop", "click MenuRoot/canvasShop/frame/listPanelAtas/tabRedeem", "wait 0.5");
        // Poin is set after the tab loads and before the click, so the item sees this balance.
        PlayerStatS.instance.Poin = poin;
        Phones.Run(Item);
    }

    static string[] Kirim(string nama, string hp, string email) =>
        new[] { "type " + Form + "namaStr " + nama, "type " + Form + "hpStr " + hp, "type " + Form + "emailStr " + email, "click " + Form + "btnKirim" };

    static string Error => Phones.Obj("MenuRoot/canvasError/frame/errT").GetComponent<Text>().text;

    [Fact]
    public void FacebookRegistrationGetsAUserIdAndTheWelcomeBonusCountsUpTo200()
    {
        Facebook("sj_sari");
        Assert.True(PlayerStatS.instance.idPemain > 0);
        Assert.Contains("MenuRoot/canvasBonusCoin/frame/nilaiT: 200", Phones.Run("show"));
        Assert.True(Aktif("MenuRoot/canvasMenu"));

        Phones.Run("click " + Bonus, "wait 0.5");
        // The coins count up: between 1 and 199 half a second after collecting, and 200 two
        // seconds later.
        Assert.InRange(PlayerStatS.instance.Coin, 1, 199);
        Assert.Contains("MenuRoot/canvasMenu2/koinT: 200", Phones.Run("wait 1.5", "show"));
        Assert.False(Aktif("MenuRoot/canvasBonusCoin"));
    }

    [Fact]
    public void OneDeviceKeepsItsFirstFacebookAccount()
    {
        string data = Facebook("sj_dev_a");
        int id = PlayerStatS.instance.idPemain;

        // A second fb id on the same device data is refused: the id falls to 0, the error shows,
        // and neither the menu nor the bonus opens.
        Facebook("sj_dev_b", data);
        Phones.Run("wait 10");
        Assert.Equal(0, PlayerStatS.instance.idPemain);
        Assert.StartsWith("1 Device tidak bisa menggunakan lebih dari 1 akun FB", Error);
        Assert.False(Aktif("MenuRoot/canvasMenu"));
        Assert.False(Aktif("MenuRoot/canvasBonusCoin"));

        // The first account still signs in on that device. The second works on a new device and
        // gets a higher id.
        Facebook("sj_dev_a", data);
        Assert.Equal(id, PlayerStatS.instance.idPemain);
        Facebook("sj_dev_b");
        Assert.True(PlayerStatS.instance.idPemain > id);
    }

    [Fact]
    public void HourlyFreeCoinAdds50AndStartsTheCountdownAgain()
    {
        Registered("sj_jam");
        Phones.Run("click MenuRoot/canvasMenu2/freeCoin");
        Assert.False(Aktif("MenuRoot/canvasBonusCoin"));

        Phones.Run("wait 3600");
        Assert.False(Aktif("MenuRoot/canvasMenu2/freeCoin/timer"));
        Assert.True(Aktif("MenuRoot/canvasMenu2/freeCoin/ready"));
        Assert.Contains("MenuRoot/canvasBonusCoin/frame/nilaiT: 50", Phones.Run("click MenuRoot/canvasMenu2/freeCoin", "show"));
        Phones.Run("click " + Bonus, "wait 2");
        // 200 from the welcome bonus plus 50 gives 250.
        Assert.Equal(250, PlayerStatS.instance.Coin);
        Assert.False(PlayerStatS.instance.isFreeCoinActive);
        // The stored value restarts at 3600, while the running timer has already counted down 1 to
        // 3 s.
        Assert.Equal(3600f, PlayerPrefs.GetFloat("timerFreeCoin"));
        Assert.InRange(PlayerStatS.instance.timerFreeCoin, 3597, 3599);
        Assert.True(Aktif("MenuRoot/canvasMenu2/freeCoin/timer"));
    }

    [Fact]
    public void ProfileShowsTheAccountAndPostsOnlyAChangedAvatar()
    {
        Registered("sj_profil");
        string s = Phones.Run("click MenuRoot/canvasMenu/btnProfile", "show");
        Assert.Contains("MenuRoot/canvasProfile/frame/username: Sari", s);
        Assert.Contains("MenuRoot/canvasProfile/frame/idFb: " + Host.FbId, s);
        Assert.Contains("MenuRoot/canvasProfile/frame/koinT: 200", s);
        Assert.Contains("MenuRoot/canvasProfile/frame/poinT: 0", s);
        Assert.True(Aktif("MenuRoot/canvasProfile/frame/listAV/av2"));

        // Saving avatar 4 posts the avatar change. Saving again with no change posts nothing but
        // still closes the panel.
        string log = Phones.Run("click MenuRoot/canvasProfile/frame/btnAvatar4", "click MenuRoot/canvasProfile/frame/btnSave");
        Assert.Contains("[AppsFlyer] af_change_avatar {af_avatar_ke=4", log);
        Assert.Equal(4, PlayerStatS.instance.Avatar);
        Assert.False(Aktif("MenuRoot/canvasProfile"));

        log = Phones.Run("click MenuRoot/canvasMenu/btnProfile", "click MenuRoot/canvasProfile/frame/btnSave");
        Assert.DoesNotContain("af_change_avatar", log);
        Assert.False(Aktif("MenuRoot/canvasProfile"));
    }

    [Fact]
    public void ShopListsTheRedeemItemsAndARedeemTakesThePoints()
    {
        Registered("sj_toko");
        ToRedeemForm(0);
        Transform list = Phones.Obj("MenuRoot/canvasShop/frame/listPanel/panelRedeem/content").transform;
        Assert.Equal(3, list.childCount);
        for (int i = 0; i < 3; i++)
            Assert.NotEqual("pict", list.GetChild(i).GetChild(0).GetComponent<Image>().sprite.name);
        // With 0 points the click shows the error straight away, and the form stays shut.
        Assert.Equal("Poin anda tidak mencukupi untuk redeem produk ini.", Error);
        Assert.False(Aktif("MenuRoot/canvasShop/canvasForm"));

        Phones.Run(Ok);
        PlayerStatS.instance.Poin = 150;
        Phones.Run(Item);
        Assert.True(Aktif("MenuRoot/canvasShop/canvasForm"));
        Phones.Run(Kirim("Sari", "081234", "sari@example.com"));
        Assert.True(Aktif("MenuRoot/canvasShop/canvasConfirm"));
        Phones.Run("click MenuRoot/canvasShop/canvasConfirm/frame/btnYes", "wait 0.5");
        // The redeem takes 100: 150 becomes 50.
        Assert.Equal(50, PlayerStatS.instance.Poin);
        Assert.StartsWith("Terima kasih, redeem anda akan segera diproses", Error);
        Assert.False(Aktif("MenuRoot/canvasShop/canvasConfirm"));
    }

    [Fact]
    public void RedeemFormRefusesAnEmptyNameAShortPhoneAndAnEmailWithoutAt()
    {
        Phones.Boot();
        Phones.ToMenu();
        ToRedeemForm(100);
        // Each row breaks one field: an empty name, a five-digit phone number, or an email without
        // @.
        foreach (string[] isi in new[] { new[] { "", "081234", "a@b.id" }, new[] { "Sari", "08123", "a@b.id" }, new[] { "Sari", "081234", "ab.id.com" } })
        {
            Phones.Run(Kirim(isi[0], isi[1], isi[2]));
            Assert.Equal("Nama, no hp atau email tidak boleh kosong atau tidak valid", Error);
            Assert.False(Aktif("MenuRoot/canvasShop/canvasConfirm"));
            Phones.Run(Ok);
        }
    }

    [Fact]
    public void BoughtCoinsArePostedAndAdded()
    {
        Registered("sj_beli");
        Phones.Run("click MenuRoot/canvasMenu/btnShop");
        ShopS.instance.postKoinBuy(1, 2, 500, "GPA.1234", "{}");
        string log = Phones.Run("wait 0.5");
        Assert.Contains("[AppsFlyer] af_purchase", log);
        // 200 after the bonus plus the 500 passed to postKoinBuy gives 700.
        Assert.Equal(700, PlayerStatS.instance.Coin);
    }

    [Fact]
    public void ServerRefusalsForAGuestAddNoCoinsAndGiveRedeemedPointsBack()
    {
        Phones.Boot();
        Phones.ToMenu();
        Phones.Run("wait 3600", "click MenuRoot/canvasMenu2/freeCoin", "click " + Bonus, "wait 2");
        // A guest's collect is refused, adds no coins, and leaves the free coin active. A second
        // collect after OK fails again.
        Assert.Equal("Device anda tidak terkoneksi internet", Error);
        Assert.Equal(0, PlayerStatS.instance.Coin);
        Assert.True(PlayerStatS.instance.isFreeCoinActive);
        Phones.Run(Ok, "wait 1");
        Assert.False(Aktif("MenuRoot/canvasError"));
        Phones.Run("click " + Bonus, "wait 2");
        Assert.True(Aktif("MenuRoot/canvasError"));

        Phones.Run(Ok);
        Phones.Run("click MenuRoot/canvasMenu/btnShop");
        ShopS.instance.postKoinBuy(1, 2, 500, "GPA.1234", "{}");
        Phones.Run("wait 0.5");
        // The purchase is refused with ErrCode 0 and adds nothing.
        Assert.Equal("ErrCode: 0\nada error saat iap", Error);
        Assert.Equal(0, PlayerStatS.instance.Coin);

        Phones.Run(Ok, "click MenuRoot/canvasShop/frame/btnClose");
        ToRedeemForm(150);
        Phones.Run(Kirim("Sari", "081234", "sari@example.com"));
        Phones.Run("click MenuRoot/canvasShop/canvasConfirm/frame/btnYes", "wait 0.5");
        Assert.Equal("Device anda tidak terkoneksi internet", Error);
        // The refused redeem gives the points back: Poin is 150 again.
        Assert.Equal(150, PlayerStatS.instance.Poin);
    }
}

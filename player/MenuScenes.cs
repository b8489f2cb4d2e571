/*
 * Registers builders for three scenes and two prefabs with Host under string keys. Each builder
 * rebuilds a scene's object tree in code: a root carrying the scene script, then named children
 * whose objects go straight into that script's public fields, with buttons bound to its methods at
 * build time. Most panels start inactive. Menu hands whole panels to Option, Profile, Shop and
 * Competition, and each of them adds a component, sets the matching canvas field on MenuS and
 * fills that component's own fields. Shop and Competition load the menu prefabs by the same keys
 * that Register uses.
 */
using UnityEngine;
using UnityEngine.UI;

// The scenes SplashS, LoginS and MenuS and the menu prefabs.
public static class MenuScenes
{
    public static void Register()
    {
        Host.RegisterScene("SplashS", Splash);
        Host.RegisterScene("LoginS", Login);
        Host.RegisterScene("MenuS", Menu);
        Host.RegisterPrefab("Menu/PanelComp", PanelComp);
        Host.RegisterPrefab("Menu/RedeemItem", RedeemItem);
    }

    static void Splash()
    {
        new GameObject("Splash").AddComponent<SplashS>();
        PlayerStatS ps = new GameObject("PlayerStatS").AddComponent<PlayerStatS>();
        // A slash is appended to the server address, so a --server value of server1 ends up as
        // server1/.
        ps.ipAddr = Host.ServerAddr + "/";
        new GameObject("AppFlyerS").AddComponent<AppFlyerS>();
    }

    static void Login()
    {
        GameObject root = new GameObject("Login");
        LoginS login = root.AddComponent<LoginS>();
        Build.Button(root, "btnFacebook", login.loginFB);
        Build.Button(root, "btnGuest", login.loginGuest);

        AvatarS av = Build.Add<AvatarS>(root, "Avatar");
        av.inputNama = Build.Input(av.gameObject, "inputNama");
        for (int i = 0; i < 6; i++)
        {
            // k copies i so that each lambda captures its own value from 0 to 5. Capturing the
            // loop variable directly would give every button the final value 6.
            int k = i;
            Build.Button(av.gameObject, "pilihAvatar" + i, () => av.pilihAvatar(k));
        }
        Build.Button(av.gameObject, "confirmAvatar", av.confirmAvatar);
    }

    static void Menu()
    {
        GameObject root = new GameObject("MenuRoot");
        MenuS m = root.AddComponent<MenuS>();
        ZendeskWV zd = root.AddComponent<ZendeskWV>();
        root.AddComponent<LobbyMMS>();
        root.AddComponent<SaveLoadCompS>();

        // The chained assignment stores the same object in MenuS.canvasMenu and in the local used
        // to wire its seven buttons. The canvas starts inactive.
        GameObject menu = m.canvasMenu = Build.Child(root, "canvasMenu", false);
        Build.Button(menu, "btnFreeMatch", m.ShowFreeMatch);
        Build.Button(menu, "btnCompetition", m.loginGPlus);
        Build.Button(menu, "btnNotif", m.gotoNotif);
        Build.Button(menu, "btnInbox", m.loginGPlusNotif);
        Build.Button(menu, "btnOption", m.gotoOption);
        Build.Button(menu, "btnProfile", m.gotoProfile);
        Build.Button(menu, "btnShop", m.gotoShop);

        GameObject bar = m.canvasMenu2 = Build.Child(root, "canvasMenu2", false);
        m.koinT = Build.Text(bar, "koinT");
        m.poinT = Build.Text(bar, "poinT");
        // freeCoin holds the Button's GameObject rather than the Button. That object then parents
        // timer/timerT and the inactive ready image.
        m.freeCoin = Build.Button(bar, "freeCoin", m.getFreeCoin).gameObject;
        Build.Text(Build.Child(m.freeCoin, "timer"), "timerT");
        Build.Image(m.freeCoin, "ready", null, false);
        // This koinMoveAr object is later given to the BonusCoinS as bc.koinMoveAr. All four koin
        // images share the sprite name koin, so their sprites carry no index.
        GameObject koinMove = Build.Child(bar, "koinMoveAr");
        for (int i = 0; i < 4; i++)
            Build.Image(koinMove, "koin" + i, "koin", false);

        // Phone.Find returns the first active match in depth-first order. Because names such as
        // btnClose, frame and canvasConfirm repeat across these panels, the order in which they
        // are added and which ones are active decide which object a bare name reaches.
        Option(root, m);
        Profile(root, m);
        Shop(root, m);

        BonusCoinS bc = Build.Add<BonusCoinS>(root, "canvasBonusCoin", false);
        m.canvasBonusCoin = bc.gameObject;
        bc.ligth = Build.Image(bc.gameObject, "ligth");
        bc.frame = Build.Image(bc.gameObject, "frame");
        bc.nilaiT = Build.Text(bc.frame.gameObject, "nilaiT");
        // GetComponent reaches the Image that Gambar put on the same object. So imgTeks carries
        // both that Image and the ListGambarS with imgTeks0 and imgTeks1.
        bc.imgTeks = Build.Gambar(bc.frame.gameObject, "imgTeks", 2).GetComponent<Image>();
        bc.partikel = Build.Add<ParticleSystem>(bc.gameObject, "partikel");
        bc.koinMoveAr = koinMove;
        Build.Button(bc.gameObject, "btnCollect", bc.getCoinPoin);

        Competition(root, m);

        FreeS fr = Build.Add<FreeS>(root, "canvasFreeMatch", false);
        m.canvasFreeMatch = fr.gameObject;
        fr.frame = Build.Image(fr.gameObject, "frame");
        Build.Button(fr.frame.gameObject, "btnSingle", fr.clickSingle);
        Build.Button(fr.frame.gameObject, "btnMatchMaking", fr.clickMatchMaking);
        Build.Button(fr.frame.gameObject, "btnClose", m.FreeMatchBackToMenus);

        NotifS nt = Build.Add<NotifS>(root, "canvasNotif", false);
        m.canvasNotif = nt.gameObject;
        nt.frame = Build.Image(nt.gameObject, "frame");
        Build.Button(nt.frame.gameObject, "btnBack", nt.klikBack);

        m.canvasLoading = Build.Child(root, "canvasLoading", false);
        // loadingT is kept in a local so that the LogS built at the end can point at this same
        // Text.
        Text loadingT = Build.Text(m.canvasLoading, "loadingT", "Loading...");
        m.canvasLoadingI = Build.Child(root, "canvasLoadingI", false);

        GameObject ex = m.canvasExit = Build.Child(root, "canvasExit", false);
        // btnYes passes 0 and btnNo passes 1 to confirmExit. Both lambdas capture m.
        Build.Button(ex, "btnYes", () => m.confirmExit(0));
        Build.Button(ex, "btnNo", () => m.confirmExit(1));

        m.canvasZendesk = Build.Child(root, "canvasZendesk", false);
        Build.Button(m.canvasZendesk, "btnClose", zd.clickHideZendesk);

        GameObject er = m.canvasError = Build.Child(root, "canvasError", false);
        Build.Child(er, "bg");
        GameObject ef = Build.Child(er, "frame");
        Build.Text(ef, "errT");
        Build.Button(ef, "btnOK", m.infoErrorClose);

        // Each call builds an independent tutorial canvas with the same layout and returns its
        // root, which is stored in the named MenuS field.
        m.canvasTut = Tut(root, "canvasTut");
        m.canvasTutMM = Tut(root, "canvasTutMM");
        m.canvasTutGame = Tut(root, "canvasTutGame");

        // Unlike the other canvases, canvasLog starts active. Its LogS reuses the Loading... Text
        // under canvasLoading.
        LogS log = Build.Add<LogS>(root, "canvasLog");
        log.loadingT = loadingT;
        m.canvasLog = log.gameObject;
    }

    static void Option(GameObject root, MenuS m)
    {
        OptionS op = Build.Add<OptionS>(root, "canvasOption", false);
        m.canvasOption = op.gameObject;
        op.frame = Build.Image(op.gameObject, "frame");
        string[] names = { "toggleSFX", "toggleBGM", "toggleVibrate" };
        for (int i = 0; i < 3; i++)
        {
            int k = i;
            // The Toggle's bool is ignored: changeToggle receives only the index, 0 for toggleSFX,
            // 1 for toggleBGM and 2 for toggleVibrate. Every toggle starts on, and that starting
            // value is set before the listener is added.
            Build.Toggle(op.frame.gameObject, names[i], v => op.changeToggle(k));
        }
        Build.Button(op.frame.gameObject, "btnClose", m.OptionBackToMenus);
    }

    static void Profile(GameObject root, MenuS m)
    {
        ProfileS pr = Build.Add<ProfileS>(root, "canvasProfile", false);
        m.canvasProfile = pr.gameObject;
        pr.frame = Build.Image(pr.gameObject, "frame");
        GameObject f = pr.frame.gameObject;
        pr.username = Build.Text(f, "username");
        pr.idFb = Build.Text(f, "idFb");
        pr.koinT = Build.Text(f, "koinT");
        pr.poinT = Build.Text(f, "poinT");
        pr.listAV = Build.Add<ListAvatar>(f, "listAV");
        // av is sized 6 to match the loop. Each entry is the GameObject of an av{i} image showing
        // the sprite avatar{i}, and only av0 starts active because i == 0.
        pr.listAV.av = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int k = i;
            pr.listAV.av[i] = Build.Image(pr.listAV.gameObject, "av" + i, "avatar" + i, i == 0).gameObject;
            // The btnAvatar buttons sit on the frame, not under listAV. Each one passes its own
            // index to changeAvatar through the copied k.
            Build.Button(f, "btnAvatar" + i, () => pr.changeAvatar(k));
        }
        Build.Button(f, "btnSave", pr.cekAvatarUpdate);
        Build.Button(f, "btnClose", m.ProfileBackToMenus);
    }

    static void Shop(GameObject root, MenuS m)
    {
        ShopS sh = Build.Add<ShopS>(root, "canvasShop", false);
        m.canvasShop = sh.gameObject;
        sh.frame = Build.Image(sh.gameObject, "frame");
        // kpPanel, the local f and sh.frame's GameObject are all the same object.
        GameObject f = sh.kpPanel = sh.frame.gameObject;

        sh.listPanelAtas = Build.Child(f, "listPanelAtas");
        Build.Child(sh.listPanelAtas, "tab");
        // Gambar returns a ListGambarS, and a Button is added on its GameObject. tabKoin sends 0
        // and tabRedeem sends 1 to klikTAtas.
        Build.OnClick(Build.Gambar(sh.listPanelAtas, "tabKoin", 2).gameObject, () => sh.klikTAtas(0));
        Build.OnClick(Build.Gambar(sh.listPanelAtas, "tabRedeem", 2).gameObject, () => sh.klikTAtas(1));

        sh.listPanel = Build.Child(f, "listPanel");
        // ikiS is nested under panelKoin, and its four children are empty objects that can be
        // found by name.
        GameObject ikiS = Build.Child(Build.Child(sh.listPanel, "panelKoin"), "ikiS");
        Build.Child(ikiS, "spin");
        Build.Child(ikiS, "koin");
        Build.Child(ikiS, "bar");
        Build.Child(ikiS, "lspbar");
        // panelRedeem and its content child start inactive, so at first only panelKoin is active
        // under listPanel.
        Build.Child(Build.Child(sh.listPanel, "panelRedeem", false), "content");
        sh.loadingIc = Build.Child(f, "loadingIc", false);
        // Loads by the same key under which Register puts RedeemItem. A null load stays null
        // through the cast, while a non-GameObject result throws InvalidCastException.
        sh.listPrefabRedeem = (GameObject)Resources.Load("Menu/RedeemItem");
        Build.Button(f, "btnClose", m.ShopBackToMenus);

        // The triple assignment makes ShopS.canvasForm and MenuS.canvasFormRedeem the same object.
        // It lives under canvasShop, so it is active in the hierarchy only while canvasShop is.
        GameObject form = sh.canvasForm = m.canvasFormRedeem = Build.Child(sh.gameObject, "canvasForm", false);
        sh.namaStr = Build.Input(form, "namaStr");
        sh.hpStr = Build.Input(form, "hpStr");
        sh.emailStr = Build.Input(form, "emailStr");
        Build.Button(form, "btnKirim", sh.kirimForm);

        GameObject conf = sh.canvasConfirm = Build.Child(sh.gameObject, "canvasConfirm", false);
        Build.Child(conf, "bg");
        GameObject cf = Build.Child(conf, "frame");
        Build.Button(cf, "btnYes", () => sh.confirm(0));
        Build.Button(cf, "btnNo", () => sh.confirm(1));
    }

    static void Competition(GameObject root, MenuS m)
    {
        CompetisiS cp = Build.Add<CompetisiS>(root, "canvasCompList", false);
        GameObject c = m.canvasCompList = cp.gameObject;
        cp.titleI = Build.Gambar(c, "titleI", 4).gameObject;
        cp.panelCompI = Build.Child(c, "panelCompI");
        // lightObjs has four slots, one per tab in the same order as the tabs array.
        cp.lightObjs = new GameObject[4];
        string[] tabs = { "btnHarian", "btnMingguan", "btnBulanan", "btnEvent" };
        for (int i = 0; i < 4; i++)
        {
            int k = i;
            // Each tab passes its index, 0 to 3, to klikTipeCompt. Its inactive light child goes
            // into lightObjs at that same index, and panelCompI gets a matching inactive panel{i}
            // with a list child.
            GameObject tab = Build.Button(c, tabs[i], () => cp.klikTipeCompt(k)).gameObject;
            cp.lightObjs[i] = Build.Child(tab, "light", false);
            Build.Child(Build.Child(cp.panelCompI, "panel" + i, false), "list");
        }
        cp.ProgressObj = Build.Child(c, "ProgressObj", false);
        // The key is the one Register gives PanelComp, so this must run after Register.
        cp.listPrefabTerRegister = (GameObject)Resources.Load("Menu/PanelComp");
        Build.Button(c, "btnBack", cp.kembali);

        GameObject conf = cp.canvasConfirm = Build.Child(c, "canvasConfirm", false);
        Build.Child(conf, "bg");
        GameObject cf = Build.Child(conf, "frame");
        cp.infoT = Build.Text(cf, "infoT");
        Build.Button(cf, "btnYes", () => cp.confirm(0));
        Build.Button(cf, "btnNo", () => cp.confirm(1));

        GameObject nr = cp.canvasNotifReg = Build.Child(c, "canvasNotifReg", false);
        Build.Child(nr, "bg");
        GameObject nf = Build.Child(nr, "frame");
        Build.Text(nf, "tglT");
        Build.Text(nf, "jamT");
        Build.Button(nf, "btnOK", cp.infoNotifRegClose);
    }

    static GameObject Tut(GameObject root, string name)
    {
        TutS t = Build.Add<TutS>(root, name, false);
        GameObject g = t.gameObject;
        t.isi = Build.Gambar(g, "isi", 3).gameObject;
        t.HandIc = Build.Child(g, "HandIc");
        Build.Child(t.HandIc, "hand");
        t.areaBtn = Build.Button(g, "areaBtn", t.ClickNext).gameObject;
        t.title = Build.Child(g, "title");
        Build.Button(t.title, "btnStart", t.ClickStart);
        t.End = Build.Child(g, "End", false);
        Build.Button(t.End, "btnUlang", t.ClickUlang);
        Build.Button(t.End, "btnClose", t.ClickClose);
        // posHand, rotHand and posAreaBtn get three entries each, the same count as the isi
        // sprites, and are left at zero. Only sizeAreaBtn is filled, with 200 by 200 for every
        // entry.
        t.posHand = new Vector2[3];
        t.rotHand = new float[3];
        t.posAreaBtn = new Vector2[3];
        t.sizeAreaBtn = new Vector2[] { new Vector2(200, 200), new Vector2(200, 200), new Vector2(200, 200) };
        return g;
    }

    static GameObject PanelComp()
    {
        // Each call builds a new unparented row and returns its root. The caller places it.
        GameObject row = new GameObject("PanelComp");
        PanelCompS p = row.AddComponent<PanelCompS>();
        p.glowI = Build.Image(row, "glowI", null, false);
        p.judul = Build.Text(row, "judul");
        p.tgl = Build.Text(row, "tgl");
        p.timeT = Build.Text(row, "timeT");
        p.feeT = Build.Text(row, "feeT");
        p.turnamenT = Build.Text(row, "turnamenT");
        // Tjoin holds the join Button's GameObject, which also parents the joinT text.
        p.Tjoin = Build.Button(row, "Tjoin", p.klikJoin).gameObject;
        Build.Text(p.Tjoin, "joinT");
        Build.Button(row, "btnDaftar", p.klikDaftar);
        Build.Button(row, "btnHapus", p.destroyThis);
        return row;
    }

    static GameObject RedeemItem()
    {
        GameObject item = new GameObject("RedeemItem");
        RedeemItemS r = item.AddComponent<RedeemItemS>();
        Build.Image(item, "pict");
        // The Button sits on the item root itself, so a click on the item calls klik. pict is only
        // an Image child.
        Build.OnClick(item, r.klik);
        return item;
    }
}

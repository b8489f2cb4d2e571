/*
 * Registers the four table scene builders with Host, after the table prefabs. Each builder creates
 * its game script and hands it to shared helpers. The helpers assign fields through reflection by
 * field name and bind buttons through delegates created from method names. As a result, one Table
 * routine serves PlaySingleS, PlayMultiS and PlayMMS, provided each declares those public fields
 * and parameterless void methods. Taps on 3D objects go through a BoxCollider and the Tappable
 * relay. Multi and MM add the Net parts and their own loading and result canvases.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The scenes PlaySingleS, PlayMultiS, PlayMMS and LoadingS.
public static class TableScenes
{
    /// <summary>
    /// Every marker built by Marker starts at this position. Seat positions are also worked out
    /// around its x and z.
    /// </summary>
    static readonly Vector3 Tengah = new Vector3(0, 0.658f, 1.482f);

    public static void Register()
    {
        // Prefabs are registered first because Table loads the KartuArena prefab by its key.
        Prefabs.Register();
        Host.RegisterScene("PlaySingleS", Single);
        Host.RegisterScene("PlayMultiS", Multi);
        Host.RegisterScene("PlayMMS", MM);
        Host.RegisterScene("LoadingS", Loading);
    }

    // The inspector binds fields and button calls by name; the three play scripts share both.
    static void Set(MonoBehaviour m, string field, object v)
    {
        // GetField sees only public fields. A missing name gives null, so SetValue throws
        // NullReferenceException. A value of the wrong type throws ArgumentException.
        m.GetType().GetField(field).SetValue(m, v);
    }

    static UnityAction Call(MonoBehaviour m, string method)
    {
        // Binds the named instance method of m. It must take no arguments and return void, or
        // CreateDelegate throws.
        return (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), m, method);
    }

    static void Tap(GameObject go, UnityAction down, UnityAction up)
    {
        // The BoxCollider gives the object a collider for OnMouseDown and OnMouseUp. A null down
        // or up is skipped by Tappable.
        go.AddComponent<BoxCollider>();
        Tappable t = go.AddComponent<Tappable>();
        t.down = down;
        t.up = up;
    }

    static GameObject Marker(string name, string tag)
    {
        GameObject go = new GameObject(name);
        if (tag != null)
            go.tag = tag;
        go.transform.position = Tengah;
        return go;
    }

    // The table, cameras, markers, HUD, play, pause and status canvases of every play scene.
    static void Table(MonoBehaviour m, bool multi)
    {
        Set(m, "playerKe", new GameObject[4]);
        Set(m, "kartuDrop", Resources.Load(Prefabs.KartuArena));
        // Only multi scenes get sceneCam. In multi, charaCam and canvasUI also start inactive,
        // while in single they start active.
        if (multi)
        {
            GameObject scene = new GameObject("sceneCam");
            scene.transform.position = new Vector3(0, 2.5f, 0);
            scene.transform.eulerAngles = new Vector3(45, 0, 0);
            scene.AddComponent<Camera>();
            Set(m, "sceneCam", scene);
        }

        GameObject cam = Build.Child(null, "charaCam", !multi);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 1.25f, 0);
        cam.AddComponent<Camera>();
        CameraRotate cr = cam.AddComponent<CameraRotate>();
        cr.Rotation_Speed = 2;
        cr.Rotation_Friction = 1;
        cr.Rotation_Smoothness = 5;
        cam.AddComponent<ZoomCameraS>();
        Set(m, "charaCam", cam);

        GameObject pos = new GameObject("posPlayer");
        // The four seats sit 0.9 from Tengah on the horizontal plane at height 0.3, and each is
        // turned 90 * i degrees about y. pos0 is at z - 0.9 with angle 0, pos1 at x - 0.9 with 90,
        // pos2 at z + 0.9 with 180, and pos3 at x + 0.9 with 270.
        Vector3[] arah = { new Vector3(0, 0, -1), new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 0) };
        for (int i = 0; i < 4; i++)
        {
            GameObject s = Build.Child(pos, "pos" + i);
            s.transform.position = new Vector3(Tengah.x, 0.3f, Tengah.z) + arah[i] * 0.9f;
            s.transform.eulerAngles = new Vector3(0, 90 * i, 0);
        }
        Set(m, "posPlayer", pos);

        foreach (string n in new[] { "posDrop0", "posDrop1" })
        {
            // The object name, the tag and the field name are all the same string, posDrop0 or
            // posDrop1.
            GameObject d = Marker(n, n);
            d.AddComponent<KartuDiArena>();
            Set(m, n, d);
        }
        Set(m, "lookAtA0", Marker("lookAtA0", "lookAtA0"));
        Set(m, "lookAtA1", Marker("lookAtA1", "lookAtA1"));
        for (int i = 0; i < 2; i++)
        {
            // Three spellings are in play here: the object is LightDrop{i}, its tag is
            // DropLight{i}, and its field is lightDrop{i}. Releasing a tap on it calls
            // LightDropS.klik.
            GameObject l = Marker("LightDrop" + i, "DropLight" + i);
            LightDropS ld = l.AddComponent<LightDropS>();
            Build.Child(l, "titikTengah");
            Tap(l, null, ld.klik);
            Set(m, "lightDrop" + i, l);
        }

        GameObject meja = Marker("Meja", null);
        // Meja keeps the default tag. Releasing a tap on it calls MejaS.clickMeja.
        Tap(meja, null, meja.AddComponent<MejaS>().clickMeja);
        Set(m, "mejaObj", meja);
        Set(m, "efekDrop", Build.Add<ParticleSystem>(null, "efekDrop"));

        GameObject ui = Build.Child(null, "canvasUI", !multi);
        GameObject hud = Build.Child(ui, "HUD");
        GameObject view = Build.Child(ui, "tableView", false);
        IconTurnerS it = Build.Add<IconTurnerS>(view, "iconTurner");
        it.iconT = Build.Child(it.gameObject, "iconT");
        Build.Gambar(it.iconT, "iconTurn", 2);
        // btnBack is under tableView, which starts inactive, so it can only be reached after
        // tableView is switched on.
        Build.Button(view, "btnBack", Call(m, "tombolBackClicked"));
        Set(m, "canvasUI", ui);

        GameObject av = Build.Image(hud, "avatarObj", "avatar0").gameObject;
        avatarIcon ai = av.AddComponent<avatarIcon>();
        ai.contIAV = Build.Image(av, "contIAV");
        ai.gambarAV = Build.Sprites("avatar", 6);
        ai.cahayaAv = Build.Child(av, "cahayaAv", false);
        ai.Itimer = Build.Gambar(av, "Itimer", 3).gameObject;
        ai.namaT = Build.Text(av, "namaT");
        Tap(av, null, av.AddComponent<StatusAvatarS>().klik);
        Set(m, "avatarObj", av);
        Set(m, "barTimer", Build.Image(hud, "barTimer"));
        GameObject rot = Build.Child(hud, "buttonRot");
        // Pressing a button calls btnDown and releasing it calls btnUp, with 0 for btnLeft and 1
        // for btnRight.
        Tap(Build.Child(rot, "btnLeft"), () => cr.btnDown(0), () => cr.btnUp(0));
        Tap(Build.Child(rot, "btnRight"), () => cr.btnDown(1), () => cr.btnUp(1));
        LockBtn lb = Build.Image(rot, "btnLock", "kunci0").gameObject.AddComponent<LockBtn>();
        lb.gambar = Build.Sprites("kunci", 2);
        // OnClick returns the Button, so a second listener is chained on. A click runs
        // setLockRotCam and then changeIcon.
        Build.OnClick(lb.gameObject, cr.setLockRotCam).onClick.AddListener(lb.changeIcon);
        Set(m, "buttonRot", rot);
        Set(m, "passT", Build.Text(hud, "passT", "", false));
        // Set throws when a field is missing, so fields that exist only in the multi scripts are
        // set only when multi is true.
        if (multi)
            Set(m, "notifLeftT", Build.Text(hud, "notifLeftT", "", false));

        // canvasPlay is an active root object with two buttons, btnDrop and btnBatal.
        GameObject play = new GameObject("canvasPlay");
        Build.Button(play, "btnDrop", Call(m, "ConfirmDropKartu"));
        Build.Button(play, "btnBatal", Call(m, "BackFromDrop"));
        Set(m, "canvasPlay", play);

        PauseS ps = Build.Add<PauseS>(null, "canvasPause", false);
        ps.frame = Build.Image(ps.gameObject, "frame");
        Build.Text(ps.frame.gameObject, "titleT", "Pause");
        Build.Button(ps.frame.gameObject, "btnResume", Call(m, "ClosePauseScene"));
        Build.Button(ps.frame.gameObject, "btnMenu", Call(m, "backToMenuS"));
        // btnLeave and its LeftRoom binding exist only in multi scenes.
        if (multi)
            Build.Button(ps.frame.gameObject, "btnLeave", Call(m, "LeftRoom"));
        Set(m, "canvasPause", ps.gameObject);

        statusInGame st = Build.Add<statusInGame>(null, "canvasStatusPemain", false);
        st.frame = Build.Image(st.gameObject, "frame");
        Build.Text(st.frame.gameObject, "titleT", "Status");
        Build.Button(st.frame.gameObject, "btnClose", Call(m, "hideStatusPemain"));
        Build.Text(st.frame.gameObject, "idT");
        Build.Text(st.frame.gameObject, "jumlahT");
        Set(m, "canvasStatusPemain", st.gameObject);
    }

    static void Skor(MonoBehaviour m, GameObject parent)
    {
        Set(m, "j1NamaT", Build.Text(parent, "j1NamaT"));
        Set(m, "j1SkorT", Build.Text(parent, "j1SkorT"));
        Set(m, "hasilT", Build.Text(parent, "hasilT"));
    }

    // Multi and MM: the chain container, the log, the info popup and the prize panel.
    static void Net(MonoBehaviour m, Text loadingT)
    {
        // LimitDropCardS is added on the game script's own object. Its contCard is a new empty
        // root.
        m.gameObject.AddComponent<LimitDropCardS>().contCard = new GameObject("contCard");
        LogS log = new GameObject("LogHost").AddComponent<LogS>();
        // The LogS shares the loading text passed in: PlayMultiS's canvasLoading text, or
        // PlayMMS's canvasInit text.
        log.loadingT = loadingT;

        GameObject info = Build.Child(null, "canvasInfo", false);
        Build.Image(info, "bg");
        GameObject frame = Build.Child(info, "frame");
        Build.Text(frame, "infoT");
        Build.Button(frame, "btnOK", Call(m, "infoClose"));
        Set(m, "canvasInfo", info);

        // Built like the menu's bonus coin panel but named canvasPrice, and without koinMoveAr
        // being set.
        BonusCoinS bc = Build.Add<BonusCoinS>(null, "canvasPrice", false);
        bc.ligth = Build.Image(bc.gameObject, "ligth");
        bc.frame = Build.Image(bc.gameObject, "frame");
        bc.nilaiT = Build.Text(bc.frame.gameObject, "nilaiT");
        bc.imgTeks = Build.Gambar(bc.frame.gameObject, "imgTeks", 2).GetComponent<Image>();
        bc.partikel = Build.Add<ParticleSystem>(bc.gameObject, "partikel");
        Build.Button(bc.gameObject, "btnCollect", bc.getCoinPoin);
        Set(m, "canvasPrice", bc.gameObject);
    }

    static void Pictures(GameObject parent, string name, int n)
    {
        GameObject g = Build.Child(parent, name);
        // Produces n images named pict0 to pict(n-1), all with a sprite named dp0.
        for (int i = 0; i < n; i++)
            Build.Image(g, "pict" + i, "dp0");
    }

    static void Single()
    {
        PlaySingleS p = new GameObject("Game").AddComponent<PlaySingleS>();
        Table(p, false);
        GameObject res = p.canvasResult = Build.Child(null, "canvasResult", false);
        Skor(p, res);
        // In single play the result canvas has only btnMenu and btnReplay beside the score texts.
        Build.Button(res, "btnMenu", p.backToMenuS);
        Build.Button(res, "btnReplay", p.replayGame);
    }

    static void Multi()
    {
        GameObject game = new GameObject("Game");
        PlayMultiS p = game.AddComponent<PlayMultiS>();
        game.AddComponent<fAPIs>();
        game.AddComponent<GlobalVarMultiS>();
        Table(p, true);

        GameObject load = p.canvasLoading = new GameObject("canvasLoading");
        p.loadingT = Build.Text(load, "loadingT");
        p.countDownT = Build.Text(load, "countDownT");
        p.canvasLoadingNext = Build.Child(null, "canvasLoadingNext", false);
        Net(p, p.loadingT);

        GameObject res = p.canvasResult = Build.Child(null, "canvasResult", false);
        p.resPanChart = Build.Child(res, "resPanChart");
        GameObject chart = Build.Child(p.resPanChart, "chart");
        // The chart gets 16, 4 and 1 placeholder pictures in the groups grup16, grup4 and juara.
        Pictures(chart, "grup16", 16);
        Pictures(chart, "grup4", 4);
        Pictures(chart, "juara", 1);
        p.resPanSkor = Build.Child(res, "resPanSkor");
        Skor(p, p.resPanSkor);
        p.resTback = Build.Button(res, "resTback", p.backToMenuS, false).gameObject;
        // resTnext runs stopTimerToCanvasView and then showNextResultCanvas. All three result
        // buttons start inactive.
        Button next = Build.Button(res, "resTnext", p.stopTimerToCanvasView, false);
        next.onClick.AddListener(p.showNextResultCanvas);
        p.resTnext = next.gameObject;
        p.resTback2 = Build.Button(res, "resTback2", p.backToMenuS, false).gameObject;
    }

    static void MM()
    {
        GameObject game = new GameObject("Game");
        PlayMMS p = game.AddComponent<PlayMMS>();
        game.AddComponent<GlobalVarMMS>();
        Table(p, true);

        // canvasInit and canvasLoading are active root objects. The Loading... text in
        // canvasLoading is bound to no field.
        GameObject init = p.canvasInit = new GameObject("canvasInit");
        Pictures(init, "pictures", 4);
        p.loadingT = Build.Text(init, "loadingT");
        p.loadingTotPemainT = Build.Text(init, "loadingTotPemainT");
        p.canvasLoading = new GameObject("canvasLoading");
        Build.Text(p.canvasLoading, "loadingT", "Loading...");
        // Net receives canvasInit's loadingT, so LogHost writes to the same Text as p.loadingT.
        Net(p, p.loadingT);

        GameObject res = p.canvasResult = Build.Child(null, "canvasResult", false);
        Skor(p, res);
        Build.Button(res, "btnMenu", p.backToMenuS);
        p.UIrematch = Build.Child(res, "UIrematch");
        // UIrematch starts active while its waitingT text starts hidden.
        Build.Text(p.UIrematch, "waitingT", "Menunggu pemain lain..", false);
        Build.Button(p.UIrematch, "btnRematch", p.CekRematch);
        // tShare starts inactive. Its three buttons call ShareS methods on the same object.
        p.tShare = Build.Child(res, "tShare", false);
        ShareS sh = p.tShare.AddComponent<ShareS>();
        Build.Button(p.tShare, "btnShare", sh.Share);
        Build.Button(p.tShare, "btnShareImgur", sh.shareImgur);
        Build.Button(p.tShare, "btnShareScreenShot", sh.shareScreenShot);
    }

    static void Loading()
    {
        GameObject l = new GameObject("Loader");
        l.AddComponent<LoadingSceneS>();
        Build.Text(l, "loadingT", "Loading...");
    }
}

// Player-side relay: a tap on the object's collider (OnMouseDown/OnMouseUp) calls the bound method.
public class Tappable : MonoBehaviour
{
    public UnityAction down, up;

    void OnMouseDown()
    {
        if (down != null)
            down();
    }

    void OnMouseUp()
    {
        if (up != null)
            up();
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helpers: one stand-in server for the run, phones booted in this process (one at a time) or
// started as player processes (several phones at once).
static class Phones
{
    static int port;
    static StringWriter log;

    public static int Port
    {
        get
        {
            if (port == 0)
                port = GapleServer.Start(0);
            return port;
        }
    }

    public static string NewData() => Directory.CreateTempSubdirectory("gaple").FullName;

    // Boots a new phone at SplashS, as the player does, with --speed 0.
    public static string Boot(string fb = null, string data = null)
    {
        Host.Reset();
        PlayerStatS.modeCek = 0;
        PlayerStatS.isMasukMenu = false;
        data = data ?? NewData();
        List<string> args = new List<string> { "--data", data, "--speed", "0", "--server", "127.0.0.1:" + Port };
        if (fb != null)
            args.AddRange(new[] { "--fb", fb });
        log = new StringWriter();
        Console.SetOut(log);
        Console.SetError(log);
        Phone.Boot(args.ToArray());
        return data;
    }

    // Runs player commands; fails on a command error. Returns what they printed, logs included.
    public static string Run(params string[] lines)
    {
        int from = log.GetStringBuilder().Length;
        foreach (string l in lines)
        {
            string o = Phone.Run(l);
            Assert.False(o.StartsWith("error:"), o);
            log.WriteLine(o);
        }
        return log.GetStringBuilder().ToString(from, log.GetStringBuilder().Length - from);
    }

    public static string Log => log.ToString();

    // The object at A/B/C from a root, active or not.
    public static GameObject Obj(string path)
    {
        string[] p = path.Split('/');
        Transform t = Host.Roots().Find(r => r.name == p[0]).transform;
        for (int i = 1; i < p.Length; i++)
        {
            int k = 0;
            while (t.GetChild(k).name != p[i])
                k++;
            t = t.GetChild(k);
        }
        return t.gameObject;
    }

    // Splash, then the login scene as a guest with a name and an avatar.
    public static string ToMenu(string nama = "Budi", bool facebook = false)
    {
        return Run("wait 2.1", "click pilihAvatar2", "type inputNama " + nama, "click confirmAvatar",
            facebook ? "click btnFacebook" : "click btnGuest", "wait 1");
    }

    // The table view's camera height: half the gap between the two open ends fills the view at the
    // portrait screen's aspect, 1.9 above the table.
    public static float TinggiMeja(GameObject posDrop0, GameObject posDrop1, GameObject cam) =>
        (posDrop1.transform.position - posDrop0.transform.position).magnitude / 2 / (1280f / 720)
        / Mathf.Tan(cam.GetComponent<Camera>().fieldOfView / 2 * Mathf.Deg2Rad) + 1.9f;

    // Starts a player process with a script; the test reads its output when it ends.
    public static Process Start(string fb, string data, float speed, params string[] script)
    {
        string file = Path.Combine(data, "script.txt");
        Directory.CreateDirectory(data);
        File.WriteAllLines(file, script);
        ProcessStartInfo si = new ProcessStartInfo("dotnet")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string a in new[] { typeof(Phone).Assembly.Location, "--server", "127.0.0.1:" + Port, "--data", data,
            "--fb", fb, "--speed", speed.ToString(System.Globalization.CultureInfo.InvariantCulture), "--script", file })
            si.ArgumentList.Add(a);
        Process p = Process.Start(si);
        StringBuilder output = new StringBuilder();
        p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        outputs[p] = output;
        return p;
    }

    static readonly Dictionary<Process, StringBuilder> outputs = new Dictionary<Process, StringBuilder>();

    public static string Output(Process p, int seconds)
    {
        if (!p.WaitForExit(seconds * 1000))
            p.Kill(true);
        p.WaitForExit();
        lock (outputs[p])
            return outputs[p].ToString();
    }
}

// Stand-in for the game's backend server host (plus the Play Games room relay, Facebook Graph pictures and imgur upload).
int port = 9400;
for (int i = 0; i + 1 < args.Length; i++)
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
port = GapleServer.Start(port);
Console.WriteLine("Gaple server on http://127.0.0.1:" + port + "/");
Thread.Sleep(Timeout.Infinite);

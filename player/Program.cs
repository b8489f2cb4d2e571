/*
 * Boots the phone, then passes each line from the --script file or standard input to Phone.Run and
 * prints any result that is not empty. A background thread fills a blocking queue. When Host.Speed
 * is positive, the main loop polls the queue and calls Host.Frame while no line is waiting.
 * Otherwise it blocks until a line arrives. The loop ends on a quit request or when the input is
 * finished and the queue is empty.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

// The start: boots the phone, then runs commands from --script FILE or standard input, one a line.
public static class Program
{
    public static void Main(string[] args)
    {
        Phone.Boot(args);
        TextReader input = Phone.ScriptFile != null ? File.OpenText(Phone.ScriptFile) : Console.In;
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // IsBackground keeps a reader blocked on input from holding the process open after Main
        // returns.
        new Thread(() =>
        {
            string l;
            while ((l = input.ReadLine()) != null)
                lines.Add(l);
            // CompleteAdding lets IsCompleted become true once the last queued line has been
            // taken.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!Host.QuitRequested)
        {
            string line;
            if (Host.Speed > 0 ? lines.TryTake(out line) : lines.TryTake(out line, -1))
            {
                string output = Phone.Run(line);
                if (output.Length > 0)
                    Console.WriteLine(output);
            }
            else if (lines.IsCompleted)
                break;
            else
                Host.Frame();
        }
    }
}

// The start: does the host's part of the phone. It loads the Home scene through the engine
// stand-in, runs frames in real time (30 a second) and takes typed commands, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Example
{
    static void Main()
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double next = 0;
        double waitUntil = 0;
        Driver.Wait = seconds => waitUntil = clock.Elapsed.TotalSeconds + seconds;
        Driver.RegisterScenes();
        Host.LoadScene("Home");
        while (!Host.QuitRequested)
        {
            if (clock.Elapsed.TotalSeconds >= waitUntil && lines.TryTake(out string command))
            {
                try { Driver.Execute(command); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
                continue;
            }
            next += Driver.FrameTime;
            double sleep = next - clock.Elapsed.TotalSeconds;
            if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
            Host.Frame(Driver.FrameTime);
        }
    }
}

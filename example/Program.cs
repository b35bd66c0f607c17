// The start: runs the game's frames, paced by Application.targetFrameRate, and applies the lines
// typed on standard input between frames (see README.md). Input that ends also ends the run.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

public static class Program
{
    public static void Main()
    {
        // Frames run until the scenes are ready, before any input is read.
        Scenes.Start();
        while (!Scenes.Ready) Scenes.Frame();

        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Reading blocks, so it runs on its own thread. CompleteAdding at end of input lets
        // IsCompleted end the run, and IsBackground keeps the thread from holding the process
        // open.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double next = 0;
        while (true)
        {
            string line;
            if (lines.TryTake(out line))
            {
                try
                {
                    // False from Apply ends the run; a thrown command is printed and the loop goes
                    // on.
                    if (!Commands.Apply(line)) return;
                }
                catch (Exception e)
                {
                    Console.WriteLine("(" + line + ": " + e.Message + ")");
                }
                // Pacing restarts after a command, so frames lost while it ran are not rushed to
                // catch up.
                next = clock.Elapsed.TotalSeconds;
            }
            else if (lines.IsCompleted)
            {
                return;
            }
            Scenes.Frame();
            // With FrameTime 0.02 s and a frame ending at 0.015 s, the loop sleeps 0.005 s; when
            // behind, it does not sleep.
            next += Scenes.FrameTime;
            double wait = next - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
    }
}

/*
 * Reads typed lines on a background thread into a queue while the main thread builds the boot
 * objects and then runs a fixed-rate loop. Each pass sleeps about one frame, steps EngineHost with
 * the measured elapsed time, and then takes at most one queued command unless a wait is still
 * running. Click, press and release commands go to EngineHost by object name; show, pause and
 * resume also go to EngineHost. The program ends on quit, or once input has closed and every
 * queued line has run.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds what the game's scene held, then runs the engine stand-in's player loop in
/// real time and plays the game by typed commands, one a line.
/// </summary>
public class Program
{
    /// <summary>
    /// Only the sleep between passes; the step itself uses the real time measured on the clock.
    /// </summary>
    const float frame_time = 1f / 30f;
    const string usage = "commands: click NAME [N] | press NAME | release NAME | show | wait SECONDS | pause | resume | quit";

    /// <summary>
    /// The scene's boot objects: the game manager (inactive while built, so that each Awake sees
    /// the ones before it set up) and the ad manager with the share SDK.
    /// </summary>
    public static void Boot()
    {
        GameObject manager = new GameObject("GameManager");
        manager.SetActive(false);
        RuntimeData data = manager.AddComponent<RuntimeData>();
        data.m_rawdata = Resources.Load<TextAsset>("gameinfo");
        data.m_weixin = Resources.Load<TextAsset>("weixin");
        manager.AddComponent<GameGuide>();
        manager.AddComponent<StateManager>();
        manager.SetActive(true);

        // This object is active from the start, so each component wakes as soon as it is added, in
        // the order listed: ShareSDK first, then ShareMgr, then AdManager.
        GameObject ad = new GameObject("ADManager");
        ad.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
        ad.AddComponent<ShareMgr>();
        ad.AddComponent<AdManager>();
    }

    public static void Main(string[] args)
    {
        // Shared by the reader thread and the loop; CompleteAdding marks the end of input so the
        // loop can tell an empty queue from a finished one.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() => {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        // A background thread does not keep the process alive, so returning from Main ends the
        // program even while ReadLine is still blocked.
        reader.IsBackground = true;
        reader.Start();

        Boot();
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        double wait_until = 0;
        while (true)
        {
            // The step is capped at 0.1 s, so a 0.5 s stall advances the game by only 0.1 s
            // instead of jumping ahead.
            Thread.Sleep(TimeSpan.FromSeconds(frame_time));
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Step((float)Math.Min(now - last, 0.1));
            last = now;

            // During a wait the frames keep stepping, but commands stay queued.
            if (now < wait_until)
                continue;
            string command;
            // TryTake does not block, so at most one command runs per frame; IsCompleted is true
            // only after CompleteAdding and once the queue is empty.
            if (!lines.TryTake(out command))
            {
                if (lines.IsCompleted)
                    return;
                continue;
            }
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            switch (words[0])
            {
                case "click":
                case "press":
                case "release":
                    int n = 0;
                    // With no third word n stays 0; "click NAME 2" gives n = 2, and a third word
                    // that is not an integer prints the usage.
                    if (words.Length < 2 || (words.Length > 2 && !int.TryParse(words[2], out n)))
                        goto default;
                    bool found = words[0] == "click" ? EngineHost.Click(words[1], n)
                        : words[0] == "press" ? EngineHost.Press(words[1], n)
                        : EngineHost.Release(words[1], n);
                    if (!found)
                        Console.WriteLine("nothing visible named " + words[1]);
                    break;
                case "show":
                    Console.Write(EngineHost.Dump());
                    break;
                case "wait":
                    float seconds;
                    if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        goto default;
                    // The wait counts from this frame, so "wait 1.5" at now = 10 lets commands
                    // resume at the first frame at or after 11.5; the invariant culture makes
                    // "1.5" parse in every locale.
                    wait_until = now + seconds;
                    break;
                case "pause":
                    EngineHost.Pause(true);
                    break;
                case "resume":
                    EngineHost.Pause(false);
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine(usage);
                    break;
            }
        }
    }
}

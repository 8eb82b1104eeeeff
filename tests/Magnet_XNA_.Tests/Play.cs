using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Magnet_XNA_;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The one game of the test run, started as Program.Main starts it, on one thread of its own
// (its GL context belongs to that thread).
static class Play
{
    static readonly BlockingCollection<Action> jobs = new BlockingCollection<Action>();

    static Play()
    {
        // A local: the thread can't read Play's fields until this constructor has ended.
        BlockingCollection<Action> queue = jobs;
        new Thread(() => { foreach (Action job in queue.GetConsumingEnumerable()) job(); }) { IsBackground = true }.Start();
        On(() =>
        {
            Program.game = new Game1();
            Program.game.RunOneFrame();
        });
        StartMode = Program.game.ModeTipe;
    }

    // The mode the game is in after its first frame.
    public static Game1.gamemode StartMode;

    public static Game1 Game => Program.game;

    // Runs a test body on the game's thread.
    public static void On(Action body)
    {
        Exception error = null;
        using (ManualResetEventSlim done = new ManualResetEventSlim())
        {
            jobs.Add(() =>
            {
                try { body(); } catch (Exception e) { error = e; }
                done.Set();
            });
            done.Wait();
        }
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    // Frames of Game1's own update, at 60 per second, with the keys held.
    public static void Step(int frames, params Keys[] keys)
    {
        Game.fElapsedTime = 1 / 60f;
        for (int i = 0; i < frames; i++) Game.GameMain(new KeyboardState(keys));
    }

    // A stage from a small map, through Game1's own loader, started with Enter on the title.
    public static Game1 Stage(params string[] map)
    {
        Game.StageLoad(map);
        Game.ModeTipe = Game1.gamemode.Title;
        Step(1);
        Step(1, Keys.Enter);
        return Game;
    }
}

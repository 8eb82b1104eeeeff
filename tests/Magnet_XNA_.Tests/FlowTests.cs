/*
 * Drives Game1 through its modes on the game thread, starting stages with Play.Stage and stepping
 * frames at 1/60 s, then reads its fields directly; the frame counts are sized to the thresholds
 * Game1 checks.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Magnet_XNA_;
using Xunit;

// The modes that Game1 runs: title, stage, time up, game over and its choices, stage clear.
public class FlowTests
{
    // Runs the stage out of time, through the time-up banner, to the game over screen with its keys live.
    static Game1 ToGameOver()
    {
        // Start and goal on row 0 and moving blocks 9, D and H on row 3; 62 frames outlast the one
        // second left, 121 run the time-up wait past 120, and 60 more let game-over keys count.
        Game1 g = Play.Stage("6.......7", "", "", "9.D.H");
        g.time.MainTime = 1;
        Play.Step(62);
        Assert.Equal(Game1.gamemode.TimeUp, g.ModeTipe);
        Play.Step(121);
        Assert.Equal(Game1.gamemode.GameOver, g.ModeTipe);
        Play.Step(60);
        return g;
    }

    [Fact]
    public void TheTitleComesFirstAndEnterStartsTheStage()
    {
        Play.On(() =>
        {
            Assert.Equal(Game1.gamemode.Title, Play.StartMode);

            Game1 g = Play.Stage("6.......7");
            Assert.Equal(Game1.gamemode.MainGame, g.ModeTipe);
            Assert.Equal(new Define().TIME_MAX, g.time.MainTime);
            Assert.True(g.time.activ);
        });
    }

    [Fact]
    public void TimeUpStopsTheStageSlidesTheBannerInThenGameOver()
    {
        Play.On(() =>
        {
            Game1 g = Play.Stage("6.2", "", "", "", "", "", "7");
            g.time.MainTime = 0.01f;
            // The hundredth of a second left runs out within two frames.
            Play.Step(2, Keys.Z);
            Assert.Equal(Game1.gamemode.TimeUp, g.ModeTipe);
            Assert.Equal(0, g.time.MainTime);
            Assert.False(g.time.activ);
            Vector3 stopped = g.my.World_Pos;
            float banner = g.time.TimeUp_Pos.X;

            Play.Step(30, Keys.Z);
            // MainGame no longer runs, so holding Z moves nothing while the banner slides left.
            Assert.Equal(stopped, g.my.World_Pos);
            Assert.True(g.time.TimeUp_Pos.X < banner);

            // 130 frames in TimeUp in all, past the 121 the wait needs.
            Play.Step(100);
            Assert.Equal(Game1.gamemode.GameOver, g.ModeTipe);
            Play.Step(10);
            Assert.True(g.over.Alpha > 0);
            Assert.True(g.over.TimeUp_pos.X < Game1.view.TitleSafeArea.Right);
        });
    }

    [Fact]
    public void GameOverKeysWaitThenRightAndEnterGoBackToTheTitle()
    {
        Play.On(() =>
        {
            Game1 g = Play.Stage("6.......7");
            g.time.MainTime = 0.01f;
            // Two frames to run out, 121 of banner, one to spare.
            Play.Step(124);
            Assert.Equal(Game1.gamemode.GameOver, g.ModeTipe);

            // Keys do not count until Wait_Count has run.
            Play.Step(1, Keys.Right);
            // Right is ignored during the wait, so the brace stays on the first slot.
            Assert.Equal(g.over.Brace[0], g.over.NowPos);

            Play.Step(60);
            Play.Step(1, Keys.Right);
            Assert.Equal(g.over.Brace[1], g.over.NowPos);
            Play.Step(1, Keys.Enter);
            Assert.Equal(Game1.gamemode.Title, g.ModeTipe);
        });
    }

    [Fact]
    public void RetryStartsAfreshWithTheClockFullAndBlocksAtTheirStart()
    {
        Play.On(() =>
        {
            Game1 g = ToGameOver();
            // Row 3, columns 0, 2 and 4: (0*32+16, 3*32+16) = (16, 112) and so on; chips 6 and 7
            // are not blocks, so these are the first three entries.
            Vector3[] start = { new Vector3(16, 112, 0), new Vector3(80, 112, 0), new Vector3(144, 112, 0) };
            Assert.NotEqual(start, g.block.Take(3).Select(b => b.World_Pos));

            // Right then Left shows that Left brings the brace back to the retry slot.
            Play.Step(1, Keys.Right);
            Play.Step(1, Keys.Left);
            Assert.Equal(g.over.Brace[0], g.over.NowPos);
            Play.Step(1, Keys.Enter);

            Assert.Equal(Game1.gamemode.MainGame, g.ModeTipe);
            Assert.Equal(new Define().TIME_MAX, g.time.MainTime);
            Assert.False(g.time.timeUP);
            // Retry rebuilds from the map, so the moved blocks are back at their chip centres.
            Assert.Equal(start, g.block.Take(3).Select(b => b.World_Pos));
            Assert.Equal(0, g.over.Alpha);
            Assert.Equal(Vector3.Zero, g.my.vec);
            Assert.Equal((int)ObjectPos.polarity.Normal, g.my.POLARITY);
        });
    }

    [Fact]
    public void SwitchingPolesReachesTheShippedGoalThenEnterGoesToTheTitleOnce()
    {
        Play.On(() =>
        {
            Game1 g = Play.Stage(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Content", "stage.txt")));
            // Keys held (Z, X or C) and for how many frames.
            (Keys, int)[] play =
            {
                (Keys.X, 51), (Keys.C, 70), (Keys.Z, 44), (Keys.X, 60), (Keys.Z, 53), (Keys.X, 108), (Keys.C, 63),
                (Keys.X, 44), (Keys.C, 43), (Keys.Z, 45), (Keys.X, 57), (Keys.Z, 55), (Keys.C, 49), (Keys.X, 46),
                (Keys.Z, 70), (Keys.X, 92), (Keys.Z, 131), (Keys.C, 59), (Keys.Z, 44), (Keys.C, 46), (Keys.X, 45),
                (Keys.Z, 50),
            };
            foreach ((Keys key, int frames) in play)
            {
                Play.Step(frames, key);
            }
            Assert.Equal(Game1.gamemode.StageClear, g.ModeTipe);

            // One press of Enter, held over two frames, leaves the clear screen for the title and no further.
            Play.Step(2, Keys.Enter);
            // The first Enter frame leaves the clear screen; on the second Push is false because
            // oldKey already has Enter, so no stage starts.
            Assert.Equal(Game1.gamemode.Title, g.ModeTipe);
        });
    }
}

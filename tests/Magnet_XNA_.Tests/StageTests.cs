/*
 * Runs small maps through Game1's loader and steps frames to check pole keys, magnetic force and
 * its range, moving blocks, scrolling and culling, the clock and the compass; private MagnetBlock
 * state is read by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Magnet_XNA_;
using Xunit;

// The main game: a stage from Game1's own loader, frames through Game1's own update.
public class StageTests
{
    const int N = (int)ObjectPos.polarity.N, S = (int)ObjectPos.polarity.S, Normal = (int)ObjectPos.polarity.Normal;

    static bool Flaring(MagnetBlock b)
    {
        // flare is a non-public field read by name and cast to Flare; its rend_activ tells whether
        // a flare is showing.
        object flare = typeof(MagnetBlock).GetField("flare", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);
        return ((Flare)flare).rend_activ;
    }

    [Fact]
    public void StartsIn800x600WithEveryBlockKindInTheShippedStage()
    {
        Play.On(() =>
        {
            Assert.Equal(new Rectangle(0, 0, 800, 600), Game1.view.Bounds);

            Game1 g = Play.Stage(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Content", "stage.txt")));
            // The block list is shared across every test's stages, so only active entries are
            // counted; chips 6, 7 and 8 never become blocks.
            int[] kinds = g.block.Where(b => b.active).Select(b => b.type).Distinct().OrderBy(t => t).ToArray();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 9, 10, 11, 12, 13, 14, 15, 16, 17 }, kinds);
            Assert.NotEqual(g.GoalPos, g.my.World_Pos);
        });
    }

    [Fact]
    public void KeysSetThePoleThatIsPulledOrPushed()
    {
        Play.On(() =>
        {
            // The player at chip 0, an N block two chips to its right.
            Game1 g = Play.Stage("6.1");
            // The player at x 16 and an N block at x 80: S moves it right, toward the block.
            Play.Step(1, Keys.X);
            Assert.Equal(S, g.my.POLARITY);
            Assert.True(g.my.World_Pos.X > 16);

            Play.Stage("6.1");
            Play.Step(1, Keys.Z);
            Assert.Equal(N, g.my.POLARITY);
            // N against N moves it left, away.
            Assert.True(g.my.World_Pos.X < 16);

            Play.Stage("6.1");
            Play.Step(1, Keys.C);
            Assert.Equal(Normal, g.my.POLARITY);
            // The neutral pole is still drawn toward the block.
            Assert.True(g.my.World_Pos.X > 16);
        });
    }

    [Fact]
    public void PullIsHarderCloserAndTheNeutralPlayerStartsNoFlare()
    {
        Play.On(() =>
        {
            // S block three chips (96 px) away; Z makes the player N.
            Game1 g = Play.Stage("6..2");
            Play.Step(1, Keys.Z);
            float far = g.my.vec.X;
            Assert.True(Flaring(g.block[0]));

            Play.Stage("6.2");
            Play.Step(1, Keys.Z);
            // At 64 px the pull in one frame is larger.
            Assert.True(g.my.vec.X > far);

            Play.Stage("6.2");
            Play.Step(1);
            Assert.True(g.my.vec.X > 0);
            Assert.False(Flaring(g.block[0]));
        });
    }

    [Fact]
    public void NoForceOutsideTheFieldOrInsideOneChip()
    {
        Play.On(() =>
        {
            // Five chips (160 px) is past the 130 px field.
            Game1 g = Play.Stage("6....1");
            Play.Step(1, Keys.X);
            Assert.Equal(Vector3.Zero, g.my.vec);
            Assert.Equal(Vector3.Zero, g.block[0].vec);

            Play.Stage("6.1");
            // 20 px from the block centre is inside one chip (32 px).
            g.my.World_Pos = g.block[0].World_Pos + new Vector3(20, 0, 0);
            g.MyPos = g.my.World_Pos;
            Play.Step(1, Keys.X);
            Assert.Equal(Vector3.Zero, g.my.vec);
            Assert.False(Flaring(g.block[0]));
        });
    }

    [Fact]
    public void MovingBlocksOfEachPatternComeBackToTheirStart()
    {
        Play.On(() =>
        {
            // Up and down (N), a loop (S), side to side (Normal).
            Game1 g = Play.Stage("6.......7", "", "", "", "", "", "", "", "9...D...H");
            Vector3[] start = g.block.Select(b => b.World_Pos).ToArray();

            Play.Step(120);
            Assert.True(g.block[0].World_Pos.Y - start[0].Y > 100);
            Assert.True(g.block[1].World_Pos.X - start[1].X > 100);
            Assert.True(g.block[2].World_Pos.X - start[2].X > 100);

            // 241 frames in all bring blocks 0 and 2 back; block 1 needs 481.
            Play.Step(121);
            Assert.True(Vector3.Distance(start[0], g.block[0].World_Pos) < 0.01f);
            Assert.True(Vector3.Distance(start[2], g.block[2].World_Pos) < 0.01f);

            Play.Step(240);
            Assert.True(Vector3.Distance(start[1], g.block[1].World_Pos) < 0.01f);
        });
    }

    [Fact]
    public void TheViewFollowsThePlayerAndBlocksOffScreenAreNotDrawn()
    {
        Play.On(() =>
        {
            // N block at column 2, then an S block at column 33, x = 33*32+16 = 1072, beside the
            // goal.
            Game1 g = Play.Stage("6.1" + new string('.', 30) + "27");
            Play.Step(30, Keys.X);
            // The scroll keeps the player at (400, 300) on screen.
            Assert.Equal(g.my.World_Pos - new Vector3(400, 300, 0), g.move);
            Assert.Equal(g.block[0].World_Pos - g.move, g.block[0].SCLEEN_POS);
            Assert.True(g.block[0].rend_active);
            // Block 1 is far beyond the 800 px screen from the player, so it is not drawn.
            Assert.False(g.block[1].rend_active);
        });
    }

    [Fact]
    public void TheClockCountsDownAndTheCompassPointsToTheGoal()
    {
        Play.On(() =>
        {
            // The goal one chip right and one down of the player.
            Game1 g = Play.Stage("6.", ".7");
            // 60 frames of 1/60 s take one second off the clock.
            Play.Step(60);
            Assert.Equal(new Define().TIME_MAX - 1, g.time.MainTime, 3);

            g.compass.ConpasRender();
            // The goal sits 32 px right and 32 down, a direction of π/4; the expected rot adds
            // 1.571 to it, to three decimals.
            Assert.Equal(Math.PI / 4 + 1.571, g.compass.rot, 3);
        });
    }
}

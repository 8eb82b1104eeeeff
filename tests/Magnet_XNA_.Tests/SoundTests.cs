/*
 * Checks which _Sound cues play at each mode change by stepping Game1 and reading the private Cue
 * fields of its _Sound through reflection.
 */
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Magnet_XNA_;
using Xunit;

// _Sound's XACT banks, loaded by Game1, and its cues at the game's moments (run under stubs/alsoft.conf).
public class SoundTests
{
    static Cue Held(string cue)
    {
        // The cue name must match a non-public instance field of _Sound; with no such field
        // GetField returns null and the call throws.
        return (Cue)typeof(_Sound).GetField(cue, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.Game.sound);
    }

    internal static bool Playing(string cue)
    {
        return Held(cue).IsPlaying;
    }

    [Fact]
    public void EachModePlaysItsCuesAndStopsItsBgmWhenLeft()
    {
        Play.On(() =>
        {
            Game1 g = Play.Stage("6.1", "", "", "", "", "7");
            Assert.True(Playing("Main_Bgm"));
            Assert.True(Playing("DoorClose"));
            Assert.True(g.sound.MagnetSount);

            g.time.MainTime = 0.01f;
            Play.Step(2);
            Assert.True(Playing("TimeUp"));
            Assert.False(Playing("Main_Bgm"));

            // 121 frames pass the time-up wait, 60 more the game-over wait, then Right picks the
            // title.
            Play.Step(121);
            Assert.True(Playing("GameOver_Bgm"));
            Play.Step(60);
            Play.Step(1, Keys.Right);
            Play.Step(1, Keys.Enter);
            Assert.True(Playing("Title_Bgm"));
            Assert.True(Playing("Decision"));
            Assert.False(Playing("GameOver_Bgm"));

            // A keyless frame first, so the next Enter is a fresh press after the one that left
            // the menu.
            Play.Step(1);
            Play.Step(1, Keys.Enter);
            Assert.False(Playing("Title_Bgm"));
            Assert.True(Playing("Main_Bgm"));
        });
    }

    [Fact]
    public void TheGoalOpensTheDoorAndPlaysTheClearCuesUntilEnter()
    {
        Play.On(() =>
        {
            // A neutral player drawn over the goal by the N block.
            Game1 g = Play.Stage("671");
            // Two frames bring the player within 32 px of the goal at column 1.
            Play.Step(2);
            Assert.Equal(Game1.gamemode.StageClear, g.ModeTipe);
            Assert.True(Playing("DoorOpen"));
            Assert.True(Playing("StageClear"));
            Assert.True(Playing("GameClear_Bgm"));
            Assert.False(Playing("Main_Bgm"));

            Play.Step(1, Keys.Enter);
            Assert.False(Playing("GameClear_Bgm"));
            Assert.True(Playing("Title_Bgm"));
        });
    }

    [Fact]
    public void TheMagnetSoundIsClearedOutsideEveryField()
    {
        Play.On(() =>
        {
            // The N block is five chips (160 px) away, outside its field.
            Game1 g = Play.Stage("6....1", "", "", "", "", "7");
            Play.Step(1);
            Assert.False(g.sound.MagnetSount);

            // 64 px left of the block, two chips, is inside the field.
            g.my.World_Pos = g.block[0].World_Pos - new Microsoft.Xna.Framework.Vector3(64, 0, 0);
            g.MyPos = g.my.World_Pos;
            Play.Step(1);
            Assert.True(g.sound.MagnetSount);
            // The Cue object itself is kept, so the stop can be checked on the same instance after
            // time up.
            Cue magnet = Held("Magnet");
            Assert.True(magnet.IsPlaying);

            // Still in the field, then time up: the sound that plays is the one stopped.
            Play.Step(1);
            g.time.MainTime = 0.01f;
            Play.Step(2);
            Assert.False(magnet.IsPlaying);
        });
    }
}

using System;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Magnet_XNA_;
using Xunit;

// The title's idle demo, played through DemoBase and the VideoPlayer stand-in.
public class DemoTests
{
    [Fact]
    public void IdleOnTheTitleStartsTheDemoAndAKeyOrItsEndBringsTheTitleBack()
    {
        Play.On(() =>
        {
            Game1 g = Play.Game;
            g.ModeTipe = Game1.gamemode.Title;
            g.demo.InitDemo();

            // A key on the title starts the wait afresh.
            Play.Step(200);
            Play.Step(1, Keys.Left);
            Play.Step(300);
            Assert.Equal(Game1.gamemode.Title, g.ModeTipe);
            Play.Step(1);
            Assert.Equal(Game1.gamemode.Demo, g.ModeTipe);
            Assert.Equal(MediaState.Playing, g.demo.MODE.State);
            Assert.False(SoundTests.Playing("Title_Bgm"));

            Play.Step(1, Keys.Space);
            Assert.Equal(Game1.gamemode.Title, g.ModeTipe);
            Assert.True(SoundTests.Playing("Title_Bgm"));

            // The movie cut to 50 ms, played to its end.
            var movie = g.demo.NAME;
            TimeSpan length = movie.length;
            movie.length = TimeSpan.FromMilliseconds(50);
            Play.Step(302);
            Assert.Equal(Game1.gamemode.Demo, g.ModeTipe);
            Thread.Sleep(100);
            Play.Step(1);
            movie.length = length;
            Assert.Equal(Game1.gamemode.Title, g.ModeTipe);
            Assert.Equal(MediaState.Stopped, g.demo.MODE.State);
        });
    }
}

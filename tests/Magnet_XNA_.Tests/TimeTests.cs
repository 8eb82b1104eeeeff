/*
 * Tests the Time clock. One test checks that time() splits MainTime into five private digit
 * fields, read by reflection. The other renders the clock and compares the colour of the first
 * whole-second digit just either side of half of TIME_MAX.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Magnet_XNA_;
using Xunit;

// The clock under the HUD: its digits and its two digit sets.
public class TimeTests
{
    /// <summary>
    /// Reads a private int field by name; a wrong name makes GetField return null and GetValue then
    /// throws.
    /// </summary>
    static int Digit(Time time, string name)
    {
        return (int)typeof(Time).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(time);
    }

    // The share of green to red in the bright pixels of the first whole-second digit.
    static float GreenOfFirstDigit(Game1 g)
    {
        g.GraphicsDevice.Clear(Color.Black);
        g.time.timeRender();
        Color[] screen = new Color[800 * 600];
        g.GraphicsDevice.GetBackBufferData(screen);
        // Takes the 30 by 48 pixel block at x 170, y 524 of the row-major 800-wide buffer, keeping
        // pixels with red above 150.
        Color[] digit = Enumerable.Range(524, 48).SelectMany(y => Enumerable.Range(170, 30).Select(x => screen[y * 800 + x]))
            .Where(c => c.R > 150).ToArray();
        // If no pixel passes the filter, this is 0/0, giving NaN, which fails both asserts.
        return digit.Sum(c => (float)c.G) / digit.Sum(c => (float)c.R);
    }

    [Fact]
    public void DigitsShowWholeSecondsAndHundredths()
    {
        Play.On(() =>
        {
            Time time = Play.Stage("6").time;
            time.activ = false;
            time.MainTime = 123.25f;
            time.time();
            // 123.25 traces to hundreds 1, tens 2, units 3, tenths 2, hundredths 5.
            Assert.Equal(new[] { 1, 2, 3, 2, 5 },
                new[] { "n_sec100", "n_sec10", "n_sec", "sec1_10", "sec1_100" }.Select(n => Digit(time, n)));
        });
    }

    [Fact]
    public void SecondDigitSetOnceLessThanHalfTheTimeIsLeft()
    {
        Play.On(() =>
        {
            Game1 g = Play.Stage("6");
            g.time.activ = false;
            g.time.MainTime = new Define().TIME_MAX / 2;
            g.time.time();
            Assert.True(GreenOfFirstDigit(g) > 0.7f);

            // One second under half switches to the second digit set, whose green-to-red share
            // must drop below 0.4.
            g.time.MainTime = new Define().TIME_MAX / 2 - 1;
            g.time.time();
            Assert.True(GreenOfFirstDigit(g) < 0.4f);
        });
    }
}

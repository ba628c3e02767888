using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using FunctionLibrary;
using Xunit;

// NodeValues and the working directory are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DrawImageTests
{
    const int Pivot = 100;

    static Bitmap Face()
    {
        var face = new Bitmap(2 * Pivot, 2 * Pivot);
        using (var g = Graphics.FromImage(face))
            g.Clear(Color.White);
        return face;
    }

    // A bar of the given colour from the image's centre upward; the rest is transparent.
    static Bitmap Hand(Color color)
    {
        // 161 rows put the centre on row 80, so the 81-row bar ends there; columns 3 to 7 centre
        // on column 5.
        var hand = new Bitmap(11, 161);
        using (var g = Graphics.FromImage(hand))
        using (var brush = new SolidBrush(color))
            g.FillRectangle(brush, 3, 0, 5, 81);
        return hand;
    }

    static DrawImage Clock(Bitmap hour, Bitmap minute, Bitmap second)
    {
        return new DrawImage { FaceBitmap = Face(), HourHandBitmap = hour, MinuteHandBitmap = minute, SecondHandBitmap = second };
    }

    [Fact]
    public void DrawImgTurnsEachHandToTheCurrentTime()
    {
        // A new Bitmap is fully transparent, so each pass shows only the hand under test.
        var blank = new Bitmap(11, 161);
        var hands = new[] { Color.Red, Color.Green, Color.Blue };
        for (int which = 0; which < hands.Length; which++)
        {
            var clock = Clock(which == 0 ? Hand(hands[0]) : blank, which == 1 ? Hand(hands[1]) : blank, which == 2 ? Hand(hands[2]) : blank);
            DateTime before, now;
            Bitmap frame;
            // Redraw if the second changes during DrawImg, so that now is the time the frame
            // shows.
            do
            {
                before = DateTime.Now;
                frame = clock.DrawImg(Pivot, Pivot);
                now = DateTime.Now;
            } while (before.Second != now.Second);

            Assert.Equal(new Size(2 * Pivot, 2 * Pivot), frame.Size);
            Assert.Equal(PixelFormat.Format32bppArgb, frame.PixelFormat);
            // Degrees run clockwise from twelve. At 03:30:00 the hour hand is at 105, the minute
            // hand at 180 and the second hand at 0.
            double[] degrees = { now.Hour * 30 + now.Minute * 0.5, now.Minute * 6 + now.Second * 0.1, now.Second * 6 };
            double angle = degrees[which] * Math.PI / 180;
            // Sample 75 px out, inside the 80-px bar. Image y grows downward, and the 0.5 rounds
            // to the nearest pixel.
            Color pixel = frame.GetPixel((int)Math.Floor(Pivot + 0.5 + 75 * Math.Sin(angle)), (int)Math.Floor(Pivot + 0.5 - 75 * Math.Cos(angle)));
            Assert.True(Math.Abs(pixel.R - hands[which].R) < 80 && Math.Abs(pixel.G - hands[which].G) < 80 && Math.Abs(pixel.B - hands[which].B) < 80,
                "hand " + which + " at " + now.ToString("HH:mm:ss") + " is " + pixel);
        }
    }

    [Fact]
    public void DrawClockPushesTheFrameAtTheSkinPivot()
    {
        string skin = Path.GetTempFileName();
        File.WriteAllText(skin, "<skin><f>face.png</f><m>m.png</m><h>h.png</h><s>s.png</s><t>t</t><x>100</x><y>100</y></skin>");
        new ReadCFG().Loadcfg(skin);
        var hand = Hand(Color.Black);
        var clock = Clock(hand, hand, hand);
        clock.DrawClock(200, IntPtr.Zero, 10, 20);
        File.Delete(skin);
        // The frame is made anew each tick, so DrawClock must release it once it is pushed.
        var frame = (Bitmap)typeof(DrawImage).GetField("ScreenBmp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clock);
        // A disposed Bitmap throws ArgumentException on Width.
        Assert.Throws<ArgumentException>(() => frame.Width);
    }

    [Fact]
    public void ZoomFitsLargeImagesInto120x90AndKeepsSmallOnes()
    {
        var draw = new DrawImage();
        Assert.Equal(new Size(120, 60), draw.Zoom(new Bitmap(600, 300)).Size);
        Assert.Equal(new Size(45, 90), draw.Zoom(new Bitmap(300, 600)).Size);
        Assert.Equal(new Size(100, 50), draw.Zoom(new Bitmap(100, 50)).Size);
    }
}

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FunctionLibrary;

/// <summary>
/// Composes one clock frame from a skin file at the current time, saves it as PNG and prints the
/// size of its thumbnail.
/// </summary>
class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2 || !File.Exists(args[0]))
        {
            Console.WriteLine("usage: ClockExample SKIN.xml OUTPUT.png");
            return 1;
        }
        new ReadCFG().Loadcfg(args[0]);
        string[] skin = ReadCFG.NodeValues;
        // The skin names its images relative to itself: face, minute hand, hour hand, second hand.
        string folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
        var clock = new DrawImage
        {
            FaceBitmap = new Bitmap(Path.Combine(folder, skin[0])),
            MinuteHandBitmap = new Bitmap(Path.Combine(folder, skin[1])),
            HourHandBitmap = new Bitmap(Path.Combine(folder, skin[2])),
            SecondHandBitmap = new Bitmap(Path.Combine(folder, skin[3])),
        };
        // The 6th and 7th values are the pivot, as DrawClock reads them.
        Bitmap frame = clock.DrawImg(float.Parse(skin[5]), float.Parse(skin[6]));
        frame.Save(args[1], ImageFormat.Png);
        Bitmap thumbnail = clock.Zoom(frame);
        Console.WriteLine("thumbnail: " + thumbnail.Width + "x" + thumbnail.Height);
        return 0;
    }
}

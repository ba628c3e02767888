using System;
using System.Drawing;

namespace FunctionLibrary
{
    /// <summary>
    /// Composes a clock face and three hand images into one 32-bit ARGB bitmap and pushes it to a
    /// layered window; all four hand and face bitmaps must be set before DrawImg runs.
    /// </summary>
    public class DrawImage
    {
        Bitmap Sec;
        Bitmap Min;
        Bitmap Hour;
        Bitmap Bgbmp;
        Graphics grpBgBmp;
        Bitmap ScreenBmp;

        int Hour1 = DateTime.Now.Hour;
        int Minute = DateTime.Now.Minute;
        int Second = DateTime.Now.Second;

        public DrawImage() { }
        public Bitmap SecondHandBitmap
        {
            set
            {
                Sec = value;
            }
        }
        public Bitmap MinuteHandBitmap
        {
            set
            { 
                Min = value;
            }
        }
        public Bitmap HourHandBitmap
        {
            set
            {
                Hour = value;
            }
        }
        public Bitmap FaceBitmap
        {
            set
            {
                this.Bgbmp = value; 
            }
        }
        public void DrawClock(byte opacity, IntPtr Handle, int Left, int Top)
        {
            // NodeValues[5] and [6] are the pivot point on the face, so Loadcfg must have filled
            // at least seven entries first or float.Parse gets null.
            using (Bitmap frame = DrawImg(float.Parse(ReadCFG.NodeValues[5]), float.Parse(ReadCFG.NodeValues[6])))
                UpDateWindow(frame, opacity, Handle, Left, Top);
        }

        /// <summary>
        /// x and y are the pivot in face pixels; each hand image is centred on that point, so its
        /// own centre must be the rotation axis.
        /// </summary>
        public Bitmap DrawImg(float x, float y) 
        {
            Hour1 = DateTime.Now.Hour;
            Minute = DateTime.Now.Minute;
            Second = DateTime.Now.Second;

            // A new bitmap is returned on every call; the caller owns it and the previous one is
            // not disposed here.
            ScreenBmp = new Bitmap(Bgbmp.Width, Bgbmp.Height);
            grpBgBmp = Graphics.FromImage(ScreenBmp);

            grpBgBmp.DrawImage(Bgbmp, 0, 0, Bgbmp.Width, Bgbmp.Height);
            grpBgBmp.TranslateTransform(x, y);
            //小时
            grpBgBmp.RotateTransform(Hour1 * 360f / 12f + Minute * (360f / 60f) * (1f / 12f));
            grpBgBmp.DrawImage(Hour, -Hour.Width / 2, -Hour.Height / 2, Hour.Width, Hour.Height);
            // Each rotation is undone before the next hand so every hand starts from the same
            // translated origin.
            grpBgBmp.RotateTransform(-Hour1 * 360f / 12f - Minute * (360f / 60f) * (1f / 12f));
            //分针
            grpBgBmp.RotateTransform(Minute * (360f / 60f) + Second * (360f / 3600f));
            grpBgBmp.DrawImage(Min, -Min.Width / 2, -Min.Height / 2, Min.Width, Min.Height);
            grpBgBmp.RotateTransform(-Minute * (360f / 60f) - Second * (360f / 3600f));
            //秒
            grpBgBmp.RotateTransform(Second * (360f / 60f));
            grpBgBmp.DrawImage(Sec, -Sec.Width / 2, -Sec.Height / 2, Sec.Width, Sec.Height);
            grpBgBmp.RotateTransform(-Second * (360f / 60f));

            grpBgBmp.TranslateTransform(-x, -y);

            grpBgBmp.Dispose();

            return ScreenBmp;
        }
        #region code for layered windows

        /// <summary>
        /// UpdateLayeredWindow needs premultiplied per-pixel alpha, so only 32bppArgb bitmaps are
        /// accepted.
        /// </summary>
        private void UpDateWindow(Bitmap bitmap, byte opacity, IntPtr Handle, int Left, int Top)
        {
            if (bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
                throw new ApplicationException(NativeLoading.NativeLoader.DecodeBase64Unicode("DU4vZQFj4GUakFOQcoKEdv5Wz1AB/w=="));

            IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
            IntPtr memDc = Win32.CreateCompatibleDC(screenDc);

            IntPtr hBitmap = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;

            try
            {
                // A transparent background colour keeps the alpha channel when the GDI bitmap is
                // created.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                oldBitmap = Win32.SelectObject(memDc, hBitmap);

                Win32.Size size = new Win32.Size(bitmap.Width, bitmap.Height);
                Win32.Point srcPoint = new Win32.Point(0, 0);
                Win32.Point destPoint = new Win32.Point(Left, Top);
                Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
                blend.BlendOp = Win32.AC_SRC_OVER;
                blend.BlendFlags = Win32.AC_SRC_OVER;
                blend.SourceConstantAlpha = opacity;
                blend.AlphaFormat = Win32.AC_SRC_ALPHA;
                Win32.UpdateLayeredWindow(Handle, screenDc, ref destPoint, ref size, memDc, ref srcPoint, 0, ref blend, 2);
            }
            finally
            {
                // Cleanup order matters: the old bitmap is reselected before the new one is
                // deleted, since a GDI object cannot be deleted while selected into a DC.
                Win32.ReleaseDC(IntPtr.Zero, screenDc);
                if (hBitmap != IntPtr.Zero)
                {
                    Win32.SelectObject(memDc, oldBitmap);
                    Win32.DeleteObject(hBitmap);
                }
                Win32.DeleteDC(memDc);
            }
        }
        #endregion
        #region  Zoom your img(depend GDI+)
        /// <summary>
        /// Fits the image inside a 120x90 box, keeping its aspect ratio; images already smaller
        /// keep their size. Example: 600x300 gives K=0.2 and a 120x60 thumbnail.
        /// </summary>
        public Bitmap Zoom(Bitmap img)
        {
            int iHeight = img.Height;
            int iWidth = img.Width;
            int MaxWH;
            int WHP;
            double KHeight = iHeight * 1.0 / 90;
            double KWidth = iWidth * 1.0 / 120;
            double K;
            // The side that overshoots its limit more decides the scale.
            if (KHeight < KWidth)
            {
                MaxWH = iWidth;
                WHP = 120;
            }
            else
            {
                MaxWH = iHeight;
                WHP = 90;
            }
            K = WHP * 1.0 / MaxWH;
            if (K < 1)
            {
                iHeight = (int)(iHeight * K);
                iWidth = (int)(iWidth * K);
            }
            img = (Bitmap)img.GetThumbnailImage(iWidth, iHeight, null, IntPtr.Zero);
            return img;
        }
        #endregion

        private enum HandLayer
        {
            Face = 0,
            MinuteHand = 1,
            HourHand = 2,
        }
    }
}

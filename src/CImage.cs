using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WFcompressPal
{
    public class CImage
    {
        public int width;
        public int height;
        public int N_Bits;
        public byte[] Grid;

        public CImage(int nx, int ny, int nbits)
        {
            width = nx;
            height = ny;
            N_Bits = nbits;
            Grid = new byte[width * height * N_Bits / 8];
        }

        // Gives each pixel that Mask leaves 0 the colour of a marked 4-neighbour and marks it, until all are set
        public void FillFromMask(CImage Mask)
        {
            int bytesPerPixel = N_Bits / 8;
            Queue<int> Q = new Queue<int>();
            for (int i = 0; i < width * height; i++)
                if (Mask.Grid[i] != 0)
                    Q.Enqueue(i);
            while (Q.Count > 0)
            {
                int i = Q.Dequeue();
                int x = i % width;
                int[] Near = new int[] { x > 0 ? i - 1 : -1, x < width - 1 ? i + 1 : -1, i - width, i + width };
                foreach (int j in Near)
                    if (j >= 0 && j < width * height && Mask.Grid[j] == 0)
                    {
                        Array.Copy(Grid, bytesPerPixel * i, Grid, bytesPerPixel * j, bytesPerPixel);
                        Mask.Grid[j] = Mask.Grid[i];
                        Q.Enqueue(j);
                    }
            }
        }

        // A 24-bit image holds R, G, B (CListCode.Restore's order); the bitmap holds B, G, R
        public Bitmap ToBitmap()
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < 3 * width; x++)
                    row[x] = Grid[3 * width * y + x + 2 - 2 * (x % 3)];
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
            }
            bmp.UnlockBits(data);
            return bmp;
        }
    }
}

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WFcompressPal;
using Xunit;

public class Form1Tests
{
    static readonly Color[] Colours = { Color.White, Color.Navy, Color.Orange, Color.Green, Color.Red };

    // A 37 x 23 image: a background, a large and a small rectangle, a stripe on the border,
    // a one-pixel detail beside the large rectangle and a patch of random pixels
    static Bitmap Drawn()
    {
        Bitmap bmp = new Bitmap(37, 23);
        Random rnd = new Random(5);
        for (int y = 0; y < 23; y++)
            for (int x = 0; x < 37; x++)
            {
                int c = 0;
                if (x >= 10 && x < 25 && y >= 4 && y < 18)
                    c = 1;
                if (x >= 14 && x < 17 && y >= 8 && y < 10)
                    c = 2;
                if (x >= 33 || (x == 9 && y == 7))
                    c = 3;
                if (x < 6 && y >= 15)
                    c = rnd.Next(Colours.Length);
                bmp.SetPixel(x, y, Colours[c]);
            }
        return bmp;
    }

    static string SavePng(Bitmap bmp)
    {
        string name = Path.GetTempFileName() + ".png";
        bmp.Save(name, ImageFormat.Png);
        return name;
    }

    [Fact]
    public void WindowOpens()
    {
        using (Form1 fm1 = new Form1())
        {
            fm1.Show();
            Assert.True(fm1.Visible && fm1.pictureBox1.Visible && !fm1.progressBar1.Visible);
        }
    }

    [Fact]
    public void EncodeAndSaveWriteTheWholeCode()
    {
        Form1 fm1 = new Form1();
        string png = SavePng(Drawn());
        string code = Path.GetTempFileName();
        Assert.Null(fm1.OpenImage(png));
        Assert.Null(fm1.Encode());
        fm1.SaveCode(code);

        byte[] b = File.ReadAllBytes(code);
        int[] head = new int[7];
        for (int i = 0; i < 7; i++)
            head[i] = BitConverter.ToInt32(b, 4 * i);
        Assert.Equal(new[] { 37, 23, 24 }, new[] { head[1], head[2], head[3] });
        Assert.Equal(1056 + 6 * head[4] + 14 * head[5] + head[6], b.Length);
        Assert.Equal(b.Length - 4, head[0]);
        Assert.True(head[4] > 0 && head[5] > 0);
        Assert.Equal(fm1.listCode.nLine1, head[4]);
        Assert.Equal(fm1.listCode.nLine2, head[5]);
        Assert.Equal(fm1.listCode.nByte, head[6]);

        Bitmap many = new Bitmap(20, 20);
        for (int i = 0; i < 400; i++)
            many.SetPixel(i % 20, i / 20, Color.FromArgb(i % 256, i / 256, 7));
        Assert.NotNull(fm1.OpenImage(SavePng(many)));
        Assert.Equal(37, fm1.pictureBox1.Image.Width);
    }

    [Fact]
    public void RestoreGivesTheOpenedImage()
    {
        Form1 fm1 = new Form1();
        Assert.NotNull(fm1.RestoreImage());

        Bitmap one = new Bitmap(9, 6);
        using (Graphics g = Graphics.FromImage(one))
            g.Clear(Color.Orange);
        foreach (Bitmap bmp in new[] { Drawn(), one })
        {
            Assert.Null(fm1.OpenImage(SavePng(bmp)));
            Assert.Null(fm1.Encode());
            Assert.Null(fm1.RestoreImage());
            Bitmap back = (Bitmap)fm1.pictureBox2.Image;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    Assert.Equal(bmp.GetPixel(x, y).ToArgb(), back.GetPixel(x, y).ToArgb());
        }
        Assert.Equal(0, fm1.listCode.nLine1 + fm1.listCode.nLine2);
    }
}

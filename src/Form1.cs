using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WFcompressPal
{
    public partial class Form1 : Form
    {
        public int width;
        public int height;
        public int[] palet;
        public CImage combIm;
        public CListCode listCode;
        public int nCode;

        public Form1()
        {
            InitializeComponent();
        }

        // Each step returns null when done, or the message that says what stops it
        public string OpenImage(string fileName)
        {
            Bitmap bmp;
            using (Bitmap file = new Bitmap(fileName))
                bmp = new Bitmap(file);
            int nx = bmp.Width, ny = bmp.Height;
            int[] argb = new int[nx * ny];
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, nx, ny), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(data.Scan0, argb, 0, nx * ny);
            bmp.UnlockBits(data);

            Dictionary<int, byte> Index = new Dictionary<int, byte>();
            int[] pal = new int[256];
            CImage comb = new CImage(2 * nx + 1, 2 * ny + 1, 8);
            for (int i = 0; i < nx * ny; i++)
            {
                byte ind;
                if (!Index.TryGetValue(argb[i], out ind))
                {
                    if (Index.Count == 256)
                        return "The image has more than 256 colours: it cannot be coded.";
                    ind = (byte)Index.Count;
                    Index[argb[i]] = ind;
                    pal[ind] = argb[i];
                }
                comb.Grid[2 * (i % nx) + 1 + (2 * nx + 1) * (2 * (i / nx) + 1)] = ind;
            }
            width = nx;
            height = ny;
            palet = pal;
            combIm = comb;
            listCode = null;
            pictureBox1.Image = bmp;
            pictureBox2.Image = null;
            label1.Text = nx + " x " + ny + " pixels, " + Index.Count + " colours";
            return null;
        }

        public string Encode()
        {
            if (combIm == null)
                return "Open an image first.";
            CListLines list = new CListLines();
            list.SearchLines(combIm);
            listCode = new CListCode(width, height, 24, list);
            nCode = listCode.Transform(width, height, 24, palet, combIm, list, this);
            label1.Text = "Code: " + (nCode + 4) + " bytes, nLine1 = " + list.nLine1 + ", nLine2 = " + list.nLine2;
            return null;
        }

        public void SaveCode(string fileName)
        {
            listCode.WriteCode(fileName, nCode);
        }

        public string RestoreImage()
        {
            if (listCode == null)
                return "Encode an image first.";
            CImage restoreIm = new CImage(width, height, 24);
            CImage maskIm = new CImage(width, height, 8);
            listCode.Restore(ref restoreIm, ref maskIm, this);
            restoreIm.FillFromMask(maskIm);
            pictureBox2.Image = restoreIm.ToBitmap();
            progressBar1.Visible = false;
            return null;
        }

        private void Tell(string message)
        {
            if (message != null)
                MessageBox.Show(message, Text);
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Images (*.png;*.bmp;*.gif)|*.png;*.bmp;*.gif";
            if (dialog.ShowDialog() == DialogResult.OK)
                Tell(OpenImage(dialog.FileName));
        }

        private void buttonEncode_Click(object sender, EventArgs e)
        {
            Tell(Encode());
        }

        private void buttonRestore_Click(object sender, EventArgs e)
        {
            Tell(RestoreImage());
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (listCode == null)
            {
                Tell("Encode an image first.");
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
                SaveCode(dialog.FileName);
        }
    }
}

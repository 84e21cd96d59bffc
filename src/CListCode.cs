/*
 * Packs a crack-and-line description of a palette image into one byte buffer, and rebuilds the
 * image from the same data. The four-argument constructor sizes the Line1, Line, Byte and Corner
 * arrays from a CListLines. Transform copies that object's contents in, builds ByteNew with a
 * little-endian header, the palette, the corner indices, fixed-size line records and packed crack
 * codes, and returns its length for WriteCode to save. Restore paints the pixels on both sides of
 * each stored crack and line into an image and marks each painted pixel in a mask. Palette is
 * filled only by Transform, so Restore needs Transform to have run on the same object first.
 */
using System;
using System.IO;

namespace WFcompressPal
{
    public class CListCode
    {
        /// <summary>
        /// Pixel dimensions. Restore indexes Image.Grid and Mask.Grid row by row as width × height.
        /// </summary>
        public int width;
        public int height;
        /// <summary>
        /// An nBits of 24 gives three bytes per pixel, with colors looked up in Palette. Any other
        /// value stores one palette index per pixel.
        /// </summary>
        public int nBits;
        /// <summary>
        /// Record counts: single cracks (Line1), multi-crack lines (Line), and bytes of packed
        /// crack codes.
        /// </summary>
        public int nLine1;
        public int nLine2;
        public int nByte;
        /// <summary>
        /// Holds the six header values in constructor-argument order.
        /// </summary>
        private int[] Param;
        private int[] Palette;
        /// <summary>
        /// Palette indices of the corner pixels (0,0), (width-1,0), (width-1,height-1) and
        /// (0,height-1), in that order.
        /// </summary>
        private byte[] Corner;
        private CCrack[] Line1 = null;
        private CLine[] Line = null;
        private byte[] Byte = null;
        /// <summary>
        /// Serialized output from Transform, len + 4 bytes long because len leaves out its own
        /// 4-byte prefix.
        /// </summary>
        private byte[] ByteNew = null;

        /// <summary>
        /// Unit moves indexed by a 2-bit direction code: 0 is +x, 1 is +y, 2 is -x, 3 is -y.
        /// </summary>
        private iVect2[] Step;
        private int nCodeAfterLine2;

        /// <summary>
        /// Sets up only Step and leaves Corner, Line1, Line and Byte unallocated, while Transform
        /// and Restore write into those arrays.
        /// </summary>
        public CListCode()
        {
            Step = new iVect2[4];
            for (int i = 0; i < 4; i++)
                Step[i] = new iVect2();
            Step[0].X = 1;
            Step[0].Y = 0;
            Step[1].X = 0;
            Step[1].Y = 1;
            Step[2].X = -1;
            Step[2].Y = 0;
            Step[3].X = 0;
            Step[3].Y = -1;
        }
        /// <summary>
        /// Allocates empty records and buffers sized from L's counts. Transform later fills them by
        /// index, so the CListLines passed there must not report larger counts.
        /// </summary>
        public CListCode(int nx, int ny, int nbits, CListLines L)
        {
        // byte 0 to 3 - filesize
        // byte 4 to 7 - width
        // byte 8 to 11 - height
        // byte 12 to 15 - nBits
        // byte 16 to 19 - nLine1
        // byte 20 to 23 - nLine2
        // byte 24 to 27 - nByte
        // byte 28 to 1051 - Palette
        // byte 1052 to 1055 - Corner
        // byte 1056 to 1056+6*nLine1 - Line1
        // byte 1056+6*nLine1 to 1056+6*nLine1+14*nLine2 - Line2
        // byte 1056+6*nLine1+14*nLine2 to 1056+6*nLine1+14*nLine2+nByte - CodeData
            width = nx;
            height = ny;
            nBits = nbits;
            nLine1 = L.nLine1;
            Line1 = new CCrack[nLine1];
            for (int i = 0; i < nLine1; i++)
                Line1[i] = new CCrack();

            nLine2 = L.nLine2;
            Line = new CLine[nLine2];
            for (int i = 0; i < nLine2; i++)
                Line[i] = new CLine();

            nByte = L.nByte;
            Byte = new byte[nByte];

            Corner = new byte[4];

            Param = new int[6];
            Param[0] = nx;
            Param[1] = ny;
            Param[2] = nbits;
            Param[3] = L.nLine1;
            Param[4] = L.nLine2;
            Param[5] = L.nByte;

            Step = new iVect2[4];
            for (int i = 0; i < 4; i++)
                Step[i] = new iVect2();
            Step[0].X = 1;
            Step[0].Y = 0;
            Step[1].X = 0;
            Step[1].Y = 1;
            Step[2].X = -1;
            Step[2].Y = 0;
            Step[3].X = 0;
            Step[3].Y = -1;
        }

        /// <summary>
        /// Copies L into this object and serializes everything into ByteNew in the byte layout
        /// listed in the constructor, returning the size without the length prefix.
        /// </summary>
        public int Transform(int nx, int ny, int nbits, int[] Palet, CImage Image, CListLines L, Form1 fm1)
        {
            int j, k, i;
            int len = 0;
            width = nx;
            height = ny;
            nBits = nbits;

            // width, height and nBits take 4 bytes each. The 4-byte length prefix is never added
            // to len.
            len += 12;

            nLine1 = L.nLine1;
            nLine2 = L.nLine2;
            nByte = L.nByte;

            // The three record counts, 4 bytes each.
            len += 12;

            nCodeAfterLine2 = len;

            Palette = new int[256];
            for (i = 0; i < 256; i++)
                Palette[i] = Palet[i];

            len += 256 * 4;

            // This Image is a doubled grid with 2*width+1 bytes per row, where pixel (x,y) sits at
            // (2x+1, 2y+1). For example, Corner[2] reads (2*width-1, 2*height-1), the last pixel.
            Corner[0] = Image.Grid[1 + 1 * (2 * width + 1)];
            Corner[1] = Image.Grid[2 * width - 1 + 1 * (2 * width + 1)];
            Corner[2] = Image.Grid[2 * width - 1 + (2 * width + 1) * (2 * height - 1)];
            Corner[3] = Image.Grid[1 + (2 * width + 1) * (2 * height - 1)];

            len += 4;

            // Above 300 records the bar steps about 33 times per section: 660 records give i = 20
            // and steps at k = 19, 39, and so on. Smaller sections step on every second record.
            if (nLine1 > 300)
                i = nLine1 / 33;
            else
                i = 2;

            fm1.progressBar1.Step = 1;
            fm1.progressBar1.Value = 0;
            fm1.progressBar1.Visible = true;
            for (k = 0; k < nLine1; k++)
            {
                Line1[k] = L.Line1[k];
                if (k % i == i - 1)
                    fm1.progressBar1.PerformStep();
            }

            // Each Line1 record takes 6 bytes: x and y as 16 bits each, then Ind0 and Ind1.
            len += nLine1 * 6;

            if (nLine2 > 300)
                i = nLine2 / 33;
            else
                i = 2;
            for (k = 0; k < nLine2; k++)
            {
                Line[k] = L.Line[k];
                if (k % i == i - 1)
                    fm1.progressBar1.PerformStep();
            }

            // Each Line record takes 14 bytes: a 32-bit EndByte, 16-bit x, y and nCrack, then four
            // index bytes.
            len += nLine2 * 14;

            if (nByte > 300)
                i = nByte / 34;
            else
                i = 2;
            for (j = 0; j < nByte; j++)
            {
                Byte[j] = L.Byte[j];
                if (j % i == i - 1)
                    fm1.progressBar1.PerformStep();
            }

            len += nByte;

            ByteNew = new byte[len + 4];

            int Posi = 0;

            // Every integer is written least significant byte first. The first one is len, so a
            // reader adds 4 to get the full size.
            ByteNew[Posi] = (byte)(len & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((len >> 8) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((len >> 16) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((len >> 24) & 0xff);
            Posi++;

            ByteNew[Posi] = (byte)(nx & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nx >> 8) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nx >> 16) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nx >> 24) & 0xff);
            Posi++;

            ByteNew[Posi] = (byte)(ny & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((ny >> 8) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((ny >> 16) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((ny >> 24) & 0xff);
            Posi++;

            ByteNew[Posi] = (byte)(nbits & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nbits >> 8) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nbits >> 16) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nbits >> 24) & 0xff);
            Posi++;

            ByteNew[Posi] = (byte)(nLine1 & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nLine1 >> 8) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nLine1 >> 16) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nLine1 >> 24) & 0xff);
            Posi++;

            ByteNew[Posi] = (byte)(nLine2 & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nLine2 >> 8) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nLine2 >> 16) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nLine2 >> 24) & 0xff);
            Posi++;

            ByteNew[Posi] = (byte)(nByte & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nByte >> 8) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nByte >> 16) & 0xff);
            Posi++;
            ByteNew[Posi] = (byte)((nByte >> 24) & 0xff);
            Posi++;

            // The 256 palette entries take 4 bytes each, 1024 in all.
            for (int n = 0; n < 256; n++)
            {
                ByteNew[Posi] = (byte)(Palet[n] & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((Palet[n] >> 8) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((Palet[n] >> 16) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((Palet[n] >> 24) & 0xff);
                Posi++;
            }

            // The four corner indices follow the palette, one byte each.
            for (int n = 0; n < 4; n++)
                ByteNew[Posi + n] = Corner[n];
            Posi += 4;

            // Only the low 16 bits of x and y are kept, which includes bit 15 that Restore reads
            // as the crack orientation.
            for (int n = 0; n < nLine1; n++)
            {
                ByteNew[Posi] = (byte)(L.Line1[n].x & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line1[n].x >> 8) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)(L.Line1[n].y & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line1[n].y >> 8) & 0xff);
                Posi++;
                ByteNew[Posi] = L.Line1[n].Ind0;
                Posi++;
                ByteNew[Posi] = L.Line1[n].Ind1;
                Posi++;
            }

            for (int n = 0; n < nLine2; n++)
            {
                ByteNew[Posi] = (byte)(L.Line[n].EndByte & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line[n].EndByte >> 8) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line[n].EndByte >> 16) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line[n].EndByte >> 24) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)(L.Line[n].x & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line[n].x >> 8) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)(L.Line[n].y & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line[n].y >> 8) & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)(L.Line[n].nCrack & 0xff);
                Posi++;
                ByteNew[Posi] = (byte)((L.Line[n].nCrack >> 8) & 0xff);
                Posi++;
                ByteNew[Posi] = L.Line[n].Ind0;
                Posi++;
                ByteNew[Posi] = L.Line[n].Ind1;
                Posi++;
                ByteNew[Posi] = L.Line[n].Ind2;
                Posi++;
                ByteNew[Posi] = L.Line[n].Ind3;
                Posi++;
            }


            // The packed crack codes come last, unchanged.
            for (int n = 0; n < nByte; n++)
                ByteNew[Posi + n] = L.Byte[n];
            Posi += nByte;
            fm1.progressBar1.Visible = false;

            // This is the nCode that WriteCode expects.
            return len;
        }

        /// <summary>
        /// Rebuilds the image from the stored corners, cracks and lines, writing Val into Mask at
        /// each pixel it paints. Pixels no record touches stay 0 in both grids.
        /// </summary>
        public int Restore(ref CImage Image, ref CImage Mask, Form1 fm1)
        {
            int i, k, j, n;
            int Val = 250;
            int bytesPerPixel;
            if (nBits == 24)
                bytesPerPixel = 3;
            else
                bytesPerPixel = 1;
            // Both grids are cleared first. The zero test at each line's end point relies on
            // unpainted pixels still reading 0.
            for (j = 0; j < width * height * nBits / 8; j++)
                Image.Grid[j] = 0;
            for (j = 0; j < width * height; j++)
                Mask.Grid[j] = 0;

            // In 24-bit mode, bits 16–23 of the palette entry go to a pixel's first byte and bits
            // 0–7 to its third. The crack loops below keep the same order.
            if (nBits == 24)
            {
                for (i = 0; i < bytesPerPixel; i++)
                    Image.Grid[i] = (byte)((Palette[Corner[0]] >> (8 * (2 - i))) & 0xff);	// 0,0
                for (i = 0; i < bytesPerPixel; i++)
                    Image.Grid[bytesPerPixel * (width - 1) + i] = (byte)((Palette[Corner[1]] >> (8 * (2 - i))) & 0xff); // width-1,0
                for (i = 0; i < bytesPerPixel; i++)
                    Image.Grid[bytesPerPixel * width * height - bytesPerPixel + i] = (byte)((Palette[Corner[2]] >> (8 * (2 - i))) & 0xff);    // width-1,height-1
                for (i = 0; i < bytesPerPixel; i++)
                    Image.Grid[bytesPerPixel * width * (height - 1) + i] = (byte)((Palette[Corner[3]] >> (8 * (2 - i))) & 0xff);	// 0, height-1

            }
            else
            {
                Image.Grid[0] = Corner[0];
                Image.Grid[width - 1] = Corner[1];
                Image.Grid[width * height - 1] = Corner[2];
                Image.Grid[width * (height - 1)] = Corner[3];
            }

            // The four corner pixels are always marked as known in the mask.
            Mask.Grid[width * (height - 1)] = Mask.Grid[width * height - 1] 
				= Mask.Grid[width - 1] = Mask.Grid[0] = (byte)Val;

            int nn2, nn1, nn3;
            int Pos;
            int T;
            int iByte;
            int dd;
            int nc, ic, px, py;
            int[] S = new int[] { 0, 2, 4, 6 };
            fm1.progressBar1.Value = 0;
            fm1.progressBar1.Step = 1;
            fm1.progressBar1.Visible = true;
            // Aims at about 20 progress steps for the Line1 pass. nn1 and nn3 are reused for other
            // purposes later.
            nn3 = 20;
            if (nLine1 > 2 * nn3)
                nn1 = nLine1 / nn3;
            else
                nn1 = 2;
            for (k = 0; k < nLine1; k++)
            {
                if (k % nn1 == nn1 - 1)
                    fm1.progressBar1.PerformStep();

                // Bit 15 of x becomes bit 1 of T and bit 15 of y becomes bit 0, given y holds no
                // bits above 15. The low 15 bits are the lattice point. For example, x = 0x8005
                // and y = 0x000A give T = 2 and point (5,10), which paints pixels (4,10) and
                // (4,9).
                T = (Line1[k].x >> 14 & 2) | (Line1[k].y >> 15);
                Pos = Line1[k].x & 0x7fff;
                int y = Line1[k].y & 0x7fff;
                switch (T)
                {
                    // Vertical pair: (Pos,y) gets Ind1 and (Pos,y-1) gets Ind0. In 24-bit mode the
                    // pair is written only when y > 0.
                    case 0:
                        if (nBits == 24)
                        {
                            if (y > 0)
                            {
                                for (i = 0; i < bytesPerPixel; i++)
                                {
                                    Image.Grid[bytesPerPixel * (Pos + width * y) + (2 - i)] = (byte)((Palette[Line1[k].Ind1] >> (8 * i)) & 0xff);
                                    Image.Grid[bytesPerPixel * (Pos + width * (y - 1)) + (2 - i)] = (byte)((Palette[Line1[k].Ind0] >> (8 * i)) & 0xff);
                                }
                                Mask.Grid[(Pos + width * (y - 1))]
							    = Mask.Grid[(Pos + width * y)] = (byte)Val;
                            }
                        }
                        else
                        {
                            Image.Grid[(Pos + width * y)] = Line1[k].Ind1;
                            Image.Grid[(Pos + width * (y - 1))] = Line1[k].Ind0;
                            Mask.Grid[(Pos + width * (y - 1))]
							= Mask.Grid[(Pos + width * y)] = (byte)Val;
                        }
                        break;
                    // Horizontal pair: (Pos,y) gets Ind0 and (Pos-1,y) gets Ind1.
                    case 1:
                        if (nBits == 24)
                        {
                            for (i = 0; i < bytesPerPixel; i++)
                            {
                                Image.Grid[bytesPerPixel * (Pos + width * y) + (2 - i)] = (byte)((Palette[Line1[k].Ind0] >> (8 * i)) & 0xff);
                                Image.Grid[bytesPerPixel * (Pos - 1 + width * y) + (2 - i)] = (byte)((Palette[Line1[k].Ind1] >> (8 * i)) & 0xff);
                            }
                        }
                        else
                        {
                            Image.Grid[(Pos + width * y)] = Line1[k].Ind0;
                            Image.Grid[(Pos - 1 + width * y)] = Line1[k].Ind1;
                        }
                        Mask.Grid[(Pos + width * y)] = Mask.Grid[(Pos - 1 + width * y)] = (byte)Val;
                        break;
                    // Vertical pair one column to the left: (Pos-1,y) gets Ind0 and (Pos-1,y-1)
                    // gets Ind1.
                    case 2:
                        if (nBits == 24)
                        {
                            for (i = 0; i < bytesPerPixel; i++)
                            {
                                Image.Grid[bytesPerPixel * (Pos - 1 + width * y) + (2 - i)] = (byte)((Palette[Line1[k].Ind0] >> (8 * i)) & 0xff);
                                Image.Grid[bytesPerPixel * (Pos - 1 + width * (y - 1)) + (2 - i)] = (byte)((Palette[Line1[k].Ind1] >> (8 * i)) & 0xff);
                            }
                        }
                        else
                        {
                            Image.Grid[(Pos - 1 + width * y)] = Line1[k].Ind0;
                            Image.Grid[(Pos - 1 + width * (y - 1))] = Line1[k].Ind1;
                        }
                        Mask.Grid[(Pos - 1 + width * y)]
							= Mask.Grid[(Pos - 1 + width * (y - 1))] = (byte)Val;
                        break;
                    // Horizontal pair one row up: (Pos,y-1) gets Ind1 and (Pos-1,y-1) gets Ind0.
                    case 3:
                        if (nBits == 24)
                        {
                            for (i = 0; i < bytesPerPixel; i++)
                            {
                                Image.Grid[bytesPerPixel * (Pos + width * (y - 1)) + (2 - i)] = (byte)((Palette[Line1[k].Ind1] >> (8 * i)) & 0xff);
                                Image.Grid[bytesPerPixel * (Pos - 1 + width * (y - 1)) + (2 - i)] = (byte)((Palette[Line1[k].Ind0] >> (8 * i)) & 0xff);
                            }
                        }
                        else
                        {
                            Image.Grid[(Pos + width * (y - 1))] = Line1[k].Ind1;
                            Image.Grid[(Pos - 1 + width * (y - 1))] = Line1[k].Ind0;
                        }
                        Mask.Grid[(Pos + width * (y - 1))]
							= Mask.Grid[(Pos - 1 + width * (y - 1))] = (byte)Val;
                        break;
                }
            }

            // Side counts lines whose end point lies strictly inside the image and has exactly two
            // of its four surrounding pixels still zero in the first byte.
            int Side = 0;
            if (nLine2 > 300)
                nn2 = nLine2 / 20;
            else
                nn2 = 2;
            iVect2 p, p1, p2, p3;
            byte[] cbuf0 = new byte[3] { 0, 0, 0 };
            byte[] cbuf1 = new byte[3] { 0, 0, 0 };
            byte[] cbuf2 = new byte[3] { 0, 0, 0 };
            byte[] cbuf3 = new byte[3] { 0, 0, 0 };
            byte[] cbuf4 = new byte[3] { 0, 0, 0 };
            byte[] cbuf5 = new byte[3] { 0, 0, 0 };

            for (k = 0; k < nLine2; k++)
            {
                if (k % nn2 == nn2 - 1)
                    fm1.progressBar1.PerformStep();

                // A line's codes run in Byte from the previous line's EndByte + 1 up to its own
                // EndByte. The first line starts at 0.
                if (k == 0)
                    i = 0;
                else
                    i = Line[k - 1].EndByte + 1;
                j = Line[k].EndByte;
                iByte = i;
                // nn1 selects which 2-bit field of the current byte holds the next code, lowest
                // bits first.
                nn1 = 0;
                p = new iVect2(0, 0);
                p1 = p;
                p3 = p;
                p2 = p;

                byte[] cC0 = cbuf0;
                byte[] cC1 = cbuf1;
                byte[] cC2 = cbuf2;
                byte[] cC3 = cbuf3;
                byte[] cC4 = cbuf4;
                byte[] cC5 = cbuf5;

                // Ind0 and Ind1 are the two side colors at the line's first crack, and Ind2 and
                // Ind3 are those at its last crack. In 8-bit mode the raw indices are used.
                if (nBits == 24)
                {
                    for (i = 0; i < bytesPerPixel; i++)
                    {
                        cC2[2 - i] = (byte)((Palette[Line[k].Ind0] >> (8 * i)) & 0xff);
                        cC3[2 - i] = (byte)((Palette[Line[k].Ind1] >> (8 * i)) & 0xff);
                        cC4[2 - i] = (byte)((Palette[Line[k].Ind2] >> (8 * i)) & 0xff);
                        cC5[2 - i] = (byte)((Palette[Line[k].Ind3] >> (8 * i)) & 0xff);
                    }
                }
                else
                {
                    cC2[0] = Line[k].Ind0;
                    cC3[0] = Line[k].Ind1;
                    cC4[0] = Line[k].Ind2;
                    cC5[0] = Line[k].Ind3;
                }

                // The walk starts at the line's stored lattice point.
                p3.X = Line[k].x;
                p3.Y = Line[k].y;

                nc = Line[k].nCrack;
                for (ic = 0; ic < nc; ic++)
                {
                    // For example, Byte[iByte] = 0xB4 with nn1 = 2 gives S = 4 and (0xB4 & 0x30)
                    // >> 4 = 3, a -y step.
                    n = (Byte[iByte] & (3 << S[nn1]))
					>> S[nn1];
                    // p1 and p2 are the two pixels sharing the crack that leaves p3 in direction
                    // n. p1 is on the right of the step and p2 on its left, taking y as growing
                    // row by row.
                    switch (n)
                    {
                        case 0:
                            p1 = p3;
                            p2 = p3 + Step[3];
                            break;
                        case 1:
                            p1 = p3 + Step[2];
                            p2 = p3;
                            break;
                        case 2:
                            p1 = p3 + Step[2] + Step[3];
                            p2 = p3 + Step[2];
                            break;
                        case 3:
                            p1 = p3 + Step[3];
                            p2 = p3 + Step[2] + Step[3];
                            break;
                    }
                    for (i = 0; i < bytesPerPixel; i++)
                    {
                        // Each side's color moves linearly from its start value at ic = 0 to its
                        // end value at ic = nc-1. With nc = 5, ic = 2, start 10 and end 50, the
                        // result is (50*2 + 10*2)/4 = 30. The division needs nc of at least 2.
                        cC0[i] = (byte)((cC4[i] * ic + cC2[i] * (nc - ic - 1)) / (nc - 1));
                        cC1[i] = (byte)((cC5[i] * ic + cC3[i] * (nc - ic - 1)) / (nc - 1));
                    }

                    px = p1.X;
                    py = p1.Y;
                    // A pixel is skipped only when its flat index falls outside the width × height
                    // grid.
                    if ((px + width * py) < width * height && (px + width * py) >= 0)
                    {
                        for (dd = 0; dd < bytesPerPixel; dd++)
                            Image.Grid[dd + bytesPerPixel * px + bytesPerPixel * width * py] = cC1[dd];
                        Mask.Grid[(px + width * py)] = (byte)Val;
                    }
                    px = p2.X;
                    py = p2.Y;
                    if ((px + width * py) < width * height && (px + width * py) >= 0)
                    {
                        for (dd = 0; dd < bytesPerPixel; dd++)
                            Image.Grid[dd + bytesPerPixel * px + bytesPerPixel * width * py] = cC0[dd];
                        Mask.Grid[(px + width * py)] = (byte)Val;
                    }

                    // Moves to the crack's far end, which is the start of the next crack.
                    p = p3;
                    p3 += Step[n];

                    nn1++;
                    // Four codes fill one byte, so after the fourth the walk moves to the next
                    // byte.
                    if (nn1 == 4)
                    {
                        nn1 = 0;
                        iByte++;
                    }
                }
                // With p3 strictly inside the image, all four pixels around the end point exist
                // and can be tested.
                nn3 = 0;
                if (p3.X > 0 && p3.Y > 0 && p3.X < width && p3.Y < height)
                {
                    if (Image.Grid[bytesPerPixel * (p3.X + width * p3.Y)] == 0)
                        nn3++;	// bytesPerPixel * (x+width*y)
                    if (Image.Grid[bytesPerPixel * (p3.X - 1 + width * p3.Y)] == 0)
                        nn3++;	// bytesPerPixel * (x-1+width*y)
                    if (Image.Grid[bytesPerPixel * (p3.X - 1 + width * (p3.Y - 1))] == 0)
                        nn3++;	// bytesPerPixel * (x-1+width*(y-1))
                    if (Image.Grid[bytesPerPixel * (p3.X + width * (p3.Y - 1))] == 0)
                        nn3++;	// bytesPerPixel * (x+width*(y-1))
                    if (nn3 == 2)
                        Side++;
                }
            }
            // The corner pixels are marked again after all lines have been drawn.
            Mask.Grid[width * (height - 1)] = Mask.Grid[width * height - 1] 
				= Mask.Grid[width - 1] = Mask.Grid[0] = (byte)Val;
            return 1;
        }
        /// <summary>
        /// Writes nCode + 4 bytes of ByteNew, so nCode should be the value Transform returned.
        /// FileMode.Create replaces any existing file.
        /// </summary>
        public void WriteCode(string Name, int nCode)
        {
            Stream fOut = File.Open(Name, FileMode.Create);
            fOut.Write(ByteNew, 0, nCode + 4);
            fOut.Close();

        }
    }
}

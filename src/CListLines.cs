using System.Collections.Generic;

namespace WFcompressPal
{
    public class CCrack
    {
        public int x;
        public int y;
        public byte Ind0;
        public byte Ind1;
    }

    public class CLine
    {
        public int EndByte;
        public int x;
        public int y;
        public int nCrack;
        public byte Ind0;
        public byte Ind1;
        public byte Ind2;
        public byte Ind3;
    }

    public class CListLines
    {
        public int nLine1;
        public int nLine2;
        public int nByte;
        public CCrack[] Line1;
        public CLine[] Line;
        public byte[] Byte;

        // Directions as in CListCode's Step: 0 = +x, 1 = +y, 2 = -x, 3 = -y
        private static int[] DX = new int[] { 1, 0, -1, 0 };
        private static int[] DY = new int[] { 0, 1, 0, -1 };

        // Comb is the cell complex: pixel (x, y) at cell (2x+1, 2y+1), point (x, y) at cell (2x, 2y),
        // the crack from point (x, y) in direction d at cell (2x+DX[d], 2y+DY[d]), its left pixel
        // at the crack's cell + (DY[d], -DX[d]) and its right pixel at the crack's cell + (-DY[d], DX[d]).
        public void SearchLines(CImage Comb)
        {
            int W = Comb.width, H = Comb.height;
            byte[] G = Comb.Grid;
            // an inner crack's cell holds 1 while it is a boundary crack that is in no line yet
            for (int cy = 1; cy < H - 1; cy++)
                for (int cx = 1 + cy % 2; cx < W - 1; cx += 2)
                {
                    int a = (cx % 2 == 1) ? W : 1;
                    G[cx + W * cy] = (byte)(G[cx + W * cy - a] != G[cx + W * cy + a] ? 1 : 0);
                }

            List<CCrack> L1 = new List<CCrack>();
            List<CLine> L2 = new List<CLine>();
            List<byte> B = new List<byte>();
            List<int> Dir = new List<int>();
            for (int cy = 1; cy < H - 1; cy++)
                for (int cx = 1 + cy % 2; cx < W - 1; cx += 2)
                {
                    if (G[cx + W * cy] == 0)
                        continue;
                    int d = cy % 2;
                    int px = cx - DX[d], py = cy - DY[d];
                    int x0 = px / 2, y0 = py / 2;
                    byte Ind0 = G[cx + DY[d] + W * (cy - DX[d])];
                    byte Ind1 = G[cx - DY[d] + W * (cy + DX[d])];
                    Dir.Clear();
                    while (d >= 0 && Dir.Count < 65535)
                    {
                        G[px + DX[d] + W * (py + DY[d])] = 0;
                        px += 2 * DX[d];
                        py += 2 * DY[d];
                        Dir.Add(d);
                        d = Next(G, W, H, px, py, Ind0, Ind1);
                    }
                    if (Dir.Count == 1)
                    {
                        CCrack C = new CCrack();
                        C.x = x0 | (Dir[0] >> 1) << 15;
                        C.y = y0 | (Dir[0] & 1) << 15;
                        C.Ind0 = Ind0;
                        C.Ind1 = Ind1;
                        L1.Add(C);
                        continue;
                    }
                    CLine Li = new CLine();
                    Li.x = x0;
                    Li.y = y0;
                    Li.nCrack = Dir.Count;
                    Li.Ind0 = Li.Ind2 = Ind0;
                    Li.Ind1 = Li.Ind3 = Ind1;
                    for (int i = 0; i < Dir.Count; i++)
                    {
                        if (i % 4 == 0)
                            B.Add(0);
                        B[B.Count - 1] |= (byte)(Dir[i] << 2 * (i % 4));
                    }
                    Li.EndByte = B.Count - 1;
                    L2.Add(Li);
                }
            Line1 = L1.ToArray();
            Line = L2.ToArray();
            Byte = B.ToArray();
            nLine1 = Line1.Length;
            nLine2 = Line.Length;
            nByte = Byte.Length;
        }

        // The direction of a boundary crack in no line yet that leaves point cell (px, py) with these left and right indices, or -1
        private static int Next(byte[] G, int W, int H, int px, int py, byte Ind0, byte Ind1)
        {
            for (int d = 0; d < 4; d++)
            {
                int cx = px + DX[d], cy = py + DY[d];
                if (cx > 0 && cy > 0 && cx < W - 1 && cy < H - 1 && G[cx + W * cy] == 1
                    && G[cx + DY[d] + W * (cy - DX[d])] == Ind0 && G[cx - DY[d] + W * (cy + DX[d])] == Ind1)
                    return d;
            }
            return -1;
        }
    }
}

namespace WFcompressPal
{
    public struct iVect2
    {
        public int X;
        public int Y;

        public iVect2(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static iVect2 operator +(iVect2 a, iVect2 b)
        {
            return new iVect2(a.X + b.X, a.Y + b.Y);
        }
    }
}

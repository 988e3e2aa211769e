/*
 * Plain value type pairing an integer X/Y position with four byte fields R, G, B and A.
 */
namespace LogicEngine
{
    public struct DrawItem
    {
        public int X;
        public int Y;
        public byte R;
        public byte G;
        public byte B;
        public byte A;
    }
}

// Stand-in for AlririoLib.Struct, the maker's Win32 structures, which can't be had here.
namespace AlririoLib.Struct
{
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}

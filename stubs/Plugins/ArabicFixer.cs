// Stand-in for the ArabicSupport package: the text is passed on unshaped (shaping Arabic would outgrow its one caller).
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str) { return str; }
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) { return str; }
    }
}

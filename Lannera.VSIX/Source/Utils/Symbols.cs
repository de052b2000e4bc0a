namespace Lannera.VSIX.Source.Utils
{
    public static class Symbols
    {
        public const char BackSlash = '\\';
    }
}

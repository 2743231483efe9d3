// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Client.Bst, the values of a check-box (B) field.
namespace Intuit.Tax.ProfileSupport.Client
{
    public static class Bst
    {
        public const byte False = 0;
        public const byte True = 1;
    }
}

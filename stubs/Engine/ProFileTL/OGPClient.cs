// Stand-in for the host tax engine: ProFileTL.OGPClient, the people of a file header (owner, spouse) and the tags of
// the client information the header keeps for each (the tags 2011 sets by number: 1 last name, 2 first name,
// 11 SIN, 36 year, 79 name).
namespace ProFileTL
{
    public static class OGPClient
    {
        public const int gpOwner = 0;
        public const int gpSpouse = 1;

        public const int GpLName = 1;
        public const int GpFName = 2;
        public const int GpSIN = 11;
        public const int GpYear = 36;
        public const int GpName = 79;
    }
}

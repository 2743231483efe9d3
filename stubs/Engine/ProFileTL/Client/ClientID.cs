// Stand-in for the host tax engine: ProFileTL.Client.ClientID, the client numbers of a family file's people.
namespace ProFileTL.Client
{
    public static class ClientID
    {
        public const short Taxpayer = 0;
        public const short Spouse = 1;
    }
}

// Stand-in for the host tax engine: ProFileTL.OSnapShotType, which lines a snapshot takes.
namespace ProFileTL
{
    public enum OSnapShotType : byte
    {
        ssAll = 0,
        ssT1Only = 1,
    }
}

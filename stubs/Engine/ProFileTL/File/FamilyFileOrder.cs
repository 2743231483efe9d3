// Stand-in for the host tax engine: ProFileTL.File.FamilyFileOrder, only what the modules call.
namespace ProFileTL.File
{
    public enum FamilyFileOrder
    {
    }
}

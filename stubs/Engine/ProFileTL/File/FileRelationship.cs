// Stand-in for the host tax engine: ProFileTL.File.FileRelationship, only what the modules call.
namespace ProFileTL.File
{
    public enum FileRelationship
    {
        Parent = 0, frTaxPayer = Parent,
        frDependant = 1,
    }
}

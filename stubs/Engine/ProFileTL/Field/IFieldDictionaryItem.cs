// Stand-in for the host tax engine: ProFileTL.Field.IFieldDictionaryItem, only what the modules call.
namespace ProFileTL.Field
{
    public partial interface IFieldDictionaryItem
    {
    }
}

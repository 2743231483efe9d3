// Stand-in for the host tax engine: ProFileTL.Field.FieldDisplayType, how a field is shown, by its kind of value.
namespace ProFileTL.Field
{
    public static class FieldDisplayType
    {
        public const FieldData fdtComboBox = FieldData.Enumerated;
    }
}

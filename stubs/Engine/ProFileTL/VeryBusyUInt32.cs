// Stand-in for the host tax engine: ProFileTL.VeryBusyUInt32 / VeryBusyString, the change mode of a group a
// carry-forward is writing, and the memo kind of a work-area note.
namespace ProFileTL
{
    public static class VeryBusyUInt32
    {
        public const ProFileTL.Field.FieldFlags Busy = ProFileTL.Field.FieldFlags.Stored | ProFileTL.Field.FieldFlags.Changed;
    }

    public static class VeryBusyString
    {
        public const OFDType Workarea = OFDType.OFDMemo;
    }
}

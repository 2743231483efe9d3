// Stand-in for the host tax engine: ProFileTL.OFDType, only what the modules call.
namespace ProFileTL
{
    public enum OFDType
    {
        /// <summary>A real (amount) field; the other names the modules use for it follow.</summary>
        ofdReal = 0,
        ofdAmount = ofdReal,
        Decimal = ofdReal,
        Default = ofdReal,
        None = ofdReal,
        Automatic = ofdReal,
        _Original = ofdReal,
        odOriginalField = ofdReal,
        odNonOriginalField = ofdReal,
        Comparison = ofdReal,
        CA = ofdReal,
        dtAFR = ofdReal,
        fc_Error = ofdReal,
        Recoverable = ofdReal,
        Red = ofdReal,
        Warning = ofdReal,
        Title = ofdReal,
        Field = ofdReal,
        OFD_Information = ofdReal,
        otParam = ofdReal,
        mstNone = ofdReal,
        FieldCode = ofdReal,
        SingleLine = ofdReal,
        Memo = ofdReal,
        OFDMemo = ofdReal,
        Source = ofdReal,
        CreateUserDefinedField = ofdReal,
        dtLangResource1 = ofdReal,
        fdReal = ofdReal, R = ofdReal, CCAFactor = ofdReal, Copy = ofdReal, Advisory = ofdReal, Dollar = ofdReal,
        Error = ofdReal, General = ofdReal, Imported = ofdReal, Line = ofdReal, Schedule = ofdReal, Unknown = ofdReal,
        /// <summary>A byte (check box, set or code) field.</summary>
        ofdByte = 1,
        ofdSet = ofdByte,
        tBoolean = ofdByte,
        Send = ofdByte,
        /// <summary>A string (text) field.</summary>
        ofdString = 2,
        ofString = ofdString,
        ofdtText = ofdString,
        fdString = ofdString, S = ofdString, ftCommnt = ofdString, Message = ofdString, oedtFieldValue = ofdString,
        oftLink = ofdString,
    }
}

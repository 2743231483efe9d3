// Stand-in for the host tax engine: ProFileTL.OTP1EDIStatus, the Quebec TP1 electronic filing status of a return.
namespace ProFileTL
{
    public enum OTP1EDIStatus
    {
        poNone,
        poAccepted,
        poFiledBefore,
        poReject,
        poResubmit,
        poXMLOnly,
        poNoED0036,
        poNoED0037,
        poRTNOnly,
        poSupplementary,
    }
}

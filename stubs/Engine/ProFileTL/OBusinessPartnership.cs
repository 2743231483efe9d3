// Stand-in for the host tax engine: ProFileTL.OBusinessPartnership, the fields of a row of a business's partners
// table (S: first name, last name, SIN, address; R: share), at the indexes 2011 writes them by number.
namespace ProFileTL
{
    public static class OBusinessPartnership
    {
        public const int OBusPartnershipName = 0;
        public const int OBusPartnershipLastName = 1;
        public const int OBusPartnershipAddress = 3;
        public const int OBusPartnershipPct = 0;
    }
}

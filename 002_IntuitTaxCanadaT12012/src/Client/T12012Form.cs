namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The T1Info string fields that hold the agent's address from the preparer information, the box and
    /// rural route where 001 keeps them (S[55], S[104]), the unit and street number beside them.
    /// </summary>
    public static class T12012Form
    {
        public const int mstT1APOBox = 55;
        public const int mstT1AGentRR = 104;
        public const int mstT1AGentUnitNo = 111;
        public const int mstT1AGentStreetNumber = 112;
    }
}

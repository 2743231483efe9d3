namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The T1Info string fields that hold the agent's address from the preparer information, beside
    /// the preparer items T1Info keeps from S[50] on.
    /// </summary>
    public static class T12012Form
    {
        public const int mstT1APOBox = 109;
        public const int mstT1AGentRR = 110;
        public const int mstT1AGentUnitNo = 111;
        public const int mstT1AGentStreetNumber = 112;
    }
}

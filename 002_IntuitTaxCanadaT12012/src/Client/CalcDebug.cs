namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Keeps the debugging flag in step across the pair of client objects of one return; without a
    /// condition it is switched off.
    /// </summary>
    public static class CalcDebug
    {
        public static void SetDebug(T12012Client changed, T12012Client unchanged, bool condition = false)
        {
            changed.Debugging = condition;
            if (unchanged != null)
                unchanged.Debugging = condition;
        }
    }
}

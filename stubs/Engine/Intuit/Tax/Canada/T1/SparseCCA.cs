// Stand-in for the host tax engine: the field indexes of the CCA class and asset rows (Intuit.Tax.Canada.T1).
namespace Intuit.Tax.Canada.T1
{
    /// <summary>Fields of a CCA class row.</summary>
    public enum SparseCCA
    {
        Additions = 0, UCC = 1, ProceedsDeemed = 20, ProceedsOfDisposition = 20, QuebecUCC = 21, // R (0: the class)
        Linked = 0,                                                                               // B
        ClassReference = 0,                                                                       // S
    }

    /// <summary>Fields of a CCA asset row.</summary>
    public enum SCA
    {
        Description = 5, Proceeds = 25, // R
        Linked = 0,                      // B
        Name = 1,                        // S
    }
}

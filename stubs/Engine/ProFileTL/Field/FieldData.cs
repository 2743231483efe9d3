// Stand-in for the host tax engine: ProFileTL.Field.FieldData, the kind of value a field code names.
namespace ProFileTL.Field
{
    public enum FieldData
    {
        Undefined = 0,
        /// <summary>An amount (R).</summary>
        Numeric = 1, fdtReal = Numeric, ftValue = Numeric, gfdPrimative = Numeric, Amount = Numeric, fdReal = Numeric,
        /// <summary>A byte chosen from a list (B).</summary>
        Enumerated = 2, ENUM = Enumerated, fdB = Enumerated,
        /// <summary>A string (S).</summary>
        Alpha = 3, TString = Alpha,
    }
}

namespace Intuit.Tax.Canada.T12012.Misc
{
    /// <summary>
    /// Defines the different T1 return types a taxpayer may represent.
    /// </summary>
    /// <remarks>
    /// rsT1Resident, Taxpayer is a resident in Canada for tax purposes on December 31 of the tax return year.
    /// rsT1NonResident, Taxpayer is a non resident of Canada for tax purposes on December 31 of the tax return year and the taxpayer is not deemed to be a resident of Canada.
    /// rsT1DeemedResident, Taxpayer is deemed to be a resident of Canada.
    /// rsT1NonResidentS216, Taxpayer is a non resident of Canada and s.216 rules apply.
    /// rsT1NonResidentS217, Taxpayer is a non resident of Canada and s.217 rules apply.
    /// </remarks>
    public enum TT1Residence
    {
        /// <summary>
        /// Taxpayer is a resident in Canada for tax purposes on December 31 of the tax return year.
        /// </summary>
        rsT1Resident,

        /// <summary>
        /// Taxpayer is a non resident of Canada for tax purposes on December 31 of the tax return year and the taxpayer is not
        /// deemed to be a resident of Canada.
        /// </summary>
        rsT1NonResident,

        /// <summary>
        /// Taxpayer is deemed to be a resident of Canada.
        /// </summary>
        rsT1DeemedResident,

        /// <summary>
        /// Taxpayer is a non resident of Canada and s.216 rules apply.
        /// </summary>
        rsT1NonResidentS216,

        /// <summary>
        /// Taxpayer is a non resident of Canada and s.217 rules apply.
        /// </summary>
        rsT1NonResidentS217,

        /// <summary>
        /// The 2012 calculations' names for two codes of T1Info.B[28], with the values 001's same
        /// calculations compare it with: 3 for a deceased taxpayer, 0 for the status that keeps the
        /// provincial adoption remainder.
        /// </summary>
        rsT1Deceased = 3,
        Non_resident_entire_year = 0
    }
}

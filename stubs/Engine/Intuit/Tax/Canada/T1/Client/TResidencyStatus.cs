// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.Client.TResidencyStatus, the residency kept in byte field
// 28 of the client's T1Info (0 resident, 1 non-resident, 2 deemed resident, 3 other, as the calculations read it).
// The modules name the same states under several names: each name is set to the state it stands for.
namespace Intuit.Tax.Canada.T1.Client
{
    public enum TResidencyStatus : byte
    {
        Resident = 0,
        NoValue = Resident,
        canadianResident = Resident,
        ResidentOfCanadaForTaxPurposesThroughoutTaxYear = Resident,
        Factual = Resident, p_Factual = Resident, rsCanadian = Resident, Total = Resident,
        NonResident = 1,
        Non_Resident = NonResident,
        PartYear = NonResident,
        p_non_Resident = NonResident, ResidentSubjectToOASClawback = NonResident,
        Deemed_Resident = 2,
        DeemedToBeResidentThroughoutTaxationYear = Deemed_Resident,
        Deemed = Deemed_Resident, DeemedResident = Deemed_Resident, Full = Deemed_Resident, NonResidentAttorney = Deemed_Resident,
        Part = Deemed_Resident, rsExempt = Deemed_Resident,
        EnglandFranceIre = 3,
        OptionalResidency = EnglandFranceIre,
    }

    /// <summary>The province of residence kept in byte field 11 of T1Info: a non-resident's code (13, as T1Province's NR).</summary>
    public enum ResidentialStatus : byte
    {
        NonResident = 13,
    }
}

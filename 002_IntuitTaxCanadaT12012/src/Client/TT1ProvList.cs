/*
 * Supplies pick lists of province and state codes and of direct-deposit institutions. Each plug-in
 * creates a new TLineList on every GetStringList call, keeps it in the inherited FLineList field
 * and returns it. The province lists label each two-letter code with a string from the default
 * language set. The institution lists walk T12012Attachments.T1DDInstitutionList: one adds a label
 * with a number, the other adds formatted text, and both turn Sorted on first. TT1ProvList alone
 * uses bare codes with no lookup. HasStringList returns true in every class.
 */
using System;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Sixty-four entries: the 13 Canadian codes in the same order as TT1CanadianProvince, then 51
    /// US codes including DC.
    /// </summary>
    public class TT1Province : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            // The Canadian block takes positions 0 to 12, so any position from 13 on is a US
            // entry.
            FLineList.Add("BC: " + localStrings[T12012Main.mstBritishColumbia]);
            FLineList.Add("AB: " + localStrings[T12012Main.mstAlberta]);
            FLineList.Add("SK: " + localStrings[T12012Main.mstSaskatchewan]);
            FLineList.Add("MB: " + localStrings[T12012Main.mstManitoba]);
            FLineList.Add("ON: " + localStrings[T12012Main.mstOntario]);
            FLineList.Add("QC: " + localStrings[T12012Main.mstQuebec]);
            FLineList.Add("NB: " + localStrings[T12012Main.mstNewBrunswick]);
            FLineList.Add("NS: " + localStrings[T12012Main.mstNovaScotia]);
            FLineList.Add("PE: " + localStrings[T12012Main.mstPrinceEdwardIsland]);
            FLineList.Add("NL: " + localStrings[T12012Main.mstNewfoundland]);
            FLineList.Add("YT: " + localStrings[T12012Main.mstYukon]);
            FLineList.Add("NT: " + localStrings[T12012Main.mstNorthwestTerritories]);
            FLineList.Add("NU: " + localStrings[T12012Main.mstNunavut]);
            // US entries run in alphabetical order of their two-letter code, AK to WY, not of the
            // state name; for example, IA comes before ID, and MA comes before ME.
            FLineList.Add("AK: " + localStrings[T12012Main.mstAlaska]);
            FLineList.Add("AL: " + localStrings[T12012Main.mstAlabama]);
            FLineList.Add("AR: " + localStrings[T12012Main.mstArkansas]);
            FLineList.Add("AZ: " + localStrings[T12012Main.mstArizona]);
            FLineList.Add("CA: " + localStrings[T12012Main.mstCalifornia]);
            FLineList.Add("CO: " + localStrings[T12012Main.mstColorado]);
            FLineList.Add("CT: " + localStrings[T12012Main.mstConnecticut]);
            // DC is included among the states, which gives 51 US entries.
            FLineList.Add("DC: " + localStrings[T12012Main.mstDistrictofColumbia]);
            FLineList.Add("DE: " + localStrings[T12012Main.mstDelaware]);
            FLineList.Add("FL: " + localStrings[T12012Main.mstFlorida]);
            FLineList.Add("GA: " + localStrings[T12012Main.mstGeorgiaUS]);
            FLineList.Add("HI: " + localStrings[T12012Main.mstHawaii]);
            FLineList.Add("IA: " + localStrings[T12012Main.mstIowa]);
            FLineList.Add("ID: " + localStrings[T12012Main.mstIdaho]);
            FLineList.Add("IL: " + localStrings[T12012Main.mstIllinois]);
            FLineList.Add("IN: " + localStrings[T12012Main.mstIndiana]);
            FLineList.Add("KS: " + localStrings[T12012Main.mstKansas]);
            FLineList.Add("KY: " + localStrings[T12012Main.mstKentucky]);
            FLineList.Add("LA: " + localStrings[T12012Main.mstLouisiana]);
            FLineList.Add("MA: " + localStrings[T12012Main.mstMassachusetts]);
            FLineList.Add("MD: " + localStrings[T12012Main.mstMaryland]);
            FLineList.Add("ME: " + localStrings[T12012Main.mstMaine]);
            FLineList.Add("MI: " + localStrings[T12012Main.mstMichigan]);
            FLineList.Add("MN: " + localStrings[T12012Main.mstMinnesota]);
            FLineList.Add("MO: " + localStrings[T12012Main.mstMissouri]);
            FLineList.Add("MS: " + localStrings[T12012Main.mstMississippi]);
            FLineList.Add("MT: " + localStrings[T12012Main.mstMontana]);
            FLineList.Add("NC: " + localStrings[T12012Main.mstNorthCarolina]);
            FLineList.Add("ND: " + localStrings[T12012Main.mstNorthDakota]);
            FLineList.Add("NE: " + localStrings[T12012Main.mstNebraska]);
            FLineList.Add("NH: " + localStrings[T12012Main.mstNewHampshire]);
            FLineList.Add("NJ: " + localStrings[T12012Main.mstNewJersey]);
            FLineList.Add("NM: " + localStrings[T12012Main.mstNewMexico]);
            FLineList.Add("NV: " + localStrings[T12012Main.mstNevada]);
            FLineList.Add("NY: " + localStrings[T12012Main.mstNewYork]);
            FLineList.Add("OH: " + localStrings[T12012Main.mstOhio]);
            FLineList.Add("OK: " + localStrings[T12012Main.mstOklahoma]);
            FLineList.Add("OR: " + localStrings[T12012Main.mstOregon]);
            FLineList.Add("PA: " + localStrings[T12012Main.mstPennsylvania]);
            FLineList.Add("RI: " + localStrings[T12012Main.mstRhodeIsland]);
            FLineList.Add("SC: " + localStrings[T12012Main.mstSouthCarolina]);
            FLineList.Add("SD: " + localStrings[T12012Main.mstSouthDakota]);
            FLineList.Add("TN: " + localStrings[T12012Main.mstTennessee]);
            FLineList.Add("TX: " + localStrings[T12012Main.mstTexas]);
            FLineList.Add("UT: " + localStrings[T12012Main.mstUtah]);
            FLineList.Add("VA: " + localStrings[T12012Main.mstVirginia]);
            FLineList.Add("VT: " + localStrings[T12012Main.mstVermont]);
            FLineList.Add("WA: " + localStrings[T12012Main.mstWashington]);
            FLineList.Add("WI: " + localStrings[T12012Main.mstWisconsin]);
            FLineList.Add("WV: " + localStrings[T12012Main.mstWestVirginia]);
            // WY closes the list at position 63.
            FLineList.Add("WY: " + localStrings[T12012Main.mstWyoming]);
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    /// <summary>
    /// Offers institution names as choices, each added together with its institution Code.
    /// </summary>
    public class TT1DDInstitutionName : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            // Sorted is set before any entry is added, so it is in force for every entry the loop
            // below adds.
            FLineList.Sorted = true;

            // Adds one entry per item in the shared T1DDInstitutionList; an empty list gives an
            // empty pick list.
            foreach (Intuit.Tax.Canada.T1.TInstitutionItem institution in T12012Attachments.T1DDInstitutionList)
                FLineList.AddNumber(localStrings[institution.ResourceCode], institution.Code);

            // Returns the list that stays in FLineList until the next call replaces it.
            return FLineList;
        }
        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    /// <summary>
    /// Same institutions as TT1DDInstitutionName, but with the code written into each entry's text.
    /// </summary>
    public class TT1DDInstitutionNumber : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            FLineList.Sorted = true;

            foreach (Intuit.Tax.Canada.T1.TInstitutionItem institution in T12012Attachments.T1DDInstitutionList)
                FLineList.Add(String.Format("{0:000} : {1}", institution.Code, localStrings[institution.ResourceCode]));

            return FLineList;
        }
        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    /// <summary>
    /// Only the 13 Canadian provinces and territories, identical to the first 13 entries of
    /// TT1Province.
    /// </summary>
    public class TT1CanadianProvince : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            // Codes and string ids match TT1Province line for line, so a change to one list needs
            // the same change in the other.
            FLineList.Add("BC: " + localStrings[T12012Main.mstBritishColumbia]);
            FLineList.Add("AB: " + localStrings[T12012Main.mstAlberta]);
            FLineList.Add("SK: " + localStrings[T12012Main.mstSaskatchewan]);
            FLineList.Add("MB: " + localStrings[T12012Main.mstManitoba]);
            FLineList.Add("ON: " + localStrings[T12012Main.mstOntario]);
            FLineList.Add("QC: " + localStrings[T12012Main.mstQuebec]);
            FLineList.Add("NB: " + localStrings[T12012Main.mstNewBrunswick]);
            FLineList.Add("NS: " + localStrings[T12012Main.mstNovaScotia]);
            FLineList.Add("PE: " + localStrings[T12012Main.mstPrinceEdwardIsland]);
            FLineList.Add("NL: " + localStrings[T12012Main.mstNewfoundland]);
            FLineList.Add("YT: " + localStrings[T12012Main.mstYukon]);
            FLineList.Add("NT: " + localStrings[T12012Main.mstNorthwestTerritories]);
            FLineList.Add("NU: " + localStrings[T12012Main.mstNunavut]);
            // Returns after NU; no US codes are added here.
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }


    /// <summary>
    /// Eighteen bare codes with no localized labels, so no string lookup is done.
    /// </summary>
    public class TT1ProvList : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();

            // NA comes first and pushes the province codes to positions 1 to 13, so BC is at 1
            // here but at 0 in TT1CanadianProvince.
            FLineList.Add("NA");
            FLineList.Add("BC");
            FLineList.Add("AB");
            FLineList.Add("SK");
            FLineList.Add("MB");
            FLineList.Add("ON");
            FLineList.Add("QC");
            FLineList.Add("NB");
            FLineList.Add("NS");
            FLineList.Add("PE");
            FLineList.Add("NL");
            FLineList.Add("YT");
            FLineList.Add("NT");
            FLineList.Add("NU");
            // Four more codes follow the provinces: NR, DR, NR1 and NR2, at positions 14 to 17.
            FLineList.Add("NR");
            FLineList.Add("DR");
            FLineList.Add("NR1");
            FLineList.Add("NR2");
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }
}

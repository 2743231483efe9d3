/*
 * Answers lookups of tax constants by name, tracks the T1013 e-file status, and exports the TP1
 * return as an XML string. GetTaxConstant hashes the lowercased name, first resolves the client's
 * province to a WITB form code and amount set, then maps the hash to one formatted value. It
 * returns an empty string when no constants are loaded or the name is unknown. The T1013Status
 * setter stores the new status and, when it changes, marks the owning file modified and may set a
 * lock flag. BuildTp1Xml has BuildTp1XmlContent load five caller-supplied identifiers into a fresh
 * TP1EFileBuilder, build from this client, and serialize the result behind an XML declaration.
 */
using Intuit.Tax.Engine.Group;
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.EFile;
using ProFileTL;
using ProFileTL.Client;
using Intuit.Tax.Engine.Audit;
using Intuit.Tax.Engine.File;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12012.EFile;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12011.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        #region Methods

        /// <summary>
        /// Retrieves the requested tax constant.
        /// </summary>
        /// <param name="Name">The key to the constant being requested. This method uses a getters constants to retrieve the constant.</param>
        /// <param name="Parameters">No usage yet.</param>
        /// <returns>The constant value.</returns>
        public string GetTaxConstant(string Name, Object Parameters)
        {
            // The switch below keys on HashELF of the lowercased name rather than the name itself,
            // so lookups ignore case: "Base4" and "BASE4" reach the same case. Any name whose hash
            // matches no case falls to the default branch.
            uint uName = HashELF(Name.ToLower());
            // Temp holds the result. It stays empty unless a case below assigns it, which is what
            // the caller gets when TaxConstants is null or the name is not recognized.
            string Temp = string.Empty;
            string provWITB = string.Empty;
            // WITBAmounts is assigned on every path of the province switch, including both default
            // branches, so it is always set before the name switch reads it.
            TWITBAmounts WITBAmounts;

            // With no TaxConstants loaded, the whole lookup is skipped, even for names such as the
            // tax-year entries that do not depend on the province, and the empty Temp is returned.
            if (TaxConstants != null)
            {

                // The province comes from T1Info.B[11] cast to T1Province. It is resolved before
                // the name is examined, so provWITB and WITBAmounts are ready whichever constant
                // is requested.
                switch ((T1Province)T1Info.B[11])
                {
                    // AB, BC, QC, NU and ON each get a form code of their own and their own WITB
                    // amount set in this outer switch.
                    case T1Province.AB: provWITB = "5009-S6"; WITBAmounts = TaxConstants.ABWITBAmounts; break;
                    case T1Province.BC: provWITB = "5010-S6"; WITBAmounts = TaxConstants.BCWITBAmounts; break;
                    case T1Province.QC: provWITB = "5005-S6"; WITBAmounts = TaxConstants.QCWITBAmounts; break;
                    case T1Province.NU: provWITB = "5014-S6"; WITBAmounts = TaxConstants.NUWITBAmounts; break;
                    case T1Province.ON: provWITB = "5006-S6"; WITBAmounts = TaxConstants.ONWITBAmounts; break;
                    // Every other province shares the form code "5000-S6" but still gets its own
                    // amount set from the inner switch. For example, MB yields "5000-S6" together
                    // with MBWITBAmounts.
                    default: provWITB = "5000-S6";
                        // The inner switch reads the same T1Info.B[11] value again to choose the
                        // amount set for provinces without a form code of their own.
                        switch ((T1Province)T1Info.B[11])
                        {
                            case T1Province.NU: WITBAmounts = TaxConstants.NUWITBAmounts; break;
                            case T1Province.NF: WITBAmounts = TaxConstants.NFWITBAmounts; break;
                            case T1Province.PE: WITBAmounts = TaxConstants.PEWITBAmounts; break;
                            case T1Province.NS: WITBAmounts = TaxConstants.NSWITBAmounts; break;
                            case T1Province.NB: WITBAmounts = TaxConstants.NBWITBAmounts; break;
                            case T1Province.MB: WITBAmounts = TaxConstants.MBWITBAmounts; break;
                            case T1Province.SK: WITBAmounts = TaxConstants.SKWITBAmounts; break;
                            case T1Province.YT: WITBAmounts = TaxConstants.YTWITBAmounts; break;
                            case T1Province.NT: WITBAmounts = TaxConstants.NTWITBAmounts; break;
                            // LB is mapped to DRWITBAmounts, not to a set carrying its own prefix.
                            case T1Province.LB: WITBAmounts = TaxConstants.DRWITBAmounts; break;
                            // Any province value not listed, including one outside the named
                            // members, falls back to NRWITBAmounts, with provWITB left at
                            // "5000-S6".
                            default: WITBAmounts = TaxConstants.NRWITBAmounts; break;
                        }
                        break;
                }

                // Each case maps one name hash to exactly one value. The WITB cases read from the
                // set chosen above, so the same name can give different values for different
                // provinces.
                switch (uName)
                {
                    // This case returns the province's WITB form code chosen above, such as
                    // "5009-S6" for AB, rather than a formatted amount.
                    case 64273490: Temp = provWITB; break;
                    // In every FormatConstant call here, the first flag is set for Rate and
                    // Percentage fields and cleared for base amounts, limits and income levels.
                    // The other four flags are always false.
                    case 251983797: Temp = StrUtil.FormatConstant(WITBAmounts.Base1Single, false, false, false, false, false); break;
                    case 84210229: Temp = StrUtil.FormatConstant(WITBAmounts.Base4, false, false, false, false, false); break;
                    case 142970100: Temp = StrUtil.FormatConstant(WITBAmounts.Base2Single, false, false, false, false, false); break;
                    case 244025028: Temp = StrUtil.FormatConstant(WITBAmounts.Base2EligibleDepOrSpouse, false, false, false, false, false); break;
                    case 200074532: Temp = StrUtil.FormatConstant(WITBAmounts.Base3Single, false, false, false, false, false); break;
                    case 150385748: Temp = StrUtil.FormatConstant(WITBAmounts.Base3EligibleDepOrSpouse, false, false, false, false, false); break;
                    case 175935752: Temp = StrUtil.FormatConstant(WITBAmounts.WITBLimit, false, false, false, false, false); break;
                    case 1747685: Temp = StrUtil.FormatConstant(WITBAmounts.Base5Single, false, false, false, false, false); break;
                    case 151566068: Temp = StrUtil.FormatConstant(WITBAmounts.Base5EligibleDepOrSpouse, false, false, false, false, false); break;
                    // Rate fields pass true as the first FormatConstant flag, unlike the base
                    // amounts and income levels around them.
                    case 123444453: Temp = StrUtil.FormatConstant(WITBAmounts.Rate4SpouseDisability, true, false, false, false, false); break;
                    case 214628261: Temp = StrUtil.FormatConstant(WITBAmounts.Rate4Single, true, false, false, false, false); break;
                    case 129559541: Temp = StrUtil.FormatConstant(WITBAmounts.IncomeLevelDisabilitySupp, false, false, false, false, false); break;
                    case 215494676: Temp = StrUtil.FormatConstant(WITBAmounts.IncomeLevelDisabilitySpouseSupp, false, false, false, false, false); break;
                    case 1470104: Temp = StrUtil.FormatConstant(WITBAmounts.IncomeLevelDisabilitySpouseJointSupp, false, false, false, false, false); break;
                    case 149473445: Temp = StrUtil.FormatConstant(WITBAmounts.Rate1Single, true, false, false, false, false); break;
                    // Two different hashes, this case and a later one, both return
                    // WITBAmounts.Rate1EligibleDepOrSpouse.
                    case 113038325: Temp = StrUtil.FormatConstant(WITBAmounts.Rate1EligibleDepOrSpouse, true, false, false, false, false); break;
                    case 166250661: Temp = StrUtil.FormatConstant(WITBAmounts.Rate2Single, true, false, false, false, false); break;
                    case 113041125: Temp = StrUtil.FormatConstant(WITBAmounts.Rate2EligibleDepOrSpouse, true, false, false, false, false); break;
                    case 122654149: Temp = StrUtil.FormatConstant(WITBAmounts.Base1EligibleDepOrSpouse, false, false, false, false, false); break;
                    case 65392389: Temp = StrUtil.FormatConstant(WITBAmounts.Rate1EligibleDepNoEligibleSpouse, true, false, false, false, false); break;
                    case 95692997: Temp = StrUtil.FormatConstant(WITBAmounts.Rate1EligibleDepOrSpouse, true, false, false, false, false); break;
                    case 162522628: Temp = StrUtil.FormatConstant(WITBAmounts.Base2EligibleSpouseNoEligibleDependant, false, false, false, false, false); break;
                    case 89192661: Temp = StrUtil.FormatConstant(WITBAmounts.Base2EligibleDepNoEligibleSpouse, false, false, false, false, false); break;
                    case 7899779: Temp = StrUtil.FormatConstant(WITBAmounts.Rate3, true, false, false, false, false); break;
                    case 19625120: Temp = StrUtil.FormatConstant(WITBAmounts.Rate3SpouseOrDep, true, false, false, false, false); break;
                    case 92523173: Temp = StrUtil.FormatConstant(WITBAmounts.Base5EligibleDependantNoEligibleSpouse, false, false, false, false, false); break;
                    case 64247461: Temp = StrUtil.FormatConstant(WITBAmounts.Base5EligibleDependantAndEligibleSpouse, false, false, false, false, false); break;
                    case 129192880: Temp = StrUtil.FormatConstant(WITBAmounts.IncomeLevelDisabilitySpouseNoDep, false, false, false, false, false); break;
                    case 130596360: Temp = StrUtil.FormatConstant(WITBAmounts.IncomeLevelDisabilityBoth, false, false, false, false, false); break;
                    case 107912937: Temp = StrUtil.FormatConstant(WITBAmounts.IncomeLevelDisabilitySpouseBothII, false, false, false, false, false); break;
                    // The ten adjusted family net income fields are served in order,
                    // AdjFamilyNetIncome1 through AdjFamilyNetIncome10, all from the province's
                    // WITB set.
                    case 131786609: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome1, false, false, false, false, false); break;
                    case 131786610: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome2, false, false, false, false, false); break;
                    case 131786611: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome3, false, false, false, false, false); break;
                    case 131786612: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome4, false, false, false, false, false); break;
                    case 131786613: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome5, false, false, false, false, false); break;
                    case 131786614: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome6, false, false, false, false, false); break;
                    case 131786615: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome7, false, false, false, false, false); break;
                    case 131786616: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome8, false, false, false, false, false); break;
                    case 131786617: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome9, false, false, false, false, false); break;
                    case 229537584: Temp = StrUtil.FormatConstant(WITBAmounts.AdjFamilyNetIncome10, false, false, false, false, false); break;
                    // From here on, the cases ignore the WITB set and read TaxConstants directly.
                    // That covers the RC form percentages and limits, then the federal and
                    // per-province thresholds and amounts.
                    case 109107029: Temp = StrUtil.FormatConstant(TaxConstants.RC268AmountPercentage, true, false, false, false, false); break;
                    case 243370133: Temp = StrUtil.FormatConstant(TaxConstants.RC267PensionPercentage, true, false, false, false, false); break;
                    case 252123781: Temp = StrUtil.FormatConstant(TaxConstants.RC269TaxRefundPercentage, true, false, false, false, false); break;
                    case 266438805: Temp = StrUtil.FormatConstant(TaxConstants.RC269PensionPercentage, true, false, false, false, false); break;
                    case 182265861: Temp = StrUtil.FormatConstant(TaxConstants.RC269DeductionPercentage, true, false, false, false, false); break;
                    // RC269MaxEarnings and RC269PurchaseLimit are amounts, so they clear the first
                    // flag, while the RC269 percentages around them set it.
                    case 43060227: Temp = StrUtil.FormatConstant(TaxConstants.RC269MaxEarnings, false, false, false, false, false); break;
                    case 113143621: Temp = StrUtil.FormatConstant(TaxConstants.RC269ForeignPurchaseLimitPercentage, true, false, false, false, false); break;
                    case 168577156: Temp = StrUtil.FormatConstant(TaxConstants.RC269PurchaseLimit, false, false, false, false, false); break;
                    case 60530357: Temp = StrUtil.FormatConstant(TaxConstants.RC269ContributionRatePercentage, true, false, false, false, false); break;
                    // Threshold tables are read from index 1 upward in every case below, and no
                    // case reads index 0 of a threshold array. For example,
                    // FederalTaxIncomeThreshold[1] through [3] each have a case.
                    case 204308161: Temp = StrUtil.FormatConstant(TaxConstants.FederalTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204308162: Temp = StrUtil.FormatConstant(TaxConstants.FederalTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204308163: Temp = StrUtil.FormatConstant(TaxConstants.FederalTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 204305185: Temp = StrUtil.FormatConstant(TaxConstants.SKTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204305186: Temp = StrUtil.FormatConstant(TaxConstants.SKTaxIncomeThreshold[2], false, false, false, false, false); break;
                    // Some provinces' values come from grouped amount objects such as SKAmounts,
                    // NSAmounts or ABAmounts, rather than from flat TaxConstants fields.
                    case 213833412: Temp = StrUtil.FormatConstant(TaxConstants.SKAmounts.DependantUnder18Amount, false, false, false, false, false); break;
                    case 184558484: Temp = StrUtil.FormatConstant(TaxConstants.SKAmounts.SeniorsAmount, false, false, false, false, false); break;
                    case 156845924: Temp = StrUtil.FormatConstant(TaxConstants.SKAmounts.PensionIncomeAmount, false, false, false, false, false); break;
                    case 204310961: Temp = StrUtil.FormatConstant(TaxConstants.YTTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204310962: Temp = StrUtil.FormatConstant(TaxConstants.YTTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204310963: Temp = StrUtil.FormatConstant(TaxConstants.YTTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 90279153: Temp = StrUtil.FormatConstant(TaxConstants.NFLowIncomeBaseAmount, false, false, false, false, false); break;
                    case 90279154: Temp = StrUtil.FormatConstant(TaxConstants.NFLowIncomeBaseAmount2, false, false, false, false, false); break;
                    case 71231557: Temp = StrUtil.FormatConstant(TaxConstants.NFAdoption, false, false, false, false, false); break;
                    case 204307857: Temp = StrUtil.FormatConstant(TaxConstants.NFTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204307858: Temp = StrUtil.FormatConstant(TaxConstants.NFTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 155443812: Temp = StrUtil.FormatConstant(TaxConstants.NSAmounts.PensionIncomeAmount, false, false, false, false, false); break;
                    case 204307617: Temp = StrUtil.FormatConstant(TaxConstants.NSTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204307618: Temp = StrUtil.FormatConstant(TaxConstants.NSTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204307619: Temp = StrUtil.FormatConstant(TaxConstants.NSTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 204307620: Temp = StrUtil.FormatConstant(TaxConstants.NSTaxIncomeThreshold[4], false, false, false, false, false); break;
                    case 102494148: Temp = StrUtil.FormatConstant(TaxConstants.NSDependantCredit, false, false, false, false, false); break;
                    case 202169812: Temp = StrUtil.FormatConstant(TaxConstants.NSFirefighterTaxCredit, false, false, false, false, false); break;
                    case 49085956: Temp = StrUtil.FormatConstant(TaxConstants.NSGraduateRetentionUniversity, false, false, false, false, false); break;
                    case 138368900: Temp = StrUtil.FormatConstant(TaxConstants.NSGraduateRetentionCollege, false, false, false, false, false); break;
                    case 156746676: Temp = StrUtil.FormatConstant(TaxConstants.NBAmounts.PensionIncomeAmount, false, false, false, false, false); break;
                    case 204307921: Temp = StrUtil.FormatConstant(TaxConstants.NBTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204307922: Temp = StrUtil.FormatConstant(TaxConstants.NBTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204307923: Temp = StrUtil.FormatConstant(TaxConstants.NBTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 155450484: Temp = StrUtil.FormatConstant(TaxConstants.ONAmounts.PensionIncomeAmount, false, false, false, false, false); break;
                    case 205449317: Temp = StrUtil.FormatConstant(TaxConstants.ONAdoption, false, false, false, false, false); break;
                    case 204308241: Temp = StrUtil.FormatConstant(TaxConstants.ONTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204308242: Temp = StrUtil.FormatConstant(TaxConstants.ONTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204308243: Temp = StrUtil.FormatConstant(TaxConstants.ONTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 180839284: Temp = StrUtil.FormatConstant(TaxConstants.ONDependantReduction, false, false, false, false, false); break;
                    case 252672961: Temp = StrUtil.FormatConstant(TaxConstants.ONSurtaxAmount1, false, false, false, false, false); break;
                    case 252672962: Temp = StrUtil.FormatConstant(TaxConstants.ONSurtaxAmount2, false, false, false, false, false); break;
                    // The ON surtax rates set the first flag, while the surtax amounts just above
                    // them clear it.
                    case 245515089: Temp = StrUtil.FormatConstant(TaxConstants.ONSurtaxRate1, true, false, false, false, false); break;
                    case 245515090: Temp = StrUtil.FormatConstant(TaxConstants.ONSurtaxRate2, true, false, false, false, false); break;
                    case 138340405: Temp = StrUtil.FormatConstant(TaxConstants.MBAdoption, false, false, false, false, false); break;
                    case 204307153: Temp = StrUtil.FormatConstant(TaxConstants.MBTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204307154: Temp = StrUtil.FormatConstant(TaxConstants.MBTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 155391924: Temp = StrUtil.FormatConstant(TaxConstants.ABAmounts.PensionIncomeAmount, false, false, false, false, false); break;
                    case 253998180: Temp = StrUtil.FormatConstant(TaxConstants.ABAdoption, false, false, false, false, false); break;
                    case 253971812: Temp = StrUtil.FormatConstant(TaxConstants.BCAdoption, false, false, false, false, false); break;
                    case 204300705: Temp = StrUtil.FormatConstant(TaxConstants.BCTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204300706: Temp = StrUtil.FormatConstant(TaxConstants.BCTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204300707: Temp = StrUtil.FormatConstant(TaxConstants.BCTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 204300708: Temp = StrUtil.FormatConstant(TaxConstants.BCTaxIncomeThreshold[4], false, false, false, false, false); break;
                    // BCTaxReduction is read at index 0, unlike the threshold arrays, which start
                    // at 1 in this switch.
                    case 41261765: Temp = StrUtil.FormatConstant(TaxConstants.BCTaxReduction[0], false, false, false, false, false); break;
                    case 220302708: Temp = StrUtil.FormatConstant(TaxConstants.BCTaxReductionLimit, false, false, false, false, false); break;
                    case 76031300: Temp = StrUtil.FormatConstant(TaxConstants.BCEmpInvCreditLimit, false, false, false, false, false); break;
                    case 204307585: Temp = StrUtil.FormatConstant(TaxConstants.NUTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204307586: Temp = StrUtil.FormatConstant(TaxConstants.NUTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204307587: Temp = StrUtil.FormatConstant(TaxConstants.NUTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 32000260: Temp = StrUtil.FormatConstant(TaxConstants.NUAmounts.VolunteerFireFighterTaxCredit, false, false, false, false, false); break;
                    case 193431908: Temp = StrUtil.FormatConstant(TaxConstants.NUAmounts.AmountForYoungChildren, false, false, false, false, false); break;
                    case 155444628: Temp = StrUtil.FormatConstant(TaxConstants.NTAmounts.PensionIncomeAmount, false, false, false, false, false); break;
                    case 204307633: Temp = StrUtil.FormatConstant(TaxConstants.NTTaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204307634: Temp = StrUtil.FormatConstant(TaxConstants.NTTaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 204307635: Temp = StrUtil.FormatConstant(TaxConstants.NTTaxIncomeThreshold[3], false, false, false, false, false); break;
                    case 204308353: Temp = StrUtil.FormatConstant(TaxConstants.PETaxIncomeThreshold[1], false, false, false, false, false); break;
                    case 204308354: Temp = StrUtil.FormatConstant(TaxConstants.PETaxIncomeThreshold[2], false, false, false, false, false); break;
                    case 69956: Temp = StrUtil.FormatConstant(TaxConstants.PEChildRedClaim, false, false, false, false, false); break;
                    case 193444196: Temp = StrUtil.FormatConstant(TaxConstants.PEAmounts.AmountForYoungChildren, false, false, false, false, false); break;
                    case 156777668: Temp = StrUtil.FormatConstant(TaxConstants.PEAmounts.PensionIncomeAmount, false, false, false, false, false); break;
                    // The TP752 tool limit and the two GST credit bases are province-independent
                    // amounts read straight from TaxConstants.
                    case 133903187: Temp = StrUtil.FormatConstant(TaxConstants.TP752EligibleToolLimitApprenticeMechanic, false, false, false, false, false); break;
                    case 94380101: Temp = StrUtil.FormatConstant(TaxConstants.GSTCreditBase, false, false, false, false, false); break;
                    case 93343269: Temp = StrUtil.FormatConstant(TaxConstants.GSTDependantCreditBase, false, false, false, false, false); break;
                    // The tax-year cases skip FormatConstant and return plain integers. If TaxYear
                    // is N, these three give N, N+1 and N+2 as text.
                    case 102185106: Temp = TaxConstants.TaxYear.ToString(); break;
                    case 139406773: Temp = (TaxConstants.TaxYear + 1).ToString(); break;
                    case 139403823: Temp = (TaxConstants.TaxYear + 2).ToString(); break;
                    // An unrecognized name yields an empty string rather than an exception, so
                    // callers must treat an empty result as "no such constant".
                    default: Temp = string.Empty; break;
                }
            }


            // This is the single exit for every outcome: a null TaxConstants, an unknown name, or
            // a matched case.
            return Temp;
        }

        #endregion

        #region AbstractGPClient Members

        /// <summary>
        /// The year end is read from TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear and
        /// returned unchanged, with no input from this client's province or entries.
        /// </summary>
        public override int GetYearEnd()
        {
            return TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear;
        }

        /// <summary>
        /// Gets or sets the T1013 e-file status.
        /// </summary>
        public ProFileTL.OEFILEStatus T1013Status
        {
            get
            {
                // The status is stored as an integer in client info item 119 and cast to
                // OEFILEStatus. C# performs that cast even if the stored integer matches no
                // defined member.
                return (ProFileTL.OEFILEStatus)ClientInfoItem(119).AsInteger;
            }
            set
            {
                // Old and new values are compared as integers. Assigning the current status again
                // changes nothing: the file is not marked modified and no lock is suggested.
                if ((int)ClientInfoItem(119).AsInteger != ((int)value))
                {
                    // The new status is written before the lock check, so the SuggestDataLock call
                    // below reads the updated value back from item 119.
                    ClientInfoItem(119).AsInteger = (int)value;

                    // Marking the file as modified. Client Header is being used to hold the returns file status and is not being
                    // marked modified. GetRet.AddFileProcStatus() method calls this method
                    ((TGPFileHeader)Owner).ModifiedSinceSave = true;
                    // A lock is only suggested when a form set exists and item 19 is currently
                    // false. It is based on the client status in item 7 plus the new e-file
                    // status. Once item 19 is true, this setter never clears it.
                    if (GPFormSet != null)
                        if (!ClientInfoItem(19).AsBoolean)
                            ClientInfoItem(19).AsBoolean = GPFormSet.SuggestDataLock((ProFileTL.OClientStatus)ClientInfoItem(7).AsInteger, (ProFileTL.OEFILEStatus)ClientInfoItem(119).AsInteger);

                }
            }
        }



        #endregion


        #region IGPClient2 Members

        /// <summary>
        /// The five identifiers pass through unchanged to BuildTp1XmlContent. The returned string
        /// carries the XML declaration followed by the unindented TP1 element.
        /// </summary>
        public string BuildTp1Xml(string noPrep, string noReper, string noLogcl, string noSerieLogcl, string noAutoLogcl)
        {
            // Building the element and serializing it are kept apart; this method only adds the
            // document wrapper and declaration to what the builder returns.
            XElement element = BuildTp1XmlContent(noPrep, noReper, noLogcl, noSerieLogcl, noAutoLogcl);

            // The declaration states version 1.0, UTF-8 encoding and standalone "yes". It only
            // describes the text; the result is still a .NET string, not encoded bytes.
            var xmlForServer = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), element);

            // XDocument.ToString leaves the declaration out, so it is taken separately and put in
            // front of the body. DisableFormatting keeps the body on one line with no indentation
            // or added whitespace.
            var declaration = xmlForServer.Declaration;
            return declaration?.ToString() + xmlForServer.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Loads the caller's identifiers into a TP1 e-file builder and lets it build the XML
        /// element from this client's data.
        /// </summary>
        private XElement BuildTp1XmlContent(string noPrep, string noReper, string noLogcl, string noSerieLogcl, string noAutoLogcl)
        {
            // A new builder is created on each call, so identifiers set for one export do not
            // carry over into the next.
            TP1EFileBuilder efb = new TP1EFileBuilder();

            // The parameters map in order: noPrep to PrepareNo, noReper to RepresentativeNo,
            // noLogcl to CustomSoftProdId, noSerieLogcl to CustomProdSerie and noAutoLogcl to
            // ReturnSoftProdId. All five are set before BuildXML runs, so the builder has them
            // when it reads the client.
            efb.SetValue(EFileKey.PrepareNo, noPrep);
            efb.SetValue(EFileKey.RepresentativeNo, noReper);
            efb.SetValue(EFileKey.CustomSoftProdId, noLogcl);
            efb.SetValue(EFileKey.CustomProdSerie, noSerieLogcl);
            efb.SetValue(EFileKey.ReturnSoftProdId, noAutoLogcl);

            // The client itself is passed to BuildXML, which is where the return data for the TP1
            // element comes from.
            return efb.BuildXML(this);
        }

        #endregion
    }
}

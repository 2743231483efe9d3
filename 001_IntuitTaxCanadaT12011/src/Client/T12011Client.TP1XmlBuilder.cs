/*
 * Supplies tax-year values and output for a T12011Client: a text lookup of named constants from
 * TaxConstants, the tax-year end, a T1013 status kept in client info item 119, the TP1 XML text,
 * and a helper that appends rows to a TP1R table. GetTaxConstant first picks a form name and a
 * WITB amount table from the province in T1Info.B[11]. It then hashes the lower-cased name and
 * switches on that hash, so each call resolves one name on its own, with no state kept between
 * calls. BuildTp1Xml loads five profile numbers into a new TP1EFileBuilder, lets it build the root
 * element from this client, and serializes the result as a UTF-8 string. The T1013Status setter
 * stores a changed status, marks the owning file as modified and may set client info item 19 from
 * GPFormSet.SuggestDataLock.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using System;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    using Intuit.Tax.Canada.T12011.EFile;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Engine.Client;
    using Intuit.Tax.Engine.EFile;
    using Intuit.Tax.Engine.File;
    using Intuit.Tax.ProfileSupport;
    using Intuit.Tax.ProfileSupport.Util;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.ProfileSupport.Province;

    /// <summary>
    /// The T12011 Client class. It stores all the values of the client.
    /// </summary>
    public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Returns the named constant as text, or an empty string when TaxConstants is null or the
        /// name's hash matches no case. The province switch runs on every call, even for names
        /// whose case reads other TaxConstants members, because the hash switch reads theAmounts
        /// and C# requires it to be assigned on every path before that point.
        /// </summary>
        public string GetTaxConstant(string Name, object Parameters)
        {
            // Set by the province switch below. Every branch of that switch, including both
            // defaults, assigns a table, and that is what lets the hash switch read this variable.
            TWITBAmounts theAmounts;
            // Returned as is for the form-name key. Each path through the province switch sets it
            // to one of six strings.
            string FormName = string.Empty;
            // Holds the result. Every path through the method sets it, to an empty string when
            // nothing matches.
            string sRetVal = string.Empty;
            // Name is lower-cased before hashing, so names that differ only in letter case, for
            // example 'Base4' and 'BASE4', give the same hash and reach the same case. A null Name
            // throws NullReferenceException here, before TaxConstants is checked.
            uint uHash = HashELF(Name.ToLower());
            // Without TaxConstants there is nothing to read. The method then skips both switches
            // and returns an empty string.
            if (TaxConstants != null)
            {
                // The province is element 11 of T1Info.B, cast to T1Province. The inner switch in
                // the default branch reads the same element again.
                T1Province iProv = (T1Province)this.T1Info.B[11];
                // Five provinces get their own form name and amount table here. Every other value
                // shares the form name set in the default branch and gets its table from a second
                // switch.
                switch (iProv)
                {
                    case T1Province.ALBERTA:
                        FormName = "5009-S6";
                        theAmounts = TaxConstants.ABWITBAmounts;
                        break;
                    case T1Province.BRITISH_COLUMBIA:
                        FormName = "5010-S6";
                        theAmounts = TaxConstants.BCWITBAmounts;
                        break;
                    case T1Province.QUEBEC:
                        FormName = "5005-S6";
                        theAmounts = TaxConstants.QCWITBAmounts;
                        break;
                    case T1Province.NUNAVUT:
                        FormName = "5014-S6";
                        theAmounts = TaxConstants.NUWITBAmounts;
                        break;
                    case T1Province.ONTARIO:
                        FormName = "5006-S6";
                        theAmounts = TaxConstants.ONWITBAmounts;
                        break;
                    // Worked case: MANITOBA has no outer case, so FormName becomes "5000-S6" and
                    // the inner switch picks MBWITBAmounts. For ALBERTA, the outer case gives
                    // "5009-S6" and ABWITBAmounts instead.
                    default:
                        {
                            FormName = "5000-S6";
                            // Reads the same province value again to choose the amount table for
                            // the provinces that share the common form name.
                            switch ((T1Province)this.T1Info.B[11])
                            {
                                case T1Province.NUNAVUT:
                                    theAmounts = TaxConstants.NUWITBAmounts;
                                    break;
                                case T1Province.NEWFOUNDLAND_LABRADOR:
                                    theAmounts = TaxConstants.NFWITBAmounts;
                                    break;
                                case T1Province.PRINCE_EDWARD:
                                    theAmounts = TaxConstants.PEWITBAmounts;
                                    break;
                                case T1Province.NOVA_SCOTIA:
                                    theAmounts = TaxConstants.NSWITBAmounts;
                                    break;
                                case T1Province.NEW_BRUNSWICK:
                                    theAmounts = TaxConstants.NBWITBAmounts;
                                    break;
                                case T1Province.MANITOBA:
                                    theAmounts = TaxConstants.MBWITBAmounts;
                                    break;
                                case T1Province.SASKATCHEWAN:
                                    theAmounts = TaxConstants.SKWITBAmounts;
                                    break;
                                case T1Province.YUKON:
                                    theAmounts = TaxConstants.YTWITBAmounts;
                                    break;
                                case T1Province.NORTHWEST_TERRITORIES:
                                    theAmounts = TaxConstants.NTWITBAmounts;
                                    break;
                                case T1Province.DEPENDANCY_OF_RESERVE:
                                    theAmounts = TaxConstants.DRWITBAmounts;
                                    break;
                                // Any province value not listed in either switch, including an
                                // integer outside the named T1Province members, gets
                                // NRWITBAmounts.
                                default:
                                    theAmounts = TaxConstants.NRWITBAmounts;
                                    break;
                            }

                            break;
                        }
                }

                // Each case compares the hash from above with one fixed value and formats one
                // member of theAmounts or TaxConstants. The result depends only on the name and,
                // for the WITB members, on the province chosen above. Members whose names mark
                // them as rates are passed to FormatConstant with true as a second argument.
                // Amounts use the single-argument call.
                switch (uHash)
                {
                    // The only case whose text doesn't come from FormatConstant. It returns the
                    // form name set by the province switch, for example "5010-S6" for
                    // BRITISH_COLUMBIA.
                    case 64273490:
                        /* GetWITBAmt( 'FormName' ) */
                        sRetVal = FormName;
                        break;
                    case 251983797:
                        /* GetWITBAmt( 'Base1Single' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base1Single);
                        break;
                    case 084210229:
                        /* GetWITBAmt( 'Base4' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base4);
                        break;
                    case 142970100:
                        /* GetWITBAmt( 'Base2Single' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base2Single);
                        break;
                    // Formats Base2EligibleDepOrSpouse from the province table, in the same way as
                    // the Base2Single case above, without the extra argument.
                    case 244025028:
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base2EligibleDepOrSpouse);
                        break;
                    case 200074532:
                        /* GetWITBAmt( 'Base3Single' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base3Single);
                        break;
                    case 150385748:
                        /* GetWITBAmt( 'Base3EligibleDepOrSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base3EligibleDepOrSpouse);
                        break;
                    case 175935752:
                        /* GetWITBAmt( 'WITBLimit' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.WITBLimit);
                        break;
                    case 001747685:
                        /* GetWITBAmt( 'Base5Single' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base5Single);
                        break;
                    case 151566068:
                        /* GetWITBAmt( 'Base5EligibleDepOrSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base5EligibleDepOrSpouse);
                        break;
                    // From here, the WITB rate members are formatted with true as the extra
                    // argument, unlike the base and income-level amounts around them.
                    case 123444453:
                        /* GetWITBAmt( 'Rate4SpouseDisability' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate4SpouseDisability, true);
                        break;
                    case 214628261:
                        /* GetWITBAmt( 'Rate4Single' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate4Single, true);
                        break;
                    case 129559541:
                        /* GetWITBAmt( 'IncomeLevelDisabilitySupp' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.IncomeLevelDisabilitySupp);
                        break;
                    case 215494676:
                        /* GetWITBAmt( 'IncomeLevelDisabilitySpouseSupp' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.IncomeLevelDisabilitySpouseSupp);
                        break;
                    case 001470104:
                        /* GetWITBAmt( 'IncomeLevelDisabilitySpouseJointSupp' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.IncomeLevelDisabilitySpouseJointSupp);
                        break;
                    case 149473445:
                        /* GetWITBAmt( 'Rate1Single' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate1Single, true);
                        break;
                    case 113038325:
                        /* GetWITBAmt( 'Rate1BaseEligibleDepOrSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate1EligibleDepOrSpouse, true);
                        break;
                    case 166250661:
                        /* GetWITBAmt( 'Rate2Single' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate2Single, true);
                        break;
                    case 113041125:
                        /* GetWITBAmt( 'Rate2BaseEligibleDepOrSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate2EligibleDepOrSpouse, true);
                        break;
                    case 122654149:
                        /* GetWITBAmt( 'Base1BaseEligibleDepOrSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base1EligibleDepOrSpouse);
                        break;
                    case 065392389:
                        /* GetWITBAmt( 'Rate1SingleWithEligibleDep' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate1EligibleDepNoEligibleSpouse, true);
                        break;
                    // Reads Rate1EligibleDepOrSpouse, the same member as an earlier case, so two
                    // different hash values yield the same text.
                    case 095692997:
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate1EligibleDepOrSpouse, true);
                        break;
                    case 162522628:
                        /* GetWITBAmt( 'Base2EligibleSpouseNoEligibleDependant' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base2EligibleSpouseNoEligibleDependant);
                        break;
                    case 089192661:
                        /* GetWITBAmt( 'Base2EligibleDepNoEligibleSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base2EligibleDepNoEligibleSpouse);
                        break;
                    case 007899779:
                        /* GetWITBAmt( 'Rate3' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate3, true);
                        break;
                    case 019625120:
                        /* GetWITBAmt( 'Rate3SpouseOrDep' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Rate3SpouseOrDep, true);
                        break;
                    case 092523173:
                        /* GetWITBAmt( 'Base5EligibleDependantNoEligibleSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base5EligibleDependantNoEligibleSpouse);
                        break;
                    case 064247461:
                        /* GetWITBAmt( 'Base5EligibleDependantAndEligibleSpouse' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.Base5EligibleDependantAndEligibleSpouse);
                        break;
                    case 129192880:
                        /* GetWITBAmt( 'IncomeLevelDisabilitySpouseNoDep' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.IncomeLevelDisabilitySpouseNoDep);
                        break;
                    case 130596360:
                        /* GetWITBAmt( 'IncomeLevelDisabilityBoth' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.IncomeLevelDisabilityBoth);
                        break;
                    case 107912937:
                        /* GetWITBAmt( 'IncomeLevelDisabilitySpouseBothII' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.IncomeLevelDisabilitySpouseBothII);
                        break;
                    case 131786609:
                        /* GetWITBAmt( 'AdjFamilyNetIncome1' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome1);
                        break;
                    case 131786610:
                        /* GetWITBAmt( 'AdjFamilyNetIncome2' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome2);
                        break;
                    case 131786611:
                        /* GetWITBAmt( 'AdjFamilyNetIncome3' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome3);
                        break;
                    case 131786612:
                        /* GetWITBAmt( 'AdjFamilyNetIncome4' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome4);
                        break;
                    case 131786613:
                        /* GetWITBAmt( 'AdjFamilyNetIncome5' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome5);
                        break;
                    case 131786614:
                        /* GetWITBAmt( 'AdjFamilyNetIncome6' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome6);
                        break;
                    case 131786615:
                        /* GetWITBAmt( 'AdjFamilyNetIncome7' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome7);
                        break;
                    case 131786616:
                        /* GetWITBAmt( 'AdjFamilyNetIncome8' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome8);
                        break;
                    case 131786617:
                        /* GetWITBAmt( 'AdjFamilyNetIncome9' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome9);
                        break;
                    case 229537584:
                        /* GetWITBAmt( 'AdjFamilyNetIncome10' ) */
                        sRetVal = StrUtil.FormatConstant(theAmounts.AdjFamilyNetIncome10);
                        break;
                    // From here to the end of the switch, every case ignores the province table
                    // and reads TaxConstants directly, so these results are the same whatever the
                    // client's province. Several of these members are cast to decimal before
                    // formatting.
                    case 109107029:
                        /* GetWITBAmt( 'Rate268' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.RC268AmountPercentage, true);
                        break;
                    case 243370133:
                        /* GetWITBAmt( 'Rate267' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.RC267PensionPercentage, true);
                        break;
                    case 252123781:
                        /* GetWITBAmt( 'Rate269TaxRefund' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.RC269TaxRefundPercentage, true);
                        break;
                    case 266438805:
                        /* GetWITBAmt( 'Rate269Pension' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.RC269PensionPercentage, true);
                        break;
                    case 182265861:
                        /* GetWITBAmt( 'Rate269Deduction' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.RC269DeductionPercentage, true);
                        break;
                    case 043060227:
                        /* GetWITBAmt( 'Max269Earnings' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.RC269MaxEarnings);
                        break;
                    case 113143621:
                        /* GetWITBAmt( 'Rate269ForeignPurchaseLimit' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.RC269ForeignPurchaseLimitPercentage, true);
                        break;
                    case 168577156:
                        /* GetWITBAmt( 'Max269PurchaseLimit' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.RC269PurchaseLimit);
                        break;
                    case 060530357:
                        /* GetWITBAmt( 'Rate269ContributionRate' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.RC269ContributionRatePercentage, true);
                        break;
                    // FederalTaxIncomeThreshold is read at indexes 1 to 3 across this case and the
                    // next two, each element cast to decimal. Index 0 is not read by this method.
                    case 204308161:
                        /* GetWITBAmt( 'FTIThreshold1' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.FederalTaxIncomeThreshold[1]);
                        break;
                    // Formats FederalTaxIncomeThreshold[2], cast to decimal like the element
                    // above.
                    case 204308162:
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.FederalTaxIncomeThreshold[2]);
                        break;
                    // Formats FederalTaxIncomeThreshold[3], the last federal threshold this method
                    // reads.
                    case 204308163:
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.FederalTaxIncomeThreshold[3]);
                        break;
                    // The provincial threshold arrays follow the same pattern: one case per index,
                    // starting at 1, each element cast to decimal before formatting.
                    case 204305185:
                        /* GetSKAmt( 'SK.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.SKTaxIncomeThreshold[1]);
                        break;
                    case 204305186:
                        /* GetSKAmt( 'SK.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.SKTaxIncomeThreshold[2]);
                        break;
                    case 213833412:
                        /* GetSKAmt( 'SK.Amounts.DependantUnder18Amount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.SKAmounts.DependantUnder18Amount);
                        break;
                    case 184558484:
                        /* GetSKAmt( 'SK.Amounts.SeniorsAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.SKAmounts.SeniorsAmount);
                        break;
                    case 156845924:
                        /* GetSKAmt( 'SK.Amounts.PensionIncomeAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.SKAmounts.PensionIncomeAmount);
                        break;
                    case 204310961:
                        /* GetYTAmt( 'YT.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.YTTaxIncomeThreshold[1]);
                        break;
                    case 204310962:
                        /* GetYTAmt( 'YT.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.YTTaxIncomeThreshold[2]);
                        break;
                    case 204310963:
                        /* GetYTAmt( 'YT.TaxIncomeThreshold[3]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.YTTaxIncomeThreshold[3]);
                        break;
                    // Single amounts such as the NF low-income bases are passed to FormatConstant
                    // without a cast, unlike the threshold array elements.
                    case 90279153:
                        /* GetNFAmt( 'NF.LowIncomeBaseAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NFLowIncomeBaseAmount);
                        break;
                    case 90279154:
                        /* GetNFAmt( 'NF.LowIncomeBaseAmount2' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NFLowIncomeBaseAmount2);
                        break;
                    case 71231557:
                        /* GetNFAmt( 'NF.Adoption' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NFAdoption);
                        break;
                    case 204307857:
                        /* GetNFAmt( 'NF.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NFTaxIncomeThreshold[1]);
                        break;
                    case 204307858:
                        /* GetNFAmt( 'NF.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NFTaxIncomeThreshold[2]);
                        break;
                    case 155443812:
                        /* GetNSAmt( 'NS.Amounts.PensionIncomeAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NSAmounts.PensionIncomeAmount);
                        break;
                    case 204307617:
                        /* GetNSAmt( 'NS.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NSTaxIncomeThreshold[1]);
                        break;
                    case 204307618:
                        /* GetNSAmt( 'NS.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NSTaxIncomeThreshold[2]);
                        break;
                    case 204307619:
                        /* GetNSAmt( 'NS.TaxIncomeThreshold[3]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NSTaxIncomeThreshold[3]);
                        break;
                    case 204307620:
                        /* GetNSAmt( 'NS.TaxIncomeThreshold[4]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NSTaxIncomeThreshold[4]);
                        break;
                    case 102494148:
                        /* GetNSAmt( 'NS.DependantCredit ' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NSDependantCredit);
                        break;
                    case 202169812:
                        /* GetNSAmt( 'NS.FirefighterTaxCredit ' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NSFirefighterTaxCredit);
                        break;
                    case 049085956:
                        /* GetNSAmt( 'NS.GraduateRetentionUniversity ' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NSGraduateRetentionUniversity);
                        break;
                    case 138368900:
                        /* GetNSAmt( 'NS.GraduateRetentionCollege ' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NSGraduateRetentionCollege);
                        break;
                    case 156746676:
                        /* GetNBAmt( 'NB.Amounts.PensionIncomeAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NBAmounts.PensionIncomeAmount);
                        break;
                    case 204307921:
                        /* GetNBAmt( 'NB.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NBTaxIncomeThreshold[1]);
                        break;
                    case 204307922:
                        /* GetNBAmt( 'NB.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NBTaxIncomeThreshold[2]);
                        break;
                    case 204307923:
                        /* GetNBAmt( 'NB.TaxIncomeThreshold[3]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NBTaxIncomeThreshold[3]);
                        break;
                    case 155450484:
                        /* GetONAmt( 'ON.Amounts.PensionIncomeAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ONAmounts.PensionIncomeAmount);
                        break;
                    case 205449317:
                        /* GetAmt( 'ON.Adoption' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ONAdoption);
                        break;
                    case 204308241:
                        /* GetONAmt( 'ON.TaxIncomeThreshold[1] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.ONTaxIncomeThreshold[1]);
                        break;
                    case 204308242:
                        /* GetONAmt( 'ON.TaxIncomeThreshold[2] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.ONTaxIncomeThreshold[2]);
                        break;
                    case 180839284:
                        /* GetONAmt( 'ON.DependantReduction' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ONDependantReduction);
                        break;
                    case 252672961:
                        /* GetONAmt( 'ON.SurtaxAmount1' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ONSurtaxAmount1);
                        break;
                    case 252672962:
                        /* GetONAmt( 'ON.SurtaxAmount2' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ONSurtaxAmount2);
                        break;
                    case 245515089:
                        /* GetONAmt( 'ON.SurtaxRate1' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ONSurtaxRate1, true);
                        break;
                    case 245515090:
                        /* GetONAmt( 'ON.SurtaxRate2' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ONSurtaxRate2, true);
                        break;
                    case 138340405:
                        /* GetMBAmt( 'MBAdoption' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.MBAdoption);
                        break;
                    case 204307153:
                        /* GetMBAmt( 'MB.TaxIncomeThreshold[1] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.MBTaxIncomeThreshold[1]);
                        break;
                    case 204307154:
                        /* GetMBAmt( 'MB.TaxIncomeThreshold[2] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.MBTaxIncomeThreshold[2]);
                        break;
                    case 155391924:
                        /* GetABAmt( 'AB.Amounts.PensionIncomeAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ABAmounts.PensionIncomeAmount);
                        break;
                    case 253998180:
                        /* GetAmt( 'AB.Adoption' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.ABAdoption);
                        break;
                    case 253971812:
                        /* GetAmt( 'BC.Adoption' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.BCAdoption);
                        break;
                    case 204300705:
                        /* GetBCAmt( 'BC.TaxIncomeThreshold[1] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.BCTaxIncomeThreshold[1]);
                        break;
                    case 204300706:
                        /* GetBCAmt( 'BC.TaxIncomeThreshold[2] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.BCTaxIncomeThreshold[2]);
                        break;
                    case 204300707:
                        /* GetBCAmt( 'BC.TaxIncomeThreshold[3] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.BCTaxIncomeThreshold[3]);
                        break;
                    case 204300708:
                        /* GetBCAmt( 'BC.TaxIncomeThreshold[4] ' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.BCTaxIncomeThreshold[4]);
                        break;
                    // Unlike the threshold arrays, BCTaxReduction is read at index 0 and passed to
                    // FormatConstant without a decimal cast.
                    case 041261765:
                        /* GetBCAmt( 'BC.TaxReduction[0]' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.BCTaxReduction[0]);
                        break;
                    case 220302708:
                        /* GetBCAmt( 'BC.TaxReductionLimit' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.BCTaxReductionLimit);
                        break;
                    case 076031300:
                        /* GetBCAmt( 'BC.EmpInvCreditLimit' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.BCEmpInvCreditLimit);
                        break;
                    case 204307585:
                        /* GetNUAmt( 'NU.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NUTaxIncomeThreshold[1]);
                        break;
                    case 204307586:
                        /* GetNUAmt( 'NU.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NUTaxIncomeThreshold[2]);
                        break;
                    case 204307587:
                        /* GetNUAmt( 'NU.TaxIncomeThreshold[3]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NUTaxIncomeThreshold[3]);
                        break;
                    case 032000260:
                        /* GetNUAmt( 'NU.Amounts.VolunteerFireFighterTaxCredit' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NUAmounts.VolunteerFireFighterTaxCredit);
                        break;
                    case 193431908:
                        /* GetNUAmt( 'NU.Amounts.AmountForYoungChildren' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NUAmounts.AmountForYoungChildren);
                        break;
                    case 155444628:
                        /* GetNTAmt( 'NT.Amounts.PensionIncomeAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.NTAmounts.PensionIncomeAmount);
                        break;
                    case 204307633:
                        /* GetNTAmt( 'NT.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NTTaxIncomeThreshold[1]);
                        break;
                    case 204307634:
                        /* GetNTAmt( 'NT.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NTTaxIncomeThreshold[2]);
                        break;
                    case 204307635:
                        /* GetNTAmt( 'NT.TaxIncomeThreshold[3]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.NTTaxIncomeThreshold[3]);
                        break;

                    case 204308353:
                        /* GetPEAmt( 'PE.TaxIncomeThreshold[1]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.PETaxIncomeThreshold[1]);
                        break;
                    case 204308354:
                        /* GetPEAmt( 'PE.TaxIncomeThreshold[2]' ) */
                        sRetVal = StrUtil.FormatConstant((decimal)TaxConstants.PETaxIncomeThreshold[2]);
                        break;
                    case 000069956:
                        /* GetPEAmt( 'PE.ChildRedClaim' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.PEChildRedClaim);
                        break;
                    case 193444196:
                        /* GetPEAmt( 'PE.Amounts.AmountForYoungChildren' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.PEAmounts.AmountForYoungChildren);
                        break;
                    case 156777668:
                        /* GetPEAmt( 'PE.Amounts.PensionIncomeAmount' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.PEAmounts.PensionIncomeAmount);
                        break;
                    case 133903187:
                        /* GetAmt( 'TP752EligibleToolLimitApprenticeMechanic' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.TP752EligibleToolLimitApprenticeMechanic);
                        break;
                    
                    // These two credit bases are also read from TaxConstants directly, so their
                    // result doesn't depend on the province chosen above.
                    case 094380101:
                        /* GetAmt( 'GSTCredit.GSTBase' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.GSTCreditBase);
                        break;
                    case 093343269:
                        /* GetNBAmt( 'NB.GSTdependantcreditBase' ) */
                        sRetVal = StrUtil.FormatConstant(TaxConstants.GSTDependantCreditBase);
                        break;
                    // Any other hash, including the hash of an unknown or misspelled name, yields
                    // an empty string rather than an exception.
                    default:
                        sRetVal = string.Empty;
                        break;
                }
            }
            else sRetVal = string.Empty;
            
            // This is the empty string when TaxConstants is null or no case matched, and the
            // formatted constant otherwise.
            return sRetVal;
        }

        /// <summary>
        /// Returns the end of the tax year for the return.
        /// </summary>
        /// <returns>An <see cref="int"/> representing the end of the tax year for the return.</returns>
        public override int GetYearEnd()
        {
            // Read from the current-year constants rather than from this client's data, so every
            // client returns the same value.
            return TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear;
        }

        /// <summary>
        /// Gets or sets the T1013 status.
        /// </summary>
        public ProFileTL.OEFILEStatus T1013Status
        {
            get
            {
                // The status is stored as an integer in client info item 119 and cast to
                // OEFILEStatus on each read. Nothing is cached between reads.
                return (ProFileTL.OEFILEStatus)(int)ClientInfoItem(119).AsInteger;
            }

            set
            {
                // Writes happen only when the value changes. An assignment of the current value
                // therefore neither marks the file modified nor runs the lock suggestion again.
                if ((int)ClientInfoItem(119).AsInteger != (int)value)
                {
                    // The new value is stored first and the owner is flagged after it. Owner must
                    // be a TGPFileHeader for that cast to succeed.
                    ClientInfoItem(119).AsInteger = (int)value;
                    ((TGPFileHeader)Owner).ModifiedSinceSave = true;
                    // The flag in item 19 is only suggested while it is false and a form set
                    // exists. Once it is true, this setter leaves it true, and with no GPFormSet
                    // no suggestion is made.
                    if (null != GPFormSet && !ClientInfoItem(19).AsBoolean)
                    {
                        // SuggestDataLock receives the client status from item 7 and the status
                        // just written to item 119, so the new value, not the old one, drives the
                        // suggestion.
                        ClientInfoItem(19).AsBoolean = GPFormSet.SuggestDataLock((ProFileTL.OClientStatus)(int)ClientInfoItem(7).AsInteger, (ProFileTL.OEFILEStatus)(int)ClientInfoItem(119).AsInteger);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the TP1 file content.
        /// </summary>
        /// <param name="noPrep">Preparer number from profile.</param>
        /// <param name="noReper">Representative number from profile.</param>
        /// <param name="noLogcl">Software development number from profile.</param>
        /// <param name="noSerieLogcl">Software development next serial number from profile.</param>
        /// <param name="noAutoLogcl">Software certification number from profile.</param>
        /// <returns> Returns string of the XmlDocument to the TP1 file.</returns>
        public string BuildTp1Xml(string noPrep, string noReper, string noLogcl, string noSerieLogcl, string noAutoLogcl)
        {
            // A new builder is created for each call, so values set for one build don't carry into
            // the next. The five profile values are all set before BuildXML runs with this client.
            TP1EFileBuilder builder = new TP1EFileBuilder();
            // Each parameter is stored under its own EFileKey. noPrep goes in as the preparer
            // number.
            builder.SetValue(EFileKey.PreparerNumber, noPrep);

            builder.SetValue(EFileKey.Representative, noReper);

            // noLogcl is stored under SoftwareCertificationNumber. On the next call, noSerieLogcl
            // is stored under SoftwareSerialNumber.
            builder.SetValue(EFileKey.SoftwareCertificationNumber, noLogcl);

            builder.SetValue(EFileKey.SoftwareSerialNumber, noSerieLogcl);

            // noAutoLogcl is stored under SoftwareAuthorizationNumber, the last value set before
            // the document is built.
            builder.SetValue(EFileKey.SoftwareAuthorizationNumber, noAutoLogcl);

            // The declaration asks for version 1.0, UTF-8 and standalone="yes". The document's
            // content is the element that BuildXML returns for this client.
            XDocument doc = new XDocument(
                new XDeclaration("1.0", "UTF-8", "yes"), 
                builder.BuildXML(this));
            // When an XmlWriter writes to a TextWriter, the encoding named in the output
            // declaration comes from the TextWriter's Encoding, not from
            // XmlWriterSettings.Encoding. Utf8StringWriter therefore decides what the written
            // declaration says.
            using (Utf8StringWriter textWriter = new Utf8StringWriter())
            {
                // OmitXmlDeclaration keeps its default of false, so the declaration is written.
                // Indent also keeps its default of false, so the XML comes out without added line
                // breaks.
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
                {
                    Encoding = System.Text.Encoding.UTF8
                };
                // Disposing the XmlWriter at the end of this inner using flushes its buffered
                // output into textWriter. Reading textWriter before that point could return
                // incomplete XML.
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, xmlWriterSettings))
                {
                    doc.Save(xmlWriter);
                }
                // Returns the whole document as one string. The writer is disposed only after
                // ToString has produced it.
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Build and addd the T12011 TP1R items.
        /// </summary>
        /// <param name="fdItem">fdItem.</param>
        /// <param name="previous">previous.</param>
        /// <param name="current">current.</param>
        /// <param name="atp1RTable">atp1RTable.</param>
        private void BuildTp1RAddItem(ProFileTL.Field.IFieldDictionaryItem fdItem, decimal previous, decimal current, TExpandingGroup atp1RTable)
        {
            // 1000 is passed as the second argument, the same bound the check below uses. A line
            // that yields 1000 from this call is therefore never added.
            int iLine = StrUtil.StrToIntDef(fdItem.LineNumber.Line, 1000);
            // A row is added only when the description has non-blank text and the line number is
            // below 1000. For example, line "250" with a description adds a row numbered 250,
            // while a blank description or a result of 1000 adds nothing.
            if (!StrUtil.IsTrimmedNullOrEmpty(fdItem.Description) && iLine < 1000)
            {
                // AddGroup appends a row and returns its index. The index is used to fetch the new
                // row from the table, which is then cast to TSingleGroup.
                TSingleGroup line = (TSingleGroup)atp1RTable[atp1RTable.AddGroup()];
                // Slot 0 holds the line number, slot 1 the previous amount and slot 3 the current
                // amount. This method doesn't write slot 2.
                line[0] = iLine;
                // The description goes into S at index 0, alongside the numeric slots.
                line.S[0] = fdItem.Description;
                line[1] = previous;
                line[3] = current;
            }
        }
    }
}

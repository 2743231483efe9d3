/*
 * Copies amounts from the federal T1 groups, the RL slip summaries and several sub-forms into the
 * TP1 groups, and keeps the CCA class, asset and asset list tables linked before calculation runs.
 * CalcTP1TotalIncome does nothing unless the business total income flag is set. When it is set, it
 * fills the income lines, fills TP643 from T2200, and runs further helpers in a set order. It then
 * sets the spouse-dependent other income and the partnership income, totals the other income and
 * splits that total into numbered codes. On the pre-calc side, PreCalcTP1AssetList links class
 * rows and asset rows for the changed partner, and for the other partner when that partner has
 * business income. It then works out the two ownership percentages and creates capital gains links
 * from the linked rows. The linking must run first, because the gain step reads the proceeds,
 * expenses and labels that the linking writes.
 */
#region Imports

using Intuit.Tax.ProfileSupport.Util;

#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
    #region Derived T12012 Client Class

    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, 
        ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        #region new calc section

        /// <summary>
        /// Pairs copy Count of TP643 with copy Count of T2200. The two groups must line up copy for
        /// copy, because the loop bound comes from TP643 alone and is used to index T2200 as well.
        /// </summary>
        public static void CalcTP1TotalIncome_CalcTP643(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client)
        {
            // Each pass rewrites every mapped TP643 field from its T2200 copy, so values typed
            // directly into TP643 are replaced on each calculation.
            for (int Count = 0; Count < T1Client.TP643.CopyCount; Count++)
            {
                Engine.Group.TSingleGroup TP643 = T1Client.TP643[Count];
                Engine.Group.TSingleGroup T2200 = T1Client.T2200[Count];

                // Field 29 is written by raw index rather than through the TP643 enum, and it gets
                // the same tax year constant on every copy.
                TP643[29] = TaxConstants.TaxYear;
                // These three location codes come from the taxpayer's T1 information rather than
                // from T2200, so every TP643 copy receives identical values here.
                TP643.S[(int)Canada.TP1.TP643.ChildSchoolInformationLocationCode] = T1Client.T1Info.S[(int)Canada.T1.T1Information.ProvinceOrTerritoryOfResidence];
                TP643.S[(int)Canada.TP1.TP643.ChildSchoolLocationCode] = T1Client.T1Info.S[(int)Canada.T1.T1Information.BirthProvinceOrTerritory];
                TP643.S[(int)Canada.TP1.TP643.ChildResidenceLocationCode] = T1Client.T1Info.S[(int)Canada.T1.T1Information.CountryOfResidence];
                // From here the real (indexer), string (.S) and boolean (.B, byte-coded) fields
                // are copied one for one from the matching T2200 fields.
                TP643[(int)Canada.TP1.TP643.SchoolBoardNumber] = T2200[(int)T2200_96.RealFields.AppMblShlBrd];
                TP643[(int)Canada.TP1.TP643.AccountNumber] = T2200[(int)T2200_96.RealFields.AppMbAcct];
                TP643.S[(int)Canada.TP1.TP643.Name] = T2200.S[(int)T2200_96.StringFields.AppMsName];
                TP643.S[(int)Canada.TP1.TP643.SchoolLevelCode] = T2200.S[(int)T2200_96.StringFields.AppMsLvlCd];
                TP643.S[(int)Canada.TP1.TP643.ChildBirthYear] = T2200.S[(int)T2200_96.StringFields.AppMbBrth];
                TP643 [(int)Canada.TP1.TP643.TermDateCode] = T2200[(int)T2200_96.RealFields.AppMbTrmDt]; 
                TP643.B[(int)Canada.TP1.TP643.TP643ChildDisabled] = T2200.B[(int)T2200_96.BooleanFields.AppMsDsbl];
                TP643.B[(int)Canada.TP1.TP643.TP643CopyAmountPaid] = T2200.B[(int)T2200_96.BooleanFields.AppMsTtl];
                TP643.B[(int)Canada.TP1.TP643.TP643ChildAttendsSchoolLongDistance] = T2200.B[(int)T2200_96.BooleanFields.AppMsDsln];
                TP643.B[(int)Canada.TP1.TP643.TP643CopyMyEducationCreditExemption] = T2200.B[(int)T2200_96.BooleanFields.AppMsMec];
                TP643.B[(int)Canada.TP1.TP643.TP643ChildOtherEligibleChild] = T2200.B[(int)T2200_96.BooleanFields.AppMsOtr];
                TP643.S[(int)Canada.TP1.TP643.TP643CopyType1] = T2200.S[(int)T2200_96.StringFields.AppMsSchCd];
                TP643.B[(int)Canada.TP1.TP643.TP643ChildPartTimeStudent] = T2200.B[(int)T2200_96.BooleanFields.AppMsPtm];
                TP643.B[(int)Canada.TP1.TP643.TP643CopyChildWillBe19OrOlder] = T2200.B[(int)T2200_96.BooleanFields.AppMsElg];
                TP643.B[(int)Canada.TP1.TP643.TP643CopyType2] = T2200.B[(int)T2200_96.BooleanFields.AppMsCrsTyp];
                TP643.S[(int)Canada.TP1.TP643.NumberOfMonths] = T2200.S[(int)T2200_96.StringFields.AppMsCrsNm];

                // Builds the enrolment period as a semicolon-joined string of the period, from and
                // to values, leaving out whichever of from and to is empty. For example, period
                // "A", from "F" and an empty to give "A;F". With both empty, the result is the
                // period alone, even when the period is itself empty.
                if (T2200.S[(int)T2200_96.StringFields.AppMbFr] != string.Empty && T2200.S[(int)T2200_96.StringFields.AppMbTo] != string.Empty)
                {
                    TP643.S[(int)Canada.TP1.TP643.YearsPeriodOfEnrolment] = T2200.S[(int)T2200_96.StringFields.AppMsPrd] + ";" + T2200.S[(int)T2200_96.StringFields.AppMbFr] + ";" + T2200.S[(int)T2200_96.StringFields.AppMbTo];
                }
                else
                    if (T2200.S[(int)T2200_96.StringFields.AppMbFr] != string.Empty)
                    {
                        TP643.S[(int)Canada.TP1.TP643.YearsPeriodOfEnrolment] = T2200.S[(int)T2200_96.StringFields.AppMsPrd] + ";" + T2200.S[(int)T2200_96.StringFields.AppMbFr];
                    }
                    else if (T2200.S[(int)T2200_96.StringFields.AppMbTo] != string.Empty)
                    {
                        TP643.S[(int)Canada.TP1.TP643.YearsPeriodOfEnrolment] = T2200.S[(int)T2200_96.StringFields.AppMsPrd] + ";" + T2200.S[(int)T2200_96.StringFields.AppMbTo];
                    }
                    else
                    {
                        TP643.S[(int)Canada.TP1.TP643.YearsPeriodOfEnrolment] = T2200.S[(int)T2200_96.StringFields.AppMsPrd];
                    }


                // A nonzero T2200 AppMsMec value copies the value and its amount. A zero value
                // clears both TP643 fields, so figures from an earlier calculation do not linger.
                if (T2200[(int)T2200_96.RealFields.AppMsMec] != decimal.Zero)
                {
                    TP643[(int)Canada.TP1.TP643.ChildSchoolName] = T2200[(int)T2200_96.RealFields.AppMsMec];
                    TP643[(int)Canada.TP1.TP643.ChildSchoolCostAmount] = T2200[(int)T2200_96.RealFields.AppMsMecA];
                }
                else
                {
                    TP643.ClearReals(new int[] { (int)Canada.TP1.TP643.ChildSchoolName, (int)Canada.TP1.TP643.ChildSchoolCostAmount });
                }
                // The disabled type is 1 whenever AppMsMec is nonzero. Otherwise it is 2 only when
                // the T2200 type is 2, and any other source value, including 1, becomes 0.
                if (T2200[(int)T2200_96.RealFields.AppMsMec] == decimal.Zero)
                {
                    if (T2200.B[(int)T2200_96.BooleanFields.AppMsDsblTyp] == 2)
                        TP643.B[(int)Canada.TP1.TP643.TP643ChildDisabledType] = 2;
                    else
                        TP643.B[(int)Canada.TP1.TP643.TP643ChildDisabledType] = 0;
                }
                else
                {
                    TP643.B[(int)Canada.TP1.TP643.TP643ChildDisabledType] = 1;
                }

                // The institution code is copied unconditionally, whatever branch was taken above.
                TP643[(int)Canada.TP1.TP643.InstitutionCode] = T2200[(int)T2200_96.RealFields.AppMsInstCd];


                // Only a T2200 value of exactly 1 maps to 1. Any other value, including 0 for an
                // unanswered field, is written as 2, so this TP643 field is never left at 0.
                if (T2200.B[(int)T2200_96.BooleanFields.AppMsPrt] == 1)
                    TP643.B[(int)Canada.TP1.TP643.ChildAttendsSchoolInProvinceOrOutsideCanada] = 1;
                else
                    TP643.B[(int)Canada.TP1.TP643.ChildAttendsSchoolInProvinceOrOutsideCanada] = 2;

                TP643.S[(int)Canada.TP1.TP643.SchoolName] = T2200.S[(int)T2200_96.StringFields.AppMsSchNm];
                TP643.S[(int)Canada.TP1.TP643.PublicSchoolInformationStudentID] = T2200.S[(int)T2200_96.StringFields.AppMbSscn];
                // The same T1 education amount is written to every TP643 copy rather than an
                // amount taken from each T2200 copy.
                TP643[(int)Canada.TP1.TP643.TotalEligibleEducationAmount] = T1Client.T1Info[(int)Canada.T1.T1Information.EducationAmount];
            }
        }
        /// <summary>
        /// T1Spouse may be null, and that choice decides how the other income line is treated. All
        /// writes sit inside the business total income flag test. With the flag at 0, the method
        /// returns without touching any TP1 field, so earlier results stay as they were.
        /// </summary>
        public static void CalcTP1TotalIncome(Intuit.Tax.Canada.T12012.Client.T12012Client T1Client, Intuit.Tax.Canada.T12012.Client.T12012Client T1Spouse, bool TaxPayer)
        {
            // Common line 10100 calculation
            if (T1Client.TP1Calc.B[(int)Canada.TP1.TP1CalcInfo.BusinessTotalIncomeFlag] > 0)
            {
              
                // Dividend, pension and employment lines take the RL1 slip summary totals
                // directly.
                T1Client.TP1[(int)Canada.TP1.TP1Fields.TotalNonEligibleDividendsAmt ] = T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.TotalNonEligibleDividendsAmt];
                T1Client.TP1[(int)Canada.TP1.TP1Fields.TotalEligibleDividendsAmt] = T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.TotalEligibleDividendsAmt];
                T1Client.TP1[(int)Canada.TP1.TP1Fields.PensionIncomeAmount] = T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.TotalPensionIncome];
                T1Client.TP1[(int)Canada.TP1.TP1Fields.EmploymentIncome] = T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.TotalEmploymentIncome];
                T1Client.TP1[(int)Canada.TP1.TP1Fields.OtherEmploymentIncome] = T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.TotalOtherEmploymentIncome];
                // Unlike the plain copies above, self-employment income goes through AssignR,
                // which is also given the federal T1 business income field along with the RL1
                // total.
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.SelfEmploymentIncome, T1Client.T1, (int)T1Fields.BusinessIncome, T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.TotalSelfEmploymentIncome]);
                // Adds the taxable benefit total from the helper to the RL1 unemployment total,
                // but only when Line102500Flag is 1. For example, benefits of 500 and unemployment
                // of 1,200 give 1,700 with the flag at 1 and 500 otherwise.
                T1Client.TP1[(int)Canada.TP1.TP1Fields.OtherPensionsOrSuperannuationAmount] = CalcTP1TotalIncome_Get_Total_Avantage_Imposable(T1Client) + ((T1Client.TP1.B[(int)Canada.TP1.TP1Fields.Line102500Flag] == 1) ? T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.TotalUnemploymentAmount] : decimal.Zero);

                // TP643 must be filled before the later steps. TP752 must also be computed here,
                // before TP1OtherIncome.AdoptionBenefits reads TP752 further down.
                CalcTP1TotalIncome_CalcTP643(T1Client);

                CalcTP1TotalIncome_CalcTP752(T1Client);

                CalcTP1TotalIncome_CalcLine103EmploymentExpenses(T1Client);

                // The union dues line is the T4E union dues minus the RCGP premiums, passed
                // through MathUtil.CFindPos.
                T1Client.TP1[(int)Canada.TP1.TP1Fields.UnionDuesAndRCGPPremiumsPaid] = MathUtil.CFindPos(T1Client.T4E[(int)Canada.T1.T4E.UnionDues] - T1Client.T4E[(int)Canada.T1.T4E.RCGPPremiumsPaid]);

                T1Client.TP1[(int)Canada.TP1.TP1Fields.MovingExpenses] = T1Client.T1[(int)T1Fields.MovingExpenses];
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.WagesSalariesGratuitiesOtherEmplIncAmount, T1Client.T1, (int)T1Fields.WagesSalariesGratuities, T1Client.RL2Summary[(int)Canada.TP1.RL2Summary.WagesSalariesGratuities]);

                #region Spousal
                // With a spouse present, OtherIncome gets fOverride1 ORed in and its other flags
                // kept. This is the same mask pattern the file's own comments call read-only.
                if (T1Spouse != null)
                {
                    T1Client.TP1.AndOrRF((int)Canada.TP1.TP1Fields.OtherIncome, unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride1);
                    // Other income is drawn from the spouse's Schedule Q only when that schedule's
                    // taxable amount flag is 1. Any other value sets the line to zero.
                    if (T1Spouse.TP1ScheduleQ.B[(int)Canada.TP1.TP1ScheduleQ.TaxableAmountFlag] == 1)
                    {
                        // If either partner's split flag equals SplitClaimedForPersonalTaxPayer,
                        // only the QPP4714 amount is used. Otherwise the OAS469 and QPP4845
                        // amounts are summed.
                        if (T1Client.SplitPensionIncome.B[(int)Canada.TP1.SplitPensionIncome.SplitTaxPayerFlag] == (byte)FilingStatus.SplitStatus.SplitClaimedForPersonalTaxPayer
                            || T1Spouse.SplitPensionIncome.B[(int)Canada.TP1.SplitPensionIncome.SplitTaxPayerFlag] == (byte)FilingStatus.SplitStatus.SplitClaimedForPersonalTaxPayer)
                            T1Client.TP1[(int)Canada.TP1.TP1Fields.OtherIncome] = T1Spouse.TP1ScheduleQ[(int)Canada.TP1.TP1ScheduleQ.QPP4714TaxableAmt];
                        else
                            T1Client.TP1[(int)Canada.TP1.TP1Fields.OtherIncome] = T1Spouse.TP1ScheduleQ.NCSum(new int[] { (int)Canada.TP1.TP1ScheduleQ.OAS469TaxableAmt, (int)Canada.TP1.TP1ScheduleQ.QPP4845TaxableAmt });
                    }
                    else
                    {
                        T1Client.TP1[(int)Canada.TP1.TP1Fields.OtherIncome] = decimal.Zero;
                    }
                }
                else
                {
                    // Without a spouse, fValid and fOverride1 are cleared on OtherIncome, which
                    // makes it editable again. The value itself is not written, so it keeps
                    // whatever it held.
                    T1Client.TP1.AndOrRF((int)Canada.TP1.TP1Fields.OtherIncome, unchecked(~(ProFileTL.Field.FieldFlags.fValid | ProFileTL.Field.FieldFlags.fOverride1)), (ProFileTL.Field.FieldFlags)0);
                }
                #endregion

                // Align TP1 fields to Investments Summary Section
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.TaxableCapitalGainsAmount, T1Client.T1, (int)T1Fields.CapitalGainsTotalGrossTaxable, T1Client.TP1InvestIncome[(int)Canada.TP1.TP1InvestIncome.TaxableCapitalGains]);
                // Term deposit and strip bond amounts come straight from the investment income
                // summary, without the T1 field that AssignR receives for the neighbouring lines.
                T1Client.TP1[(int)Canada.TP1.TP1Fields.TermDepositCouponAmount] = T1Client.TP1InvestIncome[(int)Canada.TP1.TP1InvestIncome.TermDeposit];
                T1Client.TP1[(int)Canada.TP1.TP1Fields.StripBondAmount] = T1Client.TP1InvestIncome[(int)Canada.TP1.TP1InvestIncome.StripBond];
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.ForeignCurrencyAmount, T1Client.T1, (int)T1Fields.ForeignIncomeExchangeGrossTaxable, T1Client.TP1InvestIncome[(int)Canada.TP1.TP1InvestIncome.ForeignCurrencyNetIncome]);
                // TP2321, TP1129 and Schedule G are computed here, before the next line reads the
                // Schedule G taxable amount. Moving these calls below that line would make it read
                // stale values.
                CalcTP1TotalIncome_CalcTP2321(T1Client);
                CalcTP1129(T1Client);
                CalcTP1TotalIncome_CalcScheduleG(T1Client);
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.ScheduleGTaxableAmount, T1Client.T1, (int)T1Fields.ScheduleGTaxable, MathUtil.CFindPos(T1Client.TP1ScheduleG[(int)Canada.TP1.TP1ScheduleG.ScheduleGTaxableAmount]));
                // The foreign tax credit line comes from the DFA122 support field, with the
                // federal T1 FTC field given to AssignR alongside it.
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.FTC, T1Client.T1, (int)T1Fields.FTC, T1Client.TP1Support[(int)Canada.TP1.TP1SupportFields.DFA122]);
                // Adds the two RL5 BCMP amounts (169 and 170) and passes the result through
                // CFindPos before assigning it.
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.ShareOfPRTBCCPInCommonLine128, T1Client.T1, (int)T1Fields.BCMPNetInc, MathUtil.CFindPos(T1Client.RL5Summary[(int)Canada.TP1.RL5Summary.BCMP169NetIncm] + T1Client.RL5Summary[(int)Canada.TP1.RL5Summary.BCMP170BetInc]));
                // If either CPP or QPP deemed dividend field on the T1 carries fValid, the
                // partnership income line is their NCSum and gets fOverRide set. Otherwise,
                // fOverRide is cleared and the value comes from another source.
                if ((T1Client.T1.RF[(int)T1Fields.ShareCPPCPPDeemedDividend] & ProFileTL.Field.FieldFlags.fValid) != 0 || (T1Client.T1.RF[(int)T1Fields.ShareQPPQPPDeemedDividend] & ProFileTL.Field.FieldFlags.fValid) != 0) 
                {
                    T1Client.TP1[(int)Canada.TP1.TP1Fields.NetPartnershipIncomeAmount] = T1Client.T1.NCSum(new int[] { (int)T1Fields.ShareCPPCPPDeemedDividend, (int)T1Fields.ShareQPPQPPDeemedDividend });
                    T1Client.TP1.AndOrRF((int)Canada.TP1.TP1Fields.NetPartnershipIncomeAmount, unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverRide);
                }
                else
                {
                    // When RL5 slips exist, the partnership amount is taken from
                    // TP1OtherIncome.PartnershipNetIncome. With no RL5 slips, it falls back to the
                    // plain sum of the same two deemed dividend fields.
                    if (T1Client.RL5Table.GroupCount > 0 )
                    {
                        T1Client.TP1[(int)Canada.TP1.TP1Fields.NetPartnershipIncomeAmount] = T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.PartnershipNetIncome]; 
                    }
                    else
                    {
                        T1Client.TP1[(int)Canada.TP1.TP1Fields.NetPartnershipIncomeAmount] = T1Client.T1[(int)T1Fields.ShareQPPQPPDeemedDividend] + T1Client.T1[(int)T1Fields.ShareCPPCPPDeemedDividend];
                    }
                    T1Client.TP1.AndOrRF((int)Canada.TP1.TP1Fields.NetPartnershipIncomeAmount, unchecked(~ProFileTL.Field.FieldFlags.fOverRide), (ProFileTL.Field.FieldFlags)0);

                }
                // These four TP1OtherIncome fields are written before Totals is computed, so they
                // must stay above the sum below or the total would use old values.
                T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.AdoptionBenefits] = T1Client.TP752[(int)Canada.TP1.TP752.AdoptionBenefits];
                T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.CPPQPPContributionReduction] = T1Client.T1OtherIncome.NCSum(new int[] { (int)Canada.T1.T1OtherIncome.CPPQPPBenefitsRepayment, (int)Canada.T1.T1OtherIncome.AlaskaPFDRebate });
                T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.ProvincialTaxOnDeceasedRRSP] = T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.ProvincialTaxOnDeceasedRRSP];
                T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.EmployeeCommissions] = T1Client.RL1Summary[(int)Canada.TP1.RL1Summary.CommissionAmount];
                // Totals is CFindPos applied to the listed fields' NCSum, plus the
                // TP1OtherIncTable1 slip sum added outside CFindPos. Each field in this list
                // appears under exactly one code in the breakdown below, and the slip sum sits in
                // code 15. A field added to one list has to be added to the other, or the codes
                // will stop adding up to this total.
                T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.Totals] = MathUtil.CFindPos(T1Client.TP1OtherIncome.NCSum(new int[] {((int)Canada.TP1.TP1OtherIncome.BankruptcySuperannuation),((int)Canada.TP1.TP1OtherIncome.BuildersAssistancePlan),((int)Canada.TP1.TP1OtherIncome.BuildingsAssistancePlanReversal),
                                                    ((int)Canada.TP1.TP1OtherIncome.SpecialPaymentsUnderUnemploymentInsActAmount),((int)Canada.TP1.TP1OtherIncome.AdoptionBenefits),((int)Canada.TP1.TP1OtherIncome.CPPQPPContributionReduction),((int)Canada.TP1.TP1OtherIncome.RetiringAllowance),
                                                    ((int)Canada.TP1.TP1OtherIncome.IncomeTaxDeferral),((int)Canada.TP1.TP1OtherIncome.IncomeExemptSocialBenefits),((int)Canada.TP1.TP1OtherIncome.DividendTaxCredit),((int)Canada.TP1.TP1OtherIncome.RegNonEligDivTaxCredit),
                                                    ((int)Canada.TP1.TP1OtherIncome.CapitalCommitmentAmount),((int)Canada.TP1.TP1OtherIncome.DisabilitySupportsDeduction),((int)Canada.TP1.TP1OtherIncome.AssistedLivingPayment),((int)Canada.TP1.TP1OtherIncome.CanadaEmergencyWageSubsidy),
                                                    ((int)Canada.TP1.TP1OtherIncome.HomeBuyersPlanIncome),((int)Canada.TP1.TP1OtherIncome.HomeBuyersPlanIncomeReversal),((int)Canada.TP1.TP1OtherIncome.LifelongLearningPlanIncome),((int)Canada.TP1.TP1OtherIncome.OldAgeSecurityRecovery),((int)Canada.TP1.TP1OtherIncome.BorrowedEarningsInSPP),
                                                    ((int)Canada.TP1.TP1OtherIncome.TaxDeferral),((int)Canada.TP1.TP1OtherIncome.LoanHomeBuyersPlanRepayment),((int)Canada.TP1.TP1OtherIncome.RepaymentofUICBenefits1534),((int)Canada.TP1.TP1OtherIncome.OtherProvincialTaxesOn149),
                                                    ((int)Canada.TP1.TP1OtherIncome.OtherProvincialTaxesOn154),((int)Canada.TP1.TP1OtherIncome.LoanLifelongLearningPlanRepayment),((int)Canada.TP1.TP1OtherIncome.TradingIncomeForeign),((int)Canada.TP1.TP1OtherIncome.NetPartnershipIncomeNegLine128),
                                                    ((int)Canada.TP1.TP1OtherIncome.TaxableWithDrawalsFromOtherRetirementPlan),((int)Canada.TP1.TP1OtherIncome.OtherForeignIncome),((int)Canada.TP1.TP1OtherIncome.LifelongLearningPlanIncomeReversal),((int)Canada.TP1.TP1OtherIncome.AlaskaPFDRebate),
                                                    ((int)Canada.TP1.TP1OtherIncome.TransferOfIncomeAndIncomeFromAttributionRuleedAmount),((int)Canada.TP1.TP1OtherIncome.BarteredEconomy),((int)Canada.TP1.TP1OtherIncome.OtherTaxableAmount),((int)Canada.TP1.TP1OtherIncome.ProvincialTaxOnDeceasedRRSP),
                                                    ((int)Canada.TP1.TP1OtherIncome.EmployeeCommissions),((int)Canada.TP1.TP1OtherIncome.CommissionIncomeOther),((int)Canada.TP1.TP1OtherIncome.WorkingIncomeTaxBenefitAdvance)
                               })) + T1Client.TP1OtherIncTable1.SumSlips(0);
                // The TP1 other income total line is fed from the Totals field just computed, with
                // the federal T1 OtherIncome field passed to AssignR.
                T1Client.TP1.AssignR((int)Canada.TP1.TP1Fields.OtherIncomeTotal, T1Client.T1, (int)T1Fields.OtherIncome, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.Totals]);
                // Only a positive total produces income codes. A zero or negative total takes the
                // else branch, which resets the code fields.
                if (T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.Totals] > decimal.Zero)
                {
                    string Condition;
                    // Picks a label when a single component equals the whole total, checking the
                    // RL15 partnership line, then taxable withdrawals, then other foreign income,
                    // and the first match wins. For example, a total of 800 made up entirely of
                    // RL15 partnership income picks the RL15 string. Any slip sum in the total
                    // usually prevents a match, and then the label is empty.
                    if (T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.NetPartnershipIncomeNegLine128] == T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.Totals])
                        Condition = T1Client.ResourceStrings[Intuit.Tax.Canada.T12012.Client.T12012Main.mstTP1OtherIncomeRL15];
                    else if (T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.TaxableWithDrawalsFromOtherRetirementPlan] == T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.Totals])
                        Condition = T1Client.ResourceStrings[Intuit.Tax.Canada.T12012.Client.T12012Main.mstTP1OtherIncomeTaxableWithdrawals];
                    else if (T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.OtherForeignIncome] == T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.Totals])
                        Condition = T1Client.ResourceStrings[Intuit.Tax.Canada.T12012.Client.T12012Main.mstTP1OtherIncomeOtherForeign];
                    else
                        Condition = string.Empty;

                    // Builds up to 15 numbered code and amount pairs through NewTP1Code and stores
                    // the outcome in both LinesCount and the TP1 OtherEmploymentIncomeCode field.
                    // The call also receives the slip table, the total, a reference to the e-file
                    // income code count, the e-file line constant and the chosen label. Code 15
                    // groups the same four fields that the label check looks at, plus the slip
                    // sum.
                    Engine.Util.StructUtil.Assign2Values(T1Client.TP1OtherIncome, (int)Canada.TP1.TP1OtherIncome.LinesCount,
                                                          T1Client.TP1, (int)Canada.TP1.TP1Fields.OtherEmploymentIncomeCode,
                                                         NewTP1Code(T1Client, new T12012Client.TTP1Code[]{TP1Code(1, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.RetiringAllowance]),
                                                                                                         TP1Code(2, T1Client.TP1OtherIncome.NCSum(new int[] {(int)Canada.TP1.TP1OtherIncome.BarteredEconomy})),
                                                                                                          TP1Code(3, T1Client.TP1OtherIncome.NCSum(new int[]{(int)Canada.TP1.TP1OtherIncome.BuildersAssistancePlan,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.BuildingsAssistancePlanReversal,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.SpecialPaymentsUnderUnemploymentInsActAmount,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.EmployeeCommissions,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.IncomeTaxDeferral,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.IncomeExemptSocialBenefits,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.DividendTaxCredit,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.RegNonEligDivTaxCredit,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.CapitalCommitmentAmount,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.DisabilitySupportsDeduction,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.AssistedLivingPayment,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.ProvincialTaxOnDeceasedRRSP}))
                                                                                                        ,TP1Code(4, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.CanadaEmergencyWageSubsidy])
                                                                                                          ,TP1Code(5, T1Client.TP1OtherIncome.NCSum(new int[]{(int)Canada.TP1.TP1OtherIncome.HomeBuyersPlanIncome,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.HomeBuyersPlanIncomeReversal}))
                                                                                                          ,TP1Code(6, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.LifelongLearningPlanIncome])
                                                                                                         ,TP1Code(7, T1Client.TP1OtherIncome.NCSum(new int[]{(int)Canada.TP1.TP1OtherIncome.OldAgeSecurityRecovery,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.BorrowedEarningsInSPP,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.TaxDeferral,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.LoanHomeBuyersPlanRepayment,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.WorkingIncomeTaxBenefitAdvance }))
                                                                                                         ,TP1Code(8, T1Client.TP1OtherIncome.NCSum(new int[]{(int)Canada.TP1.TP1OtherIncome.RepaymentofUICBenefits1534,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.OtherProvincialTaxesOn149,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.OtherProvincialTaxesOn154 }))
                                                                                                         ,TP1Code(9, T1Client.TP1OtherIncome.NCSum(new int[]{(int)Canada.TP1.TP1OtherIncome.BankruptcySuperannuation,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.CPPQPPContributionReduction,
                                                                                                                                                            (int)Canada.TP1.TP1OtherIncome.LoanLifelongLearningPlanRepayment }))
                                                                                                         ,TP1Code(10, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.TradingIncomeForeign])
                                                                                                         ,TP1Code(11, T1Client.TP1OtherIncome.NCSum(new int[]{(int)Canada.TP1.TP1OtherIncome.LifelongLearningPlanIncomeReversal,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.AlaskaPFDRebate }))
                                                                                                         ,TP1Code(12, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.CommissionIncomeOther])
                                                                                                         ,TP1Code(13, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.AdoptionBenefits])
                                                                                                         ,TP1Code(14, T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.OtherTaxableAmount])
                                                                                                         ,TP1Code(15, T1Client.TP1OtherIncome.NCSum(new int[]{(int)Canada.TP1.TP1OtherIncome.NetPartnershipIncomeNegLine128,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.TaxableWithDrawalsFromOtherRetirementPlan,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.OtherForeignIncome,
                                                                                                                                                             (int)Canada.TP1.TP1OtherIncome.TransferOfIncomeAndIncomeFromAttributionRuleedAmount })
                                                                                                         +  T1Client.TP1OtherIncTable1.SumSlips(0)
                                                                                                         )
                                                               },
                                                          15, //At most 15 codes are allowed on a form; Preserved 1 space for form construction if more slips exist.
                                                          66, T1Client.TP1OtherIncTable1, // Max # of slips allowed for this case 
                                                          T1Client.TP1OtherIncome[(int)Canada.TP1.TP1OtherIncome.Totals], Engine.Util.StructUtil.ValueRef(T1Client.TP1EFILE, (int)Canada.TP1.TP1EFILE.TP1IncomeCodesCount),
                                                          Intuit.Tax.Canada.T12012.Client.T12012Main.adTP1EfileLine2491, Condition));
                }
                else
                {
                    // With no positive total, both the line count and the TP1 code field are set
                    // to 0.
                    Engine.Util.StructUtil.Assign2Values(T1Client.TP1OtherIncome, (int)Canada.TP1.TP1OtherIncome.LinesCount,
                                                         T1Client.TP1, (int)Canada.TP1.TP1Fields.OtherEmploymentIncomeCode,
                                                         0);
                    // The e-file income code count gets fOverride1 ORed in and its string is
                    // blanked, so no stale count remains from a positive total in an earlier
                    // calculation.
                    T1Client.TP1EFILE.AndOrSF((int)Canada.TP1.TP1EFILE.TP1IncomeCodesCount, unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride1);
                    T1Client.TP1EFILE.S[(int)Canada.TP1.TP1EFILE.TP1IncomeCodesCount] = string.Empty;
                }

            } // END Common line 10100 calculation
        }

        #endregion

        #region PreCalc Section

        ///<summary>
        ///Links the CCA classes to the asset list: the asset list entry is created when it is not present, otherwise it is updated.
        ///</summary>
        public static void PreCalcTP1Business_TP1LinkAssetList(T12012Client T1Client, T12012Client T1Spouse,
                                                Engine.Group.TExpandingGroup CCAClassTable,
                                                Engine.Group.TExpandingGroup CCAAssetTable,
                                                Engine.Group.TExpandingGroup AssetListTable)
        {
            // For each CCA class, the method scans every asset. An asset belongs to the class when
            // the asset's link into CCAClassTable points at a row with the class's slip number.
            // Every matched class keeps a class row in AssetListTable, and each of its asset rows
            // is moved to sit directly above that class row. The work grows with classes times
            // assets.
            int iSlip, iAsset, iAsset2, LastAssetSlip, Idx, LastIdx;
            Engine.Group.TSingleGroup CCAClass, Asset, AssetList, TP1AsstList;
            bool CCAClassFound;

            // link the CCA Class information to the asset list

            for (iSlip = 0; iSlip < CCAClassTable.GroupCount; iSlip++)
            {
                CCAClass = CCAClassTable[iSlip];
                CCAClassFound = false;
                // search CCA Asset for owners of CCAClass
                for (iAsset = 0; iAsset < CCAAssetTable.GroupCount; iAsset++)
                {
                    Asset = CCAAssetTable[iAsset];
                    // Ownership is tested by comparing slip numbers of the linked row and the
                    // class, not by comparing group references.
                    AssetList = (Engine.Group.TSingleGroup)Asset.FindLinkSingle(CCAClassTable);
                    if (AssetList != null && AssetList.SlipNo == CCAClass.SlipNo)
                    {
                        CCAClassFound = true;
                        // The debug state is off while the class row is looked up or created, and
                        // turned back on before rows are moved.
                        CalcDebug.SetDebug(T1Client, T1Spouse, false);
                        TP1AsstList = (Engine.Group.TSingleGroup)CCAClass.FindLinkSingle(AssetListTable);
                        if (TP1AsstList == null)
                        {
                            // A newly created class row gets Line102500Flag set to 1. The update
                            // loop below relies on this flag to treat it as a class total row
                            // rather than an asset row.
                            TP1AsstList = Canada.T1.Util.T1TaxUtil.CreateLink(CCAClass, AssetListTable);
                            TP1AsstList.B[(int)Canada.TP1.AssetList.Line102500Flag] = (byte)0x1;
                        }
                        CalcDebug.SetDebug(T1Client, T1Spouse, true);

                        // sort the asset list table
                        // find the last line102500Flag type
                        LastAssetSlip = 0;
                        // Walks back from the row just above this class row to find the nearest
                        // earlier row whose byte field 0 is 1. That row marks the end of the
                        // previous class block, and 0 is kept when none is found. For example, a
                        // class row at slip 5 with a flagged row at 2 gives LastAssetSlip 2.
                        for (Idx = TP1AsstList.SlipNo - 1; Idx >= 0; Idx--)
                            if (AssetListTable[Idx].PeekB(0) == 1)
                            {
                                LastAssetSlip = Idx;
                                break;
                            }

                        // Looks up whether this asset already has its own row in the asset list.
                        AssetList = (Engine.Group.TSingleGroup)Asset.FindLinkSingle(AssetListTable);

                        if (AssetList == null)
                        {
                            // A missing asset row is inserted at the index taken from the class
                            // row's slip number and linked to the asset.
                            Idx = MathUtil.IFindMax(0, TP1AsstList.SlipNo);
                            AssetListTable.InsertGroup(Idx);
                            AssetList = AssetListTable[Idx];
                            AssetList.AddLink(Asset);
                        }
                        else
                        {
                            iAsset2 = AssetList.SlipNo;
                            // A row lying before LastAssetSlip sits inside an earlier class's
                            // block, and adjacent swaps carry it forward to slip SlipNo-1, just
                            // above the class row. For example, with the class at 6 and the row at
                            // 1, the swaps run from 1 through 4 and leave the row at 5. Rows
                            // between LastAssetSlip and the class row are left where they are.
                            if (iAsset2 < LastAssetSlip)
                            {
                                LastIdx = TP1AsstList.SlipNo - 2;
                                for (Idx = iAsset2; Idx <= LastIdx; Idx++)
                                    AssetListTable.ExchangeSlips(Idx, Idx + 1);
                            }
                            else
                                if (iAsset2 > TP1AsstList.SlipNo)
                                {
                                    // A row lying after the class row is swapped backward until it
                                    // takes the class row's slot, which pushes the class row down
                                    // by one. For example, with the class at 6 and the row at 9,
                                    // the swaps are 9 and 8, 8 and 7, then 7 and 6.
                                    LastIdx = TP1AsstList.SlipNo + 1;
                                    for (Idx = iAsset2; Idx >= LastIdx; Idx--)
                                        AssetListTable.ExchangeSlips(Idx, Idx - 1);
                                }

                        }
                    }
                }

                // A class with no owning asset loses its link from its asset list row, if it has
                // one, so the cleanup below can treat that row as unlinked.
                if (!CCAClassFound)
                {
                    // remove any un-linked CCA Class information
                    TP1AsstList = (Engine.Group.TSingleGroup)CCAClass.FindLinkSingle(AssetListTable);
                    if (TP1AsstList != null)
                        TP1AsstList.RemoveLink(CCAClass);
                }
            }

            // Runs only after every class has been processed, so links removed in the loop above
            // are already gone when unlinked groups are removed.
            Canada.T1.Util.T1TaxUtil.RemoveUnlinkedGroups(new Engine.Group.TExpandingGroup[] { CCAAssetTable, CCAClassTable }, AssetListTable);

            // NOW UPDATE be sure that the Asset List is up to date with the Asset value
            for (iAsset = 0; iAsset < AssetListTable.GroupCount; iAsset++)
            {
                AssetList = AssetListTable[iAsset];
                // Class rows show balance, depreciation, sale date and Line51258 as read-only.
                // Proceeds, expenses of sale, percent of change, the label and the two choice
                // fields lose fValid and fOverride1 and gain fOverride2.
                if (AssetList.PeekB((int)Canada.TP1.AssetList.Line102500Flag) == 1)
                {
                    CCAClass = (Engine.Group.TSingleGroup)AssetList.FindLinkSingle(CCAClassTable);
                    AssetList.AndOrRFList(new int[] { (int)Canada.TP1.AssetList.CCABalance, (int)Canada.TP1.AssetList.DepreciationTaken,
                                                      (int)Canada.TP1.AssetList.SaleDate, (int)Canada.TP1.AssetList.Line51258 }, 
                                            unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride1); // Set as READ-ONLY
			        AssetList.AndOrRFList(new int[] {(int)Canada.TP1.AssetList.ProceedsOfDisposition, (int)Canada.TP1.AssetList.ExpensesOfSale, (int)Canada.TP1.AssetList.PercentOfChange}, unchecked(~(ProFileTL.Field.FieldFlags.fValid | ProFileTL.Field.FieldFlags.fOverride1)), ProFileTL.Field.FieldFlags.fOverride2); // Set as NOT-READ-ONLY
                    AssetList.AndOrSF((int)Canada.TP1.AssetList.AddressPostal, unchecked(~(ProFileTL.Field.FieldFlags.fValid | ProFileTL.Field.FieldFlags.fOverride1)), ProFileTL.Field.FieldFlags.fOverride2);   // Set as NOT-READ-ONLY
                    AssetList.AndOrBFList(new int[] { (int)Canada.TP1.AssetList.ProperlyChosen, (int)Canada.TP1.AssetList.ToInclude }, unchecked(~(ProFileTL.Field.FieldFlags.fValid | ProFileTL.Field.FieldFlags.fOverride1)), ProFileTL.Field.FieldFlags.fOverride2);
			        AssetList.S[(int)Canada.TP1.AssetList.AddressPostal] = "                                           " + T1Client.ResourceStrings[Intuit.Tax.Canada.T12012.Client.T12012Main.mstAssetListTotal];  // Pad space for print
			        // The class row's proceeds come from the class's hidden proceeds field. Both
			        // choice fields are fixed at 2 while the client's Debugging switch is off.
			        AssetList[(int)Canada.TP1.AssetList.ProceedsOfDisposition] = CCAClass.PeekR((int)Canada.TP1.CCAClass.Line102500_hProceedsOfDisposition);  
                    AssetList.Client.Debugging = false;
                    AssetList.B[(int)Canada.TP1.AssetList.ProperlyChosen] = 2;
			        AssetList.B[(int)Canada.TP1.AssetList.ToInclude] = 2;
                    AssetList.Client.Debugging = true;
                }
                else
                {
                    // Non-class rows are refreshed only when they still link to an asset. Unlinked
                    // rows keep whatever was entered on them.
                    Asset = (Engine.Group.TSingleGroup)AssetList.FindLinkSingle(CCAAssetTable);
                    if (Asset != null)
                    {
                        // Asset rows reverse the class row pattern: expenses of sale, percent of
                        // change, the label and both choice fields become read-only, and proceeds
                        // and Line51258 get fOverride2 added.
                        AssetList.AndOrRFList(new int[] { (int)Canada.TP1.AssetList.ExpensesOfSale, (int)Canada.TP1.AssetList.CCABalance, (int)Canada.TP1.AssetList.DepreciationTaken,
                                                            (int)Canada.TP1.AssetList.SaleDate, (int)Canada.TP1.AssetList.PercentOfChange },
                                                unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride1); // Set as READ-ONLY
                        AssetList.AndOrSF((int)Canada.TP1.AssetList.AddressPostal, unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride1);  // Set as READ-ONLY
                        AssetList.AndOrBFList(new int[] { (int)Canada.TP1.AssetList.ProperlyChosen, (int)Canada.TP1.AssetList.ToInclude }, unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride1); // Set as READ-ONLY
                        AssetList.AndOrRFList(new int[] { (int)Canada.TP1.AssetList.ProceedsOfDisposition, (int)Canada.TP1.AssetList.Line51258 }, unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride2);
                        AssetList[(int)Canada.TP1.AssetList.ProceedsOfDisposition] = Asset[(int)Canada.TP1.CCAAsset.Line102500_hProceedsOfDisposition];
                        AssetList.S[(int)Canada.TP1.AssetList.AddressPostal] = Asset.S[(int)Canada.TP1.CCAAsset.Line102500_AsstCd]; //"Address" & "AddressPostal" represents Asset Code
				        // Expenses of sale takes the fair market value when that is nonzero, and
				        // the recapture class cost otherwise. For example, an FMV of 0 and a class
				        // cost of 40,000 give 40,000.
				        if (Asset[(int)Canada.TP1.CCAAsset.Line102500_hFairMarketValue] == decimal.Zero)
                            AssetList[(int)Canada.TP1.AssetList.ExpensesOfSale] = Asset[(int)Canada.TP1.CCAAsset.Line102500_hRecaptureClassCost];
			            else
                            AssetList[(int)Canada.TP1.AssetList.ExpensesOfSale] = Asset[(int)Canada.TP1.CCAAsset.Line102500_hFairMarketValue];  // if not zero, it is FMV

                        // The CCA balance is the NCSum of undepreciated capital additions and
                        // undepreciated capital expenditures.
                        AssetList[(int)Canada.TP1.AssetList.CCABalance] = Asset.NCSum(new int[] { (int)Canada.TP1.CCAAsset.Line102500_hUndepreciatedCapitalAdditions, (int)Canada.TP1.CCAAsset.Line102500_hUndepreciatedCapitalExpenditures }); 
                        AssetList[(int)Canada.TP1.AssetList.DepreciationTaken] = Asset[(int)Canada.TP1.CCAAsset.Line102500_hDepreciationTaken];
						// The choice byte is copied from the asset's reception field, so it
						// follows the asset rather than the fixed value 2 that class rows receive.
						AssetList.B[(int)Canada.TP1.AssetList.ProperlyChosen] = Asset.B[(int)Canada.TP1.CCAAsset.Line102500_hVarReception];
                        AssetList[(int)Canada.TP1.AssetList.SaleDate] = Asset[(int)Canada.TP1.CCAAsset.Line102500_hDateSold];
                        AssetList[(int)Canada.TP1.AssetList.PercentOfChange] = Asset[(int)Canada.TP1.CCAAsset.Line102500_hPercentofChange];
                    }
		        }
            }
        }
        ///<summary>
        ///Removes the asset's links to the capital gains tables selected by GroupType.
        ///</summary>
        public static void PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(Engine.Group.TExpandingGroup[] Groups, Engine.Group.TSingleGroup Asset, int[] GroupType)
        {
            // Each GroupType entry is an index into Groups. Only tables the asset actually links
            // to are unlinked, and entries left out of GroupType keep their links.
            for (int Idx = 0; Idx <= GroupType.GetUpperBound(0); Idx++)
               if (Asset.FindLinkSingle(Groups[GroupType[Idx]]) != null)
                  Asset.RemoveLink(Groups[GroupType[Idx]]);
        }
        ///<summary>
        /// Creates the capital gains links for the asset list entries that show a gain.
        /// </summary>
        public static void PreCalcTP1Business_TP1CreateCapGainsLinks(Engine.Group.TExpandingGroup AssetList, Engine.Group.TExpandingGroup fAssetList,
                                     Engine.Group.TExpandingGroup AssetTable, Engine.Group.TExpandingGroup qRealEstateTable, Engine.Group.TExpandingGroup fRealEstateTable,
                                     Engine.Group.TExpandingGroup qQualifiedFarmProp, Engine.Group.TExpandingGroup fQualifiedFarmProp, Engine.Group.TExpandingGroup qCapitalFish,
                                     decimal Percent, decimal ucPercent, bool Coupled, bool isTP1Fishing)
        {
            // Callers pass Groups in the order real estate (0), farm property (1), fishing (2).
            // Each array lists the tables to clear when keeping the first kind named: real estate
            // clears 1 and 2, farm clears 2 and 0, fishing clears 0 and 1. ShowNoneIdx clears all
            // three.
            int[] RealEstateIdx = new int[] { 1, 2 };
            int[] QualifiedFarmPropIdx = new int[] { 2, 0 };
            int[] CapitalFishIdx = new int[] { 0, 1 };
            int[] ShowNoneIdx = new int[] { 0, 1, 2 };

            // Each asset list row ends with either exactly one gain link of the matching kind or
            // no gain link at all.
            for (int Idx = 0; Idx < AssetList.GroupCount; Idx++)
            {
                Engine.Group.TSingleGroup AssetListGroup, Asset, oAsset, fAssetListTable;
                int GainType;
                AssetListGroup = AssetList[Idx];

                // A row counts as a gain when its CapitalGainMFTLink string lacks fOverride2,
                // proceeds exceed expenses of sale, and Percent is positive. For example, proceeds
                // of 120,000, expenses of 100,000 and Percent 50 qualify. Equal amounts or a
                // Percent of 0 send the row to the clearing branch.
                if (((AssetListGroup.SF[(int)Canada.TP1.TP1AssetListFields.CapitalGainMFTLink] & ProFileTL.Field.FieldFlags.fOverride2) != ProFileTL.Field.FieldFlags.fOverride2) && AssetListGroup[(int)Canada.TP1.TP1AssetListFields.ProceedsOfDispositionLink] > AssetListGroup[(int)Canada.TP1.TP1AssetListFields.ExpensesOfSaleLink] && Percent > decimal.Zero)
                {     // there is a gain
                    // Property type 0 means real estate. Any other type is fishing property when
                    // isTP1Fishing is set and farm property otherwise. GainType records 0, 2 or 1
                    // for the owner lookup below.
                    if (AssetListGroup.B[(int)Canada.TP1.TP1AssetListFields.PropertyTypeLink] == 0)
                    {    // real estate
                        PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new Engine.Group.TExpandingGroup[] { qRealEstateTable, qQualifiedFarmProp, qCapitalFish }, AssetListGroup, RealEstateIdx);
                        Asset = Canada.T1.Util.T1TaxUtil.CreateLink(AssetListGroup, qRealEstateTable);
                        GainType = 0;
                    }
                    else if(isTP1Fishing)
                    {    // Qualified Fishing Property

                        PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new Engine.Group.TExpandingGroup[] { qRealEstateTable, qQualifiedFarmProp, qCapitalFish }, AssetListGroup, CapitalFishIdx);
                        Asset = Canada.T1.Util.T1TaxUtil.CreateLink(AssetListGroup, qCapitalFish);
                        GainType = 2;
                    }
                    else 
                    {    // qualified farm property
                        
                        PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new Engine.Group.TExpandingGroup[] { qRealEstateTable, qQualifiedFarmProp, qCapitalFish }, AssetListGroup, QualifiedFarmPropIdx);
                        Asset = Canada.T1.Util.T1TaxUtil.CreateLink(AssetListGroup, qQualifiedFarmProp);
                        GainType = 1;
                    }

                    if (Asset != null)
                    {
                        // The gain record's name comes from the row's AddressPostal field, which
                        // holds the asset code on asset rows and the padded total label on class
                        // rows.
                        Asset.S[(int)Canada.TP1.TP1QFPPrpOwnrs.Name] = AssetListGroup.S[(int)Canada.TP1.AssetList.AddressPostal];
                        Asset.AndOrRF((int)Canada.TP1.TP1QFPPrpOwnrs.AdjustedCostBase, unchecked((ProFileTL.Field.FieldFlags)~0), ProFileTL.Field.FieldFlags.fOverride1);  // Set as READ-ONLY
                        // The adjusted cost base is the row's unscaled ExpensesOfSale, while the
                        // two amounts below are scaled by the owner's share.
                        Asset[(int)Canada.TP1.TP1QFPPrpOwnrs.AdjustedCostBase] = AssetListGroup[(int)Canada.TP1.AssetList.ExpensesOfSale];

                        // Proceeds and Line51258 are the link amounts times Percent over 100,
                        // passed to CDollar. For example, 120,000 and 100,000 at 50 percent give
                        // 60,000 and 50,000.
                        Asset[(int)Canada.TP1.TP1QFPPrpOwnrs.ProceedsOfDisposition] = MathUtil.CDollar(AssetListGroup[(int)Canada.TP1.TP1AssetListFields.ProceedsOfDispositionLink] * Percent / 100);
                        Asset[(int)Canada.TP1.TP1QFPPrpOwnrs.Line51258] = MathUtil.CDollar(AssetListGroup[(int)Canada.TP1.TP1AssetListFields.ExpensesOfSaleLink] * Percent / 100);
                        // The SIN field's fValid and fOverride1 are cleared before it is filled
                        // from the federal owner record.
                        Asset.AndOrRF((int)Canada.TP1.TP1QFPPrpOwnrs.SIN, unchecked(~(ProFileTL.Field.FieldFlags.fValid | ProFileTL.Field.FieldFlags.fOverride1)), (ProFileTL.Field.FieldFlags)0);

                        // The SIN is found by following the chain from the row to its asset, then
                        // to the federal asset list row, then to that row's federal real estate or
                        // farm property owner. If the asset or federal row is missing, the SIN is
                        // left as it was.
                        oAsset = (Engine.Group.TSingleGroup)AssetListGroup.FindLinkSingle(AssetTable);

                        if (oAsset != null)
                        {
                            fAssetListTable = (Engine.Group.TSingleGroup)oAsset.FindLinkSingle(fAssetList);

                            if (fAssetListTable != null)
                            {
                                Engine.Group.TSingleGroup PrpOwnrs;
                                if (GainType == 0)
                                {
                                    PrpOwnrs = fAssetListTable.FindLinkSingle(fRealEstateTable);
                                }

                                else if (GainType == 1)
                                {
                                    PrpOwnrs = fAssetListTable.FindLinkSingle(fQualifiedFarmProp);
                                }
                                else
                                {
                                    // Fishing gains have no federal owner table in this lookup, so
                                    // their SIN is always set to zero.
                                    PrpOwnrs = null;
                                }

                                if (PrpOwnrs != null)
                                    Asset[(int)Canada.TP1.TP1QFPPrpOwnrs.SIN] = PrpOwnrs[(int)Canada.TP1.TP1QFPPropOwnrs.SIN];
                                else
                                    Asset[(int)Canada.TP1.TP1QFPPrpOwnrs.SIN] = decimal.Zero;
                            }
                        }
                    }
                }
                else
                    PreCalcTP1Business_TP1CreateCapGainsLinks_ClearCapGainsLink(new Engine.Group.TExpandingGroup[] { qRealEstateTable, qQualifiedFarmProp, qCapitalFish }, AssetListGroup, ShowNoneIdx);
            }
        }
        ///<summary>
        ///PreCalc of the TP1 capital gains asset list.
        ///</summary>
        public static void PreCalcTP1Business_PreCalcTP1AssetList(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed,
                                Engine.Group.TExpandingGroup ChangedCCA, Engine.Group.TExpandingGroup ChangedAsset, Engine.Group.TExpandingGroup ChangedAssetList,
                                Engine.Group.TExpandingGroup ChangedFederalAssetList, Engine.Group.TExpandingGroup ChangedOwners, Engine.Group.TExpandingGroup ChangedFederalOwners, T12012Client UnChanged,
                                Engine.Group.TExpandingGroup UnChangedCCA, Engine.Group.TExpandingGroup UnChangedAsset,
                                Engine.Group.TExpandingGroup UnChangedAssetList, Engine.Group.TExpandingGroup UnChangedFederalAssetList, bool isTP1Fishing, bool isRentalCoOwnership)
        {
            // Class and asset linking runs only for a licensed TP1 client, with debugging off
            // during it. The other partner's tables are linked only when that partner exists and
            // has the business total income flag set.
            if (Changed.TP1License == true)
            {

                // set debugging off
                CalcDebug.SetDebug(Changed, UnChanged, false);
                PreCalcTP1Business_TP1LinkAssetList(T1Client, T1Spouse, ChangedCCA, ChangedAsset, ChangedAssetList);
                if (UnChanged != null && UnChanged.TP1Calc.B[(int)Canada.TP1.TP1CalcInfo.BusinessTotalIncomeFlag] > 0)
                    PreCalcTP1Business_TP1LinkAssetList(T1Client, T1Spouse, UnChangedCCA, UnChangedAsset, UnChangedAssetList);

                CalcDebug.SetDebug(Changed, UnChanged, true);
            }

            decimal Percent, ucPercent;
            // Rental co-ownership with a positive real field 0 on the first owner gives 100 and 0.
            // Otherwise the first two TP1 owners' percentages are used, then the first two federal
            // owners' percentages, and failing those, 100 and 0. For example, owners at 60 and 40
            // give Percent 60 and ucPercent 40.
            if(isRentalCoOwnership && ((Engine.Group.TSingleGroup)ChangedOwners[0]).PeekR(0) > 0)
            {
                Percent = 100;
                ucPercent = 0;
            }
            else  if(ChangedOwners.GroupCount > 1)
            {

                Percent = ((Engine.Group.TSingleGroup)ChangedOwners[0]).PeekR((int)Canada.TP1.TP1PropOwnrs.PercentageOwnership);
                ucPercent = ((Engine.Group.TSingleGroup)ChangedOwners[1]).PeekR((int)Canada.TP1.TP1PropOwnrs.PercentageOwnership);
            }
            else if (ChangedFederalOwners.GroupCount > 1)
            {
                Percent = ((Engine.Group.TSingleGroup)ChangedFederalOwners[0]).PeekR((int)Canada.TP1.CCAAssetOwner.Percentage);
                ucPercent = ((Engine.Group.TSingleGroup)ChangedFederalOwners[1]).PeekR((int)Canada.TP1.CCAAssetOwner.Percentage);
            }
            else
            {
                Percent = 100;
                ucPercent = 0;
            }

            // Farming and fishing lists are recognised by group name, and their ToInclude field is
            // passed to BooleanWithoutCondition together with the federal list.
            if (ChangedAssetList.Name == "TP1FarmingAssetList" || ChangedAssetList.Name == "TP1FishingAssetList")
                Canada.T1.Util.T1TaxUtil.BooleanWithoutCondition(ChangedAssetList, ChangedFederalAssetList, new int[] { (int)Canada.TP1.AssetList.ToInclude });
            if (UnChangedAssetList != null)
                if (UnChangedAssetList.Name == "TP1FarmingAssetList" || UnChangedAssetList.Name == "TP1FishingAssetList")
                    Canada.T1.Util.T1TaxUtil.BooleanWithoutCondition(UnChangedAssetList, UnChangedFederalAssetList, new int[] { (int)Canada.TP1.AssetList.ToInclude });

            // The changed partner's gains use Percent. Coupled is true only when an unchanged
            // partner exists with a positive share.
            PreCalcTP1Business_TP1CreateCapGainsLinks(ChangedAssetList, ChangedFederalAssetList, ChangedAsset, Changed.TP1CapitalRealEstateTable, Changed.S3RealEstateTable, Changed.TP1CapitalQFPTable, Changed.S3QFPTable1, Changed.TP1CapitalFishTable, Percent, ucPercent, ((UnChanged != null) && (ucPercent > decimal.Zero)), isTP1Fishing);
            // The other partner's call swaps the two percentages and always passes false for
            // Coupled.
            if (UnChanged != null)
                PreCalcTP1Business_TP1CreateCapGainsLinks(UnChangedAssetList, UnChangedFederalAssetList, UnChangedAsset, UnChanged.TP1CapitalRealEstateTable, UnChanged.S3RealEstateTable, UnChanged.TP1CapitalQFPTable, UnChanged.S3QFPTable1, UnChanged.TP1CapitalFishTable, ucPercent, Percent, false, isTP1Fishing);
        }

        ///<summary>
        ///PreCalc of the TP1 capital gains asset list without rental co-ownership.
        ///</summary>
        public static void PreCalcTP1Business_PreCalcTP1AssetList(T12012Client T1Client, T12012Client T1Spouse, T12012Client Changed,
                                Engine.Group.TExpandingGroup ChangedCCA, Engine.Group.TExpandingGroup ChangedAsset, Engine.Group.TExpandingGroup ChangedAssetList,
                                Engine.Group.TExpandingGroup ChangedFederalAssetList, Engine.Group.TExpandingGroup ChangedOwners, Engine.Group.TExpandingGroup ChangedFederalOwners, T12012Client UnChanged,
                                Engine.Group.TExpandingGroup UnChangedCCA, Engine.Group.TExpandingGroup UnChangedAsset,
                                Engine.Group.TExpandingGroup UnChangedAssetList, Engine.Group.TExpandingGroup UnChangedFederalAssetList, bool isTP1Fishing)
        {
            // Forwards every argument and passes false for rental co-ownership, so ownership
            // always comes from the owner tables or the 100 and 0 default.
            PreCalcTP1Business_PreCalcTP1AssetList(T1Client, T1Spouse, Changed, ChangedCCA, ChangedAsset, ChangedAssetList, ChangedFederalAssetList, ChangedOwners, ChangedFederalOwners, UnChanged, UnChangedCCA, UnChangedAsset, UnChangedAssetList, UnChangedFederalAssetList, isTP1Fishing, false);
        }
    

        /// <summary>
        /// Does nothing unless TP1Return is true. Classes whose class number is not 90 get
        /// CreateLink called on every pass. A class numbered 90 instead has all links removed from
        /// the summary row it is linked to, if one exists.
        /// </summary>
        public static void PreCalcTP1Business_LinkTP1CCASummaryTables(bool TP1Return,
                                      Engine.Group.TExpandingGroup CCAClassTable,
                                      Engine.Group.TExpandingGroup CCASummaryTable)
        {
            int iSlip;
            Engine.Group.TSingleGroup CCAClass, CCASummary;

            if (TP1Return == true)
            {
                for (iSlip = 0; iSlip < CCAClassTable.GroupCount; iSlip++)
                {
                    CCAClass = CCAClassTable[iSlip];
                    if (CCAClass[(int)Canada.TP1.CCAClass.ClassNo] != 90m)
                        Canada.T1.Util.T1TaxUtil.CreateLink(CCAClass, CCASummaryTable);
                    else
                    {
                        CCASummary = (Engine.Group.TSingleGroup)CCAClass.FindLinkSingle(CCASummaryTable);
                        if (CCASummary != null)
                            CCASummary.RemoveAllLinks();
                    }
                }
            }
        }

        #endregion
    }


    #endregion
}

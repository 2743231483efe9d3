/*
 * Computes several provincial return schedules for a client and, when one is passed, a spouse,
 * writing straight into their field groups. It covers the Schedule E part II chain, the
 * remaining-tax summary on TP1, the Schedule C child care calculation with its slip matching,
 * linking and income-based percentage, and the Schedule D proration constants. All methods are
 * static and receive both people explicitly. CalcScheduleEPartII,
 * CalcTP1RemainingIncomeTaxAndContributionsPayable and CalcTP1ScheduleC do their main work only
 * when the client's TP1Calc CalcLevel byte is above zero. Data moves between groups through fixed
 * indices, so each method must run after the fields it reads are filled; for example,
 * TP1ScheduleE[26] must be set before it is copied into TP1.
 */
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;
using System;
using System.Collections;
using System.Linq;

namespace Intuit.Tax.Canada.T12011.Client {
  /// <summary>   T12011 tax client. All the client specific tax logic are in here. 
  /// </summary>
  ///
  /// <seealso cref="T1Client"/>
  /// <seealso cref="IGPClient"/>
  /// <seealso cref="IGPClientTaxConstants"/>
  /// <seealso cref="IGPClient4"/>
  /// <seealso cref="IGPClient2"/>
  /// <seealso cref="IClientT1013Batch"/>
  /// <seealso cref="IGPClientTP1XMLBuilder"/>

  public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder {


    /// <summary>
    /// Fills TP1ScheduleE fields 18 through 26 when CalcLevel is above zero. Each field reads
    /// earlier ones in the chain, and field 26 is later copied into TP1 by
    /// CalcTP1RemainingIncomeTaxAndContributionsPayable, so this method has to run first. T1Spouse
    /// is not read.
    /// </summary>
    public static void CalcScheduleEPartII(T12011Client T1Client, T12011Client T1Spouse) {
      if (T1Client.TP1Calc.B[(int)TCalc.CalcLevel] > 0) {
        T1Client.TP1ScheduleE[18] = T1Client.TP1[40];
        T1Client.TP1ScheduleE[19] = T1Client.TP1[41];
        // With CapitalGainsStatus 1, field 20 is taken whole from another form. It is TP25[43]
        // when the province code is not 6 and field 4 of the T2203Income group at index 5 is
        // positive, and otherwise TP22's real 58 read through PeekR.
        if (T1Client.TP1.B[(int)TTP1.CapitalGainsStatus] == 1) {
          if ((T1Client.T1Info.B[(int)TT1Info.ProvinceCode] != 6) && (((TSingleGroup)(T1Client.T2203Income[5]))[4] > 0.0M)) {
            T1Client.TP1ScheduleE[20] = T1Client.TP25[43];
          } else {
            T1Client.TP1ScheduleE[20] = T1Client.TP22.PeekR(58);
          }
        } else {
          // Without that status, field 20 comes from fields 18 and 19. When 18 is negative and 19
          // is smaller than its magnitude, their sum passes through CFindPos. When 19 is at least
          // that magnitude, field 20 is zero. A non-negative 18 uses CFindPos of 18 minus 19.
          if (T1Client.TP1ScheduleE[18] < 0.0M) {
            if (T1Client.TP1ScheduleE[19] < -T1Client.TP1ScheduleE[18]) {
              T1Client.TP1ScheduleE[20] = MathUtil.CFindPos(T1Client.TP1ScheduleE[18] + T1Client.TP1ScheduleE[19]);
            } else {
              T1Client.TP1ScheduleE[20] = 0.0M;
            }
          } else {
            T1Client.TP1ScheduleE[20] = MathUtil.CFindPos(T1Client.TP1ScheduleE[18] - T1Client.TP1ScheduleE[19]);
          }
        }

        T1Client.TP1ScheduleE[21] = T1Client.TP77642[39];
        T1Client.TP1ScheduleE[22] = MathUtil.CFindPos(T1Client.TP1ScheduleE[20] - T1Client.TP1ScheduleE[21]);
        T1Client.TP1ScheduleE[23] = T1Client.TP77642[42];
        // Field 24 is CFindMax of field 22 and TP77642[42]. Field 26 then subtracts field 25,
        // which is Schedule1[31] halved through CSafeDivide and rounded by CDollar.
        T1Client.TP1ScheduleE[24] = MathUtil.CFindMax(T1Client.TP1ScheduleE[22], T1Client.TP1ScheduleE[23]);
        T1Client.TP1ScheduleE[25] = MathUtil.CDollar(MathUtil.CSafeDivide(T1Client.Schedule1[31], 2.0M));
        T1Client.TP1ScheduleE[26] = MathUtil.CFindPos(T1Client.TP1ScheduleE[24] - T1Client.TP1ScheduleE[25]);
      }
    }


    /// <summary>
    /// Builds the summary block of TP1 from amounts already computed on other schedules and slips,
    /// then totals nine of them into TotalOtherFederalTaxes. TP1ScheduleE, TP1ScheduleR, RL19,
    /// TP1IncomeTax, TP1QPPContributions, TP1ScheduleF and TP1ScheduleK must all be current before
    /// this runs.
    /// </summary>
    public static void CalcTP1RemainingIncomeTaxAndContributionsPayable(T12011Client T1Client, T12011Client T1Spouse) {
      // The Share2Strings call sits before the CalcLevel test, so it is made on every call even
      // when the rest of the method is skipped.
      StructUtil.Share2Strings(T1Client.TP1, (int)TTP1.InterestAndOtherInvestmentExpenses, T1Client.TP1EndingCF, (int)TTP1EndingCF.T4FHSAIndicator);

      if (T1Client.TP1Calc.B[(int)TCalc.CalcLevel] > 0) {
        T1Client.TP1[(int)TTP1.NetBusinessOrProfessionalLosses] = T1Client.TP1ScheduleE[26];

        // The null-conditional Trim lets an absent string reach IsNullOrEmpty. The fixed 33 is
        // written only when the trimmed text is non-empty and not exactly "0", ECPartner is zero
        // and EmployeeDeductionClaimed is not 1. Every other case writes zero, so an earlier value
        // never survives.
        var line = T1Client.TP1.S[(int)TTP1.MinisterResidenceAmount]?.Trim();
        if (!string.IsNullOrEmpty(line) && !line.Equals("0") &&
            T1Client.T1Info[(int)TT1Info.ECPartner] == 0m &&
            T1Client.TP1EndingCF.B[(int)TTP1EndingCF.EmployeeDeductionClaimed] != 1) {
          T1Client.TP1[(int)TTP1.MinisterHousingExpensesClaimed] = 33.0M;
        } else {
          T1Client.TP1[(int)TTP1.MinisterHousingExpensesClaimed] = 0.0M;
        }


        T1Client.TP1[(int)TTP1.OtherDeductions] = T1Client.TP1ScheduleR.NCSum(8, 23);
        T1Client.TP1[(int)TTP1.StudentLoanIntPaid] = T1Client.RL19.NCSum(0, 1, 2, 3);
        T1Client.TP1[(int)TTP1.DividendTaxCredit] = T1Client.TP1IncomeTax[(int)TTP1IncTax.ScheduleLTotal];
        // QPPWorksheetUsedIndicator is a 0/1 byte that follows whether any QPP contribution while
        // employed is recorded. It is rewritten on every run rather than kept from a previous one.
        if (T1Client.TP1QPPContributions[(int)TTP1QPP.QPPContributionsWhileEmployed] > 0) {
          T1Client.TP1.B[(int)TTP1.QPPWorksheetUsedIndicator] = 1;
        } else {
          T1Client.TP1.B[(int)TTP1.QPPWorksheetUsedIndicator] = 0;
        }

        // Quebec760 and Quebec761 are filled only when the residence code is 6 and are zeroed
        // otherwise, so a change of residence clears them.
        if (T1Client.T1.B[(int)TT1.ProvinceOrTerritoryOfResidence] == 6) {
          T1Client.TP1[(int)TTP1.Quebec760] = T1Client.TP1QPPContributions[(int)TTP1QPP.ShareExemptionPensionPlan];
        } else {
          T1Client.TP1[(int)TTP1.Quebec760] = 0.0M;
        }

        if (T1Client.T1.B[(int)TT1.ProvinceOrTerritoryOfResidence] == 6) {
          // Under CapitalGainsStatus 1, Quebec761 is prorated by the TP22 percentage; an NCSum of
          // 1000 with a percentage of 40 gives 1000 × 0.40 = 400 before CDollar rounding.
          // Otherwise the whole NCSum is used.
          if (T1Client.TP1.B[(int)TTP1.CapitalGainsStatus] == 1) {
            T1Client.TP1[(int)TTP1.Quebec761] = MathUtil.CDollar((decimal)T1Client.TP1ScheduleF.NCSum(68, 45) * (T1Client.TP22[(int)TTP22.PercentageOfCapitalGainsEligibleForQPP] / 100.0M));

          } else {
            T1Client.TP1[(int)TTP1.Quebec761] = T1Client.TP1ScheduleF.NCSum(68, 45);
          }
        } else {
          T1Client.TP1[(int)TTP1.Quebec761] = 0.0M;
        }

        // ProvCodeMBSKAB stays 0 unless the AlbererInternet byte is 0. In that case the TP1KArray
        // rows are scanned in order, and the first row whose ScheduleK byte, at the index in
        // column 0, equals 1 supplies the code in column 1. The break makes the earliest row win
        // when several flags are set.
        int ProvCodeMBSKAB = 0;
        if (T1Client.T1Info.B[(int)TT1Info.AlbererInternet] == 0) {
          for (int i = 0; i <= TP1KArray.GetUpperBound(0); i++) {
            if (T1Client.TP1ScheduleK.B[TP1KArray[i, 0]] == 1) {
              ProvCodeMBSKAB = TP1KArray[i, 1];
              break;
            }
          }
        }
        // A bankrupt filer gets neither the exemption code nor the Schedule K amount.
        if (!new ArrayList { BankruptStatus.Bankrupt }.Contains((BankruptStatus)T1Client.Bankrupt.B[(int)TBankrupt.Status])) {
          T1Client.TP1[(int)TTP1.ProvincialOrTerritorialCode] = ProvCodeMBSKAB;
        } else {
          T1Client.TP1[(int)TTP1.ProvincialOrTerritorialCode] = 0.0M;
        }

        // The Schedule K amount is taken only when no code was written and the filer is not
        // bankrupt, so the code and ProvincialTerritorialAmount are never both non-zero. A
        // bankrupt filer has both set to zero.
        if ((T1Client.TP1[(int)TTP1.ProvincialOrTerritorialCode] == 0.0M) &&
              (!new ArrayList { BankruptStatus.Bankrupt }.Contains((BankruptStatus)T1Client.Bankrupt.B[(int)TBankrupt.Status]))) {
          T1Client.TP1[(int)TTP1.ProvincialTerritorialAmount] = T1Client.TP1ScheduleK[(int)TTP1K.ProvinceSchedule428Amount];
        } else {
          T1Client.TP1[(int)TTP1.ProvincialTerritorialAmount] = 0.0M;
        }

        // TaxPayable adds the balance payable and the bankrupt total tax. For TypeOfReturn 2 it
        // also adds ECBalance and, if a spouse is passed, the spouse's bankrupt total tax. Here it
        // is only handed by reference to CalculateHealthCredit and not read afterwards.
        int S11Code = 0;
        decimal TaxPayable;
        if (T1Client.TP1.B[(int)TTP1.TypeOfReturn] == 2) {
          if (T1Spouse != null) {
            TaxPayable = T1Client.TP1.R[(int)TTP1.LineBalancePayable] + T1Client.Bankrupt.R[(int)TBankrupt.TotalTax] + T1Client.T1Info.R[(int)TT1Info.ECBalance] + T1Spouse.Bankrupt.R[(int)TBankrupt.TotalTax];
            } else {
            TaxPayable = T1Client.TP1.R[(int)TTP1.LineBalancePayable] + T1Client.Bankrupt.R[(int)TBankrupt.TotalTax] + T1Client.T1Info.R[(int)TT1Info.ECBalance];
          }
        } else {
          TaxPayable = T1Client.TP1.R[(int)TTP1.LineBalancePayable] + T1Client.Bankrupt.R[(int)TBankrupt.TotalTax];
        }
        // The bool result of CalculateHealthCredit decides whether the fixed TP1HealthCredit
        // constant is charged. S11Code starts at 0, and whatever the call leaves in it is stored
        // in SLNumber in both outcomes.
        if (T12011CalcTaxPlan.CalculateHealthCredit(T1Client, ref TaxPayable, ref S11Code, TaxConstants)) {
          T1Client.TP1.R[(int)TTP1.HealthContribution] = TaxConstants.TP1HealthCredit;
        } else {
          T1Client.TP1.R[(int)TTP1.HealthContribution] = 0.0M;
        }
        T1Client.TP1.R[(int)TTP1.SLNumber] = S11Code;

        // from modtp1l
        T1Client.TP1[(int)TTP1.TotalOtherFederalTaxes] = MathUtil.CFindPos(
                    T1Client.TP1.NCSum((int)TTP1.NetBusinessOrProfessionalLosses,
                                       (int)TTP1.DividendTaxCredit,
                                       (int)TTP1.Quebec760,
                                       (int)TTP1.Quebec761,
                                       (int)TTP1.ProvincialTerritorialAmount,
                                       (int)TTP1.MinisterHousingExpensesClaimed,
                                       (int)TTP1.StudentLoanIntPaid,
                                       (int)TTP1.OtherDeductions,
                                       (int)TTP1.HealthContribution));

      }
    }




    /// <summary>
    /// Totals field 2 of every child care slip whose name S[0] matches the dependant. A match is
    /// either equal to the dependant's S[1] ignoring case, or equal to S[1], a space and the
    /// lowercased S[2]. Several matching slips are added together, and with no match or an empty
    /// table the result is 0. The Schedule C worker uses this to tell whether anything was paid for
    /// a dependant.
    /// </summary>
    public static decimal CalcTP1ScheduleC_CalcScheduleC_GetAmountPaid(T12011Client T1Client, TSingleGroup dependant) {
      int CCI;
      TSingleGroup TP1SCChildCare;
      decimal ReturnResult = 0.0M;
      for (CCI = 0; CCI < T1Client.T1ChildCareExpenseTable.GroupCount; CCI++) {
        TP1SCChildCare = T1Client.T1ChildCareExpenseTable[CCI];
        if ((dependant.S[1].ToLower().CompareTo(TP1SCChildCare.S[0].ToLower()) == 0) || (TP1SCChildCare.S[0].ToLower().CompareTo(dependant.S[1] + " " + dependant.S[2].ToLower()) == 0)) {
          ReturnResult += TP1SCChildCare[2];
        }
      }
      return ReturnResult;
    }

    /// <summary>
    /// Returns the input unchanged when it is exactly nine characters long and each character is a
    /// digit 0-9; otherwise it returns an empty string. For example, "123456789" comes back as is,
    /// while "12345678" or "12345678A" give "". Only the format is tested; Validate.ValidSIN is
    /// applied separately by the caller.
    /// </summary>
    public static string CalcTP1ScheduleC_CalcScheduleC_IsSIN(string Strg) {
      string TempStr;
      string[] TerStr = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
      bool CheckSIN = true;
      if (Strg.Length != 9) {
        CheckSIN = false;
      } else {
        for (int I = 0; I < Strg.Length; I++) {
          if (!new ArrayList(TerStr).Contains(Strg[I].ToString())) {
            CheckSIN = false;
          }
        }
      }
      if (CheckSIN) {
        TempStr = Strg;
      } else {
        TempStr = "";
      }
      return TempStr;
    }

    /// <summary>
    /// Computes one person's Schedule C child care amounts; CalcTP1ScheduleC calls it once per
    /// spouse with the roles swapped. It first refreshes each child care slip from the dependant
    /// table and normalizes its SIN. Step 1 then decides which dependants are admissible and counts
    /// them by category. Step 2 links the slips with a positive net amount, sets the total against
    /// RL5/RL1 amounts and per-category limits, and applies a percentage picked from CreditArray by
    /// family net income. T1Spouse is null for a single filer.
    /// </summary>
    public static void CalcTP1ScheduleC_CalcScheduleC(T12011Client T1Client, T12011Client T1Spouse) {
      // Each CreditArray row is {lower bound, upper bound, percent}, and an income matches a row
      // when lower < income <= upper. The last row's upper bound of 0 is never compared, because
      // incomes at or above that row's lower bound are handled separately in the lookup below.
      int[,] CreditArray = new int[,] {{ 0,     32070,  75 }, { 32070, 33255,  74 }, { 33255, 34450,  73 },
                                       { 34450, 35630,  72 }, { 35630, 36820,  71 }, { 36820, 38000,  70 },
                                       { 38000, 39200,  69 }, { 39200, 40385,  68 }, { 40385, 41565,  67 },
                                       { 41565, 42750,  66 }, { 42750, 43945,  65 }, { 43945, 45135,  64 },
                                       { 45135, 46325,  63 }, { 46325, 47505,  62 }, { 47505, 48700,  61 },
                                       { 48700, 87885,  60 }, { 87885, 126175, 57 }, { 126175, 127370, 54 },
                                       { 127370, 128565, 52 }, { 128565, 129760, 50 }, { 129760, 130960, 48 },
                                       { 130960, 132155, 46 }, { 132155, 133350, 44 }, { 133350, 134545, 42 },
                                       { 134545, 135740, 40 }, { 135740, 136935, 38 }, { 136935, 138130, 36 },
                                       { 138130, 139325, 34 }, { 139325, 140525, 32 }, { 140525, 141720, 30 },
                                       { 141720, 142915, 28 }, { 142915,      0, 26 } };
      T1Client.TP1ScheduleC.S[(int)TTP1C.Description] = "NIL";
      // Each Check byte is Convert.ToByte of a bool, so it is 1 when its condition holds and 0
      // otherwise. Check1 is 1 when the employment, profession, RL1 field 41 and T4A taxable
      // amounts add up to more than zero.
      T1Client.TP1ScheduleC.B[(int)TTP1C.Check1] = Convert.ToByte((T1Client.TP1[(int)TTP1.LineEmploymentIncome] + T1Client.TP1[(int)TTP1.IncomeORLOSSOrProfessions] + T1Client.RL1Summary[41] + T1Client.TP1[(int)TTP1.LineOtherEmploymentIncome] + T1Client.T4APSummary[(int)TT4APSummary.TaxableAmount]) > 0.0M);
      T1Client.TP1ScheduleC.B[(int)TTP1C.Check2] = Convert.ToByte(T1Client.TP1ScheduleL.B[(int)TTP1L.L11] != 0);
      T1Client.TP1ScheduleC.B[(int)TTP1C.Check3] = Convert.ToByte((T1Client.TP1ScheduleL[(int)TTP1L.L31] != 0.0M) || (T1Client.TP1ScheduleL[(int)TTP1L.L32] != 0.0M));
      T1Client.TP1ScheduleC.B[(int)TTP1C.Check4] = Convert.ToByte((T1Client.TP1OtherIncome[(int)TTP1OtherInccome.OtherIncomeT5007Amount] + T1Client.RL1Summary[28]) > 0.0M);
      T1Client.TP1ScheduleC.B[(int)TTP1C.Check6] = Convert.ToByte(T1Client.T2202ASummary[(int)TT2202ASummary.TuitionAmountEligibleUndergraduate] > 0.0M || T1Client.RL8Summary[(int)TRL8Summary.TotalPostSecondaryTuitionFees] > 0.0M);
      T1Client.TP1ScheduleC.B[(int)TTP1C.Check7] = Convert.ToByte(T1Client.T2202ASummary[(int)TT2202ASummary.EligibleForBasicAmount] > 0.0M);
      T1Client.TP1ScheduleC.B[(int)TTP1C.Check8] = Convert.ToByte((T1Client.RL6Summary.R[0] > 0.0M));
      TSingleGroup TP1SCChildCare, TP1Dependant;
      string Strg;
      int I = 0;
      for (; I < T1Client.T1ChildCareExpenseTable.GroupCount; I++) {
        TP1SCChildCare = T1Client.T1ChildCareExpenseTable[I];
        Strg = TP1SCChildCare.S[0]; //Name in Child care expense
        // Slips with an empty name skip dependant matching. The inner loop has no break, so it
        // copies in every dependant whose S[1] equals the name ignoring case. With duplicate first
        // names, the last matching dependant's last name, net income and S[0] end up on the slip.
        if (Strg.Length > 0) {
          for (int J = 0; J < T1Client.T1DependantTable.GroupCount; J++) {
            TP1Dependant = T1Client.T1DependantTable[J];
            if (Strg.ToLower().CompareTo(TP1Dependant.S[1].ToLower()) == 0) {
              TP1SCChildCare.S[(int)TTP1SCChildCare.NameOfDependant] = TP1Dependant.S[2]; //Match and give last name
              TP1SCChildCare[(int)TTP1SCChildCare.DependantsNetIncomeForCalculation] = TP1Dependant[1];
              TP1SCChildCare.S[(int)TTP1SCChildCare.DependantName] = TP1Dependant.S[0];
              TP1SCChildCare.S[(int)TTP1SCChildCare.DependantNameForGapFill] = TP1SCChildCare.S[0];
            }
          }
        }
        // NetAmount is AmountPaid minus ReimburseAmount passed through CFindPos. It is recomputed
        // for every slip on each run and drives step 2.
        TP1SCChildCare[(int)TTP1SCChildCare.NetAmount] = MathUtil.CFindPos(TP1SCChildCare[(int)TTP1SCChildCare.AmountPaid] - TP1SCChildCare[(int)TTP1SCChildCare.ReimburseAmount]);
        // Debugging is switched off for the SIN normalization and the two table sums, then
        // switched back on before the SIN audit below.
        T1Client.Debugging = false;
        // The slip's SocialInsuranceNumber is stripped of spaces and hyphens, and if nine digits
        // remain it overwrites SINOrBN and marks it fgCalcField. Otherwise a SINOrBN value that
        // was itself calculated is cleared. The flag is dropped in either case, so a value entered
        // directly in SINOrBN without the flag is kept.
        Strg = CalcTP1ScheduleC_CalcScheduleC_IsSIN(StrUtil.StripSpacesAndHyphens(TP1SCChildCare.S[(int)TTP1SCChildCare.SocialInsuranceNumber]));
        if (Strg.Length > 0) {
          TP1SCChildCare.S[(int)TTP1SCChildCare.SINOrBN] = Strg;
          TP1SCChildCare.SF[(int)TTP1SCChildCare.SINOrBN] = TP1SCChildCare.SF[(int)TTP1SCChildCare.SINOrBN] | FieldFlags.fgCalcField;
        } else {
          if ((TP1SCChildCare.SF[(int)TTP1SCChildCare.SINOrBN] & FieldFlags.fgCalcField) == FieldFlags.fgCalcField) {
            TP1SCChildCare.S[(int)TTP1SCChildCare.SINOrBN] = "";
          }
          TP1SCChildCare.SF[(int)TTP1SCChildCare.SINOrBN] = TP1SCChildCare.SF[(int)TTP1SCChildCare.SINOrBN] & ~FieldFlags.fgCalcField;
        }
        // These two sums cover the whole table and are rewritten on every pass. The values left
        // after the last pass therefore include every slip's new NetAmount. With an empty table
        // neither field is assigned.
        T1Client.T1Dependant[(int)TT1Dependant.DwellingCareExpenses] = T1Client.T1ChildCareExpenseTable.SumSlips((int)TTP1SCChildCare.ReimburseAmount);//Sum of all Repayments on child care expense slips
        T1Client.T1Dependant[(int)TT1Dependant.GrantsSupplement] = T1Client.T1ChildCareExpenseTable.SumSlips((int)TTP1SCChildCare.NetAmount);//Sum of all net amounts on child care expense slips
        T1Client.Debugging = true;
        // The audit checks SINOrBN whatever its source. Any non-empty value that fails
        // Validate.ValidSIN gets adTP1DepInvalidSIN attached to that slip's field.
        Strg = StrUtil.StripSpaces(TP1SCChildCare.S[(int)TTP1SCChildCare.SINOrBN]); //Drop spaces from SIN
        if (Strg.Length > 0) {
          if (!Validate.ValidSIN(Strg)) {
            T1Client.AddAudit2(T12011Main.adTP1DepInvalidSIN, TP1SCChildCare, OFDType.ofdtText, (int)TTP1SCChildCare.SINOrBN);
          }
        }
      } // End of for T1ChildCareExpenseTable
      #region "Step 1 Determine the eligible childcare expenses"
      // CP, AOC and AOD count admissible dependants who are 7 or older, under 7, and infirm at any
      // age, respectively. They count every admissible dependant, including those beyond the six
      // that get linked.
      int CP = 0;
      int AOC = 0;
      int AOD = 0;
      int TPSCAdmisibleChildByNetIncome = 0;
      const int MathcedChildMax = 6;
      // At most six admissible dependants are linked into TP1SCAdmisibleChild. MatchedChildIndex
      // also picks which of the consecutive ECHUMCC1_10_Link bytes receives the EDIRelation entry
      // for the dependant's type.
      T1Client.TP1SCAdmisibleChild.CheckGroup(6);
      int MatchedChildIndex = 0;
      for (int k = 0; k < T1Client.T1DependantTable.GroupCount; k++) {
        TP1Dependant = T1Client.T1DependantTable[k];
        decimal age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, TP1Dependant[1], 21);
        decimal ChildCareAmountPaid = CalcTP1ScheduleC_CalcScheduleC_GetAmountPaid(T1Client, TP1Dependant);
        // A dependant is admissible only if some slip paid for them. Sons and daughters qualify at
        // age 0 to 16, or when blind, with no income test. The listed parents, grandparents, aunts
        // and uncles never qualify. Every other type needs a non-negative age, age 16 or under or
        // blind, and net income below TP1SCAdmisibleChildAmount.
        if (ChildCareAmountPaid > 0.0m) {
          switch ((TDependantType)TP1Dependant.B[(int)TT1Dependant.DependantType]) {
            case TDependantType.dtSon:
            case TDependantType.dtDaughter:
              if ((age >= 0.0m && age <= 16.0m) || (TP1Dependant.B[(int)TT1Dependant.BlindDependant] > 0)) {
                TPSCAdmisibleChildByNetIncome = 1;
              } else { TPSCAdmisibleChildByNetIncome = 0; }
              break;
            case TDependantType.dtGrandparent:
            case TDependantType.dtUncle:
            case TDependantType.dtAunt:
            case TDependantType.dtFather:
            case TDependantType.dtMother:
            case TDependantType.dtGrandFather:
            case TDependantType.dtGrandMother:
            case TDependantType.dtGreatuncle:
            case TDependantType.dtGreataunt:
              TPSCAdmisibleChildByNetIncome = 0;
              break;
            default:
              if ( (age >= 0.0m && (age <= 16.0m || (TP1Dependant.B[(int)TT1Dependant.BlindDependant] > 0))) 
                    && TP1Dependant[(int)TT1Dependant.DependantNetIncomeAmount] < TaxConstants.TP1SCAdmisibleChildAmount) {
                TPSCAdmisibleChildByNetIncome = 1;
              } else { TPSCAdmisibleChildByNetIncome = 0; }
              break;
          }
        } else { TPSCAdmisibleChildByNetIncome = 0; }

        // Determining the MathcedChild
        if (TPSCAdmisibleChildByNetIncome == 1) {
          // An infirm dependant counts in AOD at any age. Otherwise, an age under 7 goes to AOC
          // and 7 or over goes to CP; an admissible, non-infirm child aged 5 adds 1 to AOC.
          if (age < 7.0m || (TP1Dependant.B[(int)TT1Dependant.InfirmDependant] > 0)) {
            if (TP1Dependant.B[(int)TT1Dependant.InfirmDependant] > 0) {
              AOD += 1;
            } else {
              AOC += 1;
            }
          } else {
            CP += 1;
          }
        }
        // An admissible dependant within the first six gets a linked record holding "Last, First",
        // the dependant type as Code, net income and names. A dependant that is not admissible, or
        // beyond the sixth, has any existing link removed so a stale entry does not remain.
        if (TPSCAdmisibleChildByNetIncome == 1 && (MatchedChildIndex < MathcedChildMax)) {
          TSingleGroup LinkREC = T1TaxUtil.CreateLink(TP1Dependant, T1Client.TP1SCAdmisibleChild);
          LinkREC.S[0] = TP1Dependant.S[(int)TT1Dependant.Last_Name] + ", " + TP1Dependant.S[(int)TT1Dependant.FirstName].Trim();
          LinkREC.B[(int)TTP1C.Code] = TP1Dependant.B[(int)TT1Dependant.DependantType];
          LinkREC[(int)TTP1C.NetIncome] = TP1Dependant[(int)TT1Dependant.DependantNetIncomeAmount];
          LinkREC.S[(int)TTP1C.FirstName] = TP1Dependant.S[(int)TT1Dependant.FirstName];
          LinkREC.S[(int)TTP1C.LastName] = TP1Dependant.S[(int)TT1Dependant.Last_Name];
          T1Client.TP1Calc.B[(int)TCalc.ECHUMCC1_10_Link + MatchedChildIndex] = EDIRelation[(int)TP1Dependant.B[(int)TT1Dependant.DependantType]];
          MatchedChildIndex++;
        } else {
          TSingleGroup LinkREC = TP1Dependant.FindLinkSingle(T1Client.TP1SCAdmisibleChild);
          if (LinkREC != null) {
            LinkREC.RemoveLink(T1Client.T1DependantTable);
          }
        }
      }//End of for T1DependantTable
      // Removes groups of TP1SCAdmisibleChild left without a link to the dependant table after the
      // loop.
      T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1DependantTable }, T1Client.TP1SCAdmisibleChild);
      #endregion
      #region "Step 2 Claim the eligible childcare expenses"
      // Up to eight slips with a positive NetAmount are linked into TP1SCChildCare, because the
      // test admits NumOfClaims values 0 through 7 before incrementing. LastI ends as the index of
      // the last slip linked.
      int NumOfClaims = 0;
      int LastI = 0;
      for (int i = 0; i < T1Client.T1ChildCareExpenseTable.GroupCount; i++) {
        TP1SCChildCare = T1Client.T1ChildCareExpenseTable[i];
        if (TP1SCChildCare[(int)TTP1SCChildCare.NetAmount] > 0.0m && NumOfClaims <= 7) {
          NumOfClaims++;
          LastI = i;
          TSingleGroup LinkREC = T1TaxUtil.CreateLink(TP1SCChildCare, T1Client.TP1SCChildCare);
          LinkREC.S[(int)TTP1SCChildCareSmall.Description] = TP1SCChildCare.S[0];

          LinkREC.S[(int)TTP1SCChildCareSmall.DependantSIN] = TP1SCChildCare.S[(int)TTP1SCChildCare.NameOfDependant];
          LinkREC.S[(int)TTP1SCChildCareSmall.DependantBN] = TP1SCChildCare.S[0];
          LinkREC.S[(int)TTP1SCChildCareSmall.DependantName] = TP1SCChildCare.S[(int)TTP1SCChildCare.DependantName];

          LinkREC[(int)TTP1SCChildCareSmall.ChildNetAmount] = TP1SCChildCare[(int)TTP1SCChildCare.DependantsNetIncomeForCalculation];
          // DependantNetAmount is the slip's full NetAmount unless a spouse is present and
          // TypeOfReturn is 1. In that case it is scaled by PooledSharingPercent: a NetAmount of
          // 800 at 25 percent gives 800 × 0.25 = 200.
          if (T1Spouse != null) {
            if (T1Client.TP1.B[(int)TTP1.TypeOfReturn] == 1) {
              LinkREC[(int)TTP1SCChildCareSmall.DependantNetAmount] = MathUtil.CDollar(TP1SCChildCare[(int)TTP1SCChildCare.NetAmount] * (TP1SCChildCare[(int)TTP1SCChildCare.PooledSharingPercent] / 100.0M));
            } else { 
              LinkREC[(int)TTP1SCChildCareSmall.DependantNetAmount] = TP1SCChildCare[(int)TTP1SCChildCare.NetAmount];
            }
          }
          else {
            LinkREC[(int)TTP1SCChildCareSmall.DependantNetAmount] = TP1SCChildCare[(int)TTP1SCChildCare.NetAmount];
          }
          // S[1] on the linked record prefers slip string 7 and falls back to
          // NameOfChildCarepProvider when that string is empty.
          if (TP1SCChildCare.S[7].Length > 0) {
            LinkREC.S[1] = TP1SCChildCare.S[7];
          } else {
            LinkREC.S[1] = TP1SCChildCare.S[(int)TTP1SCChildCare.NameOfChildCarepProvider];
          }
        } else {
          TSingleGroup LinkREC = TP1SCChildCare.FindLinkSingle(T1Client.TP1SCChildCare);
          if (LinkREC != null) {
            LinkREC.RemoveLink(T1Client.T1ChildCareExpenseTable);
          }
        }
      }//End of for T1ChildCareExpenseTable
      T1TaxUtil.RemoveUnlinkedGroups(new TExpandingGroup[] { T1Client.T1ChildCareExpenseTable }, T1Client.TP1SCChildCare);

      decimal TotalCarePay;
      // When eight slips were linked, the net amounts of all slips after the eighth are added into
      // AmountPaidforlastChildUnder8. Each one is halved and rounded when a spouse is present and
      // TypeOfReturn is 1. With fewer than eight claims the field is 0.
      if (NumOfClaims >= 8) {
        TotalCarePay = 0.0m;
        for (int i = LastI + 1; i < T1Client.T1ChildCareExpenseTable.GroupCount; i++) {
          if ((T1Spouse != null) && (T1Client.TP1.B[(int)TTP1.TypeOfReturn] == 1)) {
            TSingleGroup Rec = T1Client.T1ChildCareExpenseTable[i];
            TotalCarePay += MathUtil.CDollar(Rec.R[(int)TTP1SCChildCare.NetAmount] / 2.0M);
          } else {
            TotalCarePay += T1Client.T1ChildCareExpenseTable[i].R[(int)TTP1SCChildCare.NetAmount];
          }
        }
        T1Client.TP1ScheduleC[(int)TTP1C.AmountPaidforlastChildUnder8] = TotalCarePay;
      } else {
        T1Client.TP1ScheduleC[(int)TTP1C.AmountPaidforlastChildUnder8] = 0.0m;
      }
      // The subtotal is the linked slips' DependantNetAmount total plus that overflow amount, so
      // slips past the eighth still count.
      T1Client.TP1ScheduleC[(int)TTP1C.ChildCarePaymentSubTotal] = T1Client.TP1SCChildCare.SumSlips((int)TTP1SCChildCareSmall.DependantNetAmount) + T1Client.TP1ScheduleC[(int)TTP1C.AmountPaidforlastChildUnder8];

      // Producing760Amount adds RL5 AmountPaid and RL1 ChildCare, combining both people's amounts
      // when a spouse is passed. TaxableBenefitAmount is the subtotal minus this figure, passed
      // through CFindPos.
      if (T1Spouse != null) {
        TotalCarePay = T1Client.RL5Summary[(int)TRL5Summary.AmountPaid] + T1Spouse.RL5Summary[(int)TRL5Summary.AmountPaid];
        TotalCarePay += T1Client.RL1Summary[(int)TRL1Summary.ChildCare] + T1Spouse.RL1Summary[(int)TRL1Summary.ChildCare];
        T1Client.TP1ScheduleC[(int)TTP1C.Producing760Amount] = TotalCarePay;
      } else {
        T1Client.TP1ScheduleC[(int)TTP1C.Producing760Amount] = T1Client.RL5Summary[(int)TRL5Summary.AmountPaid] + T1Client.RL1Summary[(int)TRL1Summary.ChildCare];
      }

      T1Client.TP1ScheduleC[(int)TTP1C.TaxableBenefitAmount] = MathUtil.CFindPos(T1Client.TP1ScheduleC[(int)TTP1C.ChildCarePaymentSubTotal] - T1Client.TP1ScheduleC[(int)TTP1C.Producing760Amount]);

      // Each count is multiplied by its own limit: AOD by TP1ScheduleCDisabledExpenseLimit, AOC by
      // TP1ScheduleCAfter2002ExpenseLimit into the OtherChildrenOver6 fields, and CP by
      // TP1ScheduleCAfter1992ExpenseLimit into the ChildrenUnderSeven fields. MaximumAllowed sums
      // the three, and TotalEligible is CFindMin of it and TaxableBenefitAmount.
      T1Client.TP1ScheduleC[(int)TTP1C.NumberOfDisabledChildren] = AOD;
      T1Client.TP1ScheduleC[(int)TTP1C.DisabledChildrenMaximum] = MathUtil.CDollar(T1Client.TP1ScheduleC[(int)TTP1C.NumberOfDisabledChildren] * TaxConstants.TP1ScheduleCDisabledExpenseLimit);
      T1Client.TP1ScheduleC[(int)TTP1C.OtherChildrenOver6NumberOfChildren] = AOC;
      T1Client.TP1ScheduleC[(int)TTP1C.OtherChildrenOver6Maximum] = MathUtil.CDollar(T1Client.TP1ScheduleC[(int)TTP1C.OtherChildrenOver6NumberOfChildren] * TaxConstants.TP1ScheduleCAfter2002ExpenseLimit);
      T1Client.TP1ScheduleC[(int)TTP1C.ChildrenUnderSevenNumberOfChildren] = CP;
      T1Client.TP1ScheduleC[(int)TTP1C.ChildrenUnderSevenMaximum] = MathUtil.CDollar(T1Client.TP1ScheduleC[(int)TTP1C.ChildrenUnderSevenNumberOfChildren] * TaxConstants.TP1ScheduleCAfter1992ExpenseLimit);
      T1Client.TP1ScheduleC[(int)TTP1C.MaximumAllowed] = T1Client.TP1ScheduleC.NCSum((int)TTP1C.ChildrenUnderSevenMaximum, (int)TTP1C.OtherChildrenOver6Maximum, (int)TTP1C.DisabledChildrenMaximum);
      T1Client.TP1ScheduleC[(int)TTP1C.TotalEligible] = MathUtil.CFindMin(T1Client.TP1ScheduleC[(int)TTP1C.TaxableBenefitAmount], T1Client.TP1ScheduleC[(int)TTP1C.MaximumAllowed]);
      // Family net income is this person's LineNetIncomeFromLine236 plus bankrupt net income. A
      // spouse part is added only for TypeOfReturn 2, taken from the spouse's record when one is
      // passed and from ECNetIncome otherwise.
      T1Client.TP1ScheduleC[(int)TTP1C.ReportNetIncome] = T1Client.TP1[(int)TTP1.LineNetIncomeFromLine236] + T1Client.Bankrupt[(int)TBankrupt.NetIncome];
      if (T1Client.TP1.B[(int)TTP1.TypeOfReturn] == 2) {
        if (T1Spouse != null) {
          T1Client.TP1ScheduleC[(int)TTP1C.SpouseNetIncome] = T1Spouse.TP1[(int)TTP1.LineNetIncomeFromLine236] + T1Spouse.Bankrupt[(int)TBankrupt.NetIncome];
        } else {
          T1Client.TP1ScheduleC[(int)TTP1C.SpouseNetIncome] = T1Client.T1Info[(int)TT1Info.ECNetIncome];
        }
      } else {
        T1Client.TP1ScheduleC[(int)TTP1C.SpouseNetIncome] = 0.0m;
      }
      T1Client.TP1ScheduleC[(int)TTP1C.NetIncomeSubTotal] = T1Client.TP1ScheduleC.Sum((int)TTP1C.ReportNetIncome, (int)TTP1C.SpouseNetIncome);
      // A family income of exactly zero takes the first row's percent, and one at or above the
      // last row's lower bound takes the last row's percent. Any other income takes the row with
      // lower < income <= upper: 40000 falls in {39200, 40385, 68} and gives 68, and 32070 gives
      // 75. A negative income matches no row and leaves ReductionPercent unchanged.
      for (int CRI = 0; CRI <= CreditArray.GetUpperBound(0); CRI++) {
        if (T1Client.TP1ScheduleC[(int)TTP1C.NetIncomeSubTotal] == 0.0m) {
          T1Client.TP1ScheduleC[(int)TTP1C.ReductionPercent] = CreditArray[0, 2];
          break;
        } else if ((T1Client.TP1ScheduleC[(int)TTP1C.NetIncomeSubTotal] >= CreditArray[CreditArray.GetUpperBound(0), 0])) {
          T1Client.TP1ScheduleC[(int)TTP1C.ReductionPercent] = CreditArray[CreditArray.GetUpperBound(0), 2];
          break;
        } else if ((T1Client.TP1ScheduleC[(int)TTP1C.NetIncomeSubTotal] > CreditArray[CRI, 0]) && (T1Client.TP1ScheduleC[(int)TTP1C.NetIncomeSubTotal] <= CreditArray[CRI, 1])) {
          // Only inside a matched row, a fixed 24 replaces the table percent when T2203Income has
          // more than five groups, the group at index 5 has a positive AmountC, and the residence
          // code is not 6.
          if (T1Client.T2203Income.GroupCount > 5 && ((TSingleGroup)T1Client.T2203Income[5]).R[(int)TT2203Income.AmountC] > 0.0M && T1Client.T1.B[(int)TT1.ResidentOfProvinceOrTerritory] != 6) {
            T1Client.TP1ScheduleC[(int)TTP1C.ReductionPercent] = 24;
          } else {
          T1Client.TP1ScheduleC[(int)TTP1C.ReductionPercent] = CreditArray[CRI, 2];
          }
          break;
        }
      }
      // The claim is TotalEligible times the percent; 5000 eligible at 68 gives 5000 × 0.68 = 3400
      // before CDollar.
      T1Client.TP1ScheduleC[(int)TTP1C.CareExpensesClaimed] = MathUtil.CDollar(T1Client.TP1ScheduleC[(int)TTP1C.TotalEligible] * (T1Client.TP1ScheduleC[(int)TTP1C.ReductionPercent] / 100.0M));
      #endregion
    }


    /// <summary>
    /// Entry point for Schedule C, active only when the client exists and CalcLevel is above zero.
    /// It sets each side's CalcMethodIndicator and runs the per-person worker for each person. It
    /// then settles NetNonRefundableAmount and Subtotal, splitting them between spouses when a
    /// spouse is passed.
    /// </summary>
    public static void CalcTP1ScheduleC(T12011Client T1Client, T12011Client T1Spouse) {
      TSingleGroup Rec, Spouse;
      TSingleGroup TP1SC, TP1SC_Spouse;
      if (T1Client != null && T1Client.TP1Calc.B[(int)TCalc.CalcLevel] > 0) {
        TP1SC = T1Client.TP1ScheduleC;
        Rec = T1Client.T778;
        if (T1Spouse != null) {
          TP1SC_Spouse = T1Spouse.TP1ScheduleC;
          Spouse = T1Spouse.T778;
          // CalcMethodIndicator is 0 when the client's EE or EESE is non-zero and is otherwise
          // copied from that person's T778 record. Both the client's and the spouse's indicator
          // are decided on the client's EE and EESE.
          if ((T1Client.T1Info[(int)TT1Info.EE]) != 0.0M || (T1Client.T1Info[(int)TT1Info.EESE]) != 0.0M) {
            TP1SC.B[(int)TTP1C.CalcMethodIndicator] = 0;
          } else {
            TP1SC.B[(int)TTP1C.CalcMethodIndicator] = Rec.B[(int)TT778.CalcMethodIndicator];
          }
          if ((T1Client.T1Info[(int)TT1Info.EE]) != 0.0M || (T1Client.T1Info[(int)TT1Info.EESE]) != 0.0M) {
            TP1SC_Spouse.B[(int)TTP1C.CalcMethodIndicator] = 0;
          } else {
            TP1SC_Spouse.B[(int)TTP1C.CalcMethodIndicator] = Spouse.B[(int)TT778.CalcMethodIndicator];
          }

          // When the client's indicator is 2, the client is computed before the spouse; any other
          // value computes the spouse first.
          if (TP1SC.B[(int)TTP1C.CalcMethodIndicator] == 2) {
            CalcTP1ScheduleC_CalcScheduleC(T1Client, T1Spouse);
            CalcTP1ScheduleC_CalcScheduleC(T1Spouse, T1Client);
          } else {
            CalcTP1ScheduleC_CalcScheduleC(T1Spouse, T1Client);
            CalcTP1ScheduleC_CalcScheduleC(T1Client, T1Spouse);
          }
        } else {
          if ((T1Client.T1Info[(int)TT1Info.EE]) != 0.0M ||
              (T1Client.T1Info[(int)TT1Info.EESE]) != 0.0M) {
            TP1SC.B[(int)TTP1C.CalcMethodIndicator] = 0;
          } else {
            TP1SC.B[(int)TTP1C.CalcMethodIndicator] = Rec.B[(int)TT778.CalcMethodIndicator];
          }
          CalcTP1ScheduleC_CalcScheduleC(T1Client, null);
        }

        // Do not display lines 649-653 (carried over deductions) if nothing is entered in
        if (TP1SC.IsEmptyIncludes(new int[] { },
                         // exclude
                         new int[] { },
                         // include
                         new int[]{(int)TTP1C.CheckBox,
                                        (int)TTP1C.CheckBoxAchkbox8,
                                        (int)TTP1C.CheckBoxAchkbox10,
                                        (int)TTP1C.CheckBoxAchkbox11,
                                        (int)TTP1C.CheckBoxAchkbox7_2,
                                        (int)TTP1C.CheckBoxAchkbox14_2,
                                        (int)TTP1C.CheckBoxlblCQCT778Neg12,
                                        (int)TTP1C.PooledSharingIndicator})) {
          // When IsEmptyIncludes reports the listed check box and pooled sharing fields empty,
          // Subtotal is zeroed for the client and for the spouse if present, and no split is made.
          TP1SC.R[(int)TTP1C.Subtotal] = 0.0M;
          if (T1Spouse != null) {
            T1Spouse.TP1ScheduleC.R[(int)TTP1C.Subtotal] = 0.0M;
          }
        } else {
          if (T1Spouse != null) {
            TP1SC_Spouse = T1Spouse.TP1ScheduleC;
            // Both NetNonRefundableAmount fields get fgCalcField through AndOrRF with an all-ones
            // mask before their fgCalcNeg flags are tested.
            TP1SC.AndOrRF((int)TTP1C.NetNonRefundableAmount, ~(FieldFlags)0, FieldFlags.fgCalcField);
            TP1SC_Spouse.AndOrRF((int)TTP1C.NetNonRefundableAmount, ~(FieldFlags)0, FieldFlags.fgCalcField);
            decimal PoolPercent = T1Client.T1Dependant[(int)TT1Dependant.Allowance];
            // If either side's NetNonRefundableAmount carries fgCalcNeg, the client is checked
            // first. The other side's NetNonRefundableAmount becomes its own
            // NetNonNonRefundableAmount minus the flagged value, through CFindPos, and the flagged
            // value is left as it is.
            if (((TP1SC.RF[(int)TTP1C.NetNonRefundableAmount] & FieldFlags.fgCalcNeg) == FieldFlags.fgCalcNeg) || ((TP1SC_Spouse.RF[(int)TTP1C.NetNonRefundableAmount] & FieldFlags.fgCalcNeg) == FieldFlags.fgCalcNeg)) {
              if ((TP1SC.RF[(int)TTP1C.NetNonRefundableAmount] & FieldFlags.fgCalcNeg) == FieldFlags.fgCalcNeg) {
                TP1SC_Spouse[(int)TTP1C.NetNonRefundableAmount] = MathUtil.CFindPos(TP1SC_Spouse[(int)TTP1C.NetNonNonRefundableAmount] - TP1SC[(int)TTP1C.NetNonRefundableAmount]);
              } else {
                TP1SC[(int)TTP1C.NetNonRefundableAmount] = MathUtil.CFindPos(TP1SC[(int)TTP1C.NetNonNonRefundableAmount] - TP1SC_Spouse[(int)TTP1C.NetNonRefundableAmount]);
              }
            } else {
              // Otherwise the split reads T1Dependant Allowance as a percentage. At 40, a spouse
              // NetNonNonRefundableAmount of 1000 gives the client 1000 × 0.60 = 600, and a client
              // NetNonNonRefundableAmount of 500 gives the spouse 500 × 0.40 = 200.
              TP1SC[(int)TTP1C.NetNonRefundableAmount] = MathUtil.CDollar(TP1SC_Spouse[(int)TTP1C.NetNonNonRefundableAmount] * (1.0M - PoolPercent / 100.0M));
              TP1SC_Spouse[(int)TTP1C.NetNonRefundableAmount] = MathUtil.CDollar(TP1SC[(int)TTP1C.NetNonNonRefundableAmount] * PoolPercent / 100.0M);
            }
            // Each Subtotal is that person's NetNonNonRefundableAmount minus their
            // NetNonRefundableAmount, through CFindPos. The return keeps the single-filer steps
            // below from running.
            TP1SC[(int)TTP1C.Subtotal] = MathUtil.CFindPos(TP1SC[(int)TTP1C.NetNonNonRefundableAmount] - TP1SC[(int)TTP1C.NetNonRefundableAmount]);
            TP1SC_Spouse[(int)TTP1C.Subtotal] = MathUtil.CFindPos(TP1SC_Spouse[(int)TTP1C.NetNonNonRefundableAmount] - TP1SC_Spouse[(int)TTP1C.NetNonRefundableAmount]);
            return;
          }

          // For a single filer, AndOrRF clears fgCalcNeg and fgCalcField on
          // NetNonRefundableAmount, and the subtotal uses whatever that field holds.
          TP1SC.AndOrRF((int)TTP1C.NetNonRefundableAmount, ~(FieldFlags.fgCalcNeg | FieldFlags.fgCalcField), 0);
          TP1SC[(int)TTP1C.Subtotal] = MathUtil.CFindPos(TP1SC[(int)TTP1C.NetNonNonRefundableAmount] - TP1SC[(int)TTP1C.NetNonRefundableAmount]);
        }
      }
    }

    /// <summary>
    /// Fills TP1ScheduleD's fixed constants and the first two rows of TP1ScheduleDTable. It
    /// prorates eleven yearly amounts by the months from the T1Info DOB date to the
    /// Age18TP1DSecondHalf date. ConstantIndices must hold at least eleven field indices, the table
    /// must already have two groups, and the month counts are returned through the ref parameters.
    /// </summary>
    public static void SetTP1ScheduleDConstants(T12011Client AT1Client, int[] ConstantIndices, ref int FirstHalfMonths, ref int SecondHalfMonths) {
      int B1 = 1;
      TExpandingGroup Grp;
      TTP1DConstants[] Rec = new TTP1DConstants[2];
      int I;
      decimal[] Mths = new decimal[2];//Month proration values for first half and second half
      decimal BirthDate = AT1Client.T1Info[(int)TT1Info.DOB];
      TSingleGroup TP1DConstants = AT1Client.TP1ScheduleD;
      // The base family income fields receive half of the July-to-December and January-to-June
      // constants, rounded half away from zero, so 40001 / 2 = 20000.5 becomes 20001.
      TP1DConstants[(int)TTP1D.BaseFamilyIncome] = System.Math.Round(TaxConstants.TP1DBaseFamilyIncomeJulyToDecember / 2.0M, System.MidpointRounding.AwayFromZero);
      TP1DConstants[(int)TTP1D.PercentReduction] = TaxConstants.TP1DBasePercentReduction;
      TP1DConstants[(int)TTP1D.BaseFamilyIncomeFirstHalf] = System.Math.Round(TaxConstants.TP1DBaseFamilyIncomeJanuaryToJune / 2.0M, System.MidpointRounding.AwayFromZero);
      TP1DConstants[(int)TTP1D.PercentReductionFirstHalf] = TaxConstants.TP1DBasePercentReduction;
      TP1DConstants[(int)TTP1D.TP1DBeforeJan01Alternative] = TaxConstants.TP1DAmountsBeforeJan01NextYear.PercentageAlternativeCreditScheme;
      TP1DConstants[(int)TTP1D.TP1DAfterDec31Alternative] = TaxConstants.TP1DAmountsAfterDec31CurrYear.PercentageAlternativeCreditScheme;
      Grp = AT1Client.TP1ScheduleDTable;
      Rec[0] = TaxConstants.TP1DAmountsBeforeJan01NextYear;
      Rec[1] = TaxConstants.TP1DAmountsAfterDec31CurrYear;
      DateTime Start = new TDateTime(BirthDate).Date;
      DateTime End = new TDateTime((decimal)TaxConstants.Age18TP1DSecondHalf).Date;
      // Months count only year and month, ignoring the day. Eighteen months give SecondHalfMonths
      // 6 and FirstHalfMonths min(6, 12) = 6, while nine months give 6 and 3.
      int months = 12 * (End.Year - Start.Year) + (End.Month - Start.Month); //How many months present
      SecondHalfMonths = System.Math.Min(6, months);  //SecondHalf months max is 6
      FirstHalfMonths = System.Math.Min(6, months - SecondHalfMonths); //Exactly 6 months (can be less if child born later the current year)
      // The fractions are month counts over six, so 3 months gives 0.5 and 6 months gives 1.0.
      Mths[0] = FirstHalfMonths / 6.0M;
      Mths[1] = SecondHalfMonths / 6.0M;
      // Row 0 uses the BeforeJan01NextYear amounts with the first-half fraction, and row 1 the
      // AfterDec31CurrYear amounts with the second-half fraction. Field 0 of each row is set to 1,
      // and the eleven amounts go to the caller's indices in ConstantIndices order.
      for (I = Rec.GetLowerBound(0); I <= Rec.GetUpperBound(0); I++) {
        ((TSingleGroup)Grp[I]).R[0] = B1; //Year
        ((TSingleGroup)Grp[I]).R[ConstantIndices[0]] = Rec[I].BaseIndividualSalesTaxCredit * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[1]] = Rec[I].BaseSpouseSalesTaxCredit * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[2]] = Rec[I].EligiblePersonalSalesTaxCredit * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[3]] = Rec[I].LivingSelfPropertyTaxCredit * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[4]] = Rec[I].LivingWithSpouseOrRoomatePropertyTaxCredit * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[5]] = Rec[I].ChildFullTime * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[6]] = Rec[I].ChildPartTime * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[7]] = Rec[I].BaseIndividualNordicVillage * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[8]] = Rec[I].BaseSpouseNordicVillage * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[9]] = Rec[I].ChildFullTimeNordic * Mths[I];
        ((TSingleGroup)Grp[I]).R[ConstantIndices[10]] = Rec[I].ChildPartTimeNordic * Mths[I];
      }
    }

    /// <summary>
    /// Clears reals 5 through 22 of the schedule group and reals 0 through 35 of every group in the
    /// table. With an empty table only the schedule group is cleared.
    /// </summary>
    public static void ClearTP1ScheduleFields(TSingleGroup ATP1D, TExpandingGroup ATP1DTable) {
      int[] TP1DRealIndices = new int[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 };
      int I;
      int[] TP1DAAdultIndices = new int[36];

      ATP1D.ClearReals(TP1DRealIndices);
      for (I = 0; I < 36; I++) {
        TP1DAAdultIndices[I] = I;
      }

      for (I = 0; I < ATP1DTable.GroupCount; I++) {
        ((TSingleGroup)ATP1DTable[I]).ClearReals(TP1DAAdultIndices);
      }
    }


  }
}

using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.EDI;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client
{
  /// <summary>
  /// The Quebec (TP1) steps of the calculation that T1Calculate calls in order. Each step works
  /// only when TP1Calc.B[2] is positive, the same gate as the other TP1 calculations.
  /// </summary>
  public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
  {
    /// <summary>
    /// Schedule K exemption boxes (the bytes written as K64 to K73) and the line 447 code each
    /// one gives. The first box ticked gives the code.
    /// </summary>
    public static readonly int[,] TP1KArray = { { 30, 10 }, { 31, 11 }, { 32, 12 }, { 33, 13 }, { 34, 14 }, { 35, 15 }, { 36, 16 }, { 37, 17 }, { 38, 18 }, { 39, 19 } };

    /// <summary>
    /// The relationship the Quebec schedules (A, C, H, O) record for each TDependantType, by
    /// degree: 1 child, 2 grandchild, 3 brother or sister, 4 aunt or uncle, 5 nephew or niece,
    /// 6 father or mother, 7 grandparent, 8 great-aunt or great-uncle, 9 child-in-law; 0 none.
    /// Entry 21, after the types, is the spouse's (Schedule O's spouse line): 10, the next code.
    /// </summary>
    public static readonly byte[] EDIRelation = { 0, 1, 1, 0, 7, 2, 3, 3, 4, 4, 5, 5, 0, 6, 6, 7, 7, 8, 8, 9, 9, 10 };

    /// <summary>The province names (English, French, abbreviation) by province code: the child benefit's list.</summary>
    public static readonly BilingualProvList[] BilingualProvListArray = new BilingualProvList[]
    {
        new BilingualProvList("pcT1NotApplicable", "pcT1NotApplicable", "NA"),
        new BilingualProvList("British Columbia", "Colombie-Britannique", "BC"),
        new BilingualProvList("Alberta", "Alberta", "AB"),
        new BilingualProvList("Saskatchewan", "Saskatchewan", "SK"),
        new BilingualProvList("Manitoba", "Manitoba", "MB"),
        new BilingualProvList("Ontario", "Ontario", "ON"),
        new BilingualProvList("Quebec", "Québec", "QC"),
        new BilingualProvList("New Brunswick", "Nouveau-Brunswick", "NB"),
        new BilingualProvList("Nova Scotia", "Nouvelle-Écosse", "NS"),
        new BilingualProvList("Prince Edward Island", "Île-du-Prince-Édouard", "PE"),
        new BilingualProvList("Newfoundland and Labrador", "Terre-Neuve-et-Labrador", "NL"),
        new BilingualProvList("Yukon", "Yukon", "YT"),
        new BilingualProvList("Northwest Territories", "Territoires du Nord-Ouest", "NT"),
        new BilingualProvList("pcT1NonResident", "pcT1NonResident", "NR"),
        new BilingualProvList("pcT1DeemedResident", "pcT1DeemedResident", "DM"),
        new BilingualProvList("pcT1NonResidentS216", "pcT1NonResidentS216", "NRS216"),
        new BilingualProvList("pcT1NonResidentS217", "pcT1NonResidentS217", "NRS217"),
        new BilingualProvList("Nunavut", "Nunavut", "NU")
    };

    /// <summary>
    /// Address lines and the return type: TP1.B[4] is 2 for a return with a spouse (married or
    /// common-law, T1.B[3] 1 or 2) and 1 otherwise. Spouses are set up together only when both
    /// are in Quebec mode; the spouse's SIN and name then go on the client's TP1.
    /// </summary>
    public static void SetupTP1Calc(T12012Client T1Client, T12012Client T1Spouse)
    {
      foreach (T12012Client client in new T12012Client[] { T1Client, T1Spouse })
      {
        if (client == null || client.TP1Calc.B[2] == 0)
          continue;
        SetupTP1Calc_PopulateAddress(client, client.T1Info, client.TP1Calc);
        client.TP1.B[4] = (byte) (IsByteInArray(client.T1.B[3], new byte[] { 1, 2 }) ? 2 : 1);
        T12012Client other = client == T1Client ? T1Spouse : T1Client;
        if (other == null)
          continue;
        client.TP1.S[10] = other.T1Info.S[1];
        client.TP1.S[11] = (other.T1Info.S[4] + " " + other.T1Info.S[3]).Trim();
      }
    }

    /// <summary>The identification of the TP1 (name, birth date, SIN, city and postal code) from the T1 information.</summary>
    public static void CalcTP1Basics(T12012Client T1Client)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      T1Client.TP1.S[1] = T1Client.T1Info.S[3];
      T1Client.TP1.S[2] = T1Client.T1Info.S[4];
      T1Client.TP1.R[1] = T1Client.T1Info[3];
      T1Client.TP1.S[3] = T1Client.TP1Calc.S[0];
      T1Client.TP1.S[6] = T1Client.T1Info.S[8];
      T1Client.TP1.S[7] = T1Client.T1Info.S[10];
      T1Client.TP1.S[8] = StrUtil.StripSpacesAndHyphens(T1Client.T1Info.S[1]);
    }

    /// <summary>
    /// Links the RL-15 and RL-1 slips to the Quebec statements that take their income, totals the
    /// RL slips into their summaries (RL-1 box by box over the slips CalcT4 linked to the T4s;
    /// shared RL-3/RL-15/RL-16/RL-18 slips at the filer's share) and carries the RL-1 employment
    /// income to line 101.
    /// </summary>
    public static void CalcTP1Slips(T12012Client T1Client, T12012Client T1Spouse, bool Coupled)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      CalcRL8Table(T1Client);
      // RL-15 slips asking for a statement (B[3] 1) are linked by their code (B[1]: 1, 4 and 5
      // business, 2 farming, 3 fishing) to the Quebec statement of the federal one their T5013
      // is linked to, and unlinked from the other statements.
      TMultiSingle[] federal = { T1Client.T2125, T1Client.T2042, T1Client.T2121 };
      TMultiSingle[] statements = { T1Client.TP_80, T1Client.TP1Farming, T1Client.TP1Fishing };
      TMultiSingle[] spouseStatements = T1Spouse == null ? new TMultiSingle[3] : new TMultiSingle[] { T1Spouse.TP_80, T1Spouse.TP1Farming, T1Spouse.TP1Fishing };
      for (int i = 0; i < T1Client.RL15Table.GroupCount; i++)
      {
        TSingleGroup slip = T1Client.RL15Table[i];
        TSingleGroup t5013 = slip.FindLinkSingle(T1Client.T5013Table);
        int kind = slip.B[3] != 1 ? -1 : IsByteInArray(slip.B[1], new byte[] { 1, 4, 5 }) ? 0 : slip.B[1] == 2 ? 1 : slip.B[1] == 3 ? 2 : -1;
        for (int k = 0; k < statements.Length; k++)
        {
          if (k == kind)
            CalcTP1Slips_LinkBusiness(slip, statements[k], spouseStatements[k], t5013?.FindLinkSingle(federal[k]), new[] { "TP_80", "TP1Farming", "TP1Fishing" }[k]);
          else
          {
            CalcTP1Slips_FindAndRemoveBusinessLink(slip, statements[k]);
            if (spouseStatements[k] != null)
              CalcTP1Slips_FindAndRemoveBusinessLink(slip, spouseStatements[k]);
          }
        }
      }
      // RL-1 self-employment boxes to the TP-80 statements that sum them (box 23 business, 18
      // commissions, 19 professional, by TP_80.B[0] 1, 2, 3).
      CalcTP1Slips_LinkToTP80(T1Client, 23, 1, TRL1StatementType.rlstBusiness, TRL1BusinessType.rlbtBusiness, TRL1QCStatementType.rlqstBusiness);
      CalcTP1Slips_LinkToTP80(T1Client, 18, 3, TRL1StatementType.rlstBusiness, TRL1BusinessType.rlbtCommission, TRL1QCStatementType.rlqstCommission);
      CalcTP1Slips_LinkToTP80(T1Client, 19, 1, TRL1StatementType.rlstProfessional, TRL1BusinessType.rlbtBusiness, TRL1QCStatementType.rlqstProfessional);
      for (int i = 0; i < T1Client.RL1Summary.RealCount; i++)
        T1Client.RL1Summary[i] = SumRL1Box(T1Client, i);
      for (int i = 0; i < T1Client.RL3Summary.RealCount; i++)
        T1Client.RL3Summary[i] = SumRL3Box(T1Client, i);
      for (int i = 0; i < T1Client.RL15Summary.RealCount; i++)
        T1Client.RL15Summary[i] = SumRL15Table(T1Client, i);
      for (int i = 0; i < T1Client.RL16Summary.RealCount; i++)
        T1Client.RL16Summary[i] = SumRL16Box(T1Client, new int[] { i });
      for (int i = 0; i < T1Client.RL18Table.RealCount; i++)
        T1Client.RL18Summary[i] = SumRL18Box(T1Client, i);
      CalcTP1Slips_Total(T1Client.RL2Table, T1Client.RL2Summary);
      CalcTP1Slips_Total(T1Client.RL5Table, T1Client.RL5Summary);
      CalcTP1Slips_Total(T1Client.RL6Table, T1Client.RL6Summary);
      CalcTP1Slips_Total(T1Client.RL7Table, T1Client.RL7Summary);
      CalcTP1Slips_Total(T1Client.RL8Table, T1Client.RL8Summary);
      CalcTP1Slips_Total(T1Client.RL11Table, T1Client.RL11Summary);
      CalcTP1Slips_Total(T1Client.RL22Table, T1Client.RL22Summary);
      CalcTP1Slips_Total(T1Client.RL25Table, T1Client.RL25Summary);
      // Line 101: box A of the RL-1 slips.
      T1Client.TP1[10] = T1Client.RL1Summary[1];
    }

    static void CalcTP1Slips_Total(TExpandingGroup Table, TSingleGroup Summary)
    {
      for (int i = 0; i < Summary.RealCount && i < Table.RealCount; i++)
        Summary[i] = Table.SumSlips(i);
    }

    /// <summary>
    /// The TP-59 vehicles follow the T777 vehicles: each federal vehicle has its linked Quebec
    /// copy (added when missing), marked as coming from the T777 (B[1] = 1), with the federal
    /// amounts carried over. Vehicles entered on the TP-59 alone are left as they are.
    /// </summary>
    public static void CalcTP1Auto(T12012Client T1Client)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      for (int i = 0; i < T1Client.T777Auto.CopyCount; i++)
      {
        TSingleGroup federal = T1Client.T777Auto[i];
        TSingleGroup quebec = federal.FindLinkSingle(T1Client.TP59Auto);
        if (quebec == null)
        {
          quebec = T1Client.TP59Auto[T1Client.TP59Auto.AddCombination(FieldFlags.f_auto)];
          federal.AddLink(quebec);
        }
        quebec.B[1] = 1;
        for (int j = 0; j < federal.RealCount && j < quebec.RealCount; j++)
          quebec.R[j] = federal.R[j];
        for (int j = 0; j < federal.StringCount && j < quebec.StringCount; j++)
          quebec.S[j] = federal.S[j];
      }
    }

    /// <summary>
    /// Other employment income (line 107) from T1 line 104 plus the TP1 other employment income
    /// table; the other pensions (line 122) from T1 line 115, the RL-2 box A pensions of the slips
    /// no T4A is linked to (a linked slip's pension is the T4A's, already in line 115) and the TP1
    /// pensions table; and the pension income eligible for the retirement amounts (Schedules B
    /// and Q): the T4A pensions (box 16), those RL-2 pensions and the slips' pensions that line
    /// 115 takes.
    /// </summary>
    public static void CalcTP1OtherIncome(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      T1Client.TP1[18] = T1Client.T1[22] + T1Client.TP1OtherIncEMPIncome.SumSlips(0);
      decimal rl2Pensions = 0M;
      for (int i = 0; i < T1Client.RL2Table.GroupCount; i++)
      {
        if (T1Client.RL2Table[i].FindLinkSingle(T1Client.T4ATable) == null)
          rl2Pensions += T1Client.RL2Table[i][0];
      }
      T1Client.TP1[21] = T1Client.T1[26] + rl2Pensions + T1Client.TP1OtherIncPensions.SumSlips(0);
      T1Client.TP1OtherIncome[9] = T1Client.T4ASummary[0] + rl2Pensions + T1Client.T1OtherIncome[29];
    }

    /// <summary>
    /// The UCCB repayment (UCCB[1], shared crosswise between spouses by the slip import) as a TP1
    /// deduction of each spouse in Quebec mode.
    /// </summary>
    public static void CalcTP1UCCB(T12012Client T1Client, T12012Client T1Spouse)
    {
      foreach (T12012Client client in new T12012Client[] { T1Client, T1Spouse })
      {
        if (client != null && client.TP1Calc.B[2] > 0)
          client.TP1OtherDed[130] = client.UCCB[1];
      }
    }

    /// <summary>
    /// Schedule K, prescription drug insurance plan premium: family income less the deduction
    /// for the household, the premium of the column that income falls in, limited to the yearly
    /// maximum for the months subject to the premium. The premium is payable when Schedule K
    /// applies (TP1KApplies).
    /// </summary>
    public static void CalcScheduleK(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      TSingleGroup k = T1Client.TP1ScheduleK;
      bool couple = T1Client.TP1.B[4] == 2;
      int children = CalcTP1SchedulePPartB(T1Client, T1Spouse);
      k[3] = T1Client.TP1[68];
      k[4] = couple ? T1Client.T1Info[8] : 0M;
      k[5] = k[3] + k[4];
      k[6] = couple ? TaxConstants.TP1KCondition34Amount : TaxConstants.TP1KCondition32Amount;
      if (children > 0)
        k[6] += couple ? (children == 1 ? TaxConstants.TP1KLine42OneChildAmount : TaxConstants.TP1KLine42MoreThanOneChildAmount) : (children == 1 ? TaxConstants.TP1KLine44OneChildAmount : TaxConstants.TP1KLine44MoreThanOneChildAmount);
      k[7] = MathUtil.CFindPos(k[5] - k[6]);
      // Column A takes the first TP1KIncomeThreshold of income, column B the rest plus its fixed amount.
      k[66] = MathUtil.CDollar(MathUtil.CFindMin(k[7], TaxConstants.TP1KIncomeThreshold) * (couple ? TaxConstants.TP1KColAPremiumRateWSpouse : TaxConstants.TP1KColAPremiumRateWOutSpouse) / 100);
      k[67] = k[7] > TaxConstants.TP1KIncomeThreshold ? (couple ? TaxConstants.TP1KColBPremiumAmountWSpouse : TaxConstants.TP1KColBPremiumAmountWOutSpouse) + MathUtil.CDollar((k[7] - TaxConstants.TP1KIncomeThreshold) * (couple ? TaxConstants.TP1KColBPremiumRateWSpouse : TaxConstants.TP1KColBPremiumRateWOutSpouse) / 100) : 0M;
      k[103] = 12M - MathUtil.CFindMinMax(k[104], 0M, 12M);
      k[98] = MathUtil.CFindMin(k[7] > TaxConstants.TP1KIncomeThreshold ? k[67] : k[66], MathUtil.CDollar(TaxConstants.TP1KPremiumLimit2 * k[103] / 12));
      k[102] = TP1KApplies(T1Client) ? k[98] : 0M;
    }

    /// <summary>
    /// Schedule P part B: the number of dependent children (CountQCDependantsClaimedOnTP1AOrChildAssistance)
    /// of the filer, or of the spouse when the children are entered on the spouse's return. In
    /// Quebec mode, unless the user typed the designated child's name (S[0]), the designated child
    /// is the first of the children so counted: last name S[0], first name S[10] and SIN S[1], as
    /// the TP1 XML files them (P50, P501, P51); none without children. Part E takes the rate
    /// with children when S[0] names one.
    /// </summary>
    public static int CalcTP1SchedulePPartB(T12012Client T1Client, T12012Client T1Spouse)
    {
      TExpandingGroup dependants = T1Client.T1DependantTable;
      int count = CountQCDependantsClaimedOnTP1AOrChildAssistance(dependants);
      if (count == 0 && T1Spouse != null)
      {
        dependants = T1Spouse.T1DependantTable;
        count = CountQCDependantsClaimedOnTP1AOrChildAssistance(dependants);
      }
      TSingleGroup p = T1Client.TP1ScheduleP;
      if (T1Client.TP1Calc.B[2] == 0 || (p.SF[0] & FieldFlags.HasUserEntry) == FieldFlags.HasUserEntry)
        return count;
      TSingleGroup child = null;
      for (int i = 0; i < dependants.GroupCount && count > 0 && child == null; i++)
      {
        TSingleGroup dependant = dependants[i];
        // The children CountQCDependantsClaimedOnTP1AOrChildAssistance counts.
        if (IsDependantChild(dependant) && (dependant[1] < TaxConstants.DecemberFirstThisTaxYear && dependant[1] >= TaxConstants.Age18BirthDate
            || dependant[1] < TaxConstants.Age18BirthDate && dependant[25] > 0M && (dependant[49] > 0M || dependant[52] > 0M)))
          child = dependant;
      }
      p.S[0] = child == null ? string.Empty : child.S[2];
      p.S[10] = child == null ? string.Empty : child.S[1];
      p.S[1] = child == null ? string.Empty : child.S[0];
      return count;
    }

    static System.Collections.Generic.List<TSingleGroup> CalcTP1Children(T12012Client T1Client)
    {
      var children = new System.Collections.Generic.List<TSingleGroup>();
      for (int i = 0; i < T1Client.T1DependantTable.GroupCount; i++)
      {
        TSingleGroup dependant = T1Client.T1DependantTable[i];
        if (dependant.R[1] != 0M && MathUtil.FindYear(dependant.R[1]) > TaxConstants.Age18BirthYear)
          children.Add(dependant);
      }
      return children;
    }

    /// <summary>
    /// The non-refundable credit amounts of the TP1 that no schedule posts: the basic amount
    /// (line 350, prorated by the days of residence like Schedule A) less line 358, the adjustment
    /// for income replacement indemnities that form TP-752.0.6 works out (CalcTP752006), the Schedule
    /// B amount (line 361), the severe impairment amount (line 376) and the medical expenses
    /// above 3% of family income (line 381). A filer not eligible gets none of them. Also the
    /// dividend tax credit (line 415): the taxable eligible dividends at TP1DividendTaxCreditRate3
    /// and the other taxable dividends at TP1DividendTaxCreditRate2, as the tax plan takes them.
    /// </summary>
    public static void CalcTP1NonRefundableCredits(T12012Client T1Client, T12012Client T1Spouse, bool Resident)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      CalcTP752006(T1Client);
      T1Client.TP1[48] = T1Client.TP752006[41];
      T1Client.TP1[154] = MathUtil.CDollar(T1Client.TP1InvIncTDivsTable.SumSlips(0) * TaxConstants.TP1DividendTaxCreditRate3 / 100) + MathUtil.CDollar(T1Client.TP1InvIncOrdDivsTable.SumSlips(0) * TaxConstants.TP1DividendTaxCreditRate2 / 100);
      if (!Resident)
      {
        T1Client.TP1.ClearReals(new int[] { 49, 100, 101, 113, 116 });
        return;
      }
      T1Client.TP1[100] = MathUtil.CDollar((TaxConstants.TP1NonRefundableCreditBasicAmount + TaxConstants.TP1NonRefundableCreditQPPEIRQAPFSSBasicAmount) * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
      T1Client.TP1[49] = MathUtil.CFindPos(T1Client.TP1[100] - T1Client.TP1[48]);
      T1Client.TP1[101] = T1Client.TP1ScheduleB[15];
      T1Client.TP1[113] = T1Client.T1Info.B[0] == 1 ? MathUtil.CDollar(TaxConstants.TP1DisabilityAmount * T1Client.T1Calc[3] / TaxConstants.DaysInYear) : 0M;
      decimal familyIncome = T1Client.TP1[68] + (T1Client.TP1.B[4] == 2 ? T1Client.T1Info[8] : 0M);
      T1Client.TP1[116] = MathUtil.CFindPos(T1Client.TP1Medical[20] - MathUtil.CDollar(familyIncome * TaxConstants.TP1ScheduleBMedicalPercentageofFamilyIncome));
    }

    /// <summary>
    /// Line 431, transfer between spouses: the unused part of one spouse's credits (a negative
    /// line 430) reduces the other's positive line 430, up to that amount. Both returns show the
    /// amount moved; without a spouse in Quebec mode it is zero.
    /// </summary>
    public static void CalcTP1Line431(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Client.TP1Calc.B[2] > 0)
        T1Client.TP1[41] = 0M;
      if (T1Spouse == null || T1Spouse.TP1Calc.B[2] == 0)
        return;
      T1Spouse.TP1[41] = 0M;
      if (T1Client.TP1Calc.B[2] == 0 || T1Client.TP1.B[4] != 2)
        return;
      decimal moved = 0M;
      if (T1Client.TP1[40] > 0M && T1Spouse.TP1[40] < 0M)
        moved = MathUtil.CFindMin(T1Client.TP1[40], -T1Spouse.TP1[40]);
      else if (T1Spouse.TP1[40] > 0M && T1Client.TP1[40] < 0M)
        moved = MathUtil.CFindMin(T1Spouse.TP1[40], -T1Client.TP1[40]);
      StructUtil.Assign2Values(T1Client.TP1, 41, T1Spouse.TP1, 41, moved);
    }

    /// <summary>Schedule H, credit for caregivers: its dependants, periods and credits (line 462 code 2).</summary>
    public static void CalcTP1ScheduleH(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Client != null && T1Client.TP1Calc.B[2] > 0)
        CalcTP1ScheduleH_TransferTP1HDependants(T1Client, T1Spouse);
    }

    /// <summary>
    /// Schedule D, solidarity tax credit: calculated when the schedule is used (B[0]), otherwise
    /// its amounts are cleared. The table holds the two payment periods.
    /// </summary>
    public static void CalcTP1ScheduleD(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      T1Client.TP1ScheduleDTable.GroupCount = Math.Max(2, T1Client.TP1ScheduleDTable.GroupCount);
      if (T1Client.TP1ScheduleD.B[0] > 0)
        CalcTP1DSolidarityTaxCredit(T1Client, T1Spouse);
      else
        ClearTP1ScheduleFields(T1Client.TP1ScheduleD, T1Client.TP1ScheduleDTable);
    }

    /// <summary>
    /// Quebec child assistance estimate, for the parent who receives the child benefit (or a
    /// filer alone): the maximum and minimum amounts for each child under 18 (months to the 18th
    /// birthday), the single-parent supplement and the handicapped child supplement, reduced by
    /// the rate on family income above the base for the household, never below the minimum.
    /// </summary>
    public static void CalcTP1ChildTaxBenefit(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      TSingleGroup assist = T1Client.TP1ChildAssist;
      bool recipient = T1Spouse == null || T1Client.T1ChildTaxBenefit.B[0] > 0;
      var children = recipient ? CalcTP1Children(T1Client) : new System.Collections.Generic.List<TSingleGroup>();
      if (children.Count == 0 && recipient && T1Spouse != null)
        children = CalcTP1Children(T1Spouse);
      bool couple = T1Client.TP1.B[4] == 2;
      decimal maximum = 0M, minimum = 0M;
      T1Client.TP1ChildAssistEligibleDep.GroupCount = children.Count;
      for (int i = 0; i < children.Count; i++)
      {
        TSingleGroup row = T1Client.TP1ChildAssistEligibleDep[i];
        decimal age = MathUtil.FindAge(TaxConstants.EndOfTaxYear, children[i].R[1], 0);
        ushort month = (ushort) MathUtil.FindMonth(children[i].R[1]);
        decimal monthsLeft = 0M;
        row.S[0] = (children[i].S[1] + " " + children[i].S[2]).Trim();
        row[0] = age;
        row[1] = CalcTP1ChildTaxBenefit_CalcBenefit(18M, age, TaxConstants.TP1ChildAssistanceMaxBaseAmount[i == 0 ? 0 : i < 3 ? 1 : 2], month, ref monthsLeft);
        monthsLeft = 0M;
        row[2] = CalcTP1ChildTaxBenefit_CalcBenefit(18M, age, TaxConstants.TP1ChildAssistanceMinBaseAmount[i == 0 ? 0 : 1], month, ref monthsLeft);
        row[3] = children[i].B[3] > 0 ? TaxConstants.TP1ChildAssistanceHandicappedAmount * 12M : 0M;
        maximum += row[1];
        minimum += row[2];
      }
      if (children.Count > 0 && !couple)
      {
        maximum += MathUtil.CDollar(TaxConstants.TP1ChildAssistanceMaxSingleParentMonthAmount * 12M);
        minimum += MathUtil.CDollar(TaxConstants.TP1ChildAssistanceMinSingleParentMonthAmount * 12M);
      }
      assist[0] = children.Count;
      assist[1] = maximum;
      assist[2] = minimum;
      assist[3] = T1Client.TP1[68] + (couple ? T1Client.T1Info[8] : 0M);
      assist[4] = couple ? TaxConstants.TP1ChildAssistanceMarriedBaseAmount : TaxConstants.TP1ChildAssistanceSingleBaseAmount;
      assist[5] = MathUtil.CDollar(MathUtil.CFindPos(assist[3] - assist[4]) * TaxConstants.TP1ChildAssistanceRate);
      assist[6] = children.Count == 0 ? 0M : MathUtil.CFindMax(minimum, maximum - assist[5]) + T1Client.TP1ChildAssistEligibleDep.SumSlips(3);
    }

    /// <summary>
    /// TP-1029.8.63, adoption expenses credit: the rate on the expenses (lines 0 to 7), limited
    /// to the amount per adopted child less what the spouse (calculated first) already claims.
    /// </summary>
    static void CalcTP1029Forms_DoAdoption(T12012Client client, T12012Client spouse)
    {
      TSingleGroup adoption = client.TP1029863;
      adoption[8] = adoption.Sum(0, 7);
      adoption[10] = MathUtil.CDollar(adoption[8] * TaxConstants.TP1029863Rate / 100);
      adoption[11] = TaxConstants.TP1029863ChildAmount * Math.Max(1, client.TP1029863Adoptees.GroupCount);
      if (spouse != null)
        adoption[11] = MathUtil.CFindPos(adoption[11] - spouse.TP1029863[12]);
      adoption[12] = MathUtil.CFindMin(adoption[10], adoption[11]);
    }

    /// <summary>
    /// The TP1 audits: class 10.1 terminal losses and unknown classes in the capital cost class
    /// tables the TP1 statements use, RL-15 links of the business statements, the direct deposit
    /// request's bank details (institution, branch, account: all or none), and credits
    /// transferred to a filer not resident in Quebec at the end of the year.
    /// </summary>
    public static void CalcTP1Audit(T12012Client T1Client, T12012Client T1Spouse)
    {
      if (T1Client == null || T1Client.TP1Calc.B[2] == 0)
        return;
      foreach (TMultiExpanding cca in new TMultiExpanding[] { T1Client.T2125CCAClass, T1Client.T2042CCAClass, T1Client.T2121CCAClass, T1Client.T776CCAClass })
      {
        CalcTP1Audit_ClassTenOneTerminalLoss(T1Client, cca);
        CalcTP1Audit_CCANoRate(T1Client, cca);
      }
      CalcTP1Audit_ValidateRL15Links(T1Client, T1Client.TP_80, 0);
      CalcTP1Audit_ValidateRL15Links(T1Client, T1Client.TP1Farming, 1);
      CalcTP1Audit_ValidateRL15Links(T1Client, T1Client.TP1Fishing, 2);
      AuditLMU3DBankInfo(T1Client, 8, 9, 10);
      if (T1Client.T1Info.B[11] != 6)
        CalcTP1Audit_DoTP1SATransferTable(T1Client);
    }

    /// <summary>
    /// The errors that stop the TP1 from being filed electronically: an invalid SIN or business
    /// number of a child care provider, and the "other" code of line 103.1 or 154 without its
    /// description for line 249.1.
    /// </summary>
    public static void CalcTP1EDIAudit(T12012Client T1Return, TEDIErrors EDIErrors)
    {
      if (T1Return.TP1Calc.B[2] == 0)
        return;
      int count = 0;
      for (int i = 0; i < T1Return.T1ChildCareExpenseTable.GroupCount; i++)
      {
        string sin = StrUtil.StripSpaces(T1Return.T1ChildCareExpenseTable[i].S[3]);
        if (sin.Length > 0 && !Validate.ValidSIN(sin))
          CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, count++, T12012Main.adTP1DepInvalidSIN, 0, i);
      }
      if (T1Return.TP1OtherDed[10] > 0M && string.IsNullOrEmpty(T1Return.TP1EFILE.S[0]))
        CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, count++, T12012Main.adTP1EfileLine1031);
      if (T1Return.TP1OtherIncome[68] > 0M && string.IsNullOrEmpty(T1Return.TP1EFILE.S[2]))
        CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, count++, T12012Main.adTP1EfileLine2491);
    }
  }
}

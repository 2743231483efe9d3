/*
 * Works out several return amounts for a client and, where given, the spouse's client. These are
 * the Schedule 5 caregiver and dependant claims, dependant tuition transfers, a T657 sub-part, the
 * loss carryforward tables, the allocation of an amount across T2038 claims, and the rates seeded
 * into the T1206 table. All methods are static and read and write the group tables of the client
 * objects passed in. CalcT1Schedule5OtherDependants and CalcT1DependantTuition both draw down the
 * same ref LossesToApply balance, so whichever the caller runs first gets first claim on it.
 * LowerNet decides whether a spouse's figure is subtracted even when the spouse did not enter it.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
    #region

    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.ProfileSupport.Util;
    using ProFileTL.Client;
    using ProFileTL.Group;
    using System;
    using Intuit.Tax.Canada.T12011.Client;

    #endregion

    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Walks every dependant row and places each in at most one of two detail tables.
        /// Qualifying rows go to Schedule5CaregiverDetails, or failing that to
        /// Schedule5DependantDetails. The method fills the linked detail group, prorates the amount
        /// by T1Calc[3] over DaysInYear, splits it with the spouse, and draws the claim from
        /// LossesToApply. It then prunes detail groups that no longer apply and posts the totals to
        /// Schedule5 and Schedule1.
        /// </summary>
        public static void CalcT1Schedule5OtherDependants(T12012Client T1Client, T12012Client T1Spouse, ref decimal LossesToApply, bool LowerNet)
        {
            int intDependantIndex;
            TSingleGroup T1DependantItem;
            TSingleGroup Schedule5CaregiverItem;
            decimal decDependantAge;
            bool blnUseCaregiver;
            // Counts caregiver rows whose computed share is at least 0.05 percent and that include
            // the special amount; it ends up in Schedule5[48].
            int NumDependantsToReceiveCaregiverSpecial = 0;
            // Despite the names, these two accumulate the claimed caregiver and dependant amounts
            // (decCPP), not tuition; they become Schedule5[50] and Schedule5[49].
            decimal CaregiverTotalTuition = 0;
            decimal DependantTotalTuition = 0;
            decimal decNetAmount = 0;
            decimal decCPP = 0;
            intDependantIndex = 0;
            for (intDependantIndex = 0; intDependantIndex < T1Client.T1DependantTable.GroupCount; intDependantIndex++)
            {
                // Each row's B[21] is first reset to 0 and then set to 1 when placed on the
                // caregiver table or 2 when placed on the dependant table. The cleanup loops after
                // this loop delete detail groups by that marker.
                T1DependantItem = T1Client.T1DependantTable[intDependantIndex];

                // We aren't using these.  
                // Google this:  scheduleFive_Other_Information___Claiming_Home_Support_Caregiver_Amount___Spouse_Common-Law_Partner_and_Other_Supporter
                T1DependantItem.B[21] = (byte)0;

                // Calculate the age of the spouse/CL/Dependant.
                decDependantAge = MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1DependantItem[1], 0);

                // If we are splitting the amount...
                // AND the dependant is marked to share (CPP) and
                // by their relationship and age, we are using them this year to give the Home Support amount.
                if (Convert.ToBoolean(T1Client.T1Calc.B[1]) && T1DependantItem.B[0] == 1 &&
                    (
                        (
                            SetUtil.IsIn((TDependantType)T1DependantItem.B[1], TDependantType.dtFather, TDependantType.dtMother, TDependantType.dtGrandparent, TDependantType.dtGrandFather, TDependantType.dtGrandMother) &&
                             decDependantAge >= 65 &&
                             T1DependantItem.B[4] == (byte)DependantDisabilityValues.Neither
                        )
                        ||
                        (
                            T1DependantItem.B[4] == (byte)DependantDisabilityValues.Minor &&
                            decDependantAge >= 18
                        )
                    )
                   )
                {
                    // Reached only when T1Calc.B[1] is set, the row's B[0] is 1, and one of two
                    // cases holds. Either the row is a parent or grandparent aged 65 or more with
                    // B[4] equal to Neither, or B[4] is Minor and the age is 18 or more. For
                    // example, a 70-year-old mother marked Neither qualifies, while a 17-year-old
                    // marked Minor does not.
                    blnUseCaregiver = true;
                }
                else
                {
                    blnUseCaregiver = false;
                }
                if (blnUseCaregiver)
                {
                    // The Group for the Schedule 5 claim
                    bool IncludeSpecial = false;
                    // Reuses the detail group already linked to this dependant, so repeated
                    // recalculation updates one group instead of adding duplicates; a new group is
                    // added and linked only when none exists.
                    Schedule5CaregiverItem = T1DependantItem.FindLinkSingle(T1Client.Schedule5CaregiverDetails);
                    if (Schedule5CaregiverItem == null)
                    {
                        Schedule5CaregiverItem = T1Client.Schedule5CaregiverDetails[T1Client.Schedule5CaregiverDetails.AddGroup()];
                        T1DependantItem.AddLink(Schedule5CaregiverItem);
                    }
                    Schedule5CaregiverItem.B[2] = (byte)1;

                    // We're using this dependant!
                    // Google this:  scheduleFive_Other_Information___Claiming_Home_Support_Caregiver_Amount___Spouse_Common-Law_Partner_and_Other_Supporter
                    T1DependantItem.B[21] = (byte)1;

                    // The name is stored normalized; the Equals test against Schedule5.S[4] below
                    // is an exact match, so it only succeeds when that field holds the same text.
                    Schedule5CaregiverItem.S[0] = (T1DependantItem.S[1] + " " + T1DependantItem.S[2]).StrNormalize();
                    Schedule5CaregiverItem.S[1] = T1DependantItem.S[5].CreateAddress(
                                                                                                    T1DependantItem.S[10],
                                                                                                    T1DependantItem.S[6],
                                                                                                    T1DependantItem.S[7],
                                                                                                    T1DependantItem.S[8],
                                                                                                    T1DependantItem.S[9]);
                    Schedule5CaregiverItem.B[1] = T1DependantItem.B[1];
                    // Zero or negative values are stored as 0 rather than copied.
                    if (T1DependantItem[1] > 0)
                    {
                        Schedule5CaregiverItem[0] = T1DependantItem[1];
                    }
                    else
                    {
                        Schedule5CaregiverItem[0] = 0;
                    }
                    // Minor rows get 0 here and every other row gets 1.
                    Schedule5CaregiverItem.B[0] = T1DependantItem.B[4] == (byte)DependantDisabilityValues.Minor
                                                                                    ? (byte)0
                                                                                    : (byte)1;
                    Schedule5CaregiverItem[1] = TaxConstants.CareGiverAmountBase;
                    // The special amount is added only when the row's B[20] is 1; IncludeSpecial
                    // remembers this for the counter further down.
                    if (T1DependantItem.B[20] == 1)
                    {
                        Schedule5CaregiverItem[2] = TaxConstants.S5CaregiverAmount;
                        IncludeSpecial = true;
                    }
                    else
                    {
                        Schedule5CaregiverItem[2] = 0;
                    }
                    // Total is base plus special; the dependant's own amount from [2] is stored in
                    // [4] and subtracted next.
                    Schedule5CaregiverItem[3] = Schedule5CaregiverItem[1] + Schedule5CaregiverItem[2];
                    Schedule5CaregiverItem[4] = T1DependantItem[2];
                    // The difference is floored at zero and then capped. The cap is the maximum
                    // plus the special amount when the special was included, otherwise the maximum
                    // alone. For example, with a total of 150 and an own amount of 30, 120 goes on
                    // to the cap test.
                    decimal decHomeSupportAmount = MathUtil.CFindPos(Schedule5CaregiverItem[3] - Schedule5CaregiverItem[4]);
                    if (Schedule5CaregiverItem[2] > 0)
                    {
                        decHomeSupportAmount = MathUtil.CFindMin(decHomeSupportAmount, TaxConstants.CareGiverAmountMaximum + TaxConstants.S5CaregiverAmount);
                    }
                    else
                    {
                        decHomeSupportAmount = MathUtil.CFindMin(decHomeSupportAmount, TaxConstants.CareGiverAmountMaximum);
                    }
                    // Prorated by days: when T1Calc[3] equals DaysInYear the full amount stays,
                    // and half the days halves it before CDollar rounding.
                    Schedule5CaregiverItem[5] = MathUtil.CDollar(decHomeSupportAmount * T1Client.T1Calc[3] / TaxConstants.DaysInYear);

                    // Schedule5[21] is subtracted only for the dependant whose normalized name
                    // matches Schedule5.S[4]; every other row subtracts 0.
                    if (Schedule5CaregiverItem.S[0].Equals(T1Client.Schedule5.S[4]))
                    {
                        Schedule5CaregiverItem[6] = T1Client.Schedule5[21];
                    }
                    else
                    {
                        Schedule5CaregiverItem[6] = 0;
                    }
                    Schedule5CaregiverItem[7] = MathUtil.CFindPos(Schedule5CaregiverItem[5] - Schedule5CaregiverItem[6]);
                    // decNetAmount keeps this floored net as the base that the percentages below
                    // are taken from.
                    decNetAmount = Schedule5CaregiverItem[7];

                    // Loss distribution for Home Support amount
                    if ((T1DependantItem.RF[3] & EntryFlag.RealValid) == EntryFlag.RealValid)
                    {
                        // A valid entered percentage in [3] wins: the claim is that share of the
                        // net, e.g. a net of 1000 at 40 gives 400, and [7] is overwritten with it.
                        Schedule5CaregiverItem[7] = MathUtil.CDollar(decNetAmount * T1DependantItem[3] / 100);
                        decCPP = Schedule5CaregiverItem[7];
                    }
                    else
                    {
                        // Rows are paired with the spouse's dependant table by position (the same
                        // intDependantIndex), so the two tables are read as if in the same order.
                        // The spouse's R[4] is subtracted when LowerNet is set or the spouse
                        // entered it.
                        if (T1Spouse != null && 
                            (LowerNet || (T1Spouse.T1DependantTable[intDependantIndex].RF[4] & EntryFlag.RealValid) == EntryFlag.RealValid))
                        {
                            decCPP = MathUtil.CFindPos(decNetAmount - T1Spouse.T1DependantTable[intDependantIndex].R[4]);
                        }
                        else
                        {
                            decCPP = decNetAmount;
                        }
                        // for Schedule 5 Home Support, there is no way to say my spouse claimed none of it
                        if (!LowerNet && T1Spouse != null)
                        {
                            // since we're not lowering anyone's net, the spouse better not have claimed anything
                            decCPP = MathUtil.CFindMin(decCPP, LossesToApply);
                        }
                        // Stores the computed share back as a percentage with one decimal, scaled
                        // by 1000 then divided by 10 and capped at 100. For example, a quotient of
                        // 400 for 400 of a 1000 net is stored as 40.0.
                        T1DependantItem[3] = MathUtil.CFindMin(MathUtil.CSDInt(decCPP * 1000, decNetAmount) / 10.0M,
                                                                                            100);
                        // Only computed shares are counted here; rows with an entered percentage
                        // never add to the special counter.
                        if (T1DependantItem[3] >= 0.05M && IncludeSpecial)
                        {
                            NumDependantsToReceiveCaregiverSpecial++;
                        }
                    }
                    // The claim is drawn from the shared balance in both the entered and computed
                    // branches, floored at zero.
                    LossesToApply = MathUtil.CFindPos(LossesToApply - decCPP);
                    T1DependantItem[4] = decCPP;
                    CaregiverTotalTuition += decCPP;
                }
                else
                {
                    // Rows that did not qualify have their caregiver share fields cleared, so no
                    // old value is carried into later totals.
                    T1DependantItem.ClearReals(3, 4);
                }

                // If we are splitting the amount...
                // AND the dependant is marked to share (ITF) and
                // by their relationship and age...
                if (Convert.ToBoolean(T1Client.T1Calc.B[1]) && decDependantAge >= 18 && T1DependantItem.B[4] > 0 && !blnUseCaregiver)
                {
                    // Tested only when the caregiver test failed, which keeps a dependant off both
                    // tables at once. It also needs the splitting flag, an age of 18 or more and a
                    // nonzero B[4].
                    blnUseCaregiver = true;
                }
                else
                {
                    blnUseCaregiver = false;
                }
                if (blnUseCaregiver)
                {
                    // The Group for the Schedule 5 claim
                    Schedule5CaregiverItem = T1DependantItem.FindLinkSingle(T1Client.Schedule5DependantDetails);
                    if (Schedule5CaregiverItem == null)
                    {
                        Schedule5CaregiverItem = T1Client.Schedule5DependantDetails[T1Client.Schedule5DependantDetails.AddGroup()];
                        T1DependantItem.AddLink(Schedule5CaregiverItem);
                    }
                    Schedule5CaregiverItem.B[2] = (byte)1;

                    // We're using this dependant!
                    // Google this:  scheduleFive_Other_Information___Claiming_Home_Support_Caregiver_Amount___Spouse_Common-Law_Partner_and_Other_Supporter
                    T1DependantItem.B[21] = (byte)2;

                    Schedule5CaregiverItem.S[0] = (T1DependantItem.S[1] + " " + T1DependantItem.S[2]).StrNormalize();
                    // This table keeps the address in S[2] and the relationship in B[0], unlike
                    // the caregiver table, which uses S[1] and B[1].
                    Schedule5CaregiverItem.S[2] = T1DependantItem.S[5].CreateAddress(
                                                                                                    T1DependantItem.S[10],
                                                                                                    T1DependantItem.S[6],
                                                                                                    T1DependantItem.S[7],
                                                                                                    T1DependantItem.S[8],
                                                                                                    T1DependantItem.S[9]);
                    Schedule5CaregiverItem.B[0] = T1DependantItem.B[1];
                    if (T1DependantItem[1] > 0)
                    {
                        Schedule5CaregiverItem[0] = T1DependantItem[1];
                    }
                    else
                    {
                        Schedule5CaregiverItem[0] = 0;
                    }
                    // Here the special amount is always added to the base, unlike the caregiver
                    // branch where it depends on B[20].
                    Schedule5CaregiverItem[2] = TaxConstants.InfirmDependantAmountBase + TaxConstants.S5CaregiverAmount;

                    // [5] briefly holds this total and is overwritten with the claimed amount once
                    // the split is decided.
                    T1DependantItem[5] = Schedule5CaregiverItem[2];
                    Schedule5CaregiverItem[1] = T1DependantItem[2];
                    // The dependant's own amount is subtracted and floored at zero, then capped at
                    // the special amount plus the maximum.
                    decimal decInfirmAmount = MathUtil.CFindMin(MathUtil.CFindPos(Schedule5CaregiverItem[2] - Schedule5CaregiverItem[1]),
                                               TaxConstants.S5CaregiverAmount + TaxConstants.InfirmDependantAmountMaximum);
                    Schedule5CaregiverItem[5] = MathUtil.CDollar(decInfirmAmount * T1Client.T1Calc[3] / TaxConstants.DaysInYear);
                    decNetAmount = Schedule5CaregiverItem[5];
                    // The client's Schedule5[21] is subtracted when this row's B[2] is set, and
                    // the spouse's when the spouse's matching row has B[2] set; both can apply,
                    // each result floored at zero.
                    if (T1DependantItem.B[2] > 0)
                    {
                        decNetAmount = MathUtil.CFindPos(decNetAmount - T1Client.Schedule5[21]);
                    }
                    if (T1Spouse != null && T1Spouse.T1DependantTable[intDependantIndex].B[2] > 0)
                    {
                        decNetAmount = MathUtil.CFindPos(decNetAmount - T1Spouse.Schedule5[21]);
                    }

                    // Loss distribution for Disability amount
                    if ((T1DependantItem.RF[0] & EntryFlag.RealValid) == EntryFlag.RealValid)
                    {
                        Schedule5CaregiverItem[5] = MathUtil.CDollar(decNetAmount * T1DependantItem[0] / 100);
                        decCPP = Schedule5CaregiverItem[5];
                    }
                    else
                    {
                        if (T1Spouse != null && (LowerNet || (T1Spouse.T1DependantTable[intDependantIndex].RF[5] & EntryFlag.RealValid) == EntryFlag.RealValid))
                        {
                            decCPP = MathUtil.CFindPos(decNetAmount - T1Spouse.T1DependantTable[intDependantIndex].R[5]);
                        }
                        else
                        {
                            decCPP = decNetAmount;
                        }
                        // for Schedule 5 Disability, there is no way to say my spouse claimed none of it
                        if (!LowerNet && T1Spouse != null)
                        {
                            // since we're not lowering anyone's net, the spouse better not have claimed anything
                            decCPP = MathUtil.CFindMin(decCPP, LossesToApply);
                        }
                        // Same percentage back-calculation as the caregiver branch, to one decimal
                        // and capped at 100.
                        T1DependantItem[0] = MathUtil.CFindMin(MathUtil.CSDInt(decCPP * 1000, decNetAmount) / 10.0M,
                                                                                            100);
                    }
                    LossesToApply = MathUtil.CFindPos(LossesToApply - Schedule5CaregiverItem[5]);
                    T1DependantItem[5] = decCPP;
                    DependantTotalTuition += decCPP;
                }
                else
                {
                    // Clears the dependant-claim fields of rows not placed on this table.
                    T1DependantItem.ClearReals(0, 5);
                }
            }

            // Walks backward so that DeleteGroup does not shift groups not yet visited. A group is
            // deleted when it links to neither a dependant nor T1MedicalTableDependantsOther. It
            // is also deleted when its dependant's marker is 0 or 1, meaning the dependant was not
            // placed here this run. Groups linked only to the medical table are kept.
            intDependantIndex = T1Client.Schedule5DependantDetails.GroupCount - 1;
            for (; intDependantIndex >= 0; intDependantIndex--)
            {
                T1DependantItem = T1Client.Schedule5DependantDetails[intDependantIndex].FindLinkSingle(T1Client.T1DependantTable);
                if (T1DependantItem == null &&
                    T1Client.Schedule5DependantDetails[intDependantIndex].FindLinkSingle(T1Client.T1MedicalTableDependantsOther) == null)
                {
                    T1Client.Schedule5DependantDetails.DeleteGroup(intDependantIndex);
                }
                else if (T1DependantItem != null &&
                         (T1DependantItem.B[21] == 0 || T1DependantItem.B[21] == 1)
                    )
                {
                    T1Client.Schedule5DependantDetails.DeleteGroup(intDependantIndex);
                }
            }
            // Same pruning for the caregiver table, which keeps only groups whose dependant
            // carries marker 1, along with those linked only to the medical table.
            intDependantIndex = T1Client.Schedule5CaregiverDetails.GroupCount - 1;
            for (; intDependantIndex >= 0; intDependantIndex--)
            {
                T1DependantItem = T1Client.Schedule5CaregiverDetails[intDependantIndex].FindLinkSingle(T1Client.T1DependantTable);
                if (T1DependantItem == null &&
                    T1Client.Schedule5CaregiverDetails[intDependantIndex].FindLinkSingle(T1Client.T1MedicalTableDependantsOther) == null)
                {
                    T1Client.Schedule5CaregiverDetails.DeleteGroup(intDependantIndex);
                }
                else if (
                    T1DependantItem != null &&
                    (T1DependantItem.B[21] == 0 || T1DependantItem.B[21] == 2)
                    )
                {
                    T1Client.Schedule5CaregiverDetails.DeleteGroup(intDependantIndex);
                }
            }
            T1Client.Schedule5[49] = DependantTotalTuition; // Dependant sum
            T1Client.Schedule5[50] = CaregiverTotalTuition; // Caregiver sum
            T1Client.Schedule5[48] = NumDependantsToReceiveCaregiverSpecial;
            // The Schedule1 amounts prorate the totals again, this time by T1Calc[4] over
            // DaysInYear, on top of the per-row proration by T1Calc[3].
            T1Client.Schedule1[100] = MathUtil.CDollar(T1Client.Schedule5[49] * T1Client.T1Calc[4] / TaxConstants.DaysInYear);
            T1Client.Schedule1[105] = MathUtil.CDollar(T1Client.Schedule5[50] * T1Client.T1Calc[4] / TaxConstants.DaysInYear);
        }

        /// <summary>
        /// Chain of T657 fields. The limit less [166] is floored into [234]. The floored T2017[63]
        /// and [67] are summed and multiplied by the inclusion rate into [242]. [238] takes the
        /// smaller of [234] and [242], and [239] adds the floored [44], giving [240]. [241] is the
        /// smallest of [13], [30], [41] and [240], floored at zero.
        /// </summary>
        public static void CalcT657Part3b(T12012Client T1Client)
        {
            T1Client.T657[232] = TaxConstants.T657CapitalGainsDeductionLimit;
            T1Client.T657[233] = T1Client.T657[166];
            T1Client.T657[234] = MathUtil.CFindPos(T1Client.T657[232] - T1Client.T657[233]);
            T1Client.T657[235] = MathUtil.CFindPos(T1Client.T2017[63]);
            T1Client.T657[236] = MathUtil.CFindPos(T1Client.T2017[67]);
            T1Client.T657[237] = T1Client.T657.Sum(235, 236);
            // [242] must be filled before [238], which reads it; for example, a remaining limit of
            // 100 with 60 of included gains gives 60.
            T1Client.T657[242] = T1Client.T657[237] * TaxConstants.T657InclusionRate;
            T1Client.T657[238] = MathUtil.CFindMin(T1Client.T657[234], T1Client.T657[242]);
            T1Client.T657[239] = MathUtil.CFindPos(T1Client.T657[44]);
            T1Client.T657[240] = T1Client.T657.Sum(238, 239);
            T1Client.T657[241] = MathUtil.CFindPos(MathUtil.CFindMinList(T1Client.T657[13], T1Client.T657[30], T1Client.T657[41], T1Client.T657[240]));
        }

        /// <summary>
        /// Gives dependant tuition rows a share of LossesToApply, prorated by T1Calc[4] over
        /// DaysInYear, and totals column 2 into Schedule1[110]. The first loop reserves every
        /// user-entered amount up front. Computed rows then share whatever is left, in table order.
        /// </summary>
        public static void CalcT1DependantTuition(T12012Client T1Client, T12012Client T1Spouse, ref decimal LossesToApply, bool LowerNet)
        {
            int intDependantIndex = T1Client.T1TuitionEducationTable.GroupCount - 1;
            TSingleGroup T1DependantItem;
            decimal HEBand;
            TSingleGroup T1DependantSpouseItem;

            for (; intDependantIndex >= 0; intDependantIndex--)
            {
                T1DependantItem = T1Client.T1TuitionEducationTable[intDependantIndex];
                if ((T1DependantItem.RF[2] & EntryFlag.RealValid) == EntryFlag.RealValid)
                {
                    // Entered amounts are subtracted here and skipped in the second loop, so each
                    // is drawn only once.
                    LossesToApply = MathUtil.CFindPos(LossesToApply - T1DependantItem[2]);
                }
            }
            intDependantIndex = 0;
            for (; intDependantIndex < T1Client.T1TuitionEducationTable.GroupCount; intDependantIndex++)
            {
                T1DependantItem = T1Client.T1TuitionEducationTable[intDependantIndex];
                HEBand = 0;
                T1DependantSpouseItem = T1DependantItem.FindLinkSingle(T1Client.T1DependantTable);
                if (T1Spouse != null && T1DependantSpouseItem != null)
                {
                    // From here T1DependantSpouseItem points at the spouse's dependant row with
                    // the same SlipNo. With no spouse it stays on the client's own linked
                    // dependant row, so [20] below is read from whichever row it ended on.
                    T1DependantSpouseItem = T1Spouse.T1DependantTable[(int)T1DependantSpouseItem.SlipNo];
                    if (T1DependantSpouseItem != null)
                    {
                        TSingleGroup T1TuitionSpouseItem = T1DependantSpouseItem.FindLinkSingle(T1Spouse.T1TuitionEducationTable);
                        if (T1TuitionSpouseItem != null)
                        {
                            // The spouse's tuition amount counts when LowerNet is set or the
                            // spouse entered it.
                            if (LowerNet || ((T1TuitionSpouseItem.RF[2] & EntryFlag.RealValid) == EntryFlag.RealValid))
                            {
                                HEBand = T1TuitionSpouseItem[2];
                            }
                        }
                    }
                }
                if (T1DependantSpouseItem != null)
                {
                    HEBand += T1DependantSpouseItem[20];
                }
                // A row gets a computed amount only when neither the spouse's amount nor [20] is
                // present. The amount is the smaller of the remaining balance and [1], prorated;
                // for example, a balance of 500 and [1] of 800 over a full year gives 500.
                if (HEBand == 0)
                {
                    T1DependantItem[2] = MathUtil.CDollar(MathUtil.CFindMin(LossesToApply, T1DependantItem[1]) * T1Client.T1Calc[4] / TaxConstants.DaysInYear);
                }
                else
                {
                    T1DependantItem[2] = 0;
                }
                if ((T1DependantItem.RF[2] & EntryFlag.RealValid) == EntryFlag.RealValid)
                {
                    // we can't use this, it is specified by the user
                }
                else
                {
                    LossesToApply = MathUtil.CFindPos(LossesToApply - T1DependantItem[2]);
                }
            }
            T1Client.Schedule1[110] = MathUtil.CDollar(T1Client.T1TuitionEducationTable.SumSlips(2));
        }

        /// <summary>
        /// 18-Calc_11
        /// </summary>
        public static void CalcNetCapitalLosses(T12012Client T1Client)
        {

            // Absolute values are taken so these fields hold magnitudes whatever sign the source
            // lines carry.
            T1Client.T1A[25] = Math.Abs(T1Client.T1[128]);
            T1Client.T1A[27] = Math.Abs(T1Client.T1[129]);
            T1Client.T1A[29] = Math.Abs(T1Client.T1[110]);
            T1Client.T1A[24] = Math.Abs(T1Client.T1[122]);
            T1Client.T1A[31] = Math.Abs(T1Client.T1[123]);
            T1Client.T1A[33] = Math.Abs(T1Client.T1[124]);
            T1Client.T1A[35] = Math.Abs(T1Client.T1[125]);
            T1Client.T1A[37] = T1Client.T1OtherDed.NCSum(16, 50, 51, 54, 18, 55, 52, 59, 61);
            T1Client.T1A[38] = T1Client.T1.NCSum(19, 23, 24, 26, 27, 34, 35, 36, 52, 363);
            // [43] is the sum in [40] less [42], floored at zero. [44] is the sum in [41] less
            // [43], also floored at zero.
            T1Client.T1A[40] = T1Client.T1A.NCSum(2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 38);
            T1Client.T1A[41] = T1Client.T1A.NCSum(3, 5, 7, 9, 11, 13, 15, 17, 19, 25, 27, 29, 24, 31, 33, 35, 37);
            T1Client.T1A[42] = T1Client.T1.NCSum(104, 105, 107, 108, 111, 112, 116, 119, 121, 134, 135, 137) - T1Client.T1OtherDed.NCSum(26, 28, 29, 32);
            T1Client.T1A[43] = MathUtil.CFindPos(T1Client.T1A[40] - T1Client.T1A[42]);
            T1Client.T1A[44] = MathUtil.CFindPos(T1Client.T1A[41] - T1Client.T1A[43]);
            // [70] collects the negative parts of T1[44] and T1[46], and [71] the positive parts.
            // [72] is their floored net negative, and [45] is the smaller of [72] and [44].
            T1Client.T1A[70] = MathUtil.CFindPos(-T1Client.T1[44]) + MathUtil.CFindPos(-T1Client.T1[46]);
            T1Client.T1A[71] = MathUtil.CFindPos(T1Client.T1[44]) + MathUtil.CFindPos(T1Client.T1[46]);
            T1Client.T1A[72] = MathUtil.CFindPos(T1Client.T1A[70] - T1Client.T1A[71]);
            T1Client.T1A[45] = MathUtil.CFindMin(T1Client.T1A[72], T1Client.T1A[44]);
            // When T1Info.B[28] equals BirthResidence, [48] is forced to 0 instead of [44] less
            // [45].
            if (T1Client.T1Info.B[28] != (byte)ResidenceValue.BirthResidence)
            {
                T1Client.T1A[48] = MathUtil.CFindPos(T1Client.T1A[44] - T1Client.T1A[45]);
            }
            else
            {
                T1Client.T1A[48] = 0;
            }
            T1Client.T1A[52] = T1Client.T1A.Sum(49, 51);
            T1Client.T1A[53] = MathUtil.CFindPos(T1Client.T1A[48] - T1Client.T1A[52]);
            T1Client.T1A[77] = T1Client.T1A.NCFindMin(44, 72);
            T1Client.T1A[81] = T1Client.T1A.Sum(78, 80);
            T1Client.T1A[82] = MathUtil.CFindPos(T1Client.T1A[77] - T1Client.T1A[81]);
            // The current-year figures from T1A go into the carryforward tables at [23], [72] and
            // [122], and each table is then totalled.
            T1Client.T1NonCapitalLosses[23] = T1Client.T1A[53];
            T1Client.T1NonCapitalLosses[3] = 0;
            T1Client.T1NonCapitalLosses[137] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[135] - T1Client.T1NonCapitalLosses[136]);
            T1Client.T1NonCapitalLosses[4] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[1] - T1Client.T1NonCapitalLosses[2]);
            int intYearIndex;
            int intTableIndex = 7;
            // Writes every third field as the floored difference of the two fields just before it.
            // Here the loop fills [7], [10] and so on up to [22], starting from [5] less [6].
            for (intYearIndex = 0; intYearIndex <= 5; intYearIndex++)
            {
                T1Client.T1NonCapitalLosses[intTableIndex] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[intTableIndex - 2] - T1Client.T1NonCapitalLosses[intTableIndex - 1]);
                intTableIndex += 3;
            }
            T1Client.T1NonCapitalLosses[26] = T1Client.T1NonCapitalLosses.NCSum(137, 4, 7, 10, 13, 16, 19, 22, 23);
            T1Client.T1NonCapitalLosses[72] = T1Client.T1A[145];
            T1Client.T1NonCapitalLosses[43] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[41] - T1Client.T1NonCapitalLosses[42]);
            intTableIndex = 46 + 1;
            // Same pattern over nine rows, filling [47] through [71]; the next loop fills [97]
            // through [121].
            for (intYearIndex = 0; intYearIndex <= 8; intYearIndex++)
            {
                T1Client.T1NonCapitalLosses[intTableIndex] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[intTableIndex - 2] - T1Client.T1NonCapitalLosses[intTableIndex - 1]);
                intTableIndex += 3;
            }
            T1Client.T1NonCapitalLosses[75] = T1Client.T1NonCapitalLosses.NCSum(47, 50, 53, 56, 59, 62, 65, 68, 71, 72);
            T1Client.T1NonCapitalLosses[122] = T1Client.T1A[82];
            T1Client.T1NonCapitalLosses[93] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[91] - T1Client.T1NonCapitalLosses[92]);
            intTableIndex = 96 + 1;
            for (intYearIndex = 0; intYearIndex <= 8; intYearIndex++)
            {
                T1Client.T1NonCapitalLosses[intTableIndex] = MathUtil.CFindPos(T1Client.T1NonCapitalLosses[intTableIndex - 2] - T1Client.T1NonCapitalLosses[intTableIndex - 1]);
                intTableIndex += 3;
            }
            T1Client.T1NonCapitalLosses[125] = T1Client.T1NonCapitalLosses.NCSum(97, 100, 103, 106, 109, 112, 115, 118, 121, 122);

            T1Client.T1NetCapitalLosses[15] = T1Client.T1NetCapitalLosses.NCSum(11, 12, 13, 14, 30, 31);
            T1Client.T1NetCapitalLosses[25] = T1Client.T1NetCapitalLosses.NCSum(21, 22, 23, 24, 34, 35);
        }

        /// <summary>
        /// Allocate arrives by value, so the caller never sees what remains. Amounts entered in
        /// column TableIndex are first taken off it. Claims are then served in collection order,
        /// each receiving the smaller of what remains and its last carryforward. For example, 500
        /// over carryforwards of 300 and 400 gives 300 then 200.
        /// </summary>
        public static void CalcT1JacketLine335toLine416_AllocateITCCurrentYear(T12012Client T1Client, decimal Allocate, int TableIndex, int UsedIndex, TT2038ClaimCollection T2038ClaimCollection)
        {
            for (int intT2038Index = T1Client.T2038STable.GroupCount - 1; intT2038Index >= 0; intT2038Index--)
            {
                if ((T1Client.T2038STable[intT2038Index].RF[TableIndex] & EntryFlag.RealValid) == EntryFlag.RealValid)
                {
                    Allocate = MathUtil.CFindPos(Allocate - T1Client.T2038STable[intT2038Index].R[TableIndex]);
                }
            }
            for (int j = 0; j < T2038ClaimCollection.Count; j++)
            {
                TT2038ClaimRecord claim = T2038ClaimCollection[j];
                decimal amount;
                if (claim.Column >= 0)
                {
                    // For UsedIndex 0, rows whose R[0] is 93 or 94 receive nothing.
                    if (UsedIndex == 0 && IsIntInArray((int)T1Client.T2038STable[claim.Column].R[0], 93, 94))
                    {
                        amount = 0;
                    }
                    else if ((T1Client.T2038STable[claim.Column].RF[TableIndex] & EntryFlag.RealValid) != EntryFlag.RealValid)
                    {
                        amount = MathUtil.CFindMin(Allocate, claim.Carryforwards[claim.Carryforwards.Length - 1]);
                        Allocate = MathUtil.CFindPos(Allocate - amount);
                    }
                    else
                    {
                        // An entered amount is used as it stands and does not draw on Allocate
                        // again, since it was already subtracted above.
                        amount = T1Client.T2038STable[claim.Column].R[TableIndex];
                    }
                }
                else
                {
                    amount = 0; // the claim doesn't exist for Jacket 336 claims
                }

                // Whatever was assigned, entered or computed, comes off the last carryforward
                // (floored at zero) and is added to Used at UsedIndex.
                claim.Carryforwards[claim.Carryforwards.Length - 1] = MathUtil.CFindPos(claim.Carryforwards[claim.Carryforwards.Length - 1] - amount);
                claim.Used[UsedIndex] = claim.Used[UsedIndex] + amount;
            }
        }

        /// <summary>
        /// Sizes the table to 18 rows and fills rows 1 to 5, 7 to 12 and 17. R[0] gets the last
        /// element of each rate array, found via GetUpperBound(0). R[2] and R[1] get the two
        /// dividend credit rates. Rows 0, 6 and 13 to 16 are not written here.
        /// </summary>
        public static void SetUpT1206(T12012Client T1Client)
        {
            T1Client.T1206RateTable.GroupCount = 18;
            T1Client.T1206RateTable[10].R[0] = TaxConstants.NFTaxRates[TaxConstants.NFTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[9].R[0] = TaxConstants.PETaxRates[TaxConstants.PETaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[8].R[0] = TaxConstants.NSTaxRates[TaxConstants.NSTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[7].R[0] = TaxConstants.NBTaxRates[TaxConstants.NBTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[5].R[0] = TaxConstants.ONTaxRates[TaxConstants.ONTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[4].R[0] = TaxConstants.MBTaxRates[TaxConstants.MBTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[3].R[0] = TaxConstants.SKTaxRates[TaxConstants.SKTaxRates.GetUpperBound(0)];
            // Alberta doesn't have progressive tax
            T1Client.T1206RateTable[2].R[0] = TaxConstants.ABTaxRates[0];
            T1Client.T1206RateTable[1].R[0] = TaxConstants.BCTaxRates[TaxConstants.BCTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[11].R[0] = TaxConstants.YTTaxRates[TaxConstants.YTTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[12].R[0] = TaxConstants.NTTaxRates[TaxConstants.NTTaxRates.GetUpperBound(0)];
            T1Client.T1206RateTable[17].R[0] = TaxConstants.NUTaxRates[TaxConstants.NUTaxRates.GetUpperBound(0)];

            T1Client.T1206RateTable[10].R[2] = TaxConstants.NFDividendTaxCreditRate;
            T1Client.T1206RateTable[9].R[2] = TaxConstants.PEDividendTaxCreditRate;
            T1Client.T1206RateTable[8].R[2] = TaxConstants.NSDividendTaxCreditRate;
            T1Client.T1206RateTable[7].R[2] = TaxConstants.NBDividendTaxCreditRate;
            T1Client.T1206RateTable[5].R[2] = TaxConstants.ONDividendTaxCreditRate;
            T1Client.T1206RateTable[4].R[2] = TaxConstants.MBDividendTaxCreditRate;
            T1Client.T1206RateTable[3].R[2] = TaxConstants.SKDividendTaxCreditRate;
            T1Client.T1206RateTable[2].R[2] = TaxConstants.ABDividendTaxCreditRate;
            T1Client.T1206RateTable[1].R[2] = TaxConstants.BCDividendTaxCreditRate;
            T1Client.T1206RateTable[11].R[2] = TaxConstants.YTDividendTaxCreditRate;
            T1Client.T1206RateTable[12].R[2] = TaxConstants.NTDividendTaxCreditRate;
            T1Client.T1206RateTable[17].R[2] = TaxConstants.NUDividendTaxCreditRate;
            T1Client.T1206RateTable[9].R[1] = TaxConstants.PEDividendTaxCreditRate2;
            T1Client.T1206RateTable[8].R[1] = TaxConstants.NSDividendTaxCreditRate2;
            T1Client.T1206RateTable[7].R[1] = TaxConstants.NBDividendTaxCreditRate2;
            T1Client.T1206RateTable[5].R[1] = TaxConstants.ONDividendTaxCreditRate2;
            T1Client.T1206RateTable[4].R[1] = TaxConstants.MBDividendTaxCreditRate2;
            T1Client.T1206RateTable[3].R[1] = TaxConstants.SKDividendTaxCreditRate2;
            T1Client.T1206RateTable[2].R[1] = TaxConstants.ABDividendTaxCreditRate2;
            T1Client.T1206RateTable[1].R[1] = TaxConstants.BCDividendTaxCreditRate2;
            T1Client.T1206RateTable[11].R[1] = TaxConstants.YTDividendTaxCreditRate2;
            T1Client.T1206RateTable[12].R[1] = TaxConstants.NTDividendTaxCreditRate2;
            T1Client.T1206RateTable[17].R[1] = TaxConstants.NUDividendTaxCreditRate2;
            T1Client.T1206RateTable[10].R[1] = TaxConstants.NFDividendTaxCreditRate2;
        }
    }
}

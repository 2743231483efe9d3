/*
 * Works out one business income statement for a copy number, for a client alone or shared with a
 * spouse, then spreads its net result to the owners. CalcBusiness_CalcT2121 picks which partner's
 * data leads, adds blank lines to the input tables, sets the period dates, builds income and
 * expense totals or takes them from a linked T5013 slip, and finishes with the per-person step for
 * each partner. The shared figures go through StructUtil helpers that receive both partners'
 * groups, so the order of field assignments matters: later totals read fields set just above them.
 * CalcBusiness_CalcT2121Comparative copies the finished figures into a multi-year comparison for
 * every copy, and the crop-inventory method adds a blank input line while the table holds fewer
 * than 50 lines.
 */
using System;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// The caller passes the client, the spouse (null when there is none), the copy number and
        /// a Recurse flag that only reaches CalcBusiness_CalcCCA; both partners' groups are read
        /// and written through the same copy number.
        /// </summary>
        public static void CalcBusiness_CalcT2121(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo, bool Recurse)
        {
            T12012Client primary;
            T12012Client other;
            // The five accumulators are passed by ref to the CCA, CEC and T5013 helpers below,
            // which add into them or set them.
            decimal ccaAmount = 0;
            decimal cecAmount = 0;
            decimal ccaOtherAmount = 0;
            decimal t5013Amount = 0;
            decimal t5013Share = 0;

            // The spouse leads when bit 64 of its combination-change mask is set for this copy or
            // its business is linked to a T5013 slip; for example, a mask of 65 gives 65 & 64 =
            // 64, so the spouse becomes primary. Otherwise the client leads and other stays null
            // when there is no spouse.
            if (T1Spouse != null
                && (((int)T1Spouse.T2121.CombinationChanges(ACopyNo) & 64) != 0
                    || T1Spouse.T2121[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
            {
                primary = T1Spouse;
                other = T1Client;
            }
            else
            {
                primary = T1Client;
                other = T1Spouse;
            }

            TSingleGroup business = primary.T2121[ACopyNo];
            TSingleGroup businessClient = primary.T2121Client[ACopyNo];
            TExpandingGroup owners = primary.T2121Owners[ACopyNo];

            TSingleGroup linkedBusiness = null;
            TExpandingGroup linkedCCAClass = null;
            TExpandingGroup linkedCCAAsset = null;
            // A B[1] value of 3 makes the code follow this business's link to another T2121 copy;
            // that copy's CopyNo selects the CCA class and asset groups passed on to
            // CalcBusiness_CalcCCA.
            if (business.B[1] == 3)
            {
                linkedBusiness = business.FindLinkSingle(primary.T2121);
                if (linkedBusiness != null)
                {
                    linkedCCAClass = primary.T2121CCAClass[(int)linkedBusiness.CopyNo];
                    linkedCCAAsset = primary.T2121CCAAsset[(int)linkedBusiness.CopyNo];
                }
            }

            TSingleGroup otherBusiness = null;
            TSingleGroup otherBusinessClient = null;
            TExpandingGroup otherOwners = null;
            TExpandingGroup otherLinkedCCAClass = null;
            TExpandingGroup otherLinkedCCAAsset = null;
            // Every other* group stays null for a single client, and later calls receive those
            // nulls as they are.
            if (other != null)
            {
                otherBusiness = other.T2121[ACopyNo];
                otherBusinessClient = other.T2121Client[ACopyNo];
                otherOwners = other.T2121Owners[ACopyNo];
                if (business.B[1] == 3)
                {
                    TSingleGroup otherLinkedBusiness = otherBusiness.FindLinkSingle(other.T2121);
                    if (otherLinkedBusiness != null)
                    {
                        otherLinkedCCAClass = other.T2121CCAClass[(int)otherLinkedBusiness.CopyNo];
                        otherLinkedCCAAsset = other.T2121CCAAsset[(int)otherLinkedBusiness.CopyNo];
                    }
                }
            }

            // When byte 3 is 0, each input table gets a blank line, and with a spouse present the
            // primary table is handed with the spouse's table to Share2ExpandingGroupsAndFlags
            // right after it gets the line.
            if (business.PeekB(3) == 0)
            {
                primary.T2121SharesmanTable[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
                if (other != null)
                    StructUtil.Share2ExpandingGroupsAndFlags(primary.T2121SharesmanTable[ACopyNo], other.T2121SharesmanTable[ACopyNo]);
                primary.T2121OtherIncomeTable[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
                if (other != null)
                    StructUtil.Share2ExpandingGroupsAndFlags(primary.T2121OtherIncomeTable[ACopyNo], other.T2121OtherIncomeTable[ACopyNo]);
                primary.T2121OtherExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
                if (other != null)
                    StructUtil.Share2ExpandingGroupsAndFlags(primary.T2121OtherExpenses[ACopyNo], other.T2121OtherExpenses[ACopyNo]);
            }

            // Fields 72 and 71 are the slip's share fields, read from the primary's side. If the
            // slip is found only through the other partner's business the two are swapped, so each
            // person's share is still read from that person's side.
            int shareField = 72;
            int otherShareField = 71;
            TSingleGroup t5013Slip = null;
            if (business.PeekB(3) == 1)
            {
                t5013Slip = business.FindLinkSingle(primary.T5013Table);
                if (t5013Slip == null && other != null)
                {
                    t5013Slip = otherBusiness.FindLinkSingle(other.T5013Table);
                    shareField = 71;
                    otherShareField = 72;
                }
                // Spouse2Bytes is called on byte 3 with the value 2 only when byte 3 was 1 and
                // neither partner's business links to a T5013 slip.
                if (t5013Slip == null)
                    StructUtil.Spouse2Bytes(business, otherBusiness, 3, 2);
            }

            CalcBusiness_CalcPreparerAddress(T1Client, business, otherBusiness, 7);

            // Each partner's client group gets its own T1Calc string and T1 string 10, so these
            // are copied per person, not shared.
            businessClient.S[1] = primary.T1Calc.S[0];
            if (otherBusinessClient != null)
                otherBusinessClient.S[1] = other.T1Calc.S[0];
            businessClient.S[2] = primary.T1.S[10];
            if (otherBusinessClient != null)
                otherBusinessClient.S[2] = other.T1.S[10];

            // With no linked business, field 1 loses its Override and Calculated flags and is
            // taken as typed. A zero start date is set to the start of the tax year, and a nonzero
            // one goes through SpouseShare2Values. The end date is the smaller of the tax-year end
            // and the year end of the start date's year.
            if (linkedBusiness == null)
            {
                business.AndOrRF(1, ~(FieldFlags.Override | FieldFlags.Calculated), FieldFlags.None);
                if (otherBusiness != null)
                    otherBusiness.AndOrRF(1, ~(FieldFlags.Override | FieldFlags.Calculated), FieldFlags.None);
                if (business.PeekR(1) == 0)
                {
                    if (otherBusiness != null)
                        StructUtil.Assign2Values(business, 1, otherBusiness, 1, TaxConstants.StartOfTaxYear);
                    else
                        business[1] = TaxConstants.StartOfTaxYear;
                }
                else
                {
                    T1TaxUtil.SpouseShare2Values(business, 1, otherBusiness, 1);
                }
                StructUtil.Spouse2Values(business, otherBusiness, 2, MathUtil.CFindMin(TaxConstants.EndOfTaxYear, DateUtil.YearEnd(Convert.ToInt32(business[1]))));
            }
            else
            {
                // A linked business forces field 1 to Calculated. Its start date is the day after
                // the linked business's end date, capped at the tax-year end. If that end date is
                // the value D, the new start is D + 1, and field 2 becomes the tax-year end.
                business.AndOrRF(1, ~FieldFlags.None, FieldFlags.Calculated);
                if (otherBusiness != null)
                    otherBusiness.AndOrRF(1, ~FieldFlags.None, FieldFlags.Calculated);
                StructUtil.Spouse2Values(business, otherBusiness, 1, MathUtil.CFindMin(linkedBusiness[2] + 1, TaxConstants.EndOfTaxYear));
                StructUtil.Spouse2Values(business, otherBusiness, 2, TaxConstants.EndOfTaxYear);
            }

            if (business.B[3] == 0)
            {
                // Field 10 sums field 24 of the T4 slips linked to each partner's copy of the
                // business.
                if (otherBusiness != null)
                    StructUtil.Spouse2Values(business, otherBusiness, 10, business.SumLinks(primary.T4Table, new int[] { 24 }) + otherBusiness.SumLinks(other.T4Table, new int[] { 24 }));
                else
                    StructUtil.Spouse2Values(business, otherBusiness, 10, business.SumLinks(primary.T4Table, new int[] { 24 }));

                // The period fraction is the number of days in the period over 365, passed through
                // EFindMinMax with the bounds 0 and 1. For example, a start of 1 and an end of 182
                // give 182 / 365 ≈ 0.499. CCA and CEC use this fraction.
                double periodFraction = Convert.ToDouble(MathUtil.EFindMinMax(Convert.ToDouble((business[2] - business[1] + 1) / 365m), 0d, 1d));
                decimal autoCCAOtherAmount = 0;
                decimal autoCCAAmount = 0;
                if (other == null)
                {
                    CalcBusiness_LinkBusinessAutoCCA(business, null, primary.T2121CCATable[ACopyNo], primary.AutoBusiness, primary.AutoAllocationBusiness, primary.AutoBusinessCCA, null, null, ref autoCCAOtherAmount, ref autoCCAAmount);
                }
                else
                {
                    // With a spouse, the automobile CCA link runs twice, once with each partner's
                    // automobile groups, and both runs add into the same two ref totals.
                    CalcBusiness_LinkBusinessAutoCCA(business, otherBusiness, primary.T2121CCATable[ACopyNo], primary.AutoBusiness, primary.AutoAllocationBusiness, primary.AutoBusinessCCA, otherBusiness, other.T2121CCATable[ACopyNo], ref autoCCAOtherAmount, ref autoCCAAmount);
                    CalcBusiness_LinkBusinessAutoCCA(business, otherBusiness, primary.T2121CCATable[ACopyNo], other.AutoBusiness, other.AutoAllocationBusiness, other.AutoBusinessCCA, otherBusiness, other.T2121CCATable[ACopyNo], ref autoCCAOtherAmount, ref autoCCAAmount);
                }

                // This branch on T1Spouse matches other being null, because other is set from
                // T1Spouse or T1Client. In the single-person call, the spouse-side arguments are
                // passed as nulls.
                if (T1Spouse == null)
                {
                    CalcBusiness_CalcCCA(T1Client, T1Spouse, primary, business, 18,
                        primary.T2121CCAAsset[ACopyNo], primary.T2121AssetList[ACopyNo], primary.T2121CCAClass[ACopyNo], linkedCCAClass, linkedCCAAsset,
                        primary.T2038STable, primary.T2121CCASummary[ACopyNo], primary.T2121CCATable[ACopyNo],
                        primary.T2121EquipmentAdditions[ACopyNo], primary.T2121EquipmentDispositions[ACopyNo],
                        primary.T2121BuildingAdditions[ACopyNo], primary.T2121BuildingDispositions[ACopyNo], primary.T2121CCABefore[ACopyNo],
                        null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                        linkedCCAClass, linkedCCAAsset, periodFraction, business[1], business[2],
                        ((TSingleGroup)owners[0]).R[0], ((TSingleGroup)owners[1]).R[0],
                        ref ccaAmount, ref ccaOtherAmount, business.S[3], Recurse);
                }
                else
                {
                    CalcBusiness_CalcCCA(T1Client, T1Spouse, primary, business, 18,
                        primary.T2121CCAAsset[ACopyNo], primary.T2121AssetList[ACopyNo], primary.T2121CCAClass[ACopyNo], linkedCCAClass, linkedCCAAsset,
                        primary.T2038STable, primary.T2121CCASummary[ACopyNo], primary.T2121CCATable[ACopyNo],
                        primary.T2121EquipmentAdditions[ACopyNo], primary.T2121EquipmentDispositions[ACopyNo],
                        primary.T2121BuildingAdditions[ACopyNo], primary.T2121BuildingDispositions[ACopyNo], primary.T2121CCABefore[ACopyNo],
                        other, otherBusiness, other.T2121CCAAsset[ACopyNo], other.T2121AssetList[ACopyNo], other.T2121CCAClass[ACopyNo],
                        otherLinkedCCAClass, otherLinkedCCAAsset, other.T2038STable, other.T2121CCASummary[ACopyNo], other.T2121CCATable[ACopyNo],
                        other.T2121EquipmentAdditions[ACopyNo], other.T2121EquipmentDispositions[ACopyNo],
                        other.T2121BuildingAdditions[ACopyNo], other.T2121BuildingDispositions[ACopyNo], other.T2121CCABefore[ACopyNo],
                        linkedCCAClass, periodFraction, business[1], business[2],
                        ((TSingleGroup)owners[0]).R[0], ((TSingleGroup)owners[1]).R[0],
                        ref ccaAmount, ref ccaOtherAmount, business.S[3], Recurse);
                }

                decimal cecResult;
                // The CEC call also gets both partners' owner-0 percentages; for a single client
                // the second percentage is 0.
                if (T1Spouse == null)
                    cecResult = CalcBusiness_CalcCEC(primary.T2121CEC[ACopyNo], primary.T2121CECClient[ACopyNo], (TSingleGroup)null, (TSingleGroup)null, business[2], ((TSingleGroup)owners[0]).R[0], 0, ref cecAmount, business.B[0] == 1, periodFraction, true);
                else
                    cecResult = CalcBusiness_CalcCEC(primary.T2121CEC[ACopyNo], primary.T2121CECClient[ACopyNo], other.T2121CEC[ACopyNo], other.T2121CECClient[ACopyNo], business[2], ((TSingleGroup)owners[0]).R[0], ((TSingleGroup)otherOwners[0]).R[0], ref cecAmount, business.B[0] == 1, periodFraction, true);

                // Field 8 joins CCA, CEC and automobile CCA. Field 16 copies the other-income
                // total in field 111, and it must be set before field 17, because field 17 adds
                // field 8, the span of fields 10 to 16 and the sharesman table total.
                StructUtil.Spouse2Values(business, otherBusiness, 8, ccaAmount + cecAmount + autoCCAAmount);
                StructUtil.Spouse2Values(business, otherBusiness, 9, ccaOtherAmount + autoCCAOtherAmount);
                StructUtil.Spouse2Values(business, otherBusiness, 41, cecResult);
                StructUtil.Spouse2Values(business, otherBusiness, 111, primary.T2121OtherIncomeTable[ACopyNo].SumSlips(0));
                StructUtil.Spouse2Values(business, otherBusiness, 16, business[111]);
                StructUtil.Spouse2Values(business, otherBusiness, 17, business[8] + business.Sum(10, 16) + primary.T2121SharesmanTable[ACopyNo].SumSlips(0));
            }
            else if (t5013Slip != null)
            {
                // For a slip-linked business, gross income comes from field 13 of the slip. With
                // neither a slip nor an itemized statement it is zero.
                StructUtil.Spouse2Values(business, otherBusiness, 17, t5013Slip[13]);
            }
            else
            {
                StructUtil.Spouse2Values(business, otherBusiness, 17, 0);
            }

            if (business.B[3] == 0)
            {
                // Automobile expenses add each partner's share from its own automobile groups,
                // each weighted by that partner's owner-0 percentage.
                decimal autoExpenses;
                if (other != null)
                    autoExpenses = CalcBusiness_SumAutoLinks(business, ((TSingleGroup)owners[0]).R[0], primary.AutoBusiness, primary.AutoAllocationBusiness)
                        + CalcBusiness_SumAutoLinks(otherBusiness, ((TSingleGroup)otherOwners[0]).R[0], other.AutoBusiness, other.AutoAllocationBusiness);
                else
                    autoExpenses = CalcBusiness_SumAutoLinks(business, ((TSingleGroup)owners[0]).R[0], primary.AutoBusiness, primary.AutoAllocationBusiness);
                StructUtil.Spouse2Values(business, otherBusiness, 28, autoExpenses);
                // The expense chain must run in this order: 103 feeds 39, 107 feeds 30, 36 feeds
                // 38, and 38, 4 and 103 feed 39. Then 39, 41 and 93 feed 42, and 43 is gross field
                // 17 less 42. For example, 50,000 less 30,000 leaves 20,000 in field 43.
                StructUtil.Spouse2Values(business, otherBusiness, 103, business.NCSum(new int[] { 28, 102 }));
                StructUtil.Spouse2Values(business, otherBusiness, 107, business.Sum(104, 106));
                // Field 30 is CFindPos applied to field 107 less the sum of fields 108 and 109.
                StructUtil.Spouse2Values(business, otherBusiness, 30, MathUtil.CFindPos(business[107] - business.Sum(108, 109)));
                StructUtil.Spouse2Values(business, otherBusiness, 36, business.Sum(33, 35));
                StructUtil.Spouse2Values(business, otherBusiness, 38, business[36] - business[37]);
                StructUtil.Spouse2Values(business, otherBusiness, 4, business.NCSum(new int[] { 9, 110 }) + primary.T2121OtherExpenses[ACopyNo].SumSlips(0));
                StructUtil.Spouse2Values(business, otherBusiness, 39, business.Sum(20, 27) + business.Sum(29, 32) + business.NCSum(new int[] { 38, 4, 103 }));
                StructUtil.Spouse2Values(business, otherBusiness, 93, business.NCSum(new int[] { 18, 92 }));
                StructUtil.Spouse2Values(business, otherBusiness, 42, business.NCSum(new int[] { 39, 41, 93 }));
                StructUtil.Spouse2Values(business, otherBusiness, 43, business[17] - business[42]);
            }
            else
            {
                StructUtil.Spouse2Values(business, otherBusiness, 43, 0);
            }

            if (business.B[3] == 0)
            {
                // Owners from the last down to index 2 each get field 43 times their percentage
                // over 100, rounded by CDollar; for example, 20,000 at 25 gives 5,000. Owner 1 is
                // set directly, and its field 0 loses the Override and Calculated flags.
                for (int ownerIndex = owners.GroupCount - 1; ownerIndex >= 2; ownerIndex--)
                {
                    StructUtil.Spouse2Values((TSingleGroup)owners[ownerIndex], otherOwners, ownerIndex, 1, MathUtil.CDollar(business[43] * ((TSingleGroup)owners[ownerIndex]).R[0] / 100));
                }
                ((TSingleGroup)owners[1]).R[1] = MathUtil.CDollar(business[43] * ((TSingleGroup)owners[1]).R[0] / 100);
                ((TSingleGroup)owners[1]).AndOrRF(0, ~(FieldFlags.Override | FieldFlags.Calculated), FieldFlags.None);
            }
            else
            {
                // For a business without an itemized statement, owners from index 2 up get zero.
                // With a linked slip, owner 1 gets the share that GetT5013Values takes from the
                // slip's field 0 and the two share fields chosen above.
                for (int ownerIndex = owners.GroupCount - 1; ownerIndex >= 2; ownerIndex--)
                {
                    StructUtil.Spouse2Values((TSingleGroup)owners[ownerIndex], otherOwners, ownerIndex, 1, 0);
                }
                if (t5013Slip != null)
                {
                    GetT5013Values(t5013Slip[0], t5013Slip.R[shareField], t5013Slip.R[otherShareField], ref t5013Amount, ref t5013Share);
                    ((TSingleGroup)owners[1]).R[1] = t5013Share;
                }
            }

            // Home expenses are shared between the partners before each partner's home-expense
            // table gets its blank line.
            if (other != null)
                CalcBusiness_ShareBUOH(businessClient, otherBusinessClient, primary.T2121OtherHomeExpenses[ACopyNo], other.T2121OtherHomeExpenses[ACopyNo]);
            primary.T2121OtherHomeExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);
            if (other != null)
                other.T2121OtherHomeExpenses[ACopyNo].AddBlankLine(new int[1], new int[1], new int[0]);

            // One override flag covers both partners: it is set when owner 0's field 0 is
            // overridden on either side, and both personal calculations below receive it.
            bool ownerOverride = (((TSingleGroup)owners[0]).RF[0] & FieldFlags.Override) != 0
                || otherOwners != null && (((TSingleGroup)otherOwners[0]).RF[0] & FieldFlags.Override) != 0;
            CalcBusiness_CalcT2121_PersonalT2121(primary, business, businessClient, owners, ownerOverride, t5013Slip, shareField, otherShareField, ACopyNo);
            T1TaxUtil.AssetListPrintCondition(primary.T2121AssetListPrint[ACopyNo], primary.T2121AssetList[ACopyNo]);
            if (other != null)
            {
                ((TSingleGroup)otherOwners[1]).R[1] = ((TSingleGroup)owners[0]).R[1];
                CalcBusiness_CalcT2121_PersonalT2121(other, otherBusiness, otherBusinessClient, otherOwners, ownerOverride, t5013Slip, otherShareField, shareField, ACopyNo);
                T1TaxUtil.AssetListPrintCondition(other.T2121AssetListPrint[ACopyNo], other.T2121AssetList[ACopyNo]);
            }
        }

        /// <summary>
        /// Runs over every copy of the comparative group. Row 0 takes the current rounded figures
        /// and rows 1 to 4 are prior years whose totals are worked out from their own columns.
        /// </summary>
        public static void CalcBusiness_CalcT2121Comparative(T12012Client T1Client)
        {
            for (int copyNo = 0; copyNo < T1Client.T2121Comparative5Year.CopyCount; copyNo++)
            {
                TExpandingGroup comparative = T1Client.T2121Comparative5Year[copyNo];
                TSingleGroup business = T1Client.T2121[copyNo];
                TExpandingGroup owners = T1Client.T2121Owners[copyNo];
                TSingleGroup businessClient = T1Client.T2121Client[copyNo];
                TExpandingGroup sharesman = T1Client.T2121SharesmanTable[copyNo];
                TSingleGroup comparativeHeader = T1Client.T2121Comparative[copyNo];

                // The header reads 3 years when license byte 0 is 0 and 5 years otherwise. The
                // loops below fill rows 1 to 4 in both cases.
                if (T1Client.T1License.B[0] == 0)
                {
                    comparativeHeader.S[0] = "T2121 - 3 Year Comparative";
                    comparativeHeader.S[1] = "T2121 - Comparatif 3 années";
                }
                else
                {
                    comparativeHeader.S[0] = "T2121 - 5 Year Comparative";
                    comparativeHeader.S[1] = "T2121 - Comparatif 5 années";
                }

                // CheckGroup is called for each row index before that row is cast and read.
                comparative.CheckGroup(0);
                TSingleGroup currentYear = (TSingleGroup)comparative[0];

                int fieldNo = 10;
                // Columns 0 to 5 come from fields 10 to 15, and columns 10 to 17 from fields 20 to
                // 27, each counter moving one field per column.
                for (int column = 0; column <= 5; column++)
                {
                    currentYear.R[column] = MathUtil.CRound(business[fieldNo]);
                    fieldNo++;
                }
                currentYear.R[6] = MathUtil.CRound(business[8]);
                currentYear.R[7] = MathUtil.CRound(business[16]);

                // The sharesman lines are added up in double and then turned back into decimal
                // before rounding into column 8.
                double sharesmanTotal = 0d;
                for (int line = 0; line < sharesman.GroupCount; line++)
                {
                    sharesmanTotal += Convert.ToDouble(((TSingleGroup)sharesman[line]).R[0]);
                }
                currentYear.R[8] = MathUtil.CRound((decimal)sharesmanTotal);
                currentYear.R[9] = MathUtil.CRound(business[17]);

                fieldNo = 20;
                for (int column = 10; column <= 17; column++)
                {
                    currentYear.R[column] = MathUtil.CRound(business[fieldNo]);
                    fieldNo++;
                }
                currentYear.R[18] = MathUtil.CRound(business[103]);
                currentYear.R[19] = MathUtil.CRound(business[29]);
                currentYear.R[20] = MathUtil.CRound(business[30]);
                currentYear.R[21] = MathUtil.CRound(business[31]);
                currentYear.R[22] = MathUtil.CRound(business[32]);
                currentYear.R[23] = MathUtil.CRound(business[38]);
                currentYear.R[24] = MathUtil.CRound(business[4]);
                // Column 25 adds fields 18 and 92, the same two fields that make up field 93 in
                // the calculation above.
                currentYear.R[25] = MathUtil.CRound(business[18] + business[92]);
                currentYear.R[26] = MathUtil.CRound(business[41]);
                currentYear.R[27] = MathUtil.CRound(business[42]);
                currentYear.R[28] = MathUtil.CRound(business[43]);
                currentYear.R[29] = MathUtil.CRound(((TSingleGroup)owners[0]).R[0]);
                currentYear.R[30] = MathUtil.CRound(((TSingleGroup)owners[0]).R[1]);
                currentYear.R[31] = MathUtil.CRound(businessClient[12]);
                currentYear.R[32] = MathUtil.CRound(businessClient[14]);
                currentYear.R[33] = MathUtil.CRound(businessClient[15]);
                currentYear.R[34] = MathUtil.CRound(business[80]);
                currentYear.R[35] = MathUtil.CRound(business[81]);
                currentYear.R[36] = MathUtil.CRound(business[82]);
                currentYear.R[37] = MathUtil.CRound(businessClient[92]);

                for (int year = 1; year <= 4; year++)
                {
                    comparative.CheckGroup(year);
                    TSingleGroup priorYear = (TSingleGroup)comparative[year];
                    // For each prior year, column 9 sums income columns 0 to 8, column 27 sums
                    // expense columns 10 to 26, and column 28 is their difference. Column 30 is
                    // the column-29 percentage of column 28, through CSafeDivide and CDollar, so
                    // 10,000 at 50 gives 5,000. Column 33 takes columns 31 and 32 from it and adds
                    // column 37.
                    priorYear.R[9] = priorYear.Sum(0, 8);
                    priorYear.R[27] = priorYear.Sum(10, 26);
                    priorYear.R[28] = priorYear.R[9] - priorYear.R[27];
                    priorYear.R[30] = MathUtil.CDollar(MathUtil.CSafeDivide(priorYear.R[28] * priorYear.R[29], 100m));
                    priorYear.R[33] = priorYear.R[30] - priorYear.R[31] - priorYear.R[32] + priorYear.R[37];
                }

                // Row 0's B[0] becomes 1 as soon as any prior year has a nonzero income or expense
                // total; otherwise it is 0.
                bool hasPriorYears = false;
                for (int year = 1; year <= 4; year++)
                {
                    if (((TSingleGroup)comparative[year]).R[9] != 0 || ((TSingleGroup)comparative[year]).R[27] != 0)
                    {
                        hasPriorYears = true;
                        break;
                    }
                }
                currentYear.B[0] = hasPriorYears ? (byte)1 : (byte)0;
            }
        }

        public static void CalcBusiness_CalcT1164_CalcT1274_CropInventory(TExpandingGroup aT1CAISCropInventory)
        {
            // A blank line is added only while the table holds fewer than 50 lines, so calls to
            // this method stop adding lines at 50.
            if (aT1CAISCropInventory.GroupCount < 50)
                aT1CAISCropInventory.AddBlankLine(new int[] { 0, 2, 4, 9, 12 }, new int[] { 1, 2 }, new int[0]);
        }
    }
}

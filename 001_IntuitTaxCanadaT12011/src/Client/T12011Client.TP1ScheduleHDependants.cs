/*
 * Fills Quebec TP1 Schedule H for one return: it works out day-count spans, residency flags and a
 * spouse amount. It then takes the first two qualifying rows of the dependant table, copies their
 * names, relation labels and amounts into fixed slots, and turns each into a reduced, prorated and
 * shared credit whose sum survives only for the listed Quebec residency statuses.
 * ScheduleHTablesSIN reads that sum in slot 22 of both the client and spouse returns, so it must
 * run after the calculation for both. CalcTP1ScheduleO_PopulateEligibleDependant copies one
 * dependant into a Schedule O table row and marks those fields Skip, and clears a row it had
 * marked when the dependant is absent or under 18.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    #region USDEPENDENCIES
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Client;
    using System;
    using System.Xml.Serialization;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.ProfileSupport.Util;
    using System.Collections;
    using Intuit.Tax.ProfileSupport.Province;

    #endregion

    /// <summary>
    /// /// Implements the business logic for the T2011 Tax Canada product 
    /// </summary>	
    public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient , ProFileTL.Client.IGPClientTaxConstants
        , ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2,ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        #region PUBLICMETHODS

        #region STATICMETHODS


        #region CalcTP1ScheduleH_TransferTP1HDependants


        /// <summary>
        /// Every result is derived from values already in TP1ScheduleH, T1DependantTable, T1Info,
        /// TP1 and Schedule2, so those must be entered before the call. T1Spouse may be null.
        /// Nothing is returned: results are written into TP1ScheduleH and into TP1Calc.B[15] and
        /// B[16].
        /// </summary>
        public static void CalcTP1ScheduleH_TransferTP1HDependants(T12011Client T1Client, T12011Client T1Spouse)
        {
            int Count = 0;
            int d1 = 0;
            // Each row maps one dependant slot. The first four entries are S positions for first
            // name, middle name, last name and relation label, and the fifth is the indexer slot
            // that receives the DURING amount. Row 0 writes S[5] to S[8] and slot 1; row 1 writes
            // S[10] to S[13] and slot 2.
            int[,] iindexes = new int[,] {{5, 6, 7, 8, 1}, {10, 11, 12, 13, 2}};

            // Both arrays are indexed by the dependant slot number d1 (0 or 1): dPercents holds
            // the share applied to that dependant's credit, and fDependFound records whether the
            // slot was filled this run.
            decimal[] dPercents = new decimal[2];
            bool[] fDependFound = new bool[2];

            // These two S values are refreshed from TP1Calc and T1Info on every run, before any
            // test reads the schedule.
            T1Client.TP1ScheduleH.S[1] = T1Client.TP1Calc.S[2];
            T1Client.TP1ScheduleH.S[4] = T1Client.T1Info.S[10];

            // Each span is counted inclusively as end minus start plus one, capped at 365 through
            // CFindMin, so start 10 and end 19 give 10. A zero bound or an end before the start
            // stores 0, so later tests see no days. The middle span (slots 51 to 53) drives the
            // three flags below.
            if (T1Client.TP1ScheduleH[48] > decimal.Zero && T1Client.TP1ScheduleH[49] > decimal.Zero && (T1Client.TP1ScheduleH[49] >= T1Client.TP1ScheduleH[48]))
            {
                T1Client.TP1ScheduleH[50] = MathUtil.CFindMin(T1Client.TP1ScheduleH[49]- T1Client.TP1ScheduleH[48]+ decimal.One , 365m);
            }
            else
            {
                T1Client.TP1ScheduleH[50] = decimal.Zero;
            }

            if (T1Client.TP1ScheduleH[51] > decimal.Zero && T1Client.TP1ScheduleH[52] > decimal.Zero && (T1Client.TP1ScheduleH[52] >= T1Client.TP1ScheduleH[51]))
            {
                T1Client.TP1ScheduleH[53] = MathUtil.CFindMin(T1Client.TP1ScheduleH[52]- T1Client.TP1ScheduleH[51]+ decimal.One , 365m);
            }
            else
            {
                T1Client.TP1ScheduleH[53] = decimal.Zero;
            }

            if (T1Client.TP1ScheduleH[54] > decimal.Zero && T1Client.TP1ScheduleH[55] > decimal.Zero && (T1Client.TP1ScheduleH[55] >= T1Client.TP1ScheduleH[54]))
            {
                T1Client.TP1ScheduleH[56] = MathUtil.CFindMin(T1Client.TP1ScheduleH[55]- T1Client.TP1ScheduleH[54]+ decimal.One , 365m);
            }
            else
            {
                T1Client.TP1ScheduleH[56] = decimal.Zero;
            }


            // B[10] needs more than 182 days but fewer than TaxConstants.DaysInYear; the cast to
            // double is there because the count is compared with that constant. Exactly 182 gives
            // 0.
            if ((T1Client.TP1ScheduleH[53] > 182 && ((double)T1Client.TP1ScheduleH[53] < TaxConstants.DaysInYear)))
            {
                T1Client.TP1ScheduleH.B[10] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[10] = (byte)0;
            }

            // B[11] needs a count of exactly 365.
            if (T1Client.TP1ScheduleH[53] == 365)
            {
                T1Client.TP1ScheduleH.B[11] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[11] = (byte)0;
            }

            // B[12] marks a middle span that joins a neighbouring span into more than 364 days.
            // Either the previous span ends on EndOfPreviousTaxYear and the middle one starts on
            // StartOfTaxYear, or the middle one ends on EndOfTaxYear and the next starts on
            // StartofNextTaxYear. For example, 200 middle days plus 170 previous days is 370,
            // which sets the flag when those dates meet.
            if ((((T1Client.TP1ScheduleH[53] + T1Client.TP1ScheduleH[50]) > 364) && (T1Client.TP1ScheduleH[49] == (decimal)TaxConstants.EndOfPreviousTaxYear) && (T1Client.TP1ScheduleH[51] == (decimal)TaxConstants.StartOfTaxYear)) || (((T1Client.TP1ScheduleH[53] + T1Client.TP1ScheduleH[56]) > 364) && (T1Client.TP1ScheduleH[52] == (decimal)TaxConstants.EndOfTaxYear) && (T1Client.TP1ScheduleH[54] == (decimal)TaxConstants.StartofNextTaxYear)))
            {
                T1Client.TP1ScheduleH.B[12] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[12] = (byte)0;
            }

            // Calculate TP1 field 57
            if (((T1ProvinceExtensions.isProvince(T1Client.T1.B[6] , T1Province.Quebec)
                    && (T1Client.TP1.B[4] == (byte)MaritalStatusType.married && T1Client.TP1[6] < (decimal)TaxConstants.Age70BirthDate && T1Spouse != null)) 
                    && (T1Client.Schedule2[32] > 0 //  LINE 417
                        || T1Spouse.T1Info.B[0] == 1)) // SPOUSE FLAGS NOT MADE SEPARATE RETURN
                    && ((T1Client.TP1ScheduleH.B[11] == 1) ||
                        (T1Client.TP1ScheduleH.B[10] == 1 && (T1Client.TP1ScheduleH.B[12] == 1
                        || T1Client.TP1ScheduleH.B[13] == 1)))) // TP1 G11 = 365 OR (G10 = 1 AND (TP1 G12 = 1 OR 13 = 1))
            {
                // The spouse amount applies only under all of these: a Quebec return; a married
                // taxpayer whose TP1[6] is below Age70BirthDate; a spouse return passed in;
                // Schedule2[32] positive or the spouse's T1Info.B[0] equal to 1; and a middle span
                // of 365 days, or over 182 days with B[12] or B[13] set. Because T1Spouse != null
                // is tested in the first group of &&, the spouse is not dereferenced when it is
                // null. B[13] is read but never written in this method.
                T1Client.TP1ScheduleH[57] = TaxConstants.TP1HCreditCaringforSpouse;
            }
            else
            {
                T1Client.TP1ScheduleH[57] = decimal.Zero;
            }



            // These defaults are reset on every run, so a slot filled by an earlier run cannot
            // carry over. A percent of 100 keeps the full credit.
            dPercents[0] = 100;
            dPercents[1] = 100;
            fDependFound[0] = false;
            fDependFound[1] = false;
            d1 = 0;

            // Rows are scanned in table order and at most two qualifying rows are copied. Any
            // later match is passed over by the d1 < 2 test, so row order decides which dependants
            // appear on the schedule.
            for (Count = 0; Count < T1Client.T1DependantTable.GroupCount; Count++)

            {
                // I put the criteria   into nested IFs for readability only

                if (((TSingleGroup)T1Client.T1DependantTable[Count]).B[0] == (byte)1)
                {
                        // Only rows with B[0] equal to 1 and a positive R[38] go on to the
                        // relation and age test.
                        if (((TSingleGroup)T1Client.T1DependantTable[Count]).R[38] > decimal.Zero)
                        {
                            // Since && binds tighter than ||, this has two alternatives. The first
                            // is a listed older relative whose R[1] is nonzero and below
                            // Age70BirthDate. The second is any type other than son-in-law or
                            // daughter-in-law whose R[1] year is at most Age18BirthYear and whose
                            // B[3] is 1. The B[3] test belongs to the second alternative only.
                            if ((new ArrayList() {TDependantType.dtGrandparent , TDependantType.dtFather , TDependantType.dtMother , TDependantType.dtGrandFather , TDependantType.dtGrandMother , TDependantType.dtUncle , TDependantType.dtAunt , TDependantType.dtGreatuncle, TDependantType.dtGreataunt }.Contains((TDependantType)((TSingleGroup)T1Client.T1DependantTable[Count]).B[1]))
                                && ((((TSingleGroup)T1Client.T1DependantTable[Count]).R[1] != decimal.Zero) && (((TSingleGroup)T1Client.T1DependantTable[Count]).R[1] < (decimal)TaxConstants.Age70BirthDate))
                                || !(new ArrayList() {TDependantType.dtSonInLaw , TDependantType.dtDaughterInLaw}.Contains((TDependantType)((TSingleGroup)T1Client.T1DependantTable[Count]).B[1]))
                                && (MathUtil.FindYear(((TSingleGroup)T1Client.T1DependantTable[Count]).R[1]) <= TaxConstants.Age18BirthYear)
                                && (((TSingleGroup)T1Client.T1DependantTable[Count]).B[3] == (byte)1))
                            {
                                if (d1 < 2)
                                {
                                    // Names and the relation label go to the S positions chosen by
                                    // row d1 of iindexes. A type with no case in the switch gets
                                    // an empty label.
                                    TSingleGroup t1Dependant  = ((TSingleGroup)T1Client.T1DependantTable[Count]);
                                    fDependFound[d1] = true;
                                    T1Client.TP1ScheduleH.S[iindexes[d1, 0]] = t1Dependant.S[(int)T1DependantSFields.FirstName];
                                    T1Client.TP1ScheduleH.S[iindexes[d1, 1]] = t1Dependant.S[(int)T1DependantSFields.MiddleName];
                                    T1Client.TP1ScheduleH.S[iindexes[d1, 2]] = t1Dependant.S[(int)T1DependantSFields.LastName];
                                    switch ((TDependantType)t1Dependant.B[(int)T1DependantBFields.Type])
                                    {
                                        case TDependantType.dtGrandparent:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstGrandParent];
                                            break;
                                        case TDependantType.dtAunt:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstAunt];
                                            break;
                                        case TDependantType.dtUncle:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstUncle];
                                            break;
                                        case TDependantType.dtFather:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstFather];
                                            break;
                                        case TDependantType.dtMother:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstMother];
                                            break;
                                        case TDependantType.dtGrandFather:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstGrandFather];
                                            break;
                                        case TDependantType.dtGrandMother:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstGrandMother];
                                            break;
                                        case TDependantType.dtGreataunt:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstGreatAunt];
                                            break;
                                        case TDependantType.dtGreatuncle:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstGreatUncle];
                                            break;
                                        case TDependantType.dtSon:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstSon];
                                            break;
                                        case TDependantType.dtDaughter:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstDaughter];
                                            break;
                                        case TDependantType.dtGrandchild:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstGrandchild];
                                            break;
                                        case TDependantType.dtBrother:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstBrother];
                                            break;
                                        case TDependantType.dtSister:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstSister];
                                            break;
                                        case TDependantType.dtNephew:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstNephew];
                                            break;
                                        case TDependantType.dtNiece:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = T1Client.ResourceStrings[T12011Main.mstNiece];
                                            break;
                                        default:
                                            T1Client.TP1ScheduleH.S[iindexes[d1, 3]] = "";
                                            break;
                                    }

                                    // The DURING amount lands in slot 1 or 2, which the later age
                                    // test passes to FindAge. TP1Calc.B[15 + d1] receives the
                                    // EDIRelation code. Income goes to TPF1YStringLengthMax plus
                                    // 12 per slot, so the second dependant's income sits 12 slots
                                    // after the first's.
                                    T1Client.TP1ScheduleH[iindexes[d1, 4]] = t1Dependant[(int)T1DependantRFields.DURING];
                                    T1Client.TP1Calc.B[15 + d1] = EDIRelation[(int)t1Dependant.B[(int)T1DependantBFields.Type]];
                                    dPercents[d1] = t1Dependant[(int)T1DependantRFields.PERCENTAGE];
                                    T1Client.TP1ScheduleH[TPF1YStringLengthMax+ ( d1 * 12 )] = t1Dependant[(int)T1DependantRFields.INCOME];
                                    // d1 advances only after a slot is filled, so it ends as the
                                    // number of dependants copied: 0, 1 or 2.
                                    d1++;
                                }
                            }
                        }

                }
            }

            // Slots not filled this run are cleared. With d1 = 0 both rows are wiped, with d1 = 1
            // only row 1, and with d1 = 2 the loop does not run.
            for (Count = d1; Count <= 1; Count++)
            {
                T1Client.TP1ScheduleH.ClearStrings(new int[] { iindexes[Count, 0], iindexes[Count, 1], iindexes[Count, 2], iindexes[Count, 3] });
                T1Client.TP1ScheduleH[iindexes[Count, 4]] = decimal.Zero;
                T1Client.TP1ScheduleH[TPF1YStringLengthMax + Count*12] = decimal.Zero;
            }

            // Each dependant gets three more spans computed the same way, but only when that
            // dependant was found; otherwise the count is 0. The first dependant uses slots 3 to
            // 5, 6 to 8 and 10 to 12. The second uses slots 0, 9 and 13; 14, 17 and 18; and 19, 23
            // and 24.
            if (fDependFound[0] == true && T1Client.TP1ScheduleH[3] > decimal.Zero &&
                T1Client.TP1ScheduleH[4] > decimal.Zero && (T1Client.TP1ScheduleH[4] >=  T1Client.TP1ScheduleH[3]))
            {
                T1Client.TP1ScheduleH[5] = MathUtil.CFindMin(T1Client.TP1ScheduleH[4]- T1Client.TP1ScheduleH[3]+ decimal.One , 365m);
            }
            else
            {
                T1Client.TP1ScheduleH[5] =  decimal.Zero;
            }

            if (fDependFound[1] == true && T1Client.TP1ScheduleH[0] > decimal.Zero && T1Client.TP1ScheduleH[9] > decimal.Zero && (T1Client.TP1ScheduleH[9] >= T1Client.TP1ScheduleH[0]))
            {
                T1Client.TP1ScheduleH[13] = MathUtil.CFindMin(T1Client.TP1ScheduleH[9]- T1Client.TP1ScheduleH[0]+ decimal.One , 365m);
            }
            else
            {
                T1Client.TP1ScheduleH[13] = decimal.Zero;
            }

            if (fDependFound[0] == true && T1Client.TP1ScheduleH[6] > decimal.Zero &&
                T1Client.TP1ScheduleH[7] > decimal.Zero && (T1Client.TP1ScheduleH[7] >= T1Client.TP1ScheduleH[6]))
            {
                T1Client.TP1ScheduleH[8] = MathUtil.CFindMin(T1Client.TP1ScheduleH[7]- T1Client.TP1ScheduleH[6]+ decimal.One , 365m);
            }
            else
            {
                T1Client.TP1ScheduleH[8] =  decimal.Zero;
            }

            if (fDependFound[1] == true && T1Client.TP1ScheduleH[14] > decimal.Zero && T1Client.TP1ScheduleH[17] > decimal.Zero && (T1Client.TP1ScheduleH[17] >= T1Client.TP1ScheduleH[14]))
            {
                T1Client.TP1ScheduleH[18] = MathUtil.CFindMin(T1Client.TP1ScheduleH[17]- T1Client.TP1ScheduleH[14]+ decimal.One , 365m);
            }
            else
            {
                T1Client.TP1ScheduleH[18] =decimal.Zero;
            }

            // Unlike the other spans, this one and its second-dependant twin are not passed
            // through CFindMin, so they carry no 365 cap.
            if (fDependFound[0] == true && T1Client.TP1ScheduleH[10] > decimal.Zero && T1Client.TP1ScheduleH[11] > decimal.Zero && T1Client.TP1ScheduleH[11] >= T1Client.TP1ScheduleH[10])
            {
                T1Client.TP1ScheduleH[12] = T1Client.TP1ScheduleH[11]- T1Client.TP1ScheduleH[10]+ decimal.One ;
            }
            else
            {
                T1Client.TP1ScheduleH[12] = decimal.Zero;
            }

            if (fDependFound[1] == true && T1Client.TP1ScheduleH[19] > decimal.Zero && T1Client.TP1ScheduleH[23] > decimal.Zero && T1Client.TP1ScheduleH[23] >= T1Client.TP1ScheduleH[19])
            {
                T1Client.TP1ScheduleH[24] = T1Client.TP1ScheduleH[23]- T1Client.TP1ScheduleH[19]+ decimal.One ;
            }
            else
            {
                T1Client.TP1ScheduleH[24] = decimal.Zero;
            }

            // These flags mirror B[10], B[11] and B[12] for each dependant's middle span, which is
            // slot 8 or slot 18. B[2] and B[6] need more than 182 days, B[3] and B[7] need exactly
            // 365, and B[4] and B[8] need a join with a neighbouring span.
            if (T1Client.TP1ScheduleH[8] > 182 && (double)T1Client.TP1ScheduleH[8] < TaxConstants.DaysInYear)
            {
                T1Client.TP1ScheduleH.B[2] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[2] = (byte)0;
            }

            if (T1Client.TP1ScheduleH[18] > 182 && (double)T1Client.TP1ScheduleH[18] < TaxConstants.DaysInYear)
            {
                T1Client.TP1ScheduleH.B[6] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[6] = (byte)0;
            }

            if (T1Client.TP1ScheduleH[8] == 365)
            {
                T1Client.TP1ScheduleH.B[3] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[3] = (byte)0;
            }

            if (T1Client.TP1ScheduleH[18] == 365)
            {
                T1Client.TP1ScheduleH.B[7] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[7] = (byte)0;
            }

            // For the first dependant the neighbours are the spans in slots 3 to 5 and 10 to 12.
            // For example, 300 days in slot 8 plus 70 in slot 12 gives 370, which sets B[4] when
            // slot 7 equals EndOfTaxYear and slot 10 equals StartofNextTaxYear.
            if (((((T1Client.TP1ScheduleH[8]+ T1Client.TP1ScheduleH[5]) > 364) && (T1Client.TP1ScheduleH[4] == (decimal)TaxConstants.EndOfPreviousTaxYear) && (T1Client.TP1ScheduleH[6] == (decimal)TaxConstants.StartOfTaxYear)) || ((((T1Client.TP1ScheduleH[8]+ T1Client.TP1ScheduleH[12]) > 364) && (T1Client.TP1ScheduleH[7] == (decimal)TaxConstants.EndOfTaxYear) && (T1Client.TP1ScheduleH[10] == (decimal)TaxConstants.StartofNextTaxYear)))))
            {
                T1Client.TP1ScheduleH.B[4] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[4] = (byte)0;
            }

            if (((((T1Client.TP1ScheduleH[18]+ T1Client.TP1ScheduleH[13]) > 364) && (T1Client.TP1ScheduleH[9] == (decimal)TaxConstants.EndOfPreviousTaxYear) && (T1Client.TP1ScheduleH[14] == (decimal)TaxConstants.StartOfTaxYear)) || ((((T1Client.TP1ScheduleH[18]+ T1Client.TP1ScheduleH[24]) > 364) && (T1Client.TP1ScheduleH[17] == (decimal)TaxConstants.EndOfTaxYear) && (T1Client.TP1ScheduleH[19] == (decimal)TaxConstants.StartofNextTaxYear)))))
            {
                T1Client.TP1ScheduleH.B[8] = (byte)1;
            }
            else
            {
                T1Client.TP1ScheduleH.B[8] = (byte)0;
            }

            // First dependant's credit: the maximum in slot 25 is reduced by a share of income
            // above TP1HIncomeLimit. That income is read from the slot filled for dependant 0 in
            // the loop above.
            T1Client.TP1ScheduleH[25] = TaxConstants.TP1HCreditMaximum;

            T1Client.TP1ScheduleH[27] = TaxConstants.TP1HIncomeLimit;

            T1Client.TP1ScheduleH[28] = MathUtil.CFindPos(T1Client.TP1ScheduleH[TPF1YStringLengthMax]- T1Client.TP1ScheduleH[27]);

            T1Client.TP1ScheduleH[29] = TaxConstants.TP1HPercent;

            // CMulDiv gives excess times percent over 100, so an excess of 2000 at 20 percent
            // yields 400. The next line limits that by TP1HCreditLimit through CFindMin.
            T1Client.TP1ScheduleH[30] = MathUtil.CMulDiv(T1Client.TP1ScheduleH[28], T1Client.TP1ScheduleH[29], 100m);

            T1Client.TP1ScheduleH[31] = MathUtil.CFindMin(T1Client.TP1ScheduleH[30],TaxConstants.TP1HCreditLimit);

            if (fDependFound[0] == true)
            {
                // With no first dependant the credit is 0, whatever the reduction.
                T1Client.TP1ScheduleH[32] = MathUtil.CFindPos(T1Client.TP1ScheduleH[25]- T1Client.TP1ScheduleH[31]);
            }
            else
            {
                T1Client.TP1ScheduleH[32] = decimal.Zero;
            }
            

            // Proration applies only when FindAge returns 18 for slot 1, the DURING amount copied
            // earlier; any other age gives 0. The month of that value sets the share: 1200 with
            // month 5 gives 1200 / 12 * 5 = 500 before CDollar, while month 12 keeps the full
            // amount.
            if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.TP1ScheduleH[1], 21) == 18)
            {
                if (MathUtil.FindMonth(T1Client.TP1ScheduleH[1]) < 12)
                {
                    T1Client.TP1ScheduleH[33] = MathUtil.CDollar(T1Client.TP1ScheduleH[32]/ 12 * (decimal)MathUtil.FindMonth(T1Client.TP1ScheduleH[1]));
                }
                else
                {
                    T1Client.TP1ScheduleH[33] = T1Client.TP1ScheduleH[32];
                }
            }
            else
            {
                T1Client.TP1ScheduleH[33] =  decimal.Zero;
            }

            // Slot 35 totals slots 33 and 34. Slot 34 is not written in this method, so whatever
            // it holds is subtracted as well.
            T1Client.TP1ScheduleH[35] = T1Client.TP1ScheduleH.Sum(33, 34);

            if (fDependFound[0] == true)
            {
                // The credit is kept only when the residency flags qualify: exactly 365 days
                // (B[3]), or more than 182 days with B[4] or B[5]. What remains after slot 35 is
                // scaled by the dependant's percentage, so 1000 minus 200 at 50 percent gives 400.
                // B[5] is read but not set in this method.
                if ((T1Client.TP1ScheduleH.B[3] == 1) || (T1Client.TP1ScheduleH.B[2] == 1 && (T1Client.TP1ScheduleH.B[4] == 1 || T1Client.TP1ScheduleH.B[5] == 1)))
                {
                        T1Client.TP1ScheduleH[20] = MathUtil.CDollar( MathUtil.CFindPos(T1Client.TP1ScheduleH[32] - T1Client.TP1ScheduleH[35])* dPercents[0] /  100 );
                }
                else
                {
                    T1Client.TP1ScheduleH[20] =  decimal.Zero;
                }
            }
            else
            {
                T1Client.TP1ScheduleH[20] =  decimal.Zero;
            }

            // The second dependant repeats the same chain in slots 37 to 47, but reads its income
            // from slot 38 rather than through TPF1YStringLengthMax.
            T1Client.TP1ScheduleH[37] = TaxConstants.TP1HCreditMaximum;

            T1Client.TP1ScheduleH[39] = TaxConstants.TP1HIncomeLimit;

            T1Client.TP1ScheduleH[40] = MathUtil.CFindPos(T1Client.TP1ScheduleH[38]- T1Client.TP1ScheduleH[39]);

            T1Client.TP1ScheduleH[41] = TaxConstants.TP1HPercent;

            T1Client.TP1ScheduleH[42] = MathUtil.CMulDiv(T1Client.TP1ScheduleH[40], T1Client.TP1ScheduleH[41], 100m);

            T1Client.TP1ScheduleH[43] = MathUtil.CFindMin(T1Client.TP1ScheduleH[42],TaxConstants.TP1HCreditLimit);

            if (fDependFound[1] == true)
            {
                T1Client.TP1ScheduleH[44] = MathUtil.CFindPos(T1Client.TP1ScheduleH[37]- T1Client.TP1ScheduleH[43]);
            }
            else
            {
                T1Client.TP1ScheduleH[44] =  decimal.Zero;
            }

            // Same proration as for the first dependant, but driven by slot 2.
            if (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.TP1ScheduleH[2], 21) == 18)
            {
                if (MathUtil.FindMonth(T1Client.TP1ScheduleH[2]) < 12)
                {
                    T1Client.TP1ScheduleH[45] = MathUtil.CDollar(T1Client.TP1ScheduleH[44]/ 12 * (decimal)MathUtil.FindMonth(T1Client.TP1ScheduleH[2]));
                }
                else
                {
                    T1Client.TP1ScheduleH[45] = T1Client.TP1ScheduleH[44];
                }
            }
            else
            {
                T1Client.TP1ScheduleH[45] = decimal.Zero;
            }

            T1Client.TP1ScheduleH[47] = T1Client.TP1ScheduleH.Sum(45, 46);

            if (fDependFound[1] == true)
            {
                // Same eligibility rule as for the first dependant, using B[7], B[6], B[8] and
                // B[9]; B[9] is not set in this method. The single & evaluates both sides, and
                // with bool operands it gives the same result as &&.
                if ((T1Client.TP1ScheduleH.B[7] == 1 || (T1Client.TP1ScheduleH.B[6] == 1 & 
                    (T1Client.TP1ScheduleH.B[8] == 1 || T1Client.TP1ScheduleH.B[9] == 1))))
                {
                        T1Client.TP1ScheduleH[21] = MathUtil.CDollar( MathUtil.CFindPos(T1Client.TP1ScheduleH[44] - T1Client.TP1ScheduleH[47])* dPercents[1] /  100 );
                }
                else
                {
                    T1Client.TP1ScheduleH[21] = 0;
                }
            }
            else
            {
                T1Client.TP1ScheduleH[21] = 0;
            }

            // Slot 22 keeps the sum of both credits only when T1Info.B[11] is QC and T1Info.B[28]
            // is one of the two listed residency statuses. Otherwise it is 0, which sends
            // ScheduleHTablesSIN into its masking branch for this return.
            if (T1Client.T1Info.B[11] == (byte)ProvinceType.QC && (new ArrayList(){TResidencyStatus.ResidentOfCanadaForTaxPurposesThroughoutTaxYear,
                TResidencyStatus.DeemedToBeResidentThroughoutTaxationYear} .Contains( (TResidencyStatus)T1Client.T1Info.B[28] )))
            {
                T1Client.TP1ScheduleH[22] = T1Client.TP1ScheduleH[20]+ T1Client.TP1ScheduleH[21];
            }
            else
            {
                T1Client.TP1ScheduleH[22] =decimal.Zero;
            }
        }


        #endregion

        #region ScheduleHTablesSIN




        /// <summary>
        /// Do taxpayer and spouse have an SIN?
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="T1Spouse"></param>
        public static void ScheduleHTablesSIN(T12011Client T1Client, T12011Client T1Spouse)
        {
            // Nothing changes unless TP1Calc.B[2] is positive. Slot 22 must already hold the
            // result of CalcTP1ScheduleH_TransferTP1HDependants on both returns.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                if (T1Spouse != null)
                {
                    // Only when both returns have a positive slot 22 is S[14] filled from
                    // T1Info.S[21] on each. There the -1 mask has every bit set, and Skip is
                    // passed as the OR value.
                    if ((T1Client.TP1ScheduleH[22] > decimal.Zero && T1Spouse.TP1ScheduleH[22] > decimal.Zero))
                    {
                        T1Client.TP1ScheduleH.S[14] = T1Client.T1Info.S[21];
                        T1Spouse.TP1ScheduleH.S[14] = T1Spouse.T1Info.S[21];
                        T1Client.TP1ScheduleH.AndOrSF(14,unchecked((ProFileTL.Field.FieldFlags)(-1)),ProFileTL.Field.FieldFlags.None  | ProFileTL.Field.FieldFlags.Skip);
                        T1Spouse.TP1ScheduleH.AndOrSF(14,unchecked((ProFileTL.Field.FieldFlags)(-1)),ProFileTL.Field.FieldFlags.None  | ProFileTL.Field.FieldFlags.Skip);
                    }
                    else
                    {
                        // Otherwise S[14] gets the -4 mask, whose two lowest bits are zero, and
                        // nothing is ORed in. When no spouse is passed, only the client's field is
                        // touched.
                        T1Client.TP1ScheduleH.AndOrSF(14 , unchecked((ProFileTL.Field.FieldFlags)(-4)),ProFileTL.Field.FieldFlags.None );
                        T1Spouse.TP1ScheduleH.AndOrSF(14,unchecked((ProFileTL.Field.FieldFlags)(-4)),ProFileTL.Field.FieldFlags.None );
                    }
                }
                else
                {
                    T1Client.TP1ScheduleH.AndOrSF(14,unchecked((ProFileTL.Field.FieldFlags)(-4)),ProFileTL.Field.FieldFlags.None );
                }
            }
        }

        #endregion ScheduleHTablesSIN
        #region CalcTP1ScheduleO_PopulateEligibleDependant
        /// <summary>
        /// Populate Eligible Dependant
        /// </summary>
        /// <param name="T1Client"></param>
        /// <param name="EligibleDependant"></param>
        /// <param name="aTP1SOTableA"></param>
        /// <param name="Age"></param>

        public static void CalcTP1ScheduleO_PopulateEligibleDependant(T12011Client T1Client, TSingleGroup  EligibleDependant, TSingleGroup aTP1SOTableA, decimal Age)
        {
            // The row is filled only for a non-null dependant whose caller-supplied Age is 18 or
            // more.
            if (EligibleDependant != null && Age >= 18m)
            {
                // Reset all of the fields

                aTP1SOTableA.AndOrSFList(new int[] {(int) TDependantSFields.Name, (int) TDependantSFields.Initials, (int)TDependantSFields.LastName, (int) TDependantSFields.Relation}, unchecked((ProFileTL.Field.FieldFlags)(-1)) ,ProFileTL.Field.FieldFlags.None  |ProFileTL.Field.FieldFlags.Skip );
                // Skip is passed as the OR value for the four string fields and ECA before they
                // are written. The else branch below tests Relation for that Skip value to
                // recognise a row filled by this method.
                aTP1SOTableA.AndOrRF((int) TDependantRFields.ECA,unchecked((ProFileTL.Field.FieldFlags)(-1)),ProFileTL.Field.FieldFlags.None  |ProFileTL.Field.FieldFlags.Skip );

                switch ((TDependantType)EligibleDependant.B[1])
                {
                    case TDependantType.dtGrandparent:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstGrandParent];
                        break;
                    case TDependantType.dtAunt:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstAunt];
                        break;
                    case TDependantType.dtUncle:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstUncle];
                        break;
                    case TDependantType.dtFather:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstFather];
                        break;
                    case TDependantType.dtMother :
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstMother];
                        break;
                    case TDependantType.dtGrandFather:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstGrandFather];
                        break;
                    case TDependantType.dtGrandMother:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstGrandMother];
                        break;
                    case TDependantType.dtGreataunt:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstGreatAunt];
                        break;
                    case TDependantType.dtGreatuncle:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstGreatUncle];
                        break;
                    case TDependantType.dtSon:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstSon];
                        break;
                    case TDependantType.dtDaughter:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstDaughter];
                        break;
                    case TDependantType.dtGrandchild:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstGrandchild];
                        break;
                    case TDependantType.dtBrother:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstBrother];
                        break;
                    case TDependantType.dtSister:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstSister];
                        break;
                    case TDependantType.dtNephew:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstNephew];
                        break;
                    case TDependantType.dtNiece:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = T1Client.ResourceStrings[T12011Main.mstNiece];
                        break;
                    default:
                        aTP1SOTableA.S[(int) TDependantSFields.Relation] = "";
                        break;
                }

                // The relation code is looked up in EDIRelation by the dependant's type byte, the
                // same table that feeds TP1Calc.B[15] and B[16] on Schedule H.
                aTP1SOTableA.B[(int) TDependantBFields.Relation] = EDIRelation[(int)EligibleDependant.B[(int) T1DependantBFields.Type]];

                aTP1SOTableA.S[(int) TDependantSFields.Initials] = EligibleDependant.S[(int) T1DependantSFields.FirstName];
                aTP1SOTableA.S[(int) TDependantSFields.Name] = EligibleDependant.S[(int) T1DependantSFields.MiddleName];
                aTP1SOTableA.S[(int) TDependantSFields.LastName] = EligibleDependant.S[(int) T1DependantSFields.LastName];
                // ECA takes the dependant's value at the TDependantRFields.Interest index.
                aTP1SOTableA[(int) TDependantRFields.ECA] = EligibleDependant[(int) TDependantRFields.Interest];
            }
            else if (aTP1SOTableA.SF[(int) TDependantSFields.Relation] == ProFileTL.Field.FieldFlags.Skip)
            {
                // This reset runs only when the Relation flag equals Skip exactly; a flag with
                // other bits set as well does not match, and that row is left alone. It clears the
                // same four strings and ECA, and masks their flags with -4.
                aTP1SOTableA.ClearStrings(new int[] {(int) TDependantSFields.Relation, (int)TDependantSFields.Name, (int)  TDependantSFields.Initials , (int) TDependantSFields.LastName });
                aTP1SOTableA.ClearReals(new int[] { (int) TDependantRFields.ECA});
                aTP1SOTableA.AndOrSFList(new int[] { (int) TDependantSFields.Relation,(int) TDependantSFields.Name, (int) TDependantSFields.Initials ,  (int) TDependantSFields.LastName }, unchecked((ProFileTL.Field.FieldFlags)(-4)) ,ProFileTL.Field.FieldFlags.None );
                aTP1SOTableA.AndOrRF((int) TDependantRFields.ECA,unchecked((ProFileTL.Field.FieldFlags)(-4)),ProFileTL.Field.FieldFlags.None );
            }
        }

        #endregion CalcTP1ScheduleO_PopulateEligibleDependant
        #endregion

        #endregion

    }
}

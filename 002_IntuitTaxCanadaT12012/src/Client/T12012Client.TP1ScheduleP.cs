/*
 * Computes the Part D, Part E and Part F amounts of TP1ScheduleP for a client and, when present, a
 * spouse, as numbered fields on each return. CalcTP1SchedulePPart2 drives the sequence: it sets an
 * eligibility flag, gets a dependant count from CalcTP1SchedulePPartB, and then runs Parts D, E
 * and F in a fixed order. The order matters because later parts read fields that earlier parts
 * write: field 40 from CalcTP1SchedulePPartEWithSpouse, field 42 from CalcTP1SchedulePPartELine88,
 * field 90 from CalcTP1SchedulePPartE and field 63 from CalcTP1SchedulePPartD. Each part first
 * loads its constants, then either computes its fields or clears them with ClearReals when the
 * return does not qualify. Last, field 55 of a return flagged as ineligible is moved to an
 * eligible spouse or set to zero.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using System;
using System.Collections;
using ProFileTL.Client;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {

        public static void CalcTP1SchedulePPartD(T12012Client T1Client, int NumberOfDependants)
        {
            // Fields 59 and 60 are set before the eligibility test, so they hold values even when
            // the return does not qualify and field 62 ends up zero.
            T1Client.TP1ScheduleP[59] = TaxConstants.TP1PSupplWorkpremium;
            T1Client.TP1ScheduleP[60] = T1Client.RL5Summary[13];

            var residencyStatus = 6;

            // To qualify, T1Info.B[11] must be 6 and T1Info.B[28] must equal the enum's default
            // value. T1Info[6] must be zero, and the bankrupt status must be neither
            // FilledAssignment nor AssignmentOffer. One of three must hold: TP1.B[4] is 1, the
            // FindAge result is at least 18, or there are dependants. Field 20 must exceed
            // TP1PWithoutSpouseConst2, and TP1STransfer.SumSlips(0) must be zero.
            if (
                T1Client.T1Info.B[11] == residencyStatus
                && new ArrayList(new[] { default(TResidencyStatus) }).Contains((TResidencyStatus)T1Client.T1Info.B[28])
                && T1Client.T1Info[6] == 0m
                && !new System.Collections.ArrayList(new BankruptStatus[] { BankruptStatus.FilledAssignment, BankruptStatus.AssignmentOffer }).Contains((BankruptStatus)T1Client.Bankrupt.B[1])
                && (
                    T1Client.TP1.B[4] == 1 
                    || MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 18) >= 18
                    || NumberOfDependants > 0
                )
                && T1Client.TP1ScheduleP[20] > TaxConstants.TP1PWithoutSpouseConst2 
                && T1Client.TP1STransfer.SumSlips(0) == 0
            )
            {               
                // Field 62 is the CFindMin of field 60, field 61 and TP1SchedulePMonthLimit,
                // nested as two calls of two arguments each.
                T1Client.TP1ScheduleP[62] = MathUtil.CFindMin(T1Client.TP1ScheduleP[60],
                                   MathUtil.CFindMin(T1Client.TP1ScheduleP[61],
                                       TaxConstants.TP1SchedulePMonthLimit));
            }
            else
            {
                // Setting zero here also makes field 63 zero, because field 63 is computed from
                // field 62 on the next step.
                T1Client.TP1ScheduleP[62] = 0;
            }
            // Plain product with no rounding call. For example, if field 62 is 3 and field 59 is
            // 50, field 63 is 150.
            T1Client.TP1ScheduleP[63] = T1Client.TP1ScheduleP[62] * T1Client.TP1ScheduleP[59];
            
        }

        /// <summary>
        /// Computes the with-spouse amounts. The regular chain runs through fields 28 to 39 and
        /// ends in field 75. The adapted chain runs through fields 64 to 74 and ends in field 76.
        /// Field 40 receives the CFindMax of fields 75 and 76. The method is called once for each
        /// return, with the roles of the two returns swapped.
        /// </summary>
        public static void CalcTP1SchedulePPartEWithSpouse(T12012Client T1Client, T12012Client T1Spouse)
        {
            // The constants for both chains are written before the eligibility test, so fields 29,
            // 31, 36, 38, 64, 66, 71 and 73 are set even when the dependent fields are later
            // cleared.
            T1Client.TP1ScheduleP[29] = TaxConstants.TP1PWithSpouseConst1;
            T1Client.TP1ScheduleP[64] = TaxConstants.TP1PWithSpouseAdapted1;
            T1Client.TP1ScheduleP[31] = TaxConstants.TP1PWithSpouseConst2;
            T1Client.TP1ScheduleP[66] = TaxConstants.TP1PWithSpouseAdapted2;
            T1Client.TP1ScheduleP[36] = TaxConstants.TP1PWithSpouseConst3;
            T1Client.TP1ScheduleP[71] = TaxConstants.TP1PWithSpouseAdapted3;
            T1Client.TP1ScheduleP[38] = TaxConstants.TP1PWithSpouseConst4;
            T1Client.TP1ScheduleP[73] = TaxConstants.TP1PWithSpouseAdapted4;

            var residencyStatus = 6;
            var married = (byte)2;

            if (
                T1Client.T1Info.B[11] == residencyStatus
                && new ArrayList(new[] { default(TResidencyStatus) }).Contains((TResidencyStatus)T1Client.T1Info.B[28])
                && T1Client.T1Info[6] == 0m
                && !new ArrayList(new BankruptStatus[] { BankruptStatus.FilledAssignment, BankruptStatus.AssignmentOffer }).Contains((BankruptStatus)T1Client.Bankrupt.B[1])
            )
            {
                // TP1.B[4] equal to 2 selects the married path. Any other value clears both chains
                // and field 40.
                if (T1Client.TP1.B[4] == married)
                {
                    // The regular chain runs only when the NCSum of fields 20 and 21 is above
                    // TP1PWithSpouseAdapted2. It does not depend on the flag in TP1ScheduleP.B[1].
                    if (T1Client.TP1ScheduleP.NCSum(20, 21) > TaxConstants.TP1PWithSpouseAdapted2)
                    {
                        // Field 28 keeps the combined figure from fields 20 and 21. The adapted
                        // chain below also reads it, so this line must run first.
                        T1Client.TP1ScheduleP[28] = T1Client.TP1ScheduleP.NCSum(20, 21);

                        T1Client.TP1ScheduleP[30] = MathUtil.CFindMin(T1Client.TP1ScheduleP[28], T1Client.TP1ScheduleP[29]);
                        T1Client.TP1ScheduleP[32] = MathUtil.CFindPos(T1Client.TP1ScheduleP[30] - T1Client.TP1ScheduleP[31]);
                        // A blank or whitespace-only S[0] selects the no-kids rate. Any other text
                        // selects the has-kids rate.
                        if (T1Client.TP1ScheduleP.S[0].Trim() == String.Empty)
                        {
                            T1Client.TP1ScheduleP[33] = TaxConstants.TP1PNoKidsRate;
                        }
                        else
                        {
                            T1Client.TP1ScheduleP[33] = TaxConstants.TP1PHasKidsRate;
                        }
                        // The rate is divided by 100 before it multiplies. For example, if field
                        // 32 is 1000 and field 33 is 7, the value passed to CDollar is 70.
                        T1Client.TP1ScheduleP[34] = MathUtil.CDollar(T1Client.TP1ScheduleP[32] * (T1Client.TP1ScheduleP[33] / 100));

                        // Field 27 is the second input of the chain. The CFindPos of field 27
                        // minus field 36 is multiplied by the field 38 percentage to give field
                        // 39, which is then taken away from field 34 to give field 75.
                        T1Client.TP1ScheduleP[35] = T1Client.TP1ScheduleP[27];
                        T1Client.TP1ScheduleP[37] = MathUtil.CFindPos(T1Client.TP1ScheduleP[35] - T1Client.TP1ScheduleP[36]);
                        T1Client.TP1ScheduleP[39] = MathUtil.CDollar(T1Client.TP1ScheduleP[37] * (T1Client.TP1ScheduleP[38] / 100));
                        T1Client.TP1ScheduleP[75] = MathUtil.CFindPos(T1Client.TP1ScheduleP[34] - T1Client.TP1ScheduleP[39]);
                    }



                    // The adapted chain needs TP1ScheduleP.B[1] to be 1 in addition to the same
                    // threshold. Otherwise its fields are cleared, and only field 75 feeds field
                    // 40.
                    if (T1Client.TP1ScheduleP.B[1] == 1 && T1Client.TP1ScheduleP.NCSum(20, 21) > TaxConstants.TP1PWithSpouseAdapted2)
                    {
                        // This step reads field 28, which the regular block above has just written
                        // when the same threshold holds.
                        T1Client.TP1ScheduleP[65] = MathUtil.CFindMin(T1Client.TP1ScheduleP[28], T1Client.TP1ScheduleP[64]);
                        T1Client.TP1ScheduleP[67] = MathUtil.CFindPos(T1Client.TP1ScheduleP[65] - T1Client.TP1ScheduleP[66]);
                        if (T1Client.TP1ScheduleP.S[0].Trim() == String.Empty)
                        {
                            T1Client.TP1ScheduleP[68] = TaxConstants.TP1PNoKidsRateAdapted;
                        }
                        else
                        {
                            T1Client.TP1ScheduleP[68] = TaxConstants.TP1PHasKidsRateAdapted;
                        }
                        // This chain uses CMulDiv with 100, where the regular chain divides the
                        // rate by 100 directly.
                        T1Client.TP1ScheduleP[69] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleP[67], T1Client.TP1ScheduleP[68], 100));

                        T1Client.TP1ScheduleP[70] = T1Client.TP1ScheduleP[27];
                        T1Client.TP1ScheduleP[72] = MathUtil.CFindPos(T1Client.TP1ScheduleP[70] - T1Client.TP1ScheduleP[71]);
                        T1Client.TP1ScheduleP[74] = MathUtil.CDollar(MathUtil.CMulDiv(T1Client.TP1ScheduleP[72], T1Client.TP1ScheduleP[73], 100));
                        T1Client.TP1ScheduleP[76] = MathUtil.CFindPos(T1Client.TP1ScheduleP[69] - T1Client.TP1ScheduleP[74]);
                    }
                    else
                    {
                        T1Client.TP1ScheduleP.ClearReals( 65, 67, 69, 70, 72, 74, 76);
                    }

                    // Field 40 takes the CFindMax of the regular result and the adapted result.
                    // CalcTP1SchedulePPartELine88 then reads it.
                    T1Client.TP1ScheduleP[40] = MathUtil.CFindMax(T1Client.TP1ScheduleP[75], T1Client.TP1ScheduleP[76]);
                }
                else
                {
                    T1Client.TP1ScheduleP.ClearReals( 28, 30, 32, 33, 34, 35, 37, 39, 40, 75);
                    T1Client.TP1ScheduleP.ClearReals( 65, 67, 69, 70, 72, 74, 76);
                }
            }
            else
            {
                T1Client.TP1ScheduleP.ClearReals( 28, 30, 32, 33, 34, 35, 37, 39, 40);
                T1Client.TP1ScheduleP.ClearReals( 65, 67, 69, 70, 72, 74, 76);
            }
        }

        /// <summary>
        /// Turns field 40 into field 42 for the client return only. CalcTP1SchedulePPart2 does not
        /// call it for the spouse, but when a spouse exists it passes the spouse's schedule along
        /// as well.
        /// </summary>
        public static void CalcTP1SchedulePPartELine88(T12012Client T1Client, T12012Client T1Spouse, int NumberOfDependants)
        {
            var resident = 6;
            var married = (byte)2;

            // These are the same residency, T1Info[6] and bankruptcy tests as the with-spouse
            // part. The method also requires TP1.B[4] to be 2 and the NCSum of fields 20 and 21 to
            // exceed TP1PWithSpouseAdapted2.
            if (
                T1Client.T1Info.B[11] == resident
                && new ArrayList(new[] { default(TResidencyStatus) }).Contains((TResidencyStatus)T1Client.T1Info.B[28])
                && T1Client.T1Info[6] == 0
                && !new ArrayList(new[] { BankruptStatus.AssignmentOffer, BankruptStatus.FilledAssignment }).Contains((BankruptStatus)T1Client.Bankrupt.B[1])
                && T1Client.TP1.B[4] == married
                && T1Client.TP1ScheduleP.NCSum(20, 21) > TaxConstants.TP1PWithSpouseAdapted2
            )
            {
                // With a spouse, AndOrRF is called on field 41 of both schedules with an all-bits
                // mask and F.T1001. Fields 40, 41 and 42 of both schedules are then passed to
                // DoClientSpouseSharing, which produces the split.
                if (T1Spouse != null)
                {
                    T1Client.TP1ScheduleP.AndOrRF(41, unchecked((ProFileTL.Field.FieldFlags)~0), F.T1001);
                    T1Spouse.TP1ScheduleP.AndOrRF(41, unchecked((ProFileTL.Field.FieldFlags)~0), F.T1001);

                    DoClientSpouseSharing(T1Client.TP1ScheduleP, T1Spouse.TP1ScheduleP, 40, 41, 42);                
                }
                else
                {
                    // Without a spouse, AndOrRF is called on field 41 with the mask ~3 and 0.
                    // Field 42 is then the CFindPos of field 40 minus field 41. For example, 900
                    // and 300 give 600.
                    T1Client.TP1ScheduleP.AndOrRF(41, ~(ProFileTL.Field.FieldFlags)3, 0);
                    T1Client.TP1ScheduleP[42] = MathUtil.CFindPos(T1Client.TP1ScheduleP[40] - T1Client.TP1ScheduleP[41]);
                }
            }
            else
            {
                // When the return does not qualify, field 41 gets the same flag call as the spouse
                // path, and fields 41 and 42 are cleared, so Part F reads zero from field 42.
                T1Client.TP1ScheduleP.AndOrRF(41, unchecked((ProFileTL.Field.FieldFlags)~0), F.T1001);
                T1Client.TP1ScheduleP.ClearReals( 41, 42);
            }
        }

        /// <summary>
        /// Computes the without-spouse amounts. The regular chain runs through fields 43 to 54 and
        /// ends in field 88. The adapted chain runs through fields 77 to 87 and ends in field 89.
        /// Field 90 receives the CFindMax of fields 88 and 89.
        /// </summary>
        public static void CalcTP1SchedulePPartE(T12012Client T1Client,
                        int NumberOfDependants)
        {
            T1Client.TP1ScheduleP[44] = TaxConstants.TP1PWithoutSpouseConst1;
            T1Client.TP1ScheduleP[46] = TaxConstants.TP1PWithoutSpouseConst2;
            T1Client.TP1ScheduleP[51] = TaxConstants.TP1PWithoutSpouseConst3;
            T1Client.TP1ScheduleP[53] = TaxConstants.TP1PWithoutSpouseConst4;

            T1Client.TP1ScheduleP[77] = TaxConstants.TP1PWithoutSpouseAdapted1;
            T1Client.TP1ScheduleP[79] = TaxConstants.TP1PWithoutSpouseAdapted2;
            T1Client.TP1ScheduleP[84] = TaxConstants.TP1PWithoutSpouseAdapted3;
            T1Client.TP1ScheduleP[86] = TaxConstants.TP1PWithoutSpouseAdapted4;

            // The tests below compare T1Info.B[28] directly with 0, which is also the default
            // value of an enum. Unlike the other parts, the bankruptcy test here also excludes
            // BankruptStatus.Bankrupt.
            var resident = 0;

            if (T1Client.T1Info.B[11] == 6
                && T1Client.T1Info.B[28] == resident
                && T1Client.T1Info[6] == 0
                    && !SetUtil.IsIn(
                                (BankruptStatus)(int)T1Client.Bankrupt.B[1],
                                BankruptStatus.FilledAssignment,
                                BankruptStatus.AssignmentOffer,
                                BankruptStatus.Bankrupt))
            {
                // The method continues only when TP1.B[4] is 1, when the FindAge result is at
                // least 18 or there are dependants, and when TP1STransfer.SumSlips(0) is zero.
                // Otherwise both chains and field 90 are cleared.
                if (T1Client.TP1.B[4] == 1
                    && (MathUtil.FindAge(TaxConstants.EndOfTaxYear, T1Client.T1Info[3], 18) >= 18 || NumberOfDependants > 0)
                    && T1Client.TP1STransfer.SumSlips(0) == 0)
                {
                    // Fields 43, 45 and 50 are filled before the B[1] branch because both chains
                    // read fields 43 and 50.
                    T1Client.TP1ScheduleP[43] = T1Client.TP1ScheduleP[20];
                    T1Client.TP1ScheduleP[45] = MathUtil.CFindMin(T1Client.TP1ScheduleP[43],
                                   T1Client.TP1ScheduleP[44]);
                    T1Client.TP1ScheduleP[50] = T1Client.TP1ScheduleP[27];
                    // TP1ScheduleP.B[1] chooses the chain. When B[1] is 0 and field 20 exceeds
                    // TP1PWithoutSpouseAdapted2, the regular chain runs. When B[1] is 1 with the
                    // same threshold, the adapted chain runs. So at most one of fields 88 and 89
                    // is computed in a pass.
                    if (T1Client.TP1ScheduleP.B[1] == 0 && T1Client.TP1ScheduleP[20] > TaxConstants.TP1PWithoutSpouseAdapted2)
                    {
                        T1Client.TP1ScheduleP[47] = MathUtil.CFindPos(T1Client.TP1ScheduleP[45] -
                                                              T1Client.TP1ScheduleP[46]);

                        // A blank S[0] selects TP1PNoKidsRate. Otherwise the single-parent rate
                        // TP1PSingleHasKidsRate applies, not the with-spouse has-kids rate.
                        if (T1Client.TP1ScheduleP.S[0].Trim() == String.Empty)
                        {
                            T1Client.TP1ScheduleP[48] = TaxConstants.TP1PNoKidsRate;
                        }
                        else
                        {
                            T1Client.TP1ScheduleP[48] = TaxConstants.TP1PSingleHasKidsRate;
                        }
                        T1Client.TP1ScheduleP[49] =
                            MathUtil.CDollar(T1Client.TP1ScheduleP[47] *
                                  (T1Client.TP1ScheduleP[48] / 100));

                        T1Client.TP1ScheduleP[52] = MathUtil.CFindPos(T1Client.TP1ScheduleP[50] -
                                                              T1Client.TP1ScheduleP[51]);
                        T1Client.TP1ScheduleP[54] =
                            MathUtil.CDollar(T1Client.TP1ScheduleP[52] *
                                  (T1Client.TP1ScheduleP[53] / 100));

                        // Field 88 is the CFindPos of the income-based amount in field 49 minus
                        // the amount in field 54, which is based on field 27.
                        T1Client.TP1ScheduleP[88] = 
                            MathUtil.CFindPos(
                                    T1Client.TP1ScheduleP[49] - T1Client.TP1ScheduleP[54]);


                    } else {
                        T1Client.TP1ScheduleP.ClearReals( 47, 48, 49, 52,54,88);

                    }


                    if (T1Client.TP1ScheduleP.B[1] == 1 && T1Client.TP1ScheduleP[20] > TaxConstants.TP1PWithoutSpouseAdapted2)
                    {
                        // The adapted chain starts from field 43, which was copied from field 20,
                        // capped through CFindMin by TP1PWithoutSpouseAdapted1.
                        T1Client.TP1ScheduleP[78] = MathUtil.CFindMin(T1Client.TP1ScheduleP[43],
                                       T1Client.TP1ScheduleP[77]);
                        T1Client.TP1ScheduleP[80] = MathUtil.CFindPos(T1Client.TP1ScheduleP[78] -
                                                              T1Client.TP1ScheduleP[79]);
                        if (T1Client.TP1ScheduleP.S[0].Trim() == String.Empty)
                        {
                            T1Client.TP1ScheduleP[81] = TaxConstants.TP1PNoKidsRateAdapted;
                        }
                        else
                        {
                            T1Client.TP1ScheduleP[81] = TaxConstants.TP1PSingleHasKidsRateAdapted;
                        }
                        T1Client.TP1ScheduleP[82] =
                            MathUtil.CDollar(
                                  MathUtil.CMulDiv(T1Client.TP1ScheduleP[80],
                                       T1Client.TP1ScheduleP[81], 100));
                        T1Client.TP1ScheduleP[83] = T1Client.TP1ScheduleP[27];
                        T1Client.TP1ScheduleP[85] = MathUtil.CFindPos(T1Client.TP1ScheduleP[83] -
                                                              T1Client.TP1ScheduleP[84]);
                        T1Client.TP1ScheduleP[87] =
                            MathUtil.CDollar(
                                  MathUtil.CMulDiv(T1Client.TP1ScheduleP[85],
                                       T1Client.TP1ScheduleP[86], 100));
                        T1Client.TP1ScheduleP[89] =
                            MathUtil.CFindPos(T1Client.TP1ScheduleP[82] -
                                   T1Client.TP1ScheduleP[87]);
                    }
                    else
                    {
                        T1Client.TP1ScheduleP.ClearReals( 78, 80, 81, 82, 83, 85, 87, 89);
                    }

                    // Field 90 is what CalcTP1SchedulePPartF adds to field 42.
                    T1Client.TP1ScheduleP[90] = MathUtil.CFindMax(T1Client.TP1ScheduleP[88],
                                   T1Client.TP1ScheduleP[89]);
                }
                else
                {
                    T1Client.TP1ScheduleP.ClearReals(43, 45, 47, 48, 49, 50, 52, 54, 88);
                    T1Client.TP1ScheduleP.ClearReals(78, 80, 81, 82, 83, 85, 87, 89, 90);
                }
            }
            else
            {
                T1Client.TP1ScheduleP.ClearReals(43, 45, 47, 48, 49, 50, 52, 54, 88);
                T1Client.TP1ScheduleP.ClearReals(78, 80, 81, 82, 83, 85, 87, 89, 90);
            }
        }

        /// <summary>
        /// Must run after Parts D and E. Field 91 copies field 63. Field 92 is the NCSum of fields
        /// 42 and 90. Field 55 is the NCSum of fields 91 and 92.
        /// </summary>
        public static void CalcTP1SchedulePPartF(T12012Client T1Client)
        {
            T1Client.TP1ScheduleP[91] = T1Client.TP1ScheduleP[63];
            T1Client.TP1ScheduleP[92] = T1Client.TP1ScheduleP.NCSum(42, 90);
            T1Client.TP1ScheduleP[55] = T1Client.TP1ScheduleP.NCSum(91, 92);
        }

        /// <summary>
        /// Sets TP1ScheduleP.B[2] to 0 for NotBankrupt, AssignmentOffer and DischargedBankrupt, and
        /// to 1 for every other bankrupt status. CalcTP1SchedulePPart2 uses that flag to move or
        /// zero field 55.
        /// </summary>
        public static void CalcTP1SchedulePEligibility(T12012Client T1Client)
        {
            if (SetUtil.IsIn((BankruptStatus)(int)T1Client.Bankrupt.B[1],
                          BankruptStatus.NotBankrupt,
                          BankruptStatus.AssignmentOffer,
                          BankruptStatus.DischargedBankrupt))
            {
                T1Client.TP1ScheduleP.B[2] = 0;
            }
            else
            {
                T1Client.TP1ScheduleP.B[2] = 1;
            }
        }

        public static void CalcTP1SchedulePPart2(T12012Client T1Client,
                                            T12012Client T1Spouse)
        {
            // When TP1Calc.B[2] is not positive, nothing here runs, and every schedule field keeps
            // its previous value.
            if (T1Client.TP1Calc.B[2] > 0)
            {
                CalcTP1SchedulePEligibility(T1Client);
                // The dependant count from CalcTP1SchedulePPartB is kept for each return and
                // passed to that return's Part D and Part E calls.
                var Client1Dependants=CalcTP1SchedulePPartB(T1Client, T1Spouse);

                var Client2Dependants = 0;
                if (T1Spouse != null)
                {
                    CalcTP1SchedulePEligibility(T1Spouse);
                    Client2Dependants = CalcTP1SchedulePPartB(T1Spouse,
                                                 T1Client);
                }

                CalcTP1SchedulePPartD(T1Client, Client1Dependants);

                if (T1Spouse != null)
                {
                    CalcTP1SchedulePPartD(T1Spouse, Client2Dependants);
                }
                // This runs before CalcTP1SchedulePPartELine88, because that method reads field
                // 40, which this call writes.
                CalcTP1SchedulePPartEWithSpouse(T1Client, T1Spouse);
                if (T1Spouse != null)
                {
                    CalcTP1SchedulePPartEWithSpouse(T1Spouse, T1Client);
                }

                // Called for the client only. When a spouse exists, DoClientSpouseSharing receives
                // both schedules, so no separate spouse call is made.
                CalcTP1SchedulePPartELine88(T1Client, T1Spouse, Client1Dependants);

                CalcTP1SchedulePPartE(T1Client, Client1Dependants);
                if (T1Spouse != null)
                {
                    CalcTP1SchedulePPartE(T1Spouse, Client2Dependants);
                }
                CalcTP1SchedulePPartF(T1Client);
                if (T1Spouse != null)
                {
                    CalcTP1SchedulePPartF(T1Spouse);
                }
                // A return flagged 1 by the eligibility step gives its field 55 to a spouse
                // flagged 0, then sets its own to zero. For example, client 500 (flag 1) and
                // spouse 200 (flag 0) give spouse 700 and client 0. If both are flagged 1, both
                // end at zero.
                if (T1Client.TP1ScheduleP.B[2] == 1)
                {
                    if (T1Spouse != null && T1Spouse.TP1ScheduleP.B[2] == 0)
                    {
                        T1Spouse.TP1ScheduleP[55] += T1Client.TP1ScheduleP[55];
                    }
                    T1Client.TP1ScheduleP[55] = 0;
                }
                if (T1Spouse != null && T1Spouse.TP1ScheduleP.B[2] == 1)
                {
                    if (T1Client.TP1ScheduleP.B[2] == 0)
                    {
                        T1Client.TP1ScheduleP[55] += T1Spouse.TP1ScheduleP[55];
                    }
                    T1Spouse.TP1ScheduleP[55] = 0;
                }
            }
        }
    }
}

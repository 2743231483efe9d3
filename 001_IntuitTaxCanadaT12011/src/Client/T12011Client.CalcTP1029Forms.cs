/*
 * Fills in two Quebec credit worksheets, TP10299 and TP10298, from the client's identity data and
 * entered amounts, and clears them when their conditions fail. CalcTP1029Forms drives everything
 * and does nothing unless the client's TP1Calc flag at index 2 is positive. It runs the taxi step,
 * DoTP1029836 and the adoption step for the client and then for the spouse when one exists, and
 * runs the infertility step last. With a spouse, selected TP10298 values are shared first, both
 * worksheets are computed, and field 8 is set through DoClientSpouseSharing or zeroed; without
 * one, field 8 comes from the client's fields 6 and 7 alone.
 */
using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, IGPClient, IGPClientTP1XMLBuilder, IGPClient2, IGPClientTaxConstants, IClientT1013Batch, IGPClient4
    {
        /// <summary>
        /// Runs only for the Quebec tax program; otherwise it clears reals 4 and 6 and the copied
        /// identity strings. In Quebec it rebuilds the worksheet from T1Info, raises an invalid-SIN
        /// audit for each of strings 10, 16 and 22 that is non-empty but fails validation, and then
        /// computes the amount chain in field order, each step reading results set earlier in the
        /// same run.
        /// </summary>
        static void CalcTP1029Forms_DoTaxi(T12011Client client)
        {
            LogProcedure("subprocedure DoTaxi");
            if (client.T1.B[6/*T1.TaxProgram*/] == (int)TTaxProgram.TaxProgram.QC)
            {
                client.TP10299Permit.GroupCount = 8;
                client.TP10299.R[0/*TaxYear10299*/] = TaxConstants.TaxYear;
                // Trim removes only outer spaces, so when the first name is empty the result still
                // starts with a comma, and when the last name is empty it ends with one.
                client.TP10299.S[34/*EmployerName*/] = (client.T1Info.S[4/*FirstName*/] + ", " + client.T1Info.S[3/*LastName*/]).Trim();
                client.TP10299.S[2/*ClientSIN*/] = client.T1Info.S[1/*SIN*/];
                client.TP10299.S[36/*CurrentEmployersAddress*/] = GetAddress(client.T1Info, new int[] {7, 49, 62, 8, 9} /*AddressLine1, AddressLine2, AddressLine3, City, Province*/, 5);
                client.TP10299.S[5/*OwnershipShare*/] = client.T1Info.S[10/*OwnershipShare*/];
                // Copies the combined name just built in string 34, so it must run after that
                // assignment.
                client.TP10299.S[6/*EmployersName*/] = client.TP10299.S[34/*EmployerName*/];
                client.TP10299[7/*SWB*/] = client.T1Info.R[7/*SWB*/];
                client.TP10299.S[27/*EmployerTaxiPremitNumber*/] = client.T1Info.S[11/*EmployerTaxiPremitNumber*/];
                if (!string.IsNullOrEmpty(client.TP10299.S[10/*EmployerSIN*/]) && !Validate.ValidSIN(client.TP10299.S[10/*EmployerSIN*/]))
                {
                    client.AddAudit2(T12011Main.adInvalidSocialInsuranceNumber, client.TP10299, OFDType.Field, 10 /*EmployerSIN*/);
                }
                if (!string.IsNullOrEmpty(client.TP10299.S[16/*T1B*/]) && !Validate.ValidSIN(client.TP10299.S[16/*T1B*/]))
                {
                    client.AddAudit2(T12011Main.adInvalidSocialInsuranceNumber, client.TP10299, OFDType.Field, 16 /*T1B*/);
                }
                if (!string.IsNullOrEmpty(client.TP10299.S[22/*T1C*/]) && !Validate.ValidSIN(client.TP10299.S[22/*T1C*/]))
                {
                    client.AddAudit2(T12011Main.adInvalidSocialInsuranceNumber, client.TP10299, OFDType.Field, 22 /*T1C*/);
                }
                // Real 4 and real 8 each take the same constant when their switch is 1 and zero
                // for any other switch value, including an unset one.
                if (client.TP10299.B[4/*DayExpenses*/] == 1)
                {
                    client.TP10299[4/*NumberOfDays*/] = TaxConstants.TP10299BasicAmount;
                }
                else
                {
                    client.TP10299[4/*NumberOfDays*/] = 0;
                }
                if (client.TP10299.B[3/*TaxiPremitCost*/] == 1)
                {
                    client.TP10299[8/*BasicAmount*/] = TaxConstants.TP10299BasicAmount;
                }
                else
                {
                    client.TP10299[8/*BasicAmount*/] = 0;
                }
                // Reads real 4 as set just above. For example, 1,000 in real 4 times 0.5 in real 5
                // gives 500.
                client.TP10299[6/*AmountForEveryEmployers*/] = client.TP10299[4/*NumberOfDays*/] * client.TP10299[5/*OwnershipShare*/];
                // The larger of the product and real 8 becomes the upper bound applied to the
                // personal amount below.
                client.TP10299[9/*AmountForAnEmployer*/] = MathUtil.CFindMax(client.TP10299[6/*AmountForEveryEmployers*/], client.TP10299[8/*BasicAmount*/]);
                client.TP10299[13/*TotalAmount*/] = client.TP10299.Sum(10 /*EmployerTaxiPermitAmount*/, 12 /*EmployerTaxiPermitAmount2*/);
                client.TP10299[14/*TotalEmployerTaxiPermitAmount*/] = client.TP10299[13/*TotalAmount*/];
                // Two percent of the employer total: 15,000 in field 14 gives 300 before CDollar
                // is applied.
                client.TP10299[15/*PersonalTaxiPermitAmount*/] = MathUtil.CDollar(client.TP10299[14/*TotalEmployerTaxiPermitAmount*/] * 0.02m);
                // With 500 in field 9 and 300 in field 15, field 16 becomes 300.
                client.TP10299[16/*TaxiPermitAmount*/] = MathUtil.CFindMin(client.TP10299[9/*AmountForAnEmployer*/], client.TP10299[15/*PersonalTaxiPermitAmount*/]);
                // Only entry 0 of the permit group is read, and a null or empty result stores an
                // empty string in string 37.
                string icore = GetTaxiOwnerPermit(client.TP10299Permit, 0);
                if (!string.IsNullOrEmpty(icore))
                    client.TP10299.S[37/*ICORE*/] = icore;
                else
                {
                    client.TP10299.S[37/*ICORE*/] = "";
                }
            }
            else
            {
                // Only these reals and strings are cleared, so the other TP10299 amounts keep
                // their values outside Quebec.
                client.TP10299.ClearReals(new int[] {4/*NumberOfDays*/, 6/*AmountForEveryEmployers*/});
                client.TP10299.ClearStrings(new int[] {34/*EmployerName*/, 36/*CurrentEmployersAddress*/, 35/*Role*/, 2/*ClientSIN*/, 5/*OwnershipShare*/, 6/*EmployersName*/, 27/*EmployerTaxiPermitNumber*/});

            }
        }
        /// <summary>
        /// Runs only for the Quebec tax program when the residency value is 0; otherwise it clears
        /// the copied strings and the computed reals 0, 4, 5 and 6. The credit is the eligible fees
        /// capped at a ceiling, times a percentage rate, capped again at a maximum.
        /// </summary>
        static void CalcTP1029Forms_DoInfertility(T12011Client client)
        {
            LogProcedure("subprocedure DoInfertility");
            if (client.T1.B[6/*T1.TaxProgram*/] == (int)TTaxProgram.TaxProgram.QC && client.T1Info.B[28/*ResidencyStatus*/] == 0)
            {

                client.TP10298[0/*TaxYear10298*/] = TaxConstants.TaxYear;
                client.TP10298.S[0/*FirstName*/] = client.T1Info.S[4/*FirstName*/];
                client.TP10298.S[1/*Initial*/] = client.T1Info.S[3/*LastName*/];
                client.TP10298.S[2/*SIN*/] = client.T1Info.S[1/*SIN*/];
                client.TP10298.S[3/*CHPDoctor*/] = client.T1Info.S[24/*Practitioner*/];
                client.TP10298.S[4/*FDoctor*/] = client.T1Info.S[23/*FDoctor*/];
                client.TP10298.S[5/*DateOfTreatment*/] = client.T1Info.S[21/*InfertilityTreatmentDate*/];
                    // The four fee amounts are added with NCSum and the total is capped at the
                    // ceiling; 6,000 and 4,000 give 10,000 unless the ceiling is lower.
                    client.TP10298[4/*TreatmentFeesPaid*/] = MathUtil.CFindMin(client.TP10298.NCSum(new int[] {1, 2, 9, 10} /*TreatmentFeesPaid, TreatmentFeesPaidSpouse, TreatmentFeesPaidSelf, TreatmentFeesPaidSpouseSelf*/),
                       TaxConstants.TP1029InfertilityCeiling);
                    client.TP10298[5/*FeesRate*/] = TaxConstants.TP10298InfertilityRate;
                    // The rate is a percentage, hence the division by 100: 10,000 at a rate of 20
                    // gives 2,000 before CDollar, which is then capped at the maximum.
                    client.TP10298[6/*TPStep5*/] = MathUtil.CFindMin(
                       MathUtil.CDollar(client.TP10298[4/*TreatmentFeesPaid*/] * client.TP10298[5/*FeesRate*/] / 100),
                       TaxConstants.TP10298InfertilityMaximum);
     
            }
            else
            {
                client.TP10298.ClearReals(new int[] {0/*SHWK5*/, 4/*TreatmentFeesPaid*/, 5/*FeesRate*/, 6/*TPStep5*/});
                client.TP10298.ClearStrings(new int[] {0 /*FirstName*/, 1 /*Initial*/, 2 /*SIN*/, 3 /*CHPDoctor*/, 4 /*FDoctor*/, 5 /*DateOfTreatment*/});

            }
        }
        /// <summary>
        /// Each step runs for the client before the spouse, and the adoption step receives the
        /// partner as its second argument in both directions.
        /// </summary>
        static void CalcTP1029Forms(T12011Client client, T12011Client spouse)
        {
            if (client.TP1Calc.B[2/*HaveTP1029*/] > 0)
            {
                LogProcedure("procedure CalcTP1029Forms");
                CalcTP1029Forms_DoTaxi(client);
                if (spouse != null)
                {
                        CalcTP1029Forms_DoTaxi(spouse);
                }
                DoTP1029836(client, (int)TaxConstants.TaxYear);
                if (spouse != null)
                {
                    DoTP1029836(spouse, (int)TaxConstants.TaxYear);
                }
                CalcTP1029Forms_DoAdoption(client, spouse);
                  if (spouse != null)
                {
                    CalcTP1029Forms_DoAdoption(spouse, client);
                }   
                    // in this case we are sharing the TP1029.8 fields
                    if (spouse != null)
                    {
                        // Shares indices 1 to 3 and 9 to 10 between the partners before either
                        // infertility calculation, so both worksheets read the same entered
                        // values.
                        for (int i = 1; i <= 3 /*WelfareRecipient*/; i++)
                        {
                            StructUtil.Share2Values(client.TP10298, (int)i, spouse.TP10298, (int)i);
                    }
                        for (int i = 9; i <= 10 /*SpouseWelfareRecipient*/; i++)
                        {
                            StructUtil.Share2Values(client.TP10298, (int)i, spouse.TP10298, (int)i);
                    }
                        CalcTP1029Forms_DoInfertility(client);
                        CalcTP1029Forms_DoInfertility(spouse);
                        // Reference tracking on field 7 is switched on for both partners here,
                        // while the branch without a spouse switches it off for the client.
                        client.TP10298.RF[7/*InfertilityTreatmentTaxCreditForYou*/] |= ProFileTL.Field.FieldFlags.EnableReferenceTracking;
                        spouse.TP10298.RF[7/*InfertilityTreatmentTaxCreditForYou*/] |= ProFileTL.Field.FieldFlags.EnableReferenceTracking;
                    // Only the client's province, residency and welfare values decide this; the
                    // spouse's own values are not checked. Residency counts when it is unset or
                    // canadianResident.
                    if (client.T1Info.B[11/*ProvTerrAddress*/] == (int)TProvince.QC && SetUtil.IsIn((TResidencyStatus)client.T1Info.B[28/*ResidencyStatus*/], new TResidencyStatus[] {TResidencyStatus.NoValue, TResidencyStatus.canadianResident})
                        && client.Bankrupt.B[1/*OnWelfare*/] != 1)
                    {
                            // DoClientSpouseSharing receives fields 6, 7 and 8 of both worksheets
                            // to set the two partners' credit fields.
                            DoClientSpouseSharing(client.TP10298, spouse.TP10298, 6 /*TPStep5*/, 7 /*InfertilityTreatmentTaxCreditForYou*/, 8 /*InfertilityTreatmentTaxCreditForSpouse*/);
                   }
                        else
                        {
                        // Outside the condition, field 8 is zeroed for both partners so no amount
                        // from a previous calculation stays in it.
                        client.TP10298[8/*InfertilityTreatmentTaxCreditForSpouse*/] = 0;
                        spouse.TP10298[8/*InfertilityTreatmentTaxCreditForSpouse*/] = 0;
                    }
                }
                else
                {
                        client.TP10298.RF[7/*InfertilityTreatmentTaxCreditForYou*/] &= ~ProFileTL.Field.FieldFlags.EnableReferenceTracking;
                        CalcTP1029Forms_DoInfertility(client);
                    if (client.T1Info.B[11/*ProvTerrAddress*/] == (int)TProvince.QC && SetUtil.IsIn((TResidencyStatus)client.T1Info.B[28/*ResidencyStatus*/], new TResidencyStatus[] {TResidencyStatus.NoValue, TResidencyStatus.canadianResident})
                        && client.Bankrupt.B[1/*OnWelfare*/] != 1)
                    {
                                                // Field 8 takes what is left of field 6 after field
                                                // 7, passed through CFindPos: with 300 in field 6
                                                // and 100 in field 7 it gets 200.
                                                client.TP10298[8/*InfertilityTreatmentTaxCreditForSpouse*/] = MathUtil.CFindPos(client.TP10298[6/*TPStep5*/] - client.TP10298[7/*InfertilityTreatmentTaxCreditForYou*/]);
                        }
                    else
                            {
                        client.TP10298[8/*InfertilityTreatmentTaxCreditForSpouse*/] = 0;
                    }

                }

            }
        }
    }
}

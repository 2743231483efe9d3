using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Group;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    // Two steps of CalcCarryForward: the employment-use vehicles (T777) and the federal Schedule 11 balance.
    internal static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// Carries last year's employment-use vehicles (T777): each copy of the vehicle CCA table and of the lease
        /// table, as DoBusinessAuto carries a business vehicle's (the rows have the same layout: class in 0, closing
        /// UCC in 10 becoming 2; lease date 1, 2, 6 and payments 4 + 40).
        /// </summary>
        public static void DoAuto(T12011Client ThisYear, IGPClient LastYear, Boolean LastYearSpouseExists)
        {
            IMultiExpanding LastYearAutoCCA = (IMultiExpanding)LastYear.GetGroup("T777AutoCCA");
            IMultiExpanding LastYearAutoLease = (IMultiExpanding)LastYear.GetGroup("T777AutoLease");
            IMultiExpanding LastTP59AutoCca = (IMultiExpanding)LastYear.GetGroup("TP59AutoCCA");
            ISingleGroup LastYearT1Info = (ISingleGroup)LastYear.GetGroup("T1Info");
            ISingleGroup CorpAuto = (ISingleGroup)LastYear.GetGroup("VD358");

            for (int i = 0; i < LastYearAutoCCA.CopyCount; i++)
            {
                TExpandingGroup CurrentAutoCCA = ThisYear.T777AutoCCA[ThisYear.T777AutoCCA.AddCombination(FieldFlags.T1Line)];
                DoBusinessAutoCCA(CurrentAutoCCA, LastYearAutoCCA[i], LastTP59AutoCca, LastYearT1Info.B[11], false,
                                  LastYearT1Info.B[28] == 0 && CorpAuto[12] > 0);
            }
            for (int i = 0; i < LastYearAutoLease.CopyCount; i++)
            {
                if (LastYearAutoLease[i].GroupCount == 0)
                    continue;
                ISingleGroup LastYearLeaseGroup = LastYearAutoLease[i].Group(0);
                TSingleGroup CurrentLease = ThisYear.T777AutoLease[ThisYear.T777AutoLease.AddCombination(FieldFlags.T1Line)].GetBlank();
                CurrentLease[1] = LastYearLeaseGroup[1];
                CurrentLease[2] = LastYearLeaseGroup[2];
                CurrentLease[6] = LastYearLeaseGroup[6];
                CurrentLease[4] = LastYearLeaseGroup[4] + LastYearLeaseGroup[40];
            }
        }

        /// <summary>
        /// The return's schedules whose balances no other step carries. Of the balances CalcCarryForwardBalance shows
        /// (BeginningCF from this year's opening field, EndingCF from the field to carry), only the federal Schedule 11
        /// is read by no step: last year's unused tuition, education and textbook amounts (16) open this year's (10),
        /// as LoadTaxAndCredits carries each province's S11.
        /// </summary>
        public static void CalcCarryForward_LoadReturnAndSchedules(T12011Client T1Client, IGPClient LastYear)
        {
            ISingleGroup Schedule11Last = (ISingleGroup)LastYear.GetGroup("Schedule11");
            T1Client.Schedule11[10] = Schedule11Last[16];
        }
    }
}

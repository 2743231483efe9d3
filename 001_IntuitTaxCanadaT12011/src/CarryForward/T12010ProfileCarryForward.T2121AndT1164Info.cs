/*
 * Carries last year's business statement data into the new year's client. DoT2121 walks each
 * last-year T2121 copy and applies a filter. A copy that passes gets a new-year copy, directly for
 * the taxpayer or at the next carried index for the other person. It then fills that copy through
 * DoT2121_DoT2121Info, the owners, reserves, expandable-table, CCA and comparative helpers, and
 * DoT2121_DoTP1FishingInfo when the fishing flag is set. A dropped copy has its snapshot
 * combination deleted and its linked T1139 amount added to T1SelfEmploy[35]. The T1164 helpers do
 * the same field carry for that form, plus a code lookup and a group-count clamp.
 */
namespace Intuit.Tax.Canada.T12011.CarryForward
{
    using System;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Canada.T12011.Client;
    using Intuit.Tax.Engine.Group;
    using ProFileTL;
    using ProFileTL.Client;
    using ProFileTL.Field;
    using ProFileTL.Group;
    using ProFileTL.Snapshot;

    internal static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// Copies one last-year T2121 copy and its client and CEC companions into the matching
        /// new-year groups, which the caller has already created and aligned by CopyNo. Strings 3
        /// to 5 and 10 to 16 are copied, and 6 is copied when it is non-empty. Several numeric
        /// fields move to a different number: client 40 goes to 37, 108 goes to 104, CEC 8 goes to
        /// CEC 1 and CEC client 6 goes to CEC client 1. DoT2121 calls this only in its taxpayer
        /// branch; the other branch repeats part of this work inline.
        /// </summary>
        public static void DoT2121_DoT2121Info(
            T12011Client T1Client,
            TSingleGroup aT2121,
            TSingleGroup aT2121Client,
            TSingleGroup AT2121CEC,
            TSingleGroup AT2121CECClient,
            ISingleGroup LastYearT2121,
            ISingleGroup LastYearT2121Client,
            ISingleGroup LastYearT2121CEC,
            ISingleGroup LastYearT2121CECClient)
        {
            aT2121.S[3] = LastYearT2121.S[3];
            aT2121.S[4] = LastYearT2121.S[4];
            aT2121.S[5] = LastYearT2121.S[5];
            // When last year's field 10 carries the User3 flag, the flag is set on the new field
            // before the value is stored. The call passes All as the and-mask and User3 as the
            // or-mask.
            if ((LastYearT2121.SF[10] & FieldFlags.User3) == FieldFlags.User3)
            {
                aT2121.AndOrSF(10, FieldFlags.All, FieldFlags.User3);
                aT2121.S[10] = LastYearT2121.S[10];
            }
            else
            {
                // string.Format with "{0}" turns a null source into an empty string, so this
                // branch never stores null into field 10.
                aT2121.S[10] = string.Format("{0}", LastYearT2121.S[10]);
            }

            aT2121.S[11] = LastYearT2121.S[11];
            aT2121.S[12] = LastYearT2121.S[12];
            aT2121.S[13] = LastYearT2121.S[13];
            aT2121.S[14] = LastYearT2121.S[14];
            aT2121.S[15] = LastYearT2121.S[15];
            aT2121.S[16] = LastYearT2121.S[16];
            // An empty or null code is not copied at all, so no memo is attached. A copied code
            // gets a single-line memo on field 6 taken from the review-NAICS resource string.
            if (!string.IsNullOrEmpty(LastYearT2121.S[6]))
            {
                aT2121.S[6] = LastYearT2121.S[6];
                aT2121.AppendMemo(
                    OFDType.SingleLine,
                    6,
                    T1Client.ResourceStrings[T12011Main.mstReviewNAICSCode],
                    true);
            }

            // Field 1 is last year's field 2 plus one. For example, a stored 3 becomes 4.
            aT2121[1] = LastYearT2121[2] + 1M;
            // B[1] is reduced to 1 or 0. Any last-year value other than 1, such as 2, becomes 0.
            if (LastYearT2121.B[1] == 1)
            {
                aT2121.B[1] = 1;
            }
            else
            {
                aT2121.B[1] = 0;
            }

            // Client field 92 takes NCSum(50, 51) of last year's client group rather than a single
            // field.
            aT2121Client[92] = LastYearT2121Client.NCSum(50, 51);
            aT2121Client[25] = LastYearT2121Client[25];
            aT2121Client[26] = LastYearT2121Client[26];
            aT2121Client[37] = LastYearT2121Client[40];
            aT2121[104] = LastYearT2121[108];
            AT2121CEC[1] = LastYearT2121CEC[8];
            AT2121CECClient[1] = LastYearT2121CECClient[6];
        }

        /// <summary>
        /// Fills one new-year TP1Fishing copy and its client, CEC and CEC-client companions from
        /// last year's copy LastYearCopyNo. Nothing happens unless last year's TP1Calc.B[2] is
        /// positive. When TaxPayer is false, the four groups are switched to override change mode
        /// before any write, and the taxpayer-only fields 10, 11 and 104 are skipped.
        /// </summary>
        public static void DoT2121_DoTP1FishingInfo(T12011Client T1Client, IGPClient LastYear, TSingleGroup aTP1Fishing, int LastYearCopyNo, bool TaxPayer)
        {
            var lastYearTP1Calc = (ISingleGroup) LastYear.GetGroup("TP1Calc");
            var lastYearTP1Fishing = (IMultiSingle) LastYear.GetGroup("TP1Fishing");
            var lastYearTP1FishingClient = (IMultiSingle) LastYear.GetGroup("TP1FishingClient");
            var lastYearTP1FishingCEC = (IMultiSingle) LastYear.GetGroup("TP1FishingCEC");
            var lastYearTP1FishingCECClient = (IMultiSingle) LastYear.GetGroup("TP1FishingCECClient");

            var lastYearT2121 = (IMultiSingle) LastYear.GetGroup("T2121");
            var lastYearT2121CEC = (IMultiSingle) LastYear.GetGroup("T2121CEC");
            var lastYearT2121CECClient = (IMultiSingle) LastYear.GetGroup("T2121CECClient");
            if (lastYearTP1Calc.B[2] > 0)
            {
                // The new-year companions are picked by aTP1Fishing.CopyNo, not by LastYearCopyNo.
                // The two can differ because DoT2121 does not advance its new-year index for
                // dropped copies.
                var aTP1FishingClient = T1Client.TP1FishingClient[(int) aTP1Fishing.CopyNo];
                var aTP1FishingCEC = T1Client.TP1FishingCEC[(int) aTP1Fishing.CopyNo];
                var aTP1FishingCECClient = T1Client.TP1FishingCECClient[(int) aTP1Fishing.CopyNo];
                if (!TaxPayer)
                {
                    aTP1Fishing.ChangeMode = FieldFlags.User5_Overrride;
                    aTP1FishingClient.ChangeMode = FieldFlags.User5_Overrride;
                    aTP1FishingCEC.ChangeMode = FieldFlags.User5_Overrride;
                    aTP1FishingCECClient.ChangeMode = FieldFlags.User5_Overrride;
                }

                var lastYearTP1FishingField = lastYearTP1Fishing[LastYearCopyNo];
                var lastYearTP1FishingClientField = lastYearTP1FishingClient[LastYearCopyNo];
                var lastYearTP1FishingCECField = lastYearTP1FishingCEC[LastYearCopyNo];
                var lastYearTP1FishingCECClientField = lastYearTP1FishingCECClient[LastYearCopyNo];
                var lastYearT2121Field = lastYearT2121[LastYearCopyNo];
                var lastYearT2121CECField = lastYearT2121CEC[LastYearCopyNo];
                // CEC-client field 14 is written only when last year's fishing CEC-client 20
                // differs from the T2121 CEC-client 6 for the same copy, and the written field is
                // then flagged Auto. When the two match, field 14 is left untouched.
                if (lastYearT2121CECClient[LastYearCopyNo][6] != lastYearTP1FishingCECClientField[20])
                {
                    aTP1FishingCECClient[14] = lastYearTP1FishingCECClientField[20];
                    aTP1FishingCECClient.AndOrRF(14, FieldFlags.All, FieldFlags.Auto);
                }

                // The same test applies to CEC field 1, comparing last year's fishing CEC 8 with
                // the T2121 CEC 8.
                if (lastYearT2121CECField[8] != lastYearTP1FishingCECField[8])
                {
                    aTP1FishingCEC[1] = lastYearTP1FishingCECField[8];
                    aTP1FishingCEC.AndOrRF(1, FieldFlags.All, FieldFlags.Auto);
                }

                if (TaxPayer)
                {
                    aTP1Fishing.AssignS(10, lastYearTP1FishingField, 10);
                    aTP1Fishing.AssignS(11, lastYearTP1FishingField, 11);
                    // Field 104 is handed to T1TaxUtil.IfDifReal with last year's fishing field
                    // 108 and T2121 field 108 as the two values to compare.
                    T1TaxUtil.IfDifReal(
                        aTP1Fishing,
                        104,
                        lastYearTP1FishingField[108],
                        lastYearT2121Field[108]);
                }

                // String 12 and client field 42, taken from last year's 45, are carried for both
                // taxpayer and non-taxpayer calls.
                aTP1Fishing.AssignS(12, lastYearTP1FishingField, 12);
                aTP1FishingClient[42] = lastYearTP1FishingClientField[45];
            }
        }

        /// <summary>
        /// Carries every last-year T2121 copy for one person. TaxPayer selects the branch: true
        /// adds new copies, and false writes into existing copies at aCopyNo under override change
        /// mode. T1Spouse and LastYearSpouse may be null, and every spouse use below is guarded.
        /// The running total of dropped copies' T1139 field 45 ends up in T1SelfEmploy[35].
        /// </summary>
        public static void DoT2121(
            T12011Client T1Client,
            T12011Client T1Spouse,
            IGPClient LastYear,
            IGPClient LastYearSpouse,
            ISnapShot ASnapShot,
            bool TaxPayer,
            bool Coupled)
        {
            var lastYearT2121 = (IMultiSingle) LastYear.GetGroup("T2121");
            var lastYearT2121Client = (IMultiSingle) LastYear.GetGroup("T2121Client");
            var lastYearT2121CEC = (IMultiSingle) LastYear.GetGroup("T2121CEC");
            var lastYearT2121CECClient = (IMultiSingle) LastYear.GetGroup("T2121CECClient");
            var lastYearT2121Owners = (IMultiExpanding) LastYear.GetGroup("T2121Owners");
            var LastYearT5013Table = (IExpandingGroup) LastYear.GetGroup("T5013Table");
            var LastYearTP1Calc = (ISingleGroup) LastYear.GetGroup("TP1Calc");
            var lastYearTP1Fishing = (IMultiSingle) LastYear.GetGroup("TP1Fishing");
            var LastYearRL15Table = (IExpandingGroup) LastYear.GetGroup("RL15Table");
            var lastYearT1139 = (IMultiSingle) LastYear.GetGroup("T1139");
            var lastYearT801Fishing = (IMultiSingle) LastYear.GetGroup("TP801Fishing");
            var lastYearT2121Sharesman = (IMultiExpanding) LastYear.GetGroup("T2121SharesmanTable");
            var lastYearT2121OtherIncome = (IMultiExpanding) LastYear.GetGroup("T2121OtherIncomeTable");
            var lastYearT2121OtherExpenses = (IMultiExpanding) LastYear.GetGroup("T2121OtherExpenses");
            var lastYearT2121OtherAmtsDed = (IMultiExpanding) LastYear.GetGroup("T2121OtherAmountsDeductible");
            var lastYearT2121OtherHomeExpenses = (IMultiExpanding) LastYear.GetGroup("T2121OtherHomeExpenses");
            var lastYearT2121PartnerCCAClass8 = (IMultiExpanding) LastYear.GetGroup("T2121PartnerCCAClass8");
            var lastYearT2121Comparative5Year = (IMultiExpanding) LastYear.GetGroup("T2121Comparative5Year");
            var lastYearTP1FishingComparative5Year = (IMultiExpanding) LastYear.GetGroup("TP1FishingComparative5Year");
            var lastYearT2121CCAClass = (IMultiExpanding) LastYear.GetGroup("T2121CCAClass");
            var lastYearT2121CCAAsset = (IMultiExpanding) LastYear.GetGroup("T2121CCAAsset");
            var lastYearT2121PartnerCCAAuto = (IMultiExpanding) LastYear.GetGroup("T2121PartnerCCAAuto");
            var lastYearVD358 = (ISingleGroup) LastYear.GetGroup("VD358");
            // These stay null when there is no last-year spouse. The owners call passes null in
            // that case, and the spouse CCA source is used only when LastYearSpouse is non-null.
            IMultiExpanding lastYearSpouseT2121Owners = null;
            IMultiExpanding lastYearSpouseT2121CCAClass = null;
            IMultiExpanding lastYearSpouseT2121CCAAsset = null;
            if (LastYearSpouse != null)
            {
                lastYearSpouseT2121Owners = (IMultiExpanding) LastYearSpouse.GetGroup("T2121Owners");
                lastYearSpouseT2121CCAClass = (IMultiExpanding) LastYearSpouse.GetGroup("T2121CCAClass");
                lastYearSpouseT2121CCAAsset = (IMultiExpanding) LastYearSpouse.GetGroup("T2121CCAAsset");
            }

            // aCopyNo counts carried copies. It is the target index in the non-taxpayer branch and
            // the copy deleted for a dropped one. Example: copy 0 kept, copy 1 dropped and copy 2
            // kept gives aCopyNo values 0, 1 and 1 for i = 0, 1 and 2.
            var aCopyNo = 0;
            var aTotT1SelfEmploy = decimal.Zero;
            // With no last-year copies, lastIndex is -1, the loop body never runs and
            // T1SelfEmploy[35] is not assigned.
            var lastIndex = lastYearT2121.CopyCount - 1;
            for (var i = 0; i <= lastIndex; i++)
            {
                var lastYearT2121Field = lastYearT2121[i];
                var lastYearT2121ClientField = lastYearT2121Client[i];
                var lastYearT2121CECField = lastYearT2121CEC[i];
                var lastYearT2121CECClientField = lastYearT2121CECClient[i];
                var lastYearT2121OwnersField = lastYearT2121Owners[i];
                var lastYearVisible = false;
                // A copy is carried only when B[1] is not 2, B[0] is 0 and IsEmptyIncludes reports
                // it non-empty for the field sets {17, 43} and {6}. Every other copy falls to the
                // deletion branch.
                if (lastYearT2121Field.B[1] != 2 && lastYearT2121Field.B[0] == 0 && !lastYearT2121Field.IsEmptyIncludes(new[]
                                                                                                                             {
                                                                                                                                 17, 43
                                                                                                                             }, new[]
                                                                                                                                {
                                                                                                                                    6
                                                                                                                                }, new int[0]))
                {
                    // Taxpayer branch: new copies are created here, and every companion group is
                    // then indexed by the new copy's CopyNo.
                    if (TaxPayer)
                    {
                        // A last-year copy linked to a T5013 row gets a fresh blank T5013 row with
                        // B[3] = 1, and the T2121 copy is created through LinkBusiness. An
                        // unlinked copy is added with AddCombination(User1) and has no T5013 row.
                        var lastYearLinkingT5013 = lastYearT2121Field.FindLinkISingle(LastYearT5013Table);
                        TSingleGroup aT2121;
                        TSingleGroup aT5013;
                        TSingleGroup aT2121CEC;
                        ISingleGroup lastYearLinkingRL15;
                        TSingleGroup RL15Table;
                        if (lastYearLinkingT5013 != null)
                        {
                            aT5013 = T1Client.T5013Table.GetBlank();
                            aT5013.B[3] = 1;
                            aT2121 = LinkBusiness(aT5013, T1Client.T2121, "T2121");
                            // lastYearVisible is true only for T5013-linked copies and is passed
                            // on to both comparative calls.
                            lastYearVisible = true;
                            // An RL15 row is created only when the fishing flag is set and last
                            // year's fishing copy i was linked to an RL15 row. In this branch
                            // LinkBusinessTP1 runs whether or not a row was made, receiving null
                            // when none was.
                            if (LastYearTP1Calc.B[2] > 0)
                            {
                                lastYearLinkingRL15 = lastYearTP1Fishing[i].FindLinkISingle(LastYearRL15Table);
                                if (lastYearLinkingRL15 != null)
                                {
                                    RL15Table = T1TaxUtil.CreateLink(aT5013, T1Client.RL15Table);
                                }
                                else
                                {
                                    RL15Table = null;
                                }

                                LinkBusinessTP1(RL15Table, T1Client.TP1Fishing, aT2121, "TP1Fishing", true);
                            }
                            else
                            {
                                RL15Table = null;
                                lastYearLinkingRL15 = null;
                            }

                            // TransferT5013Info receives the new and last-year T5013 and RL15 rows
                            // together; both RL15 arguments are null when the fishing flag is off.
                            TransferT5013Info(
                                T1Client,
                                aT5013,
                                lastYearLinkingT5013,
                                RL15Table,
                                lastYearLinkingRL15,
                                LastYearTP1Calc.B[2] > 0);
                        }
                        else
                        {
                            aT2121 = T1Client.T2121[T1Client.T2121.AddCombination(FieldFlags.User1)];
                            aT5013 = null;
                        }

                        // Client, owners, CEC and CEC-client groups share the T2121 copy number,
                        // so they line up with the copy just created or linked.
                        TSingleGroup aT2121Client = T1Client.T2121Client[(int) aT2121.CopyNo];
                        TExpandingGroup aT2121Owners = T1Client.T2121Owners[(int) aT2121.CopyNo];
                        aT2121CEC = T1Client.T2121CEC[(int) aT2121.CopyNo];
                        TSingleGroup aT2121CECClient = T1Client.T2121CECClient[(int) aT2121.CopyNo];
                        // B[4] is set to 1 on every carried copy, in both branches.
                        aT2121.B[4] = 1;
                        DoT2121_DoT2121Info(
                            T1Client,
                            aT2121,
                            aT2121Client,
                            aT2121CEC,
                            aT2121CECClient,
                            lastYearT2121Field,
                            lastYearT2121ClientField,
                            lastYearT2121CECField,
                            lastYearT2121CECClientField);
                        // With a spouse client, the spouse's owners table for the same copy number
                        // is put into override mode first. The spouse's last-year owners for copy
                        // i are passed only when last year's spouse data exists.
                        if (T1Spouse != null)
                        {
                            T1Spouse.T2121Owners[(int) aT2121.CopyNo].ChangeMode = FieldFlags.User5_Overrride;
                            DoBusinessOwnersTables(
                                aT2121Owners,
                                T1Spouse.T2121Owners[(int) aT2121.CopyNo],
                                lastYearT2121OwnersField,
                                lastYearSpouseT2121Owners != null ? lastYearSpouseT2121Owners[i] : null,
                                aT5013);
                        }
                        else
                        {
                            DoBusinessOwnersTables(aT2121Owners, null, lastYearT2121OwnersField, null, aT5013);
                        }

                        // DoReserves receives the whole last-year T2121 group plus the index i,
                        // not just the single copy.
                        DoReserves(aT2121Client, lastYearT2121Field, lastYearT2121, lastYearT1139, lastYearT801Fishing, i);
                        // Each expandable table below is copied with the same argument pattern:
                        // empty arrays except {0} in the fourth position.
                        T1TaxUtil.CopyExpandableTable(
                            T1Client.T2121SharesmanTable[(int) aT2121.CopyNo],
                            lastYearT2121Sharesman[i],
                            new int[0],
                            new[]
                               {
                                   0
                               },
                            new int[0]);
                        T1TaxUtil.CopyExpandableTable(
                            T1Client.T2121OtherIncomeTable[(int) aT2121.CopyNo],
                            lastYearT2121OtherIncome[i],
                            new int[0],
                            new[]
                               {
                                   0
                               },
                            new int[0]);
                        T1TaxUtil.CopyExpandableTable(
                            T1Client.T2121OtherExpenses[(int) aT2121.CopyNo],
                            lastYearT2121OtherExpenses[i],
                            new int[0],
                            new[]
                               {
                                   0
                               },
                            new int[0]);
                        // Client B[1] is set only when last year's value is 1; otherwise the new
                        // value is left as it is.
                        if (lastYearT2121Client[i].B[1] == 1)
                        {
                            aT2121Client.B[1] = lastYearT2121Client[i].B[1];
                        }

                        T1TaxUtil.CopyExpandableTable(
                            T1Client.T2121OtherAmountsDeductible[(int) aT2121.CopyNo],
                            lastYearT2121OtherAmtsDed[i],
                            new int[0],
                            new[]
                               {
                                   0
                               },
                            new int[0]);
                        T1TaxUtil.CopyExpandableTable(
                            T1Client.T2121OtherHomeExpenses[(int) aT2121.CopyNo],
                            lastYearT2121OtherHomeExpenses[i],
                            new int[0],
                            new[]
                               {
                                   0
                               },
                            new int[0]);
                        // The spouse's last-year CCA tables are the source when both spouse
                        // clients exist, owner group 0 has R[0] of zero and owner group 1 has a
                        // positive R[0]. For example, 0 and 50 pick the spouse tables, while 50
                        // and 50 pick this client's own.
                        if (T1Spouse != null && LastYearSpouse != null && lastYearT2121OwnersField.Group(0).R[0] == 0.0M &&
                            lastYearT2121OwnersField.Group(1).R[0] > 0.0M)
                        {
                            ProFileCCACarryForward(
                                T1Client,
                                T1Client.T2121CCAClass[(int) aT2121.CopyNo],
                                T1Client.T2121CCAAsset[(int) aT2121.CopyNo],
                                lastYearSpouseT2121CCAClass[i],
                                lastYearSpouseT2121CCAAsset[i],
                                LastYearTP1Calc.B[2] > 0,
                                lastYearT2121Field.R[2]);
                        }
                        else
                        {
                            ProFileCCACarryForward(
                                T1Client,
                                T1Client.T2121CCAClass[(int) aT2121.CopyNo],
                                T1Client.T2121CCAAsset[(int) aT2121.CopyNo],
                                lastYearT2121CCAClass[i],
                                lastYearT2121CCAAsset[i],
                                LastYearTP1Calc.B[2] > 0,
                                lastYearT2121Field.R[2]);
                        }

                        // The first and third flags both require client B[1] = 1 and B[0] = 0,
                        // which the filter already guarantees. They differ on client 79: the first
                        // needs 79 > 0, and the third needs 79 = 0 with 80 > 0, so at most one of
                        // them is true. The middle flag needs the fishing flag and a positive
                        // VD358 field 72.
                        DoCCAAutoTransfer(
                            T1Client,
                            T1Client.T2121PartnerCCAClass8[(int) aT2121.CopyNo],
                            lastYearT2121PartnerCCAClass8[i],
                            T1Client.T2121PartnerCCAAuto[(int) aT2121.CopyNo],
                            lastYearT2121PartnerCCAAuto[i],
                            lastYearT2121ClientField.B[1] == 1 && lastYearT2121ClientField[79] > 0.0M && lastYearT2121Field.B[0] == 0,
                            LastYearTP1Calc.B[2] > 0 && lastYearVD358[72] > 0.0M,
                            lastYearT2121ClientField.B[1] == 1 && lastYearT2121ClientField[79] == 0.0M && lastYearT2121ClientField[80] > 0.0M && 
                            lastYearT2121Field.B[0] == 0);
                        DoBusinessComparative(
                            T1Client.T2121Comparative5Year[(int) aT2121.CopyNo],
                            lastYearT2121Comparative5Year[i],
                            lastYearVisible,
                            9,
                            30);
                        // Fishing data and its comparative table are carried only when last year's
                        // TP1Calc.B[2] is positive.
                        if (LastYearTP1Calc.B[2] > 0)
                        {
                            var aTP1Fishing = T1Client.TP1Fishing[(int) aT2121.CopyNo];
                            DoT2121_DoTP1FishingInfo(
                                T1Client,
                                LastYear,
                                aTP1Fishing,
                                i,
                                true);
                            DoBusinessComparative(
                                T1Client.TP1FishingComparative5Year[(int) aT2121.CopyNo],
                                lastYearTP1FishingComparative5Year[i],
                                lastYearVisible,
                                9,
                                30);
                        }
                    }
                    else
                    {
                        // Non-taxpayer branch: the copy at aCopyNo is reused rather than added, so
                        // that copy must already exist. Each group written below is switched to
                        // override change mode before it is touched.
                        var aT2121 = T1Client.T2121[aCopyNo];
                        aT2121.ChangeMode = FieldFlags.User5_Overrride;
                        var lastYearLinkingT5013 = lastYearT2121Field.FindLinkISingle(LastYearT5013Table);
                        TSingleGroup aT5013;
                        ISingleGroup lastYearLinkingRL15;
                        TSingleGroup RL15Table;
                        if (lastYearLinkingT5013 != null)
                        {
                            T1Client.T5013Table.ChangeMode = FieldFlags.User5_Overrride;
                            aT5013 = T1Client.T5013Table.GetBlank();
                            aT5013.B[3] = 1;
                            // Passing the existing copy as the fourth argument lets LinkBusiness
                            // link it to the new T5013 row; its result replaces aT2121.
                            aT2121 = LinkBusiness(aT5013, T1Client.T2121, "T2121", aT2121);
                            lastYearVisible = true;
                            if (LastYearTP1Calc.B[2] > 0)
                            {
                                lastYearLinkingRL15 = lastYearTP1Fishing[i].FindLinkISingle(LastYearRL15Table);
                                if (lastYearLinkingRL15 != null)
                                {
                                    T1Client.RL15Table.ChangeMode = FieldFlags.User5_Overrride;
                                    RL15Table = T1TaxUtil.CreateLink(aT5013, T1Client.RL15Table);
                                    // Here the fishing copy is linked only when an RL15 row was
                                    // created. The T2121 copy is looked up back through the new
                                    // T5013 row, and false is passed as the last argument.
                                    LinkBusinessTP1(
                                        RL15Table,
                                        T1Client.TP1Fishing,
                                        aT5013.FindLinkISingle(T1Client.T2121),
                                        "TP1Fishing",
                                        false);
                                }
                                else
                                {
                                    RL15Table = null;
                                    lastYearLinkingRL15 = null;
                                }
                            }
                            else
                            {
                                RL15Table = null;
                                lastYearLinkingRL15 = null;
                            }

                            TransferT5013Info(
                                T1Client,
                                aT5013,
                                lastYearLinkingT5013,
                                RL15Table,
                                lastYearLinkingRL15,
                                LastYearTP1Calc.B[2] > 0);
                        }

                        // This branch does not call DoT2121_DoT2121Info. It repeats only the year
                        // counter, the B[1] reduction and the client and CEC-client fields, so
                        // strings, the NAICS code, CEC 1 and field 104 are not carried here.
                        aT2121[1] = lastYearT2121Field[2] + 1M;
                        if (lastYearT2121Field.B[1] == 1)
                        {
                            aT2121.B[1] = 1;
                        }
                        else
                        {
                            aT2121.B[1] = 0;
                        }

                        TSingleGroup aT2121Client = T1Client.T2121Client[(int) aT2121.CopyNo];
                        TSingleGroup aT2121CECClient = T1Client.T2121CECClient[(int) aT2121.CopyNo];
                        aT2121Client.ChangeMode = FieldFlags.User5_Overrride;
                        aT2121CECClient.ChangeMode = FieldFlags.User5_Overrride;
                        aT2121.B[4] = 1;
                        lastYearT2121ClientField = lastYearT2121Client[i];
                        lastYearT2121CECClientField = lastYearT2121CECClient[i];
                        // Reserves and the automobile CCA transfer use the same arguments as the
                        // taxpayer branch. The CCA class and asset tables, owners and the
                        // sharesman, other income and other expenses tables are not carried in
                        // this branch.
                        DoReserves(aT2121Client, lastYearT2121Field, lastYearT2121, lastYearT1139, lastYearT801Fishing, i);
                        T1Client.T2121PartnerCCAClass8[(int) aT2121.CopyNo].ChangeMode = FieldFlags.User5_Overrride;
                        T1Client.T2121PartnerCCAAuto[(int) aT2121.CopyNo].ChangeMode = FieldFlags.User5_Overrride;
                        DoCCAAutoTransfer(
                            T1Client,
                            T1Client.T2121PartnerCCAClass8[(int) aT2121.CopyNo],
                            lastYearT2121PartnerCCAClass8[i],
                            T1Client.T2121PartnerCCAAuto[(int) aT2121.CopyNo],
                            lastYearT2121PartnerCCAAuto[i],
                            lastYearT2121Client[i].B[1] == 1 && lastYearT2121Client[i].R[79] > 0.0M &&
                            lastYearT2121Field.B[0] == 0,
                            LastYearTP1Calc.B[2] > 0 && lastYearVD358[72] > 0.0M,
                            lastYearT2121Client[i].B[1] == 1 && lastYearT2121Client[i].R[79] == 0.0M &&
                            lastYearT2121Client[i].R[80] > 0.0M && lastYearT2121Field.B[0] == 0);
                        T1Client.T2121OtherHomeExpenses[(int) aT2121.CopyNo].ChangeMode = FieldFlags.User5_Overrride;
                        T1TaxUtil.CopyExpandableTable(
                            T1Client.T2121OtherHomeExpenses[(int) aT2121.CopyNo],
                            lastYearT2121OtherHomeExpenses[i],
                            new int[0],
                            new[]
                               {
                                   0
                               },
                            new int[0]);
                        if (lastYearT2121Client[i].B[1] == 1)
                        {
                            aT2121Client.B[1] = lastYearT2121Client[i].B[1];
                        }

                        T1Client.T2121OtherAmountsDeductible[(int) aT2121.CopyNo].ChangeMode = FieldFlags.User5_Overrride;
                        T1TaxUtil.CopyExpandableTable(
                            T1Client.T2121OtherAmountsDeductible[(int) aT2121.CopyNo],
                            lastYearT2121OtherAmtsDed[i],
                            new int[0],
                            new[]
                               {
                                   0
                               },
                            new int[0]);
                        // Same field mapping as in DoT2121_DoT2121Info: CEC client 6 to 1,
                        // NCSum(50, 51) to 92, 25 and 26 unchanged, and 40 to 37.
                        aT2121CECClient[1] = lastYearT2121CECClientField[6];
                        aT2121Client[92] = lastYearT2121ClientField.NCSum(50, 51);
                        aT2121Client[25] = lastYearT2121ClientField[25];
                        aT2121Client[26] = lastYearT2121ClientField[26];
                        aT2121Client[37] = lastYearT2121ClientField[40];
                        var aT2121Comparative5Year = T1Client.T2121Comparative5Year[(int) aT2121.CopyNo];
                        aT2121Comparative5Year.ChangeMode = FieldFlags.User5_Overrride;
                        DoBusinessComparative(
                            aT2121Comparative5Year,
                            lastYearT2121Comparative5Year[i],
                            lastYearVisible,
                            9,
                            30);
                        if (LastYearTP1Calc.B[2] > 0)
                        {
                            var aTP1Fishing = T1Client.TP1Fishing[(int) aT2121.CopyNo];
                            // false makes the fishing helper switch its groups to override mode
                            // and skip the taxpayer-only fields 10, 11 and 104.
                            DoT2121_DoTP1FishingInfo(
                                T1Client,
                                LastYear,
                                aTP1Fishing,
                                i,
                                false);
                            var tP1FishingComparative5Year = T1Client.TP1FishingComparative5Year[(int) aT2121.CopyNo];
                            tP1FishingComparative5Year.ChangeMode = FieldFlags.User5_Overrride;
                            DoBusinessComparative(
                                tP1FishingComparative5Year,
                                lastYearTP1FishingComparative5Year[i],
                                lastYearVisible,
                                9,
                                30);
                        }
                    }

                    // Only carried copies advance aCopyNo, so later carried copies in the
                    // non-taxpayer branch fill the gaps left by dropped ones.
                    aCopyNo++;
                }
                else
                {
                    // The dropped copy's combination is removed from the snapshot and from the
                    // client's attachments and checklist at index aCopyNo. Convert.ToInt16 throws
                    // OverflowException above 32767.
                    ASnapShot.DeleteCombination((int) T1Client.T2121.CombinationID, Convert.ToInt16(aCopyNo));
                    T1Client.DeleteCombinationAttachments(T1Client.T2121.CombinationID, aCopyNo);
                    T1Client.DeleteCombinationCheckList((int) T1Client.T2121.CombinationID, Convert.ToInt16(aCopyNo));
                    // Only copies with B[0] = 1 that link to a last-year T1139 row add that row's
                    // field 45 to the total.
                    if (lastYearT2121Field.B[0] == 1)
                    {
                        var lastYearLinkingT1139 = lastYearT2121Field.FindLinkISingle(lastYearT1139);
                        if (lastYearLinkingT1139 != null)
                        {
                            aTotT1SelfEmploy += lastYearLinkingT1139[45];
                        }
                    }
                }

                // The total is assigned on every pass, so after the loop the field holds the sum
                // over all dropped copies. It is zero when none contributed.
                T1Client.T1SelfEmploy[35] = aTotT1SelfEmploy;
            }
        }

        public static void CheckT1164(T12011Client T1Client, T12011Client T1Spouse)
        {
            if (T1Spouse != null)
            {
                for (var i = T1Client.T1164.CopyCount - 1; i >= 0; i--)
                {
                    var aCombinationChanges = T1Spouse.T1164.CombinationChanges(i) & FieldFlags.User1;
                }
            }
        }

        /// <summary>
        /// Carries one last-year T1164 copy with its client, CEC, CEC-client and INV companions
        /// into the new-year groups. The caller supplies groups already aligned to each other.
        /// Besides direct copies, three INV totals are rebuilt from paired last-year field ranges,
        /// each range used only when its guard field is positive.
        /// </summary>
        public static void DoT1164_DoT1164Info(
            T12011Client T1Client,
            TSingleGroup aT1164,
            TSingleGroup aT1164Client,
            TSingleGroup aT1164CEC,
            TSingleGroup aT1164CECClient,
            TSingleGroup aT1164INV,
            ISingleGroup LastYearT1164,
            ISingleGroup LastYearT1164Client,
            ISingleGroup LastYearT1164CEC,
            ISingleGroup LastYearT1164CECClient,
            ISingleGroup LastYearT1164INV,
            int CurrentForm)
        {
            aT1164[3] = LastYearT1164[3];
            // Field 3 is copied as a value on the line above and again among the strings here,
            // along with strings 0 to 4, 23, 25 and 27 to 30.
            T1TaxUtil.CopyStrings(aT1164, LastYearT1164, 0, 1, 2, 3, 4, 23, 25, 27, 28, 29, 30);
            // As for T2121, a non-empty NAICS code in string 24 is copied with a review memo, and
            // an empty one is skipped.
            if (!string.IsNullOrEmpty(LastYearT1164.S[24]))
            {
                aT1164.S[24] = LastYearT1164.S[24];
                aT1164.AppendMemo(
                    OFDType.SingleLine,
                    24,
                    T1Client.ResourceStrings[T12011Main.mstReviewNAICSCode],
                    true);
            }

            // The year counter is last year's field 2 plus one, and B[1] is reduced to 1 or 0.
            // Flags B[2] to B[4] and B[6] to B[8] are copied unchanged, and B[5] is not carried.
            aT1164[1] = LastYearT1164[2] + 1M;
            if (LastYearT1164.B[1] == 1)
            {
                aT1164.B[1] = 1;
            }
            else
            {
                aT1164.B[1] = 0;
            }

            aT1164.B[2] = LastYearT1164.B[2];
            aT1164.B[3] = LastYearT1164.B[3];
            aT1164.B[4] = LastYearT1164.B[4];
            aT1164.B[6] = LastYearT1164.B[6];
            aT1164.B[7] = LastYearT1164.B[7];
            aT1164.B[8] = LastYearT1164.B[8];
            // The last-year values in 102 and 103 land in 84 and 83, in that crossed order.
            aT1164[84] = LastYearT1164[102];
            aT1164[83] = LastYearT1164[103];
            aT1164CEC[1] = LastYearT1164CEC[8];
            aT1164CECClient[1] = LastYearT1164CECClient[6];
            aT1164Client[20] = LastYearT1164Client[40];
            aT1164Client[25] = LastYearT1164Client[25];
            aT1164Client[26] = LastYearT1164Client[26];
            decimal Sum;
            var iPass = 0;
            // Two passes with stride 6. Pass 0 checks field 44 and adds NCSum(39, 41); pass 1
            // checks field 50 and adds NCSum(45, 47). For example, field 44 = 10 and field 50 = 0
            // give only the first range. The total goes to field 39, and is 0 when neither guard
            // is positive.
            for (Sum = 0M; iPass <= 1; iPass++)
            {
                if (LastYearT1164INV[44 + iPass * 6] > 0M)
                {
                    Sum += LastYearT1164INV.NCSum(39 + iPass * 6, 41 + iPass * 6);
                }
            }

            aT1164INV[39] = Sum;
            var secondSum = 0M;
            iPass = 0;
            // The same pattern with stride 30. Guard 134 adds NCSum(129, 131) and guard 164 adds
            // NCSum(159, 161), and the result goes to field 159.
            while (iPass <= 1)
            {
                if (LastYearT1164INV[134 + iPass * 30] > 0M)
                {
                    secondSum += LastYearT1164INV.NCSum(129 + iPass * 30, 131 + iPass * 30);
                }

                iPass++;
            }

            aT1164INV[159] = secondSum;
            int fieldNo;
            // fieldNo runs 45, 51, up to 141, which is seventeen passes. Each pass checks last
            // year's fieldNo + 11 and stores NCSum(fieldNo + 6, fieldNo + 8). For fieldNo = 45, a
            // positive 56 puts NCSum(51, 53) into 45. When the guard is not positive, the new
            // field is left unchanged.
            for (fieldNo = 45; fieldNo <= 141; fieldNo += 6)
            {
                if (LastYearT1164INV[fieldNo + 6 + 5] > 0M)
                {
                    aT1164INV[fieldNo] = LastYearT1164INV.NCSum(fieldNo + 6, fieldNo + 6 + 2);
                }
            }

            // Field 147 lies outside the stepped loop, so it is handled separately: it gets last
            // year's 153 when 158 is positive.
            if (LastYearT1164INV[158] > 0M)
            {
                aT1164INV[147] = LastYearT1164INV[153];
            }
        }

        /// <summary>
        /// Returns true when the code, rounded to the nearest whole number by Convert.ToInt64 (ties
        /// go to the even number), equals any of the fourteen listed values. For example, 409.4
        /// rounds to 409 and matches, while 409.5 rounds to 410 and does not. The loop checks every
        /// entry without stopping early.
        /// </summary>
        public static bool DoT1164_IsObsoleteCode(double code)
        {
            var flag = false;
            var numArray = new[]
                              {
                                  409, 466, 446, 445, 474, 476, 433, 432, 472, 434, 417, 423, 424,
                                  455
                              };
            for (var i = 0; i <= 13; i++)
            {
                if (Convert.ToInt64(code) == numArray[i])
                {
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Returns the group's GroupCount clamped at zero. For example, -1 gives 0 and 3 gives 3.
        /// </summary>
        public static int DoT1164_DoT1164ObsoleteCodes_GetGroupCount(TExpandingGroup aGroup, bool isTP)
        {
            var groupCount = aGroup.GroupCount;
            int count;
            if (groupCount < 0)
            {
                count = 0;
            }
            else
            {
                count = groupCount;
            }

            return count;
        }
    }
}

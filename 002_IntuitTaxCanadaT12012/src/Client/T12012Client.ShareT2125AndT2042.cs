/*
 * Copies field values and field flags between the client's and the spouse's copies of the same
 * business record (T776, T2125 or T2042 copy ACopyNo), and fills or resets stub groups from a
 * source group. Each Share method first picks which return goes first in every StructUtil call.
 * That is the spouse when the spouse's copy has bit 64 set in CombinationChanges or, for T2125 and
 * T2042, is linked to an entry in T5013Table; otherwise it is the client. The method then shares
 * the owner lists through ShareBusiness_ShareOwners and shares fixed lists of string, value and
 * byte indexes. The two StubBusiness methods either copy a Source group into the stubs and mark
 * each copied field with Flag1, or strip those marks when there is no source.
 */
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// Shares one T776 copy: the owner rows first, then string fields 6, 7, 8 and 14, thirteen
        /// value fields, and bytes 0, 1 and 3. Byte 2 is not shared here.
        /// </summary>
        public static void ShareBusiness_ShareT776(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo, int OwnerCount)
        {
            // T1MaxChanges is passed as the first group to every StructUtil call below, and
            // T1PartMaxChanges as the second.
            T12012Client T1MaxChanges;
            T12012Client T1PartMaxChanges;

            // The spouse goes first only when it exists and its copy has bit 64 in
            // CombinationChanges. In every other case the client goes first.
            if (T1Spouse != null && (T1Spouse.T776.CombinationChanges(ACopyNo) & (FieldFlags)64) != 0)
            {
                T1MaxChanges = T1Spouse;
                T1PartMaxChanges = T1Client;
            }
            else
            {
                T1MaxChanges = T1Client;
                T1PartMaxChanges = T1Spouse;
            }

            var T776_MaxChangesClient = T1MaxChanges.T776[ACopyNo];
            var T776_PartMaxChangesClient = T1PartMaxChanges.T776[ACopyNo];

            // Owners are shared before the form's own fields, with OwnerCount passed through
            // unchanged.
            ShareBusiness_ShareOwners(T1MaxChanges.T776Owners[ACopyNo], T1PartMaxChanges.T776Owners[ACopyNo], OwnerCount);
            StructUtil.ShareStringList(T776_MaxChangesClient, T776_PartMaxChangesClient, new short[] { 6, 7, 8, 14 });
            StructUtil.ShareValueList(T776_MaxChangesClient, T776_PartMaxChangesClient, new short[] { 30, 32, 33, 35, 37, 39, 41, 45, 47, 49, 51, 53, 55 });
            StructUtil.Share2Bytes(T776_MaxChangesClient, 0, T776_PartMaxChangesClient, 0);
            StructUtil.Share2Bytes(T776_MaxChangesClient, 1, T776_PartMaxChangesClient, 1);
            StructUtil.Share2Bytes(T776_MaxChangesClient, 3, T776_PartMaxChangesClient, 3);
        }

        /// <summary>
        /// The caller supplies the first-period index lists, split by whether a T5013 link applies.
        /// Each row of T2125TransferWithT5013StringArray pairs a T2125 string index (column 0) with
        /// a T5013 string index (column 1).
        /// </summary>
        public static void ShareBusiness_ShareT2125(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo, short[,] T2125TransferWithT5013StringArray, short[] T2125FirstPeriodStringArrayWithT5013, short[] T2125FirstPeriodStringArray, short[] T2125FirstPeriodStringArrayNoT5013, int OwnerCount)
        {
            // The two lists are the same except that the header list also holds indexes 10 and 13.
            // Both go to ShareValueList: the header list when B[1] is below 3, the stub list
            // otherwise.
            short[] T2125HeaderStringArray = new short[] { 5, 6, 7, 10, 13, 14, 15, 16, 17, 19, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 34, 35, 36, 37, 38, 39, 40, 41, 47, 54, 56, 57, 58, 61, 62, 63, 64, 66, 67, 68, 71, 76, 81, 83 };
            short[] T2125StubStringArray = new short[] { 5, 6, 7, 14, 15, 16, 17, 19, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 34, 35, 36, 37, 38, 39, 40, 41, 47, 54, 56, 57, 58, 61, 62, 63, 64, 66, 67, 68, 71, 76, 81, 83 };

            T12012Client T1MaxChanges;
            T12012Client T1PartMaxChanges;

            // Unlike T776, a spouse copy that is linked into the spouse's T5013Table also makes
            // the spouse go first, even when bit 64 is clear.
            if (T1Spouse != null && ((T1Spouse.T2125.CombinationChanges(ACopyNo) & (FieldFlags)64) != 0 || T1Spouse.T2125[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
            {
                T1MaxChanges = T1Spouse;
                T1PartMaxChanges = T1Client;
            }
            else
            {
                T1MaxChanges = T1Client;
                T1PartMaxChanges = T1Spouse;
            }

            var T2125_MaxChangesClient = T1MaxChanges.T2125[ACopyNo];
            var T2125_PartMaxChangesClient = T1PartMaxChanges.T2125[ACopyNo];

            ShareBusiness_ShareOwners(T1MaxChanges.T2125Owners[ACopyNo], T1PartMaxChanges.T2125Owners[ACopyNo], OwnerCount);

            // Bytes 0 and 1 are shared before anything reads B[1], so the two B[1] < 3 tests below
            // are made after this sharing.
            for (int i = 0; i <= 1; i++)
                StructUtil.Share2Bytes(T2125_MaxChangesClient, i, T2125_PartMaxChangesClient, i);

            // Byte 1 below 3 selects the first-period handling. A value of 3 is the state the
            // StubBusiness methods test for with ClientStub.B[1] == 3.
            if (T2125_MaxChangesClient.B[1] < 3)
            {
                // With byte 3 at zero, Flag0 and Flag1 are masked off every T5013-dependent string
                // in both copies, and then the plain first-period strings are shared.
                if (T2125_MaxChangesClient.PeekB(3) == 0)
                {
                    for (int i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                        T2125_MaxChangesClient.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    // The second copy is null-checked here and in the other flag loops, so a
                    // missing second copy only skips its flag updates.
                    if (T2125_PartMaxChangesClient != null)
                    {
                        for (int i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                            T2125_PartMaxChangesClient.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    }

                    StructUtil.ShareStringList(T2125_MaxChangesClient, T2125_PartMaxChangesClient, T2125FirstPeriodStringArray);
                }
                else
                {
                    // With byte 3 nonzero, only the strings that do not depend on T5013 are
                    // shared, and the rest may then be filled from the linked T5013 group.
                    StructUtil.ShareStringList(T2125_MaxChangesClient, T2125_PartMaxChangesClient, T2125FirstPeriodStringArrayNoT5013);

                    // The first copy's link is tried first, then the second copy's. The group
                    // found supplies the values for both copies.
                    var T5013LinkedGroup = T2125_MaxChangesClient.FindLinkSingle(T1MaxChanges.T5013Table);
                    if (T5013LinkedGroup == null)
                        T5013LinkedGroup = T2125_PartMaxChangesClient.FindLinkSingle(T1PartMaxChanges.T5013Table);
                    // When neither copy is linked, the T5013-dependent strings keep their current
                    // values and flags.
                    if (T5013LinkedGroup != null)
                    {
                        // The mask ~0 keeps every existing bit, so this only ORs in Flag1 on each
                        // T5013-dependent string.
                        for (int i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                            T2125_MaxChangesClient.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(FieldFlags)0, FieldFlags.Flag1);
                        if (T2125_PartMaxChangesClient != null)
                        {
                            for (int i = 0; i <= T2125FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                                T2125_PartMaxChangesClient.AndOrSF(T2125FirstPeriodStringArrayWithT5013[i], ~(FieldFlags)0, FieldFlags.Flag1);
                        }
                        // For each row, the linked group's string and string flags at column 1 are
                        // written into both copies at column 0. For example, a row {20, 4} puts
                        // S[4] and SF[4] of the T5013 group into string 20.
                        for (int i = 0; i <= T2125TransferWithT5013StringArray.GetUpperBound(0); i++)
                            StructUtil.Spouse2Strings(T2125_MaxChangesClient, T2125_PartMaxChangesClient, T2125TransferWithT5013StringArray[i, 0], T5013LinkedGroup.S[T2125TransferWithT5013StringArray[i, 1]], T5013LinkedGroup.SF[T2125TransferWithT5013StringArray[i, 1]]);
                    }
                }
            }

            // Tested again because the first block never changes B[1]. A value of 3 or more falls
            // through to the shorter stub value list.
            if (T2125_MaxChangesClient.B[1] < 3)
            {
                StructUtil.ShareValueList(T2125_MaxChangesClient, T2125_PartMaxChangesClient, T2125HeaderStringArray);

                if (T2125_MaxChangesClient.PeekB(3) == 0)
                {
                    // Byte 4 is shared before its flags are read, so the Flag6 test sees the value
                    // after sharing.
                    StructUtil.Share2Bytes(T2125_MaxChangesClient, 4, T2125_PartMaxChangesClient, 4);
                    // When byte 4 carries Flag6, byte 2 is set by rules. If B[4] is 1, byte 2
                    // becomes 2. Otherwise, if it already holds 2, it is reset to 0. Otherwise, if
                    // the two copies differ, it is shared. If the copies already agree and hold
                    // something other than 2, nothing happens.
                    if ((T2125_MaxChangesClient.BF[4] & FieldFlags.Flag6) == FieldFlags.Flag6)
                    {
                        if (T2125_MaxChangesClient.B[4] == 1)
                        {
                            StructUtil.Spouse2Bytes(T2125_MaxChangesClient, T2125_PartMaxChangesClient, 2, 2);
                            // Each return here only skips the rest of this if-chain, because
                            // nothing follows it in the method.
                            return;
                        }

                        if (T2125_MaxChangesClient.PeekB(2) == 2)
                        {
                            StructUtil.Spouse2Bytes(T2125_MaxChangesClient, T2125_PartMaxChangesClient, 2, 0);
                            return;
                        }

                        if (T2125_MaxChangesClient.PeekB(2) != T2125_PartMaxChangesClient.PeekB(2))
                        {
                            StructUtil.Share2Bytes(T2125_MaxChangesClient, 2, T2125_PartMaxChangesClient, 2);
                            return;
                        }
                    }
                    else
                    {
                        // Without Flag6 on byte 4, byte 2 is shared like any other byte.
                        StructUtil.Share2Bytes(T2125_MaxChangesClient, 2, T2125_PartMaxChangesClient, 2);
                    }
                }
            }
            else
            {
                // Byte 1 at 3 or more shares only the stub value list, skipping strings, byte 2
                // and byte 4.
                StructUtil.ShareValueList(T2125_MaxChangesClient, T2125_PartMaxChangesClient, T2125StubStringArray);
            }
        }

        /// <summary>
        /// Sizes both owner groups to OwnerCount. Then, when Source exists and ClientStub.B[1] is
        /// 3, copies Source into the stubs and marks each copied field with Flag1. In any other
        /// case it removes the Flag0/Flag1 marks (Flag2 on the byte flags) without touching values.
        /// SpouseStub and SpouseOwners may be null, and then only the client side changes.
        /// </summary>
        public static void ShareBusiness_StubBusiness(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup Source, TSingleGroup ClientStub, TSingleGroup SpouseStub, TExpandingGroup SourceOwners, TExpandingGroup ClientOwners, TExpandingGroup SpouseOwners, short[] FirstPeriodStringArray, TBusinessFormType BusinessFormType, int OwnerCount)
        {
            // Resizing comes first so the owner loops below walk the new count. For example,
            // OwnerCount 4 visits rows 3 and 2. A count of 2 or less visits none, and rows 0 and 1
            // are never touched here.
            ClientOwners.GroupCount = OwnerCount;
            if (SpouseOwners != null)
                SpouseOwners.GroupCount = OwnerCount;

            if (Source != null && ClientStub.B[1] == 3)
            {
                int J;
                // Flag1 is ORed onto each first-period string before Spouse2Strings writes
                // Source's value and flags into both stubs.
                for (int i = 0; i <= FirstPeriodStringArray.GetUpperBound(0); i++)
                {
                    J = FirstPeriodStringArray[i];
                    ClientStub.AndOrSF(J, ~(FieldFlags)0, FieldFlags.Flag1);
                    if (SpouseStub != null)
                        SpouseStub.AndOrSF(J, ~(FieldFlags)0, FieldFlags.Flag1);
                    StructUtil.Spouse2Strings(ClientStub, SpouseStub, J, Source.S[J], Source.SF[J]);
                }

                // A BusinessFormType of 0 (the enum's zero value) is the only case that copies
                // byte 2 from Source.
                if (BusinessFormType == 0)
                {
                    ClientStub.AndOrBF(2, ~(FieldFlags)0, FieldFlags.Flag1);
                    if (SpouseStub != null)
                        SpouseStub.AndOrBF(2, ~(FieldFlags)0, FieldFlags.Flag1);
                    StructUtil.Spouse2Bytes(ClientStub, SpouseStub, 2, Source.B[2]);
                }

                if (BusinessFormType == TBusinessFormType.btT1164)
                {
                    // For btT1164, bytes 2 to 5 and values 4 to 6 are flagged and copied. Values
                    // are read through Source's indexer.
                    for (int i = 2; i <= 5; i++) // T1164
                    {
                        ClientStub.BF[i] |= FieldFlags.Flag1;
                        if (SpouseStub != null)
                            SpouseStub.BF[i] |= FieldFlags.Flag1;
                        StructUtil.Spouse2Bytes(ClientStub, SpouseStub, i, Source.B[i]);
                    }

                    for (int i = 4; i <= 6; i++)
                    {
                        ClientStub.RF[i] |= FieldFlags.Flag1;
                        if (SpouseStub != null)
                            SpouseStub.RF[i] |= FieldFlags.Flag1;
                        StructUtil.Spouse2Values(ClientStub, SpouseStub, i, Source[i]);
                    }
                }

                // Rows run from the last one down to index 2. Strings 0 to 3 and value 0 of each
                // row are flagged. The strings are copied only inside the SpouseOwners check,
                // while value 0 is always copied.
                for (int i = ClientOwners.GroupCount - 1; i >= 2; i--)
                {
                    ((TSingleGroup)ClientOwners[i]).AndOrSFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags)0, FieldFlags.Flag1);
                    ((TSingleGroup)ClientOwners[i]).AndOrRF(0, ~(FieldFlags)0, FieldFlags.Flag1);
                    // Debug is switched off and on again around each owner row. The T5013-link
                    // variant below does this once around the whole loop instead.
                    CalcDebug.SetDebug(T1Client, T1Spouse, false);
                    if (SpouseOwners != null)
                    {
                        ((TSingleGroup)SpouseOwners[i]).AndOrSFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags)0, FieldFlags.Flag1);
                        ((TSingleGroup)SpouseOwners[i]).AndOrRF(0, ~(FieldFlags)0, FieldFlags.Flag1);
                        for (int j = 0; j <= 3; j++)
                            StructUtil.Spouse2Strings((TSingleGroup)ClientOwners[i], (TSingleGroup)SpouseOwners[i], j, ((TSingleGroup)SourceOwners[i]).S[j], ((TSingleGroup)SourceOwners[i]).SF[j]);
                    }

                    // This overload takes the whole SpouseOwners group and the row index rather
                    // than a single spouse row.
                    StructUtil.Spouse2Values((TSingleGroup)ClientOwners[i], SpouseOwners, i, 0, ((TSingleGroup)SourceOwners[i]).R[0]);
                    CalcDebug.SetDebug(T1Client, T1Spouse, true);
                }
            }
            else
            {
                // This path runs when there is no Source or ClientStub.B[1] is not 3. It strips
                // the copy marks but leaves the stored values as they are.
                int J;
                for (int i = 0; i <= FirstPeriodStringArray.GetUpperBound(0); i++)
                {
                    J = FirstPeriodStringArray[i];
                    ClientStub.AndOrSF(J, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    if (SpouseStub != null)
                        SpouseStub.AndOrSF(J, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                }

                // Flag2 on byte 1 is cleared for every form type. Byte 2 loses Flag0 and Flag1
                // only for form type 0.
                ClientStub.AndOrBF(1, ~FieldFlags.Flag2, 0);
                if (BusinessFormType == 0)
                    ClientStub.AndOrBF(2, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                if (SpouseStub != null)
                {
                    SpouseStub.AndOrBF(1, ~FieldFlags.Flag2, 0);
                    if (BusinessFormType == 0)
                        SpouseStub.AndOrBF(2, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                }

                if (BusinessFormType == TBusinessFormType.btT1164)
                {
                    for (int i = 2; i <= 5; i++) // T1164
                    {
                        // Only the byte flags are cleared for btT1164. The value flags 4 to 6 are
                        // left alone here, unlike in the T5013-link variant.
                        ClientStub.BF[i] &= ~FieldFlags.Flag2;
                        if (SpouseStub != null)
                            SpouseStub.BF[i] &= ~FieldFlags.Flag2;
                    }
                }

                // Uses the same row range as the fill branch, from GroupCount - 1 down to 2.
                for (int i = ClientOwners.GroupCount - 1; i >= 2; i--)
                {
                    ((TSingleGroup)ClientOwners[i]).AndOrSFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    ((TSingleGroup)ClientOwners[i]).AndOrRF(0, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    if (SpouseOwners != null)
                    {
                        ((TSingleGroup)SpouseOwners[i]).AndOrSFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                        ((TSingleGroup)SpouseOwners[i]).AndOrRF(0, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    }
                }
            }
        }

        /// <summary>
        /// Behaves like ShareBusiness_StubBusiness with three differences. Debug is toggled once
        /// around the owner loop. When clearing, each stub picks its own string list by its byte 3.
        /// Clearing also drops Flag2 from value flags 4 to 6 for btT1164.
        /// </summary>
        public static void ShareBusiness_StubBusinessWithT5013Links(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup Source, TSingleGroup ClientStub, TSingleGroup SpouseStub, TExpandingGroup SourceOwners, TExpandingGroup ClientOwners, TExpandingGroup SpouseOwners, short[] FirstPeriodStringArray, short[] FirstPeriodStringArrayNoT5013, TBusinessFormType BusinessFormType, int OwnerCount)
        {
            ClientOwners.GroupCount = OwnerCount;
            if (SpouseOwners != null)
                SpouseOwners.GroupCount = OwnerCount;

            if (Source != null && ClientStub.B[1] == 3)
            {
                int J;
                for (int i = 0; i <= FirstPeriodStringArray.GetUpperBound(0); i++)
                {
                    J = FirstPeriodStringArray[i];
                    ClientStub.AndOrSF(J, ~(FieldFlags)0, FieldFlags.Flag1);
                    if (SpouseStub != null)
                        SpouseStub.AndOrSF(J, ~(FieldFlags)0, FieldFlags.Flag1);
                    StructUtil.Spouse2Strings(ClientStub, SpouseStub, J, Source.S[J], Source.SF[J]);
                }
                if (BusinessFormType == 0)
                {
                    ClientStub.AndOrBF(2, ~(FieldFlags)0, FieldFlags.Flag1);
                    if (SpouseStub != null)
                        SpouseStub.AndOrBF(2, ~(FieldFlags)0, FieldFlags.Flag1);
                    StructUtil.Spouse2Bytes(ClientStub, SpouseStub, 2, Source.B[2]);
                }

                if (BusinessFormType == TBusinessFormType.btT1164)
                {
                    for (int i = 2; i <= 5; i++) // T1164
                    {
                        ClientStub.BF[i] |= FieldFlags.Flag1;
                        if (SpouseStub != null)
                            SpouseStub.BF[i] |= FieldFlags.Flag1;
                        StructUtil.Spouse2Bytes(ClientStub, SpouseStub, i, Source.B[i]);
                    }

                    for (int i = 4; i <= 6; i++)
                    {
                        ClientStub.RF[i] |= FieldFlags.Flag1;
                        if (SpouseStub != null)
                            SpouseStub.RF[i] |= FieldFlags.Flag1;
                        StructUtil.Spouse2Values(ClientStub, SpouseStub, i, Source[i]);
                    }
                }

                // Debug stays off for all owner rows and is switched back on once after the loop.
                CalcDebug.SetDebug(T1Client, T1Spouse, false);
                for (int i = ClientOwners.GroupCount - 1; i >= 2; i--)
                {
                    ((TSingleGroup)ClientOwners[i]).AndOrSFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags)0, FieldFlags.Flag1);
                    ((TSingleGroup)ClientOwners[i]).AndOrRF(0, ~(FieldFlags)0, FieldFlags.Flag1);
                    if (SpouseOwners != null)
                    {
                        ((TSingleGroup)SpouseOwners[i]).AndOrSFList(new int[] { 0, 1, 2, 3 }, ~(FieldFlags)0, FieldFlags.Flag1);
                        ((TSingleGroup)SpouseOwners[i]).AndOrRF(0, ~(FieldFlags)0, FieldFlags.Flag1);
                        for (int j = 0; j <= 3; j++)
                            StructUtil.Spouse2Strings((TSingleGroup)ClientOwners[i], (TSingleGroup)SpouseOwners[i], j, ((TSingleGroup)SourceOwners[i]).S[j], ((TSingleGroup)SourceOwners[i]).SF[j]);
                    }

                    // Value 0 of each row is copied even when there are no spouse owners, in the
                    // same way as the non-link variant.
                    StructUtil.Spouse2Values((TSingleGroup)ClientOwners[i], SpouseOwners, i, 0, ((TSingleGroup)SourceOwners[i]).R[0]);
                }
                CalcDebug.SetDebug(T1Client, T1Spouse, true);
            }
            else
            {
                int J;
                // A stub whose byte 3 is zero clears the full first-period list. Otherwise only
                // the no-T5013 list is cleared, so T5013-filled strings keep their Flag1.
                if (ClientStub.PeekB(3) == 0)
                {
                    for (int i = 0; i <= FirstPeriodStringArray.GetUpperBound(0); i++)
                    {
                        J = FirstPeriodStringArray[i];
                        ClientStub.AndOrSF(J, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    }
                }
                else
                {
                    for (int i = 0; i <= FirstPeriodStringArrayNoT5013.GetUpperBound(0); i++)
                    {
                        J = FirstPeriodStringArrayNoT5013[i];
                        ClientStub.AndOrSF(J, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    }
                }

                if (SpouseStub != null)
                {
                    // The spouse stub is judged by its own byte 3, so the two stubs may clear
                    // different lists.
                    if (SpouseStub.PeekB(3) == 0)
                    {
                        for (int i = 0; i <= FirstPeriodStringArray.GetUpperBound(0); i++)
                        {
                            J = FirstPeriodStringArray[i];
                            SpouseStub.AndOrSF(J, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                        }
                    }
                    else
                    {
                        for (int i = 0; i <= FirstPeriodStringArrayNoT5013.GetUpperBound(0); i++)
                        {
                            J = FirstPeriodStringArrayNoT5013[i];
                            SpouseStub.AndOrSF(J, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                        }
                    }
                }

                // The byte-flag clearing from here down to the T1164 byte loop matches
                // ShareBusiness_StubBusiness.
                ClientStub.AndOrBF(1, ~FieldFlags.Flag2, 0);
                if (BusinessFormType == 0)
                    ClientStub.AndOrBF(2, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                if (SpouseStub != null)
                {
                    SpouseStub.AndOrBF(1, ~FieldFlags.Flag2, 0);
                    if (BusinessFormType == 0)
                        SpouseStub.AndOrBF(2, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                }

                if (BusinessFormType == TBusinessFormType.btT1164)
                {
                    for (int i = 2; i <= 5; i++) // T1164
                    {
                        ClientStub.BF[i] &= ~FieldFlags.Flag2;
                        if (SpouseStub != null) 
                            SpouseStub.BF[i] &= ~FieldFlags.Flag2;
                    }

                    // Value flags 4 to 6 also lose Flag2 for btT1164. This pairs with the values
                    // that the fill branch copies for that form type.
                    for (int i = 4; i <= 6; i++)
                    {
                        ClientStub.RF[i] &= ~FieldFlags.Flag2;
                        if (SpouseStub != null)
                            SpouseStub.RF[i] &= ~FieldFlags.Flag2;
                    }
                }

                // Owner rows from 2 upward lose Flag0 and Flag1 on strings 0 to 3 and value 0.
                // Their values stay as they are.
                for (int i = ClientOwners.GroupCount - 1; i >= 2; i--)
                {
                    ((TSingleGroup) ClientOwners[i]).AndOrSFList(new int[] {0, 1, 2, 3}, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    ((TSingleGroup) ClientOwners[i]).AndOrRF(0, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    if (SpouseOwners != null)
                    {
                        ((TSingleGroup) SpouseOwners[i]).AndOrSFList(new int[] {0, 1, 2, 3}, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                        ((TSingleGroup) SpouseOwners[i]).AndOrRF(0, ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as ShareBusiness_ShareT2125. It shares bytes 0 to 2 instead of
        /// 0 to 1, reads byte 3 with the B indexer rather than PeekB, and has no byte 4 or byte 2
        /// rules. Only the header values are shared, and only when B[1] is below 3.
        /// </summary>
        public static void ShareBusiness_ShareT2042(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo, short[] T2042FirstPeriodStringArray, short[] T2042FirstPeriodStringArrayNoT5013, short[] T2042FirstPeriodStringArrayWithT5013, short[,] T2042TransferWithT5013StringArray, int OwnerCount)
        {
            // Passed to ShareValueList only, and only when byte 1 of the first copy is below 3.
            short[] T2042HeaderStringArray = new short[] { 3, 4, 10, 11, 12, 13, 14, 15, 16, 17, 18, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 45, 46, 47, 48, 49, 50, 51, 52, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 103, 104, 105, 125, 128 };

            T12012Client T1MaxChanges;
            T12012Client T1PartMaxChanges;

            // The spouse goes first when bit 64 is set in its combination changes or when its copy
            // is linked into its own T5013Table.
            if (T1Spouse != null && ((T1Spouse.T2042.CombinationChanges(ACopyNo) & (FieldFlags)64) != 0 || T1Spouse.T2042[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null))
            {
                T1MaxChanges = T1Spouse;
                T1PartMaxChanges = T1Client;
            }
            else
            {
                T1MaxChanges = T1Client;
                T1PartMaxChanges = T1Spouse;
            }

            var T2042_MaxChangesClient = T1MaxChanges.T2042[ACopyNo];
            var T2042_PartMaxChangesClient = T1PartMaxChanges.T2042[ACopyNo];

            ShareBusiness_ShareOwners(T1MaxChanges.T2042Owners[ACopyNo], T1PartMaxChanges.T2042Owners[ACopyNo], OwnerCount);

            // Bytes 0, 1 and 2 are all shared up front, so byte 2 gets no separate rules as it
            // does in T2125.
            for (int i = 0; i <= 2; i++)
                StructUtil.Share2Bytes(T2042_MaxChangesClient, i, T2042_PartMaxChangesClient, i);

            if (T2042_MaxChangesClient.B[1] < 3)
            {
                // Zero in byte 3 clears Flag0 and Flag1 on the T5013-dependent strings of both
                // copies, then shares the plain first-period strings.
                if (T2042_MaxChangesClient.B[3] == 0)
                {
                    for (int i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                        T2042_MaxChangesClient.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    if (T2042_PartMaxChangesClient != null)
                    {
                        for (int i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                            T2042_PartMaxChangesClient.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(FieldFlags.Flag1 | FieldFlags.Flag0), 0);
                    }

                    StructUtil.ShareStringList(T2042_MaxChangesClient, T2042_PartMaxChangesClient, T2042FirstPeriodStringArray);
                }
                else
                {
                    // Nonzero byte 3 shares only the strings not tied to T5013, then tries to fill
                    // the rest from a linked T5013 group.
                    StructUtil.ShareStringList(T2042_MaxChangesClient, T2042_PartMaxChangesClient, T2042FirstPeriodStringArrayNoT5013);

                    // The first copy's link is preferred, and the second copy's link is used only
                    // when the first has none.
                    var T5013LinkedGroup = T2042_MaxChangesClient.FindLinkSingle(T1MaxChanges.T5013Table);
                    if (T5013LinkedGroup == null)
                        T5013LinkedGroup = T2042_PartMaxChangesClient.FindLinkSingle(T1PartMaxChanges.T5013Table);
                    if (T5013LinkedGroup != null)
                    {
                        for (int i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                            T2042_MaxChangesClient.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(FieldFlags)0, FieldFlags.Flag1);
                        if (T2042_PartMaxChangesClient != null)
                        {
                            for (int i = 0; i <= T2042FirstPeriodStringArrayWithT5013.GetUpperBound(0); i++)
                                T2042_PartMaxChangesClient.AndOrSF(T2042FirstPeriodStringArrayWithT5013[i], ~(FieldFlags)0, FieldFlags.Flag1);
                        }
                        // Each row maps a T2042 string index (column 0) to a T5013 string index
                        // (column 1). Value and flags are written into both copies.
                        for (int i = 0; i <= T2042TransferWithT5013StringArray.GetUpperBound(0); i++)
                            StructUtil.Spouse2Strings(T2042_MaxChangesClient, T2042_PartMaxChangesClient, T2042TransferWithT5013StringArray[i, 0], T5013LinkedGroup.S[T2042TransferWithT5013StringArray[i, 1]], T5013LinkedGroup.SF[T2042TransferWithT5013StringArray[i, 1]]);
                    }
                }
            }

            // When byte 1 is 3 or more, nothing beyond the owners and bytes 0 to 2 is shared for
            // T2042.
            if (T2042_MaxChangesClient.B[1] < 3)
            {
                StructUtil.ShareValueList(T2042_MaxChangesClient, T2042_PartMaxChangesClient, T2042HeaderStringArray);
            }
        }
    }
}

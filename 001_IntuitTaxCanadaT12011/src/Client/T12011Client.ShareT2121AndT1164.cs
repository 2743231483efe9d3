/*
 * Shares business-form data for one copy number between a client and a spouse. Each method first
 * picks which of the two is the source, shares the owner rows, then shares bytes, strings and
 * values field by field between the matching groups. Byte 1 of the source group selects the
 * first-period string and value lists when it is below 3, and the later-period ones otherwise. The
 * T2121 path can also pull strings from a linked T5013 group and set or clear field flags. The
 * T1164 path crosses over the first two owners' strings between the couple.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Util;
    using ProFileTL.Client;
    using ProFileTL.Field;

    public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
    {
        public static void ShareBusiness_ShareT2121(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, short[] T2121FirstPeriodStringArray, short[] T2121FirstPeriodStringArrayNoT5013, short[] T2121FirstPeriodStringArrayWithT5013, short[,] T2121TransferWithT5013StringArray, int OwnerCount)
        {
            T12011Client targetClient = null;
            T12011Client sourceClient = null;
            TSingleGroup sourceGroup = null;
            TSingleGroup targetGroup = null;
            TSingleGroup t5013Group = null;
            short[] firstPeriodValues = new short[] {
                11, 12, 13, 14, 15, 20, 21, 22, 23, 24, 25, 26, 27, 29, 31, 32,
                33, 34, 35, 37, 80, 81, 82, 102, 104, 105, 106, 108, 109, 110
            };
            short[] laterPeriodValues = new short[] {
                11, 12, 13, 14, 15, 20, 21, 22, 23, 24, 25, 26, 27, 29, 31, 32,
                33, 34, 35, 37, 80, 81, 82, 102, 104, 105, 106, 108, 109, 110
            };
            // The spouse becomes the source when bit 0x40 is set in CombinationChanges for its
            // copy, or when that copy is already linked to a T5013 group. The null test comes
            // first, so a missing spouse makes T1Client the source.
            if ((T1Spouse != null) && (((T1Spouse.T2121.CombinationChanges(ACopyNo) & 0x40) != 0) || (T1Spouse.T2121[ACopyNo].FindLinkSingle(T1Spouse.T5013Table) != null)))
            {
                sourceClient = T1Spouse;
                targetClient = T1Client;
            }
            else
            {
                sourceClient = T1Client;
                targetClient = T1Spouse;
            }
            sourceGroup = sourceClient.T2121[ACopyNo];
            targetGroup = targetClient.T2121[ACopyNo];
            // Owner rows are shared in the chosen direction before any group field is touched.
            ShareBusiness_ShareOwners(sourceClient.T2121Owners[ACopyNo], targetClient.T2121Owners[ACopyNo], OwnerCount);
            int i = 0;
            while (i <= 1)
            {
                StructUtil.Share2Bytes(sourceGroup, i, targetGroup, i);
                i++;
            }
            // Bytes 0 and 1 were shared just above, and byte 1 now selects the path. For example,
            // a value of 2 takes the first-period branch, while 3 or more skips all string work.
            if (sourceGroup.B[1] < 3)
            {
                // With byte 3 zero, no T5013 transfer applies. AND mask -4 clears the two lowest
                // flag bits of each T5013-fed field on both groups, OR 0 adds nothing, and then
                // the plain first-period strings are shared.
                if (sourceGroup.B[3] == 0)
                {
                    i = 0;
                    while (i <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0))
                    {
                        sourceGroup.AndOrSF((short) T2121FirstPeriodStringArrayWithT5013[i], unchecked((FieldFlags) (-4)), (FieldFlags) 0);
                        i++;
                    }
                    if (targetGroup != null)
                    {
                        i = 0;
                        while (i <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0))
                        {
                            targetGroup.AndOrSF((short) T2121FirstPeriodStringArrayWithT5013[i], unchecked((FieldFlags) (-4)), (FieldFlags) 0);
                            i++;
                        }
                    }
                    StructUtil.ShareStringList(sourceGroup, targetGroup, T2121FirstPeriodStringArray);
                }
                else
                {
                    StructUtil.ShareStringList(sourceGroup, targetGroup, T2121FirstPeriodStringArrayNoT5013);
                    // The linked T5013 group is looked up on the source first and falls back to
                    // the target's link, so either spouse's link can feed the transfer.
                    t5013Group = sourceGroup.FindLinkSingle(sourceClient.T5013Table);
                    if (t5013Group == null)
                    {
                        t5013Group = targetGroup.FindLinkSingle(targetClient.T5013Table);
                    }
                    // If neither side has a link, only the no-T5013 string list is shared and the
                    // flags stay as they were.
                    if (t5013Group != null)
                    {
                        i = 0;
                        while (i <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0))
                        {
                            // AND mask -1 keeps every existing flag bit, and OR 2 sets bit 1 on
                            // each T5013-fed field of both groups.
                            sourceGroup.AndOrSF((short) T2121FirstPeriodStringArrayWithT5013[i], unchecked((FieldFlags) (-1)), (FieldFlags) 2);
                            i++;
                        }
                        if (targetGroup != null)
                        {
                            i = 0;
                            while (i <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0))
                            {
                                targetGroup.AndOrSF((short) T2121FirstPeriodStringArrayWithT5013[i], unchecked((FieldFlags) (-1)), (FieldFlags) 2);
                                i++;
                            }
                        }
                        i = 0;
                        // Each row of the two-column table pairs a T2121 string field (column 0)
                        // with a T5013 field (column 1). For a row {a, b}, Spouse2Strings gets
                        // field a together with t5013Group.S[b] and its flags SF[b].
                        // GetUpperBound(0) is the last row index, so an empty table skips the
                        // loop.
                        while (i <= T2121TransferWithT5013StringArray.GetUpperBound(0))
                        {
                            StructUtil.Spouse2Strings(sourceGroup, targetGroup, T2121TransferWithT5013StringArray[i, 0], t5013Group.S[T2121TransferWithT5013StringArray[i, 1]], t5013Group.SF[T2121TransferWithT5013StringArray[i, 1]]);
                            i++;
                        }
                    }
                }
            }
            // Value fields are shared last, with the list chosen by the same byte 1 test.
            if (sourceGroup.B[1] < 3)
            {
                StructUtil.ShareValueList(sourceGroup, targetGroup, firstPeriodValues);
            }
            else
            {
                StructUtil.ShareValueList(sourceGroup, targetGroup, laterPeriodValues);
            }
        }

        /// <summary>
        /// Unlike the T2121 method, this one dereferences T1Spouse before any null test, so both
        /// clients must be non-null.
        /// </summary>
        public static void ShareBusiness_ShareT1164(T12011Client T1Client, T12011Client T1Spouse, int ACopyNo, short[] T1164FirstPeriodStringArray, int OwnerCount)
        {
            int ownerIndex;
            T12011Client targetClient = null;
            T12011Client sourceClient = null;
            TSingleGroup grThis = null;
            TSingleGroup grOther = null;
            short[] firstPeriodValues = new short[] {
                121, 11, 12, 13, 14, 15, 16, 17, 18, 19, 122, 20, 40, 41, 42, 43,
                44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 123, 60,
                61, 62, 63, 64, 5, 6, 70, 71, 72, 73, 74, 76, 77, 78, 83, 84,
                85, 125, 151
            };
            // Unlike the first-period list, this one drops fields 121 and 125 and uses 67
            // where the first-period list has 6.
            short[] laterPeriodValues = new short[] {
                11, 11, 12, 13, 14, 15, 16, 17, 18, 19, 122, 20, 40, 41, 42, 43,
                44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 123, 60,
                61, 62, 63, 64, 5, 67, 70, 71, 72, 73, 74, 76, 77, 78, 83, 84,
                85, 151
            };
            int fieldIndex;
            // Only bit 0x40 of the spouse's CombinationChanges for this copy makes the spouse the
            // source; no T5013 link is checked here.
            if ((T1Spouse.T1164.CombinationChanges(ACopyNo) & 0x40) != 0)
            {
                sourceClient = T1Spouse;
                targetClient = T1Client;
            }
            else
            {
                sourceClient = T1Client;
                targetClient = T1Spouse;
            }
            grThis = sourceClient.T1164[ACopyNo];
            grOther = targetClient.T1164[ACopyNo];
            ShareBusiness_ShareOwners(sourceClient.T1164Owners[ACopyNo], targetClient.T1164Owners[ACopyNo], OwnerCount);
            // Only byte 1 is shared up front, because it decides below between the first-period
            // and later-period lists.
            StructUtil.Share2Bytes(grThis, 1, grOther, 1);
            // Owners are walked from the last index down. Indexes above 1 share strings 4 and 5
            // with the same index on the other side. Index 1 does nothing on its own, because the
            // index 0 case handles both of the first two rows.
            for (ownerIndex = sourceClient.T1164Owners[ACopyNo].GroupCount - 1; ownerIndex >= 0; ownerIndex--)
            {
                if (ownerIndex > 1)
                {
                    TSingleGroup grThat = (TSingleGroup) sourceClient.T1164Owners[ACopyNo][ownerIndex];
                    TSingleGroup grOtherOwner = (TSingleGroup) targetClient.T1164Owners[ACopyNo][ownerIndex];
                    fieldIndex = 4;
                    while (fieldIndex <= 5)
                    {
                        StructUtil.Share2Strings(grThat, fieldIndex, grOtherOwner, fieldIndex);
                        fieldIndex++;
                    }
                }
                else if (ownerIndex == 0)
                {
                    // The first two owners are crossed over in a one-way copy from source to
                    // target. If source owner 0 holds A and owner 1 holds B in strings 4 and 5,
                    // the target ends with B at owner 0 and A at owner 1, and the source rows stay
                    // unchanged.
                    targetClient.T1164Owners[ACopyNo][0].S[4] = sourceClient.T1164Owners[ACopyNo][1].S[4];
                    targetClient.T1164Owners[ACopyNo][0].S[5] = sourceClient.T1164Owners[ACopyNo][1].S[5];
                    targetClient.T1164Owners[ACopyNo][1].S[4] = sourceClient.T1164Owners[ACopyNo][0].S[4];
                    targetClient.T1164Owners[ACopyNo][1].S[5] = sourceClient.T1164Owners[ACopyNo][0].S[5];
                }
            }
            // Only in the first period are the caller's string list and bytes 2 and 3 shared;
            // later periods leave them as they are.
            if (grThis.B[1] < 3)
            {
                StructUtil.ShareStringList(grThis, grOther, T1164FirstPeriodStringArray);
                fieldIndex = 2;
                while (fieldIndex <= 3)
                {
                    StructUtil.Share2Bytes(grThis, fieldIndex, grOther, fieldIndex);
                    fieldIndex++;
                }
            }
            // Bytes 5 through 8 are shared whatever the period.
            StructUtil.Share2Bytes(grThis, 5, grOther, 5);
            StructUtil.Share2Bytes(grThis, 6, grOther, 6);
            StructUtil.Share2Bytes(grThis, 7, grOther, 7);
            StructUtil.Share2Bytes(grThis, 8, grOther, 8);
            // Value fields come last. For example, byte 1 equal to 4 selects laterPeriodValues,
            // and 2 selects firstPeriodValues.
            if (grThis.B[1] < 3)
            {
                StructUtil.ShareValueList(grThis, grOther, firstPeriodValues);
            }
            else
            {
                StructUtil.ShareValueList(grThis, grOther, laterPeriodValues);
            }
        }
    }
}

/*
 * Keeps a taxpayer's business forms (T776, T2125, T2042, T2121 and T1164) consistent with the
 * spouse's return, and builds the linked stub copies a business form can need. ShareBusiness is
 * the entry point: for each form type it first runs a per-copy pass and then a second pass. The
 * first pass shares fields with the spouse, sets or clears field transfer flags, and creates,
 * reuses or removes the link to a stub copy. The second pass hands each copy, its linked stub and
 * the owner rows to the stub routines. The T2121 and T1164 helpers here are called only from that
 * first pass, and only when a spouse return exists.
 */
using Intuit.Tax.Canada.T1.Client;

using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;

using ProFileTL.Group;
using ProFileTL.Util;

using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Field;
using Intuit.Tax.Engine.Form;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client
    {
        /// <summary>
        /// Shares one T2121 copy (ACopyNo) between two returns. The caller passes the field-number
        /// lists: fields shared in the first period, the list used when the copy has a nonzero
        /// B[3], fields tied to a T5013, and (target field, T5013 string index) pairs. OwnerCount
        /// is handed to the owner sharing. Values are copied from whichever return is chosen as
        /// primary onto the other.
        /// </summary>
        public static void ShareBusiness_ShareT2121(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo
        , short[] T2121FirstPeriodStringArray, short[] T2121FirstPeriodStringArrayNoT5013
        , short[] T2121FirstPeriodStringArrayWithT5013, short[,] T2121TransferWithT5013StringArray, int OwnerCount)
        {
            // copy T2121 lines to spouse if on taxpayer return and spouse returning OR spouse has different t5013 and different business number.
            int lii1;

            // The primary return is the data source and the secondary return receives the copies,
            // so which one is chosen decides the copy direction for every step below.
            T12012Client PrimaryTaxReturn, SecondaryTaxReturn;
            TSingleGroup _T2121, _T2121Spouse, t5013;
            // Used when B[1] on the primary copy is below 3, and T2121StringArrayNoT5013 is used
            // otherwise; both go to ShareValueList at the end of the method.
            short[] T2121StringArray = { 11, 12, 13, 14, 15, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 27, 29, 31, 32, 33, 34, 35, 37, 80, 81, 82, 102, 104, 105, 106, 108, 109, 110 };

            short[] T2121StringArrayNoT5013 = { 11, 12, 13, 14, 15, 20, 21, 22, 23, 24, 25, TPF1YStringLengthMax, 27, 29, 31, 32, 33, 34, 35, 37, 80, 81, 82, 102, 104, 105, 106, 108, 109, 110 };

            //spouse is selected person
            if (T1Spouse != null && (((T1Spouse.T2121.CombinationChanges(ACopyNo) & FieldFlags.FieldFlagChanged) != 0) || T1Spouse.T2121[ACopyNo].FindLinkSingle(T1Spouse.T5013Table)!=null))
            {
                // The spouse becomes primary when its T2121 copy carries the changed flag or is
                // already linked to a row of its own T5013 table; otherwise the client's copy is
                // the source.
                PrimaryTaxReturn = T1Spouse;
                SecondaryTaxReturn = T1Client;
            }
            else
            {
                PrimaryTaxReturn = T1Client;
                SecondaryTaxReturn = T1Spouse;
            }

            // Both returns are indexed by the same copy number, so copy N on one return pairs with
            // copy N on the other.
            _T2121 = PrimaryTaxReturn.T2121[ACopyNo];
            _T2121Spouse = SecondaryTaxReturn.T2121[ACopyNo];

            // copy owners only from the current taxpayer.
            ShareBusiness_ShareOwners(PrimaryTaxReturn.T2121Owners[ACopyNo], SecondaryTaxReturn.T2121Owners[ACopyNo], OwnerCount);

            // Bytes 0 and 1 are shared before B[1] is tested, so both copies agree on the value
            // that picks the branches below.
            for (lii1 = 0; lii1 <= 1; ++lii1)
                StructUtil.Share2Bytes(_T2121, lii1, _T2121Spouse, lii1);

            // Values of 3 and above skip the string sharing and go straight to ShareValueList with
            // the NoT5013 list. ShareBusiness gives B[1] the value 3 on the stub copies it
            // creates.
            if (_T2121.B[1] < 3)
            {
                // With B[3] zero, the T5013-related fields lose their transfer flag on both
                // copies, and only the first-period string list is shared.
                if (_T2121.B[3] == 0)
                {
                    // do not transfer with T5013 stringarray to spouse return.
                    for (lii1 = 0; lii1 <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0); ++lii1)
                        _T2121.AndOrSF(T2121FirstPeriodStringArrayWithT5013[lii1], ~FieldFlags.FieldFlagTransfer, 0);
                    // The spouse copy gets the same flag clearing, guarded for null, so the two
                    // copies end with matching flags.
                    if (_T2121Spouse != null)
                        for (lii1 = 0; lii1 <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0); ++lii1)
                            _T2121Spouse.AndOrSF(T2121FirstPeriodStringArrayWithT5013[lii1], ~FieldFlags.FieldFlagTransfer, 0);

                    // Shared after the flags are cleared, so the T5013-related fields are not in a
                    // transfer state when the list is copied.
                    StructUtil.ShareStringList(_T2121, _T2121Spouse, T2121FirstPeriodStringArray);
                }
                else
                {
                    // transfer all to spouse return.
                    StructUtil.ShareStringList(_T2121, _T2121Spouse, T2121FirstPeriodStringArrayNoT5013);

                    // The T5013 link is looked up on the primary copy first and then on the
                    // secondary, so a link held by either spouse is enough.
                    t5013 = ((TSingleGroup)_T2121).FindLinkSingle(PrimaryTaxReturn.T5013Table);
                    if (t5013 == null)
                        t5013 = ((TSingleGroup)_T2121Spouse).FindLinkSingle(SecondaryTaxReturn.T5013Table);

                    if (t5013 != null)
                    {//have linked T5013.
                        // Each T5013-related field gets NoClearTransfer ORed into its flags on
                        // both copies; the mask FieldFlags.all keeps every flag already set.
                        for (lii1 = 0; lii1 <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0); ++lii1)
                            _T2121.AndOrSF(T2121FirstPeriodStringArrayWithT5013[lii1], FieldFlags.all, ProFileTL.Field.FieldFlags.NoClearTransfer);
                        if (_T2121Spouse != null)
                            for (lii1 = 0; lii1 <= T2121FirstPeriodStringArrayWithT5013.GetUpperBound(0); ++lii1)
                                _T2121Spouse.AndOrSF(T2121FirstPeriodStringArrayWithT5013[lii1], FieldFlags.all, ProFileTL.Field.FieldFlags.NoClearTransfer);
                        // Each row pairs a T2121 field with a T5013 string index. The T5013 string
                        // and its flags go to that field on both copies; for example, the row {6,
                        // 7} writes t5013.S[7] into field 6.
                        for (lii1 = 0; lii1 <= T2121TransferWithT5013StringArray.GetUpperBound(0); ++lii1)
                            StructUtil.Spouse2Strings(_T2121, _T2121Spouse, T2121TransferWithT5013StringArray[lii1, 0],
                                                                                t5013.S[T2121TransferWithT5013StringArray[lii1, 1]], t5013.SF[T2121TransferWithT5013StringArray[lii1, 1]]);
                    }
                }
            }

            // Value sharing runs whatever branch was taken above, and the list is chosen by the
            // same B[1] < 3 test.
            if (_T2121.B[1] < 3)
                StructUtil.ShareValueList(_T2121, _T2121Spouse, T2121StringArray);
            else
                StructUtil.ShareValueList(_T2121, _T2121Spouse, T2121StringArrayNoT5013);
        }

        /// <summary>
        /// Shares one T1164 copy between the two returns. The spouse copy is the source when its
        /// T1164 combination has changed, and the client copy is the source otherwise. T1Spouse is
        /// dereferenced without a check, so the caller must pass a non-null spouse.
        /// </summary>
        public static void ShareBusiness_ShareT1164(T12012Client T1Client, T12012Client T1Spouse, int ACopyNo
        , short[] T1164FirstPeriodStringArray, int OwnerCount)
        {
            // copy T1164 lines to spouse if on taxpayer return and spouse returning
            int lii1, lii2;

            // The primary return supplies the values and the secondary return receives them, as in
            // the T2121 helper.
            T12012Client PrimaryTaxReturn, SecondaryTaxReturn;
            TSingleGroup _T1164;
            TSingleGroup _T1164Spouse;
            TSingleGroup _Owner;
            TSingleGroup _OwnerSpouse;
            // Picked when the primary copy's B[1] is below 3, and T1164StringArrayNoT5013 is
            // picked otherwise; only the final ShareValueList call uses these lists.
            short[] T1164StringArray = { 121, 11, 12, 13, 14, 15, 16, 17, 18, 19, 122, 20, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 123, 60, 61, 62, 63, 64, 5, 6, 70, 71, 72, 73, 74, 76, 77, 78, 83, 84, 85, 125, 151 };
            short[] T1164StringArrayNoT5013 = { 11, 11, 12, 13, 14, 15, 16, 17, 18, 19, 122, 20, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 123, 60, 61, 62, 63, 64, 5, 67, 70, 71, 72, 73, 74, 76, 77, 78, 83, 84, 85, 151 };

            //spouse is selected person
            if (((T1Spouse.T1164.CombinationChanges(ACopyNo) & FieldFlags.FieldFlagChanged) != 0))
            {
                PrimaryTaxReturn = T1Spouse;
                SecondaryTaxReturn = T1Client;
            }
            else
            {
                PrimaryTaxReturn = T1Client;
                SecondaryTaxReturn = T1Spouse;
            }

            _T1164 = PrimaryTaxReturn.T1164[ACopyNo];
            _T1164Spouse = SecondaryTaxReturn.T1164[ACopyNo];

            // copy owners only from the current taxpayer.
            ShareBusiness_ShareOwners(PrimaryTaxReturn.T1164Owners[ACopyNo], SecondaryTaxReturn.T1164Owners[ACopyNo], OwnerCount);

            // Byte 1 is shared first, so the B[1] tests further down see the same value on both
            // returns.
            StructUtil.Share2Bytes(_T1164, 1, _T1164Spouse, 1);

            // Owner strings 4 and 5 are copied from the primary owner rows, walking down from the
            // last row. Rows 2 and above copy straight across; row 1 does nothing, and row 0 swaps
            // the first two rows. For example, primary rows A, B, C give secondary rows B, A, C
            // for those two strings.
            for (lii1 = PrimaryTaxReturn.T1164Owners[ACopyNo].GroupCount - 1; lii1 >= 0; --lii1)
            {
                if (lii1 > 1)
                {
                    _Owner = PrimaryTaxReturn.T1164Owners[ACopyNo][lii1];
                    _OwnerSpouse = SecondaryTaxReturn.T1164Owners[ACopyNo][lii1];

                    for (lii2 = 4; lii2 <= 5; lii2++)
                        StructUtil.Share2Strings(_Owner, lii2, _OwnerSpouse, lii2);
                }
                else if (lii1 == 0)
                {
                    ((TSingleGroup)SecondaryTaxReturn.T1164Owners[ACopyNo][0]).S[4] = ((TSingleGroup)PrimaryTaxReturn.T1164Owners[ACopyNo][1]).S[4];
                    ((TSingleGroup)SecondaryTaxReturn.T1164Owners[ACopyNo][0]).S[5] = ((TSingleGroup)PrimaryTaxReturn.T1164Owners[ACopyNo][1]).S[5];
                    ((TSingleGroup)SecondaryTaxReturn.T1164Owners[ACopyNo][1]).S[4] = ((TSingleGroup)PrimaryTaxReturn.T1164Owners[ACopyNo][0]).S[4];
                    ((TSingleGroup)SecondaryTaxReturn.T1164Owners[ACopyNo][1]).S[5] = ((TSingleGroup)PrimaryTaxReturn.T1164Owners[ACopyNo][0]).S[5];
                }
            }

            // Below 3, the first-period strings and bytes 2–3 are shared; otherwise they are left
            // as each return has them.
            if (_T1164.B[1] < 3)
            {
                StructUtil.ShareStringList(_T1164, _T1164Spouse, T1164FirstPeriodStringArray);
                for (lii1 = 2; lii1 <= 3; ++lii1)
                    StructUtil.Share2Bytes(_T1164, lii1, _T1164Spouse, lii1);
            }

            // Bytes 5 through 8 are shared for every value of B[1].
            for (lii1 = 5; lii1 <= 8; ++lii1)
                StructUtil.Share2Bytes(_T1164, lii1, _T1164Spouse, lii1);

            // Value sharing comes last, with the list chosen by the same B[1] < 3 test.
            if (_T1164.B[1] < 3)
                StructUtil.ShareValueList(_T1164, _T1164Spouse, T1164StringArray);
            else
                StructUtil.ShareValueList(_T1164, _T1164Spouse, T1164StringArrayNoT5013);
        }

        /// <summary>
        /// Entry point for sharing all business forms between T1Client and T1Spouse; T1Spouse may
        /// be null for a single return. Each form type runs its loop over the client's copy count
        /// in order. The loops for T2042, T2121 and T1164 come in pairs: a setup loop, then a stub
        /// loop that reads the links the setup loop made.
        /// </summary>
        public static void ShareBusiness(T12012Client T1Client, T12012Client T1Spouse)
        {
            // These field lists are passed on for T2042: fields transferred to the form, the
            // subset used in the NoT5013 case, and fields tied to a T5013.
            var TransferToFormArray = new short[] { 3, 4, 5, 6, 7, 8, 12, 13, 14, 15 };

            var TransferToFormNoT5013Array = new short[] { 4, 5, 6, 7, 15 };

            var T2042TransferWithT5013Array = new short[] { 3, 8, 13, 14, 16 };

            // Each row is (T2042 field, T5013 string index), read by AssignS here and passed to
            // ShareBusiness_ShareT2042 when there is a spouse.
            var T2042TransferWithT5013Test1Array = new short[,] {
                        { 3, 0 },
                        { 8, 7 },
                        { 13, 1 },
                        { 14, 6 },
                        { 16, 6 }
                        };

            var T2121TransferToFormArray = new short[] { 3, 4, 5, 6, 10, 11, 12, 13, 14, 15, 16 };

            var T2121TransferToFormNoT5013Array = new short[] { 4, 5, 13, 14, 15, 16 };

            var T21213TransferWithT5013Array = new short[] { 3, 6, 11, 12, 10 };

            // These are the T2121 pairs with the same layout; for example, {11, 1} fills field 11
            // from string 1 of the linked T5013.
            var T2121TransferWithT5013Test1Array = new short[,] {
                                                  { 3, 0 },
                                                  { 6, 7 },
                                                  { 11, 1 },
                                                  { 12, 6 },
                                                  { 10, 6 }
                                                  };

            // The same list serves as the first-period string list in ShareBusiness_ShareT1164 and
            // as the field list for ShareBusiness_StubBusiness.
            var T1164FirstPeriodStringArray = new short[] { 0, 1, 2, 3, 4, 23, 24, 25, 28, 29, 30 };

            int lii1;
            int lii2;

            TSingleGroup _T2042;
            TSingleGroup _T1164, _T1164Spouse;
            TSingleGroup _T2121, _T2121Spouse;

            TSingleGroup _Return;
            TSingleGroup _ReturnSpouse = null;
            TExpandingGroup _ReturnOwners;

            // The T776 and T2125 copies are handled only by their own helpers and need no link
            // setup here.
            for (lii1 = 0; lii1 < T1Client.T776.CopyCount; ++lii1)
            {
                if (T1Spouse != null)
                {
                    ShareBusiness_ShareT776(T1Client, T1Spouse, lii1, 7);
                }
                else
                {
                    // With no spouse, the owner table is kept at two rows or more; for example, a
                    // count of 1 becomes 2 and a count of 5 stays 5.
                    T1Client.T776Owners[lii1].GroupCount = MathUtil.IFindMax(2, T1Client.T776Owners[lii1].GroupCount);
                }
            }

            // The T2125 helper is called even when T1Spouse is null, so it receives the null.
            for (lii1 = 0; lii1 < T1Client.T2125.CopyCount; ++lii1)
            {
                ShareBusiness_T2125(T1Client, T1Spouse, lii1, 7);
            }

            for (lii1 = 0; lii1 < T1Client.T2042.CopyCount; ++lii1)
            {
                _T2042 = T1Client.T2042[lii1];
                if (T1Spouse != null)
                {
                    _ReturnSpouse = T1Spouse.T2042[lii1];
                    ShareBusiness_ShareT2042(T1Client, T1Spouse, lii1, TransferToFormArray, TransferToFormNoT5013Array, T2042TransferWithT5013Array, T2042TransferWithT5013Test1Array, 7);
                }
                else
                {
                    // With no spouse, the T2042 T5013 handling is done inline rather than by the
                    // sharing helper.
                    T1Client.T2042Owners[lii1].GroupCount = MathUtil.IFindMax(2, T1Client.T2042Owners[lii1].GroupCount);
                    _ReturnSpouse = null;
                    //  # identify T5013 partnership returns, clear fields that copy to T2042
                    if (((_T2042.PeekB(3) > 0) && (_T2042.B[1] != 3)))
                    {
                        // Reached only when B[3] is nonzero and B[1] is not 3, so stub copies are
                        // skipped. Without a linked T5013 row the flags are left unchanged.
                        var PrimaryTX5013Group = _T2042.FindLinkSingle(T1Client.T5013Table);
                        if (PrimaryTX5013Group != null)
                        {
                            for (lii2 = 0; lii2 <= T2042TransferWithT5013Array.GetUpperBound(0); ++lii2)
                                _T2042.AndOrSF(T2042TransferWithT5013Array[lii2], FieldFlags.all, ProFileTL.Field.FieldFlags.NoClearTransfer);
                            // The T5013 values are copied after the flags are set, which pairs the
                            // fields marked NoClearTransfer with their T5013 source strings.
                            for (lii2 = 0; lii2 <= T2042TransferWithT5013Test1Array.GetUpperBound(0); ++lii2)
                                _T2042.AssignS(T2042TransferWithT5013Test1Array[lii2, 0], PrimaryTX5013Group, T2042TransferWithT5013Test1Array[lii2, 1]);
                        }
                    }
                    else
                        for (lii2 = 0; lii2 <= T2042TransferWithT5013Array.GetUpperBound(0); ++lii2)
                            _T2042.AndOrSF(T2042TransferWithT5013Array[lii2], ~FieldFlags.FieldFlagTransfer, 0);
                }

                // A B[1] of 2 needs a linked stub copy. An existing link is reused; otherwise a
                // new combination is added and linked, and the new copy gets B[1] = 3 plus the
                // link-changed flag.
                if (_T2042.B[1] == 2)
                {
                    var _LinkReturn = _T2042.FindLinkSingle(T1Client.T2042);
                    int _CopyNo;
                    if (_LinkReturn == null)
                    {
                        // The combination id used by AddCombination comes from the data-structure
                        // entry for the T2042 group.
                        var _GroupID = (short)((TDataStructureItem)T1Client.GPFormSet.DataStructure[T1Client.T2042.GroupID]).CombinationID;
                        // The new combination goes on the client's return when the client's
                        // combinations have changed or there is no spouse, and on the spouse's
                        // return otherwise.
                        if (((T1Client.CombinationChanges(_GroupID, -1) & FieldFlags.FieldFlagChanged) != 0) || (T1Spouse == null))
                            _CopyNo = T1Client.AddCombination(_GroupID, FieldFlags.FieldFlagChanged);
                        else
                            _CopyNo = T1Spouse.AddCombination(_GroupID, FieldFlags.FieldFlagChanged);

                        // The returned copy number indexes the client's T2042 whichever return
                        // AddCombination was called on.
                        _Return = T1Client.T2042[_CopyNo];
                        _T2042.AddLink(_Return);
                        _Return.B[1] = 3;
                        _Return.BF[1] |= FieldFlags.FieldFlagLinkChanged;
                    }
                    else
                        _CopyNo = _LinkReturn.CopyNo;

                    // The spouse's copy with the same index gets the same link, stub value and
                    // flag, so both returns point at matching stubs.
                    if (T1Spouse != null)
                    {
                        _Return = T1Spouse.T2042[_CopyNo];
                        T1Spouse.T2042[lii1].AddLink(_Return);

                        T1Spouse.Debugging = false;
                        _Return.B[1] = 3;
                        _Return.BF[1] |= FieldFlags.FieldFlagLinkChanged;
                        T1Spouse.Debugging = true;
                    }
                }

                // Below 2, no stub is wanted, so any T2042 link is dropped from this copy and,
                // when present, from the spouse's copy.
                if (_T2042.B[1] < 2)
                {
                    _T2042.RemoveLink(T1Client.T2042);
                    if (_ReturnSpouse != null)
                    {
                        _ReturnSpouse.RemoveLink(T1Client.T2042);
                    }
                }
            }

            // Runs only after every copy has been through setup, so each lookup sees the links
            // made or removed above. A copy without a link gets null for both the stub and its
            // owners.
            for (lii1 = 0; lii1 < T1Client.T2042.CopyCount; ++lii1)
            {
                _Return = T1Client.T2042[lii1].FindLinkSingle(T1Client.T2042);
                if (_Return != null)
                    _ReturnOwners = T1Client.T2042Owners[_Return.CopyNo];
                else
                    _ReturnOwners = null;

                if (T1Spouse != null)
                {
                    ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse,
                        _Return, T1Client.T2042[lii1], T1Spouse.T2042[lii1], _ReturnOwners
                        , T1Client.T2042Owners[lii1], T1Spouse.T2042Owners[lii1], TransferToFormArray, TransferToFormNoT5013Array
                        , TBusinessFormType.btT2042, 7);
                    // The trim is applied after the stub call, so any value the stub routine
                    // writes to S[14] is trimmed too.
                    T1Spouse.T2042[lii1].S[14] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(T1Spouse.T2042[lii1].S[14], 0, 9);
                }
                else
                {
                    ShareBusiness_StubBusinessWithT5013Links(T1Client, null,
                        _Return, T1Client.T2042[lii1], null, _ReturnOwners
                        , T1Client.T2042Owners[lii1], null, TransferToFormArray, TransferToFormNoT5013Array
                        , TBusinessFormType.btT2042, 7);
                }
                // The client's S[14] gets the same trim whether or not a spouse exists.
                T1Client.T2042[lii1].S[14] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(T1Client.T2042[lii1].S[14], 0, 9);
            }

            // T2121 follows the same setup as T2042, using the T2121 field lists and the
            // ShareBusiness_ShareT2121 helper.
            for (lii1 = 0; lii1 < T1Client.T2121.CopyCount; ++lii1)
            {
                _T2121 = T1Client.T2121[lii1];
                if (T1Spouse != null)
                {
                    _T2121Spouse = T1Spouse.T2121[lii1];
                    ShareBusiness_ShareT2121(T1Client, T1Spouse, lii1, T2121TransferToFormArray, T2121TransferToFormNoT5013Array, T21213TransferWithT5013Array, T2121TransferWithT5013Test1Array, 7);
                }
                else
                {
                    T1Client.T2121Owners[lii1].GroupCount = MathUtil.IFindMax(2, T1Client.T2121Owners[lii1].GroupCount);
                    _T2121Spouse = null;
                    //  # identify T5013 partnership returns, clear fields that copy to T2121
                    if (((_T2121.PeekB(3) > 0) && (_T2121.B[1] != 3)))
                    {
                        var PrimaryTX5013Group = _T2121.FindLinkSingle(T1Client.T5013Table);
                        if (PrimaryTX5013Group != null)
                        {
                            for (lii2 = 0; lii2 <= T21213TransferWithT5013Array.GetUpperBound(0); ++lii2)
                                _T2121.AndOrSF(T21213TransferWithT5013Array[lii2], FieldFlags.all, ProFileTL.Field.FieldFlags.NoClearTransfer);
                            for (lii2 = 0; lii2 <= T2121TransferWithT5013Test1Array.GetUpperBound(0); ++lii2)
                                _T2121.AssignS(T2121TransferWithT5013Test1Array[lii2, 0], PrimaryTX5013Group, T2121TransferWithT5013Test1Array[lii2, 1]);
                        }
                    }
                    else
                        for (lii2 = 0; lii2 <= T21213TransferWithT5013Array.GetUpperBound(0); ++lii2)
                            _T2121.AndOrSF(T21213TransferWithT5013Array[lii2], ~FieldFlags.FieldFlagTransfer, 0);
                }

                // The same stub rule as T2042: a B[1] of 2 reuses or creates a linked copy whose
                // B[1] is 3 on the client's return and, when present, the spouse's.
                if (_T2121.B[1] == 2)
                {
                    var _LinkReturn = _T2121.FindLinkSingle(T1Client.T2121);
                    int _CopyNo;
                    if (_LinkReturn == null)
                    {
                        var _GroupID = (short)((TDataStructureItem)T1Client.GPFormSet.DataStructure[T1Client.T2121.GroupID]).CombinationID;
                        if (((T1Client.CombinationChanges(_GroupID, -1) & FieldFlags.FieldFlagChanged) != 0) || (T1Spouse == null))
                            _CopyNo = T1Client.AddCombination(_GroupID, FieldFlags.FieldFlagChanged);
                        else
                            _CopyNo = T1Spouse.AddCombination(_GroupID, FieldFlags.FieldFlagChanged);

                        _Return = T1Client.T2121[_CopyNo];
                        _T2121.AddLink(_Return);
                        _Return.B[1] = 3;
                        _Return.BF[1] |= FieldFlags.FieldFlagLinkChanged;
                    }
                    else
                        _CopyNo = _LinkReturn.CopyNo;

                    if (T1Spouse != null)
                    {
                        _Return = T1Spouse.T2121[_CopyNo];
                        T1Spouse.T2121[lii1].AddLink(_Return);

                        T1Spouse.Debugging = false;
                        _Return.B[1] = 3;
                        _Return.BF[1] |= FieldFlags.FieldFlagLinkChanged;
                        T1Spouse.Debugging = true;
                    }
                }

                if (_T2121.B[1] < 2)
                {
                    _T2121.RemoveLink(T1Client.T2121);
                    if (_T2121Spouse != null)
                        _T2121Spouse.RemoveLink(T1Client.T2121);
                }
            }

            // This is the second pass for T2121, using the links set in the loop above.
            for (lii1 = 0; lii1 < T1Client.T2121.CopyCount; ++lii1)
            {
                _Return = T1Client.T2121[lii1].FindLinkSingle(T1Client.T2121);
                if (_Return != null)
                    _ReturnOwners = T1Client.T2121Owners[_Return.CopyNo];
                else
                    _ReturnOwners = null;

                if (T1Spouse != null)
                {
                    ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse,
                        _Return, T1Client.T2121[lii1], T1Spouse.T2121[lii1], _ReturnOwners
                        , T1Client.T2121Owners[lii1], T1Spouse.T2121Owners[lii1], T2121TransferToFormArray, T2121TransferToFormNoT5013Array,
                        TBusinessFormType.btT2121, 7);
                    // For T2121 the trimmed string is S[12] rather than S[14], again applied after
                    // the stub routine has run.
                    T1Spouse.T2121[lii1].S[12] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(T1Spouse.T2121[lii1].S[12], 0, 9);
                }
                else
                {
                    ShareBusiness_StubBusinessWithT5013Links(T1Client, null,
                        _Return, T1Client.T2121[lii1], null, _ReturnOwners
                        , T1Client.T2121Owners[lii1], null, T2121TransferToFormArray, T2121TransferToFormNoT5013Array,
                        TBusinessFormType.btT2121, 7);
                }
                T1Client.T2121[lii1].S[12] = Intuit.Tax.ProfileSupport.Util.StrUtil.DelphiSubstring(T1Client.T2121[lii1].S[12], 0, 9);

            }

            // T1164 has no T5013 handling; without a spouse, only the owner row minimum is
            // applied.
            for (lii1 = 0; lii1 < T1Client.T1164.CopyCount; ++lii1)
            {
                _T1164 = T1Client.T1164[lii1];
                if (T1Spouse != null)
                {
                    _T1164Spouse = T1Spouse.T1164[lii1];

                    ShareBusiness_ShareT1164(T1Client, T1Spouse, lii1, T1164FirstPeriodStringArray, 7);
                }
                else
                {
                    _T1164Spouse = null;
                    T1Client.T1164Owners[lii1].GroupCount = MathUtil.IFindMax(2, T1Client.T1164Owners[lii1].GroupCount);
                }


                // The link logic matches T2042 and T2121, but the combination is added directly on
                // the T1164 group, with no data-structure lookup.
                if (_T1164.B[1] == 2)
                {
                    var _LinkReturn = _T1164.FindLinkSingle(T1Client.T1164);
                    int _CopyNo;
                    if (_LinkReturn == null)
                    {
                        // CombinationChanges(-1) on the client's T1164 decides which return gets
                        // the new copy, by the same rule as the other forms.
                        if (((T1Client.T1164.CombinationChanges(-1) & FieldFlags.FieldFlagChanged) != 0) || (T1Spouse == null))
                            _CopyNo = T1Client.T1164.AddCombination(FieldFlags.FieldFlagChanged);
                        else
                            _CopyNo = T1Spouse.T1164.AddCombination(FieldFlags.FieldFlagChanged);

                        _Return = T1Client.T1164[_CopyNo];
                        _T1164.AddLink(_Return);
                        _Return.B[1] = 3;
                        _Return.BF[1] |= FieldFlags.FieldFlagLinkChanged;
                    }
                    else
                        _CopyNo = _LinkReturn.CopyNo;

                    if (T1Spouse != null)
                    {
                        _Return = T1Spouse.T1164[_CopyNo];
                        T1Spouse.T1164[lii1].AddLink(_Return);

                        T1Spouse.Debugging = false;

                        _Return.B[1] = 3;
                        _Return.BF[1] |= FieldFlags.FieldFlagLinkChanged;
                        T1Spouse.Debugging = true;
                    }
                }

                if (_T1164.B[1] < 2)
                {
                    _T1164.RemoveLink(T1Client.T1164);
                    if (_T1164Spouse != null)
                    {
                        _T1164Spouse.RemoveLink(T1Client.T1164);
                    }
                }
            }

            // The T1164 stubs use ShareBusiness_StubBusiness, which takes a single field list and
            // has no T5013 parameters, unlike the T2042 and T2121 loops.
            for (lii1 = 0; lii1 < T1Client.T1164.CopyCount; ++lii1)
            {
                _Return = T1Client.T1164[lii1].FindLinkSingle(T1Client.T1164);
                if (_Return != null)
                    _ReturnOwners = T1Client.T1164Owners[_Return.CopyNo];
                else
                    _ReturnOwners = null;

                if (T1Spouse != null)
                {
                    // With a spouse, the spouse's copy and owner rows are passed too; otherwise
                    // nulls take their place.
                    ShareBusiness_StubBusiness(T1Client, T1Spouse,
                        _Return, T1Client.T1164[lii1], T1Spouse.T1164[lii1], _ReturnOwners
                        , T1Client.T1164Owners[lii1], T1Spouse.T1164Owners[lii1], T1164FirstPeriodStringArray,
                        TBusinessFormType.btT1164, 7);
                }
                else
                {
                    ShareBusiness_StubBusiness(T1Client, null,
                        _Return, T1Client.T1164[lii1], null, _ReturnOwners
                        , T1Client.T1164Owners[lii1], null, T1164FirstPeriodStringArray,
                        TBusinessFormType.btT1164, 7);
                }
            }
        }
    }
}

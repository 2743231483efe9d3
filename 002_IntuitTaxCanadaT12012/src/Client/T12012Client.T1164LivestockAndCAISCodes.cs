/*
 * Static calculation helpers for a client's farm groups and, where one is given, a spouse's.
 * Paired "changed" and "unchanged" groups are linked field by field through StructUtil. Expandable
 * tables are topped up with blank lines until they reach a row cap. Farm-type bytes are made to
 * agree across every T1163 copy. The NISA and CAIS code routines turn typed descriptions into code
 * numbers, restore the standard description text, raise audits for codes that are mismatched or
 * unknown, and then copy the client table onto the spouse table. Writes to the spouse are made
 * with CalcDebug switched off, and it is switched back on only when Recurse is true.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System;
using ProFileTL;
using ProFileTL.Collection;
using ProFileTL.Group;
using ProFileTL.Client;
using ProFileTL.Misc;

using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;


namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4,
        IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        /// <summary>
        /// Links fields of the two CAIS groups, and of the two livestock-unit groups, through
        /// StructUtil.Share2* calls, each pairing the same index on both sides. Nothing is linked
        /// when UnChangedT1CAIS is null.
        /// </summary>
        public static void CalcBusiness_CalcT1164_ShareT1274_LivestockInventory(
                TSingleGroup ChangedT1CAIS, TSingleGroup UnChangedT1CAIS,
                TSingleGroup ChangedLivestockUnits, TSingleGroup UnChangedLivestockUnits)
        {
            // Only UnChangedT1CAIS is tested here; when it is non-null, the livestock-unit groups
            // are used as passed.
            if (UnChangedT1CAIS != null)
            {
                // Byte 2 is the only byte linked on the CAIS pair.
                StructUtil.Share2Bytes(ChangedT1CAIS, 2, UnChangedT1CAIS, 2);

                // The value indices linked are 0–13, 15–22, 30 and 31. Index 14 and indices 23–29
                // are left unlinked, so a new field must be added to this list explicitly.
                StructUtil.Share2Values(ChangedLivestockUnits, 0, UnChangedLivestockUnits, 0);
                StructUtil.Share2Values(ChangedLivestockUnits, 1, UnChangedLivestockUnits, 1);
                StructUtil.Share2Values(ChangedLivestockUnits, 2, UnChangedLivestockUnits, 2);
                StructUtil.Share2Values(ChangedLivestockUnits, 3, UnChangedLivestockUnits, 3);
                StructUtil.Share2Values(ChangedLivestockUnits, 4, UnChangedLivestockUnits, 4);
                StructUtil.Share2Values(ChangedLivestockUnits, 5, UnChangedLivestockUnits, 5);
                StructUtil.Share2Values(ChangedLivestockUnits, 6, UnChangedLivestockUnits, 6);
                StructUtil.Share2Values(ChangedLivestockUnits, 7, UnChangedLivestockUnits, 7);
                StructUtil.Share2Values(ChangedLivestockUnits, 8, UnChangedLivestockUnits, 8);
                StructUtil.Share2Values(ChangedLivestockUnits, 9, UnChangedLivestockUnits, 9);
                StructUtil.Share2Values(ChangedLivestockUnits, 10, UnChangedLivestockUnits, 10);
                StructUtil.Share2Values(ChangedLivestockUnits, 11, UnChangedLivestockUnits, 11);
                StructUtil.Share2Values(ChangedLivestockUnits, 12, UnChangedLivestockUnits, 12);
                StructUtil.Share2Values(ChangedLivestockUnits, 13, UnChangedLivestockUnits, 13);
                // The index sequence skips 14 here.
                StructUtil.Share2Values(ChangedLivestockUnits, 15, UnChangedLivestockUnits, 15);
                StructUtil.Share2Values(ChangedLivestockUnits, 16, UnChangedLivestockUnits, 16);
                StructUtil.Share2Values(ChangedLivestockUnits, 17, UnChangedLivestockUnits, 17);
                StructUtil.Share2Values(ChangedLivestockUnits, 18, UnChangedLivestockUnits, 18);
                StructUtil.Share2Values(ChangedLivestockUnits, 19, UnChangedLivestockUnits, 19);
                StructUtil.Share2Values(ChangedLivestockUnits, 20, UnChangedLivestockUnits, 20);
                StructUtil.Share2Values(ChangedLivestockUnits, 21, UnChangedLivestockUnits, 21);
                StructUtil.Share2Values(ChangedLivestockUnits, 22, UnChangedLivestockUnits, 22);
                // The sequence jumps from 22 to 30.
                StructUtil.Share2Values(ChangedLivestockUnits, 30, UnChangedLivestockUnits, 30);
                StructUtil.Share2Values(ChangedLivestockUnits, 31, UnChangedLivestockUnits, 31);

                // String indices form their own sparse set (1, 2, 4, 5, 7, 8, 10, 11, 20, 21),
                // separate from the value indices.
                StructUtil.Share2Strings(ChangedLivestockUnits, 1, UnChangedLivestockUnits, 1);
                StructUtil.Share2Strings(ChangedLivestockUnits, 2, UnChangedLivestockUnits, 2);
                StructUtil.Share2Strings(ChangedLivestockUnits, 4, UnChangedLivestockUnits, 4);
                StructUtil.Share2Strings(ChangedLivestockUnits, 5, UnChangedLivestockUnits, 5);
                StructUtil.Share2Strings(ChangedLivestockUnits, 7, UnChangedLivestockUnits, 7);
                StructUtil.Share2Strings(ChangedLivestockUnits, 8, UnChangedLivestockUnits, 8);
                StructUtil.Share2Strings(ChangedLivestockUnits, 10, UnChangedLivestockUnits, 10);
                StructUtil.Share2Strings(ChangedLivestockUnits, 11, UnChangedLivestockUnits, 11);
                StructUtil.Share2Strings(ChangedLivestockUnits, 20, UnChangedLivestockUnits, 20);
                StructUtil.Share2Strings(ChangedLivestockUnits, 21, UnChangedLivestockUnits, 21);
            }
        }

        /// <summary>
        /// Gives the livestock inventory table room for another entry until it holds 50 rows.
        /// </summary>
        public static void CalcBusiness_CalcT1164_CalcT1274_LivestockInventory(
            TExpandingGroup aT1CAISLivestockInventory)
        {
            // Example: with 49 rows AddBlankLine is called; with 50 or more rows the table is left
            // as it is.
            if (aT1CAISLivestockInventory.GroupCount < 50)
            {
                aT1CAISLivestockInventory.AddBlankLine(new int[] { 0, 8, 11 }, new int[] { 1 });
            }
        }


        /// <summary>
        /// Applies the same top-up to three separate tables, each capped at 8 rows and checked on
        /// its own.
        /// </summary>
        public static void CalcBusiness_CalcT1164_CalcT1274_OtherInformation(TSingleGroup aT1CAIS,
            TExpandingGroup aT1CAISPurchaseInputs, TExpandingGroup aT1CAISDeferredIncome,
            TExpandingGroup aT1CAISAccountsPayable)
        {
            // A table with 7 rows gets AddBlankLine, while one with 8 does not, whatever the other
            // two tables hold.
            if (aT1CAISPurchaseInputs.GroupCount < 8)
            {
                aT1CAISPurchaseInputs.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 });
            }
            if (aT1CAISDeferredIncome.GroupCount < 8)
            {
                aT1CAISDeferredIncome.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 });
            }
            if (aT1CAISAccountsPayable.GroupCount < 8)
            {
                aT1CAISAccountsPayable.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 });
            }
        }

        /// <summary>
        /// Used as a fallback when no T1163 copy has a loaded farm-type byte. It returns byte 30 of
        /// copy 0, taken from the client or from the spouse.
        /// </summary>
        public static int CalcBusiness_CalcT1164_SetFarmType_FindFirstFarmType(T12012Client T1Client,
                T12012Client T1Spouse, bool Recurse)
        {
            int Result;
            if (T1Spouse != null)
            {
                // Debugging is switched off before reading across both returns.
                CalcDebug.SetDebug(T1Client, T1Spouse, false);

                // The client's value wins when the first owner row of the client's first T1164
                // copy has R[0] > 0. Otherwise the spouse's copy 0 is used.
                if (T1Client.T1164Owners[0][0].R[0] > 0)
                {
                    Result = T1Client.T1163[0].B[30];
                }
                else
                {
                    Result = T1Spouse.T1163[0].B[30];
                }

                // When Recurse is false, debugging stays off after the call returns.
                if (Recurse)
                {
                    CalcDebug.SetDebug(T1Client, T1Spouse, true);
                }
            }
            else
            {
                // Without a spouse, the client's copy 0 is the only source.
                Result = T1Client.T1163[0].B[30];
            }
            return Result;
        }

        /// <summary>
        /// Chooses one farm-type value for byte 30 and writes it to every T1163 copy of the client
        /// and of the spouse.
        /// </summary>
        public static void CalcBusiness_CalcT1164_SetFarmType(T12012Client T1Client,
            T12012Client T1Spouse, bool Recurse)
        {
            int i;
            int ActiveType = -1;

            // The loop does not break, so the last loaded copy wins. Example: three copies with
            // copies 0 and 2 loaded as 1 and 4 give ActiveType 4.
            for (i = 0; i < T1Client.T1163.CopyCount; i++)
            {
                if ((T1Client.T1163[i].BF[30] & GROUP_FLAG.GF_LOADED) == GROUP_FLAG.GF_LOADED)
                {
                    ActiveType = T1Client.T1163[i].B[30];
                }
            }

            // The spouse's copies are consulted only when none of the client's copies is loaded.
            if (ActiveType == -1 && T1Spouse != null)
            {
                for (i = 0; i < T1Spouse.T1163.CopyCount; i++)
                {
                    if ((T1Spouse.T1163[i].BF[30] & GROUP_FLAG.GF_LOADED) == GROUP_FLAG.GF_LOADED)
                    {
                        ActiveType = T1Spouse.T1163[i].B[30];
                    }
                }
            }

            // When nothing is loaded anywhere, the value falls back to copy 0. Both branches make
            // the same call, since T1Spouse is already null in the else branch.
            if (ActiveType == -1)
            {
                if (T1Spouse != null)
                {
                    ActiveType = CalcBusiness_CalcT1164_SetFarmType_FindFirstFarmType(T1Client, T1Spouse, Recurse);
                }
                else
                {
                    ActiveType = CalcBusiness_CalcT1164_SetFarmType_FindFirstFarmType(T1Client, null, Recurse);
                }
            }

            // The spouse's T1163 is indexed with the client's CopyCount, so it is expected to hold
            // at least that many copies.
            for (i = 0; i < T1Client.T1163.CopyCount; i++)
            {
                // PeekB is compared first, so copies that already hold the chosen value are not
                // written.
                if (T1Client.T1163[i].PeekB(30) != ActiveType)
                {
                    T1Client.T1163[i].B[30] = Convert.ToByte(ActiveType);
                }
                if (T1Spouse != null && T1Spouse.T1163[i].PeekB(30) != ActiveType)
                {
                    T1Spouse.T1163[i].B[30] = Convert.ToByte(ActiveType);
                }
            }
        }
        /// <summary>
        /// Same as the full overload, with TransferToSummary set to true.
        /// </summary>
        public static void CalcBusiness_NISACodes(T12012Client T1Client, T12012Client T1Spouse,
                TExpandingGroup AClientNISATable, TExpandingGroup ASpouseNISATable,
                decimal AClientOwnership, decimal ASpouseOwnership, TNISATableType ANISATableType,
                bool Recurse)
        {
            CalcBusiness_NISACodes(T1Client, T1Spouse, AClientNISATable, ASpouseNISATable, AClientOwnership,
                    ASpouseOwnership, ANISATableType, Recurse, true);
        }
        /// <summary>
        /// For each client row, resolves the description in string 0 against the NISA lists, fills
        /// in or checks the code in value 0, and raises audits. It then appends blank lines and
        /// copies the client table onto the spouse table.
        /// </summary>
        public static void CalcBusiness_NISACodes(T12012Client T1Client, T12012Client T1Spouse,
                TExpandingGroup AClientNISATable, TExpandingGroup ASpouseNISATable,
                decimal AClientOwnership, decimal ASpouseOwnership, TNISATableType ANISATableType,
                bool Recurse, bool TransferToSummary)
        {
            int i;
            int J;
            TSingleGroup ClientLine;
            int Index = 0;

            if (ASpouseNISATable != null)
            {
                // Matching the spouse row count to the client's first keeps ASpouseNISATable[i] in
                // range for the audits inside the loop.
                ASpouseNISATable.GroupCount = AClientNISATable.GroupCount;
            }

            TNISAItem ColItem;
            // The alpha list maps description text to a code number and depends on the form set.
            // The code list maps a code number to its resource text.
            TNISAAlphaList NisaAlphaList = T12012Attachments.GetNISAAlphaList(AClientNISATable.Name,
                    T1Client.GPFormSet);
            TNISACodeList NISACodeList = T12012Attachments.GetNISACodeList(AClientNISATable.Name);
            ISparseStrings ResourceStrings = T1Client.ResourceStrings;
            for (i = 0; i < AClientNISATable.GroupCount; i++)
            {
                ClientLine = AClientNISATable[i];

                if (TransferToSummary)
                {
                    // When transferring to the summary, value 1 of each row is linked to value 3
                    // of the same row.
                    StructUtil.Share2Values(ClientLine, 1, ClientLine, 3);
                }

                bool SameLanguage = false;
                if ((ClientLine.SF[0] & GROUP_FLAG.GF_LOADED) != 0)
                {
                    // Find sets Index to the matching entry when the typed text is present in the
                    // list.
                    SameLanguage = NisaAlphaList.Find(ClientLine.PeekS(0), ref Index);
                    if (SameLanguage)
                    {
                        //We found the other language, Add a Number to the Descripion
                        int NewNumber = (int)(NisaAlphaList.Objects(Index));
                        // The number stored with the matched description is written through the
                        // value 0/value 2 pair.
                        StructUtil.Assign2Values(ClientLine, 0, ClientLine, 2, NewNumber);
                    }
                }
                else
                {
                    // With no description typed, value 0 is linked to value 2 instead.
                    StructUtil.Share2Values(ClientLine, 0, ClientLine, 2);
                }

                // The code is read after the lookup above, so a number just assigned from the
                // description is the one checked.
                int NISANumber = Convert.ToInt32(ClientLine[0]);
                if (NISACodeList.Find(NISANumber, ref Index))
                {
                    ColItem = NISACodeList[Index];
                    // The description is replaced with resource text in two cases: when none was
                    // typed, or when the typed text matched but the code list's language differs
                    // from the client's. In that second case the text ends up in the client's
                    // language.
                    if ((ClientLine.SF[0] & GROUP_FLAG.GF_LOADED) == 0 ||
                            (SameLanguage && NISACodeList.LanguageID != T1Client.LanguageID))
                    {
                        ClientLine.S[0] = ResourceStrings[ColItem.ResourceCode];
                    }
                    // The comparison ignores case. Example: "ABC" typed against a resource text of
                    // "abc" raises no audit, while any other difference does.
                    if (ClientLine.S[0].ToLower().CompareTo(ResourceStrings[ColItem.ResourceCode].ToLower()) != 0)
                    {
                        // Audits are raised only for an owner whose ownership share is positive,
                        // so a zero share produces none.
                        if (AClientOwnership > 0)
                        {
                            AClientNISATable.Client.AddAudit2(T12012Main.adNISANoCode, ClientLine);
                        }
                        if (ASpouseNISATable != null && ASpouseOwnership > 0)
                        {
                            ASpouseNISATable.Client.AddAudit2(T12012Main.adNISANoCode, ASpouseNISATable[i]);
                        }
                    }
                }
                else if (NISANumber > 0)
                {
                    // Only a positive code with no list entry is reported as unrecognized; zero or
                    // blank codes are passed over silently.
                    if (AClientOwnership > 0)
                    {
                        AClientNISATable.Client.AddAudit2(T12012Main.adNISAUnrecognized, ClientLine);
                    }
                    if (ASpouseNISATable != null && ASpouseOwnership > 0 && ASpouseNISATable.GroupCount > i)
                    {
                        ASpouseNISATable.Client.AddAudit2(T12012Main.adNISAUnrecognized, ASpouseNISATable[i]);
                    }
                }
            }

            // A trailing blank line is always added to the client table, whether or not a spouse
            // table exists.
            AClientNISATable.AddBlankLine(new int[] { 0, 1 }, new int[] { 0 });
            if (ASpouseNISATable != null)
            {
                // When Recurse is false, debugging remains off after the spouse writes.
                CalcDebug.SetDebug(T1Client, T1Spouse, false);

                ASpouseNISATable.AddBlankLine(new int[] { 0, 1 }, new int[] { 0 });

                // The client rows are copied onto the spouse table for value columns 0–7 and
                // string column 0.
                T1TaxUtil.Copy2ExpandingGroupsAndFlags(AClientNISATable, ASpouseNISATable,
                        new int[] { 0, 1, 2, 3, 4, 5, 6, 7 }, new int[] { 0 });

                if (Recurse)
                {
                    CalcDebug.SetDebug(T1Client, T1Spouse, true);
                }
            };
        }

        /// <summary>
        /// Works like the NISA routine, but the description is in string 1 and the code is written
        /// straight into value 0. Spouse syncing happens inside the loop, once per client row, with
        /// a column set that depends on tableType.
        /// </summary>
        public static void CalcBusiness_CAISInventoryCodes(T12012Client T1Client, string tableType, TExpandingGroup ClientTable, TExpandingGroup SpouseTable, decimal ClientOwnership, decimal SpouseOwnership, bool Recurse)
        {
            TLineList CAISInventoryDescriptionList;
            TCAISInventoryCodeList CAISInventoryCodeList;
            ISparseStrings ResourceStrings;
            TSingleGroup Line;
            int Index = 0;

            CAISInventoryDescriptionList = T12012CAISAttachments.GetCAISInventoryDescriptionList(tableType,
                T1Client.GPFormSet);
            CAISInventoryCodeList = T12012CAISAttachments.GetCAISInventoryCodeList(tableType);

            ResourceStrings = T1Client.ResourceStrings;

            for (int i = 0; i < ClientTable.GroupCount; i++)
            {
                Line = ClientTable[i];

                bool SameLanguage = false;
                if ((Line.SF[1] & GROUP_FLAG.GF_LOADED) != 0)
                {
                    // IndexOf returns -1 when the text is absent. Index then keeps the position,
                    // or -1, until Find reuses it below.
                    SameLanguage = (Index = CAISInventoryDescriptionList.IndexOf(Line.PeekS(1))) >= 0;
                    if (SameLanguage)
                    {
                        //We found the other language, Add a Number to the Descripion
                        CalcDebug.SetDebug(T1Client, null, false);
                        // The code number is written with debugging off; debugging is restored
                        // only if Recurse is true.
                        int num = Convert.ToInt32(CAISInventoryDescriptionList.Objects(Index));
                        Line[0] = num;
                        if (Recurse)
                            CalcDebug.SetDebug(T1Client, null, true);
                    }
                }

                // This reads the code that may just have been set from the description.
                int CAISCodeNumber = Convert.ToInt32(Line[0]);

                if (CAISInventoryCodeList.Find(CAISCodeNumber, ref Index))
                {
                    TCAISInventoryItem ColItem = CAISInventoryCodeList[Index];
                    // Resource text is filled in when no description is loaded, or when the
                    // matched text belongs to a list in another language. This write is also made
                    // with debugging off.
                    if ((Line.SF[1] & GROUP_FLAG.GF_LOADED) == 0 ||
                        (SameLanguage && CAISInventoryCodeList.LanguageID != T1Client.LanguageID))
                    {
                        CalcDebug.SetDebug(T1Client, null, false);
                        Line.S[1] = ResourceStrings[ColItem.ResourceCode];
                        if (Recurse)
                            CalcDebug.SetDebug(T1Client, null, true);
                    }
                    // A case-insensitive mismatch with the standard text is audited for each owner
                    // with a positive share.
                    if (Line.S[1].ToLower().CompareTo(ResourceStrings[ColItem.ResourceCode].ToLower()) != 0)
                    {
                        if (ClientOwnership > 0)
                            ClientTable.Client.AddAudit2(T12012Main.adNISANoCode, Line);
                        if (SpouseTable != null && SpouseOwnership > 0)
                            SpouseTable.Client.AddAudit2(T12012Main.adNISANoCode, SpouseTable[i]);
                    }
                }
                else if (CAISCodeNumber > 0)
                {
                    if (ClientOwnership > 0)
                        ClientTable.Client.AddAudit2(T12012Main.adNISAUnrecognized, Line);
                    if (SpouseTable != null && SpouseOwnership > 0 && SpouseTable.GroupCount > i)
                        SpouseTable.Client.AddAudit2(T12012Main.adNISAUnrecognized, SpouseTable[i]);
                }

                // Because this block sits inside the loop, a client table with 5 rows gets
                // AddBlankLine and a full copy 5 times.
                if (SpouseTable != null)
                {
                    CalcDebug.SetDebug(T1Client, null, false);

                    SpouseTable.AddBlankLine(new int[] { 1 }, new int[] { 1 });

                    // The "Crop" test is an exact, case-sensitive match. Crop tables copy value
                    // columns 0, 2–9, 11 and 12; every other tableType copies 0–8, 10 and 11.
                    if (tableType == "Crop")
                    {
                        T1TaxUtil.Copy2ExpandingGroupsAndFlags(ClientTable, SpouseTable,
                            new int[] { 0, 2, 3, 4, 5, 6, 7, 8, 9, 11, 12 }, new int[] { 1, 2 });
                    }
                    else
                    {
                        T1TaxUtil.Copy2ExpandingGroupsAndFlags(ClientTable, SpouseTable,
                            new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 11 }, new int[] { 1, 2 }); ;
                    }

                    if (Recurse)
                        CalcDebug.SetDebug(T1Client, null, true);
                };
            }
        }

        /// <summary>
        /// Same pattern for the other CAIS tables, with no debug switching. Descriptions are in
        /// string 1 and codes in value 0. The spouse table gets a blank line and a copy of value
        /// columns 0, 2, 3 and string 1 on every row.
        /// </summary>
        public static void CalcBusiness_CAISOtherCodes(T12012Client T1Client, string tableType, TExpandingGroup ClientTable, TExpandingGroup SpouseTable, decimal ClientOwnership, decimal SpouseOwnership, bool Recurse)
        {
            ISparseStrings ResourceStrings;
            TSingleGroup Line;
            bool SameLanguage;
            int Index = 0;

            TLineList CAISDescriptionList = T12012Attachments.GetCAISOtherDescriptionList(T1Client.GPFormSet, tableType);
            TNISACodeList CAISCodeList = T12012Attachments.GetCAISOtherCodeList(tableType);

            ResourceStrings = T1Client.ResourceStrings;

            for (int i = 0; i < ClientTable.GroupCount; i++)
            {
                Line = ClientTable[i];

                SameLanguage = false;
                if ((Line.SF[1] & GROUP_FLAG.GF_LOADED) != 0)
                {
                    // Find locates the typed description, and the number stored with it replaces
                    // the code in value 0.
                    SameLanguage = CAISDescriptionList.Find(Line.PeekS(1), ref Index);
                    if (SameLanguage)
                    {
                        //We found the other language, Add a Number to the Descripion
                        Line[0] = (int)CAISDescriptionList.Objects(Index);
                    }
                }

                // This is evaluated after any replacement above.
                int CAISCodeNumber = Convert.ToInt32(Line[0]);

                if (CAISCodeList.Find(CAISCodeNumber, ref Index))
                {
                    TNISAItem ColItem = CAISCodeList[Index];
                    // Resource text is used when no description is loaded, or when the match came
                    // from a list whose language differs from the client's.
                    if ((Line.SF[1] & GROUP_FLAG.GF_LOADED) == 0 ||
                        (SameLanguage && CAISCodeList.LanguageID != T1Client.LanguageID))
                    {
                        Line.S[1] = ResourceStrings[ColItem.ResourceCode];
                    }
                    // Case-insensitive comparison against the resource text for the code.
                    if (Line.S[1].ToLower().CompareTo(ResourceStrings[ColItem.ResourceCode].ToLower()) != 0)
                    {
                        // Mismatch audits for both rows go through T1Client, while the
                        // unrecognized audits below go through each table's own Client.
                        if (ClientOwnership > 0)
                            T1Client.AddAudit2(T12012Main.adNISANoCode, Line);
                        if (SpouseTable != null && SpouseOwnership > 0 && SpouseTable.GroupCount > i)
                            T1Client.AddAudit2(T12012Main.adNISANoCode, SpouseTable[i]);
                    }
                }
                else if (CAISCodeNumber > 0)
                {
                    if (ClientOwnership > 0)
                        ClientTable.Client.AddAudit2(T12012Main.adNISAUnrecognized, Line);
                    if (SpouseTable != null && SpouseOwnership > 0 && SpouseTable.GroupCount > i)
                        SpouseTable.Client.AddAudit2(T12012Main.adNISAUnrecognized, SpouseTable[i]);
                }

                // This runs once per client row, so the spouse copy is repeated for every row.
                if (SpouseTable != null)
                {
                    SpouseTable.AddBlankLine(new int[] { 0, 2, 3 }, new int[] { 1 });
                    T1TaxUtil.Copy2ExpandingGroupsAndFlags(ClientTable, SpouseTable, new int[] { 0, 2, 3 }, new int[] { 1 });
                }
            }
        }

        /// <summary>
        /// Returns 1 when CopyNumber is the first T1164 copy whose first owner row has R[0] &gt; 0,
        /// and 0 otherwise. Example: owner R[0] values 0, 50, 50 give FirstFarm 1, so CopyNumber 1
        /// returns 1 and CopyNumber 2 returns 0.
        /// </summary>
        public static int CalcBusiness_CalcT1164_IsThisTheFirstFarm(T12012Client T1Client,
                T12012Client T1Spouse, int CopyNumber)
        {
            int i;
            int FirstFarm = -1;
            for (i = 0; i < T1Client.T1164.CopyCount; i++)
            {
                if (T1Client.T1164Owners[i][0].R[0] > 0 && FirstFarm == -1)
                {
                    FirstFarm = i;
                    break;
                }
            }

            int Result;
            if (FirstFarm == CopyNumber)
            {
                Result = 1;
            }
            else
            {
                // With no spouse and exactly one T1164 copy, the result is 1 even when no owner
                // row qualifies.
                if (T1Spouse == null && T1Client.T1164.CopyCount - 1 == 0)
                {
                    Result = 1;
                }
                else
                {
                    Result = 0;
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns the sum of value 2 from each linked business automobile group, and through
        /// AutoLease returns a pro-rated amount from values 25 and 9. AutoLease is reset to zero
        /// first, so the caller's earlier value is discarded.
        /// </summary>
        public static decimal CalcBusiness_SumCAISLinks(TSingleGroup ABusiness, decimal Ownership,
                TMultiSingle AutoGroup, TMultiExpanding AllocationGroup,
                ref decimal AutoLease)
        {
            decimal summation = 0m;
            AutoLease = 0m;

            // AllocationGroup is indexed with the same i, so it needs at least AutoGroup.CopyCount
            // copies.
            for (int i = 0; i < AutoGroup.CopyCount; ++i)
            {
                TSingleGroup aAutoLine = AutoGroup[i];

                TSingleGroup PAutomobile = ABusiness.FindLinkSingle(AllocationGroup[i]);

                // Both this block and the next use the same test: a linked group exists, its byte
                // 0 is 1, and auto line value 0 is positive. A copy that fails the test adds to
                // neither result.
                if (PAutomobile != null && PAutomobile.B[0] == 1 && aAutoLine[0] > 0)
                {
                    summation += PAutomobile[2];
                }

                if (PAutomobile != null && PAutomobile.B[0] == 1 && aAutoLine[0] > 0)
                {
                    // Reading CMulDiv(a, b, c) as a × b ÷ c, each term is a value × [0] ÷ [1] ×
                    // linked[0] ÷ 100, rounded by CDollar. Example: [25] = 1200, [0] = 6000, [1] =
                    // 12000 and linked[0] = 50 give 600 and then 300.
                    AutoLease += MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CMulDiv(AutoGroup[i][25],
                            AutoGroup[i][0], AutoGroup[i][1]), PAutomobile[0], 100))
                            + MathUtil.CDollar(MathUtil.CMulDiv(MathUtil.CMulDiv(AutoGroup[i][9],
                            AutoGroup[i][0], AutoGroup[i][1]), PAutomobile[0], 100));
                }

            }
            return summation;
        }

        /// <summary>
        /// When an unchanged T1163 exists, links bytes 10, 12, 14 and 16–21, values 4–6 and strings
        /// 14–16 to the changed group. No other fields are linked, and nothing happens when
        /// UnChangedT1163 is null.
        /// </summary>
        public static void CalcBusiness_CalcT1164_ShareT1163(TSingleGroup ChangedT1163,
                TSingleGroup UnChangedT1163, TExpandingGroup ChangedT1164Owners)
        {
            if (UnChangedT1163 != null)
            {
                StructUtil.Share2Bytes(ChangedT1163, 10, UnChangedT1163, 10); // PenaltyMarked
                StructUtil.Share2Bytes(ChangedT1163, 12, UnChangedT1163, 12); // BarnMarked

                StructUtil.Share2Values(ChangedT1163, 4, UnChangedT1163, 4); // LivestockCount
                StructUtil.Share2Values(ChangedT1163, 5, UnChangedT1163, 5); // LivestockListCount
                StructUtil.Share2Values(ChangedT1163, 6, UnChangedT1163, 6); // LivestockUnitCount

                StructUtil.Share2Bytes(ChangedT1163, 14, UnChangedT1163, 14); // VehiclesMarked
                StructUtil.Share2Bytes(ChangedT1163, 16, UnChangedT1163, 16); // SalesMarked
                StructUtil.Share2Bytes(ChangedT1163, 17, UnChangedT1163, 17);  // ValueMarked
                StructUtil.Share2Bytes(ChangedT1163, 18, UnChangedT1163, 18); // LiestockReportMarked
                StructUtil.Share2Bytes(ChangedT1163, 19, UnChangedT1163, 19); // ProceedsMarked
                StructUtil.Share2Bytes(ChangedT1163, 20, UnChangedT1163, 20); // EquipMarked
                StructUtil.Share2Bytes(ChangedT1163, 21, UnChangedT1163, 21); // BreedingMarked

                StructUtil.Share2Strings(ChangedT1163, 14, UnChangedT1163, 14); //Lease1Description
                StructUtil.Share2Strings(ChangedT1163, 15, UnChangedT1163, 15); //Lease2Description
                StructUtil.Share2Strings(ChangedT1163, 16, UnChangedT1163, 16); //Lease3Description
            }
        }

    }
}

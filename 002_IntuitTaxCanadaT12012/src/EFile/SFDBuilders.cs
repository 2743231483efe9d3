/*
 * Turns copies of the client's T776, T1164, T1274, T2042, T2121, T2125, TL2 and T777 forms and its
 * T5013 and T3 table rows into TSFDRecord entries appended to a T1 return record. BuildSFDs visits
 * each form type in a fixed order. For each copy or row, an IsNo… predicate decides whether a
 * record is due, and the matching Build… method fills one. Each Build… method copies group fields
 * into the record and registers the form through client.AddSFDForm. It writes free-form line
 * amounts through FFGroup, FfnisaGroup, FfsfdNumber or FfAgriCommodities. Problems are appended as
 * integer codes to the shared efileErrors list, several of them offset by the record's position
 * times 100000. The record array's current count serves both as the next record number and as the
 * value checked against StructUtil.MaxSFDRecords.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProFileTL;
using ProFileTL.EFILE;
using ProFileTL.Field;
using ProFileTL.Group;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Audit;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    public static class SFDBuilders
    {
        /// <summary>
        /// Appends SFD records to t1ReturnRecord.SFDRecordArray and returns the array's final
        /// count. The array is not cleared, so each Build call receives the current count as its
        /// RecordNumber and numbering continues from whatever the array already held. The three ref
        /// flags are reset first. sfdMaxReached turns true once an eligible copy meets a full
        /// array. The two T1274 flags come from the crop and livestock counts of the T1274 records
        /// built.
        /// </summary>
        public static int BuildSFDs(T12012Client client, bool hasBuildStream, string dcn, TT1ReturnRecord t1ReturnRecord, ref bool sfdMaxReached, 
            ref bool sfdt1274OnlineMaxReached, ref bool sfdt1274OnlinePlusMaxReached, List<int> efileErrors)
        {
            ((TGPClient)client).SFDFormList.Clear();

            // The primary taxpayer's SIN goes to every Build call that takes one, including those
            // built from spouse T5013 rows; BuildT3SFD takes none.
            string sin = t1ReturnRecord.SIN;
            sfdMaxReached = false;
            sfdt1274OnlineMaxReached = false;
            sfdt1274OnlinePlusMaxReached = false;

            // Form types are visited in this order: T776, T1164 each followed by its T1274, T2042,
            // T2121, T2125, primary then spouse T5013 rows, T777, TL2, then primary and spouse T3
            // rows. This order fixes each record's number.
            for (int copyNo = 0; copyNo < client.T776.CopyCount; copyNo++)
            {
                if (!IsNoT776SFD(client, copyNo))
                {
                    // The capacity test runs only for copies that will produce a record, so a full
                    // array ends the loop only when another record is due. The break leaves only
                    // the current loop; each later loop repeats the test and stops at its first
                    // eligible copy.
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }
                    TSFDRecord t776SFD = BuildT776SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors);
                    t1ReturnRecord.SFDRecordArray.Add(t776SFD);
                }
            }

            for (int copyNo = 0; copyNo < client.T1164.CopyCount; copyNo++)
            {
                if (!IsNoT1164SFD(client, copyNo))
                {
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }
                    TSFDRecord t1164SFD = BuildT1164SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, false, efileErrors);
                    t1ReturnRecord.SFDRecordArray.Add(t1164SFD);

                    // A T1274 record is only considered right after the T1164 record of the same
                    // copy, so the two get adjacent numbers. If the T1164 record took the last
                    // slot, the break below leaves the T1164 loop with that record kept and its
                    // T1274 omitted.
                    if (!IsNoT1274SFD(client, copyNo))
                    {
                        if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                        {
                            sfdMaxReached = true;
                            break;
                        }

                        // BuildT1274SFD overwrites both T1274 flags on every call, so after the
                        // loop they describe the last T1274 record built.
                        TSFDRecord t1274SFD = BuildT1274SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, false, efileErrors, 
                            ref sfdt1274OnlineMaxReached, ref sfdt1274OnlinePlusMaxReached);
                        t1ReturnRecord.SFDRecordArray.Add(t1274SFD);
                    }
                }
            }

            for (int copyNo = 0; copyNo < client.T2042.CopyCount; copyNo++)
            {
                if (!IsNoT2042SFD(client, copyNo))
                {
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }
                    TSFDRecord t2042SFD = BuildT2042SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors);
                    t1ReturnRecord.SFDRecordArray.Add(t2042SFD);
                }
            }

            for (int copyNo = 0; copyNo < client.T2121.CopyCount; copyNo++)
            {
                if (!IsNoT2121SFD(client, copyNo))
                {
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }
                    TSFDRecord t2121SFD = BuildT2121SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors);
                    t1ReturnRecord.SFDRecordArray.Add(t2121SFD);
                }
            }

            for (int copyNo = 0; copyNo < client.T2125.CopyCount; copyNo++)
            {
                if (!IsNoT2125SFD(client, copyNo))
                {
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }
                    TSFDRecord t2125SFD = BuildT2125SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors);
                    t1ReturnRecord.SFDRecordArray.Add(t2125SFD);
                }
            }

            // T5013 and T3 sources are expanding tables, so rows are counted with GroupCount and
            // copyNo is a row index rather than a form copy.
            for (int copyNo = 0; copyNo < client.T5013Table.GroupCount; copyNo++)
            {
                if (!IsNoT5013SFD(client, copyNo, false))
                {
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }

                    TSFDRecord t5013SFD = BuildT5013SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors, false);
                    t1ReturnRecord.SFDRecordArray.Add(t5013SFD);
                }
            }

            // Spouse rows are read only when a spouse exists, because IsNoT5013SFD and
            // BuildT5013SFD read client.Spouse when isFromSpouse is true.
            if (client.Spouse != null)
            {
                for (int copyNo = 0; copyNo < client.Spouse.T5013Table.GroupCount; copyNo++)
                {
                    if (!IsNoT5013SFD(client, copyNo, true))
                    {
                        if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                        {
                            sfdMaxReached = true;
                            break;
                        }

                        TSFDRecord t5013SFD = BuildT5013SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors, true);
                        t1ReturnRecord.SFDRecordArray.Add(t5013SFD);
                    }
                }
            }

            // T777 is a single group, so at most one record comes from it; with no loop to leave,
            // a full array only sets the flag.
            if (IsT777SFD(client))
            {
                if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                {
                    sfdMaxReached = true;
                }
                else
                {
                    TSFDRecord t777SFD = BuildT777SFD(client, hasBuildStream, sin, dcn, t1ReturnRecord.SFDRecordArray.Count);
                    t1ReturnRecord.SFDRecordArray.Add(t777SFD);
                }
            }

            for (int copyNo = 0; copyNo < client.TL2.CopyCount; copyNo++)
            {
                if (!IsNoTl2SFD(client, copyNo))
                {
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }
                    TSFDRecord tl2SFD = BuildTl2SFD(client, hasBuildStream, copyNo, sin, dcn, t1ReturnRecord.SFDRecordArray.Count);
                    t1ReturnRecord.SFDRecordArray.Add(tl2SFD);
                }
            }

            for (int copyNo = 0; copyNo < client.T3Table.GroupCount; copyNo++)
            {
                if (!IsNoT3SFD(client, copyNo, false))
                {
                    if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                    {
                        sfdMaxReached = true;
                        break;
                    }

                    // BuildT3SFD takes no SIN, so T3 records get no SIN from this method.
                    TSFDRecord t3SFD = BuildT3SFD(client, hasBuildStream, copyNo, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors, false);
                    t1ReturnRecord.SFDRecordArray.Add(t3SFD);
                }
            }

            if (client.Spouse != null)
            {
                for (int copyNo = 0; copyNo < client.Spouse.T3Table.GroupCount; copyNo++)
                {
                    if (!IsNoT3SFD(client, copyNo, true))
                    {
                        if (t1ReturnRecord.SFDRecordArray.Count == StructUtil.MaxSFDRecords)
                        {
                            sfdMaxReached = true;
                            break;
                        }

                        TSFDRecord t3SFD = BuildT3SFD(client, hasBuildStream, copyNo, dcn, t1ReturnRecord.SFDRecordArray.Count, efileErrors, true);
                        t1ReturnRecord.SFDRecordArray.Add(t3SFD);
                    }
                }
            }

            // The returned count includes any records present before this call.
            return t1ReturnRecord.SFDRecordArray.Count;
        }

        /// <summary>
        /// A TL2 copy yields no record when its field 15 is zero.
        /// </summary>
        private static bool IsNoTl2SFD(T12012Client client, int copyNo)
        {
            TSingleGroup ct = client.TL2[copyNo];
            return ct[15] == decimal.Zero;
        }

        /// <summary>
        /// Create TL2
        /// </summary>
        /// <param name="client"></param>
        /// <param name="hasBuildStream"></param>
        /// <param name="copyNo"></param>
        /// <param name="sin"></param>
        /// <param name="dcn"></param>
        /// <param name="sfdCount"></param>
        /// <returns></returns>
        private static TSFDRecord BuildTl2SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount)
        {
            TSingleGroup tl2 = client.TL2[copyNo];

            // Unlike the other forms, TL2 is registered without a copy number.
            client.AddSFDForm("TL2");

            // TL2 records use BusinessType 8 and IsTL2. They carry no business details, only the
            // three amounts below, which are added directly without the zero and sign checks that
            // FfsfdNumber applies.
            TSFDRecord sfdRecord = new TSFDRecord { GenerateFreeFormCollection = hasBuildStream, DCN = dcn, RecordNumber = (byte)sfdCount, BusinessType = 8, IsTL2 = true, SIN = sin };

            sfdRecord.AddFreeFormNumber("8523", tl2[5]);
            sfdRecord.AddFreeFormNumber("8528", tl2[46]);
            sfdRecord.AddFreeFormNumber("9200", tl2[14]);
            return sfdRecord;
        }

        private static bool IsT777SFD(T12012Client client)
        {
            TSingleGroup t777 = client.T777;
            return t777[50] != decimal.Zero;
        }

        private static TSFDRecord BuildT777SFD(T12012Client client, bool hasBuildStream, string sin, string dcn, int sfdCount)
        {
            TSingleGroup t777 = client.T777;

            client.AddSFDForm("T777");

            // BusinessType 7 with IsT777. As with TL2, every amount goes straight to
            // AddFreeFormNumber, bypassing FfsfdNumber's zero and sign checks.
            TSFDRecord sfdRecord = new TSFDRecord { GenerateFreeFormCollection = hasBuildStream, DCN = dcn, RecordNumber = (byte)sfdCount, BusinessType = 7, SIN = sin, IsT777 = true };

            sfdRecord.AddFreeFormNumber("8862", t777[104]);
            sfdRecord.AddFreeFormNumber("8520", t777[105]);
            sfdRecord.AddFreeFormNumber("9281", t777[106]);
            sfdRecord.AddFreeFormNumber("8523", t777[30]);
            sfdRecord.AddFreeFormNumber("9200", t777[110]);
            sfdRecord.AddFreeFormNumber("8910", t777[112]);
            sfdRecord.AddFreeFormNumber("8810", t777[116]);
            sfdRecord.AddFreeFormNumber("9270", t777[32]);
            sfdRecord.AddFreeFormNumber("1770", t777[170]);
            sfdRecord.AddFreeFormNumber("9131", t777[117]);
            sfdRecord.AddFreeFormNumber("1776", t777[118]);
            sfdRecord.AddFreeFormNumber("1777", t777[31]);
            sfdRecord.AddFreeFormNumber("9973", t777[119]);
            sfdRecord.AddFreeFormNumber("9945", t777[49]);
            sfdRecord.AddFreeFormNumber("9368", t777[50]);
            return sfdRecord;
        }

        /// <summary>
        /// Depending on arguments pick either primary T5013 copy no or spouse T5013 copy no
        /// </summary>
        /// <param name="client"></param>
        /// <param name="copyNo"></param>
        /// <param name="isFromSpouse"></param>
        /// <returns></returns>
        private static bool IsNoT5013SFD(T12012Client client, int copyNo, bool isFromSpouse)
        {
            // Spouse rows are read from client.Spouse.T5013Table, so true may only be passed when
            // a spouse exists.
            TExpandingGroupRow dr = isFromSpouse ? client.Spouse.T5013Table[copyNo] : client.T5013Table[copyNo];

            // The allocation field differs by owner: spouse rows use field 71, primary rows field
            // 72.
            decimal t5013Allocation = isFromSpouse ? dr[71] : dr[72];
            // && binds tighter than ||, so this reads: B[3] is 1; or B[1] is 2 or 11 or field 0 is
            // zero, and field 2 is zero; or the allocation is zero. For example, a row with B[1] =
            // 2, field 2 = 0 and a non-zero allocation is skipped. The same row with field 2 = 150
            // is kept.
            if (dr.B[3] == 1 || ((dr.B[1] == 2 || dr.B[1] == 11 || dr[0] == decimal.Zero)) && dr[2] == decimal.Zero || 
                t5013Allocation == decimal.Zero)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Depending on "isFromSpouse" arg pick either primary T5013 copy or spouse T5013 copy
        /// </summary>
        /// <param name="client"></param>
        /// <param name="hasBuildStream"></param>
        /// <param name="copyNo"></param>
        /// <param name="sin"></param>
        /// <param name="dcn"></param>
        /// <param name="sfdCount"></param>
        /// <param name="efileErrors"></param>
        /// <param name="isFromSpouse"></param>
        /// <returns></returns>
        private static TSFDRecord BuildT5013SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount,
            List<int> efileErrors, bool isFromSpouse)
        {
            TExpandingGroupRow tempT5013 = isFromSpouse ? client.Spouse.T5013Table[copyNo] : client.T5013Table[copyNo];

            // Repeats the first two parts of IsNoT5013SFD's test, without the allocation check,
            // and returns null for such rows.
            if (tempT5013.B[3] == 1 || ((tempT5013.B[1] == 2 || tempT5013.B[1] == 11 || tempT5013[0] == decimal.Zero)) && tempT5013[2] == decimal.Zero )
            {
                return null;
            }

            // The T5013 row index is registered as the copy number, cast to byte.
            client.AddSFDForm("T5013", (byte) copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte) sfdCount;
            sfdRecord.Is5013 = true;

            // A non-zero field 2 forces BusinessType 1 whatever B[1] holds, so the switch runs
            // only for rows whose field 2 is zero. A B[1] value the switch does not list, such as
            // 8, leaves BusinessType unset by this method.
            if (tempT5013[2] != decimal.Zero)
            {
                sfdRecord.BusinessType = 1;
            }
            else
            {
                switch (tempT5013.B[1])
                {
                    case 1:
                    case 12:
                        sfdRecord.BusinessType = 1;
                        break;
                    case 3:
                    case 5:
                        sfdRecord.BusinessType = 2;
                        break;
                    case 4:
                        sfdRecord.BusinessType = 3;
                        break;
                    case 6:
                    case 9:
                        sfdRecord.BusinessType = 5;
                        break;
                    case 7:
                    case 10:
                        sfdRecord.BusinessType = 4;
                        break;
                }
            }
            
            sfdRecord.SIC = AssignSIC(tempT5013.S[7], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = tempT5013.S[0];
            // T5013 records always span the whole current tax year instead of a period entered on
            // the row.
            sfdRecord.FiscalPeriodStart = TaxYearConstants.CurrentYearTaxConstants.StartOfTaxYear;
            sfdRecord.FiscalPeriodEnd = TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear;
            // Only BusinessType 5, which comes from B[1] values 6 or 9, gets accounting method 1.
            if (sfdRecord.BusinessType == 5)
            {
                sfdRecord.AccountingMethod = 1;
            }
            else
            {
                sfdRecord.AccountingMethod = 0;
            }

            sfdRecord.PartnershipIDNumber = StrUtil.DelphiSubstring(tempT5013.S[6], 0, 9);
            sfdRecord.PercentShareOfBusiness = tempT5013[27];
            sfdRecord.TaxShelterNumber = tempT5013.S[1];
            // Every T5013 record gets FinalYearOfBusiness 2 and a blank GST or business number.
            sfdRecord.FinalYearOfBusiness = 2;
            sfdRecord.GSTNumberOrBusinessNumber = "";

            decimal sfdAmount = tempT5013[13];
            if (sfdAmount == decimal.Zero)
            {
                sfdAmount = decimal.One;
            }
            if (tempT5013.B[1] == 6 || tempT5013.B[1] == 9)
            {
                sfdRecord.AddFreeFormNumber("9659", sfdAmount);
            }
            else
            {
                sfdRecord.AddFreeFormNumber("8299", sfdAmount);
            }

            // The amount split below starts from field 2 and adds field 0 only for the listed B[1]
            // types. Example: B[1] = 3, field 2 = 0, field 0 = 500 gives 500, while with B[1] = 11
            // field 0 is left out. A zero total becomes 1 before the split.
            sfdAmount = tempT5013[2];
            if (new int[] { 1, 3, 4, 5, 6, 7, 9, 10, 12 }.Any(value => tempT5013.B[1] == value))
            {
                sfdAmount += tempT5013[0];
            }

            if (sfdAmount == decimal.Zero)
            {
                sfdAmount = decimal.One;
            }

            decimal t5013Inc = decimal.Zero;
            decimal t5013Loss = decimal.Zero;
            T12012Client.GetT5013Values(sfdAmount, tempT5013[72], tempT5013[71], ref t5013Inc, ref t5013Loss);
            sfdRecord.AddFreeFormNumber("9946", isFromSpouse? t5013Loss : t5013Inc);

            return sfdRecord;
        }

        #region T2125
        /// <summary>
        /// No T2125 record when the copy has no owner rows or the first owner's share is zero.
        /// There is also none when form field 12 and client fields 15 and 7 are all zero; the
        /// &amp;&amp; terms group before the ||.
        /// </summary>
        private static bool IsNoT2125SFD(T12012Client client, int copyNo)
        {
            TSingleGroup t2125 = client.T2125[copyNo];
            TSingleGroup t2125Client = client.T2125Client[copyNo];
            TExpandingGroup t2125Owners = client.T2125Owners[copyNo];
            return t2125Owners.GroupCount == 0 || t2125Owners[0][0] == decimal.Zero || 
                   t2125[12] == decimal.Zero && t2125Client[15] == decimal.Zero && t2125Client[7] == decimal.Zero;
        }

        private static TSFDRecord BuildT2125SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount,
            List<int> efileErrors)
        {
            TSingleGroup t2125 = client.T2125[copyNo];
            TSingleGroup t2125Client = client.T2125Client[copyNo];
            TExpandingGroup t2125Owners = client.T2125Owners[copyNo];

            client.AddSFDForm("T2125", (byte)copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();

            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            if (t2125.B[4] == 0)
            {
                // Proprietorship
                sfdRecord.BusinessType = 2;
            }
            else
            {
                // Partnership
                sfdRecord.BusinessType = 3;
            }

            sfdRecord.SIC = AssignSIC(t2125.S[6], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = t2125.S[3];
            // The street address is built from S[16] followed by a hyphen, S[17] followed by a
            // space, then S[5], skipping empty parts and trimming outer spaces. Example: "12",
            // "345", "Main St" gives "12-345 Main St"; "", "345", "Main St" gives "345 Main St".
            StringBuilder address = new StringBuilder();
            if (!string.IsNullOrEmpty(t2125.S[16]))
            {
                address.Append(t2125.S[16]);
                address.Append("-");
            }
            if (!string.IsNullOrEmpty(t2125.S[17]))
            {
                address.Append(t2125.S[17]);
                address.Append(" ");
            }
            if (!string.IsNullOrEmpty(t2125.S[5]))
            {
                address.Append(t2125.S[5]);
            }
            sfdRecord.StreetAddress = address.ToString().Trim();
            // The postal code is stored without spaces and hyphens. The check below runs on the
            // stored values, so an empty address or postal code adds error sfdCount * 100000 +
            // 1120.
            sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(t2125.S[8]);
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);
            sfdRecord.FiscalPeriodStart = t2125[1];
            sfdRecord.FiscalPeriodEnd = t2125[2];
            // PartnershipIDNumber is assigned only when S[9] has text; otherwise it keeps the
            // record's default.
            if (!string.IsNullOrEmpty(t2125.S[9]))
            {
                sfdRecord.PartnershipIDNumber = t2125.S[9];
            }

            // The first owner row's share is the taxpayer's percentage; IsNoT2125SFD already
            // ensured that row exists and is non-zero.
            sfdRecord.PercentShareOfBusiness = t2125Owners[0][0];
            sfdRecord.TaxShelterNumber = t2125.S[11];

            // B[0] equal to 1 maps to 1; any other value, including 0, maps to 2.
            sfdRecord.FinalYearOfBusiness = t2125.B[0] == 1 ? (byte)1 : (byte)2;
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(t2125.S[12]);

            // Only the first five owner rows are examined, and rows with a zero or negative share
            // are ignored. The row whose S[2] equals client.T1.S[10] is skipped, so that owner is
            // not listed as a partner.
            for (int owners = 0; owners < 5; owners++)
            {
                if ((t2125Owners.GroupCount > owners) && (t2125Owners[owners][0] > decimal.Zero))
                {
                    if (t2125Owners[owners].S[2].Equals(client.T1.S[10]))
                    {
                        continue;
                    }

                    // A share of 100 or more is sent as 0; others go through FormatDecimalValue,
                    // so 37.5 becomes "375000".
                    decimal percentageToUse = (t2125Owners[owners][0] < 100.0M) ? t2125Owners[owners][0] : 0.0M;

                    TSFDPartnerInformation sfdPartnerInformation = new TSFDPartnerInformation
                    {
                        FirstName = t2125Owners[owners].S[0],
                        LastName = t2125Owners[owners].S[1],
                        Percentage = (FormatDecimalValue(percentageToUse)).ToString()
                    };
                    sfdRecord.Partners.Add(sfdPartnerInformation);
                }
            }

            FFGroup(sfdRecord, client, t2125, new int[] { 8299, 9369 }, efileErrors);
            FFGroup(sfdRecord, client, t2125Client, new int[] { 9946 }, efileErrors);

            FFGroup(sfdRecord, client, client.T2125CCASummary[copyNo], null, efileErrors);
            return sfdRecord;
        }
        #endregion

        #region T2121
        private static bool IsNoT2121SFD(T12012Client client, int copyNo)
        {
            TSingleGroup t2121 = client.T2121[copyNo];
            TSingleGroup t2121Client = client.T2121Client[copyNo];
            TExpandingGroup t2121Owners = client.T2121Owners[copyNo];
            // Same test as IsNoT2125SFD, with form field 17 in place of field 12.
            return t2121Owners.GroupCount == 0 || t2121Owners[0][0] == decimal.Zero || 
                   t2121[17] == decimal.Zero && t2121Client[15] == decimal.Zero && t2121Client[7] == decimal.Zero;
        }

        private static TSFDRecord BuildT2121SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount,
            List<int> efileErrors)
        {
            TSingleGroup t2121 = client.T2121[copyNo];
            TSingleGroup t2121Client = client.T2121Client[copyNo];
            TExpandingGroup t2121Owners = client.T2121Owners[copyNo];

            client.AddSFDForm("T2121", (short)copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.IsT2121 = true;
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            // T2121 records always use BusinessType 4 with IsT2121. No street address or postal
            // code is set, so no address check runs for them.
            sfdRecord.BusinessType = 4;
            sfdRecord.SIC = AssignSIC(t2121.S[6], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            // S[3] and S[5] are joined with a space, and trimming drops that space when either
            // part is empty.
            sfdRecord.BusinessName = string.Format("{0} {1}", t2121.S[3], t2121.S[5]).Trim();
            sfdRecord.FiscalPeriodStart = t2121[1];
            sfdRecord.FiscalPeriodEnd = t2121[2];
            if (!string.IsNullOrEmpty(t2121.S[12]))
            {
                sfdRecord.PartnershipIDNumber = t2121.S[12];
            }

            sfdRecord.PercentShareOfBusiness = t2121Owners[0][0];
            sfdRecord.TaxShelterNumber = t2121.S[11];
            sfdRecord.FinalYearOfBusiness = t2121.B[0] == 1 ? (byte)1 : (byte)2;
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(t2121.S[10]);

            // Unlike T2125, a share of 100 or more is passed to FormatDecimalValue unchanged, so
            // 100 becomes "1000000".
            for (int owners = 0; owners < 5; owners++)
            {
                if ((t2121Owners.GroupCount > owners) && (t2121Owners[owners][0] > decimal.Zero))
                {
                    if (t2121Owners[owners].S[2].Equals(client.T1.S[10]))
                    {
                        continue;
                    }

                    TSFDPartnerInformation sfdPartnerInformation = new TSFDPartnerInformation
                    {
                        FirstName = t2121Owners[owners].S[0],
                        LastName = t2121Owners[owners].S[1],
                        Percentage = (FormatDecimalValue(t2121Owners[owners][0])).ToString()
                    };
                    sfdRecord.Partners.Add(sfdPartnerInformation);
                }
            }

            FFGroup(sfdRecord, client, t2121, new int[] { 8299, 9369 }, efileErrors);
            FFGroup(sfdRecord, client, t2121Client, new int[] { 9946 }, efileErrors);

            FFGroup(sfdRecord, client, client.T2121CCASummary[copyNo], null, efileErrors);
            FfsfdNumber(sfdRecord, 9936, t2121[18] + t2121[92], efileErrors);
            return sfdRecord;
        }
        #endregion

        #region T2042
        private static bool IsNoT2042SFD(T12012Client client, int copyNo)
        {
            TSingleGroup t2042 = client.T2042[copyNo];
            TSingleGroup t2042Client = client.T2042Client[copyNo];
            TExpandingGroup t2042Owners = client.T2042Owners[copyNo];
            // Same test as IsNoT2125SFD, with form field 43 in place of field 12.
            return t2042Owners.GroupCount == 0 || t2042Owners[0][0] == decimal.Zero 
                   || t2042[43] == decimal.Zero && t2042Client[15] == decimal.Zero && t2042Client[7] == decimal.Zero;
        }
        
        private static TSFDRecord BuildT2042SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount,
            List<int> efileErrors)
        {
            TSingleGroup t2042 = client.T2042[copyNo];
            TSingleGroup t2042Client = client.T2042Client[copyNo];
            TExpandingGroup t2042Owners = client.T2042Owners[copyNo];

            client.AddSFDForm("T2042", (short)copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessType = 5;
            sfdRecord.SIC = AssignSIC(t2042.S[8], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = t2042.S[3];
            // Street address and postal code come straight from S[4] and S[6], and the check below
            // flags either being empty.
            sfdRecord.StreetAddress = t2042.S[4];
            sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(t2042.S[6]);
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);
            sfdRecord.FiscalPeriodStart = t2042[1];
            sfdRecord.FiscalPeriodEnd = t2042[2];

            // B[2] of 0 gives accounting method 2; any other value gives 1.
            sfdRecord.AccountingMethod = (byte)(t2042.B[2] == 0 ? 2 : 1);
            if (!string.IsNullOrEmpty(t2042.S[14]))
            {
                sfdRecord.PartnershipIDNumber = t2042.S[14];
            }

            sfdRecord.PercentShareOfBusiness = t2042Owners[0][0];
            sfdRecord.TaxShelterNumber = t2042.S[43];
            sfdRecord.FinalYearOfBusiness = t2042.B[0] == 1 ? (byte)1 : (byte)2;
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(t2042.S[16]);

            int partnerCounter = 0;
            for (int owners = 0; owners < 5; owners++)
            {
                if ((t2042Owners.GroupCount > owners) && (t2042Owners[owners][0] > decimal.Zero))
                {
                    if (t2042Owners[owners].S[2].Equals(client.T1.S[10]))
                    {
                        continue;
                    }

                    TSFDPartnerInformation sfdPartnerInformation = new TSFDPartnerInformation
                    {
                        FirstName = t2042Owners[owners].S[0],
                        LastName = t2042Owners[owners].S[1],
                        Percentage = (FormatDecimalValue(t2042Owners[owners][0])).ToString()
                    };
                    sfdRecord.Partners.Add(sfdPartnerInformation);
                    partnerCounter++;
                }
            }

            // FfnisaGroup writes the form's amount lines with a ".000" suffix and forces 9659 and
            // 9899 to 1 when zero. It leaves out 9936, which FfsfdNumber below writes as fields
            // 108 plus 92 under the plain key "9936".
            FfnisaGroup(sfdRecord, client, t2042, new int[] { 9659, 9899 }, new int[] { 9936 });
            FFGroup(sfdRecord, client, t2042Client, new int[] { 9946 }, efileErrors);

            FfsfdNumber(sfdRecord, 9936, t2042[108] + t2042[92], efileErrors);
            FFGroup(sfdRecord, client, client.T2042CCASummary[copyNo], null, efileErrors);
            return sfdRecord;
        }
        #endregion

        #region T1164
        private static bool IsNoT1164SFD(T12012Client client, int copyNo)
        {
            TSingleGroup t1164 = client.T1164[copyNo];
            TSingleGroup t1164Client = client.T1164Client[copyNo];
            TExpandingGroup t1164Owners = client.T1164Owners[copyNo];
            // No T1164 record when there are no owner rows or the first owner's share is zero, or
            // when form field 25 and client fields 15 and 7 are all zero.
            return t1164Owners.GroupCount == 0 || t1164Owners[0][0] == decimal.Zero || t1164[25] == decimal.Zero && t1164Client[15] == decimal.Zero && t1164Client[7] == decimal.Zero;
        }

        /// <summary>
        /// Builds the T1164 record from the same copy's form, T1163 companion, client group and
        /// owner table; contact details may come from another T1163 copy.
        /// </summary>
        private static TSFDRecord BuildT1164SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, bool spouseInfo, 
            List<int> efileErrors)
        {
            TSingleGroup t1164 = client.T1164[copyNo];
            TSingleGroup t1163 = client.T1163[copyNo];
            TSingleGroup t1164Client = client.T1164Client[copyNo];
            TExpandingGroup t1164Owners = client.T1164Owners[copyNo];

            client.AddSFDForm("T1164", (short)copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.IsT1164 = true;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessType = 6;
            sfdRecord.SIC = AssignSIC(t1164.S[24], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = t1164.S[1];
            sfdRecord.StreetAddress = t1164.S[3];
            sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(t1164.S[23]);
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);
            sfdRecord.FiscalPeriodStart = t1164[1];
            sfdRecord.FiscalPeriodEnd = t1164[2];
            // Accounting method is B[2] plus one, so a box value of 0 gives 1 and 1 gives 2.
            sfdRecord.AccountingMethod = (byte) (1 + t1164.B[2]);
            // Partnership ID is assigned only when S[4] holds more than whitespace; the T1274
            // builder tests S[4] without trimming.
            if (!string.IsNullOrEmpty(t1164.S[4].Trim()))
            {
                sfdRecord.PartnershipIDNumber = t1164.S[4];
            }
            sfdRecord.PercentShareOfBusiness = t1164Owners[0][0];
            // The tax shelter number is fixed at eight zeros and the GST or business number left
            // blank, whatever the form holds.
            sfdRecord.TaxShelterNumber = "00000000";
            sfdRecord.FinalYearOfBusiness = t1164.B[5] == 1 ? (byte) 1 : (byte) 2;
            sfdRecord.GSTNumberOrBusinessNumber = "";

            int partnerCounter = 0;
            // Every owner row is visited, not only the first five, and rows with a zero or
            // negative share are skipped. The counter test rejects only counts above 5, so at most
            // six owners are listed. No owner is skipped for matching the taxpayer here.
            foreach (TSingleGroup owner in t1164Owners)
            {
                if (partnerCounter > 5 || owner[0] <= decimal.Zero)
                {
                    continue;
                }

                // When the owner row has text in S[4], that text fills the last-name field and the
                // first name is empty; otherwise S[1] and S[0] are the last and first names.
                string lastNameOrBusinessNumber = string.IsNullOrEmpty(owner.S[4]) ? owner.S[1] : owner.S[4];
                string firstName = string.IsNullOrEmpty(owner.S[4]) ? owner.S[0] : string.Empty;

                TSFDPartnerInformation sfdPartnerInformation = new TSFDPartnerInformation
                {
                    FirstName = firstName,
                    LastName = lastNameOrBusinessNumber,
                    Percentage = (FormatDecimalValue(owner[0])).ToString(),
                    SIN = owner.S[5]
                };
                sfdRecord.Partners.Add(sfdPartnerInformation);
                partnerCounter++;
            }

            // When this copy is not marked by box 31, contact details come from the first copy
            // that is. If no copy is marked, this copy's own details are used.
            if (t1163.B[31] != 1)
            {
                t1163 = FindFirstFarmCopyNo(client) ?? t1163;
            }
            sfdRecord.NISAContactFirstName = t1163.S[5];
            sfdRecord.NISAContactLastName = t1163.S[6];
            sfdRecord.NISAContactBusinessName = t1163.S[21];
            sfdRecord.NISAContactAddress = t1163.S[7];
            sfdRecord.NISAContactCity = t1163.S[8];
            sfdRecord.NISAContactProvince = (T1Province) t1163.B[0];
            sfdRecord.NISAContactPostalCode = StrUtil.StripSpacesAndHyphens(t1163.S[10]);            
            sfdRecord.CAISPublicServant = t1163.B[12];
            if (sfdRecord.CAISPublicServant == 0)
            {
                // A CAISPublicServant value of 0 adds error 80040 with no record-number offset;
                // the record is still built.
                T12012Client.AddError(80040, efileErrors);
            }
            sfdRecord.CAISDistrictName = t1163.S[20];
            // District number is field 2 formatted with no decimals, so 12.6 gives "13".
            sfdRecord.CAISDistrictNumber = t1163[2].ToString("F0");
            // Phone and fax are stored with punctuation stripped, or as ten zeros when empty.
            if (!string.IsNullOrEmpty(t1163.S[11]))
            {
                sfdRecord.NISAContactPhone = StrUtil.StripPunctuation(t1163.S[11]);
            }
            else
            {
                sfdRecord.NISAContactPhone = "0000000000";
            }
            if (!string.IsNullOrEmpty(t1163.S[12]))
            {
                sfdRecord.NISAContactFax = StrUtil.StripPunctuation(t1163.S[12]);
            }
            else
            {
                sfdRecord.NISAContactFax = "0000000000";
            }

            // The same areaCode and phone variables are reused for all four ParsePhoneNumber
            // calls; each pair is copied into the record right after its call.
            string areaCode = "";
            string phone = "";
            T12012Client.ParsePhoneNumber(t1163.S[11], ref areaCode, ref phone, efileErrors);
            sfdRecord.AgriContactEveningAreaCode = areaCode;
            sfdRecord.AgriContactEveningPhone = phone;

            T12012Client.ParsePhoneNumber(t1163.S[12], ref areaCode, ref phone, efileErrors);
            sfdRecord.AgriContactFaxAreaCode = areaCode;
            sfdRecord.AgriContactFaxNumber = phone;

            T12012Client.ParsePhoneNumber(t1163.S[2], ref areaCode, ref phone, efileErrors);
            sfdRecord.AgriClientEveningAreaCode = areaCode;
            sfdRecord.AgriClientEveningPhone = phone;

            T12012Client.ParsePhoneNumber(t1163.S[18], ref areaCode, ref phone, efileErrors);
            sfdRecord.AgriClientFaxAreaCode = areaCode;
            sfdRecord.AgriClientFaxNumber = phone;

            // The PIN text is kept only when it parses as a long; anything else, including null or
            // empty text, becomes "0".
            sfdRecord.NISAPIN = long.TryParse(t1163.S[13], out _) ? t1163.S[13] : "0";
            // Years farmed drops the fraction of field 1 before the byte cast, so 12.9 gives 12.
            sfdRecord.NISAYearsFarmed = (byte)Math.Truncate(t1163[1]);
            sfdRecord.NISASendBenefitsCalc = t1163.B[32];
            sfdRecord.CAISProductionCycle = t1163.B[34];
            sfdRecord.CAISSelectionBox = t1163.B[30];

            sfdRecord.CAISDistrictCountyNumber = t1163.B[35];
            sfdRecord.NISAProvinceFarmstead = (T1Province) t1163.B[10];
            // Business type code is B[3] plus one.
            sfdRecord.NISABusinessTypeCode = (byte)(t1164.B[3] + 1);
            sfdRecord.NISAContactPersonIndicatorCode = t1163.B[1];
            sfdRecord.NISAFarmingOperationFeeder = t1164.B[6];
            sfdRecord.NISAFarmingOperationLanlord = t1164.B[7];
            sfdRecord.NISAFarmingOperationTenant = t1164.B[8];

            FfAgriCommodities(sfdRecord.AgriIncomeCommoditiesColl, 9950, t1164[7], client.T1164QualifyingIncome[copyNo], 0, decimal.Zero);
            FfAgriCommodities(sfdRecord.AgriExpensesCommoditiesColl, 9960, t1164[31], client.T1164QualifyingExpenses[copyNo], 575, t1164[151]);
            // The second array keeps lines out of the group pass. 9575, 9600, 9896 and 9936 are
            // written below from sums, and 9950 and 9960 already went into the commodity
            // collections.
            FfnisaGroup(sfdRecord, client, t1164,
                new int[] { 9969, 9959 }, new int[] { 46, 575, 613, 841, 846, 847, 9575, 9950, 9600, 9896, 9960, 9936 });
            // The client group forces 9944 and 9946 to 1 when zero and excludes nothing.
            FfnisaGroup(sfdRecord, client, t1164Client, new int[] { 9944, 9946 }, null);

            // Each total is written only when non-zero. A negative total adds an error offset by
            // the record number, since none of these lines is in AllowNegative.
            FfsfdNumber(sfdRecord, 9575, t1164[12] + t1164[29], efileErrors);
            FfsfdNumber(sfdRecord, 9600, t1164[20] + client.T1164OtherIncome[copyNo].SumSlips(1), efileErrors);
            FfsfdNumber(sfdRecord, 9896, t1164[85] + t1164[35] + client.T1164NonEligibleExpenses[copyNo].SumSlips(1), efileErrors);
            // Field 82 is rounded with MathUtil.CRound before field 92 is added.
            FfsfdNumber(sfdRecord, 9936, MathUtil.CRound(t1164[82]) + t1164[92], efileErrors);
            FFGroup(sfdRecord, client, client.T1164CCASummary[copyNo], null, efileErrors);
            return sfdRecord;
        }
        #endregion

        #region T3
        private static bool IsNoT3SFD(T12012Client client, int copyNo, bool isFromSpouse)
        {
            TExpandingGroupRow t3 = isFromSpouse ? client.Spouse.T3Table[copyNo] : client.T3Table[copyNo];
            decimal tempT3Capital = (isFromSpouse ? t3[0] : t3[19]);
            // No T3 record when field 4 times the second factor, divided by 100, is below 1.
            // Spouse rows use field 0 as that factor, primary rows field 19. Example: 50 × 1.5 /
            // 100 = 0.75 gives no record; 50 × 2 / 100 = 1 gives one.
            if (((t3[4] * tempT3Capital) / 100) < 1)
                return true;
            return false;
        }

        private static TSFDRecord BuildT3SFD(T12012Client client, bool hasBuildStream, int copyNo, string dcn, int sfdCount,
            List<int> efileErrors, bool isFromSpouse)
        {
            TExpandingGroupRow t3 = isFromSpouse ? client.Spouse.T3Table[copyNo] : client.T3Table[copyNo];

            client.AddSFDForm("T3", (byte) copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.IsT3 = true;
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte) sfdCount;
            // T3 records use BusinessType 2 and a fixed SIC without the AssignSIC check. Name,
            // address, postal code and fiscal end come from the client's T1Info group, not the T3
            // row.
            sfdRecord.BusinessType = 2;
            sfdRecord.SIC = 526912;

            sfdRecord.BusinessName = (client.T1Info.S[3] + " " + client.T1Info.S[4]).Trim();
            sfdRecord.StreetAddress = T12012Client.GetClientAddress(client, false);
            sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(client.T1Info.S[10]);
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);

            sfdRecord.FiscalPeriodStart = TaxYearConstants.CurrentYearTaxConstants.StartOfTaxYear;
            // The fiscal period ends on T1Info field 4 when it is positive, otherwise at the end
            // of the tax year.
            sfdRecord.FiscalPeriodEnd = client.T1Info[4] > decimal.Zero
                                            ? client.T1Info[4]
                                            : TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear;

            decimal t5013Inc = decimal.Zero;
            decimal t5013Loss = decimal.Zero;
            // GetT5013Values receives field 4 as the amount along with fields 19 and 0. The chosen
            // output, loss for spouse rows and income otherwise, is written under all five lines.
            T12012Client.GetT5013Values(t3[4], t3[19], t3[0], ref t5013Inc, ref t5013Loss);

            decimal sfdValue = isFromSpouse ? t5013Loss : t5013Inc;
            sfdRecord.AddFreeFormNumber("8000", sfdValue);
            sfdRecord.AddFreeFormNumber("8299", sfdValue);
            sfdRecord.AddFreeFormNumber("8519", sfdValue);
            sfdRecord.AddFreeFormNumber("9369", sfdValue);
            sfdRecord.AddFreeFormNumber("9946", sfdValue);
            return sfdRecord;
        }
        #endregion

        /// <summary>
        /// Returns true at the first true element; an empty array gives false.
        /// </summary>
        private static bool SectionIsUsed(bool[] sectionsArray)
        {
            foreach (bool used in sectionsArray)
            {
                if (used)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans indexes up to T1CAIS.CopyCount and returns the T1CAIS copy at the first index
        /// whose T1163 copy has B[31] equal to 1, or null when none is marked.
        /// </summary>
        private static TSingleGroup FindFirstFarmT1CAISCopyNo(T12012Client changed)
        {
            TSingleGroup t1CAIS = null;
            for (int copyNo = 0; copyNo < changed.T1CAIS.CopyCount; copyNo++)
            {
                if (changed.T1163[copyNo].B[31] == 1)
                {
                    t1CAIS = changed.T1CAIS[copyNo];
                    break;
                }
            }
            return t1CAIS;
        }

        /// <summary>
        /// Formats a value as its whole part followed by its fractional digits, padded to the given number of decimals.
        /// </summary>
        /// <param name="aVar"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public static string FormatCAISDecimalValueAsString(decimal aVar, int decimals = 3)
        {
            string result = "";
            // Zero returns an empty string, so a zero quantity produces no digits at all.
            if (aVar != decimal.Zero)
            {
                // Truncation keeps the sign in the whole part while the fraction is taken as
                // absolute, so -2.25 yields whole part -2 and fraction 0.25.
                decimal fpc = Math.Truncate(aVar);
                decimal fdecimals = Math.Abs(aVar - fpc);
                result = StrUtil.FloatToStrF(fdecimals, TFloatFormat.ffFixed, decimals, decimals);
                // Substring(2) drops the leading digit and separator of the fixed-format fraction,
                // keeping only the digits after the point; a zero fraction gives an empty string
                // instead.
                result = fdecimals == decimal.Zero ? "" : result.Substring(2);
                // An empty result becomes three or two zeros, and a short one is right-padded, so
                // for 2 or 3 places the output ends with exactly that many implied fraction digits
                // and has no separator. With three places, 12.5 gives "12500", 7 gives "7000" and
                // -2.25 gives "-2250".
                if (string.IsNullOrEmpty(result.Trim()))
                {
                    result = decimals == 3 ? "000" : "00";
                }
                else
                {
                    if (decimals == 3 && result.Length < 3)
                        result = result.PadRight(3, '0');
                    else if (decimals == 2 && result.Length < 2)
                        result = result.PadRight(2, '0');
                }
                result = string.Format("{0}{1}", fpc.ToString("F0"), result);
            }
            return result;
        }

        #region T1274
        private static bool IsNoT1274SFD(T12012Client client, int copyNo)
        {
            TSingleGroup t1CAIS = client.T1163[copyNo];
            TSingleGroup t1164 = client.T1164[copyNo];
            TExpandingGroup t1164Owners = client.T1164Owners[copyNo];
            TSingleGroup t1164Client = client.T1164Client[copyNo];
            // No T1274 record when there are no T1164 owner rows or the first owner's R[0] is
            // zero. There is also none when the T1163 copy, held in the local named t1CAIS, has
            // B[30] of 0, or when T1164 field 25 and client field 15 are both zero. B[30] is the
            // box BuildT1164SFD copies into CAISSelectionBox.
            return t1164Owners.GroupCount == 0 || t1164Owners[0].R[0] == decimal.Zero 
                   || t1CAIS.B[30] == 0 || t1164[25] == decimal.Zero && t1164Client[15] == decimal.Zero;
        }

        /// <summary>
        /// Builds the T1274 record for a farm copy from T1163, T1164 and its client and owner
        /// groups. It also reads T1CAIS and the same copy's inventory, purchase, deferred income
        /// and payables tables. It sets the two ref flags from how many crop and livestock rows it
        /// kept.
        /// </summary>
        private static TSFDRecord BuildT1274SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, bool spouseInfo, 
            List<int> efileErrors, ref bool sfdt1274OnlineMaxReached, ref bool sfdt1274OnlinePlusMaxReached)
        {
            TSingleGroup t1CAIS = client.T1CAIS[copyNo];
            TSingleGroup t1163 = client.T1163[copyNo];
            TSingleGroup t1164 = client.T1164[copyNo];
            TExpandingGroup t1164Owners = client.T1164Owners[copyNo];
            TSingleGroup t1164Client = client.T1164Client[copyNo];
            // t1274 and t1CAIS start as the same T1CAIS group. Only t1CAIS may be replaced below,
            // so contract, disaster and land summary fields always come from this copy.
            TSingleGroup t1274 = client.T1CAIS[copyNo];

            bool[] propertiesUsed = new bool[13];

            client.AddSFDForm("T1274", (short)copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.IsT1274 = true;
            sfdRecord.BusinessType = 9;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessName = t1164.S[1];
            sfdRecord.StreetAddress = t1164.S[3];
            sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(t1164.S[23]);
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);
            sfdRecord.SIC = AssignSIC(t1164.S[24], sfdCount, efileErrors);
            sfdRecord.FiscalPeriodStart = t1164[1];
            sfdRecord.FiscalPeriodEnd = t1164[2];
            sfdRecord.AccountingMethod = (byte)(1 + t1164.B[2]);
            if (!string.IsNullOrEmpty(t1164.S[4]))
            {
                sfdRecord.PartnershipIDNumber = t1164.S[4];
            }
            // Contact and PIN data are replaced together from the first marked farm. When no
            // copy is marked, the contact data stays this copy's and the PIN data is null.
            if (t1163.B[31] != 1)
            {
                t1163 = FindFirstFarmCopyNo(client) ?? t1163;
                t1CAIS = FindFirstFarmT1CAISCopyNo(client);
            }

            string areaCode = "";
            string phone = "";
            sfdRecord.CAISClientFax = t1163.S[18];
            // Fax and evening phone are parsed into area code and number only when present; with
            // an empty value those record fields are left unset.
            if (!string.IsNullOrEmpty(sfdRecord.CAISClientFax))
            {
                T12012Client.ParsePhoneNumber(t1163.S[18], ref areaCode, ref phone, efileErrors);
                sfdRecord.AgriClientFaxAreaCode = areaCode;
                sfdRecord.AgriClientFaxNumber = phone;
            }

            sfdRecord.CAISDistrictName = t1163.S[20];
            // Unlike the T1164 record, the district number uses the default decimal format, so it
            // keeps any decimal places the value carries.
            sfdRecord.CAISDistrictNumber = t1163[2].ToString();
            sfdRecord.CAISClientEveningPhone = t1163.S[2];
            if (!string.IsNullOrEmpty(sfdRecord.CAISClientEveningPhone))
            {
                T12012Client.ParsePhoneNumber(t1163.S[2], ref areaCode, ref phone, efileErrors);
                sfdRecord.AgriClientEveningAreaCode = areaCode;
                sfdRecord.AgriClientEveningPhone = phone;
            }

            sfdRecord.CAISPublicServant = t1163.B[12];
            if (sfdRecord.CAISPublicServant == 0)
            {
                T12012Client.AddError(80040, efileErrors);
            }

            sfdRecord.CAISMeridian = t1163.S[16];
            sfdRecord.CAISQuarter = t1163.S[15];
            // Range, section and township are truncated to integers, so 14.7 becomes 14.
            sfdRecord.CAISRange = (int)Math.Truncate(t1163[6]);
            sfdRecord.CAISSection = (int)Math.Truncate(t1163[4]);
            sfdRecord.CAISTownship = (int)Math.Truncate(t1163[5]);
            sfdRecord.CAISModifiedAccrualDocs = t1163.B[16];
            sfdRecord.CAISOperationCombined = t1163.B[14];

            // B[19] feeds both CAISReceivablesAdjustmentWorksheet and CAISProductiveCapacity, and
            // B[14] feeds both CAISOperationCombined and CAISCombined.
            sfdRecord.CAISReceivablesAdjustmentWorksheet = t1163.B[19];
            sfdRecord.CAISCombined = t1163.B[14];

            // The null-conditional reads turn a missing T1CAIS group into empty PIN strings
            // instead of an exception.
            sfdRecord.CAISPinField1 = t1CAIS?.S[40] ?? "";
            sfdRecord.CAISAddRemove1 = t1163.B[22];
            sfdRecord.CAISPinField2 = t1CAIS?.S[41] ?? "";
            sfdRecord.CAISAddRemove2 = t1163.B[23];
            sfdRecord.CAISPinField3 = t1CAIS?.S[42] ?? "";
            sfdRecord.CAISAddRemove3 = t1163.B[24];
            sfdRecord.CAISPinField4 = t1CAIS?.S[43] ?? "";
            sfdRecord.CAISAddRemove4 = t1163.B[25];
            sfdRecord.CAISProductiveCapacity = t1163.B[19];
            sfdRecord.CAISSpecifyOtherDocs = t1163.S[14];
            sfdRecord.CAISPerishableCommodites = t1163.B[20];
            sfdRecord.CAISReceipts = t1163.B[18];

            sfdRecord.NISAProvinceFarmstead = (T1Province)t1163.B[10];
            sfdRecord.NISAFarmingOperationFeeder = t1164.B[6];
            sfdRecord.NISAFarmingOperationLanlord = t1164.B[7];
            sfdRecord.NISAFarmingOperationTenant = t1164.B[8];
            sfdRecord.NISABusinessTypeCode = (byte)(t1164.B[3] + 1);
            sfdRecord.NISAContactPersonIndicatorCode = t1163.B[1];
            sfdRecord.NISAContactFirstName = t1163.S[5];
            sfdRecord.NISAContactLastName = t1163.S[6];
            sfdRecord.NISAContactBusinessName = t1163.S[21];
            sfdRecord.NISAContactAddress = t1163.S[7];
            sfdRecord.NISAContactCity = t1163.S[8];
            sfdRecord.NISAContactProvince = (T1Province)t1163.B[0];
            sfdRecord.NISAContactPostalCode = StrUtil.StripSpacesAndHyphens(t1163.S[10]);

            // These two parses run unconditionally, unlike the client fax and evening phone above.
            T12012Client.ParsePhoneNumber(t1163.S[11], ref areaCode, ref phone, efileErrors);
            sfdRecord.AgriContactEveningAreaCode = areaCode;
            sfdRecord.AgriContactEveningPhone = phone;

            T12012Client.ParsePhoneNumber(t1163.S[12], ref areaCode, ref phone, efileErrors);
            sfdRecord.AgriContactFaxAreaCode = areaCode;
            sfdRecord.AgriContactFaxNumber = phone;

            FfAgriCommodities(sfdRecord.AgriIncomeCommoditiesColl, 9950, t1164[7], client.T1164QualifyingIncome[copyNo], 0, decimal.Zero);
            FfAgriCommodities(sfdRecord.AgriExpensesCommoditiesColl, 9960, t1164[31], client.T1164QualifyingExpenses[copyNo], 575, t1164[151]);

            int cropCounter = 0;
            int livestockCounter = 0;
            int cropsCount = client.T1CAISCropInventory[copyNo].GroupCount;
            int livestockCount;
            TSingleGroup grp;

            // Contract numbers, the crop disaster box and the land summaries are filled only when
            // the crop inventory has rows.
            if (cropsCount > 0)
            {
                sfdRecord.IsT1274 = true;
                int contractNumberCounter = 0;
                // Non-empty S[8] through S[13] fill ContractNumbers from slot 0 without gaps, so
                // text in only S[8] and S[11] lands in slots 0 and 1.
                for (int i = 8; i <= 13; i++)
                {
                    if (!string.IsNullOrEmpty(t1274.S[i]))
                    {
                        sfdRecord.ContractNumbers[contractNumberCounter].ContractNumber = t1274.S[i];
                        contractNumberCounter++;
                    }
                }

                sfdRecord.CAISDisasterCrop = t1274.B[1];

                for (int cropCopyNumber = 0; cropCopyNumber < cropsCount; cropCopyNumber++)
                {
                    TExpandingGroupRow cropRow = client.T1CAISCropInventory[copyNo][cropCopyNumber];

                    // A crop row is kept when any of the fields behind Acres, CropQuantityProduced
                    // or CropEndingInventory is non-zero; a row with only a market value is
                    // dropped.
                    if (cropRow[2] != decimal.Zero || cropRow[4] != decimal.Zero || cropRow[9] != decimal.Zero)
                    {
                        // Units text is left-padded with zeros to two characters, so "5" becomes
                        // "05". Quantities use three implied decimals and market value two,
                        // through FormatCAISDecimalValueAsString.
                        TCAISCropInformation cropInformation = new TCAISCropInformation
                        {
                            CropCode = (int)Math.Truncate(cropRow.R[0]),
                            Units = cropRow.S[2].PadLeft(2, '0'),
                            Acres = FormatCAISDecimalValueAsString(cropRow.R[2]),
                            CropQuantityProduced = FormatCAISDecimalValueAsString(cropRow.R[4]),
                            CropEndingInventory = FormatCAISDecimalValueAsString(cropRow.R[9]),
                            MarketValue = FormatCAISDecimalValueAsString(cropRow.R[12], 2)
                        };
                        sfdRecord.Crops.Add(cropInformation);

                        if ((propertiesUsed[8] == false) && (!cropRow.IsEmptyIncludes(new int[] { 0, 2, 4, 9, 12 }, new int[] { 1, 2 })))
                        {
                            propertiesUsed[8] = true;
                        }
                        cropCounter++;
                    }
                }

                sfdRecord.CAISUnseeded = FormatCAISDecimalValueAsString(t1274[9]);
                sfdRecord.CAISSummerfallow = FormatCAISDecimalValueAsString(t1274[11]);
                sfdRecord.CAISPasture = FormatCAISDecimalValueAsString(t1274[12]);
                sfdRecord.CAISWasteland = FormatCAISDecimalValueAsString(t1274[13]);
            }
            livestockCount = client.T1CAISLivestockInventory[copyNo].GroupCount;
            if (livestockCount > 0)
            {
                sfdRecord.CAISDisasterLivestock = t1274.B[2];
                for (int livestockCopyNumber = 0; livestockCopyNumber < livestockCount; livestockCopyNumber++)
                {
                    TExpandingGroupRow livestockRow = client.T1CAISLivestockInventory[copyNo][livestockCopyNumber];

                    // A livestock row needs both a non-zero ending inventory in field 8 and a
                    // non-zero code in field 0.
                    if (livestockRow[8] != decimal.Zero && livestockRow[0] != decimal.Zero)
                    {
                        TCAISLivestockInformation livestockInformation = new TCAISLivestockInformation
                        {
                            LivestockCode = (int)Math.Truncate(livestockRow.R[0]),
                            LivestockMarketValue = FormatCAISDecimalValueAsString(livestockRow.R[11], 2),
                            LivestockEndingInventory = FormatCAISDecimalValueAsString(livestockRow.R[8])
                        };

                        sfdRecord.Livestock.Add(livestockInformation);
                        if (propertiesUsed[7] == false 
                            && (!livestockRow.IsEmptyIncludes(new int[] { 0, 8, 11 }, new int[] { 1 })))
                        {
                            propertiesUsed[7] = true;
                        }
                        livestockCounter++;
                    }
                }
            }
            // More than 10 kept crop or livestock rows sets the first flag, more than 50 the
            // second; 12 crop rows with 3 livestock rows sets only the first.
            sfdt1274OnlineMaxReached = cropCounter > 10 || livestockCounter > 10;
            sfdt1274OnlinePlusMaxReached = cropCounter > 50 || livestockCounter > 50;


            // The fourteen fixed unit fields 0 to 13 are copied in order into the CAISLivestock
            // properties; zero fields become empty strings.
            grp = client.T1CAISLivestockInventoryUnits[copyNo];
            sfdRecord.CAISLivestock104 = FormatCAISDecimalValueAsString(grp[0]);
            sfdRecord.CAISLivestock123 = FormatCAISDecimalValueAsString(grp[1]);
            sfdRecord.CAISLivestock145 = FormatCAISDecimalValueAsString(grp[2]);
            sfdRecord.CAISLivestock105 = FormatCAISDecimalValueAsString(grp[3]);
            sfdRecord.CAISLivestock106 = FormatCAISDecimalValueAsString(grp[4]);
            sfdRecord.CAISLivestock125 = FormatCAISDecimalValueAsString(grp[5]);
            sfdRecord.CAISLivestock124 = FormatCAISDecimalValueAsString(grp[6]);
            sfdRecord.CAISLivestock141 = FormatCAISDecimalValueAsString(grp[7]);
            sfdRecord.CAISLivestock142 = FormatCAISDecimalValueAsString(grp[8]);
            sfdRecord.CAISLivestock113 = FormatCAISDecimalValueAsString(grp[9]);
            sfdRecord.CAISLivestock108 = FormatCAISDecimalValueAsString(grp[10]);
            sfdRecord.CAISLivestock109 = FormatCAISDecimalValueAsString(grp[11]);
            sfdRecord.CAISLivestock143 = FormatCAISDecimalValueAsString(grp[12]);
            sfdRecord.CAISLivestock144 = FormatCAISDecimalValueAsString(grp[13]);

            // Fields 15 to 18 hold other livestock amounts whose codes sit four fields later, in
            // 19 to 22. Each non-zero amount adds an entry with its code truncated to a whole
            // number.
            for (int otherCounter = 15; otherCounter < 19; otherCounter++)
            {
                if (client.T1CAISLivestockInventoryUnits[copyNo][otherCounter] != decimal.Zero)
                {
                    TCAISLivestockOther livestockOtherInformation = new TCAISLivestockOther
                    {
                        LivestockOtherCode = Math.Truncate(client.T1CAISLivestockInventoryUnits[copyNo].R[otherCounter + 4]).ToString("F0"),
                        LivestockOtherAmount = FormatCAISDecimalValueAsString(client.T1CAISLivestockInventoryUnits[copyNo].R[otherCounter])
                    };

                    sfdRecord.LivestockOther.Add(livestockOtherInformation);
                }
            }

            if (!client.T1CAISLivestockInventoryUnits[copyNo].IsEmptyIncludes(new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 })
                || !client.T1CAISLivestockInventoryUnits[copyNo].IsEmptyIncludes(new int[] { 15, 16, 17, 18, 19, 20, 21, 22, 30, 31 }, new int[] { 1, 2, 4, 5, 7, 8, 10, 11, 20, 21 }))
            {
                propertiesUsed[9] = true;
            }

            // Field 30 is one more other-livestock amount, with its code in field 31.
            if (client.T1CAISLivestockInventoryUnits[copyNo][30] != decimal.Zero)
            {
                TCAISLivestockOther livestockOtherInformation = new TCAISLivestockOther
                {
                    LivestockOtherCode = Math.Truncate(client.T1CAISLivestockInventoryUnits[copyNo][31]).ToString("F0"),
                    LivestockOtherAmount = FormatCAISDecimalValueAsString(client.T1CAISLivestockInventoryUnits[copyNo][30])
                };

                sfdRecord.LivestockOther.Add(livestockOtherInformation);
            }

            // Purchased input rows are kept when field 3 is non-zero after truncation, so an end
            // value of 0.75 is dropped. Code and end value are sent as whole numbers.
            for (int purchaseCounter = 0; purchaseCounter < client.T1CAISPurchaseInputsValuation[copyNo].GroupCount; purchaseCounter++)
            {
                TExpandingGroupRow purchaseRow = client.T1CAISPurchaseInputsValuation[copyNo][purchaseCounter];
                if (Math.Truncate(purchaseRow[3]) != decimal.Zero)
                {
                    TCAISPurchaseInputs purchaseInputs = new TCAISPurchaseInputs
                    {
                        PurchaseCode = Math.Truncate(purchaseRow.R[0]).ToString("F0"),
                        PurchaseEnd = Math.Truncate(purchaseRow.R[3]).ToString("F0")
                    };

                    sfdRecord.PurchaseInputs.Add(purchaseInputs);

                    if ((propertiesUsed[10] == false) 
                        && (!purchaseRow.IsEmptyIncludes(new int[] { 0, 3 }, new int[] { 1 })))
                    {
                        propertiesUsed[10] = true;
                    }
                }
            }
            for (int purchaseCounter = 0; purchaseCounter < client.T1CAISPurchaseDeferredIncomeReceivables[copyNo].GroupCount; purchaseCounter++)
            {
                TExpandingGroupRow purchaseRow = client.T1CAISPurchaseDeferredIncomeReceivables[copyNo][purchaseCounter];
                // Deferred income rows follow the same rule, except that a row with code 4999 is
                // always kept, even with a zero value.
                if (Math.Truncate(purchaseRow[3]) != decimal.Zero || purchaseRow[0] == 4999M)
                {
                    TCAISDeferredIncome purchaseInputs = new TCAISDeferredIncome
                    {
                        DeferredCode = Math.Truncate(purchaseRow[0]).ToString("F0"),
                        DeferredEnd = Math.Truncate(purchaseRow[3]).ToString("F0")
                    };

                    sfdRecord.DeferredIncome.Add(purchaseInputs);

                    if ((propertiesUsed[11] == false)
                        && (!purchaseRow.IsEmptyIncludes(new int[] { 0, 3 }, new int[] {1})))
                    {
                        propertiesUsed[11] = true;
                    }
                }
            }
            cropCounter = 1;
            for (int purchaseCounter = 0; purchaseCounter < client.T1CAISAccountsPayable[copyNo].GroupCount; purchaseCounter++)
            {
                TExpandingGroupRow purchaseRow = client.T1CAISAccountsPayable[copyNo][purchaseCounter];
                // Accounts payable rows use the same truncated field 3 test.
                if (Math.Truncate(purchaseRow[3]) != decimal.Zero)
                {
                    TCAISAccounts accountInfo = new TCAISAccounts
                    {
                        AccountsCode = Math.Truncate(purchaseRow.R[0]).ToString("F0"),
                        AccountsEnd = Math.Truncate(purchaseRow.R[3]).ToString("F0")
                    };

                    sfdRecord.Accounts.Add(accountInfo);

                    if ((propertiesUsed[12] == false)
                        && (!purchaseRow.IsEmptyIncludes(new int[] { 0, 3 }, new int[] { 1 })))
                    {
                        propertiesUsed[12] = true;
                    }
                }
            }
            // A contact first or last name that is only a period, ignoring surrounding spaces,
            // adds error 80012 with no record-number offset; the record is still returned.
            if (t1163.S[5].Trim().Equals(".") || t1163.S[6].Trim().Equals("."))
            {
                T12012Client.AddError(80012, efileErrors);
            }
            return sfdRecord;
        }
        #endregion

        #region T776
        private static bool IsNoT776SFD(T12012Client client, int copyNo)
        {
            TSingleGroup t776 = client.T776[copyNo];
            TSingleGroup t776Client = client.T776Client[copyNo];
            TExpandingGroup t776Owners = client.T776Owners[copyNo];
            // No T776 record when there are no owner rows, the first owner's share is zero, or
            // both form field 31 and client field 21 are zero.
            return t776Owners.GroupCount == 0 || t776Owners[0][0] == decimal.Zero || t776[31] == decimal.Zero && t776Client[21] == decimal.Zero;
        }

        private static TSFDRecord BuildT776SFD(T12012Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount,
            List<int> efileErrors)
        {
            TSingleGroup t776 = client.T776[copyNo];
            TSingleGroup t776Client = client.T776Client[copyNo];
            TExpandingGroup t776Owners = client.T776Owners[copyNo];
            TExpandingGroup t776IncomeTable = client.T776IncomeTable[copyNo];

            client.AddSFDForm("T776", (short)copyNo);

            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            // T776 records use BusinessType 1 and a fixed SIC, so this builder raises no SIC
            // error; the business name comes from the client group.
            sfdRecord.BusinessType = 1;
            sfdRecord.SIC = 531111;
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = t776Client.S[1];

            // Address and postal code come from the first income table row, joined as "S[0]
            // S[1],S[2]" and passed through StrUtil.StrNormalize. With no rows both are empty, and
            // the check below adds error sfdCount * 100000 + 1120.
            if (t776IncomeTable.GroupCount > 0)
            {
                TSingleGroup rentalProperty = t776IncomeTable[0];
                sfdRecord.StreetAddress = StrUtil.StrNormalize(string.Format(
                    "{0} {1},{2}", rentalProperty.S[0], rentalProperty.S[1], rentalProperty.S[2]));
                sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(rentalProperty.S[3]);
            }
            else
            {
                sfdRecord.StreetAddress = "";
                sfdRecord.PostalCode = "";
            }
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);
            sfdRecord.FiscalPeriodStart = t776[1];
            sfdRecord.FiscalPeriodEnd = t776[2];
            // PartnershipIDNumber is assigned from S[6] even when empty, unlike the other
            // builders, which test for text first.
            sfdRecord.PartnershipIDNumber = t776.S[6];

            sfdRecord.PercentShareOfBusiness = t776Owners[0][0];
            sfdRecord.TaxShelterNumber = t776.S[7];
            sfdRecord.FinalYearOfBusiness = t776.B[0] == 1 ? (byte)1 : (byte)2;
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(t776.S[8]);

            for (int owners = 0; owners < 5; owners++)
            {
                if ((t776Owners.GroupCount > owners) && (t776Owners[owners][0] > decimal.Zero))
                {
                    if (t776Owners[owners].S[2].Equals(client.T1.S[10]))
                    {
                        continue;
                    }

                    // If the owner row's S[1] is empty, S[0] fills the last-name field with no
                    // first name; otherwise S[0] is the first name and S[1] the last.
                    string lastNameOrBusinessNumber = string.IsNullOrEmpty(t776Owners[owners].S[1])
                                                          ? t776Owners[owners].S[0]
                                                          : t776Owners[owners].S[1];
                    string firstName = string.IsNullOrEmpty(t776Owners[owners].S[1])
                                           ? string.Empty
                                           : t776Owners[owners].S[0];

                    TSFDPartnerInformation sfdPartnerInformation = new TSFDPartnerInformation
                    {
                        FirstName = firstName,
                        LastName = lastNameOrBusinessNumber,
                        Percentage = (FormatDecimalValue(t776Owners[owners][0])).ToString()
                    };
                    sfdRecord.Partners.Add(sfdPartnerInformation); 
                }
            }

            FFGroup(sfdRecord, client, t776, new int[] { 8299, 9369 }, efileErrors);

            FFGroup(sfdRecord, client, t776Client, new int[] { 9946 }, efileErrors);

            sfdRecord.AddFreeFormNumber("9270", client.T776OtherExpenses[copyNo].SumSlips());
            FFGroup(sfdRecord, client, client.T776CCASummary[copyNo], null, efileErrors);
            return sfdRecord;
        }
        #endregion

        /// <summary>
        /// Scales a percentage by 10000 and formats it with no decimals, so 25.5 gives 255000 and
        /// 12.34567 gives 123457. Text that fails to parse leaves the result at 1. An
        /// OverflowException from Convert.ToInt32 is not caught.
        /// </summary>
        private static int FormatDecimalValue(decimal value)
        {
            string formattedValue = (value * 10000).ToString("F0");
            int iFormattedValue = 1;
            try
            {
                iFormattedValue = Convert.ToInt32(formattedValue);
            }
            catch (FormatException)
            {
                //do nothing
            }
            return iFormattedValue;
        }

        private static bool ContainsLine(int[] array, int lineNumber)
        {
            // A null array counts as containing no lines.
            return array?.Contains(lineNumber) == true;
        }

        private static void FFGroup(TSFDRecord sfdRecord, T12012Client client, TSingleGroup grp, int[] entryRequired,
            List<int> efileErrors)
        {
            // Only a Dictionary<IFieldCode, FieldDictionaryItem> is accepted. Any other dictionary
            // type makes the method return without writing or checking anything.
            var dict = client.GPFormSet.FieldDictionary as Dictionary<IFieldCode, FieldDictionaryItem>;
            if (dict == null)
            {
                return;
            }
            // Selects the amount fields of this group that carry a line number; each is written
            // under that line.
            foreach (FieldDictionaryItem i in dict.Values.Where(i=>i.FieldCode.GroupID == grp.GroupID 
                             && i.FieldCode.FDType == FieldData.Amount
                             && TLineNumberHelper.HasLineNumber(i.LineNumber)))
            {
                // The field is floored then cast, so 12.9 becomes 12 and -0.5 becomes -1.
                var value = (int)Math.Floor(grp[i.FieldCode.Index]);
                int lineNumber = 0;
                try
                {
                    // A non-numeric line number leaves lineNumber at 0, which the range test below
                    // excludes.
                    lineNumber = Convert.ToInt32(i.LineNumber.Line);
                }
                catch (FormatException)
                {
                    //do nothing
                }

                // Required lines are sent as 1 when their value is zero.
                if (value == 0 && ContainsLine(entryRequired, lineNumber))
                {
                    value = 1;
                }

                if (value != 0 && lineNumber >= 100 && lineNumber <= 9999)
                {
                    sfdRecord.AddFreeFormNumber(lineNumber.ToString(), value);
                }

                if (value < 0 && !AllowNegative(lineNumber))
                {
                    T12012Client.AddError(sfdRecord.RecordNumber * 100000 + 30000 + lineNumber, efileErrors);
                }
            }
        }

        private static void FfnisaGroup(TSFDRecord sfdRecord, T12012Client client, TSingleGroup g, int[] entryRequiredLines, 
            int[] noEntryRequiredLines)
        {

            // Unlike FFGroup, this reads the field dictionary through its enumerable interface. It
            // keeps the floored value as a decimal, keys lines as "line.000", and does no range or
            // negative check. A non-numeric line number therefore becomes 0 and is written as
            // "0.000" when its value is non-zero.
            foreach (IFieldDictionaryItem fieldItem in ((TGPClient)client).GPFormSet.FieldDictionary.Where(fieldItem => fieldItem.FieldCode.GroupID == g.GroupID).ToList())
            {
                if (fieldItem.FieldCode.FDType != FieldData.Amount || !TLineNumberHelper.HasLineNumber(fieldItem.LineNumber))
                {
                    continue;
                }

                var value = Math.Floor(g[fieldItem.FieldCode.Index]);
                int lineNumber = 0;

                try
                {
                    lineNumber = Convert.ToInt32(fieldItem.LineNumber.Line);
                }
                catch (FormatException)
                {
                    //do nothing
                }

                if (value == 0.0M && ContainsLine(entryRequiredLines, lineNumber))
                {
                    value = 1.0M;
                }

                // Lines listed in noEntryRequiredLines are never written here, even when forced to
                // 1 above.
                if (value != 0.0M && !ContainsLine(noEntryRequiredLines, lineNumber))
                {
                    sfdRecord.AddFreeFormNumber(string.Format("{0}.000", lineNumber), value);
                }
            }
        }

        private static bool AllowNegative(int lineNumber)
        {
            // Lines whose negative values raise no error in FFGroup and FfsfdNumber.
            return new[] { 8519, 9369, 9899, 9944, 9946, 9969 }.Any(value => lineNumber == value);
        }

        /// <summary>
        /// Inserts "RT" after the first nine characters of an account number that is not 15 characters long
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <returns></returns>
        private static string FormatAccountNumber(string accountNumber)
        {
            // Null, empty and 15-character input are returned unchanged. Input shorter than 9
            // characters gets "RT" appended, so "12345" gives "12345RT". Otherwise "RT" follows
            // the first nine characters, so "1234567890001" gives "123456789RT0001" and a
            // 9-character number ends in "RT".
            if (!string.IsNullOrEmpty(accountNumber))
            {
                if (accountNumber.Length != 15)
                {
                    string part1 = string.Empty;
                    string part2 = string.Empty;
                    if (accountNumber.Length < 9)
                    {
                        part1 = accountNumber.Substring(0, accountNumber.Length);
                    }
                    else
                    {
                        part1 = accountNumber.Substring(0, 9);
                        part2 = accountNumber.Substring(9, (accountNumber.Length - 9));
                    }
                    return string.Format("{0}RT{1}", part1, part2);
                }
            }
            return accountNumber;
        }

        /// <summary>
        /// Populates the specified sfd commodities record.
        /// </summary>
        /// <param name="sfdCommoditiesRecord">The sfd commodities record.</param>
        /// <param name="lineNumber">The line number.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="group">The group.</param>
        /// <param name="extraCode">The extra line code.</param>
        /// <param name="extraAmount">The extra line amount.</param>
        public static void FfAgriCommodities(IAgriCommoditySummary sfdCommoditiesRecord, int lineNumber, decimal amount, 
            TExpandingGroup group, int extraCode, decimal extraAmount)
        {
            // The total is floored first, so 1234.99 is sent as 1234. A total that floors to zero
            // or below writes nothing, not even the extra line or table rows.
            amount = Math.Floor(amount);
            if (amount > 0)
            {
                sfdCommoditiesRecord.AddSummaryDetails(string.Format("{0}.000", lineNumber), amount);
                if (extraAmount != 0)
                {
                    sfdCommoditiesRecord.AddCommodityLineItem(string.Format("{0}.000", extraCode), extraAmount);
                }
                for (int rowCounter = 0; rowCounter < group.GroupCount; rowCounter++)
                {
                    TSingleGroup tempValue = group[rowCounter];
                    // A table row needs a positive code in column 0 and a non-zero amount in
                    // column 1. The code is truncated and keyed with a ".000" suffix, and the
                    // amount is sent unfloored.
                    if (tempValue[0] > 0 && tempValue[1] != 0)
                    {
                        sfdCommoditiesRecord.AddCommodityLineItem(string.Format("{0}.000", (int) Math.Truncate(tempValue[0])), tempValue[1]);
                    }
                }
            }
        }
        
        /// <summary>
        /// Parses the SIC text: null converts to 0, and non-numeric or out-of-range text is caught,
        /// also leaving 0. A zero result adds error sfdCount * 100000 + 80002, so record 3 gives
        /// 380002, and 0 is still returned as the SIC.
        /// </summary>
        private static int AssignSIC(string sicStr, int sfdCount, List<int> efileErrors) 
        {
            int sic = 0;
            try
            {
                sic = Convert.ToInt32(sicStr);
            }
            catch (Exception)
            {
                // Do nothing.
            }
            if (sic == 0)
            {
                T12012Client.AddError(sfdCount * 100000 + 80002, efileErrors);
            }
            return sic;
        }

        /// <summary>
        /// Adds error sfdCount * 100000 + 1120 when either value is null or empty; for record 0 the
        /// code is plain 1120.
        /// </summary>
        private static void CheckSFDStreetAddressAndPostalCode(string streetAddress, string postalCode, int sfdCount, List<int> efileErrors)
        {
            if (string.IsNullOrEmpty(streetAddress) || string.IsNullOrEmpty(postalCode))
            {
                T12012Client.AddError(sfdCount * 100000 + 1120, efileErrors);
            }
        }

        private static void FfsfdNumber(TSFDRecord sfdRecord, int lineNumber, decimal amount, List<int> efileErrors)
        {
            if (amount != decimal.Zero)
            {
                sfdRecord.AddFreeFormNumber(lineNumber.ToString(), amount);
            }

            if (amount < 0 && !AllowNegative(lineNumber)) {
                T12012Client.AddError(sfdRecord.RecordNumber * 100000 + 30000 + lineNumber, efileErrors);
            }
        }

        /// <summary>
        /// Returns the first T1163 copy whose B[31] is 1, or null when none is marked; both farm
        /// builders fall back to their own copy with ??.
        /// </summary>
        private static TSingleGroup FindFirstFarmCopyNo(T12012Client client)
        {
            TSingleGroup t1163 = null;
            //find first farm copy
            for (int copyNo = 0; copyNo < client.T1163.CopyCount; copyNo++)
            {
                if (client.T1163[copyNo].B[31] == 1)
                {
                    t1163 = client.T1163[copyNo];
                    break;
                }
            }
            return t1163;
        }
    }
}

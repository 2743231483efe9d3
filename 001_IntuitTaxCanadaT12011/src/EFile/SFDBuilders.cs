/*
 * Builds the SFD records that go with an electronic T1 return, drawing on the client's schedule
 * groups for rental, business, farming, partnership and other income. BuildSFDs is the entry
 * point. It clears the client's SFD form list and walks each schedule's copies in a fixed order,
 * calling one private builder per copy. Each non-null record is appended to the return record, and
 * a running counter both numbers the records and is checked against StructUtil.MaxSFDRecords. The
 * builders share helpers that write numeric lines as free-form entries and format SIC codes,
 * account numbers and percentages. They also push coded errors into the shared efileErrors list,
 * and many of those codes embed the record number times 100000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Tax.Canada.T12011.Client;
using ProFileTL.EFILE;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Audit;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport;
using Province = Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12011.EFile
{
    /// <summary>
    /// Holds no state of its own: everything is read from the client groups passed in and written
    /// to the return record, the client's SFD form list and the shared error list.
    /// </summary>
    public static class SFDBuilders
    {
        #region SFD (Small Business Corporation) Builders
        /// <summary>
        /// Resets the three ref flags and the client's form list, then appends records in this
        /// order: T776, T1164 with its T1274, T2042, T2121, T2125, the taxpayer's T5013 rows, the
        /// spouse's T5013 rows, the single T777, then TL2. Each record's RecordNumber is the
        /// counter value when it is built, so numbering starts at 0 in array order. Returns the
        /// final counter, which is 0 when no copy qualifies.
        /// </summary>
        public static int BuildSFDs(T12011Client client, bool hasBuildStream, string dcn, TT1ReturnRecord t1ReturnRecord, ref Boolean sfdMaxReached, ref Boolean sfdt1274OnlineMaxReached, ref Boolean sfdt1274OnlinePlusMaxReached, List<int> efileErrors)
        {
            // Every builder that accepts a copy calls client.AddSFDForm, so clearing first limits
            // the list to the forms accepted by this call.
            client.SFDFormList.Clear();
            string sin = t1ReturnRecord.SIN;
            int sfdCounter = 0;
            // The flags are outputs only: they start false on every call and are raised only when
            // a limit is hit.
            sfdMaxReached = false;
            sfdt1274OnlineMaxReached = false;
            sfdt1274OnlinePlusMaxReached = false;
            //
            // T776
            //
            for (int copyNo = 0; copyNo < client.T776.CopyCount; copyNo++)
            {
                // The cap is checked before each build, and a copy whose builder returns null uses
                // no slot. Once the counter equals MaxSFDRecords, the flag is raised and the loop
                // stops. Every later loop then finds the counter still at the cap.
                if (sfdCounter < StructUtil.MaxSFDRecords)
                {
                    // The counter is passed in so the builder can stamp it as the record number
                    // and key its errors with it.
                    var sfdRecord = BuildT776SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, efileErrors);
                    if (sfdRecord != null)
                    {
                        t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        sfdCounter ++;
                    }
                }
                else 
                {
                    sfdMaxReached = true;
                    break;
                }
            }
            //
            // T1164 - T1274 - T1163
            //
            for (int copyNo = 0; copyNo < client.T1164.CopyCount; copyNo++)
            {
                if (sfdCounter < StructUtil.MaxSFDRecords)
                {
                    // The T1164 record and its T1274 record are built with the same counter value,
                    // so they share one record number.
                    var sfdRecord = BuildT1164SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, false, efileErrors);
                    if (sfdRecord != null)
                    {
                        t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        // The T1274 builder is tried only when T1164 produced a record, and it may
                        // also set the two T1274 limit flags.
                        sfdRecord = BuildT1274SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, false, efileErrors, ref sfdt1274OnlineMaxReached, ref sfdt1274OnlinePlusMaxReached);
                        if(sfdRecord != null)
                        {
                            // When T1274 adds a record, the counter advances one extra step. A
                            // pair built at 2 leaves the next section starting at 4, while a lone
                            // T1164 built at 2 leaves it at 3.
                            sfdCounter ++;
                            t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        }
                        sfdCounter++;
                    }
                }
                else
                {
                    sfdMaxReached = true;
                    break;
                }
            }
            //
            // T2042
            //
            for (int copyNo = 0; copyNo < client.T2042.CopyCount; copyNo++)
            {
                if (sfdCounter < StructUtil.MaxSFDRecords)
                {
                    // T2042 copies follow the same pattern: the cap is checked, a null result is
                    // skipped, and one slot is used per record.
                    var sfdRecord = BuildT2042SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, efileErrors);
                    if (sfdRecord != null)
                    {
                        t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        sfdCounter++;
                    }
                }
                else
                {
                    sfdMaxReached = true;
                    break;
                }
            }
            //
            // T2121
            //
            for (int copyNo = 0; copyNo < client.T2121.CopyCount; copyNo++)
            {
                if (sfdCounter < StructUtil.MaxSFDRecords)
                {
                    var sfdRecord = BuildT2121SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, efileErrors);
                    if (sfdRecord != null)
                    {
                        t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        sfdCounter++;
                    }
                }
                else
                {
                    sfdMaxReached = true;
                    break;
                }
            }
            //
            // T2125
            //
            for (int copyNo = 0; copyNo < client.T2125.CopyCount; copyNo++)
            {
                if (sfdCounter < StructUtil.MaxSFDRecords)
                {
                    var sfdRecord = BuildT2125SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, efileErrors);
                    if (sfdRecord != null)
                    {
                        t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        sfdCounter++;
                    }
                }
                else
                {
                    sfdMaxReached = true;
                    break;
                }
            }
            //
            // T5013 - Taxpayer
            //
            for (int copyNo = 0; copyNo < client.T5013Table.GroupCount; copyNo++)
            {
                if (sfdCounter < StructUtil.MaxSFDRecords)
                {
                    // false selects a row of the taxpayer's own T5013 table.
                    var sfdRecord = BuildT5013SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, efileErrors, false);
                    if (sfdRecord != null)
                    {
                        t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        sfdCounter++;
                    }
                }
                else
                {
                    sfdMaxReached = true;
                    break;
                }
            }
            //
            // T5013 - Spouse
            //
            // If Spouse isn't null.
            // Build copies of T5013 from Spouse
            if (client.Spouse != null)
            {
                // The spouse's table is read here only for its row count. The builder reselects
                // the spouse table from the isFromSpouse flag, while the SIN and DCN passed stay
                // the taxpayer's.
                T12011Client spouse = (T12011Client)client.Spouse;
                for (int copyNo = 0; copyNo < spouse.T5013Table.GroupCount; copyNo++)
                {
                    if (sfdCounter < StructUtil.MaxSFDRecords)
                    {
                        // true makes the builder read the spouse's row and take the spouse output
                        // of the allocation split.
                        var sfdRecord = BuildT5013SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter, efileErrors, true);
                        if (sfdRecord != null)
                        {
                            t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                            sfdCounter++;
                        }
                    }
                    else
                    {
                        sfdMaxReached = true;
                        break;
                    }
                }
            }

            //
            // T777
            //
            if (sfdCounter < StructUtil.MaxSFDRecords)
            {
                var sfdRecord = BuildT777SFD(client, hasBuildStream, sin, dcn, sfdCounter);
                if (sfdRecord != null)
                {
                    t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                    sfdCounter++;
                }
            }
            //
            // TL2
            //
            for (int copyNo = 0; copyNo < client.TL2.CopyCount; copyNo++)
            {
                if (sfdCounter < StructUtil.MaxSFDRecords)
                {
                    // TL2 copies come last, so they are the first to be dropped when earlier
                    // sections fill the cap.
                    var sfdRecord = BuildTl2SFD(client, hasBuildStream, copyNo, sin, dcn, sfdCounter);
                    if (sfdRecord != null)
                    {
                        t1ReturnRecord.SFDRecordArray.Add(sfdRecord);
                        sfdCounter++;
                    }
                }
                else
                {
                    sfdMaxReached = true;
                    break;
                }
            }
            return sfdCounter;
        }
        /// <summary>
        /// Returns null when index 15 of the TL2 copy is zero. Otherwise it registers the form with
        /// copy number 0 whatever copyNo is, tags the record as TL2 with business type 8, and
        /// writes three amounts from the copy as free-form lines.
        /// </summary>
        private static TSFDRecord BuildTl2SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount)
        {
            TSingleGroup formGroup = client.TL2[copyNo];
            if (formGroup[15] == 0)
                return null;
            client.AddSFDForm("TL2", 0);
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessType = 8;
            sfdRecord.IsTL2 = true;
            sfdRecord.SIN = sin;
            // These amounts are passed as they stand, without the flooring, forced entries or
            // negative checks that FFGroup applies.
            sfdRecord.AddFreeFormNumber("8523", formGroup[5], false);
            sfdRecord.AddFreeFormNumber("8528", formGroup[46], false);
            sfdRecord.AddFreeFormNumber("9200", formGroup[14], false);
            return sfdRecord;
        }
        private static TSFDRecord BuildT777SFD(T12011Client client, bool hasBuildStream, string sin, string dcn, int sfdCount)
        {
            TSingleGroup formGroup = client.T777;
            if (formGroup[50] == 0)
                return null;
            client.AddSFDForm("T777", 0);
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            // Business type 7 and the IsT777 flag mark this record; unlike the schedule builders,
            // it sets no SIC, name, address or fiscal period.
            sfdRecord.BusinessType = 7;
            sfdRecord.SIN = sin;
            sfdRecord.IsT777 = true;
            sfdRecord.AddFreeFormNumber("8862", formGroup[104], false);
            sfdRecord.AddFreeFormNumber("8520", formGroup[105], false);
            sfdRecord.AddFreeFormNumber("9281", formGroup[106], false);
            sfdRecord.AddFreeFormNumber("8523", formGroup[30], false);
            sfdRecord.AddFreeFormNumber("9200", formGroup[110], false);
            sfdRecord.AddFreeFormNumber("8910", formGroup[112], false);
            sfdRecord.AddFreeFormNumber("8810", formGroup[116], false);
            sfdRecord.AddFreeFormNumber("9270", formGroup[32], false);
            sfdRecord.AddFreeFormNumber("9131", formGroup[117], false);
            sfdRecord.AddFreeFormNumber("1776", formGroup[118], false);
            sfdRecord.AddFreeFormNumber("1777", formGroup[31], false);
            sfdRecord.AddFreeFormNumber("9973", formGroup[119], false);
            sfdRecord.AddFreeFormNumber("9945", formGroup[49], false);
            sfdRecord.AddFreeFormNumber("9368", formGroup[50], false);
            return sfdRecord;
        }
        /// <summary>
        /// Builds one record from a T5013 row of the taxpayer or, when isFromSpouse is true, of the
        /// spouse. The row supplies the business type, SIC, name, partnership and tax shelter
        /// identifiers, and two free-form lines. The fiscal period is always the current tax year
        /// from TaxYearConstants.
        /// </summary>
        private static TSFDRecord BuildT5013SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, List<int> efileErrors, bool isFromSpouse)
        {
            var tempT5013 = isFromSpouse ? ((T12011Client)client.Spouse).T5013Table[copyNo] : client.T5013Table[copyNo];
            // The line105 allocation sits at index 71 for the spouse and index 72 for the
            // taxpayer; a zero value here rejects the row below.
            var line105 = isFromSpouse ? tempT5013[71] : tempT5013[72];

            // Don't create an SFD if conditions are met:
            // 1) Form is set to partnership
            // 2) Not from a CCPC or ACSII, and Owner Share is 0
            // 3) The line105 allocation is 0
            if (tempT5013.B[3] == 1 || ((tempT5013.B[1] == 2 || tempT5013.B[1] == 11 || tempT5013[0] == 0) && tempT5013[2] == 0 || line105 == 0))
                return null;
            // Registered with the row index as the copy number, narrowed to a byte.
            client.AddSFDForm("T5013", (byte)copyNo);
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.Is5013 = true;
            // A nonzero index 2 fixes type 1 whatever the corporation code is; only when index 2
            // is zero does the code choose the type.
            if(tempT5013[2] != 0)//line 501
            {
                sfdRecord.BusinessType = 1;
            }
            else
            {
                // Codes 2 and 11 with a zero index 2 were rejected above, so they never reach this
                // switch. Any code not listed leaves BusinessType at the record's default.
                switch (tempT5013.B[1])
                {
                    case 1//Canadian-controlled private corporation
                    :
                    case 12://Professional Corporation(CCPC)
                        sfdRecord.BusinessType = 1;
                        break;
                    case 3://Mutual fund corporation
                    case 5://Non-resident-owned investment corporation
                        sfdRecord.BusinessType = 2;
                        break;
                    case 4://Investment Club
                        sfdRecord.BusinessType = 3;
                        break;
                    case 6://Credit Union
                    case 9://Labour-sponsored venture capital corporation
                        sfdRecord.BusinessType = 5;
                        break;
                    case 7://Other corporation (other than CCPC)
                    case 10://Corporation not controlled by a resident of Canada
                        sfdRecord.BusinessType = 4;
                        break;
                }
            }

            // SIC comes from a string: a blank or non-numeric value gives 0 and adds an error
            // keyed by this record's counter.
            sfdRecord.SIC = AssignSIC(tempT5013.S[7], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = tempT5013.S[0];
            // The fiscal period is not taken from the row; both ends come from the current year's
            // tax constants.
            sfdRecord.FiscalPeriodStart = TaxYearConstants.CurrentYearTaxConstants.StartOfTaxYear;
            sfdRecord.FiscalPeriodEnd = TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear;
            // Type 5 covers codes 6 and 9 and is the only type given accounting method 1.
            if (sfdRecord.BusinessType == 5)
                sfdRecord.AccountingMethod = 1;
            else
                sfdRecord.AccountingMethod = 0;

            // Keeps at most the first nine characters of the partnership identifier.
            sfdRecord.PartnershipIDNumber = StrUtil.DelphiSubstring(tempT5013.S[6], 0, 9);
            sfdRecord.PercentShareOfBusiness = tempT5013[27];// The value for 161. This was 0. So reset every year during the export to eFile. We might need to adjust the value for Spouse T5013
            sfdRecord.TaxShelterNumber = tempT5013.S[1];
            // The final-year flag is fixed at 2 here, where the schedule builders derive it from a
            // check box; the GST or business number is left empty.
            sfdRecord.FinalYearOfBusiness = 2;
            sfdRecord.GSTNumberOrBusinessNumber = "";
            decimal tmp = tempT5013[13];
            if (tmp == 0)
                tmp = 1;
            if (tempT5013.B[1] == 6 || tempT5013.B[1] == 9)
            {
                sfdRecord.AddFreeFormNumber("9659", tmp, false);
            }
            else
            {
                sfdRecord.AddFreeFormNumber("8299", tmp, false);
            }

            // The base passed on is index 2, plus index 0 for the nine codes in the list, which
            // are exactly the codes the switch maps. For example, index 2 = 0 and index 0 = 500
            // with code 1 gives 500. Code 8 would leave 0, which then becomes 1.
            tmp = tempT5013[2];
            if (new[] { 1, 3, 4, 5, 6, 7, 9, 10, 12 }.Any(value => tempT5013.B[1] == value))
            {
                tmp += tempT5013[0];
            }
            if (tmp == 0)
                tmp = 1;


            decimal line9946 = 0;
            decimal line9896 = 0;
            T12011Client.GetT5013Values(tmp, tempT5013[72], tempT5013[71], ref line9946, ref line9896);

            sfdRecord.AddFreeFormNumber("9946", isFromSpouse ? line9896 : line9946, false);

            return sfdRecord;
        }
        /// <summary>
        /// Builds a record from one T2125 copy together with its client group, owner table and CCA
        /// summary at the same copy number. The copy is skipped when it has no owner rows or the
        /// first owner's share is zero. It is also skipped when index 12 of the form and indexes 15
        /// and 7 of the client group are all zero.
        /// </summary>
        private static TSFDRecord BuildT2125SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, List<int> efileErrors)
        {
            TSingleGroup formGroup = client.T2125[copyNo];
            TSingleGroup clientGroup = client.T2125Client[copyNo];
            TExpandingGroup ownerGroups = client.T2125Owners[copyNo];
            if (ownerGroups.GroupCount == 0 || ownerGroups[0][0] == 0 || (formGroup[12] == 0 && clientGroup[15] == 0 && clientGroup[7] == 0))
                return null;
            client.AddSFDForm("T2125", (byte)copyNo);//we need the copyNo to write the SFD correctly with line 107, 108 and 109
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            // B[4] is the simplified-method box noted below: 0 gives type 2 and any other value
            // type 3.
            if (formGroup.B[4] == 0)
                sfdRecord.BusinessType = 2;
            else
                sfdRecord.BusinessType = 3;

            // A missing or non-numeric SIC does not stop the record; it only adds an error keyed
            // by sfdCount.
            sfdRecord.SIC = AssignSIC(formGroup.S[6], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = formGroup.S[3];
            sfdRecord.StreetAddress = formGroup.S[5];
            sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(formGroup.S[8]);
            // Both values are checked after normalising. An empty address or postal code adds
            // error sfdCount * 100000 + 1120, for example 201120 for record 2, but the record is
            // still built.
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);

            sfdRecord.FiscalPeriodStart = formGroup[1];
            sfdRecord.FiscalPeriodEnd = formGroup[2];

            // The partnership identifier is set only when entered; otherwise the record keeps its
            // own default.
            if (!string.IsNullOrEmpty(formGroup.S[9]))
                sfdRecord.PartnershipIDNumber = formGroup.S[9];
            // The first owner row's share becomes the record's percentage of the business.
            sfdRecord.PercentShareOfBusiness = ownerGroups[0][0];
            sfdRecord.TaxShelterNumber = formGroup.S[11];
            // Box 0 equal to 1 gives 1; any other value gives 2.
            sfdRecord.FinalYearOfBusiness = (byte)(formGroup.B[0] == 1 ? 1 : 2);
            // Adds the RT separator to the number unless it is empty or already 15 characters
            // long.
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(formGroup.S[12]);
            // Only the first five owner rows are read, and rows with a zero or negative share are
            // skipped.
            for (int ownerNo = 0; ownerNo < 5; ownerNo++)
            {
                if (ownerGroups.GroupCount > ownerNo && ownerGroups[ownerNo][0] > 0)
                {
                    // Don't export the taxpayer data as a partner
                    if (!ownerGroups[ownerNo].S[2].Equals(client.T1.S[10]))
                    {
                        // Shares of 100 or more are sent as 0; others keep their value.
                        // FormatDecimalValue then scales by 10000, so 33.3333 gives 333333.
                        decimal amount = ownerGroups[ownerNo][0] < 100.0M ? ownerGroups[ownerNo][0] : 0.0M;
                        sfdRecord.Partners.Add(new TSFDPartnerInformation()
                        {
                            FirstName = ownerGroups[ownerNo].S[0],
                            LastName = ownerGroups[ownerNo].S[1],
                            Percentage = (FormatDecimalValue(amount).ToString()),
                        });
                    }
                }
            }
            // The simplified method drops 8519 from the required lines, so only 8299 and 9369 are
            // forced to 1 when zero.
            if (formGroup.B[4] == 1) // Simplified method
            {
                FFGroup(sfdRecord, client, formGroup, new int[] { 8299, 9369 }, efileErrors);
            }
            else
            {
                FFGroup(sfdRecord, client, formGroup, new int[] { 8299, 8519, 9369 }, efileErrors);
            }
            FFGroup(sfdRecord, client, clientGroup, new int[] { 9946 }, efileErrors);
            FFGroup(sfdRecord, client, client.T2125CCASummary[copyNo], null, efileErrors);

            return sfdRecord;
        }
        /// <summary>
        /// Follows the T2125 builder for a T2121 copy, gated instead by index 17 of the form. It
        /// uses fixed business type 4 and has no address or postal code check.
        /// </summary>
        private static TSFDRecord BuildT2121SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, List<int> efileErrors)
        {
            TSingleGroup formGroup = client.T2121[copyNo];
            TSingleGroup clientGroup = client.T2121Client[copyNo];
            TExpandingGroup ownerGroups = client.T2121Owners[copyNo];
            // A copy needs a first owner with a nonzero share and at least one of the three gating
            // amounts.
            if (ownerGroups.GroupCount == 0 || ownerGroups[0][0] == 0 || (formGroup[17] == 0 && clientGroup[15] == 0 && clientGroup[7] == 0))
                return null;
            client.AddSFDForm("T2121", (short)copyNo);
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.IsT2121 = true;
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessType = 4;

            sfdRecord.SIC = AssignSIC(formGroup.S[6], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            // The two name parts are joined by a space and trimmed, so a blank second part gives
            // the first part alone rather than one with a trailing space.
            sfdRecord.BusinessName = (string.Format("{0} {1}", formGroup.S[3], formGroup.S[5])).Trim();
            sfdRecord.FiscalPeriodStart = formGroup[1];
            sfdRecord.FiscalPeriodEnd = formGroup[2];

            if (!string.IsNullOrEmpty(formGroup.S[12]))
                sfdRecord.PartnershipIDNumber = formGroup.S[12];
            sfdRecord.PercentShareOfBusiness = ownerGroups[0][0];
            sfdRecord.TaxShelterNumber = formGroup.S[11];
            sfdRecord.FinalYearOfBusiness = (byte)(formGroup.B[0] == 1 ? 1 : 2);
            // The account number is taken from string index 10 and gets the same RT formatting as
            // the other schedules.
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(formGroup.S[10]);

            for (int ownerNo = 0; ownerNo < 5; ownerNo++)
            {
                if (ownerGroups.GroupCount > ownerNo && ownerGroups[ownerNo][0] > 0)
                {
                    // Don't export the taxpayer data as a partner
                    if (!ownerGroups[ownerNo].S[2].Equals(client.T1.S[10]))
                    {
                        // Unlike in T2125, shares of 100 or more keep their value here.
                        sfdRecord.Partners.Add(new TSFDPartnerInformation()
                        {
                            FirstName = ownerGroups[ownerNo].S[0],
                            LastName = ownerGroups[ownerNo].S[1],
                            Percentage = (FormatDecimalValue(ownerGroups[ownerNo][0]).ToString()),
                        });
                    }
                }
            }
            FFGroup(sfdRecord, client, formGroup, new int[] { 8299, 9369 }, efileErrors);
            FFGroup(sfdRecord, client, clientGroup, new int[] { 9946 }, efileErrors);
            FFGroup(sfdRecord, client, client.T2121CCASummary[copyNo], null, efileErrors);//sections 1,2 and 3
            FfsfdNumber(sfdRecord, 9936, formGroup[18] + formGroup[92], efileErrors);
            return sfdRecord;
        }
        /// <summary>
        /// Builds the record for one T2042 copy. The gate uses the owners, index 43 of the form,
        /// and indexes 15 and 7 of the client group. Business type is fixed at 5. Address, postal
        /// code and SIC are checked and errors added, but these checks do not stop the record.
        /// </summary>
        private static TSFDRecord BuildT2042SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, List<int> efileErrors)
        {
            TSingleGroup formGroup = client.T2042[copyNo];
            TSingleGroup clientGroup = client.T2042Client[copyNo];
            TExpandingGroup ownerGroups = client.T2042Owners[copyNo];
            // The same three-part skip test as the other schedules, with index 43 as the form's
            // gating amount.
            if (ownerGroups.GroupCount == 0 || ownerGroups[0][0] == 0 || (formGroup[43] == 0 && clientGroup[15] == 0 && clientGroup[7] == 0))
                return null;
            client.AddSFDForm("T2042", (short)copyNo);
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessType = 5;
            
            sfdRecord.SIC = AssignSIC(formGroup.S[8], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = formGroup.S[3];
            sfdRecord.StreetAddress = formGroup.S[4];
            sfdRecord.PostalCode =StrUtil.StripSpacesAndHyphens( formGroup.S[6]);
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);

            sfdRecord.FiscalPeriodStart = formGroup[1];
            sfdRecord.FiscalPeriodEnd = formGroup[2];

            // Box 2 equal to 0 gives accounting method 2; any other value gives 1.
            sfdRecord.AccountingMethod = (byte)(formGroup.B[2] == 0 ? 2 : 1);

            if(!string.IsNullOrEmpty(formGroup.S[14]))
                sfdRecord.PartnershipIDNumber = formGroup.S[14];
            sfdRecord.PercentShareOfBusiness = ownerGroups[0][0];
            sfdRecord.TaxShelterNumber = formGroup.S[43];
            sfdRecord.FinalYearOfBusiness = (byte)(formGroup.B[0] == 1 ? 1 : 2);
            // The business number comes from string index 16.
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(formGroup.S[16]);
            for (int ownerNo = 0; ownerNo < 5; ownerNo++)
            {
                if (ownerGroups.GroupCount > ownerNo && ownerGroups[ownerNo][0] > 0)
                {
                    // Don't export the taxpayer data as a partner
                    if (!ownerGroups[ownerNo].S[2].Equals(client.T1.S[10]))
                    {
                        sfdRecord.Partners.Add(new TSFDPartnerInformation()
                        {
                            FirstName = ownerGroups[ownerNo].S[0],
                            LastName = ownerGroups[ownerNo].S[1],
                            Percentage = (FormatDecimalValue(ownerGroups[ownerNo][0]).ToString()),
                        });
                    }
                }
            }
            FfnisaGroup(sfdRecord, client, formGroup, new int[] { 9659, 9899 }, new int[] { 9936 });
            FFGroup(sfdRecord, client, clientGroup, new int[] { 9946 }, efileErrors);
            FfsfdNumber(sfdRecord, 9936, formGroup[108] + formGroup[92], efileErrors);
            FFGroup(sfdRecord, client, client.T2042CCASummary[copyNo], null, efileErrors);
            return sfdRecord;
        }
        /// <summary>
        /// Builds the farming record for one T1164 copy. It combines the form, its client group and
        /// owners with the matching T1163 copy, which supplies contact, district and phone data.
        /// The skip test matches the other schedules, using index 25 of the form.
        /// </summary>
        private static TSFDRecord BuildT1164SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, bool spouseInfo, List<int> efileErrors)
        {
            TSingleGroup formGroup = client.T1164[copyNo];
            TSingleGroup t1163Form = client.T1163[copyNo];
            TSingleGroup clientGroup = client.T1164Client[copyNo];
            TExpandingGroup ownerGroups = client.T1164Owners[copyNo];
            // No owner rows, a zero first share, or all three gating amounts at zero return null,
            // and then BuildSFDs does not try T1274.
            if (ownerGroups.GroupCount == 0 || ownerGroups[0][0] == 0 || (formGroup[25] == 0 && clientGroup[15] == 0 && clientGroup[7] == 0))
                return null;
            client.AddSFDForm("T1164", (short)copyNo);
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.IsT1164 = true;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessType = 6;

            sfdRecord.SIC = AssignSIC(formGroup.S[24], sfdCount, efileErrors);
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = formGroup.S[1];
            sfdRecord.StreetAddress = formGroup.S[3];
            // Address and postal code come from the T1164 form; a missing value adds the 1120
            // error for this record.
            sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(formGroup.S[23]);
            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);
            sfdRecord.FiscalPeriodStart = formGroup[1];
            sfdRecord.FiscalPeriodEnd = formGroup[2];
            // Accounting method is box 2 plus one, so 0 gives 1 and 1 gives 2.
            sfdRecord.AccountingMethod = (byte)(1 + formGroup.B[2]);//Elected for Calendar had the same result

            // The value is trimmed before the emptiness test, so one made only of spaces leaves
            // the identifier unset.
            if(!string.IsNullOrEmpty(formGroup.S[4].Trim()))
                sfdRecord.PartnershipIDNumber = formGroup.S[4];
            sfdRecord.PercentShareOfBusiness = ownerGroups[0][0];
            // The tax shelter number is fixed at eight zeros and the GST or business number is
            // left empty. The final-year flag comes from box 5 rather than box 0.
            sfdRecord.TaxShelterNumber = "00000000";
            sfdRecord.FinalYearOfBusiness = (byte)(formGroup.B[5] == 1 ? 1 : 2);
            sfdRecord.GSTNumberOrBusinessNumber = "";
            // ownerNo counts the partners actually added. Because the test is <= 5, up to six rows
            // with a positive share are added. No row is skipped as the taxpayer, unlike the other
            // schedules, and each partner carries a SIN.
            int ownerNo = 0;
            foreach (TExpandingGroupRow ownerRow in ownerGroups)
            {
                if (ownerNo <= 5)
                {
                    if (ownerRow[0] > 0)//Share 305A
                    {
                        TSFDPartnerInformation partnerInfo = new TSFDPartnerInformation()
                        {
                            FirstName = ownerRow.S[0],
                            Percentage = (FormatDecimalValue(ownerRow[0]).ToString()),
                            SIN = ownerRow.S[5],
                        };
                        // When both name parts are empty, the last name comes from string index 4
                        // instead, and the first name is then empty.
                        if (!string.IsNullOrEmpty(ownerRow.S[0]) || !string.IsNullOrEmpty(ownerRow.S[1]))
                            partnerInfo.LastName = ownerRow.S[1];
                        else
                            partnerInfo.LastName = ownerRow.S[4];

                        sfdRecord.Partners.Add(partnerInfo);
                        ownerNo++;
                    }
                }
            }
            // If this copy's T1163 does not have box 31 set to 1, the first T1163 copy that does
            // is used instead. When none does, this copy's own group stays.
            if (t1163Form.B[31] != 1)
            {
                t1163Form = FindFirstFarmCopyNo(client) ?? t1163Form;
            }
            // All contact fields below come from the chosen T1163 group, which may belong to
            // another farm copy.
            sfdRecord.NISAContactFirstName = t1163Form.S[5];
            sfdRecord.NISAContactLastName = t1163Form.S[6];
            sfdRecord.NISAContactBusinessName = t1163Form.S[21];
            sfdRecord.NISAContactAddress = t1163Form.S[7];
            sfdRecord.NISAContactCity = t1163Form.S[8];
            sfdRecord.NISAContactProvince = (Province.T1Province)t1163Form.B[0];
            sfdRecord.NISAContactPostalCode = StrUtil.StripSpacesAndHyphens(t1163Form.S[10]);
            // A zero public-servant value is still exported but adds error 80040, which carries no
            // record number unlike the SFD errors.
            sfdRecord.CAISPublicServant = t1163Form.B[12];
            if (sfdRecord.CAISPublicServant == 0)
            {
                T12011Client.AddError(80040, efileErrors);
            }
            sfdRecord.CAISDistrictName = t1163Form.S[20];
            // The district number is formatted with no decimals, so 12.0 becomes 12; the T1274
            // builder formats the same value with the default ToString.
            sfdRecord.CAISDistrictNumber = t1163Form[2].ToString("F0");

            {
                // An empty phone or fax falls back to ten zeros; otherwise punctuation is stripped
                // from the entered text.
                if(!string.IsNullOrEmpty(t1163Form.S[11]))
                    sfdRecord.NISAContactPhone = StrUtil.StripPunctuation(t1163Form.S[11]);
                else
                    sfdRecord.NISAContactPhone = "0000000000";

                if(!string.IsNullOrEmpty(t1163Form.S[12]))
                    sfdRecord.NISAContactFax = StrUtil.StripPunctuation(t1163Form.S[12]);
                else
                    sfdRecord.NISAContactFax = "0000000000";

                // The two ref strings are reused for all four parses, so each result is copied
                // into the record before the next call overwrites it.
                string aCodeStr = "";
                string aNumberStr = "";
                T12011Client.ParsePhoneNumber(t1163Form.S[11], ref aCodeStr, ref aNumberStr, efileErrors);
                sfdRecord.AgriContactEveningAreaCode = aCodeStr;
                sfdRecord.AgriContactEveningPhone = aNumberStr;
                T12011Client.ParsePhoneNumber(t1163Form.S[12], ref aCodeStr, ref aNumberStr, efileErrors);
                sfdRecord.AgriContactFaxAreaCode = aCodeStr;
                sfdRecord.AgriContactFaxNumber = aNumberStr;
                T12011Client.ParsePhoneNumber(t1163Form.S[2], ref aCodeStr, ref aNumberStr, efileErrors);
                sfdRecord.AgriClientEveningAreaCode = aCodeStr;
                sfdRecord.AgriClientEveningPhone = aNumberStr;
                T12011Client.ParsePhoneNumber(t1163Form.S[18], ref aCodeStr, ref aNumberStr, efileErrors);
                sfdRecord.AgriClientFaxAreaCode = aCodeStr;
                sfdRecord.AgriClientFaxNumber = aNumberStr;
            }

            long nisaPin = 0;
            // The PIN text is kept as entered only when it parses as a long, so a value such as
            // 12A becomes 0.
            sfdRecord.NISAPIN = long.TryParse(t1163Form.S[13], out nisaPin) ? t1163Form.S[13] : "0";
            // Years farmed is truncated and narrowed to a byte, so 3.9 gives 3.
            sfdRecord.NISAYearsFarmed = (byte)Math.Truncate(t1163Form[1]);
            sfdRecord.NISASendBenefitsCalc = t1163Form.B[32];
            sfdRecord.CAISProductionCycle = t1163Form.B[34];
            sfdRecord.CAISSelectionBox = t1163Form.B[30];
            sfdRecord.CAISDistrictCountyNumber = t1163Form.B[35];
            sfdRecord.NISAProvinceFarmstead = (Province.T1Province)t1163Form.B[10];
            // The business type code is box 3 plus one, like the accounting method.
            sfdRecord.NISABusinessTypeCode = (byte)(formGroup.B[3] + 1);
            sfdRecord.NISAContactPersonIndicatorCode = t1163Form.B[1];
            
            sfdRecord.NISAFarmingOperationFeeder = formGroup.B[6];
            sfdRecord.NISAFarmingOperationLanlord = formGroup.B[7];
            sfdRecord.NISAFarmingOperationTenant = formGroup.B[8];
            // The income total is index 7 with no extra item. The expense total is index 31, with
            // index 151 added as a line item under code 575. Each call writes nothing when its
            // floored total is not positive.
            FfAgriCommodities(sfdRecord.AgriIncomeCommoditiesColl, 9950, formGroup[7], client.T1164QualifyingIncome[copyNo], 0, 0);
            FfAgriCommodities(sfdRecord.AgriExpensesCommoditiesColl, 9960, formGroup[31], client.T1164QualifyingExpenses[copyNo], 575, formGroup[151]);
            // The second list keeps its lines out of the free-form output. Among them, 9575, 9600,
            // 9896 and 9936 are written by the sums below, and 9950 and 9960 go to the commodity
            // collections above.
            FfnisaGroup(sfdRecord, client, formGroup, new int[] { 9969, 9959 }, new int[] { 46, 575, 613, 841, 846, 847, 9575, 9950, 9600, 9896, 9960, 9936 });
            FfnisaGroup(sfdRecord, client, clientGroup, new int[] { 9944, 9946 }, null);
            FfsfdNumber(sfdRecord, 9575, formGroup[12] + formGroup[29], efileErrors);
            // SumSlips(1) totals one column of the other-income table, and that total is added to
            // the form amount.
            FfsfdNumber(sfdRecord, 9600, formGroup[20] + client.T1164OtherIncome[copyNo].SumSlips(1), efileErrors);
            FfsfdNumber(sfdRecord, 9896, formGroup[85] + formGroup[35] + client.T1164NonEligibleExpenses[copyNo].SumSlips(1), efileErrors);
            // Index 82 is rounded by MathUtil.CRound before index 92 is added; the other sums are
            // written unrounded.
            FfsfdNumber(sfdRecord, 9936, MathUtil.CRound(formGroup[82]) + formGroup[92], efileErrors);
            FFGroup(sfdRecord, client, client.T1164CCASummary[copyNo], null, efileErrors);
            
            return sfdRecord;
        }

        /// <summary>
        /// Returns true as soon as any element is true; an empty array gives false.
        /// </summary>
        private static bool SectionIsUsed(bool[] sectionsArray)
        {
            foreach (var section in sectionsArray)
            {
                if (section == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks T1CAIS copies in order and returns the T1CAIS copy at the first index whose T1163
        /// copy has box 31 set to 1, or null when none matches. The loop bound is the T1CAIS copy
        /// count.
        /// </summary>
        private static TSingleGroup FindFirstFarmT1CAISCopyNo(T12011Client changed)
        {
            for (int i = 0; i < changed.T1CAIS.CopyCount; i++)
            {
                if (changed.T1163[i].B[31] == 1)
                {
                    return changed.T1CAIS[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Renders a value as digits with an implied decimal point: the whole part followed by
        /// exactly `decimals` fraction digits, 3 by default. For example, with 3 places, 12.5 gives
        /// 12500, 7 gives 7000 and -3.25 gives -3250. Zero gives an empty string.
        /// </summary>
        public static string FormatCAISDecimalValueAsString(decimal aVar, int decimals = 3)
        {
            if (aVar != 0.0M)
            {
                // Truncation moves toward zero, and the fraction is taken as an absolute value, so
                // a negative value keeps its sign only in the whole part.
                decimal wholePart = Math.Truncate(aVar);
                decimal decimalPart = Math.Abs(aVar - wholePart);
                // The fraction is formatted to the chosen number of places, and its first two
                // characters, the leading zero and the separator, are cut off.
                string decimalPartStr = StrUtil.FloatToStrF(decimalPart, TFloatFormat.ffFixed, decimals, decimals);
                decimalPartStr = decimalPart == 0.0M ? "" : decimalPartStr.Substring(2);//original StrToInt(copy(s, 3, length(s) - 2))
                if (string.IsNullOrEmpty(decimalPartStr.Trim()))// or if length of s=0
                {
                    // A value with no fraction has no fraction text, so it gets a full width of
                    // zeros; only widths of 2 and 3 are handled.
                    decimalPartStr = (decimals == 3) ? "000" : "00";
                }
                else
                {
                    // Fraction text shorter than the width gets zeros on the right, so 50 becomes
                    // 500 and keeps its place value.
                    if ((decimals == 3) && (decimalPartStr.Length < 3)) 
                    {
                        decimalPartStr = decimalPartStr.PadRight(3,'0');
                    }
                    else
                        if ((decimals == 2) && (decimalPartStr.Length < 2)) 
                        {
                            decimalPartStr = decimalPartStr.PadRight(2,'0');
                        }
                }
                return ($"{wholePart.ToString("F0")}{decimalPartStr}");
            }
            else
                return "";
        }
        /// <summary>
        /// Builds the T1274 SFD record for the given farm copy.
        /// </summary>
        /// <returns>TSFDRecord or null</returns>
        private static TSFDRecord BuildT1274SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, bool spouseInfo, List<int> efileErrors, ref Boolean sfdt1274OnlineMaxReached, ref Boolean sfdt1274OnlinePlusMaxReached)
        {
            // Builds the T1274 record for the same farm copy as the T1164 record, reading T1CAIS,
            // T1163, T1164 and its owner and client groups. Header, contact, district and
            // land-location fields are always set. The inventory, livestock, purchase input,
            // deferred income and payables lists are filled only when the copy's crop inventory
            // has rows. The two ref flags are also set only then, so with several farm copies the
            // last one with crop rows decides them.
            TSingleGroup caisForm = client.T1CAIS[copyNo];// T1274 Farm Income and Expenes
            TSingleGroup t1163Form = client.T1163[copyNo];// T1274 Do you want to calculate the agri-food income
            TSingleGroup farmInForm = client.T1164[copyNo]; //T1274 Income and Expenses
            TExpandingGroup ownerGroups = client.T1164Owners[copyNo];// check if has owner in array
            TSingleGroup clientGroup = client.T1164Client[copyNo];
            TSingleGroup caisGroup = client.T1CAIS[copyNo];

            // One flag per section, set by the lists below when a row carries data; indexes 7 to
            // 12 are the ones set here.
            bool[] sectionsUsed = new bool[13];
            TSFDRecord newSFDRecord = null;
            // Don't create an SFD if conditions are met:
            // 1) No SFD Owners
            // 2) Owners % is 0
            // 3) Client Type is 0
            // 4) farmInForm[25] == 0 (no expenses) and clientGroup[15] == 0 (Exp of prev year)
            if (ownerGroups.GroupCount == 0 || ownerGroups[0][0] == 0 || t1163Form.B[30] == 0 || farmInForm[25] == 0 && clientGroup[15] == 0)
            {
                return null;
            }
            // Registration happens only after the skip test, so a rejected copy leaves no T1274
            // entry in the client's form list.
            client.AddSFDForm("T1274", (short)copyNo);//we need the copyNo to write the SFD correctly with line 107, 108 and 109
            {
                newSFDRecord = new TSFDRecord();
                newSFDRecord.IsT1274 = true;
                newSFDRecord.BusinessType = 9; //T1274
                // The record number matches the T1164 record built just before with the same
                // counter value.
                newSFDRecord.RecordNumber = (byte)sfdCount; // sfdCount* 100000 + 1005 + (11*0)
                newSFDRecord.BusinessName = farmInForm.S[1];
                newSFDRecord.StreetAddress = farmInForm.S[3];
                newSFDRecord.PostalCode = StrUtil.StripSpacesAndHyphens(farmInForm.S[23]);
                CheckSFDStreetAddressAndPostalCode(newSFDRecord.StreetAddress, newSFDRecord.PostalCode, sfdCount, efileErrors);
                // SIC and address come from the T1164 form, so a missing value adds the same error
                // codes as the T1164 record, keyed by the same counter.
                newSFDRecord.SIC = AssignSIC(farmInForm.S[24], sfdCount, efileErrors);
                newSFDRecord.FiscalPeriodStart = farmInForm[1];
                newSFDRecord.FiscalPeriodEnd = farmInForm[2];

                newSFDRecord.AccountingMethod = (byte)(1 + farmInForm.B[2]);
                if (!string.IsNullOrEmpty(farmInForm.S[4]))
                    newSFDRecord.PartnershipIDNumber = farmInForm.S[4];
                // When this copy's T1163 lacks box 31, both the T1163 and T1CAIS sources switch to
                // the first farm copy with that box set. The T1CAIS lookup can return null, which
                // is why the PIN fields below test caisForm. caisGroup keeps this copy's own
                // T1CAIS for the inventory data.
                if (t1163Form.B[31] != 1)
                {
                    t1163Form = FindFirstFarmCopyNo(client) ?? t1163Form;
                    caisForm = FindFirstFarmT1CAISCopyNo(client);
                }
                string aCodeStr = "";
                string aNumberStr = "";
                newSFDRecord.CAISClientFax = t1163Form.S[18];
                // Fax and evening phone are parsed only when entered, so empty values leave their
                // area code and number fields unset.
                if(!string.IsNullOrEmpty(newSFDRecord.CAISClientFax))
                {
                    T12011Client.ParsePhoneNumber(t1163Form.S[18], ref aCodeStr, ref aNumberStr, efileErrors);
                    newSFDRecord.AgriClientFaxAreaCode = aCodeStr;
                    newSFDRecord.AgriClientFaxNumber = aNumberStr;
                }

                newSFDRecord.CAISDistrictName = t1163Form.S[20];
                // The default decimal ToString keeps whatever scale the value has, so 12.0 stays
                // 12.0 here.
                newSFDRecord.CAISDistrictNumber = t1163Form[2].ToString();

                newSFDRecord.CAISClientEveningPhone = t1163Form.S[2];
                if(!string.IsNullOrEmpty(newSFDRecord.CAISClientEveningPhone))
                {
                    T12011Client.ParsePhoneNumber(t1163Form.S[2], ref aCodeStr, ref aNumberStr, efileErrors);
                    newSFDRecord.AgriClientEveningAreaCode = aCodeStr;
                    newSFDRecord.AgriClientEveningPhone = aNumberStr;
                }
                newSFDRecord.CAISPublicServant = t1163Form.B[12];
                if (newSFDRecord.CAISPublicServant == 0)
                {
                    T12011Client.AddError(80040, efileErrors);
                }
                newSFDRecord.CAISMeridian = t1163Form.S[16];
                newSFDRecord.CAISQuarter = t1163Form.S[15];
                // The land-location parts are truncated to integers, so 12.7 becomes 12.
                newSFDRecord.CAISRange = (int)Math.Truncate(t1163Form[6]);
                newSFDRecord.CAISSection = (int)Math.Truncate(t1163Form[4]);
                newSFDRecord.CAISTownship = (int)Math.Truncate(t1163Form[5]);
                newSFDRecord.CAISModifiedAccrualDocs = t1163Form.B[16];
                newSFDRecord.CAISOperationCombined = t1163Form.B[14];
                newSFDRecord.CAISReceivablesAdjustmentWorksheet = t1163Form.B[19];
                newSFDRecord.CAISCombined = t1163Form.B[14];
                // Each of the four PIN fields becomes an empty string when no T1CAIS group was
                // found.
                newSFDRecord.CAISPinField1 = caisForm != null ? caisForm.S[40] : "";
                newSFDRecord.CAISAddRemove1 = t1163Form.B[22];
                newSFDRecord.CAISPinField2 = caisForm != null ? caisForm.S[41] : "";
                newSFDRecord.CAISAddRemove2 = t1163Form.B[23];
                newSFDRecord.CAISPinField3 = caisForm != null ? caisForm.S[42] : "";
                newSFDRecord.CAISAddRemove3 = t1163Form.B[24];
                newSFDRecord.CAISPinField4 = caisForm != null ? caisForm.S[43] : "";
                newSFDRecord.CAISAddRemove4 = t1163Form.B[25];
                newSFDRecord.CAISProductiveCapacity = t1163Form.B[19];
                newSFDRecord.CAISSpecifyOtherDocs = t1163Form.S[14];
                newSFDRecord.CAISPerishableCommodites = t1163Form.B[20];
                
                newSFDRecord.CAISReceipts = t1163Form.B[18];
                newSFDRecord.NISAProvinceFarmstead = (Province.T1Province)t1163Form.B[10];
                newSFDRecord.NISAFarmingOperationFeeder = farmInForm.B[6];
                newSFDRecord.NISAFarmingOperationLanlord = farmInForm.B[7];
                newSFDRecord.NISAFarmingOperationTenant = farmInForm.B[8];
                newSFDRecord.NISABusinessTypeCode = (byte)(farmInForm.B[3] + 1);
                newSFDRecord.NISAContactPersonIndicatorCode = t1163Form.B[1];
                newSFDRecord.NISAContactFirstName = t1163Form.S[5];
                newSFDRecord.NISAContactLastName = t1163Form.S[6];
                newSFDRecord.NISAContactBusinessName = t1163Form.S[21];
                newSFDRecord.NISAContactAddress = t1163Form.S[7];
                newSFDRecord.NISAContactCity = t1163Form.S[8];
                newSFDRecord.NISAContactProvince = (Province.T1Province)t1163Form.B[0];
                newSFDRecord.NISAContactPostalCode = StrUtil.StripSpacesAndHyphens(t1163Form.S[10]);
                {
                    // Contact phone and fax are parsed whether or not they are entered, unlike the
                    // client numbers above.
                    T12011Client.ParsePhoneNumber(t1163Form.S[11], ref aCodeStr, ref aNumberStr, efileErrors);
                    newSFDRecord.AgriContactEveningAreaCode = aCodeStr;
                    newSFDRecord.AgriContactEveningPhone = aNumberStr;
                    T12011Client.ParsePhoneNumber(t1163Form.S[12], ref aCodeStr, ref aNumberStr, efileErrors);
                    newSFDRecord.AgriContactFaxAreaCode = aCodeStr;
                    newSFDRecord.AgriContactFaxNumber = aNumberStr;
                }
                // Commodity totals use the same sources as the T1164 record, so both records carry
                // the same income and expense breakdown.
                FfAgriCommodities(newSFDRecord.AgriIncomeCommoditiesColl, 9950, farmInForm[7],
                    client.T1164QualifyingIncome[copyNo], 0, 0);
                FfAgriCommodities(newSFDRecord.AgriExpensesCommoditiesColl, 9960, farmInForm[31],
                    client.T1164QualifyingExpenses[copyNo], 575, farmInForm[151]);
                // Everything from here to the end applies only when the crop inventory has rows.
                // With none, the record carries only the header and contact data set above.
                if (client.T1CAISCropInventory[copyNo].GroupCount > 0)
                {
                    newSFDRecord.IsT1274 = true;
                    int contractNoI = 0;
                    // String indexes 8 to 13 of T1CAIS hold up to six contract numbers. Empty ones
                    // are skipped and the rest are packed into ContractNumbers from slot 0.
                    for (int a = 8; a <= 13; a++)
                    {
                        if (!string.IsNullOrEmpty(caisGroup.S[a]))
                        {
                            newSFDRecord.ContractNumbers[contractNoI].ContractNumber = caisGroup.S[a];
                            contractNoI++;
                        }
                    }
                    newSFDRecord.CAISDisasterCrop = caisGroup.B[1];
                    int recordsCounter = client.T1CAISCropInventory[copyNo].GroupCount;
                    int counter = 0;
                    for (int i = 0; i <recordsCounter; i++)
                    {
                        TExpandingGroupRow row = client.T1CAISCropInventory[copyNo][i];
                        // A crop row is exported when acres, quantity produced or ending inventory
                        // is nonzero. Units are left-padded to two characters, so 5 becomes 05.
                        if (row[2] != decimal.Zero || row[4] != decimal.Zero || row[9] != decimal.Zero)
                        {
                            TCAISCropInformation sfdCrop = new TCAISCropInformation()
                            {
                                CropCode = (int)Math.Truncate(row.R[0]),
                                Units = row.S[2].PadLeft(2,'0'),// There is a field in T1CAIS-R2C3 more info at CAISForm.ts
                                Acres = FormatCAISDecimalValueAsString(row.R[2],3), // 107 "T1CAIS"."INVNT"."R2C4"
                                CropQuantityProduced = FormatCAISDecimalValueAsString(row.R[4], 3), // 108 "T1CAIS"."INVNT"."R2C6"
                                CropEndingInventory = FormatCAISDecimalValueAsString(row.R[9], 3),// 103 "T1CAIS"."INVNT"."R2C11"
                                MarketValue = FormatCAISDecimalValueAsString(row.R[12],2), // 200 T1CAIS"."INVNT"."R2C14"
                            };
                            newSFDRecord.Crops.Add(sfdCrop);
                            // Section 8 is marked once any exported row has data in the listed
                            // columns.
                            if ((!sectionsUsed[8]) && !row.IsEmptyIncludes(new int[] { 0, 2, 4, 9, 12 }, new int[] { 1, 2 }))
                                sectionsUsed[8] = true;
                            counter++;
                        }
                    }
                    // The four land amounts use the three-digit implied-decimal form, and a zero
                    // amount gives an empty string.
                    newSFDRecord.CAISUnseeded = FormatCAISDecimalValueAsString(caisGroup[9], 3);// unseeded land la 201
                    newSFDRecord.CAISSummerfallow = FormatCAISDecimalValueAsString(caisGroup[11], 3);// Summerfallow land la202
                    newSFDRecord.CAISPasture = FormatCAISDecimalValueAsString(caisGroup[12], 3);// Pasture Land - LA 203
                    newSFDRecord.CAISWasteland = FormatCAISDecimalValueAsString(caisGroup[13], 3); //  Wasteland - LA204
                    newSFDRecord.CAISDisasterLivestock = caisGroup.B[2];

                    recordsCounter = client.T1CAISLivestockInventory[copyNo].GroupCount - 1;
                    int counter2 = 0;
                    for (int i = 0; i < recordsCounter; i++)
                    {
                        TExpandingGroupRow row = client.T1CAISLivestockInventory[copyNo][i];
                        // A livestock row needs both a nonzero code and a nonzero ending
                        // inventory.
                        if ((row[8] != decimal.Zero) && (row[0] != decimal.Zero))
                        {
                            TCAISLivestockInformation sfdLivestock = new TCAISLivestockInformation()
                            {
                                LivestockCode = (int)Math.Truncate(row.R[0]),
                                LivestockMarketValue = FormatCAISDecimalValueAsString(row.R[11], 2), //'1','2','City Nov 2' 221 T1CAIS"."LIVESTOCK"."R2C12"
                                LivestockEndingInventory = FormatCAISDecimalValueAsString(row.R[8],3),// '1','2','3','City nov 2.1' 122-1' T1CAIS"."LIVESTOCK"."R2C9"
                            };
                            newSFDRecord.Livestock.Add(sfdLivestock);
                            if ((!sectionsUsed[7]) && !row.IsEmptyIncludes(new[] { 0, 8, 11 }, new[] { 1 }))
                                sectionsUsed[7] = true;
                            counter2++;
                        }
                    }
                    // counter and counter2 count the exported crop and livestock rows. More than
                    // 10 of either raises the online limit flag, and more than 50 the online plus
                    // flag; 12 crops and 3 livestock raise only the first.
                    sfdt1274OnlineMaxReached = ((counter > 10) || (counter2 > 10));
                    sfdt1274OnlinePlusMaxReached = ((counter > 50) || (counter2 > 50));

                    // Fourteen fixed unit totals come from indexes 0 to 13 of the units group,
                    // each in the three-digit implied-decimal form.
                    TSingleGroup liveStockUnits = client.T1CAISLivestockInventoryUnits[copyNo];
                    newSFDRecord.CAISLivestock104 = FormatCAISDecimalValueAsString(liveStockUnits[0], 3);// Dairy Cattle - 9154
                    newSFDRecord.CAISLivestock123 = FormatCAISDecimalValueAsString(liveStockUnits[1], 3);// 'Feeder' 'Cattle' 'Calves' en CAIS 
                    newSFDRecord.CAISLivestock145 = FormatCAISDecimalValueAsString(liveStockUnits[2], 3);// "Other" "cattle" "R4C17"
                    newSFDRecord.CAISLivestock105 = FormatCAISDecimalValueAsString(liveStockUnits[3], 3);// "Dairy" "heifers" "R1C20"
                    newSFDRecord.CAISLivestock106 = FormatCAISDecimalValueAsString(liveStockUnits[4], 3);// "Bulls" "R1C23"
                    newSFDRecord.CAISLivestock125 = FormatCAISDecimalValueAsString(liveStockUnits[5], 3);// "Other" "1a" "R2C9"
                    newSFDRecord.CAISLivestock124 = FormatCAISDecimalValueAsString(liveStockUnits[6], 3);// "Other" "1" "R2C9"
                    newSFDRecord.CAISLivestock141 = FormatCAISDecimalValueAsString(liveStockUnits[7], 3);// "Deers" "R3C12"
                    newSFDRecord.CAISLivestock142 = FormatCAISDecimalValueAsString(liveStockUnits[8], 3);// "Elk" "R4C17"
                    newSFDRecord.CAISLivestock113 = FormatCAISDecimalValueAsString(liveStockUnits[9], 3);// "Pigs" "R3C12"
                    newSFDRecord.CAISLivestock108 = FormatCAISDecimalValueAsString(liveStockUnits[10], 3);// "Ewes" + "rams" "R1C26"
                    newSFDRecord.CAISLivestock109 = FormatCAISDecimalValueAsString(liveStockUnits[11], 3);// "Lambs" + "fleece wool" "R1C29"
                    newSFDRecord.CAISLivestock143 = FormatCAISDecimalValueAsString(liveStockUnits[12], 3);// "Goats"
                    newSFDRecord.CAISLivestock144 = FormatCAISDecimalValueAsString(liveStockUnits[13], 3);// "Other" "animals" "Other" - LI144  9144
                    // Indexes 15 to 18 hold other-livestock amounts whose codes sit four places
                    // later, at 19 to 22. An entry is added only for a nonzero amount.
                    for (int i = 15; i < 19; i++)
                    {
                        if (client.T1CAISLivestockInventoryUnits[copyNo][i] != decimal.Zero)
                        {
                            TCAISLivestockOther otherValue = new TCAISLivestockOther()
                            {
                                LivestockOtherCode = (Math.Truncate(client.T1CAISLivestockInventoryUnits[copyNo].R[i + 4])).ToString("F0"),
                                LivestockOtherAmount = FormatCAISDecimalValueAsString(client.T1CAISLivestockInventoryUnits[copyNo].R[i],3),
                            };
                            newSFDRecord.LivestockOther.Add(otherValue);
                        }
                    }
                    // Section 9 is marked when any fixed unit total or other-livestock field has
                    // data.
                    if (!client.T1CAISLivestockInventoryUnits[copyNo].IsEmptyIncludes(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 })
                        || !client.T1CAISLivestockInventoryUnits[copyNo].IsEmptyIncludes(new[] { 15, 16, 17, 18, 19, 20, 21, 22, 30, 31 }, new[] { 1, 2, 4, 5, 7, 8, 10, 11, 20, 21 }))
                        sectionsUsed[9] = true;
                    // Index 30 is a fifth other-livestock amount, with its code at index 31.
                    if (client.T1CAISLivestockInventoryUnits[copyNo][30] != 0)
                    {
                        TCAISLivestockOther otherValue = new TCAISLivestockOther()
                        {
                            LivestockOtherCode = (Math.Truncate(client.T1CAISLivestockInventoryUnits[copyNo][31])).ToString("F0"),
                            LivestockOtherAmount = FormatCAISDecimalValueAsString(client.T1CAISLivestockInventoryUnits[copyNo][30],3),
                        };
                        newSFDRecord.LivestockOther.Add(otherValue);
                    }
                    for (int i = 0; i < client.T1CAISPurchaseInputsValuation[copyNo].GroupCount; i++)
                    {
                        TExpandingGroupRow row = client.T1CAISPurchaseInputsValuation[copyNo][i];
                        // Purchase input rows are kept when the truncated ending value is nonzero.
                        // Code and value are both sent as whole numbers, so 125.9 becomes 125 and
                        // 0.6 is dropped.
                        if (Math.Truncate(row[3]) != 0.0M)
                        {
                            TCAISPurchaseInputs purInpValue = new TCAISPurchaseInputs()
                            {
                                PurchaseCode = Math.Truncate(row.R[0]).ToString("F0"),
                                PurchaseEnd = Math.Truncate(row.R[3]).ToString("F0"),
                            };
                            newSFDRecord.PurchaseInputs.Add(purInpValue);
                            if ((!sectionsUsed[10]) && !row.IsEmptyIncludes(new[] { 0, 3 }, new[] { 1 }))
                                sectionsUsed[10] = true;
                        }
                    }
                    for (int i = 0; i < client.T1CAISPurchaseDeferredIncomeReceivables[copyNo].GroupCount; i++)
                    {
                        TExpandingGroupRow row = client.T1CAISPurchaseDeferredIncomeReceivables[copyNo][i];
                        // Deferred income rows are kept for a nonzero truncated ending value, and
                        // a row with code 4999 is kept even when its value is zero.
                        if ((Math.Truncate(row[3]) != 0) || (row[0] == 4999))
                        {
                            TCAISDeferredIncome defInc = new TCAISDeferredIncome()
                            {
                                DeferredCode = Math.Truncate(row[0]).ToString("F0"),
                                DeferredEnd = Math.Truncate(row[3]).ToString("F0")
                            };
                            newSFDRecord.DeferredIncome.Add(defInc);
                            if ((!sectionsUsed[11]) && !row.IsEmptyIncludes(new[] { 0, 3 }, new[]{1}))
                                sectionsUsed[11] = true;
                        }
                    }
                    TExpandingGroup T1CAISAccountsPayable = client.T1CAISAccountsPayable[copyNo];
                    for (int i = 0; i < T1CAISAccountsPayable.GroupCount; i++)
                    {
                        TExpandingGroupRow oRow = T1CAISAccountsPayable[i];
                        // Payables rows follow the purchase input rule: whole-number code and
                        // ending value, kept only when the value truncates to nonzero.
                        if (Math.Truncate(oRow[3]) != 0.0M)
                        {
                            TCAISAccounts defInc = new TCAISAccounts()
                            {
                                AccountsCode = (Math.Truncate(oRow[0])).ToString("F0"),
                                AccountsEnd = (Math.Truncate(oRow[3])).ToString("F0")
                            };
                            newSFDRecord.Accounts.Add(defInc);
                            if ((!sectionsUsed[12]) && !oRow.IsEmptyIncludes(new[] { 0, 3 }, new[] { 1 }))
                                sectionsUsed[12] = true;
                        }
                    }
                    // A contact first or last name of a single period adds error 80012, and the
                    // record is still returned.
                    if(t1163Form.S[5].Trim().Equals(".") || t1163Form.S[6].Trim().Equals("."))
                    {
                        T12011Client.AddError(80012, efileErrors);
                    }
                }
            }
            return newSFDRecord;
        }
        /// <summary>
        /// Builds the rental record for one T776 copy, gated by the owners and by index 31 of the
        /// form or index 21 of the client group. The business name comes from the client group and
        /// the address from the first row of the income table.
        /// </summary>
        private static TSFDRecord BuildT776SFD(T12011Client client, bool hasBuildStream, int copyNo, string sin, string dcn, int sfdCount, List<int> efileErrors)
        {
            TSingleGroup formGroup = client.T776[copyNo];
            TSingleGroup clientGroup = client.T776Client[copyNo];
            TExpandingGroup ownerGroups = client.T776Owners[copyNo];
            TExpandingGroup incomeTable = client.T776IncomeTable[copyNo];
            // The copy is kept when either gating amount is nonzero, as long as the first owner
            // has a nonzero share.
            if (ownerGroups.GroupCount == 0 || ownerGroups[0][0] == 0 || (formGroup[31] == 0 && clientGroup[21] == 0))
                return null;
            client.AddSFDForm("T776", (short)copyNo);
            TSFDRecord sfdRecord = new TSFDRecord();
            sfdRecord.GenerateFreeFormCollection = hasBuildStream;
            sfdRecord.DCN = dcn;
            sfdRecord.RecordNumber = (byte)sfdCount;
            sfdRecord.BusinessType = 1;

            sfdRecord.SIC = 531111; // This value needs to be hardcoded
            sfdRecord.SIN = sin;
            sfdRecord.BusinessName = clientGroup.S[1];

            // The value for 106 was entered on a line by itself. So for now reset it with the address on line 104
            // NOTE that TPrimaryTaxpayer contains similar logic. Make sure that they are in sync
            if (incomeTable.GroupCount > 0)
            {
                var r = incomeTable[0];
                // The address is the first row's three parts as "part0 part1,part2", passed
                // through StrNormalize. With no rows both fields are empty, and the check below
                // adds error 1120 for this record.
                sfdRecord.StreetAddress = StrUtil.StrNormalize($"{r.S[0]} {r.S[1]},{r.S[2]}");
                sfdRecord.PostalCode = StrUtil.StripSpacesAndHyphens(r.S[3]);
            }
            else
            {
                sfdRecord.StreetAddress = "";
                sfdRecord.PostalCode = "";
            }

            CheckSFDStreetAddressAndPostalCode(sfdRecord.StreetAddress, sfdRecord.PostalCode, sfdCount, efileErrors);
            sfdRecord.FiscalPeriodStart = formGroup[1];
            sfdRecord.FiscalPeriodEnd = formGroup[2];
            // Unlike the other schedules, the partnership identifier is copied even when empty.
            sfdRecord.PartnershipIDNumber = formGroup.S[6];
            sfdRecord.PercentShareOfBusiness = ownerGroups[0][0];
            sfdRecord.TaxShelterNumber = formGroup.S[7];
            sfdRecord.FinalYearOfBusiness = (byte)(formGroup.B[0] == 1 ? 1 : 2);
            sfdRecord.GSTNumberOrBusinessNumber = FormatAccountNumber(formGroup.S[8]);
            // The partner rules match T2125 except that shares of 100 or more keep their value.
            for (int ownerNo = 0; ownerNo < 5; ownerNo++)
            {
                if (ownerGroups.GroupCount > ownerNo && ownerGroups[ownerNo][0] > 0)
                {
                    // Don't export the taxpayer data as a partner
                    if (!ownerGroups[ownerNo].S[2].Equals(client.T1.S[10]))
                    {
                        sfdRecord.Partners.Add(new TSFDPartnerInformation()
                        {
                            FirstName = ownerGroups[ownerNo].S[0],
                            LastName = ownerGroups[ownerNo].S[1],
                            Percentage = (FormatDecimalValue(ownerGroups[ownerNo][0]).ToString()),
                        });
                    }
                }
            }
            FFGroup(sfdRecord, client, formGroup, new int[] { 8299, 9369 }, efileErrors);
            FFGroup(sfdRecord, client, clientGroup, new int[] { 9946 }, efileErrors);
            // No line 1290 on T776 Form. Line numbers never work for this so ignoring now.
            sfdRecord.AddFreeFormNumber("9270", client.T776OtherExpenses[copyNo].SumSlips(0), false);
            FFGroup(sfdRecord, client, client.T776CCASummary[copyNo],null, efileErrors);
            return sfdRecord;
        }
        //74870 we always export to 4 decimal places (130232.0872 ==> 1302320872) It prevents the section of not setting the total to 0.1
        // 79594 we always export to 4 decimal places (130232.0876 ==> 1302320876) It removes rounding
        private static int FormatDecimalValue(decimal value)
        {
            // The value is scaled by 10000 and rounded to a whole number as text, keeping four
            // decimal places; 12.34567 gives 123457. Text that fails to parse gives 1.
            string aStr = (value * 10000).ToString("F0");
            int result = 1;
            try
            {
                result = Convert.ToInt32(aStr);
            }
            catch(FormatException e)
            {
            }
            return result;
        }
        /// <summary>
        /// A null list holds no line, so callers pass null when no line is required or excluded.
        /// </summary>
        private static bool ContainsLine(int[] array, int lineNumber)
        {
            return array != null && array.Contains(lineNumber);
        }
        /// <summary>
        /// Writes every numeric field of the group that has a line number as a free-form entry
        /// keyed by that line, after flooring it to an int. A zero value is skipped unless its line
        /// is in entryRequired, in which case 1 is sent. A negative value is written and also adds
        /// error RecordNumber * 100000 + 30000 + line unless AllowNegative permits it.
        /// </summary>
        private static void FFGroup(TSFDRecord sfdRecord, T12011Client client, TSingleGroup grp, int[] entryRequired, List<int> efileErrors)
        {
            Dictionary<IFieldCode, FieldDictionaryItem> fieldDictionary = client.GPFormSet.FieldDictionary as Dictionary<IFieldCode, FieldDictionaryItem>;
            //If the group doesn't have a field dictionary, a cast will fail and return null
            if (fieldDictionary == null)
            {
                return;
            }
            //Use the field dictionary to loop through all of the line numbers for this group, so the indexes can be accessed
            foreach (var field in fieldDictionary.Values.Where(i => i.FieldCode.GroupID == grp.GroupID && i.FieldCode.FDType == FieldData.Numeric && TLineNumberHelper.HasLineNumber(i.LineNumber)))
            {
                int fieldamount = (int)Math.Floor(grp[field.FieldCode.Index]);
                int iline = 0;
                try
                {
                    iline = Convert.ToInt32(field.LineNumber.Line);
                }
                catch (FormatException e)
                {
                }
                if (fieldamount == 0)
                {
                    if (ContainsLine(entryRequired,iline))
                        fieldamount = 1;
                }
                if (fieldamount != 0)
                {
                    //iline is now an int, so convert it back to a string.
                    sfdRecord.AddFreeFormNumber(iline.ToString(), fieldamount, false);
                }
                if (fieldamount < 0)
                {
                    if (!AllowNegative(iline))
                    {
                        T12011Client.AddError(sfdRecord.RecordNumber * 100000 + 30000 + iline, efileErrors);
                    }
                }
            }
        }

        /// <summary>
        /// Works like FFGroup but keeps the floored amount as a decimal and writes keys with a .000
        /// suffix. It drops every line in noEntryRequiredLines even when nonzero, and adds no error
        /// for negative amounts. Zero amounts on entryRequiredLines become 1 before the exclusion
        /// applies, so a line in both lists is never written.
        /// </summary>
        private static void FfnisaGroup(TSFDRecord sfdRecord, T12011Client client, TSingleGroup g, int[] entryRequiredLines, int[] noEntryRequiredLines)
        {
            // The dictionary is filtered to this group's ID and copied to a list before the loop.
            foreach (var fieldItem in client.GPFormSet.FieldDictionary.Where(fI => fI.FieldCode.GroupID == g.GroupID).ToList())
            {
                if (fieldItem.FieldCode.FDType == FieldData.Numeric && TLineNumberHelper.HasLineNumber(fieldItem.LineNumber))
                {
                    decimal fieldAmt = Math.Floor(g[fieldItem.FieldCode.Index]);
                    int iline = 0;
                    try
                    {
                        iline = Convert.ToInt32(fieldItem.LineNumber.Line);
                    }
                    catch (FormatException e)
                    {
                    }
                    if ((fieldAmt == 0.0M) && ContainsLine(entryRequiredLines, iline))
                        fieldAmt = 1.0M;
                    if ((fieldAmt != 0.0M) && !ContainsLine(noEntryRequiredLines, iline))
                    {
                        sfdRecord.AddFreeFormNumber($"{iline}.000", fieldAmt, false);
                    }
                }
            }
        }
        /// <summary>
        /// Only these six lines may carry a negative amount without an error.
        /// </summary>
        private static bool AllowNegative(int lineNumber)
        {
            return new[] { 8519, 9369, 9899, 9944, 9946, 9969 }.Any(value => lineNumber == value);
        }
        /// <summary>
        /// Inserts RT after the first nine characters, so 123456789 gives 123456789RT and
        /// 1234567890001 gives 123456789RT0001. Shorter values are followed directly by RT, so
        /// 12345 gives 12345RT. Null, empty and 15-character values are returned unchanged.
        /// </summary>
        private static string FormatAccountNumber(string accountNumber)
        {
            if (!string.IsNullOrEmpty(accountNumber) && accountNumber.Length != 15)
            {
                string account1 = string.Empty;
                string account2 = string.Empty;
                if (accountNumber.Length < 9)
                {
                    account1 = accountNumber.Substring(0, accountNumber.Length);
                }
                else
                {
                    account1 = accountNumber.Substring(0, 9);
                    account2 = accountNumber.Substring(9, accountNumber.Length - 9);
                }
                return $"{account1}RT{account2}";
            }
            return accountNumber;
        }
        /// <summary>
        /// Floors the total and writes nothing unless it is positive. Otherwise it adds the total
        /// as a summary under the given line, the extra amount under extraCode when nonzero, and
        /// one item per qualifying row of the group.
        /// </summary>
        public static void FfAgriCommodities(IAgriCommoditySummary sfdCommoditiesRecord, int lineNumber, decimal amount, TExpandingGroup group, int extraCode, decimal extraAmount)
        {
            amount = Math.Floor(amount);
            if (amount > 0)
            {
                sfdCommoditiesRecord.AddSummaryDetails($"{lineNumber}.000", amount);
                if (extraAmount != 0)
                {
                    sfdCommoditiesRecord.AddCommodityLineItem($"{extraCode}.000", extraAmount);
                }
                for (int i = 0; i < group.GroupCount; i++)
                {
                    TExpandingGroupRow grpRow = group[i];
                    // A row needs a positive code and a nonzero amount. The code is truncated into
                    // the key, so 101.7 gives 101.000, and the amount is sent unfloored.
                    if (grpRow[0] > 0 && grpRow[1] != 0)
                    {
                        sfdCommoditiesRecord.AddCommodityLineItem($"{(int)Math.Truncate(grpRow[0])}.000", grpRow[1]);
                    }
                }
            }
        }
        /// <summary>
        /// Any parse failure is swallowed and gives 0, as does a null string. A zero SIC adds error
        /// sfdCount * 100000 + 80002, for example 380002 for record 3, and 0 is returned so the
        /// record is still built.
        /// </summary>
        private static int AssignSIC(string sicStr, int sfdCount, List<int> efileErrors)
        {
            int sic = 0;
            try
            {
                sic = Convert.ToInt32(sicStr);
            }
            catch (Exception e)
            {
            }
            if (sic == 0)
            {
                T12011Client.AddError(sfdCount * 100000 + 80002, efileErrors);
            }
            return sic;
        }
        /// <summary>
        /// Adds error sfdCount * 100000 + 1120 when either value is null or empty; nothing else is
        /// validated.
        /// </summary>
        private static void CheckSFDStreetAddressAndPostalCode(string streetAddress, string postalCode, int sfdCount, List<int> efileErrors)
        {
            if (string.IsNullOrEmpty(streetAddress) || string.IsNullOrEmpty(postalCode))
            {
                T12011Client.AddError(sfdCount * 100000 + 1120, efileErrors);
            }
        }
        /// <summary>
        /// Writes an amount as it stands, with no flooring and no forced 1, under the plain line
        /// number. Zero is skipped, and a negative amount on a line not in AllowNegative adds
        /// RecordNumber * 100000 + 30000 + line.
        /// </summary>
        private static void FfsfdNumber(TSFDRecord sfdRecord, int lineNumber, decimal amount, List<int> efileErrors)
        {
            if (amount != 0.0M)
            {
                sfdRecord.AddFreeFormNumber(lineNumber.ToString(), amount, false);
            }
            if (amount < 0.0M)
            {
                if(!AllowNegative(lineNumber))
                    T12011Client.AddError(sfdRecord.RecordNumber * 100000 + 30000 + lineNumber, efileErrors);
            }
        }
        /// <summary>
        /// Returns the first T1163 copy with box 31 set to 1, or null when no copy has it, so
        /// callers keep their own copy with ??.
        /// </summary>
        private static TSingleGroup FindFirstFarmCopyNo(T12011Client client)
        {
            for (int i = 0; i < client.T1163.CopyCount; i++)
            {
                if (client.T1163[i].B[31] == 1)
                {
                    return client.T1163[i];
                }
            }
            return null;
        }
        #endregion
    }
}

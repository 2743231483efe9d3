/*
 * Builds pieces of the 2012 T1 e-file record from a client return: address checks on four business
 * and rental schedules, phone splitting, an other-income total from slip tables, provincial credit
 * group lookup, spouse indicator codes, province resolution, and free-form line writers. None of
 * the helpers throws for data problems. Instead each appends integer codes to a caller-owned list
 * through AddError, so one list gathers results across many calls. The FF writers skip zero or
 * empty values and record code 1 when the record refuses a line. ProvincialNRTC chains those
 * writers over the groups it is given.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using ProFileTL.Client;
using ProFileTL.EFILE;
using ProFileTL.FormSet;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Util;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Canada.T12012.EFile;
using System.Xml.Linq;
using Intuit.Tax.ProfileSupport.Province;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The client of an income tax and benefit return.
    /// The client return object is at the level of the T1 form.
    /// This version is for the 2012 income tax year.
    /// </summary>
    public partial class T12012Client : T1Client
    {
        #region Private Methods

        /// <summary>
        /// Walks every copy of T2042, T2125, T1164 and T776 and returns true at the first copy that
        /// is owned (owner group R[0] &gt; 0), has a nonzero value in one of its checked amount
        /// fields, and lacks a required address string. It returns false only when no copy fails.
        /// The Owners, Client and IncomeTable collections are indexed by the same copy number, so
        /// each must hold at least CopyCount entries.
        /// </summary>
        public static bool SFDAddressesInvalid(T12012Client t1Return)
        {
            for (var copyNumber = 0; copyNumber < t1Return.T2042.CopyCount; copyNumber++)
            {
                var t2042 = t1Return.T2042[copyNumber];
                var t2042owner = t1Return.T2042Owners[copyNumber];
                if (t2042owner.Group(0).R[0] > 0)
                {
                    if (t2042[43] != 0 || t2042[76] != 0 || t1Return.T2042Client[copyNumber].R[13] != 0)
                    {
                        // Filing it with SFD is allowed only if there is an address
                        if (string.IsNullOrEmpty(t2042.S[4].Trim()) || string.IsNullOrEmpty(t2042.S[6].Trim()))
                            return true;
                    }
                }
            }

            for (var copyNumber = 0; copyNumber < t1Return.T2125.CopyCount; copyNumber++)
            {
                var t2125 = t1Return.T2125[copyNumber];
                var t2125owner = t1Return.T2125Owners[copyNumber];
                if (t2125owner.Group(0).R[0] > 0)
                {
                    if (t2125[12] != 0 || t2125[49] != 0 || t1Return.T2125Client[copyNumber].R[13] != 0)
                    {
                        // Filing it with SFD is allowed only if there is an address
                        if (string.IsNullOrEmpty(t2125.S[5].Trim()) || string.IsNullOrEmpty(t2125.S[8].Trim()))
                            return true;
                    }
                }
            }


            for (var copyNumber = 0; copyNumber < t1Return.T1164.CopyCount; copyNumber++)
            {
                var t1164 = t1Return.T1164[copyNumber];
                var t1164owner = t1Return.T1164Owners[copyNumber];
                if (t1164owner.Group(0).R[0] > 0)
                {
                    if (t1164[25] != 0 || t1164[97] != 0 || t1Return.T1164Client[copyNumber].R[13] != 0)
                    {
                        // Filing it with SFD is allowed only if there is an address
                        if (string.IsNullOrEmpty(t1164.S[3].Trim()) || string.IsNullOrEmpty(t1164.S[23].Trim()))
                            return true;
                    }
                }
            }

            for (var copyNumber = 0; copyNumber < t1Return.T776.CopyCount; copyNumber++)
            {
                // CheckGroup(0) runs before the income table's row 0 and Group(0) are read below.
                t1Return.T776IncomeTable[copyNumber].CheckGroup(0);
                var t776owner = t1Return.T776Owners[copyNumber];
                if (t776owner.Group(0).R[0] > 0)
                {
                    if (t1Return.T776[copyNumber][60] != 0 || t1Return.T776IncomeTable[copyNumber][0].R[1] > 0)
                    {
                        // Filing it with SFD is allowed only if there is an address
                        if (string.IsNullOrEmpty(t1Return.T776IncomeTable[copyNumber].Group(0).S[0]) ||
                            string.IsNullOrEmpty(t1Return.T776IncomeTable[copyNumber].Group(0).S[1]) ||
                            string.IsNullOrEmpty(t1Return.T776IncomeTable[copyNumber].Group(0).S[2]) ||
                            string.IsNullOrEmpty(t1Return.T776IncomeTable[copyNumber].Group(0).S[3]))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Splits a phone number into the ref outputs after punctuation is stripped. An empty
        /// result sets zero placeholders and records no error. A result of 1 to 9 characters sets
        /// the same placeholders and adds error 67. Ten or more characters are cut into a
        /// three-character area code and a seven-character local number, and anything past the
        /// tenth character is dropped, e.g. "41655512349" gives "416" and "5551234".
        /// </summary>
        public static void ParsePhoneNumber(string phoneNumber, ref string areaCode, ref string localNumber, List<int> efileErrors)
        {
            var formattedPhone = StrUtil.StripPunctuation(phoneNumber);
            if (formattedPhone.Length > 0)
            {
                if (formattedPhone.Length < 10)
                {
                    areaCode = "000";
                    localNumber = "0000000";
                    AddError(67, efileErrors);
                }
                else
                {
                    areaCode = StrUtil.DelphiSubstring(formattedPhone, 0, 3);
                    localNumber = StrUtil.DelphiSubstring(formattedPhone, 3, 7);
                }
            }
            else
            {
                areaCode = "000";
                localNumber = "0000000";
            }
        }

        /// <summary>
        /// Totals amounts from the T4RIF, T4A, T4, T5013 and T4ARCA tables, counting only rows
        /// whose gating column is positive. Some columns are added only when T1Calc's first value
        /// is below 65 and a row flag is zero.
        /// </summary>
        private static decimal OtherIncomeReported(T12012Client t1Client)
        {
            var otherIncome = 0.00M;

            foreach (TExpandingGroupRow t4rif in t1Client.T4RIFTable)
            {
                if (t4rif[5] > 0)
                {
                    otherIncome += t4rif[2];
                    if (t1Client.T1Calc.R[0] < 65 && t4rif.B[0] == 0)
                        otherIncome += t4rif[3] + t4rif[1];
                    if (t4rif.B[2] == 0)
                        otherIncome += MathUtil.CFindPos(t4rif[4]);
                }
            }

            // The split amount is carried from one T4A row to the next, so it offsets column 23
            // across several slips. With a split of 1000 and rows of 600 then 900, the first row
            // adds 0 and leaves 400, and the second adds 500.
            var splitPensionIncome = t1Client.T1OtherIncome[14];
            foreach (TExpandingGroupRow t4a in t1Client.T4ATable)
            {
                if (t4a[3] > 0)
                {
                    otherIncome += t4a.NCSum(1, 2, 5, 6, 7, 9, 10, 11, 12, 14, 15, 16, 18, 19, 26, 30, 34, 35, 41, 43, 44,
                                             47, 48, 49, 50, 51, 52, 60, 65);
                    otherIncome += MathUtil.CFindPos(t4a[23] - splitPensionIncome);
                    splitPensionIncome = MathUtil.CFindPos(splitPensionIncome - t4a[23]);
                    if (t1Client.T1Calc[0] < 65 && t4a.B[0] == 0)
                        otherIncome += t4a[4];
                    if (t1Client.T1Calc[0] < 65 && t4a.B[2] == 0)
                        otherIncome += t4a[42];
                }
            }

            foreach (TExpandingGroupRow t4 in t1Client.T4Table)
            {
                if (t4.R[6] > 0)
                {
                    otherIncome += t4.NCSum(24, 31, 32, 33, 34, 35);
                }
            }

            foreach (TExpandingGroupRow t5013 in t1Client.T5013Table)
            {
                // T5013 rows count only when their B[1] code is 2 to 7 or 9. Code 8 and codes
                // outside that set are excluded.
                if (t5013[12] > 0 && SetUtil.IsIn(t5013.B[1], (byte)2, (byte)3, (byte)4, (byte)5, (byte)6, (byte)7, (byte)9))
                    otherIncome += t5013[0];
            }

            foreach (TExpandingGroupRow t4arca in t1Client.T4ARCATable)
            {
                if (t4arca[5] > 0)
                {
                    otherIncome += t4arca.NCSum(1, 2, 3, 4);
                }
            }


            return otherIncome;
        }

        /// <summary>
        /// Maps the province code in T1.B[6] to that province's 428 credit group. It returns null
        /// for code 6 and for any code not listed, which includes 13 to 16, so callers must be
        /// ready for null.
        /// </summary>
        private static TSingleGroup Get428NRTC(T12012Client t1Client)
        {
            switch (t1Client.T1.B[6])
            {
                case (byte)1:
                    return t1Client.BC428NRTC; //British Columbia
                case (byte)2:
                    return t1Client.AB428NRTC; //Alberta
                case (byte)3:
                    return t1Client.SK428NRTC; //Saskatchewan
                case (byte)4:
                    return t1Client.MB428NRTC; //Manitoba
                case (byte)5:
                    return t1Client.ON428NRTC; //Ontario
                case (byte)6:
                    return null; //Quebec
                case (byte)7:
                    return t1Client.NB428NRTC; //New Brunswick
                case (byte)8:
                    return t1Client.NS428NRTC; //Nova Scotia
                case (byte)9:
                    return t1Client.PE428NRTC; //Prince Edward Island
                case (byte)10:
                    return t1Client.NF428NRTC; //Newfoundland
                case (byte)11:
                    return t1Client.YT428NRTC; //Yukon
                case (byte)12:
                    return t1Client.NT428NRTC; //Northwest Territories
                case (byte)17:
                    return t1Client.NU428NRTC; //Nunavut
                default:
                    return null;
            }
        }

        /// <summary>
        /// Holds the two statuses that both indicator methods test against T1.B[3].
        /// </summary>
        private static readonly List<MaritalStatus> marriedAndCommonLawList = new List<MaritalStatus> { MaritalStatus.MarriedInCanada, MaritalStatus.CommonLaw };

        /// <summary>
        /// Returns 1 only when all four conditions hold: Schedule 1 R[99] or provincial R[8] is
        /// positive, the status in T1.B[3] is one of the two listed, t1Info[0] is nonzero, and
        /// efile.B[33] equals 1. Otherwise it returns 0.
        /// </summary>
        private static int SeparationIndicatorLine5529(TSingleGroup t1, TSingleGroup t1Info, TSingleGroup schedule1, TSingleGroup t1428NRTC, TSingleGroup efile)
        {
            if (((schedule1.R[99] > 0 || t1428NRTC.R[8] > 0) && marriedAndCommonLawList.Contains((MaritalStatus)t1.B[3]) && t1Info[0] != 0)
                && efile.B[33] == 1)
                return 1;

            return 0;
        }

        /// <summary>
        /// Returns 7 when T1Info[2] is below 1 and at least one trigger holds: Schedule1[98] is
        /// positive, the status is married or common-law, or, only when Other is false,
        /// T1428NRTC[5] is positive. Otherwise it returns 0. With Other true the provincial group
        /// is never read.
        /// </summary>
        private static int SpouseIncomeIndicatorLine9918(TSingleGroup T1, TSingleGroup T1Info, TSingleGroup Schedule1, TSingleGroup T1428NRTC, bool Other = false)
        {
            if (!Other)
            {
                if (T1Info[2] < 1 && (Schedule1[98] > 0
                    || T1428NRTC[5] > 0 || marriedAndCommonLawList.Contains((MaritalStatus) T1.B[3])))
                    return 7;
                return 0;
            }
            if (T1Info[2] < 1 && (Schedule1[98] > 0 || marriedAndCommonLawList.Contains((MaritalStatus)T1.B[3])))
                return 7;
            return 0;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// The province abbreviations by province number, as the e-file records write them (the same
        /// list 001 holds).
        /// </summary>
        public static readonly string[] ProvinceAbbreviations = Intuit.Tax.Canada.T12011.EFile.EFileUtils.T1Post2001ProvinceAbbreviations;

        /// <summary>
        /// Resolves the text in T1.S[6] to a T1Province number in up to three passes. It first
        /// searches the English enumerated items of T1EFILE field 20, then the French items, then
        /// the abbreviation table at indices 1 to 16.
        /// </summary>
        public T1Province CalcProvince(T12012Client clientReturn)
        {
            var provinceResiadenceFieldDictItem = GPFormSet.FindFieldDictionaryItem(TGPClient.GetFieldCode(T1EFILE.GroupID, 0, 0, 20, FieldData.ENUM));
            var calcProvIndex = StrUtil.FindEnumeratedString(provinceResiadenceFieldDictItem.Items, clientReturn.T1.S[6].ToString());
            if (calcProvIndex < 0)
            {
                // The French pass runs only when the English search returned a negative index. The
                // null check covers a language set that has no such item.
                provinceResiadenceFieldDictItem = GPFormSet.GetLanguageSet(LanguageType.fr_CA).FindIFieldDictionaryItem(TGPClient.GetFieldCode(T1EFILE.GroupID, 0, 0, 20, FieldData.ENUM));
                if (provinceResiadenceFieldDictItem != null)
                {
                    calcProvIndex = StrUtil.FindEnumeratedString(provinceResiadenceFieldDictItem.Items, clientReturn.T1.S[6].ToString());
                }
            }
            if (calcProvIndex < 0)
            {
                var abbreviationProvinceIndex = 1;
                while (abbreviationProvinceIndex < 17 && !clientReturn.T1.S[6].Equals(ProvinceAbbreviations[abbreviationProvinceIndex],
                    StringComparison.InvariantCulture))
                    abbreviationProvinceIndex++;
                // A match at 1 to 12 keeps its index, and a match at 13 to 16 becomes 0. When
                // nothing matches, the loop stops at 17, which fails the first test, so 17 is
                // returned.
                if (abbreviationProvinceIndex > 12 && abbreviationProvinceIndex != 17)
                    calcProvIndex = 0;
                else
                    calcProvIndex = abbreviationProvinceIndex;
            }

            return (T1Province)calcProvIndex;
        }

        #endregion

        #region New Base Class Required Members

        /// <summary>
        /// Forwards to the static overload with this return as its subject, null for the fourth
        /// argument and false for the last.
        /// </summary>
        public override IT1ReturnRecord T1BuildRTU(ref int[] errors, bool assignDCN, DateTime? releaseDate = null, XDocument xmlSubmissionDoc = null, bool isBarCode = false, bool isSFD = false, bool isBatch = false)
        {

            return T1BuildRTU(this, ref errors, assignDCN, null, releaseDate, xmlSubmissionDoc, isBarCode, isSFD, isBatch, false);
        }

        /// <summary>
        /// Builds with the NetFile filing type and all four flags false. The code string the
        /// builder fills is discarded, and the result is cast to IT1ReturnRecord.
        /// </summary>
        public override IT1ReturnRecord T1BuildNetfileXml(ref int[] errors, ref string errorString, out XDocument xmlDocument,
                                                          string softwareCode = null, DateTime? releaseDate = null)
        {
            var strCode = "";
            return (IT1ReturnRecord) BuildRTURecord(ref errors, ref errorString, ref strCode, out xmlDocument, false, false, false, false, T1FilingType.NetFile, softwareCode, releaseDate);
        }

        #endregion

        #region ErrorOverrides

        /// <summary>
        /// Appends without checking for duplicates, so list order is the order in which codes were
        /// found, and a code can appear more than once.
        /// </summary>
        public static void AddError(int errorCode, List<int> efileErrors)
        {
            efileErrors.Add(errorCode);
        }

        #endregion

        #region FreeForm


        /// <summary>
        /// Each exclusion code is read as an offset from 1010 into T1EFILE.B. For example, code
        /// 1012 checks B[2] and is added when that byte is positive. Separately, B[28] equal to 1
        /// adds 1017.
        /// </summary>
        private static void AddExclusions(T12012Client t1Return, List<int> efileErrors)
        {
            foreach (var exclude in EFILEExclusion)
            {
                if (t1Return.T1EFILE.B[exclude - 1010] > 0)
                    AddError(exclude, efileErrors);
            }
            if (t1Return.T1EFILE.B[28] == 1)
                AddError(1017, efileErrors);
        }

        /// <summary>
        /// Skips only an exact zero, so fractional and negative amounts are still sent.
        /// </summary>
        private static void FFDollar(TT1ReturnRecord record, int lineNumber, decimal amount, List<int> efileErrors)
        {
            if (amount != 0.0M)
                if (!record.AddFreeFormDollar(lineNumber, amount))
                    AddError(1, efileErrors);
        }

        /// <summary>
        /// The zero test uses the truncated value, so 0.75 or -0.5 is skipped unless acceptZero is
        /// set. A value that passes, such as 1.2, is sent untruncated. acceptZero forces the line
        /// out even for 0.
        /// </summary>
        private static void FFNumber(TT1ReturnRecord record, int lineNumber, decimal amount, bool money,
                                     List<int> efileErrors, bool acceptZero = false)
        {
            if (acceptZero || System.Math.Truncate(amount) != 0)
                if (!record.AddFreeFormNumber(lineNumber, amount, money))
                    AddError(1, efileErrors);
        }

        /// <summary>
        /// When either amount is nonzero, both lines are written, so the pair always appears
        /// together. Any amount whose floor is 0 (0 up to just under 1) is raised to 1. For
        /// example, (0, 250) writes 1 and 250.
        /// </summary>
        private static void FFDependantFields(TT1ReturnRecord record, int lineNumber1, decimal amount1, int lineNumber2,
                                              decimal amount2, List<int> efileErrors)
        {
            if (amount1 != 0.0M || amount2 != 0.0M)
            {
                if (System.Math.Floor(amount1) == 0)
                    amount1 = 1.0M;

                if (System.Math.Floor(amount2) == 0)
                    amount2 = 1.0M;

                FFNumber(record, lineNumber1, amount1, true, efileErrors);
                FFNumber(record, lineNumber2, amount2, true, efileErrors);
            }
        }

        /// <summary>
        /// Applies the same pairing and raise-to-1 rule as FFDependantFields, writing the
        /// supporting line before the main line.
        /// </summary>
        private static void FFSupportingFields(TT1ReturnRecord record, int supportingLineNumber,
                                               decimal supportingAmount, int lineNumber, decimal amount, List<int> efileErrors)
        {
            if (amount != 0.0M || supportingAmount != 0.0M)
            {
                if (System.Math.Floor(supportingAmount) == 0)
                    supportingAmount = 1.0M;
                if (System.Math.Floor(amount) == 0)
                    amount = 1.0M;
                FFNumber(record, supportingLineNumber, supportingAmount, true, efileErrors);
                FFNumber(record, lineNumber, amount, true, efileErrors);
            }
        }

        /// <summary>
        /// Skips null and empty strings only, so a whitespace-only value is still sent.
        /// </summary>
        private static void FFString(TT1ReturnRecord record, int lineNumber, string value, List<int> efileErrors)
        {
            if (!string.IsNullOrEmpty(value))
                if (!record.AddFreeFormString(lineNumber, value))
                    AddError(1, efileErrors);
        }

        #endregion

        #region ProvincialNRTC

        /// <summary>
        /// Writes the provincial credit lines from the groups passed in. Most go through FFNumber
        /// or FFDollar and are dropped when zero, while a few are forced out with acceptZero or a
        /// floor of 1 under the conditions below.
        /// </summary>
        private static void ProvincialNRTC(T12012Client client, TT1ReturnRecord tt1Return, TSingleGroup ProvNRTC, TSingleGroup ProvS2,
                                           TSingleGroup ProvS11, List<int> efileErrors)
        {
            FFNumber(tt1Return, 5804, ProvNRTC[1], true, efileErrors);          //Utilities
            FFNumber(tt1Return, 5808, ProvNRTC[2], true, efileErrors);          //Property taxes
            FFNumber(tt1Return, 5812, ProvNRTC[5], true, efileErrors);          //Provincial sales tax credit
            // Uses the same Schedule 1 R[99] / provincial R[8] test as
            // SeparationIndicatorLine5529, and acceptZero makes 5816 appear even when ProvNRTC[8]
            // is 0 and only Schedule 1 triggered it.
            if (client.Schedule1[99] > 0 || ProvNRTC[8] > 0)
                FFNumber(tt1Return, 5816, ProvNRTC[8], true, efileErrors, true);
            FFNumber(tt1Return, 5820, ProvNRTC[11], true, efileErrors);         //CWB
            FFNumber(tt1Return, 5823, ProvNRTC[49], true, efileErrors);         //CWB - eligible spouse
            FFNumber(tt1Return, 5821, ProvNRTC[14], true, efileErrors);         //Ren Solar/Wind - Nbr dependants
            FFNumber(tt1Return, 5822, ProvNRTC[15], true, efileErrors);         //Ren Solar/Wind -month care
            FFDollar(tt1Return, 5824, ProvNRTC[16], efileErrors);               //Ren Solar/Wind - income
            FFDollar(tt1Return, 5828, ProvNRTC[17], efileErrors);               //Ren Soalr/Wind payments
            FFDollar(tt1Return, 5829, ProvNRTC.R[62], efileErrors);             //Ren Soalr/Wind - eligible asset
            FFDollar(tt1Return, 5832, ProvNRTC[18], efileErrors);               //Ren Soalr/Wind - eligible asset costs
            FFNumber(tt1Return, 5836, ProvNRTC[19], true, efileErrors);         //Climate Action - Nbr children
            FFNumber(tt1Return, 5840, ProvNRTC[20], true, efileErrors);         //Climate Actoin -months 0-5
            FFNumber(tt1Return, 5844, ProvNRTC[21], true, efileErrors);         //Climate Action -months 6-12
            FFNumber(tt1Return, 5848, ProvNRTC[22], true, efileErrors);         //Climate Action -longterm care months
            FFNumber(tt1Return, 5852, ProvNRTC[23], true, efileErrors);         //Climate Action -50k months
            FFNumber(tt1Return, 5856, ProvNRTC[24], true, efileErrors);         //Climate Action - Montreal Nbr months
            FFNumber(tt1Return, 5860, ProvNRTC[25], true, efileErrors);         //Climate Action - Montreal Long-term care months
            FFNumber(tt1Return, 5868, ProvNRTC[30], true, efileErrors);         //Manitoba Education
            FFNumber(tt1Return, 5872, ProvNRTC[33], true, efileErrors);         //Manitoba Education
            FFNumber(tt1Return, 5876, ProvNRTC[34], true, efileErrors);         //Manitouba credit for seniors
            FFNumber(tt1Return, 5880, ProvNRTC[35], true, efileErrors);         //Manitoba Amount for Personal Care
            FFNumber(tt1Return, 5884, ProvNRTC[37], true, efileErrors);         //Manitoba Education Tax Credit
            FFNumber(tt1Return, 5896, ProvNRTC[46], true, efileErrors);         //NB Poverty Reduction Amount
            if ((client.Schedule2[34] > 0 && client.Schedule2[37] > 0) || ProvS2[8] > 0)
                FFNumber(tt1Return, 5905, ProvS2[1], true, efileErrors);    // NS Bridge 1

            // Everything in this block depends on Schedule2[37] or ProvS2[8] being positive, and
            // inside it 5864 is written even when ProvNRTC[26] is zero.
            if (client.Schedule2[37] > 0 || ProvS2[8] > 0)
            {
                FFNumber(tt1Return, 5864, ProvNRTC[26], true, efileErrors, true);
                FFNumber(tt1Return, 5904, ProvS2[18], true, efileErrors);       // NS Export 3
                FFNumber(tt1Return, 5903, ProvS2[10], true, efileErrors);       // NS Export 4
                if (ProvNRTC[26] > 0)
                {
                    FFNumber(tt1Return, 5902, ProvS2[0], true, efileErrors);    // NS Export 1
                    FFNumber(tt1Return, 5907, ProvS2[2], true, efileErrors);    // NS Export 2
                }
                FFNumber(tt1Return, 5909, ProvS2[3], true, efileErrors);        // NS Export 5
                // Inside this block 5912 is always written, and any value below 1 is replaced by
                // 1.
                if (ProvS2[7] >= 1)
                    FFNumber(tt1Return, 5912, ProvS2[7], true, efileErrors);    // NF Students 2
                else
                    FFNumber(tt1Return, 5912, 1, true, efileErrors);
            }
            // These last lines have no gate of their own beyond FFNumber's zero check.
            FFNumber(tt1Return, 5914, ProvS11[1], true, efileErrors);           // PE Dep Care Nbr Children
            FFNumber(tt1Return, 5916, ProvS11[12], true, efileErrors);          // PE Dep Care Nbr Months Care
            FFNumber(tt1Return, 5918, ProvS11[3], true, efileErrors);           // PE Dep Care refund claim
            FFNumber(tt1Return, 5920, ProvS11[15], true, efileErrors);          // PE Seniors Nbr Months
            FFNumber(tt1Return, 6150, ProvNRTC[47], true, efileErrors);         // PE Seniors Dependant
        }

        #endregion
    }
}

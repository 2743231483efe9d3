/*
 * Provides calculation services for the T1163 and CAIS groups of a T12011 client. These services
 * resolve a CAIS district between its numeric code and its description, fill identity and preparer
 * fields from return data, and share crop-inventory fields between two CAIS groups. The district
 * routine reads the province from byte 1 and uses a typed description to set the code. It then
 * uses the code to restore the description, raises audits when the two disagree or the code is
 * unknown, and mirrors both into the spouse group when one is passed. The static methods hold no
 * state of their own and act only on the groups passed in.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Text.RegularExpressions;
    using System.Resources;
    using Intuit.Tax.Canada.T1;
    using Intuit.Tax.Canada.T1.Client;
    using Intuit.Tax.Canada.T1.Util;
    using Intuit.Tax.Engine;
    using Intuit.Tax.Engine.Collections;
    using Intuit.Tax.Engine.Group;
    using Intuit.Tax.Engine.Misc;
    using Intuit.Tax.Engine.Util;
    using Intuit.Tax.ProfileSupport;
    using Intuit.Tax.ProfileSupport.Province;
    using Intuit.Tax.ProfileSupport.Util;
    using global::ProFileTL.Client;
    using Group = global::ProFileTL.Group;

    public partial class T12011Client : T1Client, global::ProFileTL.Client.IGPClient, global::ProFileTL.Client.IGPClientTaxConstants, global::ProFileTL.Client.IGPClient4, global::ProFileTL.Client.IGPClient2, global::ProFileTL.Client.IClientT1013Batch, global::ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        #region Services

        #region ProFile Service
        /// <summary>
        /// The lookup works in two directions: a description typed in string 20 sets the numeric
        /// code in value 2, and a recognized code then supplies or corrects the description.
        /// T1Spouse is only passed to CalcDebug, while the spouse copy is written to aT1163SP.
        /// </summary>
        static public void CalcBusiness_CAISDistrictCodes(T12011Client T1Client, T12011Client T1Spouse, Intuit.Tax.Engine.Group.TSingleGroup aT1163, Intuit.Tax.Engine.Group.TSingleGroup aT1163SP, bool Recurse)
        {
            // Both lookups are chosen by the province held in byte 1, so that byte decides which
            // descriptions and codes are valid.
            TLineList List = T12011CAISAttachments.GetCAISDistrictDescriptionList(T1Client.GPFormSet, (T1Province)aT1163.B[01]);
            TCAISDistrictCodeList DistrictCodes = T12011CAISAttachments.GetCAISDistrictCodeList((T1Province)aT1163.B[01]);
            global::ProFileTL.Collection.ISparseStrings res = T1Client.ResourceStrings; int Index = 0;
            bool Descriptive = false;
            if ((aT1163.SF[20] & STS.INP) != 0)
            {
                // When the description is flagged as input but empty, and value 2 is blank and
                // zero, nothing was entered, so the method returns without touching any field,
                // including the spouse group.
                if (aT1163.S[20] == "" && (aT1163.RF[2] & STS.BLK) != 0 && aT1163[2] == 0)
                    return;
            }
            if ((aT1163.SF[20] & STS.INP) != 0)
            {
                // IndexOf gives a negative index for an unmatched description, so Descriptive is
                // true only for an exact list entry. Index is reused below as the output of Find.
                Descriptive = (Index = List.IndexOf(aT1163.PeekS(20))) >= 0;
                if (Descriptive)
                {
                    // Debugging is switched off around each engine write and switched back on only
                    // when Recurse is true.
                    CalcDebug.SetDebug(T1Client, T1Spouse, false);
                    // The list entry's object holds the code. For example, a description at list
                    // position 3 whose object is 45 stores 45 in value 2.
                    aT1163[02] = Convert.ToInt32(List.Objects(Index));
                    if (Recurse)
                        CalcDebug.SetDebug(T1Client, T1Spouse, true);
                }
            }

            int number = Convert.ToInt32(aT1163[02]);
            // When Find returns true, it fills Index with the matching item's position. A
            // case-insensitive mismatch between string 20 and the resource text then raises the
            // no-code audit. An unknown positive code raises the unrecognized audit, and zero
            // raises none.
            if (DistrictCodes.Find(number, ref Index))
            {
                TCAISDistrictItem item = DistrictCodes[Index];

                // The description is replaced with the client's resource string when the user did
                // not type it, or when it was matched in a list whose language differs from the
                // client's.
                if ((aT1163.SF[20] & STS.INP) == 0 || (Descriptive && DistrictCodes.LanguageID != T1Client.LanguageID))
                {
                    CalcDebug.SetDebug(T1Client, T1Spouse, false);
                    aT1163.S[20] = res[item.ResourceCode];
                    if (Recurse)
                        CalcDebug.SetDebug(T1Client, T1Spouse, true);
                }

                // are the returned values in sync
                if (aT1163.S[20].ToLower().CompareTo(res[item.ResourceCode].ToLower()) != 0)
                    T1Client.AddAudit2(T12011Main.adNISANoCode, aT1163);
            }
            else if (number > 0)
                T1Client.AddAudit2(T12011Main.adNISAUnrecognized, aT1163);

            // shared only if the group is available
            if (aT1163SP != null)
            {
                CalcDebug.SetDebug(T1Client, T1Spouse, false);
                // The spouse group receives the final code and description, after any rewrite
                // above.
                aT1163SP[2] = aT1163[02];
                aT1163SP.S[20] = aT1163.S[20];
                if (Recurse)
                    CalcDebug.SetDebug(T1Client, T1Spouse, true);
            }
        }

        /// <summary>
        /// Calc Service will initialize the other T1 information of the T1163.
        /// This information is taken from the return demographic section.
        /// </summary>
        static public void CalcBusiness_CalcT1164_CalcT1163(T12011Client T1Client, TSingleGroup aT1163, TSingleGroup aT1164, TSingleGroup aT1CAIS)
        {
            // These T1163 strings are overwritten from T1Info every time this runs, so values
            // entered directly into them are replaced.
            aT1163.S[02] = T1Client.T1Info.S[11];
            aT1163.S[18] = T1Client.T1Info.S[36];

            aT1163.S[3] = T1Client.T1Info.S[3];
            aT1163.S[0] = T1Client.T1Info.S[4];
            aT1163.S[4] = T1Client.T1Info.S[1];

            // When byte 1 equals 1, the preparer's name, firm, address, province, postal code,
            // phone and fax are copied in. Any other value clears those strings and resets byte 0
            // to zero.
            if (aT1163.B[1] == 1)
            {
                aT1163.S[5] = StrUtil.ExtractFirstName(T1Client.PreparerName);
                aT1163.S[6] = StrUtil.ExtractLastName(T1Client.PreparerName);
                aT1163.S[21] = T1Client.PreparerFirm;
                aT1163.S[07] = T1Client.PreparerAddress;
                aT1163.S[08] = T1Client.PreparerCity;
                // The preparer's province is converted to its number and stored as byte 0.
                aT1163.B[0] = Convert.ToByte(T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(T1Client.PreparerProvince));
                aT1163.S[10] = T1Client.PreparerPostalCode;
                aT1163.S[11] = T1Client.PreparerPhone;
                aT1163.S[12] = T1Client.PreparerFax;
            }
            else
            {
                aT1163.ClearStrings(5,6,21,07,08,10,11,12);
                aT1163.B[0] = 0;
            }
        }

        /// <summary>
        /// Does nothing when the unchanged group is null. Otherwise it shares strings 8 to 13, byte
        /// 1, and values 9, 11, 12 and 13 between the two groups.
        /// </summary>
        static public void CalcBusiness_CalcT1164_ShareT1274_CropInventory(TSingleGroup ChangedT1CAIS, TSingleGroup UnChangedT1CAIS)
        {
            if (UnChangedT1CAIS != null)
            {
                Intuit.Tax.Engine.Util.StructUtil.Share2Strings(ChangedT1CAIS, 08, UnChangedT1CAIS, 08);
                Intuit.Tax.Engine.Util.StructUtil.Share2Strings(ChangedT1CAIS, 09, UnChangedT1CAIS, 09);
                Intuit.Tax.Engine.Util.StructUtil.Share2Strings(ChangedT1CAIS, 10, UnChangedT1CAIS, 10);
                Intuit.Tax.Engine.Util.StructUtil.Share2Strings(ChangedT1CAIS, 11, UnChangedT1CAIS, 11);
                Intuit.Tax.Engine.Util.StructUtil.Share2Strings(ChangedT1CAIS, 12, UnChangedT1CAIS, 12);
                Intuit.Tax.Engine.Util.StructUtil.Share2Strings(ChangedT1CAIS, 13, UnChangedT1CAIS, 13);

                Intuit.Tax.Engine.Util.StructUtil.Share2Bytes(ChangedT1CAIS, 01, UnChangedT1CAIS, 01);

                Intuit.Tax.Engine.Util.StructUtil.Share2Values(ChangedT1CAIS, 09, UnChangedT1CAIS, 09);
                Intuit.Tax.Engine.Util.StructUtil.Share2Values(ChangedT1CAIS, 11, UnChangedT1CAIS, 11);
                Intuit.Tax.Engine.Util.StructUtil.Share2Values(ChangedT1CAIS, 12, UnChangedT1CAIS, 12);
                Intuit.Tax.Engine.Util.StructUtil.Share2Values(ChangedT1CAIS, 13, UnChangedT1CAIS, 13);
            }
        }
        #endregion

        #endregion
    }
}

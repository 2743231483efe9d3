#region Using Directives

using System;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Canada.T1;
using ProFileTL;
using ProFileTL.FormSet;
using ProFileTL.Field;
using ProFileTL.Language;
using ProFileTL.Module;
using ProFileTL.Collection;
using ProFileTL.Client;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;

#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TP1RLineList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            // This cast is on the client itself, while the T5013 picker casts ObjectPointer; the
            // two add-ins reach the client in different ways.
            T12012Client Client = (T12012Client)AGPClient;

            // The list is rebuilt on each call, so it always reflects the current province mask
            // and language.
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;

            ILineInformationList LineInformationList = ((TGPClient)Client).GPFormSet.LineInformationList;
            uint provinceMask = ((TGPClient)Client).GetProvinceMask();

            for (int i = 0; i < LineInformationList.Count; i++)
            {
                IFieldDictionaryItem FieldItem = LineInformationList[i];
                // Only numeric lines outside the ete argument type and within the client's
                // province mask are listed.
                if (FieldItem.FieldCode.FDType == FieldData.Numeric
                    && FieldItem.ArgType != ProFileTL.Evaluator.ArgumentType.ete
                    && ((FieldItem.ProvinceMask & provinceMask) != 0))
                {
                    // Flag bits 16 and 32 pick out the lines that qualify, and only lines in the
                    // TP1 group or its Schedule E group are kept.
                    if ((((FieldItem.Flags & 16) != 0)
                        || ((FieldItem.Flags & 32) != 0))
                        && ((FieldItem.FieldCode.GroupID == Client.TP1.GroupID
                        || FieldItem.FieldCode.GroupID == Client.TP1ScheduleE.GroupID)))
                    {
                        // When the line number does not parse with a period, it is parsed again
                        // with a comma. For example "12.5" that fails under a comma-decimal
                        // culture is retried as "12,5". If both attempts fail the value stays 0.
                        decimal LineNumberAsNumber = StrUtil.DelphiStrToFloatDef(FieldItem.LineNumber.Line, 0);
                        if (LineNumberAsNumber == 0)
                            LineNumberAsNumber = StrUtil.DelphiStrToFloatDef(FieldItem.LineNumber.Line.Replace(".", ","), 0);
                        // The text pads the line number to three characters, as in "
                        // 12:Description", and the stored number drops the fraction. So 12.5 and
                        // 12 both store 12 and can only be told apart by their text.
                        FLineList.AddNumber(string.Format("{0,3}:{1}", LineNumberAsNumber.ToString("0.#", WinUtil.OSCulture), FieldItem.Description), (int)(Math.Floor(LineNumberAsNumber)));
                    }
                }
            }

            ((TLineList)FLineList).Sort();
            // The list is sorted before it is returned, so lines appear in sorted order no matter
            // what order the line information list has.
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
        }
    }

    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TBusinessAddressList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;
            T12012Client Client = (T12012Client)AGPClient;
            // The list holds exactly one entry, the value taken straight from the calculation
            // data, even when that value is empty.
            FLineList.Add(Client.T1Calc.S[8]);
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            T12012Client Client = (T12012Client)AGPClient;
            // The list is offered only when that value is not empty, which keeps the single entry
            // out of sight when it is blank.
            return !string.IsNullOrEmpty(Client.T1Calc.S[8]);
        }
    }

    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TBusinessAddressAptList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;
            T12012Client Client = (T12012Client)AGPClient;
            FLineList.Add(Client.T1Info.S[5]);
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            T12012Client Client = (T12012Client)AGPClient;
            return !string.IsNullOrEmpty(Client.T1Info.S[5]);
        }
    }

    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TBusinessAddressNumberList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;
            T12012Client Client = (T12012Client)AGPClient;
            string Tempstr = Client.T1Info.S[7];
            // GetAddressNumber takes the string by ref and returns the number part; only the
            // return value is used here.
            string LineNumber = StrUtil.GetAddressNumber(ref Tempstr);
            if (!string.IsNullOrEmpty(LineNumber))
                FLineList.Add(LineNumber);
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            T12012Client Client = (T12012Client)AGPClient;
            string Tempstr = Client.T1Info.S[7];
            // This check must run the same parsing as GetStringList, so the list is offered only
            // when a number part actually exists.
            return !string.IsNullOrEmpty(StrUtil.GetAddressNumber(ref Tempstr));
        }
    }

    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TBusinessAddressStreetList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;
            T12012Client Client = (T12012Client)AGPClient;
            string Tempstr = Client.T1Info.S[7];
            // The call is made only for its ref side effect, which leaves Tempstr holding the text
            // without the number part; the returned number is thrown away.
            StrUtil.GetAddressNumber(ref Tempstr);
            if (!string.IsNullOrEmpty(Tempstr))
                FLineList.Add(Tempstr);
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            T12012Client Client = (T12012Client)AGPClient;
            // This checks the whole address rather than what is left after the number is removed.
            // An address that is only a number can pass this check and still produce an empty
            // list.
            return !String.IsNullOrEmpty(Client.T1Info.S[7]);
        }
    }

    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TBusinessCityList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;
            T12012Client Client = (T12012Client)AGPClient;
            FLineList.Add(Client.T1Info.S[8]);
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            T12012Client Client = (T12012Client)AGPClient;
            return !String.IsNullOrEmpty(Client.T1Info.S[8]);
        }
    }

    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TBusinessPostalCodeList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;
            T12012Client Client = (T12012Client)AGPClient;
            // FormatS is used, not S, so the entry shown is the formatted postal code.
            FLineList.Add(Client.T1Info.FormatS[10]);
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            T12012Client Client = (T12012Client)AGPClient;
            return !string.IsNullOrEmpty(Client.T1Info.FormatS[10]);
        }
    }

    /// <summary>
    /// Used on T12012 plugin code
    /// </summary>
    public class TClientAddressList : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;
            T12012Client Client = (T12012Client)AGPClient;
            // The two parts are joined with ", " and StrNormalize is applied to the result.
            FLineList.Add((StrUtil.StrNormalize(Client.T1Calc.S[8] + ", " + Client.T1Info.S[8])));
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            T12012Client Client = (T12012Client)AGPClient;
            // This check tests S[6] of the calculation data, while the list itself is built from
            // S[8].
            return !string.IsNullOrEmpty(Client.T1Calc.S[6]) || !string.IsNullOrEmpty(Client.T1Info.S[8]);
        }
    }
}

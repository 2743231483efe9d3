using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Misc;
using ProFileTL.Collection;
using ProFileTL.FormSet;
using System;

namespace Intuit.Tax.Canada.T12011.Client
{
  public partial class T12011NAICSAttachments
  {
    public static IStringList GetSixDigitSICList(
      TSICGroup ASICGroup,
      IGPFormSet GPFormSet)
    {
      ISparseStrings strings = GPFormSet.GetLanguageSet(LanguageType.ltEnglish).Strings;
      TGPStringList tgpStringList = new TGPStringList();
      foreach (TSixDigitSICItem sixDigitSic in T12011NAICSAttachments.SixDigitSICs)
      {
        // sgUnknown means no filter: every item is listed.
        if (ASICGroup == TSICGroup.sgUnknown || ASICGroup == sixDigitSic.Group)
          tgpStringList.AddNumber(string.Format("{0}:{1}", (object) strings[sixDigitSic.ResourceCode], (object) strings[sixDigitSic.CategoryCode]), sixDigitSic.Code);
      }
      return (IStringList) tgpStringList;
    }

    public static TLineList GetSixDigitSICListWithNumber(
      TSICGroup ASICGroup,
      IGPFormSet GPFormSet)
    {
      ISparseStrings strings = GPFormSet.GetLanguageSet(LanguageType.ltEnglish).Strings;
      TLineList sixDigitSiClistWithNumber = new TLineList();
      // Tagged English to match the English strings used for the descriptions.
      sixDigitSiClistWithNumber.LanguageID = GPFormSet.GetLanguageID(LanguageType.ltEnglish);
      foreach (TSixDigitSICItem sixDigitSic in T12011NAICSAttachments.SixDigitSICs)
      {
        if (ASICGroup == TSICGroup.sgUnknown || ASICGroup == sixDigitSic.Group)
          ((TStrings) sixDigitSiClistWithNumber).Add(string.Format("{0}: {1}: {2}", (object) sixDigitSic.Code, (object) strings[sixDigitSic.ResourceCode], (object) strings[sixDigitSic.CategoryCode]));
      }
      return sixDigitSiClistWithNumber;
    }

    /// <summary>
    /// Returns true (invalid) unless the code parses as an integer and matches an entry allowed for
    /// the group; sgUnknown accepts any group.
    /// </summary>
    public static bool IsNAICSCodeInvalid(TSICGroup ASICGroup, string code)
    {
      // A null, empty, non-numeric or out-of-range code makes int.Parse throw; the catch swallows
      // it so the method returns true instead.
      try
      {
        // Compared as a number, so "011110" and "11110" both match code 11110.
        int aSICCode = int.Parse(code);
        foreach (TSixDigitSICItem sixDigitSic in T12011NAICSAttachments.SixDigitSICs)
        {
          if ((ASICGroup == TSICGroup.sgUnknown || ASICGroup == sixDigitSic.Group) && sixDigitSic.Code == aSICCode)
            return false;
        }
      }
      catch (Exception)
      {
      }
      return true;
    }
  }
}

/*
 * Copies the preparer's details from the global options into the return's string slots and stores
 * the send codes and messages. Three addresses are split so their rural-route part lands in its
 * own slot. E-file and EDI errors are looked up, added to the audit list, and every field they
 * name is flagged as an error. An ELF-style string hash is also provided.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
  using System;

  using ProFileTL;
  using ProFileTL.Audit;
  using ProFileTL.Field;
  using ProFileTL.Module;

  using Intuit.Tax.Canada.T1.Client;
  using Intuit.Tax.Engine.Audit;
  using Intuit.Tax.Engine.Field;
  using Intuit.Tax.Engine.Group;
  using Intuit.Tax.Canada.T12011;
  using System.Collections;
  using Intuit.Tax.Canada.T1;
  using Intuit.Tax.ProfileSupport.Util;

  public partial class T12011Client : T1Client
  {
    public override void TransferPreparerInfo()
    {
      if (((IGPModule)GPFormSet).GlobalOptions != null)
      {
        // Index 5, 25 and 45 are left out because they map to S[55], S[75] and S[95], which are
        // written below after the rural route is split off; 64 and 105 are written to S[107] and
        // S[108] instead of S[114] and S[155]; 15, 16, 54, 55 and 56 are not copied at all.
        ArrayList tempList = new ArrayList(ValidPreparerInfoIndex);
        tempList.Remove(15);
        tempList.Remove(16);
        tempList.Remove(64);
        tempList.Remove(5);
        tempList.Remove(25);
        tempList.Remove(45);
        tempList.Remove(54);
        tempList.Remove(55);
        tempList.Remove(56);
        tempList.Remove(105);
        // Each remaining index i is stored at S[50 + i], so index 10 goes to S[60].
        foreach (OPreparerInfo pi in Enum.GetValues(typeof(OPreparerInfo)))
          if (tempList.Contains((int) pi))
            this.T1Info.S[50 + (int)pi] = ((IGPModule)GPFormSet).GlobalOptions.PreparerInfo((int)pi);

        string mailstreet = ((IGPModule)GPFormSet).GlobalOptions.PreparerInfo(5);
        // The street is passed by ref, so S[55] gets whatever the helper leaves in it, while the
        // route it returns is formatted by GetRR.
        string mailrr = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref mailstreet));
        T1Info.S[55] = mailstreet;
        T1Info.S[104] = mailrr;
        T1Info.S[107] = ((IGPModule)GPFormSet).GlobalOptions.PreparerInfo(64);
        T1Info.S[108] = ((IGPModule)GPFormSet).GlobalOptions.PreparerInfo(105);

        string praddr = ((IGPModule)GPFormSet).GlobalOptions.PreparerInfo(25);
        string prrr = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref praddr));
        T1Info.S[75] = praddr;
        T1Info.S[105] = prrr;

        string fbaddr = ((IGPModule)GPFormSet).GlobalOptions.PreparerInfo(45);
        string fbrr = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref fbaddr));
        T1Info.S[95] = fbaddr;
        T1Info.S[106] = fbrr;
      }
    }
    /// <summary>
    /// A value whose first character is numeric, such as "123", is wrapped in the PO-box resource
    /// template; null, empty or non-numeric text comes back unchanged.
    /// </summary>
    public string GetPOBox(string value)
    {
      if (!string.IsNullOrEmpty(value) && Char.IsNumber(value[0]))
        return string.Format(ResourceStrings[T12011Main.mstPOBox], value);
      else
        return value;
    }
    public string GetRR(string value)
    {
      // Only the ASCII digits 0 to 9 count here, while GetPOBox uses Char.IsNumber, which also
      // accepts other Unicode numerals.
      if (value != null && value.Length > 0 && SetUtil.IsIn<char>(value[0], '1', '2', '3', '4', '5', '6', '7', '8', '9', '0'))
        return string.Format(ResourceStrings[T12011Main.mstRR], value);
      else
        return value;
    }
    /// <summary>
    /// Add EFILE error with no source
    /// </summary>
    /// <param name="AEFileErrorID"></param>
    /// <param name="AAuditCategory"></param>
    public void AddEFILEError(int AEFileErrorID, AuditCategory AAuditCategory)
    {
      // A source of -1 means the error record's own source is used.
      AddEFILEError(AEFileErrorID, AAuditCategory, -1);
    }
    /// <summary>
    /// Adds an EFILE error to the error list given the error ID and the audit category.
    /// 
    /// This is used in place of AddErrorToList(int errnum, null, AuditCategory.ecFatalError, -1);
    /// when an EDIERROR record is being added that does not exist.
    /// 
    /// This has to be done to check for 5-digit errors, since
    /// some of them exist and some of them don't and we only want links to error codes
    /// that actually do exist in the list, so the 4-digit one will be the one that
    /// gets passed most times.
    /// </summary>
    /// <param name="AEFileErrorID">ID of the EFILEERROR record</param>
    /// <param name="AAuditCategory">Audit/Error Category</param>
    public void AddEFILEError(int AEFileErrorID, AuditCategory AAuditCategory, int ASource)
    {
      TAuditRef LAuditRef = new TAuditRef();
      LAuditRef.AuditCategory = AAuditCategory;
      // The ID is stored before it is reduced, so the reference keeps the caller's full number.
      LAuditRef.EFileErrorID = AEFileErrorID;
      if (AEFileErrorID >= 100000 && AEFileErrorID <= 699999)
      {
        // A six-digit ID in range drops its leading digit, so 312345 becomes 12345.
        AEFileErrorID = AEFileErrorID % 100000;
      }
      LAuditRef.AuditRecord = GPFormSet.EFILEError(AEFileErrorID);
      if (LAuditRef.AuditRecord == null)
      {
        // If no record exists, fall back to the ten-thousand group, so 12345 becomes 10000.
        AEFileErrorID = (AEFileErrorID / 10000) * 10000;
        LAuditRef.AuditRecord = GPFormSet.EFILEError(AEFileErrorID);
      }

      LAuditRef.AuditReferenceType = AuditReferenceType.ecEFILEError;
      // An explicit source wins; with no source and no record, Source keeps its default.
      if (ASource >= 0) LAuditRef.Source = (ushort)ASource;
      if (LAuditRef.AuditRecord != null)
      {
        if (ASource < 0) LAuditRef.Source = LAuditRef.AuditRecord.Source;
        if (LAuditRef.AuditRecord.HREFCount > 0)
        {
          // The form to link to is the first hyperlink's resource; without a record, FormID is not
          // set.
          LAuditRef.FormID = LAuditRef.AuditRecord.HREFLinks[0].Ref.ResourceID;
        }
        else
        {
          LAuditRef.FormID = -1;
        }
      }
      // Field codes are zeroed before the review mark is read from field code 0.
      LAuditRef.SetFieldCodeValues(0, 0, 0, 0, 0);
      LAuditRef.ReviewMark = (FieldFlags)GetReviewMark(TFieldCode.GetFieldCodeFromAuditRef(LAuditRef, 0));
      auditList.Add(LAuditRef);

      if (LAuditRef.AuditRecord != null)
      {
        // Every field the record refers to is flagged as an error.
        for (int index = LAuditRef.AuditRecord.FieldCount - 1; index >= 0; index--)
        {
          SetFlagByFieldCode(TFieldCode.GetFieldCodeFromAuditRef(LAuditRef, index), FieldFlags.csERROR);
        }
      }
    }
    private void AddEDIError(string aEdiError, int aSource = -1)
    {
      // Unknown EDI codes are ignored, so nothing is added.
      var audRecord = GPFormSet.GetEDIError(aEdiError);
      if (audRecord != null)
      {
        var aud = new TAuditRef
        {
          AuditCategory = audRecord.AuditCategory,
          AuditRecord = audRecord,
          Source = (ushort)(aSource >= 0 ? aSource : audRecord.Source)
        };
        // The reference type is set only when the record has links, unlike AddEFILEError, which
        // always sets it.
        if (audRecord.HREFCount > 0)
        {
          aud.AuditReferenceType = AuditReferenceType.ecEFILEError;
          aud.FormID = aud.AuditRecord.HREFLinks[0].Ref.ResourceID;
        }
        else
          aud.FormID = -1;
        aud.ReviewMark = (FieldFlags)GetReviewMark(TFieldCode.GetFieldCodeFromAuditRef(aud, 0));
        auditList.Add(aud);
        if (aud.AuditRecord != null)
        {
          for (var index = 0; index < aud.AuditRecord.FieldCount; index++)
          {
            SetFlagByFieldCode(TFieldCode.GetFieldCodeFromAuditRef(aud, index), FieldFlags.csERROR);
          }
        }
      }
    }
    public override void AddSENDMessagesAsMemos(string Codes, string Messages)
    {
      T1Info.S[19] = Codes;
      // Codes and messages share slot 19: the codes are its value and the messages are appended as
      // its memo.
      T1Info.AppendMemo(OFDType.ofString, 19, Messages, false);
    }
    private UInt32 HashELF(string S)
    {
      UInt32 result = 0, temp;
      if (!string.IsNullOrEmpty(S))
      {
        for (int i = 0; i < S.Length; i++)
        {
          // Each character shifts the hash left four bits; for "A" the result is 65.
          result = (result << 4) + S[i];
          temp = result & 0xF0000000;
          // A non-zero top nibble is folded into bits 4 to 7 and then cleared, so the hash stays
          // below 2^28. Null or empty input returns 0.
          if (temp != 0)
            result = result ^ (temp >> 24);
          result &= ~temp;
        }
      }
      return result;
    }

  }
}

/*
 * Copies preparer details from the global options into the client's numbered T1Info string slots,
 * and records e-file and EDI errors as audit references. TransferPreparerInfo trims the valid
 * preparer index list, writes each remaining item at an offset of 50 plus its enum value, then
 * splits three post office box entries into box and rural route parts. AddEFILEError and
 * AddEDIError look up an audit record, build a TAuditRef, append it to auditList and flag the
 * record's fields for manual review. GetPOBox and GetRR wrap digit-led values in resource format
 * strings, and HashELF computes a 28-bit string hash.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.XPath;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using ProFileTL.Audit;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Audit;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {
        public override void TransferPreparerInfo()
        {
            if (GPFormSet.GlobalOptions != null)
            {
                //Skip copying Aurthorized Representative2 info as Online already updates T1Prepares with AuthorizedRepresentative2 info
                ArrayList PrepList = new ArrayList(ValidPreparerInfoIndex);
                PrepList.Remove((int)OPreparerInfo.AuthorizedRep2FirstName);
                PrepList.Remove((int)OPreparerInfo.AuthorizedRep2LastName);
                PrepList.Remove((int)OPreparerInfo.NOAContact);
                PrepList.Remove((int)OPreparerInfo.PreparerContact);
                PrepList.Remove((int)OPreparerInfo.AuthorizedRep2Firm);
                PrepList.Remove((int)OPreparerInfo.PREPROCESSCODE);
                PrepList.Remove((int)OPreparerInfo.RQParFromPDF);
                PrepList.Remove((int)OPreparerInfo.RQChkStatusEControl);
                PrepList.Remove((int)OPreparerInfo.RQNOASummaryUpperText);
                PrepList.Remove((int)OPreparerInfo.RQNOASummaryLowerText);

                // Each copied item lands at NBase plus its enum value, so an item whose value is 3
                // is written to S[53].
                int NBase = 50;

                // Every enum value is visited, but only those still in PrepList are copied, so
                // removed items keep whatever T1Info already holds.
                foreach (OPreparerInfo O in Enum.GetValues(typeof(OPreparerInfo)))
                {
					if (PrepList.Contains((int)O))
					{                        
						T1Info.S[NBase + (int)O] = GPFormSet.GlobalOptions.PreparerInfo((int)O);
					}                        
                }

                // Both general option checks default to true when the option is absent, so S[13]
                // and S[14] are overwritten unless the option is switched off.
                if (Get_GeneralOptionCheckBox(StructUtil.ModuleOptionsKey_DefaultPreparer, true))
                    T1Info.S[13] = GPFormSet.GlobalOptions.PreparerInfo((int)OPreparerInfo.AuthorizedRep1FirstName);

                if (Get_GeneralOptionCheckBox(StructUtil.ModuleOptionsKey_DefaultPartner, true))
                    T1Info.S[14] = GPFormSet.GlobalOptions.PreparerInfo((int)OPreparerInfo.AuthorizedRep1LastName);

                string sTemp = GPFormSet.GlobalOptions.PreparerInfo((int)OPreparerInfo.AgentPostOfficeBox);
                // GetRRRoutefromPOBox takes sTemp by reference, so the box value stored next is
                // what that call leaves in sTemp, and the returned route part is formatted by
                // GetRR.
                string sRR = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref sTemp));
                T1Info.S[T12012Form.mstT1APOBox] = sTemp;
                T1Info.S[T12012Form.mstT1AGentRR] = sRR;

                T1Info.S[T12012Form.mstT1AGentUnitNo] = GPFormSet.GlobalOptions.PreparerInfo((int)OPreparerInfo.AgentUnit);
                T1Info.S[T12012Form.mstT1AGentStreetNumber] = GPFormSet.GlobalOptions.PreparerInfo((int)OPreparerInfo.AgentHouseNumber);
                
                // The office and home addresses repeat the same split, into S[75]/S[105] and
                // S[95]/S[106].
                sTemp = GPFormSet.GlobalOptions.PreparerInfo((int)OPreparerInfo.OfficePostOfficeBox);
                sRR = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref sTemp));
                T1Info.S[75] = sTemp;
                T1Info.S[105] = sRR;

                sTemp = GPFormSet.GlobalOptions.PreparerInfo((int)OPreparerInfo.HomePostOfficeBox);
                sRR = GetRR(CommonAttachments.GetRRRoutefromPOBox(ref sTemp));
                T1Info.S[95] = sTemp;
                T1Info.S[106] = sRR;
            }
        }

        public string GetPOBox(string value)
        {
            // Null or empty input is returned unchanged; "12" is wrapped in the mstPOBox resource
            // format, while "Box 12" is returned as is.
            if (!string.IsNullOrEmpty(value) && Char.IsNumber(value[0]))
            {
                return string.Format(ResourceStrings[T12012Main.mstPOBox], value);
            }
            return value;
        }

        public string GetRR(string value)
        {
            // Unlike GetPOBox, only the ASCII digits 0 to 9 trigger formatting; null, empty or
            // letter-led values pass through unchanged.
            return (value != null && value.Length > 0 && SetUtil.IsIn(value[0], new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9','0' })) ? string.Format(ResourceStrings[T12012Main.mstRR], value) : value;
        }

        public void AddEFILEError(int AEFileErrorID, AuditCategory AAuditCategory, int ASource)
        {
            TAuditRef LAuditRef = new TAuditRef();
            LAuditRef.AuditCategory = AAuditCategory;
            LAuditRef.EFileErrorID = AEFileErrorID;

            // IDs from 100000 to 699999 keep only their last five digits, so 234567 is looked up
            // as 34567; EFileErrorID was already set and keeps the full value.
            if (AEFileErrorID >= 100000&&AEFileErrorID<=699999)
            {
                AEFileErrorID %= 100000;
            }
            LAuditRef.AuditRecord = GPFormSet.EFILEError(AEFileErrorID);
            if(LAuditRef.AuditRecord == null)
            {
                // If the exact record is missing, integer division rounds down to the ten-thousand
                // group, so 34567 falls back to 30000.
                AEFileErrorID = (AEFileErrorID / 10000) * 10000;//Try generice
                LAuditRef.AuditRecord = GPFormSet.EFILEError(AEFileErrorID);
            }
            LAuditRef.AuditReferenceType = AuditReferenceType.EFileError;
            // A non-negative source wins; otherwise the record's source is used, and if no record
            // was found the source stays at its default.
            if (ASource >= 0) LAuditRef.Source = (ushort)ASource;
            if (LAuditRef.AuditRecord != null)
            {
                if (ASource < 0) LAuditRef.Source = LAuditRef.AuditRecord.Source;
                if (LAuditRef.AuditRecord.HREFCount > 0)
                    LAuditRef.FormID = LAuditRef.AuditRecord.HREFLinks[0].Ref.ResourceID;
                else
                    LAuditRef.FormID = -1;
            }
            // Field code values are zeroed before the review mark is read from the field code at
            // index 0.
            LAuditRef.SetFieldCodeValues(0, 0, 0, 0, 0);
            LAuditRef.ReviewMark=(FieldFlags)GetReviewMark(TFieldCode.GetFieldCodeFromAuditRef(LAuditRef,0));
            auditList.Add(LAuditRef);
            if (LAuditRef.AuditRecord!=null)
            {
                // Each field the record names is flagged for manual review, walking from the last
                // field to the first.
                for (int I = LAuditRef.AuditRecord.FieldCount - 1; I >= 0; I--)
                {
                    SetFlagByFieldCode(TFieldCode.GetFieldCodeFromAuditRef(LAuditRef, I),FieldFlags.ffManualReview);
                }
            }

        }


        private void AddEDIError(string aEdiError, int aSource = -1)
        {
            // An unknown EDI code adds nothing to auditList and flags no fields.
            TAuditRecord entry = GPFormSet.GetEDIError(aEdiError);
            if (entry != null)
            {
                TAuditRef reference = new TAuditRef();
                reference.AuditCategory = entry.AuditCategory;
                reference.AuditRecord = entry;
                reference.Source = (ushort)(aSource >= 0 ? aSource : entry.Source);
                
                // The reference type is set to EFileError only when the record has a link;
                // otherwise it keeps its default and FormID is -1.
                if (entry.HREFCount > 0)
                {
                    reference.AuditReferenceType = AuditReferenceType.EFileError;
                    reference.FormID = reference.AuditRecord.HREFLinks[0].Ref.ResourceID;
                }
                else
                    reference.FormID = -1;

                reference.ReviewMark = (FieldFlags)GetReviewMark(TFieldCode.GetFieldCodeFromAuditRef(reference, 0));
                auditList.Add(reference);
                if (reference.AuditRecord != null)
                {
                    for (int I = 0; I < reference.AuditRecord.FieldCount; I++)
                    {
                        SetFlagByFieldCode(TFieldCode.GetFieldCodeFromAuditRef(reference, I), FieldFlags.ffManualReview);
                    }
                }
            }
        }

        public override void AddSENDMessagesAsMemos(string Codes, string Messages)
        {
            // The codes go into S[19] and the messages are appended as a comment memo on field 19.
            T1Info.S[19] = Codes;
            T1Info.AppendMemo(OFDType.ftCommnt, 19, Messages, false);
        }

        public void AddEFILEError(int AEFileErrorID, AuditCategory AAuditCategory)
        {
            // Passing -1 makes the source come from the found audit record.
            AddEFILEError(AEFileErrorID, AAuditCategory, -1);
        }

        uint HashELF(string S)
        {
            uint LHash = 0;
            if (!string.IsNullOrEmpty(S))
            {
                for (int I = 0; I < S.Length; I++)
                {
                    // Each character is added after a 4-bit shift: "AB" gives 65, then 65 << 4
                    // plus 66 = 1106.
                    LHash = (LHash << 4) + S[I];
                    // Any bits in the top nibble are folded back in 24 places lower and then
                    // cleared, so the hash never exceeds 28 bits; empty or null input yields 0.
                    uint LT = LHash & 0xF0000000;
                    if (LT != 0)
                        LHash ^= LT >> 24;
                    LHash &= ~LT;
                }
            }
            return LHash;
        }

    }

}

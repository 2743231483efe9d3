/*
 * Handles this client's clipboard copy and paste of group data, its identity and control-number
 * strings, page display helpers, defaults for a new return, single-amount imports, building the
 * adjustment form, and uncoupling from a spouse. CopyForm writes a signature and then each group's
 * data to a stream. PasteForm checks that signature, drops links among the pasted groups, reloads
 * every group, and then rebinds link fix-ups to the receiving client and copy. Most members read
 * and write shared groups such as T1Info, T1, T1013, MR69 and RC59 by index, then call Calculate,
 * Owner.Calculate or PreCalculate so dependent values are refreshed. InitializeData copies option
 * choices from GPFormSet into those groups and skips that work when GPFormSet is null.
 */
#region User(using) Files Referenced
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Calculator;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.Canada.T12012.Module;

using ProFileTL.Snapshot;
using ProFileTL.FormSet;
using ProFileTL.Field;
using ProFileTL.File;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Misc;
using ProFileTL.Language;
using MiscClasses = ProFileTL.Misc;
using Variants = ProFileTL.Variant;

using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.OnePay;
using Intuit.Tax.Engine.Client;
using ProFileTL.Collection;
using System.Linq;
#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// This is the client class for the GP form.
    /// </summary>
    public partial class T12012Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, 
                                ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, 
                                ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        #region Overriden CopyForm/PasteForm
        /// <summary>
        /// Only copies backup
        /// </summary>
        /// <param name="GroupCombination"></param>
        /// <param name="stream"></param>
        /// <param name="signature"></param>
        private void CopyForm(IList<TPrimativeGroup> GroupCombination, Stream stream, string signature)
        {
            // The writer gets the group list as well as the stream. The signature is written first
            // so that PasteForm can compare it before it reads any group data.
            TCopyFormWriter binW = new TCopyFormWriter(stream, GroupCombination);

            // write signature
            binW.WriteDelphiString(signature);

            // Save all the primitiveGroups to the FileStream
            foreach (TPrimativeGroup PrimGroup in GroupCombination)
            {
                // Groups are written in list order and PasteForm reads them back in list order, so
                // both calls must get the same combination in the same sequence or data lands in
                // the wrong groups.
                PrimGroup.WriteData((GPBinaryWriter)binW);
            }
        }

        /// <summary>
        /// Restores groups written by CopyForm. If the leading string differs from signature, it
        /// returns before touching any group. Otherwise it makes two passes: the first clears and
        /// reloads every group, and the second repairs links. Fix-ups therefore run only after all
        /// pasted data is in place.
        /// </summary>
        private void PasteForm(IList<TPrimativeGroup> GroupCombination, Stream stream, string signature)
        {
            GPBinaryReader binR = new GPBinaryReader(stream);

            //Check for File Encryption of Form
            if (!binR.ReadDelphiString().Equals(signature))
            {
                // A mismatched signature leaves every group unchanged, and the caller gets no
                // error or return value to show that nothing was pasted.
                return;
            }

            //Transfer Any Links and Unlinks
            foreach (TPrimativeGroup PrimGroup in GroupCombination)
            {
                if (PrimGroup.FLinks != null)
                {
                    // The loop walks the links from the end, so removing one does not shift the
                    // indexes it has still to visit.
                    for (int i = PrimGroup.FLinks.Count - 1; i >= 0; i--)
                    {
                        TPrimativeGroup Prim = (TPrimativeGroup)PrimGroup.FLinks[i];

                        // remove link if it is in combination
                        if (TCopyFormWriter.IsInCombination(Prim, GroupCombination))
                        {
                            PrimGroup.RemoveLink((TPrimativeGroup)PrimGroup.Links[i]);
                        }
                    }
                }
                // Clear runs before ReadData so no old values survive the paste. The stream is
                // read as the current file version, and Changes is set to Modified so the pasted
                // data counts as edited.
                PrimGroup.Clear();
                PrimGroup.ReadData(binR, TGPFileHeader.CurrentFileVersion);
                PrimGroup.Changes = ProFileTL.Field.FieldFlags.Modified;
            }

            // This pass starts only after every group in the combination has been read, so each
            // FixUpLinks call sees fully loaded groups.
            foreach (TPrimativeGroup PrimGroup in GroupCombination)
            {
                if (PrimGroup.LinkFixUps != null)
                {
                    for (int i = PrimGroup.LinkFixUps.Count - 1; i >= 0; i--)
                    {
                        // Each pending fix-up is pointed at this group's own client number and
                        // copy number, so links read from the source client or copy are rebound to
                        // the target before FixUpLinks runs.
                        PrimGroup.LinkFixUps[i].ClientNumber = PrimGroup.ClientNumber;
                        PrimGroup.LinkFixUps[i].CopyNo = PrimGroup.CopyNo;
                    }
                }
                PrimGroup.FixUpLinks();
            }
        }
        #endregion
        #region Overriden IGPClient
        /// <summary>
        /// With efile options present, the number is the preparer efile number, then the session
        /// number zero-padded to two digits, then the encoded SIN; session 7 gives "07" in the
        /// middle. Only when assign is true is it stored in DocumentControlNumber. Without efile
        /// options, the stored DocumentControlNumber is returned and assign has no effect.
        /// </summary>
        public override string CreateDCN(bool assign)
        {
            string DCN;
            if (GPFormSet.EFILEOptions != null)
            {
                DCN = PreparerEfileNumber	//EFILE number of preparer
                    + StrUtil.IPadZero(GPFormSet.EFILEOptions.Option(ProFileTL.OEFILEOptions.OEFILE_Session_Number).AsInteger, 2)
                    + StrUtil.EncodeSIN(T1.S[CommonFields.SocialInsuranceNumber]);
                if (assign) DocumentControlNumber = DCN;
            }
            else
            {
                DCN = DocumentControlNumber;
            }
            return DCN;
        }

        /// <summary>
        /// Seeds this return from a dependant's group by copying fields position by position. The
        /// source indexes are fixed, so any change to the dependant group's layout must be mirrored
        /// here. It ends with Owner.Calculate so every value that depends on the copied fields is
        /// refreshed.
        /// </summary>
        public override void CreateFromDependant(ISingleGroup ADependant)
        {
            T1Info.S[T1InfoClientID] = ADependant.S[0];
            T1Info.S[T1InfoTaxClientFirstName] = ADependant.S[1];	// First Name
            T1Info.S[T1InfoTaxClientLastName] = ADependant.S[2];	// Last Name
            T1Info.S[T1InfoReturnShipInstructions] = ADependant.S[5];	// Returns, Cheques & Notices address
            T1Info.S[T1InfoSINNumber] = ADependant.S[10];	// SIN of Primary for use on all forms
            T1Info.S[T1InfoClientNumber] = ADependant.S[6];	// Client Number
            T1Info.S[T1InfoClientTitle] = ADependant.S[7];	// Title
            T1Info.S[9] = ADependant.S[8];	// Language

            // The email goes through StructUtil.AssignStrings with the source field's flags as
            // well as its string, unlike the plain string copies above.
            StructUtil.AssignStrings(new StructUtil.TValueRef[] { StructUtil.ValueRef(T1Info, T1InfoTaxClientEMAIL) },
                                        ADependant.S[9], ADependant.SF[9]); // Client(Taxpayer) EMAIL

            // The single dependant value B[9] feeds both the T1Info option byte and the T1
            // paper-filing field, so the two stay in step.
            T1Info.B[11] = ADependant.B[9];		// EFILE Option
            T1.B[CommonFields.PaperFilingClient] = ADependant.B[9];		// EFILE Option      
            T1Info[T1InfoSpousalSupport] = ADependant[1];	// Spousal/Child Support
            T1Info.B[T1InfoPrintReturn] = ADependant.B[3];	// Print Return T1Doc
            GST.B[BDFGST.GSTNTax] = ADependant.B[8];        // Electronic GST/SEAR/OTB/Cert Letter
            // The MB479 return type and the lump-sum payment are copied only when B[9] equals
            // exactly 4; every other filing value leaves both untouched.
            if (ADependant.B[9] == 4)
            {   // if paper filing with MB doc
                MB479.B[MBTax.ReturnType] = ADependant.B[10]; // assume both go together
                // MBs share this so transfer this
                MBCredits.R[(int) MBTax.LumpSumPayment] = ADependant.R[62];
            }
            T1Info.B[T1InfoPrintReturn] = ADependant.B[3];  // Print T1 Doc
            Schedule11[(int) Sch11.CurrYearClergyReceipt] = ADependant[21];	// Clergy Residence OK by Transfer
            // A tuition row is written only when at least one of the three amounts is positive.
            // CheckGroup(0) makes row 0 available before its R fields are set. For example,
            // amounts of 0, 0 and 500 still create the row, with 500 in R[1].
            if (ADependant[6] > 0
                || ADependant[7] > 0 || ADependant[8] > 0)
            {
                T2202ATable.CheckGroup(0);
                T2202ATable[0].R[0] = ADependant[7];
                T2202ATable[0].R[2] = ADependant[8];
                T2202ATable[0].R[1] = ADependant[6];	// Tuition Paid
                //Assign to first pair
            }
            Owner.Calculate();
        }
        /// <summary>
        /// Unlike CreateDCN, this number has no preparer prefix. It is the two-digit session number
        /// plus the encoded SIN, or the literal "00" plus the encoded SIN when there are no efile
        /// options. In both cases Assign stores it in TP1DocumentControlNumber.
        /// </summary>
        public override string CreateTP1DCN(bool Assign)
        {
            string DCN;
            if (GPFormSet.EFILEOptions != null)
            {
                DCN = StrUtil.IPadZero(GPFormSet.EFILEOptions.Option(ProFileTL.OEFILEOptions.OEFILE_Session_Number).AsInteger, 2)
                    + StrUtil.EncodeSIN(T1.S[CommonFields.SocialInsuranceNumber]);
            }
            else
            {
                DCN = "00" + StrUtil.EncodeSIN(T1.S[CommonFields.SocialInsuranceNumber]);
            }
            if (Assign) TP1DocumentControlNumber = DCN;
            return DCN;
        }
        /// <summary>
        /// Get the client Number
        /// </summary>
        /// <returns>Client Number Field</returns>
        public override string ClientID
        {
            get { return T1Info.S[T1InfoClientID]; }
        }

        /// <summary>
        /// Get the Client's Printable Name
        /// </summary>
        /// <returns>Client's Printable Name</returns>
        public override string ClientName
        {
            // StrUtil.MakeName gets "<NoName>" as its fallback argument. GetClientReturnType then
            // appends any deceased and bankruptcy suffixes, so the printable name can carry both.
            get { return StrUtil.MakeName(T1.S[CommonFields.LastName], T1.S[CommonFields.FirstName], "", "<NoName>") + GetClientReturnType(); }
        }

        /// <summary>
        /// This method checks a number of fields and returns a (D), (B) accordingly
        /// </summary>
        private string GetClientReturnType()
        {
            string retVal = string.Empty;
            // The two markers add up: a deceased client with a bankruptcy type gets " (D)"
            // followed by the bankruptcy resource string.
            if (T1Info[T1InfoDeceased] > 0)
            {
                retVal = " (D)";
            }
            // Types 1 to 4 each add one resource string. Any other positive value passes the outer
            // test but hits the default case and adds nothing.
            if (Bankrupt[(int)BankruptTax.BankruptType] > 0)
            {
                switch (Convert.ToInt32(Bankrupt.B[(int)BankruptTax.BankruptType]))
                {
                    case 1:
                        retVal += ResourceStrings[T12012Main.mstPreBankruptcy];
                        break;
                    case 2:
                        retVal += ResourceStrings[T12012Main.mstPostBankruptcy];
                        break;
                    case 3:
                        retVal += ResourceStrings[T12012Main.mstBankrupt];
                        break;
                    case 4:
                        retVal += ResourceStrings[T12012Main.mstBankrupt1503];
                        break;
                    default:
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Recalculates the return; no online string is produced.
        /// </summary>
        /// <returns>An empty string</returns>
        public override string EFILEOnLineString
        {
            get
            {
                // PreCalculate runs for its side effect on the return, and the caller always
                // receives an empty string.
                PreCalculate();
                return ("");
            }
        }

        /// <summary>
        /// Get the client's email address
        /// </summary>
        /// <returns>Client's Printable Email Address</returns>
        public override string EmailAddress
        {
            get { return T1Info.S[T1InfoClientEMAIL]; }
        }

        /// <summary>
        /// Picks one of eight color sets, using an index read from a general option radio. The
        /// taxpayer and the other client use separate option keys, and each has a TP1 key. The TP1
        /// key is used when the form's DivisionMask has its low two bits equal to 2 and TP1License
        /// is true. For mask 6, 6 &amp; 3 = 2, so the TP1 key applies; for mask 3 it does not.
        /// </summary>
        public override ProFileTL.Misc.THTMLColorSet GetFormColor(ProFileTL.Form.IFormInformationAbstract AFormInformation)
        {
            ProFileTL.Misc.THTMLColorSet[] ColorArray = { new ProFileTL.Misc.THTMLColorSet(50331596,
                                                                    46976255,
                                                                    41943040,
                                                                    48686822),
                                                        new ProFileTL.Misc.THTMLColorSet(46989260,
                                                                    46976255,
                                                                    40278323,
                                                                    48686822),
                                                         new ProFileTL.Misc.THTMLColorSet(46989311,
                                                                    46976255,
                                                                    36922982,
                                                                    48686822),
                                                          new ProFileTL.Misc.THTMLColorSet(50318591,
                                                                    46976255,
                                                                    43581593,
                                                                    48686822),
                                                           new ProFileTL.Misc.THTMLColorSet(46976255,
                                                                    46976255,
                                                                    33554585,
                                                                    48686822),
                                                            new ProFileTL.Misc.THTMLColorSet(43633919,
                                                                    46976255,
                                                                    36923033,
                                                                    48686822),
                                                             new ProFileTL.Misc.THTMLColorSet(12632256,
                                                                    46976255,
                                                                    0,
                                                                    48686822),
                                                              new ProFileTL.Misc.THTMLColorSet(16777215,
                                                                    46976255,
                                                                    0,
                                                                    48686822)
                                                        };

            ProFileTL.Misc.THTMLColorSet retVal;
            int index;
            if (base.ClientNumber == ProFileTL.Client.ClientID.Taxpayer)
            {
                if (AFormInformation != null &&
                    (AFormInformation.DivisionMask & 3) == 2 && TP1License)
                {
                    index = GPFormSet.Get_GeneralOptionRadio(T12012Module.ClientTP1ColourKey);
                }
                else
                {
                    index = GPFormSet.Get_GeneralOptionRadio(T12012Module.ClientColourKey);
                }
                // The radio value indexes the eight-entry array directly, so it must be between 0
                // and 7 or an IndexOutOfRangeException is thrown.
                retVal = ColorArray[index];
            }
            else
            {
                if (AFormInformation != null &&
                    (AFormInformation.DivisionMask & 3) == 2 && TP1License)
                {
                    index = GPFormSet.Get_GeneralOptionRadio(T12012Module.SpouseTP1ColourKey);
                }
                else
                {
                    index = GPFormSet.Get_GeneralOptionRadio(T12012Module.SpouseColourKey);
                }
                // This branch covers every client number other than the taxpayer and reads the
                // spouse keys.
                retVal = ColorArray[index];
            }
            return retVal;
        }

        public override ProFileTL.Language.IGPLanguageSet GPLanguageSet
        {
            // Always returns the primary language set, whatever correspondence language the client
            // has chosen.
            get { return GPFormSet.GetLanguageSet(ProFileTL.FormSet.LanguageType.Primary); }
        }

        /// <summary>
        /// Maps a preparer-info index to a T1Info string. Three indexes join an area code and a
        /// number with a space and then trim, so an empty area code gives just the number. Indexes
        /// 64 and 105 map to fixed fields. Every other index reads field 50 + index; index 3 reads
        /// T1Info.S[53].
        /// </summary>
        public override string GetPreparerInfo(int index)
        {
            string retVal;
            if (index == RScheduledPayment)
            {
                retVal = string.Format("{0} {1}", T1Info.S[T1InfoSPTelephoneAC], T1Info.S[T1InfoSPTelephone]).Trim();
            }
            else if (index == RFilePhone)
            {
                retVal = string.Format("{0} {1}", T1Info.S[T1InfoFilePhoneAC], T1Info.S[T1InfoFilePhone]).Trim();
            }
            else if (index == RFaxPhone)
            {
                retVal = string.Format("{0} {1}", T1Info.S[T1InfoFaxAC], T1Info.S[T1InfoFax]).Trim();
            }
            else if (index == 64)   // TPDocumentNotificationExtension
            {
                retVal = T1Info.S[107];
            }
            else if (index == 105)   // DocumentNotificationTelephoneExtension
            {
                retVal = T1Info.S[108];
            }
            else
            {
                retVal = T1Info.S[50 + index];
            }
            return retVal;
        }

        /// <summary>
        /// Helper function to determine if the passed in ID points to an invoice form.
        /// </summary>
        /// <param name="AFormID">The ID of the form we are testing.</param>
        /// <returns>True if the passed in value corresponds to an Invoice form.</returns>
        public override bool IsInvoiceForm(int AFormID)
        {
            return ((AFormID == T12012Main.fmInvoice) ||
                    (AFormID == T12012Main.fmQInvoice) ||
                    (AFormID == T12012Main.fmJointInvoice) ||
                    (AFormID == T12012Main.fmQJointInvoice));

        }

        /// <summary>
        /// Get the Language ID for the client.
        /// </summary>
        /// <returns></returns>
        public override ushort LanguageID
        {
            get
            {
                // PeekB reads the stored language byte. English returns the form set's primary
                // language ID, French returns 0, and any other value returns 3084.
                int Language = T1Info.PeekB(T1InfoClientLanguage);
                ushort retVal;
                if (Language == BDFCommon.lngEnglish)
                {
                    retVal = GPFormSet.GetLanguageID(LanguageType.Primary);
                }
                else if (Language == BDFCommon.lngFrench)
                {
                    retVal = 0;
                }
                else
                {
                    retVal = 3084; // French (Canada)
                }
                return retVal;
            }
        }
        #endregion

        #region overriden IGPClient2
        /// <summary>
        /// The only difference between GPClient2 and GPClient is the addition of the
        /// GetOnePayLockedFields() method and a Properly working SaveOnePayLockedFieldData()
        /// method.  By implementing GPClient2, we are telling the Engine that we want to allow
        /// OnePay, as soon as one of the clients in the DDFs implements GPClient2, the Engine
        /// considers that a valid OnePay implementation.
        /// Returns the correct array of name fields to be sent to the Engine.Online Server for OnePay.
        /// </summary>
        /// <returns>A Variant Array containing the names of the fields about to be updated.</returns>
        public override ProFileTL.Variant.IGPVariantArray GetOnePayLockedFields()
        {
            // Starts from the base array and fills four name, value and type slots. A null base
            // result is treated as fatal and raises an exception instead of returning.
            ProFileTL.Variant.IGPVariantArray retVal;
            retVal = base.GetOnePayLockedFields();
            if (retVal == null)
            {
                throw new Exception("Could not instantiate IGPVariantObject using GetOnePayLockedFields. This is fatal exception.");
            }
            // The prompt and confirmation strings are chosen in French or English according to
            // WinUtil.IsFrench, not the client's own language.
            string add_fields = StructStrings.S(WinUtil.IsFrench(), OnePayLicense.OnePayStrings.ConfirmAddingFields);
            string FieldsBeingAdded = StructStrings.S(WinUtil.IsFrench(), OnePayLicense.OnePayStrings.ConfirmFieldsAdded);
            retVal.Values(OnePayLicense.OpFieldNameBase).AsString = StructStrings.S(WinUtil.IsFrench(), OnePayLicense.OnePayStrings.Prompt);
            retVal.Values(OnePayLicense.OpFieldNameBase + 1).AsString = add_fields;
            retVal.Values(OnePayLicense.OpFieldNameBase + 2).AsString = FieldsBeingAdded;
            retVal.Values(OnePayLicense.OpFieldNameBase + 3).AsString = "Tax Module";

            // Values are read with PeekS in this order: client ID, first name and last name,
            // followed by a fixed module tag in slot 3.
            retVal.Values(OnePayLicense.OpFieldValueBase).AsString = T1Info.PeekS(T1InfoClientID);
            retVal.Values(OnePayLicense.OpFieldValueBase + 1).AsString = T1Info.PeekS(T1InfoTaxClientFirstName);
            retVal.Values(OnePayLicense.OpFieldValueBase + 2).AsString = T1Info.PeekS(T1InfoTaxClientLastName);
            retVal.Values(OnePayLicense.OpFieldValueBase + 3).AsString = "T12012";
            // The type slots line up with the value slots. Only slots 1 and 2, the two names, get
            // a length of 30. SaveOnePayLockedFieldData reads value slots 0 to 2 back in the same
            // order.
            retVal.Values(OnePayLicense.OpFieldTypeBase).AsInteger = 2;
            retVal.Values(OnePayLicense.OpFieldTypeBase + 1).AsInteger = (int)ProFileTL.Variant.VarType.vtString;
            retVal.Values(OnePayLicense.OpFieldTypeBase + 2).AsInteger = (int)ProFileTL.Variant.VarType.vtString;
            retVal.Values(OnePayLicense.OpFieldTypeBase + 3).AsInteger = (int)ProFileTL.Variant.VarType.vtCardinal;
            retVal.Values(OnePayLicense.OpFieldLengthBase + 1).AsInteger = 30;
            retVal.Values(OnePayLicense.OpFieldLengthBase + 2).AsInteger = 30;
            return retVal;
        }
        #endregion

        #region Overriden IGPClient4
        /// <summary>
        /// Reads T1Info string field 1 with PeekS. GetPageHeader formats it with the "### ### ###"
        /// picture.
        /// </summary>
        public string SocialInsuranceNumber => T1Info.PeekS(1);

        /// <summary>
        /// Same as GetPageHeader(int AParam, ushort AFlags); but takes a LanguageID as an additional parameter.
        /// </summary>
        /// <param name="AParam">The int param</param>
        /// <param name="AFlags">The Flags</param>
        /// <param name="ALanguageID">The Langauge ID</param>
        /// <returns></returns>
        public override string GetPageHeader(int AParam, ushort AFlags, ushort ALanguageID)
        {
            // ALanguageID is cast to LanguageType to choose the language set that supplies the SIN
            // and printed labels in the header.
            ProFileTL.Language.IGPLanguageSet set = GPFormSet.GetLanguageSet((LanguageType)ALanguageID);
            string strRetVal = ClientName + "   " + set.Strings[T12012Main.mstSocialInsuranceNumberHeader] + GPEditUtil.MergeWithPicture(SocialInsuranceNumber, "### ### ###");
            // Bit 0 of AFlags appends the current local time, formatted yyyy/MM/dd HH:mm, after
            // the printed label.
            if ((AFlags & 1) != 0)  // if pf_DateTimeVisible is set
            {
                string dtString = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                strRetVal += ("   " + set.Strings[T12012Main.mstPrintedHeader] + dtString);
            }
            return strRetVal;
        }

        /// <summary>
        /// Builds a bit mask with one bit for the return province, shifted by the stored province
        /// byte, plus the TP1 division bit when the TP1 license byte is positive and the GP
        /// division bit otherwise. For a province byte of 3, the province part is 1 &lt;&lt; 3 = 8.
        /// BuildT1Adj filters lines with this mask.
        /// </summary>
        public override uint GetProvinceMask()
        {
            uint visible = (uint)(1 << T1Info.PeekB(T1InfoReturnProvince));
            if (TP1Calc.PeekB(TPCalcStruct.TP1LicensePurchased) > 0)
                visible |= (uint)(THTMLDivisions.TP1Division);
            else
                visible |= (uint)(THTMLDivisions.GPDivision);
            return visible;


        }

        #endregion

        #region Overriden IOnlineChanges
        /// <summary>
        /// Recalculates the return; no RTU string is produced.
        /// </summary>
        public override string RTUString
        {
            get
            {
                // Like EFILEOnLineString, this only recalculates and always returns an empty
                // string.
                PreCalculate();
                return ("");
            }
        }

        /// <summary>
        /// Used by the engine to compare module protocol information with DaVinci and eFile requirements.
        /// </summary>
        public override string ModuleNamespaceName
        {
            get { return T12012Module.ModuleNamespaceName; }
        }
        #endregion

        #region IGPClientTaxConstants
        /// <summary>
        /// Both year bounds are fixed DateConst values; they are not derived from the tax-year
        /// constants that BuildT1Adj uses.
        /// </summary>
        public override int YearEnd
        {
            get { return DateConst.Dec31of2012; }
        }
        public override int YearStart
        {
            get { return DateConst.Jan01of2011; }
        }
        #endregion

        /// <summary>
        /// Imports one amount into the field named by ProfileCode. Text after the first comma is
        /// split off into tmpChar, and the rest is parsed into a field code. The target group is
        /// then ensured and fetched by its ID, and the stored value is scdAmount divided by 100 and
        /// multiplied by IncomeExpense; scdAmount 12345 with IncomeExpense -1 stores -123.45.
        /// </summary>
        public override void ImportQuickenDataItem(string ProfileCode, int IncomeExpense, double scdAmount)
        {
            TSingleGroup g;
            IFieldCode fc;
            IPrimativeGroup Prim;

            int Len;
            int Count = 1;
            int CommaPos = ProfileCode.IndexOf(',');
            int tmpLen = ProfileCode.Length;
            string tmpChar = "";
            IFieldDictionaryItem fdi = new ProFileTL.Field.FieldDictionaryItem((IFieldCode)null);


            // For a code "A,+", tmpChar becomes "+" and ProfileCode becomes "A". Without a comma,
            // tmpChar stays empty and ProfileCode is parsed whole.
            if (CommaPos >= 0)
            {
                tmpChar = ProfileCode.Substring(CommaPos + 1, tmpLen - (CommaPos + 1));
                ProfileCode = ProfileCode.Remove(CommaPos, tmpLen - CommaPos);
            }

            fc = GPFormSet.ParseFieldCode(this.Evaluator, ProfileCode, ref Count, ref fdi);

            // Len from GroupCount2 selects which copy of the group is ensured and fetched.
            // Convert.ToInt16 throws OverflowException if Len exceeds Int16.MaxValue.
            Len = GroupCount2((int)fc.GroupID);
            CheckFormByGroupID((int)fc.GroupID, Convert.ToInt16(Len));
            Prim = GroupByID((int)fc.GroupID, Len);

            if (Prim.GroupType == GroupType.Expanding)
            {
                TExpandingGroup eg;
                eg = (TExpandingGroup)Prim;
                // For expanding groups, Len is reset to the current row count and CheckGroup(Len)
                // makes that index available. Each imported item therefore goes into a row after
                // the existing ones.
                Len = eg.GroupCount;
                eg.CheckGroup(Len);

                // In case of ESD, we want to set the FoodSourceIndex on the CapGains0,1,2 tables
                // depending on the proper TaxTypesMask. 
                if (ProfileCode.Contains("CapGainsTable"))
                {
                    // For capital-gains tables, the text after the comma is parsed as a number
                    // into byte field 0, and 0 is used when it is not numeric. Convert.ToByte
                    // throws for parsed values outside 0 to 255.
                    eg[Len].B[0] = Convert.ToByte(StrUtil.StrToIntDef(tmpChar, 0));
                }

                // A "+" suffix, compared without case, adds the amount to the existing value; any
                // other suffix, or none, overwrites it.
                if (string.Compare(tmpChar, "+", true) == 0)
                {
                    // With the +FoodSource, we always need to sum the amounts.  
                    eg[Len].R[(int)fc.Index] = (eg[Len].R[(int)fc.Index] + (Convert.ToDecimal(scdAmount) / 100 * IncomeExpense));
                }
                else
                {
                    eg[Len].R[(int)fc.Index] = (Convert.ToDecimal(scdAmount) / 100 * IncomeExpense);
                }

                // Modified is ORed in, so the field's other flags are kept.
                eg[Len].RF[(int)fc.Index] = (eg[Len].RF[(int)fc.Index] | ProFileTL.Field.FieldFlags.Modified);
            }
            else
            {
                g = (TSingleGroup)Prim;

                if (string.Compare(tmpChar, "+", true) == 0)
                {
                    // With the +FoodSource, we always need to sum the amounts.  
                    g.R[(int)fc.Index] = (g.R[(int)fc.Index] + (Convert.ToDecimal(scdAmount) / 100 * IncomeExpense));
                }
                else
                {
                    g.R[(int)fc.Index] = (Convert.ToDecimal(scdAmount) / 100 * IncomeExpense);
                }

                // Single groups also get EditFixed, which the expanding-row branch never sets.
                g.RF[(int)fc.Index] = (g.RF[(int)fc.Index] | ProFileTL.Field.FieldFlags.Modified);
                g.RF[(int)fc.Index] = (g.RF[(int)fc.Index] | ProFileTL.Field.FieldFlags.EditFixed);
            }
        }

        /// <summary>
        /// Build the T1 Adjustments form for Every CopyNo
        /// </summary>
        /// <param name="CopyNo"></param>
        /// <param name="ASnapShotIndex"></param>
        public override void BuildT1Adj(short CopyNo, int ASnapShotIndex)
        {
            // Compares each eligible line's current value with the snapshot and adds one row per
            // difference to the adjustment table for CopyNo, after emptying that table. A null
            // snapshot returns before anything is cleared.
            ISnapShot SnapShot = GetSnapShot(ASnapShotIndex);
            if (SnapShot == null)
                return;
            TExpandingGroup T1AdjTable = this.T1AdjTable[CopyNo];

            // Clear data
            T1AdjTable.GroupCount = 0;

            // Step 1 - figure out the province mask
            ILineInformationList LineList = GPFormSet.LineInformationList;
            // A line is kept only when it takes an argument, shares at least one bit with
            // GetProvinceMask, and is flagged IsT1Adj or IsT1State.
            uint ProvinceMask = GetProvinceMask();
            for (int j = 0; j < LineList.Count; j++)
            {
                IFieldDictionaryItem item = LineList[j];
                if ((item.ArgType != ProFileTL.Evaluator.ArgumentType.NoArgument) && ((item.ProvinceMask & ProvinceMask) != 0))
                {
                    if ((item.Flags & (int)LineInformationFlags.IsT1Adj) != 0 ||
                        (item.Flags & (int)LineInformationFlags.IsT1State) != 0)
                    {
                        TSingleGroup RangeGroup;
                        // A field code that cannot be resolved to a group counts as a current
                        // value of 0 instead of stopping the build.
                        try
                        {
                            RangeGroup = GroupByFieldCode(item.FieldCode, false);
                        }
                        catch (Exception)
                        {
                            RangeGroup = null;
                        }
                        ISnapShotItem snapshotitem;
                        // State lines are looked up in the snapshot by field code, and adjustment
                        // lines by line number.
                        if ((item.Flags & (int)LineInformationFlags.IsT1State) != 0)
                            snapshotitem = SnapShot.FindFieldCode(item.FieldCode);
                        else
                            snapshotitem = SnapShot.FindLineNumber(item.LineNumber);
                        // Only numeric fields are compared; other field types never produce a row.
                        if (item.FieldCode.FDType == ProFileTL.Field.FieldData.Numeric)
                        {
                            decimal oldValue = RangeGroup == null ? 0 : RangeGroup.R[(int)item.FieldCode.Index];
                            // Any nonzero difference counts. Old 100.00 against a snapshot value
                            // of 100.01 produces a row.
                            if (Math.Abs(oldValue - snapshotitem.R) > 0)
                            {
                                // Lines inside the T1 state range are excluded twice: here by the
                                // snapshot item's RSI, and below by the parsed line string.
                                if ((snapshotitem.LineNumber.RSI < (int)LineExclusion.T1StateLineStart) || (snapshotitem.LineNumber.RSI > (int)LineExclusion.T1StateLineEnd))
                                {
                                    if (T12012Attachments.DoesT1ADJSupportLine(this, item))
                                    {
                                        // A line string that is not an integer parses to -1, and
                                        // the check below skips it.
                                        int i = StrUtil.DelphiStrToIntDef(item.LineNumber.Line, -1);

                                        // Don't write out a description field without a description!
                                        if (string.IsNullOrEmpty(item.Description.Trim()) == false)
                                        {
                                            if (i < (int)LineExclusion.T1StateLineStart || i > (int)LineExclusion.T1StateLineEnd)
                                                if (i != -1)
                                                {
                                                    // Each new row holds the line number in field 0, the
                                                    // description, the snapshot value in field 1 and the
                                                    // current value in field 3.
                                                    TSingleGroup SingleGroup = (TSingleGroup)T1AdjTable[T1AdjTable.AddGroup()];
                                                    SingleGroup[0] = i;
                                                    SingleGroup.S[0] = item.Description;
                                                    SingleGroup[1] = snapshotitem.R;
                                                    SingleGroup[3] = oldValue;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After the rows are built, field 1 of the form gets the tax year, the T1ADJ form for
            // this copy is marked used, and Calculate refreshes dependent values.
            T1Adj[CopyNo].R[1] = TaxYearConstants.CurrentYearTaxConstants.TaxYear;
            IFieldRef FieldRef = GetFieldRef("", "T1ADJ");
            FieldRef.CopyNo = CopyNo;
            MarkFormUsed(FieldRef);
            Calculate();
        }
        #region Overriden TGPClient
        /// <summary>
        /// Flag value that InitializeData ORs onto the three MR69 fields for the clear and review
        /// choices and masks off for the do-not-send choice.
        /// </summary>
        private const FieldFlags MR69DefaultedFlag = (FieldFlags)2;

        /// <summary>
        /// Sets up a new return. After base initialization and PreCalculate, it copies
        /// option-dialog defaults into T1Info, T1, T1013, Invoice, MR69 and RC59; all of that is
        /// skipped when GPFormSet is null.
        /// </summary>
        protected override void InitializeData()
        {
            base.InitializeData();

            PreCalculate();

            // Handle Modify & Cancel Core Menu Selection.
            if (GPFormSet != null)
            {
                TransferPreparerInfo();

                // A radio value that matches none of the three cases leaves the client language as
                // it was, but that value is still copied to T1 below.
                int index = GPFormSet.Get_GeneralOptionRadio(T12012Module.LanguageOfCorrespondenceDefault);
                switch (index)
                {
                    case GeneralOptions_Form_English:
                        T1Info.B[T1InfoClientLanguage] = BDFCommon.lngEnglish;
                        break;
                    case GeneralOptions_Form_French:
                        T1Info.B[T1InfoClientLanguage] = BDFCommon.lngFrench;
                        break;
                    case GeneralOptions_Form_English_and_French:
                        T1Info.B[T1InfoClientLanguage] = BDFCommon.lngEnglishandFrench;
                        break;
                    default:
                        break;
                }
                T1.B[CommonFields.ClientLanguage] = T1Info.B[T1InfoClientLanguage];
                // The byte becomes 1 when PreparerEfileNumber is non-empty and 0 when it is empty.
                // After the cutoff date, the existing value is kept.
                if (GPFormSet.EFILEOptions != null && (decimal)TDateTime.Today <= (TDateTime)(TaxConstants.EndOfTaxYear + DaysOfEFILE))
                {
                    // Set the filing option from the preparer EFILE number while EFILE is still available.
                    T1Info.B[1] = Convert.ToByte(!string.IsNullOrEmpty(PreparerEfileNumber));
                }
                // handle T1013
                if (GPFormSet.Get_GeneralOptionCheckBox(T12012Module.DefaultT1013Key))
                {
                    // With the T1013 default on, the taxpayer-form path stores RepCode + 1 and the
                    // level in field 14, so radio value 0 becomes 1. The other path sets field 13
                    // from the representative type, approves the representative and stores the
                    // level in field 26.
                    T1013.B[0] = (byte)CheckBoxState.Checked;
                    int AuthType = GPFormSet.Get_GeneralOptionRadio(T12012Module.T1013AuthorizationTypeKey);
                    int RepCode = GPFormSet.Get_GeneralOptionRadio(T12012Module.T1013RepresentativeKey);
                    // Level2Code is the checkbox state as 0 or 1 and picks "2" or "1" as the level
                    // string.
                    int Level2Code = Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.T1013Level2AuthorizationKey));
                    if (AuthType == BDFCommon.T1013AuthType.TaxpayerForm)
                    {
                        T1013.B[12] = (byte)(RepCode + 1);
                        if (Level2Code == 1)
                        {
                            T1013.S[14] = "2"; // authorized level code 
                        }
                        else
                        {
                            T1013.S[14] = "1"; // authorized level code 
                        }
                    }
                    else // RepsFormSend
                    {
                        if (RepCode == T12012Module.Individual || RepCode == T12012Module.Group)
                        {
                            T1013.B[13] = 1;
                        }
                        else
                        {
                            T1013.B[13] = BDFCommon.TAT;
                        }
                        T1013.B[(int)T1013Tax.ApproveRep] = 1;
                        if (Level2Code == 1)
                        {
                            T1013.S[26] = "2";
                        }
                        else
                        {
                            T1013.S[26] = "1";
                        }
                    }
                }
                else
                {
                    // When the T1013 default is off, only byte field 9 is set, and the
                    // authorization fields keep their values.
                    T1013.B[9] = 1;
                }
                if (GPFormSet.Get_GeneralOptionCheckBox(T12012Module.DefaultDiscountedKey))
                {
                    T1Info.B[T1InfoClientDiscounted] = 1;
                }
                T1Info.B[T1InfoPreAssessmentReview] = (byte)GPFormSet.Get_GeneralOptionRadio(T12012Module.PreAssessmentReviewKey);
                T1Info.B[T1InfoPostAssessmentReview] = (byte)GPFormSet.Get_GeneralOptionRadio(T12012Module.PostAssessmentReviewKey);
                // Copies every pricing byte from index 0 through ElectronicStateRate, inclusive,
                // into the invoice group.
                for (int i = 0; i <= (int)BDFInvoiceSet.ElectronicStateRate; i++)
                {
                    Invoice.B[i] = GPFormSet.PricingSchedule.B[i];
                }

                // For the clear and review choices, the Clear flag is masked off and the defaulted
                // flag is set before the values are written. For do-not-send, the values are
                // written first, then EditFixed and the defaulted flag are removed and Clear is
                // set. Any other radio value leaves MR69 untouched.
                switch (GPFormSet.Get_GeneralOptionRadio(T12012Module.MR69KeyDefault))
                {
                    case MR69ClearAll:
                        //clear child before parent
                        MR69.AndOrBFList(new int[] { MR69Tax.AuthorizationCode, MR69Tax.ConsentCode, MR69Child.HelpAccessCode }, ~FieldFlags.Clear, MR69DefaultedFlag);
                        MR69.B[(int)(MR69Child.HelpAccessCode)] = 1;
                        MR69.B[(int)(MR69Tax.ConsentCode)] = 1;
                        MR69.B[(int)(MR69Tax.AuthorizationCode)] = 1;
                        break;
                    case MR69ReviewAll:
                        MR69.AndOrBFList(new int[] { MR69Tax.AuthorizationCode, MR69Tax.ConsentCode, MR69Child.HelpAccessCode }, ~FieldFlags.Clear, MR69DefaultedFlag);
                        MR69.B[(int)(MR69Child.HelpAccessCode)] = 2;
                        MR69.B[(int)(MR69Tax.ConsentCode)] = 1;
                        MR69.B[(int)(MR69Tax.AuthorizationCode)] = 1;
                        break;
                    case MR69DoNotSend:
                        MR69.B[(int)(MR69Child.HelpAccessCode)] = 0;
                        MR69.B[(int)(MR69Tax.ConsentCode)] = 0;
                        MR69.B[(int)(MR69Tax.AuthorizationCode)] = 1;
                        // clear child first, then parent
                        MR69.AndOrBFList(new int[] { MR69Tax.AuthorizationCode, MR69Tax.ConsentCode, MR69Child.HelpAccessCode }, ~(FieldFlags.EditFixed | MR69DefaultedFlag), FieldFlags.Clear);
                        break;
                }

                // handle RC59
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59OnLineAuthorization)) == (byte)CheckBoxState.Checked)
                {
                    RC59.B[70] = 1; // RC59 online authorization
                }
                // handle Default Account 
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59DefaultAccountKey)) == (byte)CheckBoxState.Checked)
                {
                    RC59.B[71] = (byte)CheckBoxState.Checked; //default account always checked
                }
                //handle Level 2 Authorization
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59Level2Authorization)) == (byte)CheckBoxState.Checked)
                {
                    // Level 2 takes priority. Level 1 is set only when the default account is
                    // checked and level 2 is unchecked; otherwise field 72 keeps its existing
                    // value.
                    RC59.B[72] = 2;
                }
                else if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59DefaultAccountKey)) == (byte)CheckBoxState.Checked
                    && Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12012Module.RC59Level2Authorization)) == (byte)CheckBoxState.Unchecked)
                {
                    RC59.B[72] = 1;
                }
            }
        }

        /// <summary>
        /// Walks the investment table from the end and, for each row carrying the report-slip flag,
        /// looks for a link to any of the given slip tables. When none is left, the flag is removed
        /// from numeric and string field 0, and the row is swapped toward the end past the flagged
        /// rows after it. For rows [F,F,F] where row 0 loses its links, the result is [F,F,U].
        /// </summary>
        private void PreUncouple_UnCoupleSharedInvestmentIncome(TExpandingGroup[] slipTables, TExpandingGroup invTable)
        {
            int upperBound = invTable.GroupCount - 1;
            for (int i = upperBound; i >= 0; --i)
            {
                TSingleGroup invSlip = invTable[i];
                if ((invSlip.RF[0] & FieldFlags.tfReportSlip) == FieldFlags.tfReportSlip)
                {
                    // k ends at -1 only when the row is linked to none of the slip tables.
                    int k = slipTables.GetUpperBound(0);
                    for (; k >= 0; --k)
                    {
                        if (((TPrimativeGroup)invSlip).FindLinkSingle(slipTables[k]) != null)
                            break;
                    }
                    // if all slips are gone, remove link flag and unlock field
                    if (k < 0)
                    {
                        invSlip.AndOrRF(0, ~FieldFlags.tfReportSlip, (FieldFlags)0);
                        invSlip.AndOrSF(0, ~FieldFlags.tfReportSlip, (FieldFlags)0);
                        for (int j = i; j < upperBound; ++j)
                        {
                            if ((invTable[j + 1].RF[0] & FieldFlags.tfReportSlip) != FieldFlags.tfReportSlip)
                                break;
                            invTable.ExchangeSlips(j, j + 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// this method now un-couples a few investment income slips which had been 
        /// coupled in previous years even though there was no gov't mandate
        /// </summary>
        public override void PreUncouple()
        {
            // The base uncouple runs first, then values are copied from the spouse client into
            // Schedule2. The cast throws InvalidCastException if Spouse is of another type.
            base.PreUncouple();
            // copy some items from the primary
            T12012Client Primary = (T12012Client)Spouse;
            Schedule2.B[1] = Primary.T1Info.B[0];
            Schedule2.B[0] = Primary.T1Info.B[5];
            Schedule2[27] = Primary.Schedule11[1];
            Schedule2[28] = Primary.Schedule11[11];
            Schedule2[26] = Primary.Schedule11[2];
            Schedule2[29] = Primary.Schedule11[10];

            // clear these tables if they are clear
            PreUncouple_UnCoupleSharedInvestmentIncome(new TExpandingGroup[] {  T3Table, 
                                                                                T4PSTable, 
                                                                                T5Table, 
                                                                                T5013Table }, 
                                                        Schedule4TaxableDividendsTable);
            PreUncouple_UnCoupleSharedInvestmentIncome(new TExpandingGroup[] {  T3Table,
                                                                                T5Table, 
                                                                                T5013Table,
                                                                                T5008Table }, 
                                                        Schedule4InvestmentIncomeTable);
            PreUncouple_UnCoupleSharedInvestmentIncome(new TExpandingGroup[] {  T3Table,
                                                                                T5Table, 
                                                                                T5013Table, 
                                                                                ForeignTable }, 
                                                        Schedule4ForeignInvestmentIncomeTable);
        }

        #endregion
        #region Overriden IGPClient_2
        /// <summary>
        /// Writes back the value slots filled by GetOnePayLockedFields before the base call. Slot 0
        /// goes to both the client ID and the T1 SIN field, and slots 1 and 2 go to the first and
        /// last names in both T1Info and T1.
        /// </summary>
        public override void SaveOnePayLockedFieldData(ProFileTL.Variant.IGPVariantArray Fields)
        {
            T1Info.S[T1InfoClientID] = Fields.Values(OnePayLicense.OpFieldValueBase).AsString;
            T1.S[CommonFields.SocialInsuranceNumber] = Fields.Values(OnePayLicense.OpFieldValueBase).AsString;
            T1Info.S[T1InfoTaxClientFirstName] = Fields.Values(OnePayLicense.OpFieldValueBase + 1).AsString;
            T1.S[CommonFields.FirstName] = Fields.Values(OnePayLicense.OpFieldValueBase + 1).AsString;
            T1Info.S[T1InfoTaxClientLastName] = Fields.Values(OnePayLicense.OpFieldValueBase + 2).AsString;
            T1.S[CommonFields.LastName] = Fields.Values(OnePayLicense.OpFieldValueBase + 2).AsString;
            base.SaveOnePayLockedFieldData(Fields);
        }
        #endregion
        /// <summary>
        /// Only a real change updates the byte and triggers Owner.Calculate, so setting the same
        /// value again does not recalculate.
        /// </summary>
        public override bool Discounted
        {
            set
            {
                bool bDiscounted = value;
                if (T1Info.B[T1InfoClientDiscounted] != Convert.ToByte(bDiscounted))
                {
                    T1Info.B[T1InfoClientDiscounted] = Convert.ToByte(bDiscounted);
                    Owner.Calculate();
                }
            }
        }
        /// <summary>
        /// The base setter always runs. The invoice group is updated and Owner.Update(true) is
        /// called only when the stored number differs from the new one.
        /// </summary>
        public override string InvoiceNumber
        {
            set
            {
                base.InvoiceNumber = value;
                string sInvoiceNumber = value;
                if (!Invoice.S[(int)BDFInvoiceSet.InvoiceNo].Equals(sInvoiceNumber))
                {
                    Invoice.S[(int)BDFInvoiceSet.InvoiceNo] = sInvoiceNumber;
                    Owner.Update(true);
                }
            }
        }

        /// <summary>
        /// Preparer and Partner are setters only, and each writes its own T1Info name field without
        /// any recalculation.
        /// </summary>
        public override string Preparer
        {
            set
            {
                T1Info.S[T1InfoForm1_PreparerName] = value;
            }
        }
        public override string Partner
        {
            set
            {
                T1Info.S[T1InfoForm3_PreparerName] = value;
            }
        }

    }
}

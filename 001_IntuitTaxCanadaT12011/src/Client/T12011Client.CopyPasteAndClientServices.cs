/*
 * Extends the T1 2011 client with the operations the host calls on one return. These cover binary
 * copy and paste of a set of groups through a stream checked by a signature, document control
 * numbers built from e-file options and the encoded SIN, and display strings such as the client
 * name, page header and preparer fields. They also cover form colours and import of single amounts
 * into field codes. BuildT1Adj rebuilds the T1ADJ table from the differences between a stored
 * snapshot and the current values, keeping only lines that match the mask from GetProvinceMask.
 * InitializeData seeds a new return from the general options, PreUncouple moves spouse data and
 * unlinked shared investment rows before a couple is split, and the OnePay methods exchange the
 * SIN and name fields in fixed slots. Several methods end by calling Calculate, Owner.Calculate or
 * Owner.Update so that dependent values follow the change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Evaluator;
using ProFileTL.Field;
using ProFileTL.Form;
using ProFileTL.FormSet;
using ProFileTL.Group;
using ProFileTL.Language;
using ProFileTL.Misc;
using ProFileTL.Snapshot;
using ProFileTL.Variant;

using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Canada.T12011;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.OnePay;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport;
using System.Resources;
using System.Reflection;

using Intuit.Tax.Engine.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    public partial class T12011Client : T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
    {
        /// <summary>
        /// Writes the signature string and then each group's data in list order. PasteForm reads
        /// the same stream in the same order, so both must get the same signature and the groups of
        /// the combination in the same sequence.
        /// </summary>
        private void CopyForm(IList<TPrimativeGroup> GroupCombination, Stream stream, string signature)
        {
            var writer = new TCopyFormWriter(stream, GroupCombination);
            writer.WriteDelphiString(signature);
            foreach (var Group in GroupCombination)
            {
                Group.WriteData(writer);
            }
        }

        /// <summary>
        /// Replaces the data of each group in the combination with the stream written by CopyForm.
        /// A signature mismatch returns before any group is touched, so the current data is kept
        /// when the clipboard holds something else. Reading happens in one pass and link repair in
        /// a second, so links are rebuilt only after every group of the combination holds its
        /// pasted data.
        /// </summary>
        private void PasteForm(IList<TPrimativeGroup> GroupCombination, Stream stream, string signature)
        {
            var reader = new GPBinaryReader(stream);

            // read header string.
            if (!reader.ReadDelphiString().Equals(signature))
            {
                return; // wrong data on clipboard. don't proceed.
            }

            foreach (var Group in GroupCombination)
            {
                // clear external links that direct into this combination.
                if (Group.FLinks != null)
                {
                    // Walks the link list backwards so that removing the entry at i does not shift
                    // entries still to be visited. Only links whose target lies inside the
                    // combination are removed; links to groups outside it stay.
                    for (var i = Group.FLinks.Count - 1; i >= 0; i--)
                    {
                        var linkedGroup = Group.FLinks[i];
                        if (TCopyFormWriter.IsInCombination(linkedGroup, GroupCombination))
                        {
                            Group.RemoveLink(Group.Links[i]);
                        }
                    }
                }

                // clear and read data.
                Group.Clear();
                // ReadData consumes the stream in the order CopyForm wrote it and reads it as the
                // current file version.
                Group.ReadData(reader, TGPFileHeader.CurrentFileVersion);
                // The assignment replaces any earlier change flags with CLIP rather than adding
                // CLIP to them.
                Group.Changes = FieldFlags.CLIP;
            }

            // restablish links now that data has been read.
            foreach (var Group in GroupCombination)
            {
                if (Group.LinkFixUps != null)
                {
                    for (var i = Group.LinkFixUps.Count - 1; i >= 0; i--)
                    {
                        // Pending link fix-ups are given this group's client number and copy
                        // number before FixUpLinks runs, so restored links are resolved against
                        // the return the data was pasted into.
                        Group.LinkFixUps[i].ClientNumber = Group.ClientNumber;
                        Group.LinkFixUps[i].CopyNo = Group.CopyNo;
                    }
                }
                Group.FixUpLinks();
            }
        }

        /// <summary>
        /// Builds the DCN by joining the e-file software ID, the serial number padded with zeros to
        /// two digits, and the encoded SIN from T1.S[10]; a serial of 7, for example, contributes
        /// "07". Without e-file options the stored DocumentControlNumber is returned unchanged, and
        /// assign has no effect.
        /// </summary>
        public override string CreateDCN(bool assign)
        {
            string retDcn;
            if (GPFormSet.EFILEOptions != null)
            {
                retDcn = GPFormSet.EFILEOptions.Option(OEFILEOptions.efileSoftwareID).AsString +
                         GPFormSet.EFILEOptions.Option(OEFILEOptions.efileSerialNumber).AsInteger.IPadZero(2) + StrUtil.EncodeSIN(T1.S[10]);
                if (assign)
                {
                    DocumentControlNumber = retDcn;
                }
            }
            else
            {
                retDcn = DocumentControlNumber;
            }
            return retDcn;
        }

        /// <summary>
        /// Seeds this client's identification from a dependant record: the SIN, names and other
        /// text fields, the province (written to both T1Info.B[11] and T1.B[6]), GST registration,
        /// and the schedule 11 and T2202A amounts. Owner.Calculate runs last so that calculated
        /// values reflect the copied data.
        /// </summary>
        public override void CreateFromDependant(ISingleGroup ADependant)
        {
            T1Info.S[1] = ADependant.S[0];

            T1Info.S[3] = ADependant.S[1];
            T1Info.S[4] = ADependant.S[2];
            T1Info.S[7] = ADependant.S[5];
            T1Info.S[49] = ADependant.S[10];
            T1Info.S[5] = ADependant.S[6];
            T1Info.S[8] = ADependant.S[7];
            T1Info.S[9] = ADependant.S[8];

            // Field 10 is set through StructUtil.AssignStrings, which is passed the dependant's
            // field flags SF[9], unlike the plain assignments above.
            StructUtil.AssignStrings(new[] {StructUtil.ValueRef(T1Info, 10)}, ADependant.S[9], ADependant.SF[9]);

            T1Info.B[11] = ADependant.B[9]; // Province of Last Resident
            T1.B[6] = ADependant.B[9];

            T1Info[3] = ADependant[1];
            T1Info.B[0] = ADependant.B[3];

            // Registered for GST purposes
            GST.B[0] = ADependant.B[8];

            // The MB479 and MBCredits fields are copied only when the dependant's province byte
            // equals 4. For any other value they keep their current contents.
            if (ADependant.B[9] == 4)
            {
                MB479.B[1] = ADependant.B[10];
                MBCredits.R[139] = ADependant.R[62];
            }
            T1Info.B[0] = ADependant.B[3];

            Schedule11[10] = ADependant[21];

            // A T2202A row is made with CheckGroup only if at least one of the three amounts is
            // positive. The mapping is not in index order: dependant field 7 goes to R[0], field 8
            // to R[2] and field 6 to R[1].
            if (ADependant[6] > 0 || ADependant[7] > 0 || ADependant[8] > 0)
            {
                T2202ATable.CheckGroup(0);
                ((TSingleGroup) T2202ATable[0]).R[0] = ADependant[7];
                ((TSingleGroup) T2202ATable[0]).R[2] = ADependant[8];
                ((TSingleGroup) T2202ATable[0]).R[1] = ADependant[6];
            }

            Owner.Calculate();
        }

        /// <summary>
        /// Uses the same SIN-based number as CreateDCN but without the software ID prefix. Without
        /// e-file options the prefix is the literal "00", so the two-digit shape is kept. Unlike
        /// CreateDCN, Assign stores the value in both branches.
        /// </summary>
        public override string CreateTP1DCN(bool Assign)
        {
            string RetDCN;
            if (GPFormSet.EFILEOptions != null)
            {
                RetDCN = GPFormSet.EFILEOptions.Option(OEFILEOptions.efileSerialNumber).AsInteger.IPadZero(2) + StrUtil.EncodeSIN(T1.S[10]);
            }
            else
            {
                RetDCN = "00" + StrUtil.EncodeSIN(T1.S[10]);
            }

            if (Assign)
            {
                TP1DocumentControlNumber = RetDCN;
            }

            return RetDCN;
        }

        /// <summary>
        /// Reads the same field, T1Info.S[1], that SocialInsuranceNumber and the OnePay SIN slot
        /// use, so the client ID is the entered SIN.
        /// </summary>
        public override string ClientID
        {
            get { return T1Info.S[1]; }
        }

        public override string ClientName
        {
            // T1.S[2] and T1.S[1] hold the last and first names, as SaveOnePayLockedFieldData
            // shows. The suffix from GetClientReturnType is appended to whatever MakeName returns.
            get { return StrUtil.MakeName(T1.S[2], T1.S[1], "", "<NoName>")+GetClientReturnType(); }
        }

        /// <summary>
        /// Builds a suffix from two independent checks. " (D)" is added when T1Info[4] is positive,
        /// then a bankruptcy resource string is added when Bankrupt[1] is positive and
        /// Bankrupt.B[1] is 1 to 4; other codes add nothing. A deceased client with code 2 gets "
        /// (D)" followed by the post-bankruptcy string, and a client matching neither check gets an
        /// empty string.
        /// </summary>
        private string GetClientReturnType()
        {
            string clientReturnDescription = string.Empty;

            // Deceased
            if (T1Info[4] > 0)
            {
                clientReturnDescription = " (D)";
            }

            // Bankruptcy
            if (Bankrupt[1] > 0)
            {
                switch (Convert.ToInt32(Bankrupt.B[1]))
                {
                    case 1:
                        clientReturnDescription += ResourceStrings[T12011Main.mstPreBankruptcy];
                        break;
                    case 2:
                        clientReturnDescription += ResourceStrings[T12011Main.mstPostBankruptcy];
                        break;
                    case 3:
                        clientReturnDescription += ResourceStrings[T12011Main.mstBankrupt];
                        break;
                    case 4:
                        clientReturnDescription += ResourceStrings[T12011Main.mstBankrupt1503];
                        break;
                }
            }
            return clientReturnDescription;
        }

        /// <summary>
        /// Reading this property runs PreCalculate for its side effects; the value itself is always
        /// an empty string.
        /// </summary>
        public override string EFILEOnLineString
        {
            get
            {
                PreCalculate();
                return "";
            }
        }

        public override string EmailAddress
        {
            get { return T1Info.S[37]; }
        }

        /// <summary>
        /// Picks one of eight fixed colour sets by the value of a general radio option, so that
        /// option must lie in 0 to 7. Client number 0 reads the client options and any other client
        /// number reads the spouse options. Within each, the TP1 option is read when the form's
        /// division bits match and the TP1 licence is present.
        /// </summary>
        public override THTMLColorSet GetFormColor(IFormInformationAbstract AFormInformation)
        {
            var colors = new[]{   // foreground,  background,   border,      checkmark color
                                new THTMLColorSet(0x2FFFFCC,  0x2CCCCFF,     0x2800000,  0x2E6E6E6),
                                new THTMLColorSet(0x2CFFFCC,  0x2CCCCFF,     0x2699933,  0x2E6E6E6),
                                new THTMLColorSet(0x2CFFFFF,  0x2CCCCFF,     0x2336666,  0x2E6E6E6),
                                new THTMLColorSet(0x2FFCCFF,  0x2CCCCFF,     0x2990099,  0x2E6E6E6),
                                new THTMLColorSet(0x2CCCCFF,  0x2CCCCFF,     0x2000099,  0x2E6E6E6),
                                new THTMLColorSet(0x299CCFF,  0x2CCCCFF,     0x2336699,  0x2E6E6E6),
                                new THTMLColorSet(0xc0c0c0,   0x2CCCCFF,     0x000000,   0x2E6E6E6),
                                new THTMLColorSet(0xffffff,   0x2CCCCFF,     0x000000,   0x2E6E6E6),
                              };

            THTMLColorSet clr;
            int idx;
            if (ClientNumber == 0)
            {
                // Only the two low bits of DivisionMask matter. A mask of 0x0006 gives 2 and
                // selects the TP1 colour option, while 0x0003 gives 3 and falls back to the
                // ordinary one. A null form information always falls back.
                if ((AFormInformation != null) && ((AFormInformation.DivisionMask & 0x0003) == 2) && TP1License)
                {
                    idx = GPFormSet.Get_GeneralOptionRadio(T12011Module.ClientTP1ColourKey);
                }
                else
                {
                    idx = GPFormSet.Get_GeneralOptionRadio(T12011Module.ClientColourKey);
                }

                clr = colors[idx];
            }
            else
            {
                if ((AFormInformation != null) && ((AFormInformation.DivisionMask & 0x0003) == 2) && TP1License)
                {
                    idx = GPFormSet.Get_GeneralOptionRadio(T12011Module.SpouseTP1ColourKey);
                }
                else
                {
                    idx = GPFormSet.Get_GeneralOptionRadio(T12011Module.SpouseColourKey);
                }

                clr = colors[idx];
            }
            return clr;
        }

        /// <summary>
        /// Always returns the English language set, whatever LanguageID reports.
        /// </summary>
        public override IGPLanguageSet GPLanguageSet
        {
            get { return GPFormSet.GetLanguageSet(LanguageType.lgEnglish); }
        }

        /// <summary>
        /// Indexes 5, 25 and 45 join two fields with a space and trim the result, so an empty
        /// second field leaves no trailing space. Indexes 64 and 105 read their own separate
        /// fields. Every other index maps to T1Info.S[50 + index]; index 3, for example, reads
        /// S[53].
        /// </summary>
        public override string GetPreparerInfo(int index)
        {
            var PreparerInfoIndexes = new System.Collections.ArrayList(ValidPreparerInfoIndex);
            PreparerInfoIndexes.Remove(15);
            PreparerInfoIndexes.Remove(16);
            PreparerInfoIndexes.Remove(64);

            string PreparerInfo;
            if (index == 5) // epf55
            {
                PreparerInfo = string.Format("{0} {1}", T1Info.S[55], T1Info.S[104]).Trim();
            }
            else if (index == 25) // epf075
            {
                PreparerInfo = string.Format("{0} {1}", T1Info.S[75], T1Info.S[105]).Trim();
            }
            else if (index == 45) // epf095
            {
                PreparerInfo = string.Format("{0} {1}", T1Info.S[95], T1Info.S[106]).Trim();
            }
            else if (index == 64) // epf114
            {
                PreparerInfo = T1Info.S[107];
            }
            else if (index == 105) // epf155
            {
                PreparerInfo = T1Info.S[108];
            }
            else
            {
                PreparerInfo = T1Info.S[50 + index];
            }

            return PreparerInfo;
        }

        /// <summary>
        /// Returns true for the two ordinary and the two joint invoice forms only.
        /// </summary>
        public override bool IsInvoiceForm(int AFormID)
        {
            return ((AFormID == T12011Main.fmInvoice)
                    || (AFormID == T12011Main.fmQInvoice)
                    || (AFormID == T12011Main.fmJointInvoice)
                    || (AFormID == T12011Main.fmQJointInvoice));
        }

        /// <summary>
        /// Maps the correspondence language byte T1Info B[24] to a language ID: 2 gives the form
        /// set's English ID, 0 gives 0, and any other value gives 3084. InitializeData sets this
        /// byte from the correspondence option, turning option 0 into 2, option 1 into 0 and option
        /// 2 into 1.
        /// </summary>
        public override ushort LanguageID
        {
            get
            {
                var idx = T1Info.PeekB(24);
                ushort tmp;
                if (idx == 2)
                {
                    tmp = GPFormSet.GetLanguageID(LanguageType.lgEnglish);
                }
                else if (idx == 0)
                {
                    tmp = 0;
                }
                else
                {
                    tmp = 3084; //French
                }
                return tmp;
            }
        }
        
        /// <summary>
        /// Fills four slots of the OnePay field array with name, value and type: the SIN, first
        /// name, last name and a fixed module entry. The names are localized according to
        /// WinUtil.IsFrench. Lengths are set only for the two name slots, at 30.
        /// SaveOnePayLockedFieldData reads value slots 0 to 2 back in the same order, so the two
        /// methods must agree on the slot layout.
        /// </summary>
        public override IGPVariantArray GetOnePayLockedFields()
        {
            var clientData = base.GetOnePayLockedFields();
            // A null array from the base class stops the method with an exception, because every
            // following line writes into that array.
            if (clientData == null)
            {
                throw new Exception("Could not instantiate IGPVariantObject using GetOnePayLockedFields. This is fatal exception.");
            }

            var isFrench = Intuit.Tax.ProfileSupport.Util.WinUtil.IsFrench();

            clientData.Values(OnePayLicense.OpFieldNameBase).AsString = StructStrings.S(isFrench, StructString.csTax20011SIN);
            clientData.Values(OnePayLicense.OpFieldNameBase + 1).AsString = StructStrings.S(isFrench, StructString.csFirstName);
            clientData.Values(OnePayLicense.OpFieldNameBase + 2).AsString = StructStrings.S(isFrench, StructString.csLastName);
            clientData.Values(OnePayLicense.OpFieldNameBase + 3).AsString = "Tax Module";
            clientData.Values(OnePayLicense.OpFieldValueBase).AsString = T1Info.PeekS(1);
            clientData.Values(OnePayLicense.OpFieldValueBase + 1).AsString = T1Info.PeekS(3);
            clientData.Values(OnePayLicense.OpFieldValueBase + 2).AsString = T1Info.PeekS(4);
            clientData.Values(OnePayLicense.OpFieldValueBase + 3).AsString = "T12011";

            clientData.Values(OnePayLicense.OpFieldTypeBase).AsInteger = 2;
            clientData.Values(OnePayLicense.OpFieldTypeBase + 1).AsInteger = 1;
            clientData.Values(OnePayLicense.OpFieldTypeBase + 2).AsInteger = 1;
            clientData.Values(OnePayLicense.OpFieldTypeBase + 3).AsInteger = 5;

            clientData.Values(OnePayLicense.OpFieldLengthBase + 1).AsInteger = 30;
            clientData.Values(OnePayLicense.OpFieldLengthBase + 2).AsInteger = 30;

            return clientData;
        }

        /// <summary>The client's social insurance number, as entered in the identification (T1Info S[1]).</summary>
        public string SocialInsuranceNumber => T1Info.PeekS(1);

        /// <summary>
        /// Joins the client name, the localized SIN label and the SIN formatted as three groups of
        /// three digits, taking strings from the language set for ALanguageID.
        /// </summary>
        public override string GetPageHeader(int AParam, ushort AFlags, ushort ALanguageID)
        {
            var langSet = GPFormSet.GetLanguageSet((LanguageType) ALanguageID);
            var header = ClientName + "   "
                + langSet.Strings[T12011Main.mstSocialInsuranceNumberHeader]
                + GPEditUtil.MergeWithPicture(SocialInsuranceNumber, "### ### ###");

            // Only bit 0 of AFlags is tested: flags 3 append the printed label and the current
            // local time, while flags 2 do not.
            if ((AFlags & 1) != 0)
            {
                string printDateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                header = header + "   " + langSet.Strings[T12011Main.mstPrintedHeader] + printDateTime;
            }

            return header;
        }

        /// <summary>
        /// Sets one bit for the province byte T1Info B[11] plus exactly one of two high bits:
        /// 0x40000 when TP1Calc byte 2 is positive, otherwise 0x80000. For province 4 with that
        /// byte at 0, the mask is 0x10 | 0x80000 = 0x80010. BuildT1Adj keeps only line entries
        /// whose ProvinceMask shares a bit with this mask.
        /// </summary>
        public override uint GetProvinceMask()
        {
            var mask = 1u << T1Info.PeekB(11);
            if (TP1Calc.PeekB(2) > 0)
            {
                mask |= 0x40000u;
            }
            else
            {
                mask |= 0x80000u;
            }

            return mask;
        }

        /// <summary>
        /// Like EFILEOnLineString, runs PreCalculate and always returns an empty string.
        /// </summary>
        public override string RTUString
        {
            get
            {
                PreCalculate();
                return "";
            }
        }

        public override string ModuleNamespaceName
        {
            get { return T12011Module.ModuleNamespaceName; }
        }

        public override int YearEnd
        {
            get { return DateConst.Dec31of2011; }
        }

        public override int YearStart
        {
            get { return DateConst.Jan01of2010; }
        }

        /// <summary>
        /// Writes one imported amount into the field named by ProfileCode. Text after the first
        /// comma is a direction: "+" adds to the field's current value, and anything else
        /// overwrites it. A comma at position 0 is not treated as a separator. The stored amount is
        /// scdAmount / 100 * IncomeExpense, so 12345 with IncomeExpense -1 stores -123.45.
        /// </summary>
        public override void ImportQuickenDataItem(string ProfileCode, int IncomeExpense, double scdAmount)
        {
            TSingleGroup aGroup;
            IFieldCode aCode;
            int ACount;
            IFieldDictionaryItem AInfo = new FieldDictionaryItem(null);
            IPrimativeGroup g;
            TExpandingGroup g2;
            int Index = 1;
            int CommaPos = ProfileCode.IndexOf(',');
            int lengthOfString = ProfileCode.Length;
            string direction = "";
            if (CommaPos > 0)
            {
                direction = ProfileCode.Substring(CommaPos + 1, lengthOfString - (CommaPos + 1));
                ProfileCode = ProfileCode.Remove(CommaPos, lengthOfString - CommaPos);
            }

            // ParseFieldCode yields the group ID and field index. GroupCount2 and
            // CheckFormByGroupID make sure the form for that group is present before GroupByID
            // fetches group number ACount.
            aCode = GPFormSet.ParseFieldCode(Evaluator, ProfileCode, ref Index, ref AInfo);
            ACount = GroupCount2(aCode.GroupID);
            CheckFormByGroupID(aCode.GroupID, Convert.ToInt16(ACount));
            g = GroupByID(aCode.GroupID, ACount);
            // For an expanding table the amount goes to the row at the index equal to the table's
            // current GroupCount; CheckGroup is called for that index before the row is cast and
            // written.
            if (g.GroupType == GroupType.gtExpanding)
            {
                g2 = (TExpandingGroup)g;
                ACount = g2.GroupCount;
                g2.CheckGroup(ACount);
                // Capital gains rows also store the direction text, converted by
                // StrUtil.StrToIntDef with a default of 0, in B[0].
                if (ProfileCode.Contains("CapGainsTable"))
                {
                    ((TSingleGroup)g2[ACount]).B[0] = Convert.ToByte(StrUtil.StrToIntDef(direction, 0));
                }
                if (String.Compare(direction, "+", true) == 0) 
                    ((TSingleGroup)g2[ACount]).R[(int)aCode.Index]
                        = ((TSingleGroup)g2[ACount]).R[(int)aCode.Index] + Convert.ToDecimal(scdAmount) / 100 * IncomeExpense;
                else
                    ((TSingleGroup)g2[ACount]).R[(int)aCode.Index]
                         = Convert.ToDecimal(scdAmount) / 100 * IncomeExpense;

                ((TSingleGroup)g2[ACount]).RF[(int)aCode.Index]
                    = ((TSingleGroup)g2[ACount]).RF[(int)aCode.Index] | FieldFlags.qcData;
            }
            else
            {
                aGroup = (TSingleGroup)g;
                if (String.Compare(direction, "+", true) == 0) 
                    aGroup.R[(int)aCode.Index]
                        = aGroup.R[(int)aCode.Index] + Convert.ToDecimal(scdAmount) / 100 * IncomeExpense;
                else
                    aGroup.R[(int)aCode.Index]
                         = Convert.ToDecimal(scdAmount) / 100 * IncomeExpense;

                // Single groups get both qcData and qcF, while expanding rows above get only
                // qcData.
                aGroup.RF[(int)aCode.Index] = aGroup.RF[(int)aCode.Index] | FieldFlags.qcData;
                // mark as User Input
                aGroup.RF[(int)aCode.Index] = aGroup.RF[(int)aCode.Index] | FieldFlags.qcF;
            }
        }

        /// <summary>
        /// Rebuilds the T1ADJ table for copy CopyNo from scratch. The table count is reset to 0,
        /// and each line entry that passes the filters and whose current value differs from the
        /// snapshot value adds one row. A missing snapshot returns before the table is touched.
        /// Afterwards the tax year goes into T1Adj R[1], the T1ADJ form is marked used for this
        /// copy, and Calculate runs.
        /// </summary>
        public override void BuildT1Adj(short CopyNo, int ASnapShotIndex)
        {
            ISnapShot snapShot = GetSnapShot(ASnapShotIndex);
            if (snapShot == null)
            {
                return;
            }

            TExpandingGroup wTable = T1AdjTable[CopyNo];
            wTable.GroupCount = 0;

            ILineInformationList wLineInformationList = GPFormSet.LineInformationList;
            uint provinceMask = GetProvinceMask();

            for (int lineIdx = 0; lineIdx < wLineInformationList.Count; lineIdx++)
            {
                var lineInformationItem = wLineInformationList[lineIdx];
                // Entries whose argument type is a field code are skipped, as are entries whose
                // province mask shares no bit with GetProvinceMask.
                if (lineInformationItem.ArgType == ArgumentType.atFieldCode)
                {
                    continue;
                }

                if ((lineInformationItem.ProvinceMask & provinceMask) == 0)
                {
                    continue;
                }

                // Only entries flagged 0x10 or 0x20 are compared. With 0x20 the snapshot is
                // searched by field code, otherwise by line number; a single entry never uses
                // both.
                if ((lineInformationItem.Flags & 0x10) == 0x10 || (lineInformationItem.Flags & 0x20) == 0x20)
                {
                    TSingleGroup calculationGroup;
                    try
                    {
                         // If GroupByFieldCode throws for a field code, the group is treated as
                         // null and the current value counts as 0.
                         calculationGroup = GroupByFieldCode(lineInformationItem.FieldCode, false);
                    }
                    catch (Exception)
                    {
                        calculationGroup = null;
                    }
                    ISnapShotItem snapShotItem;
                    //Do not mix FindFieldCode and FindLineNumber
                    if ((lineInformationItem.Flags & 0x20) == 0x20)
                    {
                        snapShotItem = snapShot.FindFieldCode(lineInformationItem.FieldCode);
                    }
                    else
                    {
                        snapShotItem = snapShot.FindLineNumber(lineInformationItem.LineNumber);
                    }

                    if (lineInformationItem.FieldCode.FDType == FieldData.ftValue)
                    {
                        // Any nonzero difference qualifies. A row is added only if the snapshot
                        // RSI and the numeric line both lie outside 1000 to 5000, T1ADJ supports
                        // the line, the description is not blank, and the line text parses; text
                        // that does not parse gives -1 and is skipped. For example, line "120"
                        // with 500 in the snapshot and 650 now adds 120, its description, 500 in
                        // field 1 and 650 in field 3.
                        decimal calculationValue = calculationGroup != null ? calculationGroup.R[lineInformationItem.FieldCode.Index] : 0;
                        if (Math.Abs(calculationValue - snapShotItem.R) > 0)
                        {
                            if (snapShotItem.LineNumber.RSI < 1000 || snapShotItem.LineNumber.RSI > 5000)
                            {
                                if (T12011Attachments.DoesT1ADJSupportLine(this, lineInformationItem))
                                {
                                    var lineNum = StrUtil.DelphiStrToIntDef(lineInformationItem.LineNumber.Line, -1);
                                    if (!string.IsNullOrEmpty(lineInformationItem.Description.Trim()))
                                    {
                                        if (lineNum < 1000 || lineNum > 5000)
                                        {
                                            if (lineNum != -1)
                                            {
                                                TSingleGroup NewGroup = (TSingleGroup)wTable[wTable.AddGroup()];
                                                NewGroup[0] = lineNum;
                                                NewGroup.S[0] = lineInformationItem.Description;
                                                NewGroup[1] = snapShotItem.R;
                                                NewGroup[3] = calculationValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            T1Adj[CopyNo].R[1] = TaxYearConstants.CurrentYearTaxConstants.TaxYear;

            IFieldRef fieldRef = GetFieldRef("", "T1ADJ");
            fieldRef.CopyNo = CopyNo;
            MarkFormUsed(fieldRef);

            Calculate();
        }

        /// <summary>
        /// Sets up a new return: base initialization, then PreCalculate, then, only when GPFormSet
        /// is present, defaults taken from the general options. These cover preparer info,
        /// correspondence language, e-file readiness, T1013 authorization, discounting, review
        /// options, invoice pricing, the MR69 treatment and RC59 authorizations.
        /// </summary>
        protected override void InitializeData()
        {
            base.InitializeData();

            PreCalculate();

            if (GPFormSet != null)
            {
                TransferPreparerInfo();
                // set language of corrospondence first
                switch (GPFormSet.Get_GeneralOptionRadio(T12011Module.LanguageOfCorrespondenceDefault))
                {
                    case 0:
                        {
                            T1Info.B[24] = 2;
                            break;
                        }
                    case 1:
                        {
                            T1Info.B[24] = 0;
                            break;
                        }
                    case 2:
                        {
                            T1Info.B[24] = 1;
                            break;
                        }
                }

                // T1.B[1] mirrors the correspondence byte. An option outside 0 to 2 leaves B[24]
                // at whatever value it already had.
                T1.B[1] = T1Info.B[24];

                // Check to see if software is fresh
                if (GPFormSet.EFILEOptions != null && (decimal) TDateTime.Today <= (TaxConstants.EndOfTaxYear + DaysOfEFILE))
                {
                    // Within the e-file window (today no later than the end of the tax year plus
                    // DaysOfEFILE), T1Info B[1] becomes 1 when a software ID is configured and 0
                    // when it is empty. After the window it keeps its prior value.
                    T1Info.B[1] = Convert.ToByte(!string.IsNullOrEmpty(GPFormSet.EFILEOptions.Option(OEFILEOptions.efileSoftwareID).AsString));
                }

                // With the default T1013 option on, authorization type 0 stores the representative
                // type plus 1 in B[12] and the level in S[14]. Any other type sets B[13] to 1 for
                // individual or group representatives and to 2 otherwise, sets B[1], and stores
                // the level in S[26]. The level is the text "2" when the level 2 checkbox is set
                // and "1" otherwise. With the option off, only B[9] is set.
                if (GPFormSet.Get_GeneralOptionCheckBox(T12011Module.DefaultT1013Key))
                {
                    // Set forms to use the new Electronic Representative
                    T1013.B[0] = 1; //True

                    // it is an electronic rep
                    var authorizationType = GPFormSet.Get_GeneralOptionRadio(T12011Module.T1013AuthorizationTypeKey);
                    var representativeType = GPFormSet.Get_GeneralOptionRadio(T12011Module.T1013RepresentativeKey);
                    var isLevel2Authorization = Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12011Module.T1013Level2AuthorizationKey));
                    if (authorizationType == 0)
                    {
                        T1013.B[12] = (byte) (representativeType + 1);

                        if (isLevel2Authorization == 1)
                        {
                            T1013.S[14] = "2";
                        }
                        else
                        {
                            T1013.S[14] = "1";
                        }
                    }
                    else
                    {
                        // form
                        if (representativeType == T12011Module.Individual || representativeType == T12011Module.Group)
                        {
                            T1013.B[13] = 1;
                        }
                        else
                        {
                            T1013.B[13] = 2;
                        }
                        T1013.B[1] = 1;
                        if (isLevel2Authorization == 1)
                        {
                            T1013.S[26] = "2";
                        }
                        else
                        {
                            T1013.S[26] = "1";
                        }
                    }

                    //  representativeType - The default input has to be same as on the screen. So add 1
                    //  level2 authorization - CheckBox has to be value "1"
                }
                else
                {
                    // Don't show form
                    T1013.B[9] = 1;
                }

                if (GPFormSet.Get_GeneralOptionCheckBox(T12011Module.DefaultDiscountedKey))
                {
                    T1Info.B[2] = 1;
                }

                // Both review options are stored as their radio index cast to a byte.
                T1Info.B[25] = (byte) GPFormSet.Get_GeneralOptionRadio(T12011Module.PreAssessmentReviewKey);
                T1Info.B[36] = (byte) GPFormSet.Get_GeneralOptionRadio(T12011Module.PostAssessmentReviewKey);

                for (int i = 0; i <= 2; i++)
                {
                    // Copies pricing schedule bytes 0 to 2 into the same invoice bytes.
                    Invoice.B[i] = GPFormSet.PricingSchedule.B[i];
                }

                // Options 0 and 1 keep every existing flag of MR69 fields 0, 13 and 16 and add
                // flag value 2 before setting the values; they differ only in B[16], which becomes
                // 1 or 2. Option 2 sets the values to 0, 0 and 1 and then clears the two lowest
                // flag bits. Any other option value leaves MR69 untouched.
                switch (GPFormSet.Get_GeneralOptionRadio(
                    T12011Module.MR69KeyDefault))
                {
                    case 0:
                        // T1 for Manitoba credits - tax added to T1-2009 Total Credits
                        MR69.AndOrBFList(new[] {0, 13, 16}, ~(FieldFlags)0, (FieldFlags)2);
                        MR69.B[16] = 1;
                        MR69.B[13] = 1;
                        MR69.B[0] = 1;
                        break;
                    case 1:
                        // T1 for MB Credits - tax added to T1-2010 Total Tax Credits
                        MR69.AndOrBFList(new[] {0, 13, 16}, ~(FieldFlags)0, (FieldFlags)2);
                        MR69.B[16] = 2;
                        MR69.B[13] = 1;
                        MR69.B[0] = 1;
                        break;
                    case 2:
                        // T2009 for MB Credits
                        MR69.B[16] = 0;
                        MR69.B[13] = 0;
                        MR69.B[0] = 1;
                        MR69.AndOrBFList(new[] { 0, 13, 16 }, ~(FieldFlags)3, (FieldFlags)0);
                        break;
                }
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12011Module.RC59OnLineAuthorization)) == 1)
                {
                    RC59.B[70] = 1;  // Level 4 authorization value at the beginning of year to be changed to RC59When Transmitted on May 1.
                }
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12011Module.RC59DefaultAccountKey)) == 1)
                {
                    RC59.B[71] = 1;
                }
                // RC59 B[72] becomes 2 with the level 2 option, otherwise 1 when the default
                // account option is set. With neither option set it keeps its current value.
                if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12011Module.RC59Level2Authorization)) == 1)
                {
                    RC59.B[72] = 2;
                }
                else if (Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12011Module.RC59DefaultAccountKey)) == 1 && Convert.ToByte(GPFormSet.Get_GeneralOptionCheckBox(T12011Module.RC59Level2Authorization)) == 0)
                {
                    RC59.B[72] = 1;
                }
            }
        }

        /// <summary>
        /// Walks the investment rows from last to first. A row flagged qc2 in RF[0] that has no
        /// link to any of the given slip tables loses qc2 on both RF[0] and SF[0]. It is then
        /// swapped down past the run of still-flagged rows that directly follows it. Example: rows
        /// A (flagged, no slip), B and C (flagged, linked) and D (not flagged) end up as B, C, A,
        /// D. Rows at or after the current index were already examined, so each row is checked
        /// once.
        /// </summary>
        private void
            PreUncouple_UnCoupleSharedInvestmentIncome(TExpandingGroup[] slipTables, TExpandingGroup invTable)
        {
            // find any slips attached. if no slip is found, mark shared investment
            // as not shared and move it to the back to the list.
            int lastIdx = invTable.GroupCount - 1;
            for (int i = lastIdx; i >= 0; i--)
            {
                TSingleGroup invGroup = invTable[i];
                if ((invGroup.RF[0] & FieldFlags.qc2) == FieldFlags.qc2)
                {
                    int slipIdx = slipTables.GetUpperBound(0);
                    for (; slipIdx >= 0; slipIdx--)
                    {
                        // Stops at the first slip table that holds a link from this row; slipIdx
                        // below 0 after the loop means no table did.
                        if (((TPrimativeGroup)invGroup).FindLinkSingle(slipTables[slipIdx]) != null)
                            break;
                    }

                    if (slipIdx < 0)
                    {
                        // no slip. uncouple the group.
                        invGroup.AndOrRF(0, ~FieldFlags.qc2, 0);
                        invGroup.AndOrSF(0, ~FieldFlags.qc2, 0);

                        // move down.
                        for (int j = i; j < lastIdx && (invTable[j + 1].RF[0] & FieldFlags.qc2) == FieldFlags.qc2; j++)
                        {
                            invTable.ExchangeSlips(j, j + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the spouse's T1Info bytes and schedule 11 amounts into this client's schedule 2.
        /// It then uncouples the shared rows of the three schedule 4 tables, each checked against
        /// its own set of slip tables. Spouse must be a T12011Client, or the cast throws.
        /// </summary>
        public override void PreUncouple()
        {
            base.PreUncouple();
            var spouseClient = (T12011Client)Spouse;
            Schedule2.B[1] = spouseClient.T1Info.B[0];
            Schedule2.B[0] = spouseClient.T1Info.B[5];
            Schedule2[27] = spouseClient.Schedule11[1];

            // parallels Progress schd1102 program values for sch 11 moved to schd 02
            Schedule2[28] = spouseClient.Schedule11[11];
            Schedule2[26] = spouseClient.Schedule11[2];
            Schedule2[29] = spouseClient.Schedule11[10];

            // fix up shared investment income
            // or detach them from list if together with their bind slips removed.
            PreUncouple_UnCoupleSharedInvestmentIncome(
                new[] { T3Table, T4PSTable, T5Table, T5013Table }, Schedule4TaxableDividendsTable);
            PreUncouple_UnCoupleSharedInvestmentIncome(
                new[] { T3Table, T5Table, T5013Table, T5008Table }, Schedule4InvestmentIncomeTable);
            PreUncouple_UnCoupleSharedInvestmentIncome(
                new[] { T3Table, T5Table, T5013Table, ForeignTable }, Schedule4ForeignInvestmentIncomeTable);
        }

        /// <summary>
        /// Reverses GetOnePayLockedFields. Value slots 0, 1 and 2 are written both to the
        /// identification fields T1Info S[1], S[3] and S[4] and to the T1 fields S[10], S[1] and
        /// S[2], so CreateDCN, ClientID and ClientName all see the new SIN and names. The base call
        /// runs last.
        /// </summary>
        public override void SaveOnePayLockedFieldData(IGPVariantArray Fields)
        {
            T1Info.S[1] = Fields.Values(OnePayLicense.OpFieldValueBase).AsString;
            T1.S[10] = Fields.Values(OnePayLicense.OpFieldValueBase).AsString;
            T1Info.S[3] = Fields.Values(OnePayLicense.OpFieldValueBase + 1).AsString;
            T1.S[1] = Fields.Values(OnePayLicense.OpFieldValueBase + 1).AsString;
            T1Info.S[4] = Fields.Values(OnePayLicense.OpFieldValueBase + 2).AsString;
            T1.S[2] = Fields.Values(OnePayLicense.OpFieldValueBase + 2).AsString;

            base.SaveOnePayLockedFieldData(Fields);
        }

        /// <summary>
        /// Only a real change stores the new byte and triggers Owner.Calculate; setting the same
        /// value does nothing. InitializeData also writes this byte when the discount default is
        /// on.
        /// </summary>
        public override bool Discounted
        {
            set
            {
                var newVal = value;
                if (T1Info.B[2] != Convert.ToByte(newVal))
                {
                    T1Info.B[2] = Convert.ToByte(newVal);
                    Owner.Calculate();
                }
            }
        }

        /// <summary>
        /// The base setter always runs. The invoice field is written and Owner.Update(true) is
        /// called only when the number differs from Invoice.S[0].
        /// </summary>
        public override string InvoiceNumber
        {
            set
            {
                base.InvoiceNumber = value;
                var NewVal = value;
                if (!Invoice.S[0].Equals(NewVal))
                {
                    Invoice.S[0] = NewVal;
                    Owner.Update(true);
                }
            }
        }

        /// <summary>
        /// Stores the preparer in T1Info S[13]; Partner below uses S[14].
        /// </summary>
        public override string Preparer
        {
            set { T1Info.S[13] = value; }
        }

        public override string Partner
        {
            set { T1Info.S[14] = value; }
        }

    }
}

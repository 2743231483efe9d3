/*
 * Collects the client's return-building, change-tracking and audit helpers. BuildTp1XmlDocument
 * takes the content from BuildTp1XmlContent and adds a Transmission header, namespace declarations
 * and an XML declaration. BuildTP1R compares current real values of the TP1 and TP1ScheduleE
 * groups with a stored snapshot. It sends each difference through BuildTp1RAddItem into one copy
 * of TP1RTable and then recalculates. Most other members are static and read a passed client's
 * groups by numeric index, to pick a province group, derive amounts or eligibility, build address
 * text, or raise audits through AddAudit and AddAudit2. The CalcTP1EDIAudit_EDIError overloads
 * fill in default arguments and end in three bodies that act only when TP1Calc.B[2] is 2.
 */
using System;
using System.Xml.Linq;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12012.Misc;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder, ProFileTL.Client.IOnlineChanges
    {
        /// <summary>
        /// The content is built first and its root is then extended, so the header and attributes
        /// are added to an element that already holds the body. isTesting selects T for IndProd,
        /// otherwise P.
        /// </summary>
        public override XDocument BuildTp1XmlDocument(string noPrep, string noReper, string noLogcl, string noSerieLogcl, string noAutoLogcl, bool isTesting)
        {
            XElement root = BuildTp1XmlContent(noPrep, noReper, noLogcl, noSerieLogcl, noAutoLogcl);

            XElement xraEnTete = new XElement("Transmission");
            // AddFirst puts the header ahead of every element BuildTp1XmlContent produced, so it
            // becomes the root's first child.
            root.AddFirst(xraEnTete);

            xraEnTete.Add(new XElement("IndProd", isTesting ? "T" : "P"));
            xraEnTete.Add(new XElement("AdrEmet", "Z0000"));
            xraEnTete.Add(new XElement("AdrRQ", "0440-ITED-300"));
            // The date uses yyyy-MM-dd and the time a 24-hour HH:mm:ss, both taken from local time
            // through DateTime.Now.
            xraEnTete.Add(new XElement("DateTransm", System.DateTime.Now.ToString("yyyy-MM-dd")));
            xraEnTete.Add(new XElement("HeureTransm", System.DateTime.Now.ToString("HH:mm:ss")));
            xraEnTete.Add(new XElement("NoTransm", "000000001"));
            xraEnTete.Add(new XElement("NoEmet", "Z0000"));

            XNamespace nsXmlns = "http://www.revenuquebec.ca/T3";
            XNamespace nsXsi = "http://www.w3.org/2001/XMLSchema-instance";
            XNamespace nsSchemalocation = "http://www.w3.org/2001/XMLSchema-instance";
            // These attributes declare prefixes on the root only. The ted prefix maps to the same
            // namespace the root is renamed into below.
            root.Add(new XAttribute(XNamespace.Xmlns + "ted", nsXmlns));
            root.Add(new XAttribute(XNamespace.Xmlns + "xsi", nsXsi));
            root.Add(new XAttribute(XNamespace.Xmlns + "schemalocation", nsSchemalocation));
            root.Add(new XAttribute("versionSchéma", "2012-11-12"));
            // The tax year is read from TaxConstants as an int and written as the attribute's
            // text.
            root.Add(new XAttribute("annéeImpot", TaxConstants.GetValue<int>("TaxYear")));
            // Only the root is renamed into the namespace. Child elements were created without a
            // namespace and keep their unqualified names.
            root.Name = nsXmlns + "TP-1D";
            // The declaration states UTF-8 and standalone yes. The bytes actually written depend
            // on how the caller saves the document.
            return new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root);
        }

        /// <summary>
        /// Appends one row only for a field that has a description and whose line number parses
        /// below 1000. A line that does not parse defaults to 1000 and is skipped. Example: line
        /// "250" with a description gives R[0]=250, S[0]=description, R[1]=previous and
        /// R[3]=current. R[2] is left as the new row holds it.
        /// </summary>
        private void BuildTp1RAddItem(ProFileTL.Field.IFieldDictionaryItem fdItem, decimal previous, decimal current, Intuit.Tax.Engine.Group.TExpandingGroup atp1RTable)
        {
            int lineNumber = StrUtil.StrToIntDef(fdItem.LineNumber.Line, 1000);

            if (!StrUtil.IsTrimmedNullOrEmpty(fdItem.Description) && lineNumber < 1000)
            {
                // AddGroup returns the index of the new row, which is then used to fetch that row
                // for filling.
                Intuit.Tax.Engine.Group.TSingleGroup localTSingleGroup = (Intuit.Tax.Engine.Group.TSingleGroup) atp1RTable[atp1RTable.AddGroup()];
                localTSingleGroup.R[0] = lineNumber;
                localTSingleGroup.S[0] = fdItem.Description;
                localTSingleGroup.R[1] = previous;
                localTSingleGroup.R[3] = current;
            }
        }

        /// <summary>
        /// Rebuilds one copy of TP1RTable from scratch, adding a row for each qualifying TP1 or
        /// TP1ScheduleE real field whose current value differs from the value in the chosen
        /// snapshot.
        /// </summary>
        public void BuildTP1R(short copyNo, int ASnapShotIndex)
        {
            ProFileTL.Snapshot.ISnapShot localTP1Snapshot = GetSnapShot(ASnapShotIndex);
            // Without a snapshot there is nothing to compare, so the table copy keeps whatever
            // rows it already had.
            if (localTP1Snapshot == null)
                return;
            Intuit.Tax.Engine.Group.TExpandingGroup localTSingleGroup1 = TP1RTable[(int) copyNo];
            // Resetting the count before scanning keeps rows from an earlier run out of this one.
            localTSingleGroup1.GroupCount = 0;
            ProFileTL.Language.ILineInformationList localILineInformationList = GPFormSet.LineInformationList;
            // A field is considered only when its ProvinceMask shares at least one bit with this
            // mask.
            uint mask = GetProvinceMask();
            foreach (ProFileTL.Field.IFieldDictionaryItem localTFieldDictionaryItem in localILineInformationList)
            {
                if ((localTFieldDictionaryItem.FieldCode.GroupID == TP1.GroupID) || (localTFieldDictionaryItem.FieldCode.GroupID == TP1ScheduleE.GroupID))
                {
                    ProFileTL.Group.ISingleGroup localTSingleGroup = null;
                    // Text-display fields are never looked up. A group is fetched only when the
                    // province bits overlap and the field's flags contain flDisabled, so any other
                    // field leaves the group null and is skipped.
                    if ((localTFieldDictionaryItem.ArgType != ProFileTL.Evaluator.ArgumentType.atTextDisplay) && ((localTFieldDictionaryItem.ProvinceMask & mask) != 0) && (localTFieldDictionaryItem.Flags & ((int)ProFileTL.Field.FieldFlags.flDisabled)) != 0)
                        localTSingleGroup = GroupByFieldCode(localTFieldDictionaryItem.FieldCode, false);
                    if (localTSingleGroup != null)
                    {
                        ProFileTL.Snapshot.ISnapShotItem localTSnapshotItem = localTP1Snapshot.FindLineNumber(localTFieldDictionaryItem.LineNumber);
                        // Only real-typed fields are compared. String and byte fields never
                        // produce rows.
                        if (localTFieldDictionaryItem.FieldCode.FDType == ProFileTL.Field.FieldData.fdReal)
                        {
                            decimal curValue = localTSingleGroup.R[localTFieldDictionaryItem.FieldCode.Index];
                            // Any nonzero difference counts. Example: snapshot 100.00 and current
                            // 100.01 adds a row with previous 100.00 and current 100.01.
                            if (Math.Abs(curValue - localTSnapshotItem.R) > 0)
                                BuildTp1RAddItem(localTFieldDictionaryItem, localTSnapshotItem.R, curValue, localTSingleGroup1);
                        }
                    }
                }
            }
            // The recalculation runs after the table is rebuilt, so anything computed from
            // TP1RTable sees the new rows.
            Owner.Calculate();
        }

        /// <summary>
        /// Returns the S2 group for the province code in T1.B[6]. Any code not listed, including 6,
        /// returns null, so callers must handle null.
        /// </summary>
        public static Intuit.Tax.Engine.Group.TSingleGroup GetProvS2(T12012Client T1Client)
        {
            switch ((Intuit.Tax.ProfileSupport.Province.T1Province)T1Client.T1.B[6])
            {
                case (Intuit.Tax.ProfileSupport.Province.T1Province)2:
                    return T1Client.ABS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)1:
                    return T1Client.BCS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)4:
                    return T1Client.MBS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)7:
                    return T1Client.NBS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)10:
                    return T1Client.NFS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)12:
                    return T1Client.NTS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)8:
                    return T1Client.NSS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)17:
                    return T1Client.NUS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)5:
                    return T1Client.ONS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)9:
                    return T1Client.PES2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)3:
                    return T1Client.SKS2;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)11:
                    return T1Client.YTS2;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Uses the same code-to-province switch as GetProvS2 but returns the 428NRTC group. Both
        /// switches must change together when a code is added.
        /// </summary>
        public static Intuit.Tax.Engine.Group.TSingleGroup GetProvNRTC(T12012Client T1Client)
        {
            switch ((Intuit.Tax.ProfileSupport.Province.T1Province)T1Client.T1.B[6])
            {
                case (Intuit.Tax.ProfileSupport.Province.T1Province)2:
                    return T1Client.AB428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)1:
                    return T1Client.BC428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)4:
                    return T1Client.MB428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)7:
                    return T1Client.NB428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)10:
                    return T1Client.NF428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)12:
                    return T1Client.NT428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)8:
                    return T1Client.NS428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)17:
                    return T1Client.NU428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)5:
                    return T1Client.ON428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)9:
                    return T1Client.PE428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)3:
                    return T1Client.SK428NRTC;
                case (Intuit.Tax.ProfileSupport.Province.T1Province)11:
                    return T1Client.YT428NRTC;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Turns a month-only entry into a full date. When R[37] is empty and R[36] holds a month,
        /// R[37] becomes the first of that month in the current tax year and R[36] is cleared, so
        /// the conversion happens once. Example: R[36]=4 gives the first of April of the tax year.
        /// A month outside 1 to 12 makes the DateTime constructor throw.
        /// </summary>
        private void GuessAdjustElectionDateFromElectionMonth()
        {
            if (T2204.R[37] == 0 && T2204.R[36] > 0)
            {
                T2204.R[37] = Intuit.Tax.ProfileSupport.Misc.TDateTime.DateTimeToDecimal(new System.DateTime(TaxYearConstants.CurrentYearTaxConstants.TaxYear, (int)T2204.R[36], 1));
                T2204.R[36] = 0;
            }
        }

        /// <summary>
        /// Returns 0 when no date is set or the date's year is after the tax year, and 1 when its
        /// year is before it. Otherwise it returns the date's month. Example: a date in an earlier
        /// year returns 1, the same value a January date in the tax year gives.
        /// </summary>
        public int GetElectionMonth()
        {
            // Converting first lets an older month-only entry be read through the date path below.
            GuessAdjustElectionDateFromElectionMonth();
            if (T2204.R[37] > 0)
            {
                // The year is cast to ushort before it is compared with the tax year.
                ushort iElectionYear = (ushort)Intuit.Tax.ProfileSupport.Util.MathUtil.FindYear(T2204.R[37]);
                if (iElectionYear > TaxYearConstants.CurrentYearTaxConstants.TaxYear)
                    return 0;
                else if (iElectionYear < TaxYearConstants.CurrentYearTaxConstants.TaxYear)
                    return 1;
                else
                    return (int)Intuit.Tax.ProfileSupport.Util.MathUtil.FindMonth(T2204.R[37]);
            }
            return 0;
        }

        /// <summary>
        /// Adds an online-change audit on the field's group, with the review-mark text in the
        /// interface language, then stores the mark on the returned audit. A field code that maps
        /// to no group adds nothing.
        /// </summary>
        public override void AddOnlineChangeReviewMarkAudit(ProFileTL.Field.IFieldCode fieldCode, ProFileTL.OFieldReviewMark fieldReviewMark)
        {
            bool isFRENCH = Intuit.Tax.ProfileSupport.Util.WinUtil.IsFrench();
            Intuit.Tax.Engine.Group.TSingleGroup group = GroupByFieldCode(fieldCode);
            if (group != null)
            {
                // Convert.ToInt32 turns the French flag into 1 or 0, which selects the entry of
                // the text pair at that index.
                AddAudit2(T12012Main.adOnlineChange, group, (ProFileTL.OFDType)fieldCode.FDType, fieldCode.Index, Intuit.Tax.Engine.Audit.AuditIntf.ReviewMarkStrings[fieldReviewMark][Convert.ToInt32(isFRENCH)]).ReviewMark = (ProFileTL.Field.FieldFlags)fieldReviewMark;
            }
        }

        public void CalcIt()
        {
            return;
        }

        /// <summary>
        /// Returns nonzero only when T1.R[33] is negative. If R[100] is negative and above R[33],
        /// the result comes from AdjustNetIncome. If R[100] is zero or more, the result is the
        /// magnitude of R[33]. Examples: R[33]=-500 with R[100]=200 returns 500; R[33]=-500 with
        /// R[100]=-600 returns 0.
        /// </summary>
        public static decimal InitialAdjustNetIncome(T12012Client client)
        {
            if (client.T1.R[33] < 0 && client.T1.R[100] > client.T1.R[33] && client.T1.R[100] < 0)
            {
                return AdjustNetIncome(client.T1.R[33], client);
            }
            if (client.T1.R[33] < 0 && client.T1.R[100] >= 0)
            {
                return -client.T1.R[33];
            }
            return 0;
        }

        /// <summary>
        /// Only a negative first argument gives a result. That result is T1.R[100] minus T1's NCSum
        /// over 33 to 117, plus T1Calc.R[9], plus Bankrupt's NCSum over 10 to 20. Any other input
        /// returns 0.
        /// </summary>
        public static decimal AdjustNetIncome(decimal taxableCapitalGainsAmount, T12012Client client)
        {
            if (taxableCapitalGainsAmount < 0)
            {
                return client.T1.R[100] - client.T1.NCSum(33, 117) + client.T1Calc.R[9] + client.Bankrupt.NCSum(10, 20);
            }

            return 0;
        }

        /// <summary>
        /// Swaps 1 and 2 and maps every other value to 0, giving the opposite choice for the other
        /// partner's return.
        /// </summary>
        public static byte ChooseDonationSlips(byte value)
        {
            switch (value)
            {
                case 1:
                    return 2;

                case 2:
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// The spouse is checked first. If the spouse's BF[1] has bit 0x40, the client's byte 1
        /// becomes the swapped spouse choice. Otherwise, if the client has that bit, the spouse's
        /// byte 1 becomes the swapped client choice. If neither has the bit, nothing changes.
        /// </summary>
        public static void SetDonationClaimToggle(T12012Client client, T12012Client spouse)
        {
            if (((spouse.T1Donations.BF[1] & 0x40) == 0x40))
            {
                Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans
                    (ChooseDonationSlips(spouse.T1Donations.B[1]),
                    Intuit.Tax.Engine.Util.StructUtil.ValueRef(client.T1Donations, 1));
            }
            else if ((client.T1Donations.BF[1] & 0x40) == 0x40)
            {
                Intuit.Tax.Engine.Util.StructUtil.InitializeBooleans
                    (ChooseDonationSlips(client.T1Donations.B[1]),
                    Intuit.Tax.Engine.Util.StructUtil.ValueRef(spouse.T1Donations, 1));
            }
        }

        /// <summary>
        /// Checks run in this order: residence code resident or deemed resident; T1Info items 5 and
        /// 6 empty; T1Info.B[40] zero; Schedule6.B[6] zero or Schedule6.B[1] one; T1Calc.R[0] at
        /// least 19 or Schedule6 byte 1 or 2 equal to 1. The final test passes when T1Info.R[4] is
        /// empty, its month is 7 or later in any year, or its year is after the tax year. Example:
        /// a March date in the tax year fails and an August date passes.
        /// </summary>
        public static bool IsWITBEligible(T12012Client Client)
        {
            if (SetUtil.IsIn<TT1Residence>(
                (TT1Residence)Client.T1Info.B[28],
                TT1Residence.rsT1Resident,
                TT1Residence.rsT1DeemedResident))
            {
                if (Client.T1Info.IsEmptyIncludes(new int[] { 5, 6 }, new int[0], new int[0]))
                {
                    if (Client.T1Info.B[40] == 0)
                    {
                        if ((Client.Schedule6.B[6] == 0) ||
                            (Client.Schedule6.B[1] == 1))
                        {
                            if ((Client.T1Calc.R[0] >= 19) ||
                                (Client.Schedule6.B[1] == 1) ||
                                (Client.Schedule6.B[2] == 1))
                            {
                                return ((Client.T1Info.R[4] == 0) ||
                                        ((Client.T1Info.R[4] > 0) &&
                                         ((MathUtil.FindMonth(Client.T1Info.R[4]) >= 7) ||
                                          (MathUtil.FindYear(Client.T1Info.R[4]) > TaxConstants.TaxYear))));
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whether a dependant (via LMUA) qualifies for a given toggle.
        /// </summary>
        /// <param name="T1Client">The client.</param>
        /// <param name="booleanField">The boolean field.</param>
        /// <returns>True/false.</returns>
        public static bool ADependantQualifies(T12012Client T1Client, int booleanField)
        {
            bool returnValue = false;
            // The loop ends at the first dependant row whose byte equals 1. An empty table returns
            // false.
            for (int index = 0; index < T1Client.T1DependantTable.GroupCount && !returnValue; index++)
            {
                if (((Intuit.Tax.Engine.Group.TSingleGroup)T1Client.T1DependantTable[index]).B[booleanField] == (byte)1)
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// A linear scan. A null array throws ArgumentNullException, while an empty array returns
        /// false.
        /// </summary>
        public static bool IsByteInArray(byte myByte, byte[] bArray)
        {
            if (bArray == null)
            {
                throw new System.ArgumentNullException("bArray", "Comparison against null array object not allowed.");
            }
            for (int i = 0; i < bArray.Length; i++)
            {
                if (myByte == bArray[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// params lets callers list candidates inline, as in IsIntInArray(x, 1, 5, 9). Passing an
        /// explicit null array throws.
        /// </summary>
        public static bool IsIntInArray(int myInt, params int[] iArray)
        {
            if (iArray == null)
            {
                throw new System.ArgumentNullException("iArray", "Comparison against null array object not allowed.");
            }
            for (int i = 0; i < iArray.Length; i++)
            {
                if (myInt == iArray[i])
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsResidentInCdnProvince(T12012Client T1Client)
        {
            bool bIsRes = false;

            // Codes 1 through 12 and 17 count as resident, 0 and every other code do not. Code 6
            // counts here even though GetProvS2 and GetProvNRTC return null for it.
            if ((T1Client.T1Info.B[11] >= 1 && T1Client.T1Info.B[11] <= 12)
                || T1Client.T1Info.B[11] == 17)
            {
                bIsRes = true;
            }
            return bIsRes;
        }

        public static bool IsClientDependant(ProFileTL.Client.IGPClient client)
        {
            // Scans the owner's family list in classic order. It returns true as soon as any entry
            // reports the owner in the frTaxPayer relationship, and false for an empty list.
            ProFileTL.File.IFamilyFileList localFamilyFileList = client.Owner.FamilyFileList(ProFileTL.File.FamilyFileOrder.fmClassicOrder);
            // index is only a ref scratch value for IsFamilyMember and is never read here.
            int index = -1;
            for (int i = 0; i < localFamilyFileList.Count; ++i)
                if (localFamilyFileList[i].IsFamilyMember(client.Owner, ProFileTL.File.FileRelationship.frTaxPayer, ref index))
                    return true;
            return false;
        }

        public static bool IsNotFilingQuebec(T12012Client T1Client)
        {
            // True only when T1Info.B[11] is not 6 and R[4] of T2203Income copy 5 is zero. Copy 5
            // is indexed directly, so it must exist.
            return ((T1Client.T1Info.B[11] != 6) && (T1Client.T2203Income[5].R[4] == 0));
        }

        /// <summary>
        /// With the postal code, the precomputed T1Calc.S[4] is returned unchanged. Otherwise the
        /// text is rebuilt from separate parts and passed through StrNormalize.
        /// </summary>
        public static string GetClientAddress(T12012Client T1Client, bool includePostalCode = true)
        {
            if (includePostalCode)
            {
                return T1Client.T1Calc.S[4];
            }

            // The layout is T1Calc.S[8], a space, T1Info.S[8], a comma and space, then
            // T1Info.S[9]. Example: parts A, B and C give "A B, C" before normalizing.
            string address = T1Client.T1Calc.S[8] + " " + T1Client.T1Info.S[8] + ", " + T1Client.T1Info.S[9];
            return StrUtil.StrNormalize(address);
        }

        public static string GetClientPoBoxWithRR(T12012Client T1Client)
        {
            // GetPOBox and GetRR receive the raw T1Info.S[49] and S[62] texts. Their results are
            // joined with one space and normalized.
            return StrUtil.StrNormalize(T1Client.GetPOBox(T1Client.T1Info.S[49]) + " " + T1Client.GetRR(T1Client.T1Info.S[62]));
        }

        /// <summary>
        /// When the apartment is wanted, T1Calc.S[8] is returned; GetClientAddress uses the same
        /// value as its first part. Otherwise T1Info.S[7], the PO box and the RR are joined with
        /// single spaces and normalized.
        /// </summary>
        public static string GetClientStreetAddress(T12012Client T1Client, bool includeAppartment = true)
        {
            if (includeAppartment)
            {
                return T1Client.T1Calc.S[8];
            }

            string address = string.Format(
                                  "{0} {1} {2}"
                                , T1Client.T1Info.S[7]
                                , T1Client.GetPOBox(T1Client.T1Info.S[49])
                                , T1Client.GetRR(T1Client.T1Info.S[62]));

            return StrUtil.StrNormalize(address);
        }

        /// <summary>
        /// Adds the T657 carryforward verification memo.
        /// </summary>
        /// <param name="T1Client">The client.</param>
        public static void AddMemoT657Calcs(T12012Client T1Client)
        {
            var needMemo = false;
            // Stops at the first carryforward row whose year lies between 2002 and 2011 inclusive
            // and whose R[2] is positive. One such row is enough for a single memo.
            for (int i = 0; i < T1Client.T657CFWDTable.GroupCount; i++)
            {
                Intuit.Tax.Engine.Group.TSingleGroup localCFWD = T1Client.T657CFWDTable[i];
                // int.Parse throws on an empty or non-numeric S[0], so every row needs a numeric
                // year text.
                int yearIndex = int.Parse(localCFWD.S[0]);
                if (yearIndex >= 2002 && yearIndex <= 2011 && localCFWD.R[2] > 0)
                {
                    needMemo = true;
                    break;
                }
            }

            if (needMemo)
            {
                // The memo is attached to real field 196 of T657.
                T1Client.T657.AppendMemo(ProFileTL.OFDType.fdReal, 196, T1Client.ResourceStrings[T12012Main.mstT657CarryforwardVerifyAmounts], true);
            }
        } // AddMemoT657Calcs

        /// <summary>
        /// Acts only when TP1Calc.B[2] is 2. It adds the audit for the given copy and slip, then
        /// writes the code into the EDI list at ErrorCount when that slot is in range and does not
        /// already hold the same code.
        /// </summary>
        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, int ACopyNo, int ASlipNo)
        {
            if (T1Return.TP1Calc.B[2] == 2)
            {
                T1Return.AddAudit(AEDIError, ACopyNo, ASlipNo);
                // GetUpperBound keeps the write inside the list. Once ErrorCount is past the last
                // slot, the audit is still added but the list is not touched.
                if ((ErrorCount <= EDIErrors.List.GetUpperBound(0)) && (EDIErrors.List[ErrorCount] != AEDIError))
                {
                    EDIErrors.List[ErrorCount] = AEDIError;
                    ErrorCount++;
                }
            }
        }

        /// <summary>
        /// Sets the copy number to 0 and calls the five-argument overload, which in turn sets the
        /// slip to 0.
        /// </summary>
        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError)
        {
            T12012Client.CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError, 0);
        }

        /// <summary>
        /// Sets the slip number to 0 and calls the full overload.
        /// </summary>
        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, int ACopyNo)
        {
            T12012Client.CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError, ACopyNo, 0);
        }

        /// <summary>
        /// Works like the first full overload but attaches one constant value to the audit, wrapped
        /// in a one-element array.
        /// </summary>
        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, decimal ConstantValue, int ACopyNo, int ASlipNo)
        {
            if (T1Return.TP1Calc.B[2] == 2)
            {
                T1Return.AddAudit(AEDIError, new decimal[] { ConstantValue }, ACopyNo, ASlipNo);
                if ((ErrorCount <= EDIErrors.List.GetUpperBound(0)) && (EDIErrors.List[ErrorCount] != AEDIError))
                {
                    EDIErrors.List[ErrorCount] = AEDIError;
                    ErrorCount++;
                }
            }
        }

        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, decimal ConstantValue)
        {
            // Sets the copy number to 0; the called overload then sets the slip to 0.
            T12012Client.CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError, ConstantValue, 0);
        }

        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, decimal ConstantValue, int ACopyNo)
        {
            // Sets the slip number to 0 for the single-constant form.
            T12012Client.CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError, ConstantValue, ACopyNo, 0);
        }

        /// <summary>
        /// The array form passes its values straight to AddAudit. The other steps match the
        /// single-value overloads.
        /// </summary>
        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, decimal[] ConstantValue, int ACopyNo, int ASlipNo)
        {
            if (T1Return.TP1Calc.B[2] == 2)
            {
                T1Return.AddAudit(AEDIError, ConstantValue, ACopyNo, ASlipNo);
                if ((ErrorCount <= EDIErrors.List.GetUpperBound(0)) && (EDIErrors.List[ErrorCount] != AEDIError))
                {
                    EDIErrors.List[ErrorCount] = AEDIError;
                    ErrorCount++;
                }
            }
        }

        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, decimal[] ConstantValue)
        {
            // Sets the copy number to 0 for the array form.
            T12012Client.CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError, ConstantValue, 0);
        }

        public static void CalcTP1EDIAudit_EDIError(T12012Client T1Return, Intuit.Tax.Engine.EDI.TEDIErrors EDIErrors, int ErrorCount, int AEDIError, decimal[] ConstantValue, int ACopyNo)
        {
            // Sets the slip number to 0 for the array form.
            T12012Client.CalcTP1EDIAudit_EDIError(T1Return, EDIErrors, ErrorCount, AEDIError, ConstantValue, ACopyNo,0);
        }

        /// <summary>
        /// When at least one of the three LMU3D strings is filled, every empty one gets one
        /// adLMU3DIncompleteForm audit. When all three are empty or all are filled, nothing is
        /// added. The branches below spell out each combination.
        /// </summary>
        public static void AuditLMU3DBankInfo(T12012Client T1Client, int i1, int i2, int i3)
        {
            // if one value is empty & another 2 values are not, then we display audit message for empty field
            // eg. accountNum field is empty but institutionNum & branchNum fields are not, so we show 
            // audit message for accountNum is empty

            var i1Empty = string.IsNullOrEmpty(T1Client.LMU3D.S[i1]);
            var i2Empty = string.IsNullOrEmpty(T1Client.LMU3D.S[i2]);
            var i3Empty = string.IsNullOrEmpty(T1Client.LMU3D.S[i3]);

            // first check if i1 has empty value
            if (i1Empty)
            {
                // always add audit to first param
                if (i2Empty && !i3Empty)
                {
                    T1Client.AddAudit2(T12012Main.adLMU3DIncompleteForm, T1Client.LMU3D, ProFileTL.OFDType.fdString, i1);
                    T1Client.AddAudit2(T12012Main.adLMU3DIncompleteForm, T1Client.LMU3D, ProFileTL.OFDType.fdString, i2);
                }
                else if (!i2Empty & i3Empty)
                {
                    T1Client.AddAudit2(T12012Main.adLMU3DIncompleteForm, T1Client.LMU3D, ProFileTL.OFDType.fdString, i1);
                    T1Client.AddAudit2(T12012Main.adLMU3DIncompleteForm, T1Client.LMU3D, ProFileTL.OFDType.fdString, i3);
                }
                else if (!i2Empty && !i3Empty)
                {
                    T1Client.AddAudit2(T12012Main.adLMU3DIncompleteForm, T1Client.LMU3D, ProFileTL.OFDType.fdString, i1);
                }
                // this will be the case when all values are empty
                return;
            }

            // this means i1 has valid value
            else
            {
                // report for i2 if it is empty
                if (i2Empty)
                {
                    T1Client.AddAudit2(T12012Main.adLMU3DIncompleteForm, T1Client.LMU3D, ProFileTL.OFDType.fdString, i2);
                }

                // report for i3 if it is empty
                if (i3Empty)
                {
                    T1Client.AddAudit2(T12012Main.adLMU3DIncompleteForm, T1Client.LMU3D, ProFileTL.OFDType.fdString, i3);
                }
            }
        }

        public static void CalcTP1Audit_ClassTenOneTerminalLoss(T12012Client T1Client, Intuit.Tax.Engine.Group.TMultiExpanding CCAClass)
        {
            int index;
            Intuit.Tax.Engine.Group.TExpandingGroup local;
            Intuit.Tax.Engine.Group.TSingleGroup localItem;
            // Walks every copy and row from the end and audits field 20 of each row whose R[20] is
            // exactly 10.1 and whose B[6] is 1. Rows are only read, so the order does not change
            // the result.
            for (int i = CCAClass.CopyCount - 1; i >= 0; i--)
            {
                local = CCAClass[(Int16)i];

                for (index = local.GroupCount - 1; index >= 0; index--)
                {
                    localItem = local[index];
                    if (localItem.R[20] == 10.1m && localItem.B[6] == 1)
                    {
                        T1Client.AddAudit2(
                            T12012Main.adClassTenOneterminalLoss,
                            localItem,
                            ProFileTL.OFDType.fdReal,
                            20);
                    }
                }
            }
        }

        /// <summary>
        /// Audits field 0 of each row whose R[0] class is not found by GetT1CCARate. The returned
        /// rate is discarded and only the found flag is used.
        /// </summary>
        public static void CalcTP1Audit_CCANoRate(T12012Client T1Client, Intuit.Tax.Engine.Group.TMultiExpanding TempTable)
        {
            int index, local_i;
            Intuit.Tax.Engine.Group.TExpandingGroup localTable;
            Intuit.Tax.Engine.Group.TSingleGroup localItem;
            bool localFound = false;
            for (index = TempTable.CopyCount - 1; index >= 0; index--)
            {
                localTable = TempTable[(Int16)index];

                for (local_i = localTable.GroupCount - 1; local_i >= 0; local_i--)
                {
                    localItem = localTable[local_i];

                    Intuit.Tax.Canada.T1.CommonAttachments.GetT1CCARate(localItem.R[0], ref localFound);
                    if (!(localFound))
                        T1Client.AddAudit2(T12012Main.adUnrecognizedCCAClass, localItem, ProFileTL.OFDType.fdReal, 0);
                }
            }
        }

        /// <summary>
        /// Checks every copy of Business. Each copy whose B[6] equals 2 gets an audit on its string
        /// field at Index.
        /// </summary>
        public static void CalcTP1Audit_ValidateRL15Links(T12012Client T1Client, Intuit.Tax.Engine.Group.TMultiSingle Business, int Index)
        {
            // Verify RL15 Links
            Intuit.Tax.Engine.Group.TSingleGroup localItem;
            for (int i = Business.CopyCount - 1; i >= 0; i--)
            {
                localItem = Business[(Int16)i];

                if (localItem.B[6] == 2)
                    T1Client.AddAudit2(
                        T12012Main.adInvalidRL15Link,
                        localItem,
                        ProFileTL.OFDType.fdString,
                        Index);
            }
        }

        /// <summary>
        /// Audits each SA transfer row with a positive R[1] and each TP1STransfer row with a
        /// positive R[0].
        /// </summary>
        public static void CalcTP1Audit_DoTP1SATransferTable(T12012Client T1Client)
        {
            for (int i = 0; i < T1Client.TP1SATransferTable.GroupCount; i++)
            {
                Intuit.Tax.Engine.Group.TSingleGroup localResult1 = T1Client.TP1SATransferTable[i];
                if (localResult1.R[1] > 0)
                    T1Client.AddAudit2(
                        T12012Main.adNotEligibleForCredits,
                        localResult1,
                        ProFileTL.OFDType.fdReal,
                        1);
            }

            // Transfer amounts exceed total for SA line
            bool TooMuchTransfered = (T1Client.TP1STransfer.SumSlips((short)0) > T1Client.TP1ScheduleS[7]);

            for (int i = 0; i < T1Client.TP1STransfer.GroupCount; i++)
            {
                Intuit.Tax.Engine.Group.TSingleGroup localTP1STransferItem = T1Client.TP1STransfer[i];
                if (localTP1STransferItem.R[0] > 0)
                    T1Client.AddAudit2(
                        T12012Main.adNotEligibleForCreditsDep,
                        localTP1STransferItem,
                        ProFileTL.OFDType.fdReal,
                        0);
                // attempted to transfer too much
                if (TooMuchTransfered)
                    T1Client.AddAudit2(
                        T12012Main.adTP1ScheduleSAmountsTransferredExceed,
                        localTP1STransferItem,
                        ProFileTL.OFDType.fdReal,
                        0);
            }
        }


        /// <summary>
        /// Logs a notice, then sets Debugging on changed, and on unChanged when it is not null, to
        /// the same condition.
        /// </summary>
        private static void SetDebug(Intuit.Tax.Engine.Client.TGPClient changed, Intuit.Tax.Engine.Client.TGPClient unChanged, bool condition)
        {
            LogProcedure("procedure DEPRECATED: SetDebug: GET RID OF THIS!");
            changed.Debugging = condition;
            if (unChanged != null)
            {
                unChanged.Debugging = condition;
            }
        }

        /// <summary>
        /// Inserts a new row before the first row whose SF[0] lacks any of the mode bits, so rows
        /// that carry mode stay together at the front. The new row is linked to slip, and AndOr is
        /// applied to each of its real, string and byte flags with an all-bits mask and mode.
        /// </summary>
        public static Intuit.Tax.Engine.Group.TSingleGroup LinkToNonEditDualTable
            (Intuit.Tax.Engine.Group.TSingleGroup slip, Intuit.Tax.Engine.Group.TExpandingGroup table, ProFileTL.Field.FieldFlags mode)
        {
            int i = 0;
            Intuit.Tax.Engine.Group.TSingleGroup r;
            // Find out where to insert a new item in the link table
            for (int upper = table.GroupCount - 1; i <= upper; i++)
                // search for where the bit is not set
                if ((table[i].SF[0] & mode) != mode)
                    break;

            // If every row already carries mode, i ends equal to GroupCount and the row is
            // appended at the end. Example: with rows 0 and 1 carrying mode and row 2 not, the new
            // row goes in at index 2.
            table.InsertGroup(i);
            r = table[i];

            // The link is added before the flags are set, and both act on the same inserted row r.
            slip.AddLink(r);

            // Build the Single Link Table for this FromTable
            for (i = 0; i < r.RealCount; i++)
            {
                r.AndOrRF(i, unchecked((ProFileTL.Field.FieldFlags)(-1)), mode);
            }
            for (i = 0; i < r.StringCount; i++)
            {
                r.AndOrSF(i, unchecked((ProFileTL.Field.FieldFlags)(-1)), mode);
            }
            for (i = 0; i < r.ByteCount; i++)
            {
                r.AndOrBF(i, unchecked((ProFileTL.Field.FieldFlags)(-1)), mode);
            }
            return r;
        }

        /// <summary>
        /// Inserts and links the new row exactly like the overload above, but sets mode only on the
        /// listed real, string and byte indexes. An empty array has upper bound -1, so no flags of
        /// that kind are set.
        /// </summary>
        public static Intuit.Tax.Engine.Group.TSingleGroup LinkToNonEditDualTable(
                Intuit.Tax.Engine.Group.TSingleGroup slip, Intuit.Tax.Engine.Group.TExpandingGroup table, int[] reals, int[] strings, int[] bytes, ProFileTL.Field.FieldFlags mode)
        {
            int i = 0;
            Intuit.Tax.Engine.Group.TSingleGroup r;
            // Find out where to insert a new item in the link table
            for (int upper = table.GroupCount - 1; i <= upper; i++)
                // search for where the bit is not set
                if ((table[i].SF[0] & mode) != mode)
                    break;

            table.InsertGroup(i);
            r = table[i];

            slip.AddLink(r);

            // Build the Single Link Table for this FromTable
            for (i = 0; i <= reals.GetUpperBound(0); i++)
                r.AndOrRF(reals[i], unchecked((ProFileTL.Field.FieldFlags)(-1)), mode);

            for (i = 0; i <= strings.GetUpperBound(0); i++)
                r.AndOrSF(strings[i], unchecked((ProFileTL.Field.FieldFlags)(-1)), mode);

            for (i = 0; i <= bytes.GetUpperBound(0); i++)
                r.AndOrBF(bytes[i], unchecked((ProFileTL.Field.FieldFlags)(-1)), mode);

            return r;
        }
    }
}

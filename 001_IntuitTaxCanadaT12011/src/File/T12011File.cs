/*
 * Manages a file that holds a client return and an optional spouse return, both of type
 * T12011Client. DoCouple makes the two partners' business and rental combinations line up one to
 * one, moves the spouse's dependant and medical rows to the client, and then calls
 * SynchronizeSpouse. DoUnCouple deletes business combinations whose first owner amount is zero and
 * marks dependant and tuition rows for forced change. The name, file-name and header members read
 * the same client and spouse fields to build display strings, suggested paths and header items.
 * DoCalculate locks or unlocks the one-pay fields of each partner before running
 * T12011Client.T1Calculate, and IsFamilyMember searches dependant tables to link other files.
 */
using System;

using System.IO;


using ProFileTL.Client;

using ProFileTL.FormSet;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.CarryForward;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.Module;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Calculator;
using Intuit.Tax.Engine.Group;

using ProFileTL.Module;
using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.File;

namespace Intuit.Tax.Canada.T12011.File {

	[Serializable]
public class T12011File : T1File {
		#region Constants

		/// <summary>
		/// Values of the file-naming radio option, read through T12011Module.FileNamingKey;
		/// SuggestFileName switches on them.
		/// </summary>
		public const int fnLong = 0;
		public const int fnLongWithSIN = 1;
		public const int fnShort = 2;
		public const int fnLongUsingBothSINS = 3;
		public const int fnClientReference = 4;

		#endregion Constants

		#region Constructors, Destructors, and Finalizers

		

		/// <summary>
		/// The flag goes to the base constructor and is also kept in SkipLicenseCheck.
		/// FFileIdentificationNumber starts empty, so the first read of FileIdentificationNumber
		/// decides through IsExpectedFileId whether to compute it.
		/// </summary>
		public T12011File(IGPModule module, bool skipLicenseCheck) : base(module, skipLicenseCheck) {
			SkipLicenseCheck = skipLicenseCheck;
			FFileIdentificationNumber = String.Empty;
		}
		#endregion Constructors, Destructors, and Finalizers

		#region Properties

		public bool SkipLicenseCheck {
			get;
			set;
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// The client number is narrowed to short when it is stored on the new client.
		/// </summary>
		protected override TGPClient NewGPClient(int clientNumber, TClientInformation clientInformation) {
			return new T12011Client(this, clientInformation
			) {
				ClientNumber = (short)clientNumber
			};
		}
		protected override ICalculator CreateNewCalculator() {
			return null;
		}
		/// <summary>
		/// ChangeMode is set to None on both partners first, so the flag edits and inserts below
		/// use that mode. SynchronizeSpouse runs last, after all tables have been rearranged.
		/// </summary>
		protected override void DoCouple() {
			T12011Client ClientData = (T12011Client) GPClient;
			T12011Client SpouseData = (T12011Client) Spouse;

			GPClient.ChangeMode = FieldFlags.None;
			SpouseData.ChangeMode = FieldFlags.None;

			SpouseData.T1Info.SetStringFlags(
				new int[] { 1, 2, 3, 4, 12 },
				FieldFlags.Inherited);
			SpouseData.T1Info.SetStringFlags(
				new int[] { 6, 7, 8, 9, 10, 11 },
				FieldFlags.Inherited | FieldFlags.ForceChange);
			SpouseData.T1Info.SetRealFlags(
				new int[] { 0, 3 },
				FieldFlags.Inherited);

			// Business
			DoCouple_CoupleBusiness(ClientData.T2042, SpouseData.T2042);
			DoCouple_CoupleBusiness(ClientData.T2121, SpouseData.T2121);
			DoCouple_CoupleBusiness(ClientData.T2125, SpouseData.T2125);
			DoCouple_CoupleBusiness(ClientData.T1164, SpouseData.T1164);

			// Rental
			int iCount = ClientData.T776.CountCombination();
			// The first loop inserts one combination into the spouse for each client combination,
			// at the front. The second loop covers the spouse's own combinations, which now start
			// at index iCount, and inserts a matching blank into the client. Both partners end
			// with the same count.
			int i;
			for (i = 0; i < iCount; i++) {
				SpouseData.T776.InsertCombination(i, FieldFlags.None, false);
			}
			iCount = SpouseData.T776.CountCombination();
			for (; i < iCount; i++) {
				SpouseData.T776.FlagCombination(i, FieldFlags.Inherited);
				ClientData.T776.InsertCombination(i, FieldFlags.None, false);
			}

			// Dependants
			i = 0;
			// A spouse dependant that matches a client dependant on S[1] and R[1] stays, and i
			// moves on. Any other row is transferred to the client table. i is not advanced after
			// a transfer, so the loop needs each transfer to shrink the spouse table.
			while (i < SpouseData.T1DependantTable.GroupCount) {
				if (DoCouple_MatchDependant(SpouseData.T1DependantTable[i].S[1],
						SpouseData.T1DependantTable[i].R[1])) {
					i++;
				} else {
					StructUtil.TransferGroup(SpouseData.T1DependantTable, i, ClientData.T1DependantTable);
				}
			}

			// Delete Bogus Rows
			TExpandingGroup ATable = ClientData.T1DependantTable;
			// The scan runs backwards so that DeleteGroup does not shift rows that have not been
			// checked yet.
			for (i = ATable.GroupCount - 1; i >= 0; i--) {
				if (ATable[i].IsEmptyExcludes(new int[] {
					23,
					38
				}, new int[0], new int[] {
					0,
					7,
					9
				})) {
					ATable.DeleteGroup(i);
				}
			}

			i = 0;
			// i stays at zero, so the loop keeps transferring the first spouse medical row until
			// the spouse table's GroupCount reaches zero.
			while (i < SpouseData.T1MedicalTableDependants.GroupCount) {
				StructUtil.TransferGroup(SpouseData.T1MedicalTableDependants, i, ClientData.T1MedicalTableDependants);
			}

			// Delete Bogus Rows
			ATable = ClientData.T1MedicalTableDependants;
			for (i = ATable.GroupCount - 1; i >= 0; i--) {
				if (ATable[i].IsEmptyExcludes(
					new int[] { },
					new int[] { 1 },
					new int[] { })) {
					ATable.DeleteGroup(i);
				}
			}
			if (SpouseData.TP1License) {
				SpouseData.TP1SAOtherTable.Clear();
				SpouseData.TP1SASummaryTable.Clear();
				SpouseData.TP1SASummaryBTable.Clear();
			}

			// The spouse takes the client's marital status only when the client's stored value is
			// above MarriedLivingWith. The MarriedLivingWith-to-Separated mapping is applied
			// before that test.
			MaritalStatus msClient = (MaritalStatus) ClientData.T1Info.B[10];
			if (msClient == MaritalStatus.MarriedLivingWith) {
				msClient = MaritalStatus.Separated;
			}

			if (ClientData.T1Info.PeekB(10) > (int) MaritalStatus.MarriedLivingWith) {
				SpouseData.T1.B[3] = Convert.ToByte(msClient);
				SpouseData.T1Info.B[10] = Convert.ToByte(msClient);
			}



			SynchronizeSpouse(TSynchronizeSpouseMode.Couple);
		}

		/// <summary>
		/// Returns true on the first client dependant whose S[1] equals Name under String.Compare,
		/// which is case-sensitive, and whose R[1] equals BirthDate exactly. The loop stops as soon
		/// as result is set.
		/// </summary>
		private bool DoCouple_MatchDependant(string Name, decimal BirthDate) {
			T12011Client ClientData = (T12011Client) GPClient;
			bool result = false;
			for (int i = 0; (i < ClientData.T1DependantTable.GroupCount) && !result; i++) {
				if ((String.Compare(Name, ClientData.T1DependantTable[i].S[1]) == 0) &&
					BirthDate == ClientData.T1DependantTable[i].R[1]) {
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Lines up the spouse's combinations with the client's, as the rental step does. Example:
		/// the client has 2 and the spouse has 1. The spouse gets 2 inserted, giving SpouseCount 3,
		/// and index 2 is then flagged Inherited in the spouse and inserted blank in the client.
		/// </summary>
		private void DoCouple_CoupleBusiness(TMultiSingle ClientBusiness, TMultiSingle SpouseBusiness) {
			int iCount = ClientBusiness.CountCombination();
			int i;
			for (i = 0; i < iCount; i++) {
				SpouseBusiness.InsertCombination(i, FieldFlags.None, false);
			}
			int SpouseCount = SpouseBusiness.CountCombination();

			for (; i < SpouseCount; i++) {
				SpouseBusiness.FlagCombination(i, FieldFlags.Inherited);
				ClientBusiness.InsertCombination(i, FieldFlags.None, false);
			}
			// Only the combinations the spouse brought in (indices iCount to SpouseCount-1) are
			// checked. When B[1] is 2, the linked spouse group's CopyNo picks the client group at
			// the same index. That group's BF[1] is made ReadOnly and the client's row i is linked
			// to it.
			for (i = iCount; i < SpouseCount; i++) {
				TSingleGroup SpouseGroup = SpouseBusiness[i];
				if (SpouseGroup.B[1] == 2) {
					TSingleGroup SpouseLinkedGroup = SpouseGroup.FindLinkSingle(SpouseBusiness);
					if (SpouseLinkedGroup != null) {
						int clientGroupIdx = SpouseLinkedGroup.CopyNo;
						TSingleGroup ClientLinkedGroup = ClientBusiness[clientGroupIdx];
						ClientLinkedGroup.BF[1] = ClientLinkedGroup.BF[1] | FieldFlags.ReadOnly;
						ClientBusiness[i].AddLink(ClientLinkedGroup);
					}
				}
			}
		}
		/// <summary>
		/// T776 is uncoupled here alongside the business forms, through the same owner-amount test.
		/// </summary>
		protected override void DoUnCouple() {
			T12011Client ClientData = (T12011Client) GPClient;
			// Business
			DoUnCouple_UnCoupleBusiness(ClientData.T776, ClientData.T776Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T2042, ClientData.T2042Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T2121, ClientData.T2121Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T2125, ClientData.T2125Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T1164, ClientData.T1164Owners);

			// Dependants
			for (int i = ClientData.T1DependantTable.GroupCount - 1; i >= 0; i--) {
				// Only rows with a non-empty S[1] or a non-zero R[1] get ForceChange added to real
				// fields 0 and 3. The ~FieldFlags.None mask keeps every existing flag.
				if (!String.IsNullOrEmpty(ClientData.T1DependantTable[i].S[1]) || (ClientData.T1DependantTable[i].R[1] != 0)) {
					ClientData.T1DependantTable[i].AndOrRFList(
					new[] { 0, 3 },
					~FieldFlags.None, FieldFlags.ForceChange);
				}
			}

			DoUnCouple_TuitionTable(ClientData.T1DisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.T1TuitionEducationTable);
			DoUnCouple_TuitionTable(ClientData.BCCreditsDisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.BCCreditsTuitionEducationTable);
			DoUnCouple_TuitionTable(ClientData.ABCreditsDisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.ABCreditsTuitionEducationTable);
			DoUnCouple_TuitionTable(ClientData.SKCreditsDisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.SKCreditsTuitionEducationTable);
			DoUnCouple_TuitionTable(ClientData.ONCreditsDisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.ONCreditsTuitionEducationTable);
			DoUnCouple_TuitionTable(ClientData.NSCreditsDisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.NSCreditsTuitionEducationTable);
			DoUnCouple_TuitionTable(ClientData.NFCreditsDisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.NFCreditsTuitionEducationTable);
			DoUnCouple_TuitionTable(ClientData.PECreditsDisabilityTransferTable);
			DoUnCouple_TuitionTable(ClientData.PECreditsTuitionEducationTable);

			// TP1TaxSummary is emptied once the per-table flag updates are done.
			ClientData.TP1TaxSummary.Clear();
		}

		/// <summary>
		/// Deletes each combination whose owner table's first row has R[0] equal to 0 and keeps the
		/// rest. After a delete, iCount drops and i is not advanced, so the next combination is
		/// tested at the same index. Example: owner amounts 50, 0, 0, 100 leave the combinations
		/// with 50 and 100.
		/// </summary>
		private void DoUnCouple_UnCoupleBusiness(TMultiSingle Business, TMultiExpanding BusinessOwners) {
			int iCount = Business.CountCombination();
			int i = 0;
			while (i < iCount && BusinessOwners[i][0].R[0] != 0) {
				i++;
			}
			while (i < iCount) {
				Business.DeleteCombination(i);
				iCount--;
				while (i < iCount && BusinessOwners[i][0].R[0] != 0) {
					i++;
				}
			}
		}

		/// <summary>
		/// Adds ForceChange to real field 2 of each row without clearing any existing flag.
		/// </summary>
		private void DoUnCouple_TuitionTable(TExpandingGroup ATable) {
			for (int i = ATable.GroupCount - 1; i >= 0; i--) {
				ATable[i].AndOrRF(2, ~FieldFlags.None, FieldFlags.ForceChange);
			}
		}
		#endregion Methods

		#region File Management
		/// <summary>
		/// The correct file id.
		/// </summary>

		protected override string CorrectFileID {
			get {
				return T12011Module.T12011FileID;
			}
		}

		/// <summary>
		/// The correct calculation version.
		/// </summary>

		protected override int CorrectCalculationVersion {
			get {
				return T12011Module.T12011CalculationVersion;
			}
		}

		public override string FileIdentificationNumber
		{
			get
			{
				// A cached value that IsExpectedFileId accepts for the file extension is returned
				// unchanged. Otherwise the value is recomputed from T1Info S[3], S[4] and S[1] and
				// cached.
				if (TGPFile.IsExpectedFileId(FFileIdentificationNumber, T12011Module.T12011FileExtension)) {
				return FFileIdentificationNumber;
			}
			FFileIdentificationNumber = TGPFile.CalculateFileIdentificationNumber(FFileIdentificationNumber, ((T12011Client) GPClient).T1Info.S[3], ((T12011Client) GPClient).T1Info.S[4], ((T12011Client) GPClient).T1Info.S[1], T12011Module.T12011FileExtension);
			return FFileIdentificationNumber;
			}
			set
			{ 
				// The assigned value is not stored as given. It is passed through
				// CalculateFileIdentificationNumber with the same client fields.
				FFileIdentificationNumber = TGPFile.CalculateFileIdentificationNumber(value, ((T12011Client)GPClient).T1Info.S[3], ((T12011Client)GPClient).T1Info.S[4], ((T12011Client)GPClient).T1Info.S[1], T12011Module.T12011FileExtension);
			}
		}

		/// <summary>
		/// The friendly names.
		/// </summary>

		public override String FriendlyNames
		{
			get
			{
				T12011Client ClientData = (T12011Client) GPClient;

				T12011Client ASpouseData = (T12011Client) GPSpouse;

				String Result = String.Empty;

				if (ASpouseData != null) {
					// If the spouse's T1Info.S[2], with punctuation stripped, equals "mr" under a
					// case-sensitive compare, the spouse is named first. Without a spouse, only
					// the client's T1 S[1] and S[2] are joined and trimmed.
					if (String.Compare(StrUtil.StripPunctuation(ASpouseData.T1Info.S[2]), "mr") == 0) {
						Result = FriendlyNames_Names(ASpouseData, ClientData);
					} else {
						Result = FriendlyNames_Names(ClientData, ASpouseData);
					}
				} else {
					Result = (ClientData.T1.S[1] + " " + ClientData.T1.S[2]).Trim();
				}
				return Result;
			}
		}
		/// <summary>
		/// When the surnames match or the second surname is empty, the first names are joined with
		/// the language set's "and" string and the first partner's surname is added once. The
		/// second first name is dropped only when it is empty and the first is not. Different
		/// surnames give two full names joined by "and".
		/// </summary>
		private string FriendlyNames_Names(T12011Client AGPClient, T12011Client ASpouseData) {
			string sAnd = AGPClient.GPLanguageSet.Strings[T12011Main.mstAnd];

			string Space1 = String.Empty;
			string Result = String.Empty;

			if ((String.Compare(AGPClient.T1.S[2], ASpouseData.T1.S[2]) == 0) || (String.IsNullOrEmpty(ASpouseData.T1.S[2]))) {
				if (!String.IsNullOrEmpty(AGPClient.T1.S[1]) && String.IsNullOrEmpty(ASpouseData.T1.S[1])) {
					Space1 = AGPClient.T1.S[1];
				} else {
					Space1 = AGPClient.T1.S[1] + sAnd + ASpouseData.T1.S[1];
				}
				Result = (Space1 + " " + AGPClient.T1.S[2]).Trim();
			} else {
				Result = (AGPClient.T1.S[1] + " " + AGPClient.T1.S[2]).Trim() +	sAnd + (ASpouseData.T1.S[1] + " " + ASpouseData.T1.S[2]).Trim();
			}
			return Result;
		}

		/// <summary>
		/// The client names.
		/// </summary>

		public override String ClientNames
		{
			get
			{
				// Passes false, so no deceased, bankruptcy or next-year markers are added.
				return GetClientNamesPrimative(false);
			}
		}
		/// <summary>
		/// Follows the same surname rule as FriendlyNames_Names but uses Spouse and FGPFormSet
		/// strings, and fills empty names with "&lt;NoName&gt;" through MakeName. When the surnames
		/// match, both first names are used only if both are non-empty. Otherwise only the client's
		/// first name appears.
		/// </summary>
		private String GetClientNamesPrimative(bool DeceasedIndicator) {
			T12011Client ClientData = (T12011Client) GPClient;

			T12011Client SpouseData = (T12011Client) Spouse;

			String Space1 = String.Empty;
			String Result = String.Empty;

			if (SpouseData != null) {
				if (String.Compare(ClientData.T1.S[2], SpouseData.T1.S[2]) == 0 ||
					(SpouseData.T1.S[2] == String.Empty)) {
					if (!String.IsNullOrEmpty(ClientData.T1.S[1]) && !String.IsNullOrEmpty(SpouseData.T1.S[1])) {
						Space1 = ClientData.T1.S[1] + GetClientNamesPrimative_Indicator(ClientData, ref DeceasedIndicator) + FGPFormSet.Strings[T12011Main.mstAnd] + SpouseData.T1.S[1] + GetClientNamesPrimative_Indicator(SpouseData, ref DeceasedIndicator);
					} else {
						Space1 = ClientData.T1.S[1] + GetClientNamesPrimative_Indicator(ClientData, ref DeceasedIndicator);
					}
					Result = StrUtil.MakeName(ClientData.T1.S[2], Space1, "", "<NoName>");
				} else {
					Result = StrUtil.MakeName(ClientData.T1.S[2], ClientData.T1.S[1], "", "<NoName>") + GetClientNamesPrimative_Indicator(ClientData, ref DeceasedIndicator) + FGPFormSet.Strings[T12011Main.mstAnd] + StrUtil.MakeName(SpouseData.T1.S[2], SpouseData.T1.S[1], "", "<NoName>") + GetClientNamesPrimative_Indicator(SpouseData, ref DeceasedIndicator);
				}
			} else {
				Result = StrUtil.MakeName(ClientData.T1.S[2], ClientData.T1.S[1], "", "<NoName>") + GetClientNamesPrimative_Indicator(ClientData, ref DeceasedIndicator);
			}

			return Result;
		}
		private string GetClientNamesPrimative_Indicator(T12011Client T1Client, ref bool DeceasedIndicator) {
			string Result = string.Empty;
			// With the flag off, this helper always returns an empty string. With it on, it builds
			// " (D)" when T1Info[4] is positive, then appends the bankruptcy text for B[1] values
			// 1 to 4 and the next-tax-year text formatted with the current tax year.
			if (DeceasedIndicator) {
				if (T1Client.T1Info[4] > 0) {
					Result = " (D)";
				} else {
					Result = "";
				}

				if (T1Client.Bankrupt[1] > 0) {
					switch (T1Client.Bankrupt.B[1]) {
						case 1: Result += T1Client.ResourceStrings[T12011Main.mstPreBankruptcy]; break;
						case 2: Result += T1Client.ResourceStrings[T12011Main.mstPostBankruptcy]; break;
						case 3: Result += T1Client.ResourceStrings[T12011Main.mstBankrupt]; break;
						case 4: Result += T1Client.ResourceStrings[T12011Main.mstBankrupt1503]; break;
					}
				}
				if (T1Client.T1Info.B[33] > 0) {
					Result += string.Format(T1Client.ResourceStrings[T12011Main.mstNextTaxYear], TaxYearConstants.CurrentYearTaxConstants.TaxYear);
				}
			}
			return Result;

		}

		#region Flag & Program Management
		/// <summary>
		/// Gets the max returns.
		/// </summary>
		public override int MaxReturns {
			get {
				// The client and at most one spouse.
				return 2;
			}
		}

		/// <summary>
		/// The zero file.
		/// </summary>

		public override void Initialize() {
			// Defaults are written after base.Initialize, with ChangeMode set to None. ChangeMode
			// is then set to Inherited, not restored to its earlier value.
			base.Initialize();

			T12011Client ClientData = (T12011Client) GPClient;
			ClientData.ChangeMode = FieldFlags.None;
			ClientData.MB479.B[1] = (byte) 1;
			ClientData.GST.B[0] = (byte) 1;
			ClientData.T1ChildTaxBenefit.B[0] = (byte) 1;
			ClientData.T1ChildTaxBenefit.B[1] = (byte) 1;
			ClientData.Schedule6.B[3] = (byte) 1;
			ClientData.ChangeMode = FieldFlags.Inherited;
		}

		private static void LockUnlockOnePayFields(TGPClient AGPClient, TGPClient AGPSpouse) {
			// AndOrSF with ~ReadOnly and None clears ReadOnly; ~None and ReadOnly sets it. The
			// fields stay editable for a premier module license or a client not one-pay upgraded,
			// and are locked otherwise. The partner's T1Info S[21] and T1 S[11] follow the same
			// choice.
			if (AGPClient.GPFormSet.ModuleLicense.IsPremier || !AGPClient.ClientLicense.IsOnePayUpgraded) {
				((T12011Client) AGPClient).T1Info.AndOrSF(1,
					~FieldFlags.ReadOnly, FieldFlags.None);
				((T12011Client) AGPClient).T1.AndOrSF(10,
					~FieldFlags.ReadOnly, FieldFlags.None);
				if (AGPSpouse != null) {
					((T12011Client)AGPSpouse).T1Info.AndOrSF(21, ~FieldFlags.ReadOnly, FieldFlags.None);
					((T12011Client)AGPSpouse).T1.AndOrSF(11, ~FieldFlags.ReadOnly, FieldFlags.None);
				}
			} else {
				((T12011Client) AGPClient).T1Info.AndOrSF(1,
					~FieldFlags.None, FieldFlags.ReadOnly); // Can't Assign
				((T12011Client) AGPClient).T1.AndOrSF(10,
					~FieldFlags.None, FieldFlags.ReadOnly); // Can't Assign
				if (AGPSpouse != null) {
					((T12011Client)AGPSpouse).T1Info.AndOrSF(21, ~FieldFlags.None, FieldFlags.ReadOnly); // Can't Assign
					((T12011Client)AGPSpouse).T1.AndOrSF(11, ~FieldFlags.None, FieldFlags.ReadOnly); // Can't Assign
				}
			}

			// Without a spouse, the client's own T1Info S[21] and T1 S[11] are always unlocked,
			// whatever the license.
			if (AGPSpouse == null) {
				((T12011Client)AGPClient).T1Info.AndOrSF(21,
					~FieldFlags.ReadOnly, FieldFlags.None);
				((T12011Client)AGPClient).T1.AndOrSF(11,
					~FieldFlags.ReadOnly, FieldFlags.None);
			}
		}

		/// <summary>
		/// Do Calculate
		/// </summary>
		public override void DoCalculate(uint Phases, IFamilyFileList FamilyFileList) {
			// The locking runs for both partners with their roles swapped, before the shared
			// calculation starts.
			LockUnlockOnePayFields(GPClient, GPSpouse);

			if (GPSpouse != null) {
				LockUnlockOnePayFields(GPSpouse, GPClient);
			}
			T12011Client.T1Calculate(this, Phases, FamilyFileList, true);
		}
		#endregion Flag & Program Management

		#region Family Relationship	Management
		/// <summary>
		/// The spouse's dependant table is searched instead of the parent's when a spouse exists
		/// and that table's Changes include Inherited. Rows are scanned from the end, so the last
		/// matching row wins and its index goes into position.
		/// </summary>
		private static bool IsDependant(T12011Client AParent, T12011Client AChild, ref int position) {
			TExpandingGroup Table;
			if ((AParent.Spouse != null) && ((((T12011Client) AParent.Spouse).T1DependantTable.Changes & FieldFlags.Inherited) != 0)) {
				Table = ((T12011Client) AParent.Spouse).T1DependantTable;
			} else {
				Table = AParent.T1DependantTable;
			}

			for (int i = Table.GroupCount - 1; i >= 0; i--) {
				TExpandingGroupRow ARow = Table[i];
				// A row with S[0] set matches on S[0] alone against the child's T1Info.S[1].
				// Otherwise the row needs a non-empty S[1] and a non-zero value 1, both equal to
				// the child's T1Info S[3] and value 3. String compares ignore case.
				if (!string.IsNullOrEmpty(ARow.S[0])) {
					if (String.Compare(ARow.S[0], AChild.T1Info.S[1], true) == 0) {
						position = i;

						return true;
					}
				} else {
					if ((!string.IsNullOrEmpty(ARow.S[1])) && (ARow[1] != 0)) {
						if ((String.Compare(ARow.S[1], AChild.T1Info.S[3], true) == 0) &&
							(ARow[1] == AChild.T1Info[3])) {
							position = i;

							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The is family member.
		/// </summary>
		/// <param name="file">
		/// The file.
		/// </param>
		/// <param name="fileRelationship">
		/// The file relationship.
		/// </param>
		/// <param name="position">
		/// The position.
		/// </param>
		/// <returns>
		/// The is family member.
		/// </returns>
		public override bool IsFamilyMember(IGPFile file, FileRelationship fileRelationship, ref int position) {
			// position stays -1 unless a dependant row matches. A file compared with itself counts
			// only as a Parent relationship.
			position = -1;
			if (this == file) {
				return (fileRelationship == FileRelationship.Parent);
			} else {
				if ((GPFormSet != file.GPFormSet) ||
					(!GPFormSet.Get_GeneralOptionCheckBox(StructUtil.ModuleOptionsKey_AllowFamilyLinking))) {
					return false;
				} else {
					// The other file's client is tested as a dependant of this client, then the
					// other file's spouse. For a Parent relationship, this client and then this
					// spouse are tested as dependants of the other file's client.
					bool result = IsDependant((T12011Client) GPClient, (T12011Client) file.ClientInterface.ObjectPointer, ref position);

					if (!result && (file.SpouseInterface != null)) {
						result = IsDependant((T12011Client) GPClient, (T12011Client) file.SpouseInterface.ObjectPointer, ref position);
					}

					if (!result && (fileRelationship == FileRelationship.Parent)) {
						result = IsDependant((T12011Client) file.ClientInterface.ObjectPointer, (T12011Client) GPClient, ref position);
						if (!result && (GPSpouse != null)) {
							result = IsDependant((T12011Client) file.ClientInterface.ObjectPointer, (T12011Client) GPSpouse, ref position);
						}
					}
					return result;
				}
			}
		}
		#endregion Family Relationship	Management

		/// <summary>
		/// Converts from one Release to the next until the file version is the same as the 
		///		current release.
		/// </summary>
		/// <param name="client"></param>
		/// <param name="spouse"></param>
		/// <param name="CalculationVersion"></param>
		private static void ConvertIt(T12011Client client, T12011Client spouse, int CalculationVersion, bool isTaxPayer)
		{
		}

		/// <summary>
		///    Determines whether the file has to upgraded. This per file per year would be the first place to look.
		/// </summary>

		protected override void ConvertFileVersion() {
			// Runs only when the stored calculation version is older. With a spouse, each partner
			// is converted in turn, with the client passed isTaxPayer true.
			if (CalculationVersion < CorrectCalculationVersion) {
				if (GPSpouse != null) {
					ConvertIt((T12011Client) GPClient, (T12011Client) GPSpouse, CalculationVersion, true);
					ConvertIt((T12011Client) GPSpouse, (T12011Client) GPClient, CalculationVersion, false);
				} else {
					ConvertIt((T12011Client) GPClient, null, CalculationVersion, false);
				}
			}
		}
		protected override void SynchronizeSpouse(TSynchronizeSpouseMode synchronizeSpouseMode) {
			// The base synchronization runs first. The status copy happens only in Synchronize
			// mode, so DoCouple sets the spouse's status itself before calling here.
			base.SynchronizeSpouse(synchronizeSpouseMode);

			// Make sure they both have the same martial status
			if (synchronizeSpouseMode == TSynchronizeSpouseMode.Synchronize && Spouse != null) {
				MaritalStatus ms = (MaritalStatus) ((T12011Client) GPClient).T1Info.B[10];

				// MarriedLivingWith is stored on the spouse as Separated; any other status is
				// copied unchanged into T1.B[3] and T1Info.B[10].
				if (ms == MaritalStatus.MarriedLivingWith) {
					ms = MaritalStatus.Separated;
				}
				((T12011Client) Spouse).T1.B[3] = (byte) ms;
				((T12011Client) Spouse).T1Info.B[10] = (byte) ms;
			}
		}
		#endregion File Management

		/// <summary>
		/// The get client info items.
		/// </summary>
		/// <param name="client">
		/// The client.
		/// </param>
		private static void GetClientInfoItems(TGPClient client) {
			var clientData = ((T12011Client)client);
			// Fills numbered header items from the client's fields; the item numbers and field
			// indexes are kept as given.
			client.ClientInfoItem(79).AsString = StrUtil.MakeName(clientData.T1Info.S[4], clientData.T1Info.S[3], string.Empty, string.Empty);
			client.ClientInfoItem(11).AsString = clientData.T1Info.S[1];
			client.ClientInfoItem(41).AsString = clientData.T1Info.S[2];

			client.ClientInfoItem(2).AsString = clientData.T1Info.S[3];
			client.ClientInfoItem(1).AsString = clientData.T1Info.S[4];

			// The ", " separator is added only when both S[5] and S[7] are set. Otherwise
			// whichever is present is used alone.
			if (!string.IsNullOrEmpty(clientData.T1Info.S[5]) && !string.IsNullOrEmpty(clientData.T1Info.S[7])) {
				client.ClientInfoItem(43).AsString = clientData.T1Info.S[5] + ", " + clientData.T1Info.S[7];
			} else {
				client.ClientInfoItem(43).AsString = clientData.T1Info.S[5] + clientData.T1Info.S[7];
			}

			client.ClientInfoItem(44).AsString = clientData.T1Info.S[49];
			client.ClientInfoItem(45).AsString = clientData.T1Info.S[8];
			// The stored province value is converted to its abbreviation before display.
			client.ClientInfoItem(46).AsString = T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(clientData.T1Info.S[9]);
			client.ClientInfoItem(47).AsString = clientData.T1Info.FormatS[10];
			client.ClientInfoItem(49).AsString = clientData.T1Info.FormatS[11];

			// This item always gets the same fixed year value, whatever the return's data.
			client.ClientInfoItem(36).AsInteger = 2011;

			client.ClientInfoItem(65).AsInteger = clientData.T1Info.B[23];

			client.ClientInfoItem(60).AsString = clientData.T1Info.FormatS[35];
			client.ClientInfoItem(61).AsString = clientData.T1Info.FormatS[36];
			client.ClientInfoItem(66).AsString = clientData.T1Info.FormatS[34];
			client.ClientInfoItem(67).AsString = clientData.T1Info.S[37];
			client.ClientInfoItem(68).AsString = clientData.T1Info.S[38];

			client.ClientInfoItem(50).AsTDateTime = clientData.T1Info[3];
			client.ClientInfoItem(10).AsString = clientData.T1Info.S[13];
			client.ClientInfoItem(9).AsString = clientData.T1Info.S[14];

			client.ClientInfoItem(69).AsInteger = clientData.T1.B[1];
			client.ClientInfoItem(70).AsTDateTime = clientData.T1[6];
		}

		/// <summary>
		/// The update header.
		/// </summary>
		/// <param name="familyFileList">
		/// The family file list.
		/// </param>
		public override void UpdateHeader(IFamilyFileList familyFileList) {
			// Header items are refreshed after the base header update, first for the client and
			// then for the spouse.
			base.UpdateHeader(familyFileList);

			if (GPClient != null) {
				GetClientInfoItems(GPClient);
			}
			if (Spouse != null) {
				GetClientInfoItems(GPSpouse);
			}
		}

		/// <summary>
		/// The anonymize file.
		/// </summary>
		protected void AnonymizeFile() {
			// SIN
			((T12011Client) GPClient).T1Info.S[0] = "111111118";
			((T12011Client) GPClient).T1.S[10] = "111111118";

			// Recalculating after the SIN fields are overwritten lets the dependent values follow
			// the new SIN.
			GPClient.Calculate();
		}

		/// <summary>
		/// General action.
		/// </summary>
		/// <param name="genericActionType">
		/// Type of the generic action.
		/// </param>
		/// <param name="Parameters">
		/// The parameters.
		/// </param>
		/// <returns>
		/// The generic action.
		/// </returns>
		public override object GenericAction(GenericActionType genericActionType, object Parameters) {
			// Any exception thrown while anonymizing is discarded. Other action types do nothing,
			// and the result is always null.
			try {
				if (genericActionType == GenericActionType.Anonymize) {
					AnonymizeFile();
				}
			} catch (Exception) {
				// ignored
			}
			return null;
		}

		private string SuggestFileName_ClientSINs_Indicator(TGPClient gpClient, bool deceasedIndicator) {
			string result = "";

			// Unlike the client-name marker, this one has no leading space and includes no
			// bankruptcy or next-year text.
			if (deceasedIndicator) {
				if (((T12011Client)gpClient).T1Info[4] > 0) {
					result = "(D)";
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the client's SIN, joined with the spouse's SIN when there is a spouse.
		/// </summary>
		/// <returns></returns>
		private string SuggestFileName_ClientSINs(bool deceasedIndicator, bool bracket)
		{
			T12011Client SpouseData = (T12011Client) Spouse;
			T12011Client ClientData = (T12011Client) GPClient;

			// Spaces are stripped from each SIN. The hyphen is added only when both parts are
			// non-empty, and the bracket form " (...)" only when the result is non-empty. Example:
			// parts A and B give " (A-B)".
			string result = StrUtil.StripSpaces(ClientData.T1.S[10]) + SuggestFileName_ClientSINs_Indicator(ClientData, deceasedIndicator);
			if (SpouseData != null) {
				string s = StrUtil.StripSpaces(SpouseData.T1.S[10]) + SuggestFileName_ClientSINs_Indicator(SpouseData, deceasedIndicator);
				if (!String.IsNullOrEmpty(result) && !String.IsNullOrEmpty(s)) {
					result += "-";
				}
				result += s;
			}
			if (bracket && !String.IsNullOrEmpty(result)) {
				result = " (" + result + ")";
			}
			return result;
		}


		public override String SuggestFileName
		{
			get
			{
				// filename based on user settings
				String Result = "";
				// A file that already has a name keeps it, and no directory or extension is added.
				// Otherwise a name is built from the naming option and then given the file
				// directory and extension.
				if (!string.IsNullOrEmpty(FileName)) {
					Result = FileName;
				} else {
					if (GPClient == null) {
						Result = "NoName";
					} else {
						switch (GPFormSet.Get_GeneralOptionRadio(T12011Module.FileNamingKey)) {
							case fnLong:{
								Result = StrUtil.ValidFileName(GetClientNamesPrimative(true));
								break;
							}
							case fnLongWithSIN: {
								Result = StrUtil.ValidFileName(GetClientNamesPrimative(true)) + SuggestFileName_ClientSINs(false, true);
								break;
							}
							case fnShort: {
								// The space-stripped SIN is cut to its first 8 characters.
								// Example: a 9-character SIN keeps its first 8. With no SIN, a
								// unique sequential name from the "T1-#####" pattern in the file
								// directory is used instead.
								Result = StrUtil.StripSpaces(((T12011Client) GPClient).T1.S[10]);
								if (string.IsNullOrEmpty(Result)) {
									Result = Path.GetFileName(WinUtil.UniqueSequentialFileName(GPFileDirectory.GetFileDirectory(false), "T1-#####" + FileExtension, "", null));
								} else if (Result.Length > 8) {
									Result = Result.Substring(0, 8);
								}
								break;
							}

							case fnLongUsingBothSINS:
							{

								Result = SuggestFileName_ClientSINs(true, false);
								
								if (String.IsNullOrEmpty(Result)) {
									Result = "NoName";
								}

								break;
							}

							case fnClientReference:
							{
								// Reads the field by its path string through get_Field and falls
								// back to "NoName" when it is empty.
								Result = GPClient.get_Field("T1Info.s[38]").ToString();
								if (String.IsNullOrEmpty(Result)) {
									Result = "NoName";
								}

								break;
							}
							// An unknown option leaves Result empty, so only the directory and
							// extension are applied below.
							default:
							{
								break;
							}
						}
					}

					if (GPFileDirectory != null)
					{
						// The directory is taken from GPFileDirectory when one exists, and the
						// extension is replaced with this file type's extension.
						Result = FileUtil.IncludeTrailingPathSeparator(GPFileDirectory.GetFileDirectory(false)) + StrUtil.ChangeFileExt(Result, FileExtension);
					}
					else
					{
						Result = StrUtil.ChangeFileExt(Result, FileExtension);
					}
				}
				return Result;
			}
		}
		protected override void DoCarryForward(IGPFile ACarryForwardFile) {
			// Carry-forward values come from the given prior file first. Then, if the
			// same-location option is set, the file name becomes the prior file's name with this
			// file's extension.
			T12010ProfileCarryForward.CalcCarryForward(this, ACarryForwardFile);

			if (GPFormSet!=null&&GPFormSet.Get_GeneralOptionCheckBox(StructUtil.ModuleOptionsKey_CarryforwardToSameLocation)) {
				FFileName = Path.ChangeExtension(((IGPFileHeader) ACarryForwardFile).FileName, FileExtension);
			}
		}

		public override void ReadHeader(IGPBinaryReader binaryReader, IGPFormSet formSet, string ACorrectFileID,bool ATemplate)
		{
			base.ReadHeader(binaryReader, formSet, ACorrectFileID, ATemplate);

			// The version is changed only after the base header has been read, so later code sees
			// 307.
			if (FileVersion == 306) // adjust for pre-release difference
			{
				FileVersion = 307;
			}
		}

		/// <summary>
		/// Both members only delegate to the base class.
		/// </summary>
		public override void ReadFromTCS() { base.ReadFromTCS(); }
		public override void WriteToTCS() { base.WriteToTCS(); }
	}
}

using System;

using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.CarryForward;
using Intuit.Tax.Canada.T12012.Module;

using Intuit.Tax.Engine.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Calculator;
using Intuit.Tax.Engine.Group;

using ProFileTL.Client;
using ProFileTL.Module;
using ProFileTL.Group;
using ProFileTL.Field;
using ProFileTL.File;

namespace Intuit.Tax.Canada.T12012.File {

	/// <summary>
	/// The 2012 family file: the client's return and, once coupled, the spouse's.
	/// </summary>
	[Serializable]
	public class T12012File : T1File {
		public T12012File(IGPModule module, bool skipLicenseCheck) : base(module, skipLicenseCheck) {
			SkipLicenseCheck = skipLicenseCheck;
			FFileIdentificationNumber = String.Empty;
		}

		public bool SkipLicenseCheck {
			get;
			set;
		}

		protected override TGPClient NewGPClient(int clientNumber, TClientInformation clientInformation) {
			return new T12012Client(this, clientInformation) {
				ClientNumber = (short)clientNumber
			};
		}

		protected override ICalculator CreateNewCalculator() {
			return null;
		}

		protected override void DoCouple() {
			T12012Client ClientData = (T12012Client) GPClient;
			T12012Client SpouseData = (T12012Client) Spouse;

			// All writes made during coupling use ChangeMode None on both returns.
			GPClient.ChangeMode = FieldFlags.None;
			SpouseData.ChangeMode = FieldFlags.None;

			// The spouse's identity fields are inherited from the client's file.
			SpouseData.T1Info.SetStringFlags(new int[] { 1, 2, 3, 4, 12 }, FieldFlags.Inherited);
			SpouseData.T1Info.SetStringFlags(new int[] { 6, 7, 8, 9, 10, 11 }, FieldFlags.Inherited | FieldFlags.ForceChange);
			SpouseData.T1Info.SetRealFlags(new int[] { 0, 3 }, FieldFlags.Inherited);

			// Business and rental statements: both lists get the same rows, in the same order.
			DoCouple_CoupleBusiness(ClientData.T2042, SpouseData.T2042);
			DoCouple_CoupleBusiness(ClientData.T2121, SpouseData.T2121);
			DoCouple_CoupleBusiness(ClientData.T2125, SpouseData.T2125);
			DoCouple_CoupleBusiness(ClientData.T1164, SpouseData.T1164);

			// Rentals: the same padding, with no shared statements.
			int iCount = ClientData.T776.CountCombination();
			int i;
			for (i = 0; i < iCount; i++) {
				SpouseData.T776.InsertCombination(i, FieldFlags.None, false);
			}
			iCount = SpouseData.T776.CountCombination();
			for (; i < iCount; i++) {
				SpouseData.T776.FlagCombination(i, FieldFlags.Inherited);
				ClientData.T776.InsertCombination(i, FieldFlags.None, false);
			}

			// Dependants: a spouse dependant the client does not hold moves to the client.
			i = 0;
			// i advances only on a match. A transfer takes the row out of the spouse table, so the
			// next row slides into i. The medical loop's GroupCount > 0 test relies on the same
			// removal.
			while (i < SpouseData.T1DependantTable.GroupCount) {
				if (DoCouple_MatchDependant(SpouseData.T1DependantTable[i].S[1], SpouseData.T1DependantTable[i].R[1])) {
					i++;
				} else {
					StructUtil.TransferGroup(SpouseData.T1DependantTable, i, ClientData.T1DependantTable);
				}
			}
			TExpandingGroup ATable = ClientData.T1DependantTable;
			// The loop runs backwards so that a deletion does not shift rows still to be visited.
			// Rows that are empty apart from the excluded fields are dropped, including rows just
			// moved from the spouse.
			for (i = ATable.GroupCount - 1; i >= 0; i--) {
				if (ATable[i].IsEmptyExcludes(new int[] { 23, 38 }, new int[0], new int[] { 0, 7, 9 })) {
					ATable.DeleteGroup(i);
				}
			}

			while (SpouseData.T1MedicalTableDependants.GroupCount > 0) {
				StructUtil.TransferGroup(SpouseData.T1MedicalTableDependants, 0, ClientData.T1MedicalTableDependants);
			}
			ATable = ClientData.T1MedicalTableDependants;
			for (i = ATable.GroupCount - 1; i >= 0; i--) {
				if (ATable[i].IsEmptyExcludes(new int[] { }, new int[] { 1 }, new int[] { })) {
					ATable.DeleteGroup(i);
				}
			}
			// The spouse's TP1 Schedule A tables are emptied only when the spouse holds a TP1
			// licence.
			if (SpouseData.TP1License) {
				SpouseData.TP1SAOtherTable.Clear();
				SpouseData.TP1SASummaryTable.Clear();
				SpouseData.TP1SASummaryBTable.Clear();
			}

			// The client's MarriedLivingWith is given to the spouse as Separated.
			MaritalStatus msClient = (MaritalStatus) ClientData.T1Info.B[10];
			if (msClient == MaritalStatus.MarriedLivingWith) {
				msClient = MaritalStatus.Separated;
			}
			// Only a status numbered above MarriedLivingWith is written to the spouse, into both
			// T1 B[3] and T1Info B[10].
			if (ClientData.T1Info.PeekB(10) > (int) MaritalStatus.MarriedLivingWith) {
				SpouseData.T1.B[3] = Convert.ToByte(msClient);
				SpouseData.T1Info.B[10] = Convert.ToByte(msClient);
			}

			// This runs last, after the rows, dependants and status are in place.
			SynchronizeSpouse(TSynchronizeSpouseMode.Couple);
		}

		private bool DoCouple_MatchDependant(string Name, decimal BirthDate) {
			T12012Client ClientData = (T12012Client) GPClient;
			for (int i = 0; i < ClientData.T1DependantTable.GroupCount; i++) {
				// A dependant matches only when the name is the same under String.Compare
				// (case-sensitive and culture-aware) and the birth date in R[1] is also the same.
				if (String.Compare(Name, ClientData.T1DependantTable[i].S[1]) == 0 && BirthDate == ClientData.T1DependantTable[i].R[1]) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// This pads both lists so that the client's rows come first and the spouse's after, at the
		/// same indexes. For example, with 2 client rows and 3 spouse rows, the spouse gets blanks
		/// at 0 and 1, and its own rows move to 2..4 and are flagged Inherited. The client then
		/// gets blanks at 2..4, so both lists end with 5 rows.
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
			// A spouse statement shared with the client (B[1] = 2) links the client's copy, made read-only.
			for (i = iCount; i < SpouseCount; i++) {
				TSingleGroup SpouseGroup = SpouseBusiness[i];
				if (SpouseGroup.B[1] == 2) {
					TSingleGroup SpouseLinkedGroup = SpouseGroup.FindLinkSingle(SpouseBusiness);
					if (SpouseLinkedGroup != null) {
						// CopyNo is the linked row's index in the spouse list. Because of the
						// padding above, the same index names the matching row in the client list.
						TSingleGroup ClientLinkedGroup = ClientBusiness[SpouseLinkedGroup.CopyNo];
						// OR-ing keeps the row's other flags on field 1 and only adds ReadOnly.
						ClientLinkedGroup.BF[1] = ClientLinkedGroup.BF[1] | FieldFlags.ReadOnly;
						ClientBusiness[i].AddLink(ClientLinkedGroup);
					}
				}
			}
		}

		protected override void DoUnCouple() {
			T12012Client ClientData = (T12012Client) GPClient;
			// Each statement list keeps the rows the client owns a share of.
			DoUnCouple_UnCoupleBusiness(ClientData.T776, ClientData.T776Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T2042, ClientData.T2042Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T2121, ClientData.T2121Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T2125, ClientData.T2125Owners);
			DoUnCouple_UnCoupleBusiness(ClientData.T1164, ClientData.T1164Owners);
			for (int i = ClientData.T1DependantTable.GroupCount - 1; i >= 0; i--) {
				if (!String.IsNullOrEmpty(ClientData.T1DependantTable[i].S[1]) || (ClientData.T1DependantTable[i].R[1] != 0)) {
					// ~FieldFlags.None as the AND mask keeps every flag already set. Only
					// ForceChange is added, on R fields 0 and 3, and only for rows that have a
					// name or a birth date.
					ClientData.T1DependantTable[i].AndOrRFList(new[] { 0, 3 }, ~FieldFlags.None, FieldFlags.ForceChange);
				}
			}
			foreach (TExpandingGroup ATable in new[] { ClientData.T1DisabilityTransferTable, ClientData.T1TuitionEducationTable,
				ClientData.BCCreditsDisabilityTransferTable, ClientData.BCCreditsTuitionEducationTable, ClientData.ABCreditsDisabilityTransferTable,
				ClientData.ABCreditsTuitionEducationTable, ClientData.SKCreditsDisabilityTransferTable, ClientData.SKCreditsTuitionEducationTable,
				ClientData.ONCreditsDisabilityTransferTable, ClientData.ONCreditsTuitionEducationTable, ClientData.NSCreditsDisabilityTransferTable,
				ClientData.NSCreditsTuitionEducationTable, ClientData.NFCreditsDisabilityTransferTable, ClientData.NFCreditsTuitionEducationTable,
				ClientData.PECreditsDisabilityTransferTable, ClientData.PECreditsTuitionEducationTable }) {
				for (int i = ATable.GroupCount - 1; i >= 0; i--) {
					// Every row, filled or not, gets ForceChange on R field 2, and its existing
					// flags are kept.
					ATable[i].AndOrRF(2, ~FieldFlags.None, FieldFlags.ForceChange);
				}
			}
			ClientData.TP1TaxSummary.Clear();
		}

		private void DoUnCouple_UnCoupleBusiness(TMultiSingle Business, TMultiExpanding BusinessOwners) {
			int iCount = Business.CountCombination();
			// i advances only when the row is kept. A deletion brings the next row to i, and
			// iCount drops so the loop ends at the new count.
			for (int i = 0; i < iCount; ) {
				if (BusinessOwners[i][0].R[0] != 0) {
					i++;
				} else {
					Business.DeleteCombination(i);
					iCount--;
				}
			}
		}

		protected override string CorrectFileID {
			get {
				return T12012Module.T12012FileID;
			}
		}

		protected override int CorrectCalculationVersion {
			get {
				return T12012Module.T12012CalculationVersion;
			}
		}

		/// <summary>
		/// These are the client's return and the spouse's.
		/// </summary>
		public override int MaxReturns {
			get {
				return 2;
			}
		}

		public override void Initialize() {
			base.Initialize();

			T12012Client ClientData = (T12012Client) GPClient;
			// The defaults below are written with ChangeMode None, then Inherited is restored for
			// later edits.
			ClientData.ChangeMode = FieldFlags.None;
			ClientData.MB479.B[1] = (byte) 1;
			ClientData.GST.B[0] = (byte) 1;
			ClientData.T1ChildTaxBenefit.B[0] = (byte) 1;
			ClientData.T1ChildTaxBenefit.B[1] = (byte) 1;
			ClientData.Schedule6.B[3] = (byte) 1;
			ClientData.ChangeMode = FieldFlags.Inherited;
		}

		private static void LockUnlockOnePayFields(TGPClient AGPClient, TGPClient AGPSpouse) {
			// The SIN fields are open only to a premier licence or one without the OnePay upgrade.
			bool open = AGPClient.GPFormSet.ModuleLicense.IsPremier || !AGPClient.ClientLicense.IsOnePayUpgraded;
			// With ~FieldFlags.None as the AND mask, a locked field keeps its flags and gains
			// ReadOnly. An open field has only ReadOnly cleared.
			FieldFlags andFlags = open ? ~FieldFlags.ReadOnly : ~FieldFlags.None;
			FieldFlags orFlags = open ? FieldFlags.None : FieldFlags.ReadOnly;
			((T12012Client) AGPClient).T1Info.AndOrSF(1, andFlags, orFlags);
			((T12012Client) AGPClient).T1.AndOrSF(10, andFlags, orFlags);
			// With no spouse, the client's own fields 21 and 11 are always opened, whatever the
			// licence.
			if (AGPSpouse != null) {
				((T12012Client) AGPSpouse).T1Info.AndOrSF(21, andFlags, orFlags);
				((T12012Client) AGPSpouse).T1.AndOrSF(11, andFlags, orFlags);
			} else {
				((T12012Client) AGPClient).T1Info.AndOrSF(21, ~FieldFlags.ReadOnly, FieldFlags.None);
				((T12012Client) AGPClient).T1.AndOrSF(11, ~FieldFlags.ReadOnly, FieldFlags.None);
			}
		}

		public override void DoCalculate(uint Phases, IFamilyFileList FamilyFileList) {
			// Each return is judged by its own licence. The first call sets the client's fields 1
			// and 10 and the spouse's 21 and 11; the second call does the reverse. Neither call
			// overwrites flags the other set.
			LockUnlockOnePayFields(GPClient, GPSpouse);
			if (GPSpouse != null) {
				LockUnlockOnePayFields(GPSpouse, GPClient);
			}
			T12012Client.T1Calculate(this, Phases, FamilyFileList, true);
		}

		protected override void DoCarryForward(IGPFile ACarryForwardFile) {
			T12011ProfileCarryForward.CalcCarryForward(this, ACarryForwardFile);
		}
	}
}

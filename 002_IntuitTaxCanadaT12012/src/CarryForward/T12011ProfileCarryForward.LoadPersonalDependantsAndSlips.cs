using ProFileTL.Client;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12012.CarryForward
{
	// The personal-information, dependant and slip steps of the 2011 carry-forward, read from last year's groups
	// by name as 001's 2010 steps read theirs (the same fields, through the engine's copy helpers).
	internal static partial class T12011ProfileCarryForward
	{
		/// <summary>Identity, address, marital status and province (T1Info), as 001's LoadPersonalInformation.</summary>
		public static void CalcCarryForward_LoadPersonalInformation(T12012Client T1Client, IGPClient LastYear, bool TaxPayer)
		{
			ISingleGroup T1Info_LastYear = (ISingleGroup)LastYear.GetGroup("T1Info");
			T1TaxUtil.CopyStrings(T1Client.T1Info, T1Info_LastYear, 0, 1, 2, 3, 4, 12, 15, 16, 34, 35, 36, 37, 38);
			if (TaxPayer)
				T1TaxUtil.CopyStrings(T1Client.T1Info, T1Info_LastYear, 5, 6, 7, 8, 9, 10, 11, 49, 62);
			T1TaxUtil.CopyBooleans(T1Client.T1Info, T1Info_LastYear, 0, 1, 4, 10, 11, 23);
			T1TaxUtil.CopyReals(T1Client.T1Info, T1Info_LastYear, 3);
		}

		/// <summary>The dependants (name, relationship, birth date and the flags 001 carries), the taxpayer's only.</summary>
		public static void CalcCarryForward_LoadDependantInformation(T12012Client T1Client, IGPClient LastYear, bool TaxPayer)
		{
			if (TaxPayer)
				T1TaxUtil.CopyExpandableTable(T1Client.T1DependantTable, (IExpandingGroup)LastYear.GetGroup("T1DependantTable"), new int[] { 1 }, new int[] { 0, 1, 2, 4, 5, 6, 7, 8, 9, 10 }, new int[] { 0, 1, 2, 3, 4, 9 });
		}

		/// <summary>Each slip table's slips with their payer and codes, not last year's amounts (T1TaxUtil.CopySlips).</summary>
		public static void CalcCarryForward_LoadSlipInformation(T12012Client T1Client, IGPClient LastYear)
		{
			foreach (TExpandingGroup Table in new[] { T1Client.T2202ATable, T1Client.T4Table, T1Client.T4APTable, T1Client.T4ARCATable, T1Client.T4ETable, T1Client.T5007Table, T1Client.T5Table })
				T1TaxUtil.CopySlips(Table, (IExpandingGroup)LastYear.GetGroup(Table.Name), 0);
		}
	}
}

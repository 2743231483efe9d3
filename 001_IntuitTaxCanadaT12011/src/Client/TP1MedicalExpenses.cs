using System;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
	///<summary>
	/// TP1MedicalExpenses
	/// </summary>
	public class TP1MedicalExpenses : TMedicalExpensesAbstract
	{
		#region Code snippet

		private const FieldFlags OptimizedDateFlag = (FieldFlags)0x2000;

		/// <summary>
		/// The optimal for medical expenses.
		/// </summary>
		/// <param name="AGPClient">The GPC lient.</param>
		protected override void Optimize(IGPClient AGPClient)
		{
			// The caller passes a T12011Client, and the cast throws if it gets any other client.
			var t1Client = (T12011Client)AGPClient;
			var expandingGroup = GetMedicalTable(AGPClient);

			// Find the optimal start date for medical expenses.
			var maxMedicalStartDate = CalculateMaxClaimStartDate(expandingGroup);
			// A start date of zero or less means no claim period was found, so both the taxpayer
			// and the spouse are left unchanged.
			if (maxMedicalStartDate <= 0) return;
			t1Client.TP1Medical[0] = maxMedicalStartDate;
			// Every existing flag is kept and the optimized-date flag is ORed in, which marks the
			// date as chosen by the optimizer.
			t1Client.TP1Medical.AndOrRF(0, ~(FieldFlags)0, OptimizedDateFlag);

			// Update the date for the spouse, if there is one.
			if (t1Client.Spouse == null) return;
			((TPrimativeGroup)((T12011Client)t1Client.Spouse).TP1Medical).ChangeMode = 0;
			((T12011Client)t1Client.Spouse).TP1Medical[0] = maxMedicalStartDate;
			((T12011Client)t1Client.Spouse).TP1Medical.AndOrRF(0, ~(FieldFlags)0, OptimizedDateFlag);
		}

		/// <summary>
		/// The sort tables.
		/// </summary>
		/// <param name="AGPClient">
		/// The AGP client.
		/// </param>
		protected override void SortTables(IGPClient AGPClient)
		{
			var t1Client = (T12011Client)AGPClient;

			var comparer = new TMedicalExpensesComparer();
			// Rows are sorted before the slip numbers are reset, so that the slip numbers follow
			// the sorted order.
			t1Client.TP1MedicalTable.Sort(comparer);
			t1Client.TP1MedicalTable.ResetSlipNumbers();
		}

		/// <summary>
		/// Rebuilds TP1MedicalOptimize from scratch as a copy of columns 0 and 1 of the medical
		/// table, so the optimizer never reorders or changes the user's table.
		/// </summary>
		private TExpandingGroup GetMedicalTable(IGPClient AGPClient)
		{
			var t1Client = (T12011Client)AGPClient;

			// The table is cleared first so that rows from an earlier run do not stay behind the
			// new copy.
			t1Client.TP1MedicalOptimize.Clear();

			T1TaxUtil.CopyExpandableTable(t1Client.TP1MedicalOptimize, t1Client.TP1MedicalTable, new[] { 0, 1 }, new int[0], new int[0]);

			return t1Client.TP1MedicalOptimize;
		}

		#endregion

	}
}

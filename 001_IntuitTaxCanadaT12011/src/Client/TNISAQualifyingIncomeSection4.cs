/*
 * Qualifying-income drop-down that hides every code in T12011Attachments.ExclusionListSection4
 * whenever its cached list is rebuilt.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System.Collections.Generic;
	using ProFileTL.Client;

	public class TNISAQualifyingIncomeSection4 : TNISAQualifyingIncome
	{
		protected override void SetExclusionSet()
		{
			exclusions = new List<int>();
			exclusions.AddRange(T12011Attachments.ExclusionListSection4);
		}
	}
}

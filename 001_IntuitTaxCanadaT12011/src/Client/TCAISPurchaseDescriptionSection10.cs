/*
 * Purchase-description drop-down that drops every code in T12011Attachments.ExclusionListSection10
 * from both the NISA and expense lists.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System.Collections.Generic;
	using Intuit.Tax.Canada.T1;
	using Intuit.Tax.Engine.Client;
	using Intuit.Tax.Engine.Collections;
	using Intuit.Tax.Engine.Field;
	using Intuit.Tax.Engine.Misc;
	using Intuit.Tax.Engine.Group;
	using ProFileTL.Client;
	using ProFileTL.Collection;
	using ProFileTL.Field;
	using ProFileTL.FormSet;

	public class TCAISPurchaseDescriptionSection10 : TCAISPurchaseDescription
	{
		protected override void SetExclusionSet()
		{
			// Starting from a new list keeps repeated rebuilds from adding the codes twice.
			exclusions = new List<int>();
			exclusions.AddRange(T12011Attachments.ExclusionListSection10);
		}
	}
}

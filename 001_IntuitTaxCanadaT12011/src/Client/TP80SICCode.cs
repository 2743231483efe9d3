/*
 * Binds the BusinessSICCode picker to the sgSummary334 code group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	public class TP80SICCode : BusinessSICCode
	{
		public TP80SICCode()
			: base(TSICGroup.sgSummary334)
		{
		}
	}
}

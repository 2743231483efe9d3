/*
 * Binds the BusinessSICCode picker to the sgSummary334 code group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	public class T2125SICCode : BusinessSICCode
	{
		public T2125SICCode()
			: base(TSICGroup.sgSummary334)
		{
		}
	}
}

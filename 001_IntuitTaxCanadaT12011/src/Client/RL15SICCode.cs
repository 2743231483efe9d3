/*
 * Binds the BusinessSICCode picker to the sgNAICS code group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	public class RL15SICCode : BusinessSICCode
	{
		public RL15SICCode()
			: base(TSICGroup.sgNAICS)
		{
		}
	}
}

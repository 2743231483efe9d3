/*
 * Binds the BusinessSICCode picker to the sgFFIS code group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	public class TP1FarmingSICCode : BusinessSICCode
	{
		public TP1FarmingSICCode()
			: base(TSICGroup.sgFFIS)
		{
		}
	}
}

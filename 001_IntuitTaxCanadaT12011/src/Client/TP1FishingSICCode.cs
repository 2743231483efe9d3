/*
 * Binds the BusinessSICCode picker to the sgFSIS code group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	public class TP1FishingSICCode : BusinessSICCode
	{
		public TP1FishingSICCode()
			: base(TSICGroup.sgFSIS)
		{
		}
	}
}

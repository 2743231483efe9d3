/*
 * Binds the BusinessSICCode picker to the sgFFIS code group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	public class T2042SICCode : BusinessSICCode
	{
		public T2042SICCode()
			: base(TSICGroup.sgFFIS)
		{
		}
	}
}

/*
 * Binds the BusinessSICCode picker to the sgFSIS code group.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	public class T2121SICCode : BusinessSICCode
	{
		public T2121SICCode()
			: base(TSICGroup.sgFSIS)
		{
		}
	}
}

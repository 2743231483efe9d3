namespace Intuit.Tax.Canada.T12011.Client
{
	using Intuit.Tax.Canada.T1;

	/// <summary>
	/// Uses the sgNAICS code group.
	/// </summary>
	public class T5013SICCode : BusinessSICCode
	{
		public T5013SICCode()
			: base(TSICGroup.sgNAICS)
		{
		}
	}
}

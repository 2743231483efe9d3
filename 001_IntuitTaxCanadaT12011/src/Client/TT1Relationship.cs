using Intuit.Tax.Engine.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
	/// <summary>
	/// TT1Relationship
	/// </summary>
	public class TT1Relationship : FieldPlugIn
	{
	}
}

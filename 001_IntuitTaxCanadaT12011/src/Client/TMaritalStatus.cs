using Intuit.Tax.Engine.Field;

namespace Intuit.Tax.Canada.T12011.Client
{
	///<summary>
	/// Validator for Marital Status
	/// </summary>
	public class TMaritalStatus : FieldPlugIn
	{
	}
}

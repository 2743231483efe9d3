// Stand-in for the host tax engine: Intuit.Tax.Engine.Foreign.TForeignExchangeInfo, only what the modules call.
namespace Intuit.Tax.Engine.Foreign
{
    public partial class TForeignExchangeInfo
    {
    }
}

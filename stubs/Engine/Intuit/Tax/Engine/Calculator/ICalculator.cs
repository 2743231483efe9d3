// Stand-in for the host tax engine: Intuit.Tax.Engine.Calculator.ICalculator, only what the modules call.
namespace Intuit.Tax.Engine.Calculator
{
    public partial interface ICalculator
    {
    }
}

// Stand-in for the host tax engine: Intuit.Tax.ProfileSupport.Util's money helpers called on a value
// (amount.CDollar(), a.CFindMin(b), ...); each is MathUtil's own, which callers also reach as plain statics
// (MathUtil.CFindPos(x), or CFindPos(x) under `using static MathUtil`).
namespace Intuit.Tax.ProfileSupport.Util
{
    public static class MathUtilExtensions
    {
        public static decimal CDollar(this decimal value) => MathUtil.CDollar(value);
        public static decimal CRound(this decimal value) => MathUtil.CRound(value);
        public static decimal CFindPos(this decimal value) => MathUtil.CFindPos(value);
        public static decimal FindPos(this decimal value) => MathUtil.CFindPos(value);
        public static decimal CFindNeg(this decimal value) => MathUtil.CFindNeg(value);
        public static decimal CFindMin(this decimal a, decimal b) => MathUtil.CFindMin(a, b);
        public static decimal CFindMax(this decimal a, decimal b) => MathUtil.CFindMax(a, b);
        public static decimal FindMin(this decimal a, decimal b) => MathUtil.CFindMin(a, b);
        public static decimal FindMax(this decimal a, decimal b) => MathUtil.CFindMax(a, b);
        public static decimal CSafeDivide(this decimal dividend, decimal divisor) => MathUtil.CSafeDivide(dividend, divisor);
        public static double ESafeDivide(this decimal dividend, decimal divisor) => MathUtil.ESafeDivide(dividend, divisor);
        public static decimal CMulDiv(this decimal a, decimal b, decimal c) => MathUtil.CMulDiv(a, b, c);
    }
}

// Stand-in for the host tax engine: ProFileTL.Evaluator.TSyntaxEvaluator, the module's named variables.
using System.Collections.Generic;

namespace ProFileTL.Evaluator
{
    public class TSyntaxEvaluator
    {
        private readonly Dictionary<string, decimal> _realVariables = new Dictionary<string, decimal>();

        public void SetRealVariable(string name, decimal value, string description) => _realVariables[name] = value;

        public decimal GetRealVariable(string name) => _realVariables.TryGetValue(name, out decimal value) ? value : 0;
    }
}

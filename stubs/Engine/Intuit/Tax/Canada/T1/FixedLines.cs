// Stand-in for the host tax engine: Intuit.Tax.Canada.T1.FixedLines, only what the modules call.
namespace Intuit.Tax.Canada.T1
{
    /// <summary>T1 return line numbers offered in line pick lists.</summary>
    public static class FixedLines
    {
        public const int msl101 = 101, msl104 = 104, msl119 = 119, msl120 = 120, msl121 = 121, msl122 = 122,
            msl125 = 125, msl126 = 126, msl127 = 127, msl128 = 128, msl129 = 129, msl130 = 130, msl135 = 135,
            msl137 = 137, msl139 = 139, msl141 = 141, msl143 = 143,
            msl207 = 207, msl208 = 208, msl209 = 209, msl212 = 212, msl215 = 215, msl217 = 217, msl219 = 219,
            msl220 = 220, msl221 = 221, msl222 = 222, msl223 = 223, msl224 = 224, msl229 = 229, msl231 = 231,
            msl244 = 244, msl248 = 248, msl249 = 249, msl251 = 251, msl252 = 252, msl253 = 253, msl254 = 254,
            msl255 = 255, msl256 = 256;
    }
}

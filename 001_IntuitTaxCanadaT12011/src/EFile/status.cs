namespace Intuit.Tax.Canada.T12011.EFile
{
    /// <summary>
    /// The element names of the Quebec TP-1 schedules that TP1EFileBuilder writes (read through nameof), one
    /// nested class per schedule.
    /// </summary>
    internal static class status
    {
        /// <summary>
        /// Only the field names matter: nameof yields each name exactly as written, so renaming a
        /// field, or changing its case, changes the element written. The string values play no
        /// part.
        /// </summary>
        internal class tp1029MD5
        {
            public string MD61, MD71, MD81, MD91, MD101, MD111, MD62, MD72, MD82, MD92;
            public string MD102, MD112, MD63, MD73, MD83, MD93, MD103, MD113, MD99;
        }

        internal class tp1K
        {
            public string K41, K44, K50, K51, K52, K53, K54, K55, K56, K57;
            public string K58, K59, K591, K731, K60, K61, K78, K80, K82, K84;
            public string K85, K88, K98;
        }

        internal class tp1L
        {
            public string F5354, F6765, L12, L13, L14, L15, L16, L22, L223, L23;
            public string F5495, L24, L25, L26, L28, L29, L34, L341;
        }

        internal class tp1M
        {
            public string M46, M48, M52, M62;
        }

        internal class tp1N
        {
            public string N10, N12, N14, N16, N24, N26, N28, N30, N32, N34;
            public string N40, N50, N52, N64, N70, N80;
        }

        internal class tp1O
        {
            public string O30, O35;
        }

        internal class tp1P
        {
            public string P10, P13, P14, P15, P22, P29, P54, P57, P58, P661;
            public string P662, P701, P74, P75, P761, P762, P801, P802, P831, P832;
            /// <summary>
            /// Declaration order means nothing to nameof, so P87 standing ahead of P85 has no
            /// effect.
            /// </summary>
            public string P841, P842, P87, P85, P90;
        }

        internal class tp1Q
        {
            public string Q12, Q14, Q16, Q20, Q30, Q32, Q36, Q38, Q40, Q44;
            public string Q50;
        }

        internal class tp1R
        {
            public string R14, R24, R26, R30, R31, R34, R37, R38, R40, R44;
        }

        internal class tp1S
        {
            public string S4, S6, S8, S101, S10, S16;
        }

        internal class tp1T
        {
            public string T30, F320, T32, T34, T36, T40, T50, T54, T58, T66;
        }
    }
}

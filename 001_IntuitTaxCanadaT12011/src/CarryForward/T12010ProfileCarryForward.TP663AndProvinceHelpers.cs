/*
 * Helpers for carrying last year's data into the current return. The TP663 carry-forward copies
 * selected string, real and boolean fields from last year's TP663 group, but only when that
 * group's field 13 is positive. The other two helpers are independent: one turns a numeric
 * province value into its code text, and one reports whether a last-year group holds any positive
 * amount among a fixed set of fields.
 */
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T1.Client;

using ProFileTL.Group;
using ProFileTL.Client;


using Intuit.Tax.Canada.T12011.Client;
namespace Intuit.Tax.Canada.T12011.CarryForward
{
    static partial class T12010ProfileCarryForward
    {
        public static void CalcCarryForward_DoTP663( T12011Client T1Client, IGPClient LastYear )
        {
            // The explicit cast requires the returned group to be an ISingleGroup; any other group
            // type throws InvalidCastException here.
            ISingleGroup aTP663Last = (ISingleGroup)LastYear.GetGroup( "TP663" );

            // When field 13 is zero or negative, nothing is copied and the current TP663 keeps
            // whatever it already holds.
            if ( aTP663Last[13] > 0 )
            {
                T1TaxUtil.CopyStrings( T1Client.TP663, aTP663Last, 2, 7, 9, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24 );
                T1TaxUtil.CopyReals( T1Client.TP663, aTP663Last, 0, 2 );
                T1TaxUtil.CopyBooleans( T1Client.TP663, aTP663Last, 1 );
            }
        }

        public static string CalcCarryForward_LoadTaxAndCredits_GetProvinceString( int ProvinceByte)
        {
            string prov;
            // Each known ProvinceCode maps to its own name, so ProvinceCode.NR1 gives "NR1"; any
            // other integer falls to the default and yields an empty string.
            switch ( ProvinceByte )
            {
                case ( int )ProvinceCode.NA: prov = "NA"; break;
                case ( int )ProvinceCode.BC: prov = "BC"; break;
                case ( int )ProvinceCode.AB: prov = "AB"; break;
                case ( int )ProvinceCode.SK: prov = "SK"; break;
                case ( int )ProvinceCode.MB: prov = "MB"; break;
                case ( int )ProvinceCode.ON: prov = "ON"; break;
                case ( int )ProvinceCode.QC: prov = "QC"; break;
                case ( int )ProvinceCode.NB: prov = "NB"; break;
                case ( int )ProvinceCode.NS: prov = "NS"; break;
                case ( int )ProvinceCode.PE: prov = "PE"; break;
                case ( int )ProvinceCode.NL: prov = "NL"; break;
                case ( int )ProvinceCode.YT: prov = "YT"; break;
                case ( int )ProvinceCode.NT: prov = "NT"; break;
                case ( int )ProvinceCode.NU: prov = "NU"; break;
                case ( int )ProvinceCode.NR: prov = "NR"; break;
                case ( int )ProvinceCode.DR: prov = "DR"; break;
                case ( int )ProvinceCode.NR1: prov = "NR1"; break;
                case ( int )ProvinceCode.NR2: prov = "NR2"; break;
                default: prov = "";
                    break;
            }
            return prov;
        }

        public static bool CalcCarryForward_LoadTaxAndCredits_LastYearHasData( ISingleGroup aLastYear)
        {
            bool lastYrHasData = false;
            // Fields 21 through 30 and field 32 are tested, and field 31 is not; a single positive
            // value among them is enough, while zero or negative values count as no data.
            if ( (aLastYear[21] > 0) || (aLastYear[22] > 0) || (aLastYear[23] > 0) || (aLastYear[24] > 0) ||
                        (aLastYear[25] > 0) || (aLastYear[26] > 0) || (aLastYear[27] > 0) || (aLastYear[28] > 0) ||
                        (aLastYear[29] > 0) || (aLastYear[30] > 0) || (aLastYear[32] > 0) )
            {
                lastYrHasData = true;
            }
            return lastYrHasData;
        }
    }
}

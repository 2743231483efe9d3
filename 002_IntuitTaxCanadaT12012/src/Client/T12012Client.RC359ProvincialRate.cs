/*
 * Computes one combined rate for a province: the largest federal rate, plus one fixed entry from
 * that province's rate table, plus any provincial surtax taken as a percentage of that entry. The
 * result is rounded to two decimals, or to a whole number for any province not listed in the
 * switch.
 */
using System;
using Intuit.Tax.ProfileSupport;
using ProFileTL;
using ProFileTL.Client;
using Intuit.Tax.Canada.T1.Client;
using T1Province = Intuit.Tax.ProfileSupport.Province.T1Province;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
        public static decimal CalcRC359_CopyInfo_GetProvincialRate(T1Province province)
        {
            decimal pRate = 0;
            decimal pSurtax1Rate = 0;
            decimal pSurtax2Rate = 0;
            decimal fRate = 0;
            // Taking the maximum makes the federal part independent of the table's order; an empty
            // table leaves it at zero.
            foreach (decimal d in TaxConstants.FederalTaxRates)
            {
                fRate = Math.Max(fRate, d);
            }

            // Only the default branch clears this, which switches the final rounding to zero
            // decimals.
            bool bPercent = true;
            switch (province)
            {
                case T1Province.AB:
                    pRate = TaxConstants.ABTaxRates[0];
                    break;
                case T1Province.BC:
                    pRate = TaxConstants.BCTaxRates[4];
                    break;
                case T1Province.MB:
                    pRate = TaxConstants.MBTaxRates[2];
                    break;
                case T1Province.NB:
                    pRate = TaxConstants.NBTaxRates[3];
                    break;
                case T1Province.NL:
                    pRate = TaxConstants.NFTaxRates[2];
                    break;
                case T1Province.NS:
                    pRate = TaxConstants.NSTaxRates[4];
                    break;
                case T1Province.NT:
                    pRate = TaxConstants.NTTaxRates[3];
                    break;
                case T1Province.NU:
                    pRate = TaxConstants.NUTaxRates[3];
                    break;
                case T1Province.ON:
                    pRate = TaxConstants.ONTaxRates[3];
                    pSurtax1Rate = TaxConstants.ONSurtaxRate1;
                    pSurtax2Rate = TaxConstants.ONSurtaxRate2;
                    break;
                case T1Province.PE:
                    pRate = TaxConstants.PETaxRates[2];
                    pSurtax1Rate = TaxConstants.PESurtaxRate;
                    break;
                case T1Province.SK:
                    pRate = TaxConstants.SKTaxRates[2];
                    break;
                case T1Province.YT:
                    pRate = TaxConstants.YTTaxRates[3];
                    pSurtax1Rate = TaxConstants.YTSurtaxRate;
                    break;
                // Quebec adds no provincial rate or surtax, so the result is the federal maximum
                // alone.
                case T1Province.QC:
                    break;

                // The federal maximum moves into pRate so the surtax is scaled by it, and fRate is
                // zeroed so that rate is not counted twice.
                default:
                    pRate = fRate;
                    fRate = 0;
                    pSurtax1Rate = TaxConstants.NRSurtaxRate;
                    bPercent = false;

                    break;
            }

            fRate += pRate;
            // Surtaxes are percentages of the provincial rate: with pRate 10 and a surtax of 20,
            // this adds 20 * (10 / 100) = 2.
            fRate += pSurtax1Rate * (pRate / 100);
            fRate += pSurtax2Rate * (pRate / 100);

            return Math.Round(fRate, bPercent ? 2 : 0);
        }

    }
}

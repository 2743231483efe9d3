using Intuit.Tax.Canada.T1;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using System;
using System.Linq;

namespace Intuit.Tax.Canada.T12012.Client
{
    internal class CppQppContributionCalculator
    {
        T12012Client client;
        /// <summary>
        /// All filled once by the constructor; a monthOfDeath of 0 means no death in the tax year,
        /// and every formula then substitutes 12.
        /// </summary>
        int age, monthOfBirth, monthOfDeath, disabilityMonths, electionLine372, electionCPT30, electionMax, retirementMonths;

        internal CppQppContributionCalculator(T12012Client client)
        {
            this.client = client;

            this.age = (int)MathUtil.FindAge(T12012Client.TaxConstants.S8EligibilityDate, client.T1[T1702_12.dtBrth], 17);

            this.monthOfBirth = MathUtil.FindMonth(client.T1[T1702_12.dtBrth]);
            this.monthOfDeath = 0;

            // A death date outside the current tax year leaves monthOfDeath at 0, so the client
            // counts as alive for the whole year.
            if (MathUtil.FindYear(client.T1[T1702_12.dtDeath]) == T12012Client.TaxConstants.TaxYear)
            {
                this.monthOfDeath = MathUtil.FindMonth(client.T1[T1702_12.dtDeath]);
            }

            this.disabilityMonths = 0;
            this.retirementMonths = 0; //start cpp in the current year if 0 or 12 pension in the whole year

            // Months are summed over every T4A(P) row, so two slips add together; a row counts
            // only when both its amount and its month box are positive.
            foreach (TExpandingGroupRow row in client.T4APTable)
            {
                if (row[T4AP.CPPDisability_36] > decimal.Zero && row[T4AP.CPPDisability_80] > decimal.Zero)
                {
                    disabilityMonths += (int)row[T4AP.CPPDisability_80];
                }
                if (row[T4AP.CPPPension_48] > decimal.Zero && row[T4AP.CPPNumberMonthBenefitPaid_128] > decimal.Zero)
                {
                    retirementMonths += (int)row[T4AP.CPPNumberMonthBenefitPaid_128];
                }
            }

            this.electionLine372 = (int) client.Schedule8[S8.ElecNumbMonthBenf_372];
            this.electionCPT30 = client.T2204.B[T2204.CPT30] > 0 ? client.GetElectionMonth() : 0;

            electionMax = 12;

            if (electionLine372 > 0 && electionCPT30 > 0)
            {
                this.electionMax = Math.Min(electionLine372 - 1, electionCPT30);
            }

            if (electionLine372 > 0 && electionCPT30 == 0)
            {
                this.electionMax = electionLine372 - 1;
            }

            if (electionLine372 == 0 && electionCPT30 > 0)
            {
                this.electionMax = electionCPT30;
            }
        }

        internal decimal FindEligibleMonths(EligibleMonths calculationType)
        {
            decimal eligibleMonths = 0;

            // An enum value with no case leaves eligibleMonths at 0.
            switch (calculationType)
            {
                case EligibleMonths.A_NonQuebec_SelfEmployment:
                    eligibleMonths = EligibleMonths_NonQuebec_SelfEmployment();
                    break;
                case EligibleMonths.B_Quebec_SelfEmployment:
                    eligibleMonths = EligibleMonths_Quebec_SelfEmployment();
                    break;
                case EligibleMonths.C_NonQuebec_NoSelfEmployment:
                    eligibleMonths = EligibleMonths_NonQuebec_NoSelfEmployment();
                    break;
                case EligibleMonths.D_Quebec_NoSelfEmployment:
                    eligibleMonths = EligibleMonths_Quebec_NoSelfEmployment();
                    break;
            }

            // The formulas can go below zero (age 18, born in month 12, one disability month gives
            // 12 - 12 - 1 = -1), so the result goes through MathUtil.FindPos.
            return MathUtil.FindPos(eligibleMonths);
        }


        /// <summary>
        /// Age bands: below 18 or above 70 gives 0; at 18 only months after the birth month count
        /// (born in month 4 gives 8); from 19 to 64 all 12; from 65 the months are capped by
        /// electionMax, with the birth month as the other bound at 65 and 70.
        /// </summary>
        private decimal EligibleMonths_NonQuebec_SelfEmployment()
        {
            if (age < 18 || age > 70)
            {
                return decimal.Zero;
            }

            if (age == 18)
            {
                return 12 - monthOfBirth - disabilityMonths;
            }

            if (age > 18 && age < 65)
            {
                return 12 - disabilityMonths;
            }

            if (age == 65)
            {
                return MathUtil.FindMax(electionMax, monthOfBirth) - disabilityMonths;
            }

            if (age > 65 && age < 70)
            {
                return electionMax - disabilityMonths;
            }

            if (age == 70)
            {
                return MathUtil.FindMin(electionMax, monthOfBirth) - disabilityMonths;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// The Quebec formula has no upper age cutoff and ignores both elections.
        /// </summary>
        private decimal EligibleMonths_Quebec_SelfEmployment()
        {
            if (age < 18)
            {
                return decimal.Zero;
            }

            if (age == 18)
            {
                return 12 - monthOfBirth - disabilityMonths;
            }

            if (age > 18)
            {
                return 12 - disabilityMonths;
            }

            return decimal.Zero;
        }

        private decimal EligibleMonths_NonQuebec_NoSelfEmployment()
        {
            if (age < 18 || age > 70)
            {
                return decimal.Zero;
            }

            if (age == 18)
            {
                return ((monthOfDeath == 0 ? 12 : monthOfDeath)) - monthOfBirth - disabilityMonths;
            }

            if (age > 18 && age < 65)
            {
                return ((monthOfDeath == 0 ? 12 : monthOfDeath)) - disabilityMonths;
            }

            if (age == 65)
            {
                return MathUtil.FindMin(
                    (monthOfDeath == 0 ? 12 : monthOfDeath),
                    MathUtil.FindMax(electionCPT30 == 0 ? 12 : electionCPT30, monthOfBirth)) - disabilityMonths;
            }

            if (age > 65 && age < 70)
            {
                return MathUtil.FindMin(monthOfDeath == 0 ? 12 : monthOfDeath, electionCPT30 == 0 ? 12 : electionCPT30) - disabilityMonths;
            }

            if (age == 70)
            {
                // At 70 all three bounds apply at once: death month, election month and birth
                // month.
                return MathUtil.CFindMinList(monthOfDeath == 0 ? 12 : monthOfDeath, electionCPT30 == 0 ? 12 : electionCPT30, monthOfBirth) - disabilityMonths;
            }

            return decimal.Zero;
        }

        private decimal EligibleMonths_Quebec_NoSelfEmployment()
        {
            if (age < 18)
            {
                return decimal.Zero;
            }

            if (age == 18)
            {
                return (monthOfDeath == 0 ? 12 : monthOfDeath) - monthOfBirth - disabilityMonths;
            }

            if (age > 18)
            {
                return (monthOfDeath == 0 ? 12 : monthOfDeath) - disabilityMonths;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// True only for a part year of retirement payments (1 to 11 months), unless death fell in
        /// the month equal to that count.
        /// </summary>
        public bool StartCPPCurrentTaxYear()
        {
            return retirementMonths != 0 && retirementMonths != 12 && (monthOfDeath == 0 || monthOfDeath != retirementMonths);
        }

        public decimal EligibleMonths_CPP_CurrentYear(bool T2204)
        {
            decimal si_m1 = 0, ded2_m1 = 0;

            decimal deceasedMonths = 0;

            if (monthOfDeath != 0)
            {
                // Death in month 9 gives 3 months after death, which are taken off every candidate
                // below.
                deceasedMonths = 12 - monthOfDeath;
            }

            if (T2204 && client.GetElectionMonth() > 0)
            {
                si_m1 = 12 - client.GetElectionMonth() - deceasedMonths;
            }

            else if (client.Schedule8[S8.ElecNumbMonthBenf_372] == decimal.Zero && client.Schedule8.B[S8.RemuMode_311] == 1 && client.Schedule8[S8.MthPaidLumpSumPmt_265] > decimal.Zero)
            {
                si_m1 = 12m - client.Schedule8[S8.MthPaidLumpSumPmt_265] - deceasedMonths;
            }

            else if (client.Schedule8[S8.ElecNumbMonthBenf_372] > decimal.Zero && client.Schedule8.B[S8.RemuMode_311] == 1 && client.Schedule8[S8.MthPaidLumpSumPmt_265] > decimal.Zero)
            {
                si_m1 = MathUtil.FindMax(13m - client.Schedule8[S8.ElecNumbMonthBenf_372] - deceasedMonths, 12m - client.Schedule8[S8.MthPaidLumpSumPmt_265] - deceasedMonths);
            }

            else if (client.Schedule8[S8.ElecNumbMonthBenf_372] > decimal.Zero)
            {
                si_m1 = 13m - client.Schedule8[S8.ElecNumbMonthBenf_372] - deceasedMonths;
            }

            int age70_m2 = 0;

            if (age == 70)
            {
                // At 70 the months after the birth month are also excluded, through max3.
                age70_m2 = 12 - monthOfBirth;
            }
            decimal max3 = MathUtil.FindMax(age70_m2, deceasedMonths);

            return MathUtil.FindPos(retirementMonths - MathUtil.FindMax(si_m1, max3));
        }

        public decimal CPP_CurrentYear_CPPQPPExemption(decimal months, decimal earnings)
        {
            TaxConstantsBase taxConstants = T12012Client.TaxConstants;

            decimal deceasedMonths = 0;

            if (monthOfDeath != 0)
            {
                deceasedMonths = 12 - monthOfDeath;
            }

            // p1 counts months covered by neither retirement, disability nor post-death. Example:
            // 4 retirement months and nothing else gives 8.
            decimal p1 = MathUtil.FindPos(12 - retirementMonths - disabilityMonths - deceasedMonths);

            // When earnings stay under the maximum pensionable earnings prorated by p1/12, only
            // the prorated basic exemption is returned.
            if (MathUtil.CMulDiv(taxConstants.CPPMaxPensionableEarnings, p1, 12) > earnings)
            {
                return MathUtil.CMulDiv(taxConstants.CPPBasicExemption, p1, 12);
            }
            else
            {
                decimal a1 = MathUtil.CMulDiv(taxConstants.CPPBasicExemption, months, 12);
                decimal a2 = MathUtil.CFindPos(earnings - MathUtil.CMulDiv(taxConstants.CPPMaxPensionableEarnings, p1, 12));

                // Otherwise the smaller of the exemption share for the given months and the
                // earnings above the prorated maximum is added on top.
                return MathUtil.CMulDiv(taxConstants.CPPBasicExemption, p1, 12) + MathUtil.CFindMin(a1, a2);
            }
        }

    }
}

/*
 * Supplies two menu verbs that find the start date whose window holds the largest total of medical
 * expenses. Verb 0 also sorts the source tables; verb 1 only optimises. Execute dispatches to the
 * abstract Optimize and SortTables that subclasses provide, then recalculates the owner.
 * CalculateMaxClaimStartDate sorts the combined table and tries several candidate start dates. For
 * each candidate it sums amounts through CalculateExpenseClaim.
 */
using System;
using System.Collections.Generic;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client {
    public abstract class TMedicalExpensesAbstract : FieldPlugIn {
        /// <summary>
        /// A zero date is treated as 100000, so undated rows sort after every row whose date is
        /// smaller than that.
        /// </summary>
        protected class TMedicalExpensesComparer : IComparer<TExpandingGroupRow> {
            public int Compare(TExpandingGroupRow firstGroup, TExpandingGroupRow secondGroup) {
                var firstDate = (((TSingleGroup)firstGroup).R[0] == 0) ? 100000 : ((TSingleGroup)firstGroup).R[0];
                var secondDate = (((TSingleGroup)secondGroup).R[0] == 0) ? 100000 : ((TSingleGroup)secondGroup).R[0];

                return firstDate.CompareTo(secondDate);
            }
        }

        /// <summary>
        /// Any verb id, including unknown ones, still ends with a recalculation of the owner.
        /// </summary>
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode) {
            switch (AVerbId) {
                case 0:
                    Optimize(AGPClient);
                    SortTables(AGPClient);
                    break;

                case 1:
                    Optimize(AGPClient);
                    break;
            }

            AGPClient.Owner.Calculate();
        }

        /// <summary>
        /// For a verb id other than 0 or 1, the caption is returned empty and the hint is empty.
        /// </summary>
        public override string GetVerb(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode, out string Hint, out int HelpContext, out int AShortCutValue) {
            var resources = AGPClient.GPFormSet.Strings;
            var result = string.Empty;

            AShortCutValue = 0;
            HelpContext = 0;

            switch (AVerbId) {
                case 0:
                    result = resources[T12012Main.mstMedicalOptimizeCaption];
                    Hint = resources[T12012Main.mstMedicalOptimizeHint];
                    break;

                case 1:
                    result = resources[T12012Main.mstMedicalOptimizeCaptionNoSort];
                    Hint = resources[T12012Main.mstMedicalOptimizeHint];
                    break;

                default:
                    Hint = string.Empty;
                    break;
            }

            return result;
        }

        public override int GetVerbCount(IGPClient AGPClient, IFieldCode AFieldCode) {
            return 2;
        }

        /// <summary>
        /// The first candidate is the tax-year start, then each row's own date, then each row's
        /// DateUtil.YearStart date. A later candidate wins only on a strictly larger claim, so ties
        /// keep the earlier one. For example, if the tax-year start yields 400, a row date yields
        /// 700 and a later year start also yields 700, the row date is kept. The method returns 0
        /// when the best claim is not above zero.
        /// </summary>
        protected decimal CalculateMaxClaimStartDate(TExpandingGroup AMedicalTable) {
            // This sorts the caller's table in place, which changes its row order.
            AMedicalTable.Sort(new TMedicalExpensesComparer());

            int firstDate = TaxYearConstants.CurrentYearTaxConstants.StartOfTaxYear;

            decimal maxClaim = CalculateExpenseClaim(firstDate, AMedicalTable);

            for (int i = 0; i < AMedicalTable.GroupCount; i++) {
                int date = (int)((TSingleGroup)AMedicalTable[i]).R[0];
                decimal claim = CalculateExpenseClaim(date, AMedicalTable);

                if (claim > maxClaim) {
                    maxClaim = claim;
                    firstDate = date;
                }
            }

            for (int i = 0; i < AMedicalTable.GroupCount; i++) {
                int date = DateUtil.YearStart((int)((TSingleGroup)AMedicalTable[i]).R[0]);
                decimal claim = CalculateExpenseClaim(date, AMedicalTable);

                if (claim > maxClaim) {
                    maxClaim = claim;
                    firstDate = date;
                }
            }

            return (maxClaim > 0) ? firstDate : 0;
        }

        /// <summary>
        /// Sums R[1] of every row whose R[0] lies inclusively between FirstDate and
        /// DateUtil.YearEnd(FirstDate). The result is 0 when that end date falls outside the
        /// current tax year's start and end. Such candidates therefore can never win.
        /// </summary>
        private decimal CalculateExpenseClaim(int FirstDate, TExpandingGroup MedicalTable) {
            decimal result = 0;

            int LastDate = DateUtil.YearEnd(FirstDate);

            if ((LastDate >= TaxYearConstants.CurrentYearTaxConstants.StartOfTaxYear) && (LastDate <= TaxYearConstants.CurrentYearTaxConstants.EndOfTaxYear)) {
                for (int i = 0; i < MedicalTable.GroupCount; i++) {
                    if ((((TSingleGroup)MedicalTable[i]).R[0] >= FirstDate) && (((TSingleGroup)MedicalTable[i]).R[0] <= LastDate)) {
                        result = result + ((TSingleGroup)MedicalTable[i]).R[1];
                    }
                }
            }

            return result;
        }

        protected abstract void Optimize(IGPClient AGPClient);

        protected abstract void SortTables(IGPClient AGPClient);
    }
}

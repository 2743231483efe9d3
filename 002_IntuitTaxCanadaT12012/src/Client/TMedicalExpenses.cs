/*
 * Merges the client's four dependant medical-expense tables into one combined table. It then asks
 * the shared base class for the best claim start date and stores that date. It can also sort each
 * of the four source tables by date.
 */
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12012.Client {
    public class TMedicalExpenses : TMedicalExpensesAbstract {
        /// <summary>
        /// The date goes into T1MedicalExpenses[20] only when it is positive. A result of 0 means
        /// no window had a positive claim, so the field keeps its current value.
        /// </summary>
        protected override void Optimize(IGPClient AGPClient) {
            var client = (T12012Client)AGPClient;
            var medicalTable = GetMedicalTable(AGPClient);

            var firstDate = CalculateMaxClaimStartDate(medicalTable);
            if (firstDate > 0) {
                client.T1MedicalExpenses[20] = firstDate;
            }
        }

        /// <summary>
        /// Each table is sorted by date and then renumbered, so its slip numbers follow the new row
        /// order.
        /// </summary>
        protected override void SortTables(IGPClient AGPClient) {
            var client = (T12012Client)AGPClient;
            var comp = new TMedicalExpensesComparer();

            client.T1MedicalTableDependants.Sort(comp);
            client.T1MedicalTableDependants.ResetSlipNumbers();
            client.T1MedicalTableOtherDependant1st.Sort(comp);
            client.T1MedicalTableOtherDependant1st.ResetSlipNumbers();
            client.T1MedicalTableOtherDependant2nd.Sort(comp);
            client.T1MedicalTableOtherDependant2nd.ResetSlipNumbers();
            client.T1MedicalTableOtherDependant3rd.Sort(comp);
            client.T1MedicalTableOtherDependant3rd.ResetSlipNumbers();
        }

        private TExpandingGroup GetMedicalTable(IGPClient AGPClient) {
            var client = (T12012Client)AGPClient;

            // The combined table is cleared first so that rows from an earlier run do not add to
            // the sums.
            client.T1MedicalTable.Clear();

            // Only columns 0 and 1 are listed. The base class reads R[0] of each row as a date and
            // R[1] as an amount.
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableDependants, new[] {0, 1}, new int[] {}, new int[] {});
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableOtherDependant1st, new[] {0, 1}, new int[] {}, new int[] {});
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableOtherDependant2nd, new[] {0, 1}, new int[] {}, new int[] {});
            T1TaxUtil.CopyExpandableTable(client.T1MedicalTable, client.T1MedicalTableOtherDependant3rd, new[] {0, 1}, new int[] {}, new int[] {});

            return client.T1MedicalTable;
        }
    }
}

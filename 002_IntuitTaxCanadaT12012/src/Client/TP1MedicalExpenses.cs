/*
 * Applies the shared medical-expense optimisation to TP1MedicalTable. The table is copied into
 * TP1MedicalOptimize, the best start date is found, and that date is written to TP1Medical[0] for
 * the client and for the spouse when one is linked.
 */
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12012.Client {
    public class TP1MedicalExpenses : TMedicalExpensesAbstract {
        protected override void Optimize(IGPClient AGPClient) {
            var client = (T12012Client)AGPClient;
            var medicalTable = GetMedicalTable(AGPClient);

            var firstDate = CalculateMaxClaimStartDate(medicalTable);
            // Nothing is written when the base class returns 0, meaning no positive claim was
            // found.
            if (firstDate > 0) {
                client.TP1Medical[0] = firstDate;

                // The WriteEnabled flag is masked off and RecalculateDependancy is set on field 0
                // after the value is written.
                client.TP1Medical.AndOrRF(0, ~FieldFlags.WriteEnabled, FieldFlags.RecalculateDependancy);

                // The spouse's field is put into WriteEnabled mode before the same date is
                // assigned. Its flags are then adjusted the same way.
                if (client.Spouse != null) {
                    ((T12012Client)client.Spouse).TP1Medical.ChangeMode = FieldFlags.WriteEnabled;
                    ((T12012Client)client.Spouse).TP1Medical[0] = firstDate;

                    ((T12012Client)client.Spouse).TP1Medical.AndOrRF(0, ~FieldFlags.WriteEnabled, FieldFlags.RecalculateDependancy);
                }
            }
        }

        protected override void SortTables(IGPClient AGPClient) {
            var client = (T12012Client)AGPClient;
            var comp = new TMedicalExpensesComparer();

            client.TP1MedicalTable.Sort(comp);
            // Slip numbers are reset so they match the sorted row order.
            client.TP1MedicalTable.ResetSlipNumbers();
        }

        private TExpandingGroup GetMedicalTable(IGPClient AGPClient) {
            var client = (T12012Client)AGPClient;

            // The optimisation table is cleared before copying so no stale rows remain in the
            // sums.
            client.TP1MedicalOptimize.Clear();

            T1TaxUtil.CopyExpandableTable(client.TP1MedicalOptimize, client.TP1MedicalTable, new[] {0, 1}, new int[] {}, new int[] {});

            return client.TP1MedicalOptimize;
        }
    }
}

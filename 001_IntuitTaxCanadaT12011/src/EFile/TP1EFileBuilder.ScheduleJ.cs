/*
 * Copies the Schedule J figures of a T12011Client into a TP1 e-file XML element, using the
 * AddNumberValue, AddCurrencyValue and expanding-value helpers. BuildTP1J is a private static
 * member of the partial TP1EFileBuilder, so it shares no instance state and only writes into the
 * XElement it is given. Nothing is written unless B[0] of TP1ScheduleJ is above zero. Past that
 * test, whole blocks depend on R[24] of TP1ScheduleJ and on other values, while codes such as J24,
 * J34, J36 and J90 are always passed. Expense rows are read from TP1ScheduleJExpensesTable by
 * group index, and each read is guarded by GroupCount.
 */
using System.Xml.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.EFile
{
    /// <summary>
    /// TP1EFileBuilder class to perform EFile specific method calls
    /// </summary>
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        #region private methods

        /// <summary>
        /// Reads t1Client and adds values to tp1J in place, with no return value. A null t1Client
        /// throws NullReferenceException at the first test, before tp1J is touched.
        /// </summary>
        private static void BuildTP1J(T12011Client t1Client, XElement tp1J)
        {
            
            // When B[0] is zero or negative, the method makes no call on tp1J and leaves the
            // element exactly as the caller passed it.
            if (t1Client.TP1ScheduleJ.B[0] > 0)
            {

                // Each of these passes the constant 1 and a flag that is true only when the
                // matching B entry equals exactly 1, so any other value, such as 2 or -1, gives
                // false. B[4] is not read here, and J1D takes B[5].
                tp1J.AddNumberValue("J1A", 1, t1Client.TP1ScheduleJ.B[1] == 1);
                tp1J.AddNumberValue("J1B", 1, t1Client.TP1ScheduleJ.B[2] == 1);
                tp1J.AddNumberValue("J1C", 1, t1Client.TP1ScheduleJ.B[3] == 1);
                tp1J.AddNumberValue("J1D", 1, t1Client.TP1ScheduleJ.B[5] == 1);

                // J2 reads R[161] directly with the flag true, whatever the number of receipt
                // groups.
                tp1J.AddCurrencyValue("J2", t1Client.TP1ScheduleJ.R[161], true);
                // The receipts table feeds three fixed slots, A, B and C, for groups 0, 1 and 2,
                // each read at field 0. The string slot's flag needs the group to exist and its
                // R[0] to be above zero. Because && short-circuits, with GroupCount 2 the C test
                // stops at GroupCount > 2 and never indexes group 2. A group that is not a
                // TSingleGroup makes the cast throw InvalidCastException. Groups past index 2 are
                // not passed.
                tp1J.AddExpandingStringValue("J2A1", t1Client.TP1ScheduleJ2ReceiptsTable, 0, 0, (t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 0 && ((TSingleGroup)t1Client.TP1ScheduleJ2ReceiptsTable[0]).R[0] > 0));
                // Unlike the string slot, the currency slot's flag only needs the group to exist,
                // so a group whose R[0] is zero still gets a true flag here.
                tp1J.AddExpandingCurrencyValue("J2A2", t1Client.TP1ScheduleJ2ReceiptsTable, 0, 0, (t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 0));
                tp1J.AddExpandingStringValue("J2B1", t1Client.TP1ScheduleJ2ReceiptsTable, 1, 0, (t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 1 && ((TSingleGroup)t1Client.TP1ScheduleJ2ReceiptsTable[1]).R[0] > 0));
                tp1J.AddExpandingCurrencyValue("J2B2", t1Client.TP1ScheduleJ2ReceiptsTable, 1, 0, (t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 1));
                tp1J.AddExpandingStringValue("J2C1", t1Client.TP1ScheduleJ2ReceiptsTable, 2, 0, (t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 2 && ((TSingleGroup)t1Client.TP1ScheduleJ2ReceiptsTable[2]).R[0] > 0));
                tp1J.AddExpandingCurrencyValue("J2C2", t1Client.TP1ScheduleJ2ReceiptsTable, 2, 0, (t1Client.TP1ScheduleJ2ReceiptsTable.GroupCount > 2));

                // Expense detail and totals are passed only when both the totals' R[6] and R[24]
                // of TP1ScheduleJ are above zero. The totals' R[6] is used only for this test and
                // is not passed as a value below.
                if (t1Client.TP1ScheduleJExpenseTotals.R[6] > 0 && t1Client.TP1ScheduleJ.R[24] > 0)
                {
                    // Expense groups are read from index 1, so group 0 of
                    // TP1ScheduleJExpensesTable is never read in this method. Each GroupCount
                    // check guards its own index: with GroupCount 4, only groups 1, 2 and 3 are
                    // read, giving codes J10 through J12.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 1)
                    {
						// Each group gives eight values: R[7] under the two-digit code, then R[0]
						// to R[6] under that code with 1 to 7 appended. Group n maps to code
						// J(n+9), so group 1 gives J10 and J101 to J107, all with the flag true.
						tp1J.AddCurrencyValue("J10", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[7], true);
						tp1J.AddCurrencyValue("J101", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[0], true);
						tp1J.AddCurrencyValue("J102", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[1], true);
						tp1J.AddCurrencyValue("J103", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[2], true);
						tp1J.AddCurrencyValue("J104", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[3], true);
						tp1J.AddCurrencyValue("J105", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[4], true);
						tp1J.AddCurrencyValue("J106", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[5], true);
						tp1J.AddCurrencyValue("J107", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[1]).R[6], true);
					}
                    // Group 2 follows the same layout as group 1, shifted to J11 and J111 to J117.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 2)
                    {
						tp1J.AddCurrencyValue("J11", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[7], true);
						tp1J.AddCurrencyValue("J111", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[0], true);
						tp1J.AddCurrencyValue("J112", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[1], true);
						tp1J.AddCurrencyValue("J113", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[2], true);
						tp1J.AddCurrencyValue("J114", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[3], true);
						tp1J.AddCurrencyValue("J115", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[4], true);
						tp1J.AddCurrencyValue("J116", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[5], true);
						tp1J.AddCurrencyValue("J117", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[2]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 3)
                    {
						tp1J.AddCurrencyValue("J12", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[7], true);
						tp1J.AddCurrencyValue("J121", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[0], true);
						tp1J.AddCurrencyValue("J122", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[1], true);
						tp1J.AddCurrencyValue("J123", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[2], true);
						tp1J.AddCurrencyValue("J124", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[3], true);
						tp1J.AddCurrencyValue("J125", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[4], true);
						tp1J.AddCurrencyValue("J126", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[5], true);
						tp1J.AddCurrencyValue("J127", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[3]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 4)
                    {
						tp1J.AddCurrencyValue("J13", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[7], true);
						tp1J.AddCurrencyValue("J131", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[0], true);
						tp1J.AddCurrencyValue("J132", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[1], true);
						tp1J.AddCurrencyValue("J133", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[2], true);
						tp1J.AddCurrencyValue("J134", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[3], true);
						tp1J.AddCurrencyValue("J135", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[4], true);
						tp1J.AddCurrencyValue("J136", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[5], true);
						tp1J.AddCurrencyValue("J137", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[4]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 5)
                    {
						tp1J.AddCurrencyValue("J14", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[7], true);
						tp1J.AddCurrencyValue("J141", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[0], true);
						tp1J.AddCurrencyValue("J142", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[1], true);
						tp1J.AddCurrencyValue("J143", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[2], true);
						tp1J.AddCurrencyValue("J144", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[3], true);
						tp1J.AddCurrencyValue("J145", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[4], true);
						tp1J.AddCurrencyValue("J146", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[5], true);
						tp1J.AddCurrencyValue("J147", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[5]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 6)
                    {
						tp1J.AddCurrencyValue("J15", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[7], true);
						tp1J.AddCurrencyValue("J151", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[0], true);
						tp1J.AddCurrencyValue("J152", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[1], true);
						tp1J.AddCurrencyValue("J153", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[2], true);
						tp1J.AddCurrencyValue("J154", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[3], true);
						tp1J.AddCurrencyValue("J155", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[4], true);
						tp1J.AddCurrencyValue("J156", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[5], true);
						tp1J.AddCurrencyValue("J157", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[6]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 7)
                    {
						tp1J.AddCurrencyValue("J16", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[7], true);
						tp1J.AddCurrencyValue("J161", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[0], true);
						tp1J.AddCurrencyValue("J162", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[1], true);
						tp1J.AddCurrencyValue("J163", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[2], true);
						tp1J.AddCurrencyValue("J164", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[3], true);
						tp1J.AddCurrencyValue("J165", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[4], true);
						tp1J.AddCurrencyValue("J166", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[5], true);
						tp1J.AddCurrencyValue("J167", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[7]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 8)
                    {
						tp1J.AddCurrencyValue("J17", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[7], true);
						tp1J.AddCurrencyValue("J171", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[0], true);
						tp1J.AddCurrencyValue("J172", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[1], true);
						tp1J.AddCurrencyValue("J173", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[2], true);
						tp1J.AddCurrencyValue("J174", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[3], true);
						tp1J.AddCurrencyValue("J175", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[4], true);
						tp1J.AddCurrencyValue("J176", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[5], true);
						tp1J.AddCurrencyValue("J177", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[8]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 9)
                    {
						tp1J.AddCurrencyValue("J18", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[7], true);
						tp1J.AddCurrencyValue("J181", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[0], true);
						tp1J.AddCurrencyValue("J182", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[1], true);
						tp1J.AddCurrencyValue("J183", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[2], true);
						tp1J.AddCurrencyValue("J184", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[3], true);
						tp1J.AddCurrencyValue("J185", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[4], true);
						tp1J.AddCurrencyValue("J186", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[5], true);
						tp1J.AddCurrencyValue("J187", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[9]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 10)
                    {
						tp1J.AddCurrencyValue("J19", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[7], true);
						tp1J.AddCurrencyValue("J191", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[0], true);
						tp1J.AddCurrencyValue("J192", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[1], true);
						tp1J.AddCurrencyValue("J193", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[2], true);
						tp1J.AddCurrencyValue("J194", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[3], true);
						tp1J.AddCurrencyValue("J195", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[4], true);
						tp1J.AddCurrencyValue("J196", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[5], true);
						tp1J.AddCurrencyValue("J197", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[10]).R[6], true);
					}
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 11)
                    {
						tp1J.AddCurrencyValue("J20", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[7], true);
						tp1J.AddCurrencyValue("J201", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[0], true);
						tp1J.AddCurrencyValue("J202", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[1], true);
						tp1J.AddCurrencyValue("J203", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[2], true);
						tp1J.AddCurrencyValue("J204", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[3], true);
						tp1J.AddCurrencyValue("J205", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[4], true);
						tp1J.AddCurrencyValue("J206", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[5], true);
						tp1J.AddCurrencyValue("J207", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[11]).R[6], true);
					}
                    // This is the last group block: group 12 gives J21. Groups at index 13 or
                    // higher are not read, however large GroupCount is.
                    if (t1Client.TP1ScheduleJExpensesTable.GroupCount > 12)
                    {
						tp1J.AddCurrencyValue("J21", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[7], true);
						tp1J.AddCurrencyValue("J211", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[0], true);
						tp1J.AddCurrencyValue("J212", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[1], true);
						tp1J.AddCurrencyValue("J213", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[2], true);
						tp1J.AddCurrencyValue("J214", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[3], true);
						tp1J.AddCurrencyValue("J215", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[4], true);
						tp1J.AddCurrencyValue("J216", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[5], true);
						tp1J.AddCurrencyValue("J217", ((TSingleGroup)t1Client.TP1ScheduleJExpensesTable[12]).R[6], true);
					}

					// Totals fields R[0] to R[5] go to J222 to J227 with the flag true. They run
					// after the group blocks but still inside the R[6]/R[24] test, so they are
					// passed even when GroupCount is 1 or less and no group block ran.
					tp1J.AddCurrencyValue("J222", t1Client.TP1ScheduleJExpenseTotals.R[0], true);
					tp1J.AddCurrencyValue("J223", t1Client.TP1ScheduleJExpenseTotals.R[1], true);
					tp1J.AddCurrencyValue("J224", t1Client.TP1ScheduleJExpenseTotals.R[2], true);
					tp1J.AddCurrencyValue("J225", t1Client.TP1ScheduleJExpenseTotals.R[3], true);
					tp1J.AddCurrencyValue("J226", t1Client.TP1ScheduleJExpenseTotals.R[4], true);
					tp1J.AddCurrencyValue("J227", t1Client.TP1ScheduleJExpenseTotals.R[5], true);
				}

				// J24 sits outside the expense test, so R[170] is passed whenever B[0] is above
				// zero, even when the expense detail is skipped.
				tp1J.AddCurrencyValue("J24", t1Client.TP1ScheduleJ.R[170], true);

                // This block needs both R[131] and R[24] above zero. R[131] is passed as J34 below
                // regardless of this test, so J34 can carry a value while J301 to J332 are
                // skipped.
                if (t1Client.TP1ScheduleJ.R[131] > 0 && t1Client.TP1ScheduleJ.R[24] > 0)
                {
				    tp1J.AddCurrencyValue("J301", t1Client.TP1ScheduleJ.R[122], true);
				    tp1J.AddCurrencyValue("J302", t1Client.TP1ScheduleJ.R[123], true);
				    // J321 and J322 go through AddNumberValue rather than AddCurrencyValue, so
				    // R[127] and R[128] go to the number helper while their neighbours use the
				    // currency one.
				    tp1J.AddNumberValue("J321", t1Client.TP1ScheduleJ.R[127], true);
					tp1J.AddNumberValue("J322", t1Client.TP1ScheduleJ.R[128], true);
				    tp1J.AddCurrencyValue("J331", t1Client.TP1ScheduleJ.R[129], true);
				    tp1J.AddCurrencyValue("J332", t1Client.TP1ScheduleJ.R[130], true);
				}

                tp1J.AddCurrencyValue("J34", t1Client.TP1ScheduleJ.R[131], true);
				tp1J.AddCurrencyValue("J36", t1Client.TP1ScheduleJ.R[133], true);

                // R[24] alone gates this group. The indices are not contiguous: J84 reads R[152]
                // and J88 reads R[157], while R[146] to R[151] and R[153] to R[156] are not read
                // here.
                if (t1Client.TP1ScheduleJ.R[24] > 0)
                {
				    tp1J.AddCurrencyValue("J50", t1Client.TP1ScheduleJ.R[142], true);
				    tp1J.AddCurrencyValue("J52", t1Client.TP1ScheduleJ.R[143], true);
				    tp1J.AddCurrencyValue("J54", t1Client.TP1ScheduleJ.R[144], true);
				    tp1J.AddCurrencyValue("J56", t1Client.TP1ScheduleJ.R[145], true);
				    tp1J.AddCurrencyValue("J84", t1Client.TP1ScheduleJ.R[152], true);
				    tp1J.AddCurrencyValue("J88", t1Client.TP1ScheduleJ.R[157], true);
				}

				// J90 is passed last and unconditionally within the B[0] test. It uses the same
				// R[24] that gates the J50 group, the J30x group and the expense detail, so when
				// R[24] is zero those blocks are skipped but J90 still receives that zero.
				tp1J.AddCurrencyValue("J90", t1Client.TP1ScheduleJ.R[24], true);
			}
        }
        #endregion
    }
}

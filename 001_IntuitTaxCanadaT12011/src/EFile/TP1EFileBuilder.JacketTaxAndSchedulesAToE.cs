/*
 * Copies values already held on a T12011Client into e-file XML. Each static method takes the
 * client and an XElement and makes a run of Add… extension calls. Each call pairs a fixed element
 * code with a value read from one of the client's forms and a boolean computed from that client.
 * The two public methods fill a jacket element: first the income tax lines, then the refund or
 * balance lines. The private methods fill elements for TP1 schedules A through E. Only local flags
 * are kept, so the methods share no state, but inside a method a reused or reassigned flag means a
 * call's position decides which condition it gets.
 */
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using System;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
      
            /// <summary>
            /// Writes the income tax lines of the jacket. Most calls pass true as the condition.
            /// The pattern differs only for flag codes (TP403, TP404, TP405, TP436, TP444), which
            /// send a constant 1 when the matching TP1.B entry equals 1, and for TP437 and TP4391.
            /// Values come mostly from TP1.R, with some from TP1EFILE, TP1OtherCredits and
            /// Schedule1.
            /// </summary>
            public static void BuildJacketIncomeTax(T12011Client t1Client, XElement jacket)
		{
			jacket.AddCurrencyValue("TP401", t1Client.TP1.R[150], true);

			jacket.AddNumberValue("TP401A", t1Client.TP1EFILE[29], true);
			jacket.AddNumberValue("TP403", 1, t1Client.TP1.B[17] == 1);
			jacket.AddNumberValue("TP404", 1, t1Client.TP1.B[18] == 1);
			jacket.AddNumberValue("TP405", 1, t1Client.TP1.B[22] == 1);
            jacket.AddCurrencyValue("TP413", t1Client.TP1.R[152], true);

            // The four TP414x codes come from scattered TP1OtherCredits rows (3, 79, 43, 83), not
            // from TP1, so their order here does not follow row order.
            jacket.AddCurrencyValue("TP4141", t1Client.TP1OtherCredits.R[3], true);

            jacket.AddCurrencyValue("TP4142", t1Client.TP1OtherCredits.R[79], true);

            jacket.AddCurrencyValue("TP4144", t1Client.TP1OtherCredits.R[43], true);

            jacket.AddCurrencyValue("TP4145", t1Client.TP1OtherCredits.R[83], true);
            jacket.AddCurrencyValue("TP415", t1Client.TP1.R[154], true);
            jacket.AddCurrencyValue("TP422", t1Client.TP1.R[162], true);
            jacket.AddCurrencyValue("TP424", t1Client.TP1.R[159], true);
            jacket.AddCurrencyValue("F413", t1Client.Schedule1.R[124], true);
            jacket.AddCurrencyValue("TP425", t1Client.TP1.R[39], true);
            jacket.AddCurrencyValue("TP430", t1Client.TP1.R[40], true);
            jacket.AddCurrencyValue("TP432", t1Client.TP1.R[160], true);
            // The value is "22" prefixed to TP1.S[14], sent only when S[14] is neither null, empty
            // nor "0". For example, S[14] = "5" sends "225", while S[14] = "0" gives a false
            // condition. The string is built before the test runs, and concatenating a null gives
            // just "22".
            jacket.AddStringValue("TP437", "22" + t1Client.TP1.S[14], (!string.IsNullOrEmpty(t1Client.TP1.S[14]) && !"0".Equals(t1Client.TP1.S[14])));
            
            jacket.AddNumberValue("TP436", 1, t1Client.TP1.B[21] == 1);
            jacket.AddCurrencyValue("TP438", t1Client.TP1.R[54], true);
            jacket.AddCurrencyValue("TP439", t1Client.TP1.R[214], true);
            // Sends 1 only when TP1.B[15] is 1 and NCSum over 13 and 15 on TP1ScheduleR, plus
            // TP1ScheduleL[9], is strictly under 2000. For example, 1500 + 400 = 1900 qualifies,
            // but 1500 + 500 = 2000 does not.
            jacket.AddNumberValue("TP4391", 1, (t1Client.TP1.B[15] == 1 && (t1Client.TP1ScheduleR.NCSum(new int[] { 13, 15 }) + t1Client.TP1ScheduleL[9]) < 2000));
            jacket.AddCurrencyValue("TP441", t1Client.TP1.R[55], true);
            jacket.AddCurrencyValue("TP443", t1Client.TP1.R[161], true);
            
            jacket.AddNumberValue("TP444", 1, t1Client.TP1.B[10] == 1);
            jacket.AddCurrencyValue("TP445", t1Client.TP1.R[164], true); 
            jacket.AddCurrencyValue("TP446", t1Client.TP1.R[165], true);
            // TP449 is written as a string produced by FormatLineCode from the numeric TP1.R[166],
            // not as a currency value.
            jacket.AddStringValue("TP449", FormatLineCode(t1Client.TP1.R[166]), true);
            jacket.AddCurrencyValue("TP448", t1Client.TP1.R[73], true);
            // TP1.R[72] goes through AddNumberValue, unlike its neighbour TP448, which uses the
            // currency form.
            jacket.AddNumberValue("TP4481", t1Client.TP1.R[72], true);
            jacket.AddCurrencyValue("TP450", t1Client.TP1.R[168], true);
        }

            /// <summary>
            /// Writes the refund and balance lines of the jacket. It mixes rows from TP1, VD358,
            /// TPF1W, TP1EFILE, TP1OtherCredits, TP10299, TP1029863 and the repeating group
            /// TP1029836ECVehicleInfo. Only the VD358 identification number, the two TP10299
            /// strings, TP4625 and the vehicle dates have conditions other than true.
            /// </summary>
            public static void BuildJacketRefundOrTaxDue(T12011Client t1Client, XElement jacket)
		{
			jacket.AddCurrencyValue("TP451", t1Client.TP1.R[180], true);
			jacket.AddCurrencyValue("TP452", t1Client.TP1.R[181], true);
			jacket.AddCurrencyValue("TP453", t1Client.TP1.R[182], true);
			jacket.AddCurrencyValue("TP454", t1Client.TP1.R[183], true);
			jacket.AddCurrencyValue("TP457", t1Client.TP1.R[215], true);
			jacket.AddCurrencyValue("TP458", t1Client.TP1.R[226], true);
			jacket.AddCurrencyValue("TP459", t1Client.TP1.R[185], true);
            // TP4591 to TP4593 take VD358 rows 59, 1 and 4 unconditionally. The identification
            // number that follows is gated separately.
            jacket.AddCurrencyValue("TP4591", t1Client.VD358.R[59], true);
            jacket.AddCurrencyValue("TP4592", t1Client.VD358.R[1], true);
            jacket.AddCurrencyValue("TP4593", t1Client.VD358.R[4], true);
            // The number from VD358.S[9] passes through FormatIdentificationNumber. It is sent
            // only when VD358[12] is above zero and VD358.B[1] is exactly 2. Both tests must hold,
            // so B[1] = 1 with a positive [12] still gives false.
            jacket.AddStringValue("TP4595", FormatIdentificationNumber(t1Client.VD358.S[9]), (t1Client.VD358[12] > 0 && t1Client.VD358.B[1] == 2));
			jacket.AddStringValue("TP461", t1Client.TPF1W.S[34], true);
			jacket.AddStringValue("TP4611", t1Client.TP1EFILE.S[6], true);
			jacket.AddCurrencyValue("TP462", t1Client.TP1.R[188], true);
			// This flag is computed once from TP1OtherCredits.R[20] and used only as the condition
			// for TP4621 and TP4622. A value of zero or a negative one makes it false.
			bool hasT661 = t1Client.TP1OtherCredits.R[20] > 0;
           
			// Without this guard, Trim on a null S[37] would throw a NullReferenceException. When
			// the string is null or empty, TP4621 is not added at all, whatever hasT661 says. The
			// result of Trim is then passed to DelphiSubstring with 0 and 15.
			if (!string.IsNullOrEmpty(t1Client.TP10299.S[37]))
			{
				jacket.AddStringValue("TP4621", StrUtil.DelphiSubstring(t1Client.TP10299.S[37].Trim(), 0, 15), hasT661);
			}
			// Same guard and DelphiSubstring(…, 0, 15) cut as TP4621, applied here to
			// TP10299.S[28].
			if (!string.IsNullOrEmpty(t1Client.TP10299.S[28]))
			{
				jacket.AddStringValue("TP4622", StrUtil.DelphiSubstring(t1Client.TP10299.S[28].Trim(), 0, 15), hasT661);
			}
			jacket.AddCurrencyValue("TP4623", t1Client.TP10299.R[16], true);
             // The value comes from TP1029863.R[8], but the condition tests a different row, R[12]
             // > 0. This is also the only call in the file that passes an extra false argument.
             jacket.AddCurrencyValue("TP4625", t1Client.TP1029863.R[8], (t1Client.TP1029863.R[12] > 0), false);
			
			jacket.AddCurrencyValue("TP4626", t1Client.TP1OtherCredits.R[26], true);
			jacket.AddCurrencyValue("TP4627", t1Client.TP1OtherCredits.R[27], true);
			// Each index into the vehicle group is reached only after GroupCount shows that slot
			// exists, so at most four groups are read and an index past the end is never used. For
			// example, GroupCount = 2 considers only TP4628 and TP4629. Each date is then sent
			// only when that group's R[0] is above zero.
			if (t1Client.TP1029836ECVehicleInfo.GroupCount > 0)
			{
				jacket.AddDateValue("TP4628", ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[0]).R[0], ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[0]).R[0] > 0);
				if (t1Client.TP1029836ECVehicleInfo.GroupCount > 1)
				{
					jacket.AddDateValue("TP4629", ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[1]).R[0], ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[1]).R[0] > 0);
				}
				if (t1Client.TP1029836ECVehicleInfo.GroupCount > 2)
				{
					jacket.AddDateValue("TP46210", ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[2]).R[0], ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[2]).R[0] > 0);
				}
				if (t1Client.TP1029836ECVehicleInfo.GroupCount > 3)
				{
					jacket.AddDateValue("TP46211", ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[3]).R[0], ((TSingleGroup)t1Client.TP1029836ECVehicleInfo[3]).R[0] > 0);
				}
			}
			// These eight calls run whatever GroupCount is, and they pass the group itself rather
			// than an indexed item. They use positions 0 to 3 with a fixed 2 for strings (TP46212
			// to TP46215) and a fixed 1 for dates (TP46216 to TP46219).
			jacket.AddExpandingStringValue("TP46212", t1Client.TP1029836ECVehicleInfo, 0, 2, true);
			jacket.AddExpandingStringValue("TP46213", t1Client.TP1029836ECVehicleInfo, 1, 2, true);
			jacket.AddExpandingStringValue("TP46214", t1Client.TP1029836ECVehicleInfo, 2, 2, true);
			jacket.AddExpandingStringValue("TP46215", t1Client.TP1029836ECVehicleInfo, 3, 2, true);
			jacket.AddExpandingDateValue("TP46216", t1Client.TP1029836ECVehicleInfo, 0, 1, true);
			jacket.AddExpandingDateValue("TP46217", t1Client.TP1029836ECVehicleInfo, 1, 1, true);
			jacket.AddExpandingDateValue("TP46218", t1Client.TP1029836ECVehicleInfo, 2, 1, true);
			jacket.AddExpandingDateValue("TP46219", t1Client.TP1029836ECVehicleInfo, 3, 1, true);
			jacket.AddCurrencyValue("TP465", t1Client.TP1.R[189], true);
			jacket.AddCurrencyValue("TP466", t1Client.TP1.R[227], true);
			jacket.AddCurrencyValue("TP468", t1Client.TP1.R[228], true);
			jacket.AddCurrencyValue("TP470T", t1Client.TP1.R[190], true);
			jacket.AddCurrencyValue("TP478", t1Client.TP1.R[193], true);
			jacket.AddCurrencyValue("TP480", t1Client.TP1[194], true);
            

        }
       
        



    /// <summary>
    /// Fills the schedule A element from TP1ScheduleA. Every field shares one condition, so when
    /// B[0] is zero or less, none of the six fields is sent.
    /// </summary>
    private static void BuildTP1A(T12011Client t1Client, XElement tp1A)
        {
            var fieldsPopulated = t1Client.TP1ScheduleA.B[0] > 0;
            // A01 and A30 take S[5] and S[6] after StripSpacesAndHyphens removes spaces and
            // hyphens.
            tp1A.AddStringValue("A01", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleA.S[5]), fieldsPopulated);
            tp1A.AddCurrencyValue("A22", t1Client.TP1ScheduleA.R[1], fieldsPopulated);
            tp1A.AddCurrencyValue("A29", t1Client.TP1ScheduleA.R[2], fieldsPopulated);
            tp1A.AddStringValue("A30", StrUtil.StripSpacesAndHyphens(t1Client.TP1ScheduleA.S[6]), fieldsPopulated);
            tp1A.AddCurrencyValue("A56", t1Client.TP1ScheduleA.R[0], fieldsPopulated);
            
            tp1A.AddCurrencyValue("A70", t1Client.TP1ScheduleA.R[34], fieldsPopulated);
        }

		/// <summary>
		/// Fills the schedule B element. Each group of detail rows needs fieldsPopulated and a test
		/// on the total that group reports. The same ratioRowsPopulated variable is reassigned
		/// three times, so moving a call past a reassignment silently changes its condition.
		/// </summary>
		private static void BuildTP1B(T12011Client t1Client, XElement tp1B)
		{
			bool fieldsPopulated = t1Client.TP1ScheduleB.B[0] > 0;
            // The first test uses != 0 rather than > 0, so a negative R[15] still enables B20 to
            // B22. B34 reports R[15] itself and needs only fieldsPopulated.
            bool ratioRowsPopulated = (t1Client.TP1ScheduleB.R[15] != 0);
            tp1B.AddCurrencyValue("B20", t1Client.TP1ScheduleB.R[5], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B21", t1Client.TP1ScheduleB.R[69], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B22", t1Client.TP1ScheduleB.R[6], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B34", t1Client.TP1ScheduleB.R[15], fieldsPopulated);
            // From here on, B342 to B347 depend on R[8] being strictly positive, not on R[15].
            ratioRowsPopulated = (t1Client.TP1ScheduleB.R[8] > 0);
            tp1B.AddCurrencyValue("B342", t1Client.TP1ScheduleB.R[55], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B343", t1Client.TP1ScheduleB.R[57], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B344", t1Client.TP1ScheduleB.R[59], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B345", t1Client.TP1ScheduleB.R[70], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B347", t1Client.TP1ScheduleB.R[67], fieldsPopulated && ratioRowsPopulated);

			// B36 is gated inline on R[23] > 0, the same row that B40 reports below. B361 is read
			// from TP1EFILE.R[30] rather than from the schedule.
			tp1B.AddCurrencyValue("B36", t1Client.TP1ScheduleB.R[20], fieldsPopulated && t1Client.TP1ScheduleB.R[23] > 0);
            tp1B.AddCurrencyValue("B361", t1Client.TP1EFILE.R[30], fieldsPopulated);
            tp1B.AddCurrencyValue("B40", t1Client.TP1ScheduleB.R[23], fieldsPopulated);

			// The last reassignment ties B41 and B42 to R[31], the row that B50 reports.
			ratioRowsPopulated = t1Client.TP1ScheduleB.R[31] > 0;

            tp1B.AddCurrencyValue("B41", t1Client.TP1ScheduleB.R[33], fieldsPopulated && ratioRowsPopulated);
            tp1B.AddCurrencyValue("B42", t1Client.TP1ScheduleB.R[17], fieldsPopulated && ratioRowsPopulated);

			tp1B.AddCurrencyValue("B50", t1Client.TP1ScheduleB.R[31], fieldsPopulated);
        }


        /// <summary>
        /// Fills the schedule C element. Every call uses one flag: TP1ScheduleC.R[49] &gt; 0, the
        /// same row that C98 reports last. If R[49] is zero, no C field is sent. The F9972, F9903
        /// and F9971 values come from T1EFILE.R rows 79, 36 and 80, not from the schedule.
        /// </summary>
        private static void BuildTP1C(T12011Client t1Client, XElement  tp1C)
		{
			bool ignoreQuebecPresident = t1Client.TP1ScheduleC.R[49] > 0;

			// C10 to C17 send TP1ScheduleC.B[7] to B[14] in sequence as numbers.
			tp1C.AddNumberValue("C10", t1Client.TP1ScheduleC.B[7], ignoreQuebecPresident);
			tp1C.AddNumberValue("C11", t1Client.TP1ScheduleC.B[8], ignoreQuebecPresident);
			tp1C.AddNumberValue("C12", t1Client.TP1ScheduleC.B[9], ignoreQuebecPresident);
			tp1C.AddNumberValue("C13", t1Client.TP1ScheduleC.B[10], ignoreQuebecPresident);
			tp1C.AddNumberValue("C14", t1Client.TP1ScheduleC.B[11], ignoreQuebecPresident);
			tp1C.AddNumberValue("C15", t1Client.TP1ScheduleC.B[12], ignoreQuebecPresident);
			tp1C.AddNumberValue("C16", t1Client.TP1ScheduleC.B[13], ignoreQuebecPresident);
			tp1C.AddNumberValue("C17", t1Client.TP1ScheduleC.B[14], ignoreQuebecPresident);

			tp1C.AddCurrencyValue("C39", t1Client.TP1ScheduleC.R[1], ignoreQuebecPresident);
			tp1C.AddCurrencyValue("C40", t1Client.TP1ScheduleC.R[13], ignoreQuebecPresident);
            tp1C.AddCurrencyValue("C41", t1Client.TP1ScheduleC.R[12], ignoreQuebecPresident);
            // C42, C44, C46 and C92 send R rows as numbers, while C39 to C41 and C98 use the
            // currency form.
            tp1C.AddNumberValue("C42", t1Client.TP1ScheduleC.R[15], ignoreQuebecPresident);
            tp1C.AddCurrencyValue("F9972", t1Client.T1EFILE.R[79], ignoreQuebecPresident);
            tp1C.AddNumberValue("C44", t1Client.TP1ScheduleC.R[76], ignoreQuebecPresident);
			tp1C.AddCurrencyValue("F9903", t1Client.T1EFILE.R[36], ignoreQuebecPresident);
            tp1C.AddNumberValue("C46", t1Client.TP1ScheduleC.R[17], ignoreQuebecPresident);
            tp1C.AddCurrencyValue("F9971", t1Client.T1EFILE.R[80], ignoreQuebecPresident);
            tp1C.AddNumberValue("C92", t1Client.TP1ScheduleC.R[48], ignoreQuebecPresident);
            tp1C.AddCurrencyValue("C98", t1Client.TP1ScheduleC.R[49], ignoreQuebecPresident);
        }

		/// <summary>
		/// Fills the schedule D element. Every field needs TP1ScheduleD.B[0] &gt; 0. D44, D50 and
		/// D61 also need B[11] to equal 1, which is the answer D40 reports. D38 is a date taken
		/// from R[1], and D52 a number from R[2].
		/// </summary>
		private static void BuildTP1D(T12011Client t1Client, XElement  tp1D)
		{
			bool hasResidentialPropertyFlipRentalActivity = t1Client.TP1ScheduleD.B[0] > 0;
			tp1D.AddNumberValue("D36", t1Client.TP1ScheduleD.B[1], hasResidentialPropertyFlipRentalActivity);
			tp1D.AddDateValue("D38", t1Client.TP1ScheduleD.R[1], hasResidentialPropertyFlipRentalActivity);
						
			tp1D.AddYesNoValue("D40", t1Client.TP1ScheduleD.B[11], hasResidentialPropertyFlipRentalActivity);

			tp1D.AddYesNoValue("D44", t1Client.TP1ScheduleD.B[2], hasResidentialPropertyFlipRentalActivity && t1Client.TP1ScheduleD.B[11] == 1);
			tp1D.AddYesNoValue("D46", t1Client.TP1ScheduleD.B[3], hasResidentialPropertyFlipRentalActivity);
			tp1D.AddYesNoValue("D48", t1Client.TP1ScheduleD.B[4], hasResidentialPropertyFlipRentalActivity);

			tp1D.AddYesNoValue("D50", t1Client.TP1ScheduleD.B[6], hasResidentialPropertyFlipRentalActivity && t1Client.TP1ScheduleD.B[11] == 1);
			tp1D.AddNumberValue("D52", t1Client.TP1ScheduleD.R[2], hasResidentialPropertyFlipRentalActivity);
			tp1D.AddYesNoValue("D60", t1Client.TP1ScheduleD.B[8], hasResidentialPropertyFlipRentalActivity);
			tp1D.AddYesNoValue("D61", t1Client.TP1ScheduleD.B[12], hasResidentialPropertyFlipRentalActivity && t1Client.TP1ScheduleD.B[11] == 1);
			// D62's extra test is on its own value, B[10] > 0, so a zero B[10] is not sent even
			// when B[0] is set.
			tp1D.AddYesNoValue("D62", t1Client.TP1ScheduleD.B[10], hasResidentialPropertyFlipRentalActivity && t1Client.TP1ScheduleD.B[10] > 0);

		}

        /// <summary>
        /// Fills the schedule E element in four stages. First come unconditional totals and the
        /// T2209S block, then the E15 to E18 and T691 lines, then the TP77642 region, then the
        /// TP1ForestProd expanding group. Each stage has its own condition.
        /// </summary>
        private static void BuildTP1E(T12011Client t1Client, XElement tp1E)
		{
			tp1E.AddCurrencyValue("E402", t1Client.TP1ScheduleE.R[1], true);
			tp1E.AddCurrencyValue("E409", t1Client.TP1ScheduleE.R[5], true);
			tp1E.AddCurrencyValue("E4091", t1Client.Schedule1.R[30], true);

			// This flag tests the same row that E409 sends. E4092 sends 1 only when this flag
			// holds and T2209S.R[3] is exactly zero. F431 and F433 use the flag alone.
			bool canSelectReturnCode = t1Client.TP1ScheduleE.R[5] > 0;
			tp1E.AddNumberValue("E4092", 1, canSelectReturnCode && t1Client.T2209S.R[3] == 0);

			tp1E.AddCurrencyValue("F431", t1Client.T2209S.R[1], canSelectReturnCode);
			tp1E.AddCurrencyValue("F433", t1Client.T2209S.R[2], canSelectReturnCode);

			tp1E.AddCurrencyValue("E411", t1Client.TP1ScheduleE.R[17], true);
			tp1E.AddCurrencyValue("E13", t1Client.TP1ScheduleE.R[21], true);
			// E15 is sent only when R[23] is strictly greater than R[22]. Equal values give false.
			tp1E.AddCurrencyValue("E15", t1Client.TP1ScheduleE.R[23], t1Client.TP1ScheduleE.R[23] > t1Client.TP1ScheduleE.R[22]);

			tp1E.AddCurrencyValue("F6782", t1Client.T691.R[8], true);
			tp1E.AddCurrencyValue("F6786", t1Client.T691.R[18], true);

			tp1E.AddCurrencyValue("E17", t1Client.TP1ScheduleE.R[25], true);
			// This condition is true if any of three tests holds: R[21] > 0, R[23] > R[22], or the
			// value read through the TP1ScheduleE[25] indexer (not .R[25]) being above zero.
			tp1E.AddCurrencyValue("E18", t1Client.TP1ScheduleE.R[26], t1Client.TP1ScheduleE.R[21] > 0 || t1Client.TP1ScheduleE.R[23] > t1Client.TP1ScheduleE.R[22] || t1Client.TP1ScheduleE[25] > 0);

			// This is the first two tests of E18's condition. For example, R[21] = 0, R[23] = 300
			// and R[22] = 500 give false, so every ES field in the region below is withheld.
			bool fieldsPopulated = t1Client.TP1ScheduleE.R[21] > 0 || t1Client.TP1ScheduleE.R[23] > t1Client.TP1ScheduleE.R[22];
            #region TP77001
            // Every ES code in this region takes a TP77642.R row with the same flag. The row
            // numbers are not in code order (ES31 uses 143, ES34 uses 42), so each pair must be
            // checked individually when editing.
            tp1E.AddCurrencyValue("ES01", t1Client.TP77642.R[0], fieldsPopulated);
			tp1E.AddCurrencyValue("ES10", t1Client.TP77642.R[14], fieldsPopulated);
			tp1E.AddCurrencyValue("ES16", t1Client.TP77642.R[15], fieldsPopulated);
            tp1E.AddCurrencyValue("ES18", t1Client.TP77642.R[16], fieldsPopulated);
            tp1E.AddCurrencyValue("ES22", t1Client.TP77642.R[18], fieldsPopulated);
            tp1E.AddCurrencyValue("ES31", t1Client.TP77642.R[143], fieldsPopulated);
            tp1E.AddCurrencyValue("ES32", t1Client.TP77642.R[144], fieldsPopulated);
            tp1E.AddCurrencyValue("ES34", t1Client.TP77642.R[42], fieldsPopulated);
            tp1E.AddCurrencyValue("ES42", t1Client.TP77642.R[121], fieldsPopulated);
            tp1E.AddCurrencyValue("ES49", t1Client.TP77642.R[38], fieldsPopulated);
			tp1E.AddCurrencyValue("ES50", t1Client.TP77642.R[39], fieldsPopulated);
            tp1E.AddCurrencyValue("ES62", t1Client.TP77642.R[59], fieldsPopulated);
            tp1E.AddCurrencyValue("ES63", t1Client.TP77642.R[60], fieldsPopulated);

            tp1E.AddCurrencyValue("ES85", t1Client.TP77642.R[62], fieldsPopulated);
            tp1E.AddCurrencyValue("ES95", t1Client.TP77642.R[66], fieldsPopulated);
            tp1E.AddCurrencyValue("ES96", t1Client.TP77642.R[67], fieldsPopulated);

            tp1E.AddCurrencyValue("ES98", t1Client.TP77642.R[69], fieldsPopulated);
            tp1E.AddCurrencyValue("ES99", t1Client.TP77642.R[70], fieldsPopulated);
            tp1E.AddCurrencyValue("ES100", t1Client.TP77642.R[71], fieldsPopulated);
            tp1E.AddCurrencyValue("ES103", t1Client.TP77642.R[74], fieldsPopulated);
			tp1E.AddCurrencyValue("ES104", t1Client.TP77642.R[75], fieldsPopulated);
			tp1E.AddCurrencyValue("ES107", t1Client.TP77642.R[76], fieldsPopulated);
			tp1E.AddCurrencyValue("ES108", t1Client.TP77642.R[77], fieldsPopulated);
			tp1E.AddCurrencyValue("ES112", t1Client.TP77642.R[79], fieldsPopulated);

            tp1E.AddCurrencyValue("ES113", t1Client.TP77642.R[80], fieldsPopulated);
			tp1E.AddCurrencyValue("ES116", t1Client.TP77642.R[83], fieldsPopulated);
            tp1E.AddCurrencyValue("ES117", t1Client.TP77642.R[84], fieldsPopulated);
            tp1E.AddCurrencyValue("ES118", t1Client.TP77642.R[85], fieldsPopulated);
			tp1E.AddCurrencyValue("ES122", t1Client.TP77642.R[87], fieldsPopulated);
            tp1E.AddCurrencyValue("ES124", t1Client.TP77642.R[89], fieldsPopulated);
            tp1E.AddCurrencyValue("ES126", t1Client.TP77642.R[90], fieldsPopulated);
            tp1E.AddCurrencyValue("ES127", t1Client.TP77642.R[91], fieldsPopulated);

			tp1E.AddCurrencyValue("ES128", t1Client.TP77642.R[92], fieldsPopulated);
            tp1E.AddCurrencyValue("ES129", t1Client.TP77642.R[93], fieldsPopulated);
            tp1E.AddCurrencyValue("ES131", t1Client.TP77642.R[95], fieldsPopulated);

			tp1E.AddCurrencyValue("ES135", t1Client.TP77642.R[96], fieldsPopulated);
			tp1E.AddCurrencyValue("ES136", t1Client.TP77642.R[97], fieldsPopulated);
            tp1E.AddCurrencyValue("ES137", t1Client.TP77642.R[98], fieldsPopulated);
			tp1E.AddCurrencyValue("ES138", t1Client.TP77642.R[99], fieldsPopulated);
			tp1E.AddCurrencyValue("ES142", t1Client.TP77642.R[214], fieldsPopulated);

            tp1E.AddCurrencyValue("ES146", t1Client.TP77642.R[104], fieldsPopulated);

			tp1E.AddCurrencyValue("ES150", t1Client.TP77642.R[106], fieldsPopulated);
            tp1E.AddCurrencyValue("ES151", t1Client.TP77642.R[107], fieldsPopulated);
			tp1E.AddCurrencyValue("ES153", t1Client.TP77642.R[109], fieldsPopulated);
            tp1E.AddCurrencyValue("ES154", t1Client.TP77642.R[110], fieldsPopulated);
            tp1E.AddCurrencyValue("ES155", t1Client.TP77642.R[111], fieldsPopulated);

			tp1E.AddCurrencyValue("ES156", t1Client.TP77642.R[112], fieldsPopulated);
            tp1E.AddCurrencyValue("ES158", t1Client.TP77642.R[113], fieldsPopulated);
            tp1E.AddCurrencyValue("ES159", t1Client.TP77642.R[114], fieldsPopulated);
            tp1E.AddCurrencyValue("ES160", t1Client.TP77642.R[115], fieldsPopulated);

			tp1E.AddCurrencyValue("ES162", t1Client.TP77642.R[117], fieldsPopulated);
			tp1E.AddCurrencyValue("ES167", t1Client.TP77642.R[123], fieldsPopulated);
            tp1E.AddCurrencyValue("ES168", t1Client.TP77642.R[124], fieldsPopulated);
            tp1E.AddCurrencyValue("ES171", t1Client.TP77642.R[128], fieldsPopulated);
            tp1E.AddCurrencyValue("ES172", t1Client.TP77642.R[129], fieldsPopulated);
            tp1E.AddCurrencyValue("ES183", t1Client.TP77642.R[153], fieldsPopulated);
            tp1E.AddCurrencyValue("ES190", t1Client.TP77642.R[160], fieldsPopulated);
            tp1E.AddCurrencyValue("ES201", t1Client.TP77642.R[24], fieldsPopulated);
			tp1E.AddCurrencyValue("ES20A", t1Client.TP77642.R[192], fieldsPopulated);
            tp1E.AddCurrencyValue("ES213", t1Client.TP77642.R[26], fieldsPopulated);
            tp1E.AddCurrencyValue("ES215", t1Client.TP77642.R[184], fieldsPopulated);
			tp1E.AddCurrencyValue("ES224", t1Client.TP77642.R[31], fieldsPopulated);
			tp1E.AddCurrencyValue("ES233", t1Client.TP77642.R[219], fieldsPopulated);
			tp1E.AddCurrencyValue("ES234", t1Client.TP77642.R[220], fieldsPopulated);
			tp1E.AddCurrencyValue("ES235", t1Client.TP77642.R[221], fieldsPopulated);
			tp1E.AddCurrencyValue("ES244", t1Client.TP77642.R[222], fieldsPopulated);
			#endregion
			// This flag depends only on TP1ScheduleE.B[0] > 0, not on the R rows used above. It
			// gates the TP1ForestProd values and the E32 and E60 totals.
			bool fieldsPopulatedForExpandableGroup = t1Client.TP1ScheduleE.B[0] > 0;

			// Codes ending in 1 use first argument 1, and the rest use 0. The second argument
			// takes the values 0, 1, 3, 5, 6 and 7. For 3, only the first-argument-1 form (E241)
			// is written.
			tp1E.AddExpandingCurrencyValue("E21", t1Client.TP1ForestProd, 0, 0, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E211", t1Client.TP1ForestProd, 1, 0, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E22", t1Client.TP1ForestProd, 0, 1, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E221", t1Client.TP1ForestProd, 1, 1, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E241", t1Client.TP1ForestProd, 1, 3, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E26", t1Client.TP1ForestProd, 0, 5, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E261", t1Client.TP1ForestProd, 1, 5, fieldsPopulatedForExpandableGroup);
            tp1E.AddExpandingCurrencyValue("E27", t1Client.TP1ForestProd, 0, 6, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E271", t1Client.TP1ForestProd, 1, 6, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E28", t1Client.TP1ForestProd, 0, 7, fieldsPopulatedForExpandableGroup);
			tp1E.AddExpandingCurrencyValue("E281", t1Client.TP1ForestProd, 1, 7, fieldsPopulatedForExpandableGroup);

			// E32 and E60 take TP1ScheduleE.R[30] and R[32] with the same B[0] flag as the
			// expanding group.
			tp1E.AddCurrencyValue("E32", t1Client.TP1ScheduleE.R[30], fieldsPopulatedForExpandableGroup);
			tp1E.AddCurrencyValue("E60", t1Client.TP1ScheduleE.R[32], fieldsPopulatedForExpandableGroup);

		}
	}
}

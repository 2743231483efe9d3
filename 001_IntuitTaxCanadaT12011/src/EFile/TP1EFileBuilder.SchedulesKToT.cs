/*
 * Copies figures, flags and text from a tax client's form objects into XML elements, one static
 * builder per schedule, each writing into the XElement it is handed. In each form object, R holds
 * amounts, B holds flags or counts, and S holds text. Most builders first test a flag or total and
 * skip the whole schedule when it fails. Inside, they either wrap groups of calls in if blocks or
 * pass a condition alongside each value. The builders share no state and only read the client, so
 * they can be called in any order. Element names come from nameof on status members, which yields
 * only the final identifier, or from equal string literals.
 */
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using System;
using System.Xml.Linq;


namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
		/// <summary>
		/// The whole block runs only when TP1ScheduleJ.R[133] is positive. Up to three copies of
		/// TP1029MD5 are written, and the digit at the end of each element name is the copy index
		/// plus one. Each copy is written only if it exists (CopyCount &gt; index) and its own
		/// R[12] is positive. For example, with two copies where copy 1 has R[12] = 0, only the
		/// MD*1 elements come out.
		/// </summary>
		private static void BuildTP1029MD5(T12011Client t1Client, XElement tp1029Md5)
		{
			if (t1Client.TP1ScheduleJ.R[133] > 0)
			{
				if (t1Client.TP1029MD5.CopyCount > 0 && t1Client.TP1029MD5[0].R[12] > 0)
				{
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD61), t1Client.TP1029MD5[0].S[8]);
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD71), t1Client.TP1029MD5[0].S[9]);
					// The three S parts are joined with single spaces, and Trim removes spaces
					// only at the ends. For example, "A", "" and "C" give "A  C" with an inner
					// double space, while "A", "", "" give "A".
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD81), (t1Client.TP1029MD5[0].S[10] + " " + t1Client.TP1029MD5[0].S[11] + " " + t1Client.TP1029MD5[0].S[12]).Trim());
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD91), (t1Client.TP1029MD5[0].S[13] + " " + t1Client.TP1029MD5[0].S[14]).Trim());
					// The value at S[15] is written after StrUtil removes its spaces and hyphens.
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD101), StrUtil.StripSpacesAndHyphens(t1Client.TP1029MD5[0].S[15]));
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD111), StripPhoneNumberFormatting(t1Client.TP1029MD5[0].S[16], 10));
					// Literal names are used here instead of nameof, but they produce the same
					// kind of plain element name.
					tp1029Md5.AddCurrencyValue("MD151", t1Client.TP1029MD5[0].R[2]);
					tp1029Md5.AddCurrencyValue("MD161", t1Client.TP1029MD5[0].R[3]);
					tp1029Md5.AddCurrencyValue("MD171", t1Client.TP1029MD5[0].R[11]);
					tp1029Md5.AddCurrencyValue("MD181", t1Client.TP1029MD5[0].R[10]);
				}

				if (t1Client.TP1029MD5.CopyCount > 1 && t1Client.TP1029MD5[1].R[12] > 0)
				{
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD62), t1Client.TP1029MD5[1].S[8]);
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD72), t1Client.TP1029MD5[1].S[9]);
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD82), (t1Client.TP1029MD5[1].S[10] + " " + t1Client.TP1029MD5[1].S[11] + " " + t1Client.TP1029MD5[1].S[12]).Trim());
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD92), (t1Client.TP1029MD5[1].S[13] + " " + t1Client.TP1029MD5[1].S[14]).Trim());
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD102), StrUtil.StripSpacesAndHyphens(t1Client.TP1029MD5[1].S[15]));
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD112), StripPhoneNumberFormatting(t1Client.TP1029MD5[1].S[16], 10));
					tp1029Md5.AddCurrencyValue("MD152", t1Client.TP1029MD5[1].R[2]);
					tp1029Md5.AddCurrencyValue("MD162", t1Client.TP1029MD5[1].R[3]);
					tp1029Md5.AddCurrencyValue("MD172", t1Client.TP1029MD5[1].R[11]);
					tp1029Md5.AddCurrencyValue("MD182", t1Client.TP1029MD5[1].R[10]);
				}

				if (t1Client.TP1029MD5.CopyCount > 2 && t1Client.TP1029MD5[2].R[12] > 0)
				{
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD63), t1Client.TP1029MD5[2].S[8]);
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD73), t1Client.TP1029MD5[2].S[9]);
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD83), (t1Client.TP1029MD5[2].S[10] + " " + t1Client.TP1029MD5[2].S[11] + " " + t1Client.TP1029MD5[2].S[12]).Trim());
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD93), (t1Client.TP1029MD5[2].S[13] + " " + t1Client.TP1029MD5[2].S[14]).Trim());
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD103), StrUtil.StripSpacesAndHyphens(t1Client.TP1029MD5[2].S[15]));
					tp1029Md5.AddStringValue(nameof(status.tp1029MD5.MD113), StripPhoneNumberFormatting(t1Client.TP1029MD5[2].S[16], 10));
					tp1029Md5.AddCurrencyValue("MD153", t1Client.TP1029MD5[2].R[2]);
					tp1029Md5.AddCurrencyValue("MD163", t1Client.TP1029MD5[2].R[3]);
					tp1029Md5.AddCurrencyValue("MD173", t1Client.TP1029MD5[2].R[11]);
					tp1029Md5.AddCurrencyValue("MD183", t1Client.TP1029MD5[2].R[10]);
				}

				// These three calls sit outside the CopyCount checks, so they run for copies 0 to
				// 2 even when fewer copies exist. They read field 12, the same R[12] that gates
				// each copy's block above.
				tp1029Md5.AddMultiCurrencyValue("MD191", t1Client.TP1029MD5, 0, 12);
				tp1029Md5.AddMultiCurrencyValue("MD192", t1Client.TP1029MD5, 1, 12);
				tp1029Md5.AddMultiCurrencyValue("MD193", t1Client.TP1029MD5, 2, 12);
				// The constant 1 is written, paired with the condition that TP1EFILE.B[56] equals
				// 1.
				tp1029Md5.AddNumberValue(nameof(status.tp1029MD5.MD99), 1, t1Client.TP1EFILE.B[56] == 1);
			}
		}
		/// <summary>
		/// Nothing is written unless TP1ScheduleK.B[0] is positive. Most fields map one to one. The
		/// exception is K78 to K82, which depend on TP1.B[4] and on how R[7] compares with the
		/// income threshold.
		/// </summary>
		private static void BuildTP1K(T12011Client t1Client, XElement tp1K)
		{
			if (t1Client.TP1ScheduleK.B[0] > 0)
			{
				tp1K.AddCurrencyValue(nameof(status.tp1K.K41), t1Client.TP1ScheduleK.R[3]);
				tp1K.AddCurrencyValue(nameof(status.tp1K.K44), t1Client.TP1ScheduleK.R[5]);

				tp1K.AddNumberValue(nameof(status.tp1K.K50), t1Client.TP1ScheduleK.B[1]);
				tp1K.AddNumberValue(nameof(status.tp1K.K51), t1Client.TP1ScheduleK.B[2]);
				tp1K.AddNumberValue(nameof(status.tp1K.K52), t1Client.TP1ScheduleK.B[3]);
				tp1K.AddNumberValue(nameof(status.tp1K.K53), t1Client.TP1ScheduleK.B[4]);
				tp1K.AddNumberValue(nameof(status.tp1K.K54), t1Client.TP1ScheduleK.B[5]);
				tp1K.AddNumberValue(nameof(status.tp1K.K55), t1Client.TP1ScheduleK.B[6]);
				tp1K.AddNumberValue(nameof(status.tp1K.K56), t1Client.TP1ScheduleK.B[7]);
				tp1K.AddNumberValue(nameof(status.tp1K.K57), t1Client.TP1ScheduleK.B[8]);
				tp1K.AddNumberValue(nameof(status.tp1K.K58), t1Client.TP1ScheduleK.B[9]);
				tp1K.AddNumberValue(nameof(status.tp1K.K59), t1Client.TP1ScheduleK.B[10]);
				// These two text fields come from TP1EFILE rather than from Schedule K itself.
				tp1K.AddStringValue(nameof(status.tp1K.K591), t1Client.TP1EFILE.S[23]);
				tp1K.AddStringValue(nameof(status.tp1K.K731), t1Client.TP1EFILE.S[24]);
				tp1K.AddNumberValue(nameof(status.tp1K.K60), t1Client.TP1ScheduleK.R[103]);
				tp1K.AddNumberValue(nameof(status.tp1K.K61), t1Client.TP1ScheduleK.R[104]);

				// Income threshold
				tp1K.AddCurrencyValue(nameof(status.tp1K.K78), T12011Client.TaxConstants.TP1KIncomeThreshold, t1Client.TP1.B[4] == 1 && t1Client.TP1ScheduleK.R[7] > T12011Client.TaxConstants.TP1KIncomeThreshold);
				// K80 and K82 are written only when TP1.B[4] is 1. For other values of B[4], both
				// elements are left out.
				if (t1Client.TP1.B[4] == 1)
				{
					decimal K80;
					decimal K82;

					// The comparison is strict. If R[7] equals the threshold exactly, the else
					// branch runs and R[66] and R[70] are used.
					if (t1Client.TP1ScheduleK.R[7] > T12011Client.TaxConstants.TP1KIncomeThreshold)
					{
						K80 = t1Client.TP1ScheduleK.R[67];
						K82 = t1Client.TP1ScheduleK.R[71];
					}
					else
					{
						K80 = t1Client.TP1ScheduleK.R[66];
						K82 = t1Client.TP1ScheduleK.R[70];
					}

					tp1K.AddCurrencyValue(nameof(status.tp1K.K80), K80);
					tp1K.AddCurrencyValue(nameof(status.tp1K.K82), K82);
				}
				tp1K.AddCurrencyValue(nameof(status.tp1K.K84), t1Client.TP1ScheduleK.R[74]);
				tp1K.AddCurrencyValue(nameof(status.tp1K.K85), t1Client.TP1ScheduleK.R[77]);
				tp1K.AddCurrencyValue(nameof(status.tp1K.K88), t1Client.TP1ScheduleK.R[84]);
				tp1K.AddCurrencyValue(nameof(status.tp1K.K98), t1Client.TP1ScheduleK.R[102]);
			}
		}
		/// <summary>
		/// Unlike most builders here, this one has no overall gate, so every call runs for every
		/// client. It mixes sources: T1EFILE, T5004, the first T1FTC copy, and TP1EFILE alongside
		/// Schedule L.
		/// </summary>
		private static void BuildTP1L(T12011Client t1Client, XElement tp1L)
		{
			tp1L.AddCurrencyValue(nameof(status.tp1L.F5354), t1Client.T1EFILE.R[16]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.F6765), t1Client.T5004.R[1]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L12), t1Client.TP1ScheduleL.R[1]);
			
			// R[4] is the value later written as L23. When it is non-zero, L13 is written with two
			// extra true arguments; otherwise the plain overload is used.
			if(t1Client.TP1ScheduleL.R[4] != 0)
			{
				tp1L.AddCurrencyValue(nameof(status.tp1L.L13), t1Client.TP1ScheduleL.R[3], true, true);
			}
			else
			{
				tp1L.AddCurrencyValue(nameof(status.tp1L.L13), t1Client.TP1ScheduleL.R[3]);
			}
			
			tp1L.AddCurrencyValue(nameof(status.tp1L.L14), t1Client.TP1ScheduleL.R[17]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L15), t1Client.TP1ScheduleL.R[5]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L16), t1Client.TP1ScheduleL.R[7]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L22), t1Client.TP1ScheduleL.R[2]);
			
			// The guard stops T1FTC[0] being read when no copies exist. L223 is then paired with
			// the condition that R[2], the L22 value, is non-zero.
			if (t1Client.T1FTC.CopyCount > 0)
			{
				tp1L.AddCurrencyValue(nameof(status.tp1L.L223), t1Client.T1FTC[0].R[44], t1Client.TP1ScheduleL.R[2] !=0);
			}

			tp1L.AddCurrencyValue(nameof(status.tp1L.L23), t1Client.TP1ScheduleL.R[4]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.F5495), t1Client.T1EFILE.R[54]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L24), t1Client.TP1ScheduleL.R[18]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L25), t1Client.TP1ScheduleL.R[6]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L26), t1Client.TP1ScheduleL.R[8]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L28), t1Client.TP1ScheduleL.R[16]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L29), t1Client.TP1ScheduleL.R[10]);
			tp1L.AddCurrencyValue(nameof(status.tp1L.L34), t1Client.TP1ScheduleL.R[15]);
			tp1L.AddNumberValue(nameof(status.tp1L.L341), t1Client.TP1EFILE.B[33]);
		}
		/// <summary>
		/// This builder writes four amounts with no gate.
		/// </summary>
		private static void BuildTP1M(T12011Client t1Client, XElement tp1M)
		{

			// The tab inside nameof's parentheses is just whitespace; the name produced is still
			// "M46".
			tp1M.AddCurrencyValue(nameof(status.tp1M.M46	), t1Client.TP1ScheduleM.R[5]);
			tp1M.AddCurrencyValue(nameof(status.tp1M.M48	), t1Client.TP1ScheduleM.R[6]);
			tp1M.AddCurrencyValue(nameof(status.tp1M.M52	), t1Client.TP1ScheduleM.R[7]);
			tp1M.AddCurrencyValue(nameof(status.tp1M.M62	), t1Client.TP1ScheduleM.R[9]);
			

		}
		/// <summary>
		/// Every amount is paired with canAdd (B[0] == 1) and a group test. hasN1021data is
		/// reassigned between three groups, so each line takes the test most recently assigned
		/// above it. Moving a line across a reassignment changes its condition.
		/// </summary>
		private static void BuildTP1N(T12011Client t1Client, XElement tp1N)
		{
			bool canAdd = t1Client.TP1ScheduleN.B[0] == 1;
			// The first group is tested on R[14], the same value written as N40.
			bool hasN1021data = t1Client.TP1ScheduleN.R[14] > 0;
			tp1N.AddCurrencyValue(nameof(status.tp1N.N10), t1Client.TP1ScheduleN.R[0], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N12), t1Client.TP1ScheduleN.R[1], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N14), t1Client.TP1ScheduleN.R[2], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N16), t1Client.TP1ScheduleN.R[3], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N24), t1Client.TP1ScheduleN.R[7], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N26), t1Client.TP1ScheduleN.R[8], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N28), t1Client.TP1ScheduleN.R[9], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N30), t1Client.TP1ScheduleN.R[10], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N32), t1Client.TP1ScheduleN.R[11], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N34), t1Client.TP1ScheduleN.R[12], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N40), t1Client.TP1ScheduleN.R[14], canAdd && hasN1021data);
			// The second group is tested on R[23], the value written as N64. N50 in this group
			// comes from TP1NonCapitalLosses, not Schedule N.
			hasN1021data = t1Client.TP1ScheduleN.R[23] > 0;
			tp1N.AddCurrencyValue(nameof(status.tp1N.N50), t1Client.TP1NonCapitalLosses.R[129], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N52), t1Client.TP1ScheduleN.R[18], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N64), t1Client.TP1ScheduleN.R[23], canAdd && hasN1021data);
			// The third group is tested on R[35], the value written as N80.
			hasN1021data = t1Client.TP1ScheduleN.R[35] > 0;
			tp1N.AddCurrencyValue(nameof(status.tp1N.N70), t1Client.TP1ScheduleN.R[30], canAdd && hasN1021data);
			tp1N.AddCurrencyValue(nameof(status.tp1N.N80), t1Client.TP1ScheduleN.R[35], canAdd && hasN1021data);
		}
		/// <summary>
		/// Both amounts are paired with the condition that TP1SO.B[0] equals 1.
		/// </summary>
		private static void BuildTP1O(T12011Client t1Client, XElement tp1O)
		{
			bool canAdd = t1Client.TP1SO.B[0] == 1;
			tp1O.AddCurrencyValue(nameof(status.tp1O.O30), t1Client.TP1SO.R[6], canAdd);
			tp1O.AddCurrencyValue(nameof(status.tp1O.O35), t1Client.TP1SO.R[11], canAdd);

		}
		/// <summary>
		/// The schedule is written only if R[55], the total written last as P90, is positive. The
		/// branch on TP1.B[4] picks different source indices for the same element names. Any B[4]
		/// value other than 1 or 2 writes neither set.
		/// </summary>
		private static void BuildTP1P(T12011Client t1Client, XElement tp1P)
		{
			if (t1Client.TP1ScheduleP.R[55] > 0)
			{
				tp1P.AddCurrencyValue(nameof(status.tp1P.P10), t1Client.TP1ScheduleP.R[0]);
				tp1P.AddCurrencyValue(nameof(status.tp1P.P13), t1Client.TP1ScheduleP.R[57]);
				tp1P.AddCurrencyValue(nameof(status.tp1P.P14), t1Client.TP1ScheduleP.R[4]);
				tp1P.AddCurrencyValue(nameof(status.tp1P.P15), t1Client.TP1ScheduleP.R[93]);
				tp1P.AddCurrencyValue(nameof(status.tp1P.P22), t1Client.TP1ScheduleP.R[12]);
				tp1P.AddCurrencyValue(nameof(status.tp1P.P29), t1Client.TP1ScheduleP.R[20]);
				tp1P.AddCurrencyValue(nameof(status.tp1P.P54), t1Client.TP1ScheduleP.R[27]);
				// P57 and P58 are written as numbers, not currency, and only when R[63] is
				// positive.
				if (t1Client.TP1ScheduleP.R[63] > 0)
				{
					tp1P.AddNumberValue(nameof(status.tp1P.P57), t1Client.TP1ScheduleP.R[60]);
					tp1P.AddNumberValue(nameof(status.tp1P.P58), t1Client.TP1ScheduleP.R[61]);
				}

				// In this branch, items ending in 1 are paired with R[88] > 0 and items ending in
				// 2 with R[89] > 0. R[88] and R[89] are the values written as P841 and P842, the
				// same as the next two calls. P74 follows the first test, and P75 follows the
				// second.
				if (t1Client.TP1.B[4] == 1)
				{
					tp1P.AddCurrencyValue(nameof(status.tp1P.P661), t1Client.TP1ScheduleP.R[44], t1Client.TP1ScheduleP.R[88] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P662), t1Client.TP1ScheduleP.R[77], t1Client.TP1ScheduleP.R[89] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P701), t1Client.TP1ScheduleP.R[46], t1Client.TP1ScheduleP.R[88] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P74), t1Client.TP1ScheduleP.R[48], t1Client.TP1ScheduleP.R[88] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P75), t1Client.TP1ScheduleP.R[81], t1Client.TP1ScheduleP.R[89] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P761), t1Client.TP1ScheduleP.R[49], t1Client.TP1ScheduleP.R[88] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P762), t1Client.TP1ScheduleP.R[82], t1Client.TP1ScheduleP.R[89] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P801), t1Client.TP1ScheduleP.R[51], t1Client.TP1ScheduleP.R[88] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P802), t1Client.TP1ScheduleP.R[84], t1Client.TP1ScheduleP.R[89] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P831), t1Client.TP1ScheduleP.R[54], t1Client.TP1ScheduleP.R[88] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P832), t1Client.TP1ScheduleP.R[87], t1Client.TP1ScheduleP.R[89] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P841), t1Client.TP1ScheduleP.R[88]);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P842), t1Client.TP1ScheduleP.R[89]);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P87), t1Client.TP1ScheduleP.R[90]);
				}
				else if (t1Client.TP1.B[4] == 2)
				{
					tp1P.AddCurrencyValue(nameof(status.tp1P.P661), t1Client.TP1ScheduleP.R[29], t1Client.TP1ScheduleP.R[75] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P662), t1Client.TP1ScheduleP.R[64], t1Client.TP1ScheduleP.R[76] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P701), t1Client.TP1ScheduleP.R[31], t1Client.TP1ScheduleP.R[75] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P74), t1Client.TP1ScheduleP.R[33], t1Client.TP1ScheduleP.R[75] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P75), t1Client.TP1ScheduleP.R[68], t1Client.TP1ScheduleP.R[76] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P761), t1Client.TP1ScheduleP.R[34], t1Client.TP1ScheduleP.R[75] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P762), t1Client.TP1ScheduleP.R[69], t1Client.TP1ScheduleP.R[76] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P801), t1Client.TP1ScheduleP.R[36], t1Client.TP1ScheduleP.R[75] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P802), t1Client.TP1ScheduleP.R[71], t1Client.TP1ScheduleP.R[76] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P831), t1Client.TP1ScheduleP.R[39], t1Client.TP1ScheduleP.R[75] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P832), t1Client.TP1ScheduleP.R[74], t1Client.TP1ScheduleP.R[76] > 0);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P841), t1Client.TP1ScheduleP.R[75]);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P842), t1Client.TP1ScheduleP.R[76]);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P85), t1Client.TP1ScheduleP.R[40]);
					tp1P.AddCurrencyValue(nameof(status.tp1P.P87), t1Client.TP1ScheduleP.R[42]);
				}

				tp1P.AddCurrencyValue(nameof(status.tp1P.P90), t1Client.TP1ScheduleP.R[55]);
			}
		}
		/// <summary>
		/// canAdd requires B[0] == 1 and at least one of R[6] or R[15] to be positive. Each group
		/// then adds its own test. The first group's combined condition reduces to B[0] == 1 with
		/// R[6] positive.
		/// </summary>
		private static void BuildTP1Q(T12011Client t1Client, XElement tp1Q)
		{
			bool canAdd = t1Client.TP1ScheduleQ.B[0] == 1 && (t1Client.TP1ScheduleQ.R[6] > 0 || t1Client.TP1ScheduleQ.R[15] > 0);
			bool hasTP1029 = t1Client.TP1ScheduleQ.R[6] > 0;
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q12), t1Client.TP1ScheduleQ.R[1], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q14), t1Client.TP1ScheduleQ.R[2], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q16), t1Client.TP1ScheduleQ.R[3], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q20), t1Client.TP1ScheduleQ.R[5], canAdd && hasTP1029);
			// The condition for Q30 to Q44 switches to R[15] here. R[15] is not itself written.
			hasTP1029 = t1Client.TP1ScheduleQ.R[15] > 0;
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q30), t1Client.TP1ScheduleQ.R[7], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q32), t1Client.TP1ScheduleQ.R[8], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q36), t1Client.TP1ScheduleQ.R[10], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q38), t1Client.TP1ScheduleQ.R[11], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q40), t1Client.TP1ScheduleQ.R[12], canAdd && hasTP1029);
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q44), t1Client.TP1ScheduleQ.R[14], canAdd && hasTP1029);
			// Q50 has its own test on R[20], but it still goes through canAdd. For example, R[20]
			// = 5 with R[6] = R[15] = 0 still gives a false condition.
			tp1Q.AddCurrencyValue(nameof(status.tp1Q.Q50), t1Client.TP1ScheduleQ.R[16], canAdd && t1Client.TP1ScheduleQ.R[20] > 0);
		}
		/// <summary>
		/// Nothing is written unless TP1ScheduleR.B[0] equals 1. R14 is paired with R[8] &gt; 0,
		/// the value written as R24.
		/// </summary>
		private static void BuildTP1R(T12011Client t1Client, XElement tp1R)
		{
			if (t1Client.TP1ScheduleR.B[0] == 1)
			{
				tp1R.AddCurrencyValue(nameof(status.tp1R.R14), t1Client.TP1ScheduleR.R[2], t1Client.TP1ScheduleR.R[8] > 0);
				tp1R.AddCurrencyValue(nameof(status.tp1R.R24), t1Client.TP1ScheduleR.R[8]);
				tp1R.AddCurrencyValue(nameof(status.tp1R.R26), t1Client.TP1ScheduleR.R[10]);
				// R30 to R34 are written only when R[19], the value written as R37, is positive.
				if (t1Client.TP1ScheduleR.R[19] > 0)
				{
					tp1R.AddCurrencyValue(nameof(status.tp1R.R30), t1Client.TP1ScheduleR.R[11]);
					tp1R.AddCurrencyValue(nameof(status.tp1R.R31), t1Client.TP1ScheduleR.R[12]);
					tp1R.AddCurrencyValue(nameof(status.tp1R.R34), t1Client.TP1ScheduleR.R[15]);
				}

				tp1R.AddCurrencyValue(nameof(status.tp1R.R37), t1Client.TP1ScheduleR.R[19]);
				// R38 and R40 depend on R[22], which is not itself written.
				if (t1Client.TP1ScheduleR.R[22] > 0)
				{
					tp1R.AddCurrencyValue(nameof(status.tp1R.R38), t1Client.TP1ScheduleR.R[20]);
					tp1R.AddCurrencyValue(nameof(status.tp1R.R40), t1Client.TP1ScheduleR.R[21]);
				}
				tp1R.AddCurrencyValue(nameof(status.tp1R.R44), t1Client.TP1ScheduleR.R[23]);
			}
		}
		/// <summary>
		/// Each of the six amounts is paired with the condition that B[0] equals 1. S101 is emitted
		/// before S10 in call order.
		/// </summary>
		private static void BuildTP1S(T12011Client t1Client, XElement tp1S)
		{
			bool canAdd = t1Client.TP1ScheduleS.B[0] == 1;
			tp1S.AddCurrencyValue(nameof(status.tp1S.S4), t1Client.TP1ScheduleS.R[1], canAdd);
			tp1S.AddCurrencyValue(nameof(status.tp1S.S6), t1Client.TP1ScheduleS.R[2], canAdd);
			tp1S.AddCurrencyValue(nameof(status.tp1S.S8), t1Client.TP1ScheduleS.R[3], canAdd);
			tp1S.AddCurrencyValue(nameof(status.tp1S.S101), t1Client.TP1ScheduleS.R[41], canAdd);
			tp1S.AddCurrencyValue(nameof(status.tp1S.S10), t1Client.TP1ScheduleS.R[12], canAdd);
			tp1S.AddCurrencyValue(nameof(status.tp1S.S16), t1Client.TP1ScheduleS.R[7], canAdd);

		}
		/// <summary>
		/// Nothing is written unless TP1ScheduleT.B[0] equals 1. F320 is read from Schedule11, not
		/// Schedule T.
		/// </summary>
		private static void BuildTP1T(T12011Client t1Client, XElement tp1T)
		{
			if (t1Client.TP1ScheduleT.B[0] == 1)
			{
				tp1T.AddCurrencyValue(nameof(status.tp1T.T30), t1Client.TP1ScheduleT.R[0]);
				tp1T.AddCurrencyValue(nameof(status.tp1T.F320), t1Client.Schedule11.R[1]);
				tp1T.AddCurrencyValue(nameof(status.tp1T.T32), t1Client.TP1ScheduleT.R[1]);
				tp1T.AddCurrencyValue(nameof(status.tp1T.T34), t1Client.TP1ScheduleT.R[3]);
				tp1T.AddCurrencyValue(nameof(status.tp1T.T36), t1Client.TP1ScheduleT.R[4]);
				tp1T.AddCurrencyValue(nameof(status.tp1T.T40), t1Client.TP1ScheduleT.R[6]);
				// T50 to T58 are written only when R[16], the value written as T66, is positive.
				if (t1Client.TP1ScheduleT.R[16] > 0)
				{
					tp1T.AddCurrencyValue(nameof(status.tp1T.T50), t1Client.TP1ScheduleT.R[7]);
					tp1T.AddCurrencyValue(nameof(status.tp1T.T54), t1Client.TP1ScheduleT.R[10]);
					tp1T.AddCurrencyValue(nameof(status.tp1T.T58), t1Client.TP1ScheduleT.R[12]);
				}

				tp1T.AddCurrencyValue(nameof(status.tp1T.T66), t1Client.TP1ScheduleT.R[16]);
			}
		}
	}
}

/*
 * Routes each T5013 partnership slip's income into the client's return and, when a spouse is
 * present, the spouse's return. CalcBusiness_SummarizeT5013 walks the client's T5013Table and
 * splits each slip's amounts between the two people through GetT5013Values. Depending on the
 * slip's business type, it either adds those shares to the investment or other-income totals, or
 * links the slip into a self-employment table and adds to the business sums. In every case it
 * calls CleanupSelfEmployTables with the income types that do not match the slip.
 * CalcBusiness_FinalizeT5013 then passes each self-employment table to
 * T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew, so it belongs after the summarize pass.
 * CalcBusiness_SummarizePart1 zeroes the business sums and refills them from the business, farming
 * and fishing summarizers.
 */
using System.Xml.Schema;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport;
using Intuit.Tax.ProfileSupport.Util;
using IGPTaxConstant = ProFileTL.Client.IGPClientTaxConstants;

namespace Intuit.Tax.Canada.T12012.Client {
	public partial class T12012Client : T1Client {

		/// <summary>
		/// Only the client's slips are walked; T1Spouse serves as the target for the spouse's
		/// share, not as a second source of slips. Every total is only added to and never reset
		/// here, so the caller must zero the totals before calling.
		/// </summary>
		public static void CalcBusiness_SummarizeT5013(T12012Client T1Client, T12012Client T1Spouse, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6, ref decimal OneBusinessNetIncome, ref decimal SpouseSumOfBusinessIncome, ref decimal SpouseSumOfBusinessIncomeS6, ref decimal SpouseOneBusinessNetIncome, ref decimal Investment, ref decimal OtherIncome, ref decimal SpouseInvestment, ref decimal SpouseOtherIncome) {
			TSingleGroup singleGrp;
			TSingleGroup oSingSelfT2042;
			TSingleGroup oSingSelfT2124b;
			TSingleGroup oSingSelfT2124c;
			TSingleGroup oSingSelfT2032;
			TSingleGroup oSingSelfT2121;
			decimal busInc;
			decimal busIncS6;
			decimal investmentIncome;
			decimal spouseInvestmentIncome;
			// investmentIncome and spouseInvestmentIncome are declared once, outside the loop. On
			// each slip that reaches GetT5013Values they hold the client's and the spouse's share
			// of that slip, whatever its type.
			busInc = 0;
			busIncS6 = 0;
			investmentIncome = 0;
			spouseInvestmentIncome = 0;
			for (int kx = 0; kx < T1Client.T5013Table.GroupCount; kx++) {
				singleGrp = T1Client.T5013Table[kx];
				// R[72] and R[71] are the two income amounts handed to GetT5013Values. busIncS6
				// has no other use in this method: the S6 sums below are fed from the same share
				// as the plain sums.
				busInc = singleGrp.R[72];
				busIncS6 = singleGrp.R[71];
				TBusinessType businessType;
				// B[1] holds the business type as a byte. Any value not listed in the switch
				// leaves the slip, its links and all totals untouched.
				businessType = (TBusinessType)singleGrp.B[1];
				switch (businessType) {
					// These types count as investment income: the two shares go to Investment and
					// SpouseInvestment. No self-employment link is kept, so all five income types
					// are cleared.
					case TBusinessType.btNA:
					case TBusinessType.btLimited1220:
					case TBusinessType.btLimited1225:
					case TBusinessType.btLimited1227:
					case TBusinessType.btLimited1229:
						{
							// GetT5013Values receives the value at index 0 of the slip plus both
							// income amounts, and writes the client and spouse shares into the two
							// ref locals.
							GetT5013Values(singleGrp[0], busInc, busIncS6, ref investmentIncome, ref spouseInvestmentIncome);
							Investment += investmentIncome;
							SpouseInvestment += spouseInvestmentIncome;
							// Cleanup runs once per person with the same slip, because links from
							// one slip can reach either person's tables.
							CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

							if (T1Spouse != null) {
								CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
							}
							break;
						}
					// Rental and this limited type call no GetT5013Values and add to no total
					// here; they only lose any links to the five business-type tables.
					case TBusinessType.btRental:
					case TBusinessType.btLimited1226:
						{
							CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

							if (T1Spouse != null) {
								CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
							}
							break;
						}
					// Same as the investment case, except the shares land in OtherIncome and
					// SpouseOtherIncome.
					case TBusinessType.btOther: {
							GetT5013Values(singleGrp[0], busInc, busIncS6, ref investmentIncome, ref spouseInvestmentIncome);
							OtherIncome += investmentIncome;
							SpouseOtherIncome += spouseInvestmentIncome;
							CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

							if (T1Spouse != null) {
								CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
							}
							break;
						}
					// The five self-employment cases share one pattern and differ only in the
					// target table and in which income type is spared from cleanup. Example: a
					// client share of 1,200, a spouse share of 0 and B[3] of zero give a client
					// link with R[1] = 1,200, and both client sums grow by
					// MathUtil.CFindPos(1,200). Any spouse link from this slip is removed.
					case TBusinessType.btBusiness:
						GetT5013Values(singleGrp[0], busInc, busIncS6, ref investmentIncome, ref spouseInvestmentIncome);
						// A link is made only when the share is non-zero, negative included, and
						// B[3] is zero. Otherwise any existing link from this slip is dropped, so
						// an earlier amount does not stay in the table. CreateLink returns the
						// linked group, which then receives the slip's S[0], the value at index 13
						// and the share.
						if (investmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
							oSingSelfT2124b = T1TaxUtil.CreateLink(singleGrp, T1Client.T1SelfEmployT2124Business);
							oSingSelfT2124b.S[0] = singleGrp.S[0];
							oSingSelfT2124b.R[0] = singleGrp[13];
							oSingSelfT2124b.R[1] = investmentIncome;

							// The sums take the share through MathUtil.CFindPos rather than the
							// raw R[1], and both sums receive the same figure.
							SumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2124b.R[1]);
							SumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2124b.R[1]);
						} else {
							// FindLinkSingle returns null when this slip has no link into the
							// table, so there is nothing to remove.
							oSingSelfT2124b = singleGrp.FindLinkSingle(T1Client.T1SelfEmployT2124Business);
							if (oSingSelfT2124b != null) {
								oSingSelfT2124b.RemoveLink(singleGrp);
							}
						}

						// The spouse's share is linked into the spouse's own table under the same
						// rule and counts only toward the spouse sums.
						if (T1Spouse != null) {
							if (spouseInvestmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
								oSingSelfT2124b = T1TaxUtil.CreateLink(singleGrp, T1Spouse.T1SelfEmployT2124Business);
								oSingSelfT2124b.S[0] = singleGrp.S[0];
								oSingSelfT2124b.R[0] = singleGrp[13];
								oSingSelfT2124b.R[1] = spouseInvestmentIncome;

								SpouseSumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2124b.R[1]);
								SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2124b.R[1]);
							} else {
								oSingSelfT2124b = singleGrp.FindLinkSingle(T1Spouse.T1SelfEmployT2124Business);
								if (oSingSelfT2124b != null) {
									oSingSelfT2124b.RemoveLink(singleGrp);
								}
							}
						}

						// biBusiness is left out because this slip may now own a business link;
						// every other type is cleared for both people.
						CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

						if (T1Spouse != null) {
							CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
						}
						break;
					// Same pattern, with T1SelfEmployT2032 as the target; biProfessional is the
					// type spared in the cleanup.
					case TBusinessType.btProfessional:
						GetT5013Values(singleGrp[0], busInc, busIncS6, ref investmentIncome, ref spouseInvestmentIncome);
						if (investmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
							oSingSelfT2032 = T1TaxUtil.CreateLink(singleGrp, T1Client.T1SelfEmployT2032);
							oSingSelfT2032.S[0] = singleGrp.S[0];
							oSingSelfT2032.R[0] = singleGrp[13];
							oSingSelfT2032.R[1] = investmentIncome;

							SumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2032.R[1]);
							SumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2032.R[1]);
						} else {
							oSingSelfT2032 = singleGrp.FindLinkSingle(T1Client.T1SelfEmployT2032);
							if (oSingSelfT2032 != null) {
								oSingSelfT2032.RemoveLink(singleGrp);
							}
						}

						if (T1Spouse != null) {
							if (spouseInvestmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
								oSingSelfT2032 = T1TaxUtil.CreateLink(singleGrp, T1Spouse.T1SelfEmployT2032);
								oSingSelfT2032.S[0] = singleGrp.S[0];
								oSingSelfT2032.R[0] = singleGrp[13];
								oSingSelfT2032.R[1] = spouseInvestmentIncome;

								SpouseSumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2032.R[1]);
								SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2032.R[1]);
							} else {
								oSingSelfT2032 = singleGrp.FindLinkSingle(T1Spouse.T1SelfEmployT2032);
								if (oSingSelfT2032 != null) {
									oSingSelfT2032.RemoveLink(singleGrp);
								}
							}
						}

						CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

						if (T1Spouse != null) {
							CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
						}
						break;
					// Same pattern, with T1SelfEmployT2124Commission as the target; biCommission
					// is spared in the cleanup.
					case TBusinessType.btCommission:
						GetT5013Values(singleGrp[0], busInc, busIncS6, ref investmentIncome, ref spouseInvestmentIncome);
						if (investmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
							oSingSelfT2124c = T1TaxUtil.CreateLink(singleGrp, T1Client.T1SelfEmployT2124Commission);
							oSingSelfT2124c.S[0] = singleGrp.S[0];
							oSingSelfT2124c.R[0] = singleGrp[13];
							oSingSelfT2124c.R[1] = investmentIncome;

							SumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2124c.R[1]);
							SumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2124c.R[1]);
						} else {
							oSingSelfT2124c = singleGrp.FindLinkSingle(T1Client.T1SelfEmployT2124Commission);
							if (oSingSelfT2124c != null) {
								oSingSelfT2124c.RemoveLink(singleGrp);
							}
						}

						if (T1Spouse != null) {
							if (spouseInvestmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
								oSingSelfT2124c = T1TaxUtil.CreateLink(singleGrp, T1Spouse.T1SelfEmployT2124Commission);
								oSingSelfT2124c.S[0] = singleGrp.S[0];
								oSingSelfT2124c.R[0] = singleGrp[13];
								oSingSelfT2124c.R[1] = spouseInvestmentIncome;

								SpouseSumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2124c.R[1]);
								SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2124c.R[1]);
							} else {
								oSingSelfT2124c = singleGrp.FindLinkSingle(T1Spouse.T1SelfEmployT2124Commission);
								if (oSingSelfT2124c != null) {
									oSingSelfT2124c.RemoveLink(singleGrp);
								}
							}
						}

						CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));

						if (T1Spouse != null) {
							CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming, TBusinessIncomeType.biFishing));
						}
						break;
					// Farming and this limited type link into T1SelfEmployT2042; biFarming is
					// spared in the cleanup.
					case TBusinessType.btFarming:
					case TBusinessType.btLimited1221:
						GetT5013Values(singleGrp[0], busInc, busIncS6, ref investmentIncome, ref spouseInvestmentIncome);
						if (investmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
							oSingSelfT2042 = T1TaxUtil.CreateLink(singleGrp, T1Client.T1SelfEmployT2042);
							oSingSelfT2042.S[0] = singleGrp.S[0];
							oSingSelfT2042.R[0] = singleGrp[13];
							oSingSelfT2042.R[1] = investmentIncome;

							SumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2042.R[1]);
							SumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2042.R[1]);
						} else {
							oSingSelfT2042 = singleGrp.FindLinkSingle(T1Client.T1SelfEmployT2042);
							if (oSingSelfT2042 != null) {
								oSingSelfT2042.RemoveLink(singleGrp);
							}
						}

						if (T1Spouse != null) {
							if (spouseInvestmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
								oSingSelfT2042 = T1TaxUtil.CreateLink(singleGrp, T1Spouse.T1SelfEmployT2042);
								oSingSelfT2042.S[0] = singleGrp.S[0];
								oSingSelfT2042.R[0] = singleGrp[13];
								oSingSelfT2042.R[1] = spouseInvestmentIncome;

								SpouseSumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2042.R[1]);
								SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2042.R[1]);
							} else {
								oSingSelfT2042 = singleGrp.FindLinkSingle(T1Spouse.T1SelfEmployT2042);
								if (oSingSelfT2042 != null) {
									oSingSelfT2042.RemoveLink(singleGrp);
								}
							}
						}

						CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFishing));

						if (T1Spouse != null) {
							CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFishing));
						}
						break;
					// Fishing and this limited type link into T1SelfEmployT2121; biFishing is
					// spared in the cleanup.
					case TBusinessType.btFishing:
					case TBusinessType.btLimited1223:
						GetT5013Values(singleGrp[0], busInc, busIncS6, ref investmentIncome, ref spouseInvestmentIncome);
						if (investmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
							oSingSelfT2121 = T1TaxUtil.CreateLink(singleGrp, T1Client.T1SelfEmployT2121);
							oSingSelfT2121.S[0] = singleGrp.S[0];
							oSingSelfT2121.R[0] = singleGrp[13];
							oSingSelfT2121.R[1] = investmentIncome;

							SumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2121.R[1]);
							SumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2121.R[1]);
						} else {
							oSingSelfT2121 = singleGrp.FindLinkSingle(T1Client.T1SelfEmployT2121);
							if (oSingSelfT2121 != null) {
								oSingSelfT2121.RemoveLink(singleGrp);
							}
						}

						if (T1Spouse != null) {
							if (spouseInvestmentIncome != decimal.Zero && singleGrp.B[3] == (byte)0) {
								oSingSelfT2121 = T1TaxUtil.CreateLink(singleGrp, T1Spouse.T1SelfEmployT2121);
								oSingSelfT2121.S[0] = singleGrp.S[0];
								oSingSelfT2121.R[0] = singleGrp[13];
								oSingSelfT2121.R[1] = spouseInvestmentIncome;

								SpouseSumOfBusinessIncome += MathUtil.CFindPos(oSingSelfT2121.R[1]);
								SpouseSumOfBusinessIncomeS6 += MathUtil.CFindPos(oSingSelfT2121.R[1]);
							} else {
								oSingSelfT2121 = singleGrp.FindLinkSingle(T1Spouse.T1SelfEmployT2121);
								if (oSingSelfT2121 != null) {
									oSingSelfT2121.RemoveLink(singleGrp);
								}
							}
						}

						CleanupSelfEmployTables(T1Client, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming));

						if (T1Spouse != null) {
							CleanupSelfEmployTables(T1Spouse, singleGrp, new TBusinessIncomeSet(TBusinessIncomeType.biBusiness, TBusinessIncomeType.biCommission, TBusinessIncomeType.biProfessional, TBusinessIncomeType.biFarming));
						}
						break;
				}
			}
		}

		/// <summary>
		/// Both branches make the same six calls; they differ only in whether the spouse's
		/// T5013Table joins the client's as a source table. Each call names one of the client's
		/// self-employment tables with its owner groups and forms. It therefore depends on the
		/// links that CalcBusiness_SummarizeT5013 has already set or removed.
		/// </summary>
		public static void CalcBusiness_FinalizeT5013(T12012Client T1Client, T12012Client T1Spouse) {
			if (T1Spouse != null) {
				// The T776 table has no owner groups, hence the empty TMultiExpanding array; only
				// the T776 form is passed.
				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table },
				new TMultiExpanding[] { },
				new TMultiForm[] { T1Client.T776 },
				T1Client.T1SelfEmployT776);

				// T2124Business, T2124Commission and T2032 all share the T2125 forms and
				// T2125Owners.
				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table },
				new TMultiExpanding[] { T1Client.T2125Owners },
				new TMultiForm[] { T1Client.T2125, T1Client.T2125Client },
				T1Client.T1SelfEmployT2124Business);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table },
				new TMultiExpanding[] { T1Client.T2125Owners },
				new TMultiForm[] { T1Client.T2125, T1Client.T2125Client },
				T1Client.T1SelfEmployT2124Commission);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table },
				new TMultiExpanding[] { T1Client.T2125Owners },
				new TMultiForm[] { T1Client.T2125, T1Client.T2125Client },
				T1Client.T1SelfEmployT2032);

				// The farming table is tied to two form sets, T2042 and T1164, each with its own
				// owner group.
				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table },
				new TMultiExpanding[] { T1Client.T2042Owners, T1Client.T1164Owners },
				new TMultiForm[] { T1Client.T2042, T1Client.T2042Client, T1Client.T1164, T1Client.T1164Client },
				T1Client.T1SelfEmployT2042);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table, T1Spouse.T5013Table },
				new TMultiExpanding[] { T1Client.T2121Owners },
				new TMultiForm[] { T1Client.T2121, T1Client.T2121Client },
				T1Client.T1SelfEmployT2121);
			} else {
				// Without a spouse, only the client's T5013Table is the source; otherwise the
				// arguments match the branch above.
				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
					new TExpandingGroup[] { T1Client.T5013Table },
					new TMultiExpanding[] { },
					new TMultiForm[] { T1Client.T776 },
					T1Client.T1SelfEmployT776);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table },
				new TMultiExpanding[] { T1Client.T2125Owners },
				new TMultiForm[] { T1Client.T2125, T1Client.T2125Client },
				T1Client.T1SelfEmployT2124Business);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table },
				new TMultiExpanding[] { T1Client.T2125Owners },
				new TMultiForm[] { T1Client.T2125, T1Client.T2125Client },
				T1Client.T1SelfEmployT2124Commission);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table },
				new TMultiExpanding[] { T1Client.T2125Owners },
				new TMultiForm[] { T1Client.T2125, T1Client.T2125Client },
				T1Client.T1SelfEmployT2032);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table },
				new TMultiExpanding[] { T1Client.T2042Owners, T1Client.T1164Owners },
				new TMultiForm[] { T1Client.T2042, T1Client.T2042Client, T1Client.T1164, T1Client.T1164Client },
				T1Client.T1SelfEmployT2042);

				T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(
				new TExpandingGroup[] { T1Client.T5013Table },
				new TMultiExpanding[] { T1Client.T2121Owners },
				new TMultiForm[] { T1Client.T2121, T1Client.T2121Client },
				T1Client.T1SelfEmployT2121);
			}
		}

		/// <summary>
		/// Because the three sums are reset here, anything a caller added to the same variables
		/// before this call is discarded, such as amounts from CalcBusiness_SummarizeT5013. The
		/// order of calls in the caller decides which amounts survive.
		/// </summary>
		public static void CalcBusiness_SummarizePart1(T12012Client T1Client, T12012Client T1Spouse, ref decimal SumOfBusinessIncome, ref decimal SumOfBusinessIncomeS6, ref decimal OneBusinessNetIncome) {
			OneBusinessNetIncome = 0;
			SumOfBusinessIncome = 0;
			SumOfBusinessIncomeS6 = 0;
			// The helpers take OneBusinessNetIncome first and the two sums after it, the reverse
			// of this method's parameter order. Each helper receives the values left by the one
			// before it: business, then farming, then fishing.
			CalcBusiness_Summarize_SummarizeBusiness(T1Client, T1Spouse, ref OneBusinessNetIncome, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6);
			CalcBusiness_Summarize_SummarizeFarming(T1Client, T1Spouse, ref OneBusinessNetIncome, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6);
			CalcBusiness_Summarize_SummarizeFishing(T1Client, T1Spouse, ref OneBusinessNetIncome, ref SumOfBusinessIncome, ref SumOfBusinessIncomeS6);
		}
	}
}

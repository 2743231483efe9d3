/*
 * Builds the client's TP1 Schedule L self-employment figures. Each qualifying income source is
 * linked to one of five summary slip lists: TP_80 business, professional and commission forms,
 * TP1Farming, T1164 and TP1Fishing forms, and RL15Table partnership rows from the client and, when
 * given, the spouse. On every pass a qualifying source gets its link created or refreshed with
 * iCSource, iC150 and iC151, a source that no longer qualifies loses its link, and
 * RemoveUnlinkedGroupsAndFormsNew then runs once for that list. SumSlips(0) and SumSlips(1) of
 * each list feed TP1SelfEmploy, and AssignR moves those totals onto Schedule L iCLine37 to
 * iCLine46. RL15 rows with IFType 1 skip the lists and are totalled straight into Schedule L field
 * 16. The sections depend on each other's output, so their order matters.
 */
using System;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		/// <summary>
		/// Every result is written to T1Client, including the links made from the spouse's RL15
		/// rows. T1Spouse may be null for a return without a spouse; then every spouse loop is
		/// skipped and each cleanup call gets only the client's RL15Table.
		/// </summary>
		public static void CalcTP1ScheduleL(T12012Client T1Client, T12012Client T1Spouse)
		{
			// Master switch: when byte 2 of TP1Calc is zero nothing below runs, so no link is
			// created or removed and every Schedule L field keeps whatever value it already held.
			if (T1Client.TP1Calc.B[2] > 0)
			{
				// One index serves every loop in the method; later loops reset it to 0 themselves,
				// while the first loop has an empty initializer and relies on this declaration.
				int T1FederalClient_i = 0;

				// ************************************************
				// Calculate T2124
				// ************************************************

				for (; T1FederalClient_i < T1Client.TP_80.CopyCount; T1FederalClient_i++)
				{
					// TP_80, TP_80Owners and TP_80Client are all read at the same index, so copy i
					// of each collection is treated as describing the same form.
					TP80.TSingleGroup T1FederalClientTP_80_i = T1Client.TP_80[T1FederalClient_i];
					TP80Owners.TExpandingGroup T1FederalClientTP_80Owners_i = T1Client.TP_80Owners[T1FederalClient_i];
					TP80Client.TExpandingGroup T1FederalClientTP_80Client_i = T1Client.TP_80Client[T1FederalClient_i];

					// Only forms with ICBType 1 go to the TP1SelfEmployTP80 list here. They also
					// need a positive first owner percentage and an iCTaxAction below 2. ICBType 3
					// and 2 forms are handled by the professional and commission loops further
					// down.
					if (T1FederalClientTP_80_i.B[TP80.FieldIndices.ICBType] == 1 &&
						  T1FederalClientTP_80Owners_i[TP80Owners.FieldIndices.ICOwnerPercent].R[0] > 0 &&
							T1FederalClientTP_80_i.B[TP80.FieldIndices.iCTaxAction] < 2)
					{
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientTP_80_i, T1Client.TP1SelfEmployTP80);

						// Schedule L
						string business = T1FederalClientTP_80_i.S[TP80.FieldIndices.ICName];
						// A non-empty name is used as the slip source. An empty name falls to the
						// else branch, which formats a resource label with a 1-based number, so
						// copy 0 is labelled 1 and copy 2 is labelled 3.
						if (business.Length > 0)
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
						}
						else
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstTP80], T1FederalClient_i + 1);
						}

						// iCTaxAction is a byte below 2 here, so it is 0 or 1: 0 copies iC170 into
						// iC150, and 1 copies iC154.
						if (T1FederalClientTP_80_i.B[TP80.FieldIndices.iCTaxAction] == 0)
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientTP_80_i[TP80.FieldIndices.iC170];
						else
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientTP_80_i[TP80.FieldIndices.iC154];
                        
						// A receive code of 0 or 3 takes the client's own iC176 from TP80Client.
						// Any other code takes the NCSum of iC312 and iC322 from the TP_801 copy
						// at the same index, so TP_801 must hold a copy for every TP_80 copy that
						// reaches this branch.
						if (T1FederalClientTP_80_i.B[TP80.FieldIndices.ICSelfEmployReceiveBusProfitLoss] == 3 ||
							T1FederalClientTP_80_i.B[TP80.FieldIndices.ICSelfEmployReceiveBusProfitLoss] == 0)
							// None
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = T1FederalClientTP_80Client_i[TP80Client.FieldIndices.iC176];
						else
							// Spouse, Split
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = T1Client.TP_801[T1FederalClient_i].NCSum(TP801.FieldIndices.iC312,TP801.FieldIndices.iC322);
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientTP_80_i.FindLinkSingle(T1Client.TP1SelfEmployTP80);
						// FindLinkSingle returns null when the form was never linked, and then
						// there is nothing to remove.
						if (link != null) link.RemoveLink(T1FederalClientTP_80_i);
					}
				}

				// ************************************************
				// Calculate TaxForm6408L1x - T5013 - Client Partnership Share L1X
				// ************************************************

				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.RL15Table.GroupCount; T1FederalClient_i++)
				{
					// RL15 rows are counted with GroupCount rather than CopyCount, and each row is
					// tested on its own.
					T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Client.RL15Table[T1FederalClient_i];
					// Business type 1 always counts as business income. Type 6 counts only when
					// IFAdjustmentType is 2 or 3. Any other combination falls to the outer else
					// branch, which drops the row's business link if it has one.
					if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 1 ||
						(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 6 &&
						SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFAdjustmentType],
						new byte[2] { 2, 3 })))
					{// Business Income
						// Rows flagged IFManual or with IFType 1 are unlinked. IFType 1 rows are
						// not lost: the loop near the end of the method adds them to Schedule L
						// field 16 instead.
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
							T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1)
						{// Must be calculated, not Partnership
							// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
							L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployTP80);

							// Schedule L
							string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
							if (business.Length > 0)
							{
								T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
							}
							else
							{
								// The fallback label uses the RL15 resource string with the
								// 1-based row number; for example, row 0 becomes label 1.
								T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
							}
							// iC150 is copied from IF116 unchanged.
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
							// iC151 is IF104 scaled by the client's percentage IF147. For example,
							// IF104 of 20000 with IF147 of 40 gives CDollar(20000 * 0.40), that is
							// CDollar(8000). An IF147 of 0 yields 0, but the row stays linked.
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF147] / 100));
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80);
							// The same removal runs for a manual or IFType 1 row that once
							// qualified, so toggling IFManual removes the calculated slip.
							if (link != null) link.RemoveLink(T1Client.RL15Table);
						}
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80);
						if (link != null) link.RemoveLink(T1Client.RL15Table);
					}
				}// next i
				// Spouse rows are linked into the client's TP1SelfEmployTP80 list, so a spouse's
				// qualifying partnership share appears on the client's Schedule L.
				if (T1Spouse != null)
				{
					for (T1FederalClient_i = 0; T1FederalClient_i < T1Spouse.RL15Table.GroupCount; T1FederalClient_i++)
					{
						T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Spouse.RL15Table[T1FederalClient_i];
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 1 ||
							(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 6 &&
							SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFAdjustmentType],
							new byte[2] { 2, 3 })))
						{// Business Income
							// Compared with the client loop, a spouse row also needs a positive
							// IF146, and IF146 replaces IF147 as the share percentage. A row with
							// IF146 of zero or less is unlinked even when everything else
							// qualifies.
							if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
								T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1
								&& T1FederalClientRL15Table_i.R[T5013Rl15.FieldIndices.IF146] > 0)
							{// Must be calculated, as New Partnership
								// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
								L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployTP80);

								// Schedule L
								string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
								if (business.Length > 0)
								{
									T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
								}
								else
								{
									T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
								}
								T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
								// For example, IF104 of 5000 with IF146 of 25 gives CDollar(5000 *
								// 0.25), that is CDollar(1250).
								T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF146] / 100));
							}
							else
							{
								// Remove the link        
								L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80);
								if (link != null) link.RemoveLink(T1Spouse.RL15Table);
							}
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80);
							if (link != null) link.RemoveLink(T1Spouse.RL15Table);
						}
					}// next i
				}
				// Cleanup runs only after both the client and spouse passes have set or dropped
				// every link into TP1SelfEmployTP80. It receives the source collections that can
				// own that list's rows: the RL15 tables and TP_80. The spouse table is passed only
				// when T1Spouse is not null.
				if (T1Spouse != null)
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {T1Client.RL15Table,T1Spouse.RL15Table },new TMultiExpanding[0], new TMultiSingle[] {T1Client.TP_80 },
						T1Client.TP1SelfEmployTP80);
				else
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP_80 },
						T1Client.TP1SelfEmployTP80);

				// ************************************************
				// Self-Employment 
				// ************************************************

				T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.ICNetAmount] = T1Client.T1SelfEmploy[T1SelfEmploy.FieldIndices.ICNetAmount];
				// ICNetAmount has just been copied from T1SelfEmploy, and here ICNetLoss is copied
				// as well. Both must be in place before fields 8 and 9 combine them with the slip
				// totals below.
				T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.ICNetLoss] = T1Client.T1SelfEmploy[T1SelfEmploy.FieldIndices.ICNetLoss];
				// Field 0 takes the SumSlips(0) total of the business list and field 1 the
				// SumSlips(1) total.
				T1Client.TP1SelfEmploy[0] = T1Client.TP1SelfEmployTP80.SumSlips(0);
				T1Client.TP1SelfEmploy[1] = T1Client.TP1SelfEmployTP80.SumSlips(1);
				// Field 8 is the NCSum of field 0 and ICNetAmount, and field 9 is the NCSum of
				// field 1 and ICNetLoss. This is why the copies and slip totals above must come
				// first.
				T1Client.TP1SelfEmploy[8] = T1Client.TP1SelfEmploy.NCSum(0, TP1SelfEmploy.FieldIndices.ICNetAmount);
				T1Client.TP1SelfEmploy[9] = T1Client.TP1SelfEmploy.NCSum(1, TP1SelfEmploy.FieldIndices.ICNetLoss);
				// AssignR puts field 8 on iCLine37 and field 9 on iCLine38, passing T1 and the
				// matching number along with each value.
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine37, T1Client.T1, 37, T1Client.TP1SelfEmploy[8]); // US-19-38: all values are with 2 decimal precision
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine38, T1Client.T1, 38, T1Client.TP1SelfEmploy[9]); // US-19-38: all values are with 2 decimal precision

				// Farming forms feed the separate TP1SelfEmployFarm list. TP1FarmingClient and
				// TP1FarmingOwners are read at the same copy index as TP1Farming.
				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.TP1Farming.CopyCount; T1FederalClient_i++)
				{
					TP1Farming.TSingleGroup T1FederalClientTP1Farming_i = T1Client.TP1Farming[T1FederalClient_i];
					TP1FarmingClient.TExpandingGroup T1FederalClientTP1FarmingClient_i = T1Client.TP1FarmingClient[T1FederalClient_i];
					// A farming form needs a positive first owner percentage and an iCTaxAction
					// below 2. Unlike TP_80 there is no type test, so every qualifying farming
					// copy is linked.
					if (T1Client.TP1FarmingOwners[T1FederalClient_i][TP1FarmingOwners.FieldIndices.ICOwnerPercent].R[0] > 0 &&
						T1FederalClientTP1Farming_i.B[TP1Farming.FieldIndices.iCTaxAction] < 2)
					{
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployFarm_i = T1TaxUtil.CreateLink(T1FederalClientTP1Farming_i, T1Client.TP1SelfEmployFarm);

						// Schedule L
						string business = T1FederalClientTP1Farming_i.S[TP1Farming.FieldIndices.ICName];
						if (business.Length > 0)
						{
							T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = business;
						}
						else
						{
							// A form without a name is labelled from the farming resource string
							// with its 1-based copy number.
							T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstTP1Farming], T1FederalClient_i + 1);
						}
                            
						// Farming always takes ICNetIncome for iC150; there is no tax-action split
						// as there is for TP_80.
						T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC150] = T1FederalClientTP1Farming_i[TP1Farming.FieldIndices.ICNetIncome];
						// Codes 0 and 3 take ICFarmingNIL16 from the farming client group. Other
						// codes take the NCSum of iC312 and iC322 from the TP801Farming copy at
						// the same index.
						if (T1FederalClientTP1Farming_i.B[TP1Farming.FieldIndices.ICSelfEmployReceiveFarmProfitLoss] == 3 ||
							T1FederalClientTP1Farming_i.B[TP1Farming.FieldIndices.ICSelfEmployReceiveFarmProfitLoss] == 0)
						{
							// None
							T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC151] = T1FederalClientTP1FarmingClient_i[TP1FarmingClient.FieldIndices.ICFarmingNIL16];
						}
						else
						{
							// Spouse, Split
							T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC151] = T1Client.TP801Farming[T1FederalClient_i].NCSum(TP801.FieldIndices.iC312, TP801.FieldIndices.iC322);
						}
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientTP1Farming_i.FindLinkSingle(T1Client.TP1SelfEmployFarm);
						// Dropping the link here leaves the orphaned slip to the farm cleanup call
						// further down.
						if (link != null) link.RemoveLink(T1Client.TP1Farming);
					}
				}

				// T1164 forms also feed TP1SelfEmployFarm, so the farm list mixes TP1Farming,
				// T1164 and RL15 sources.
				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.T1164.CopyCount; T1FederalClient_i++)
				{
					T1164.TSingleGroup T1FederalClientT1164_i = T1Client.T1164[T1FederalClient_i];
					T1164Client.TExpandingGroup T1FederalClientT1164Client_i = T1Client.T1164Client[T1FederalClient_i];
					// Only a positive first owner percentage is checked for T1164 forms; there is
					// no iCTaxAction test.
					if (T1Client.T1164Owners[T1FederalClient_i][T1164Owners.FieldIndices.ICOwnerPercent].R[0] > 0)
					{
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployFarm_i = T1TaxUtil.CreateLink(T1FederalClientT1164_i, T1Client.TP1SelfEmployFarm);

						// Schedule L
						if (!String.IsNullOrEmpty(T1FederalClientT1164_i.S[T1164.FieldIndices.ICNISAOperatorName]))
						{
							// The name test uses String.IsNullOrEmpty, so a null operator name
							// also falls back to the numbered resource label.
							T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = T1FederalClientT1164_i.S[T1164.FieldIndices.ICNISAOperatorName];
						}
						else
						{
							T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstTP1NISA], T1FederalClient_i + 1);
						}
						// iC150 is taken from ICNa603.
						T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC150] = T1FederalClientT1164_i[T1164.FieldIndices.ICNa603];
						// Codes 0 and 3 take ICNisaNIL16 from T1164Client. Any other code reads
						// the T1139 group linked to this form.
						if (T1FederalClientT1164_i.B[T1164.FieldIndices.ICSelfEmployReceiveNisaProfitLoss] == 3 ||
							T1FederalClientT1164_i.B[T1164.FieldIndices.ICSelfEmployReceiveNisaProfitLoss] == 0)
						{
							// None
							T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC151] = T1FederalClientT1164Client_i[T1164Client.FieldIndices.ICNisaNIL16];
						}
						else
						{
							// Spouse, Split
							L1.TSingleGroup T1FederalClientT1139_i = T1FederalClientT1164_i.FindLinkSingle(T1Client.T1139);
							// The linked T1139 group supplies the NCSum of ICNiSpouseNIL16 and
							// ICNiCarryoverAdjust. When no T1139 is linked, iC151 is set to 0
							// rather than keeping a stale value.
							if (T1FederalClientT1139_i != null)
								T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC151] = T1FederalClientT1139_i.NCSum(T1139.FieldIndices.ICNiSpouseNIL16, T1139.FieldIndices.ICNiCarryoverAdjust);
							else
								T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC151] = 0;
						}
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientT1164_i.FindLinkSingle(T1Client.TP1SelfEmployFarm);
						// T1164 removal goes through the same FindLinkSingle check, so an unlinked
						// form is skipped.
						if (link != null) link.RemoveLink(T1Client.T1164);
					}
				}

				// ************************************************
				// Calculate TaxForm6408L1x - T5013 - Farming Partnership Share L1X 
				// ************************************************

				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.RL15Table.GroupCount; T1FederalClient_i++)
				{
					T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Client.RL15Table[T1FederalClient_i];
					// Farming RL15 rows are business type 2, or type 9 with IFAdjustmentType 2 or
					// 3. All other rows drop any farm link they hold.
					if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 2 ||
						(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 9 &&
						SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFAdjustmentType],
						new byte[2] { 2, 3 })))
					{// Farming Income
						// As in the business pass, manual rows and IFType 1 rows are left out of
						// the list.
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
							T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1)
						{// Must be calculated, not Partnership
							// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
							L1.TSingleGroup T1FederalClientTP1SelfEmployFarm_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployFarm);

							// Schedule L
							string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
							if (business.Length > 0)
							{
								T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = business;
							}
							else
							{
								T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
							}
							T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
							// The farm share uses the client percentage IF147 in the same way as
							// the business share.
							T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF147] / 100));
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFarm);
							if (link != null) link.RemoveLink(T1Client.RL15Table);
						}
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFarm);
						if (link != null) link.RemoveLink(T1Client.RL15Table);
					}
				}// next i
				// Spouse farming rows also link into the client's farm list.
				if (T1Spouse != null)
				{
					for (T1FederalClient_i = 0; T1FederalClient_i < T1Spouse.RL15Table.GroupCount; T1FederalClient_i++)
					{
						T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Spouse.RL15Table[T1FederalClient_i];
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 2 ||
							(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 9 &&
							SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFAdjustmentType],
							new byte[2] { 2, 3 })))
						{// Farming Income
							// Spouse farming rows need IF146 above zero, and that percentage
							// scales IF104 below.
							if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
								T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1 &&
								T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF146] > 0)
							{// Must be calculated, as New Partnership
								// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
								L1.TSingleGroup T1FederalClientTP1SelfEmployFarm_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployFarm);

								// Schedule L
								string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
								if (business.Length > 0)
								{
									T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = business;
								}
								else
								{
									T1FederalClientTP1SelfEmployFarm_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
								}
								T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
								T1FederalClientTP1SelfEmployFarm_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF146] / 100));
							}
							else
							{
								// Remove the link        
								L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFarm);
								if (link != null) link.RemoveLink(T1Spouse.RL15Table);
							}
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFarm);
							if (link != null) link.RemoveLink(T1Spouse.RL15Table);
						}
					}// next i
				}

				// The farm cleanup receives both TP1Farming and T1164 as multi-copy sources,
				// because both can own rows of TP1SelfEmployFarm.
				if (T1Spouse != null)
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] {T1Client.RL15Table,T1Spouse.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] {T1Client.TP1Farming,T1Client.T1164 },
						T1Client.TP1SelfEmployFarm);
				else
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP1Farming,T1Client.T1164 },
						T1Client.TP1SelfEmployFarm);

				// ************************************************
				// Self-Employment 
				// ************************************************
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC030, T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC036, T1Client.TP1SelfEmployFarm.SumSlips(0));
				// iC031 takes the SumSlips(1) total of the farm list. The line just above has
				// written the SumSlips(0) total to both iC030 and iC036.
				T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC031] = T1Client.TP1SelfEmployFarm.SumSlips(1);
				// The iCFarm flag is copied from T1SelfEmploy before it is tested.
				T1Client.TP1SelfEmploy.B[TP1SelfEmploy.FieldIndices.iCFarm] = T1Client.T1SelfEmploy.B[T1SelfEmploy.FieldIndices.iCFarm];
				// The adjustment applies only when iCFarm is non-zero and iC031 is negative. A
				// profit, or an unset flag, leaves iC034 at 0.
				if (T1Client.TP1SelfEmploy.B[TP1SelfEmploy.FieldIndices.iCFarm] > 0 &&
					T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC031] < 0)
				{
					// With L = -iC031, iC034 is L minus the smaller of 8750 and 2500 +
					// CDollar(half of (L - 2500)), passed through CFindPos. For L = 10000: 2500 +
					// 3750 = 6250, which is below 8750, so iC034 = 3750. For L = 20000: 2500 +
					// 8750 = 11250 is capped at 8750, so iC034 = 11250.
					T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC034] =
                            MathUtil.CFindPos(-T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC031] - MathUtil.CFindMin(8750, 2500 + MathUtil.CDollar(0.5000M * (-T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC031] - 2500))));
				}
				else
				{
					// Resetting to 0 ensures no earlier iC034 carries into iC037.
					T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC034] = 0;
				}
				// iC037 is the NCSum of iC031 and iC034, so it must be computed after the iC034
				// branch above.
				T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC037] = T1Client.TP1SelfEmploy.NCSum(TP1SelfEmploy.FieldIndices.iC031,TP1SelfEmploy.FieldIndices.iC034);
				
				
				// Fishing forms feed TP1SelfEmployFish. TP1FishingOwners and TP1FishingClient are
				// read at the same copy index.
				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.TP1Fishing.CopyCount; T1FederalClient_i++)
				{
					TP1Fishing.TSingleGroup T1FederalClientTP1Fishing_i = T1Client.TP1Fishing[T1FederalClient_i];
					TP1FishingOwners.TExpandingGroup T1FederalClientTP1FishingOwners_i = T1Client.TP1FishingOwners[T1FederalClient_i];
					TP1FishingClient.TExpandingGroup T1FederalClientTP1FishingClient_i = T1Client.TP1FishingClient[T1FederalClient_i];

					// Fishing forms qualify on a positive first owner percentage and an
					// iCTaxAction below 2, with no type test.
					if (T1FederalClientTP1FishingOwners_i[TP1FishingOwners.FieldIndices.ICOwnerPercent].R[0] > 0 &&
						T1FederalClientTP1Fishing_i.B[TP1Fishing.FieldIndices.iCTaxAction] < 2)
					{
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployFish_i = T1TaxUtil.CreateLink(T1FederalClientTP1Fishing_i, T1Client.TP1SelfEmployFish);

						// Schedule L
						string business = T1FederalClientTP1Fishing_i.S[TP1Fishing.FieldIndices.ICName];
						if (business.Length > 0)
						{
							T1FederalClientTP1SelfEmployFish_i.S[L1.FieldIndices.iCSource] = business;
						}
						else
						{
							T1FederalClientTP1SelfEmployFish_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstTP1Fishing], T1FederalClient_i + 1);
						}
  
						// iC150 comes from ICNetIncome, as it does for farming.
						T1FederalClientTP1SelfEmployFish_i[L1.FieldIndices.iC150] = T1FederalClientTP1Fishing_i[TP1Fishing.FieldIndices.ICNetIncome];
						// Codes 0 and 3 read the fishing client group's ICFarmingNIL16. Other
						// codes take the NCSum of iC312 and iC322 from TP801Fishing at the same
						// index.
						if (T1FederalClientTP1Fishing_i.B[TP1Fishing.FieldIndices.ICSelfEmployReceiveFishProfitLoss] == 3 ||
							T1FederalClientTP1Fishing_i.B[TP1Fishing.FieldIndices.ICSelfEmployReceiveFishProfitLoss] == 0)
						{
							// None
							T1FederalClientTP1SelfEmployFish_i[L1.FieldIndices.iC151] = T1FederalClientTP1FishingClient_i[TP1FishingClient.FieldIndices.ICFarmingNIL16];
						}
						else
						{
							// Spouse, Split
							T1FederalClientTP1SelfEmployFish_i[L1.FieldIndices.iC151] = T1Client.TP801Fishing[T1FederalClient_i].NCSum(TP801.FieldIndices.iC312, TP801.FieldIndices.iC322);
						}
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientTP1Fishing_i.FindLinkSingle(T1Client.TP1SelfEmployFish);
						if (link != null) link.RemoveLink(T1Client.TP1Fishing);
					}
				}

				// ************************************************
				// Calculate TaxForm6408L1x - T5013 - Commercial Fishing Partnership Share L1X 
				// ************************************************

				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.RL15Table.GroupCount; T1FederalClient_i++)
				{
					T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Client.RL15Table[T1FederalClient_i];

					// Fishing RL15 rows are business type 3, or type 10 with IFAdjustmentType 2 or
					// 3.
					if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 3 ||
						(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 10 &&
						SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFAdjustmentType], new byte[2] { 2, 3 })))
					{// Fishing Income
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
							T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1)
						{// Must be calculated, not Partnership
							// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
							L1.TSingleGroup T1FederalClientTP1SelfEmployFish_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployFish);

							// Schedule L
							string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
							if (business.Length > 0)
							{
								T1FederalClientTP1SelfEmployFish_i.S[L1.FieldIndices.iCSource] = business;
							}
							else
							{
								T1FederalClientTP1SelfEmployFish_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
							}
							T1FederalClientTP1SelfEmployFish_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
							// The share here reads IF147 through .R, but the formula is still
							// IF104 times IF147 divided by 100.
							T1FederalClientTP1SelfEmployFish_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i.R[T5013Rl15.FieldIndices.IF147] / 100));
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFish);
							if (link != null) link.RemoveLink(T1Client.RL15Table);
						}
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFish);
						if (link != null) link.RemoveLink(T1Client.RL15Table);
					}
				}// next i
				if (T1Spouse != null)
				{
					for (T1FederalClient_i = 0; T1FederalClient_i < T1Spouse.RL15Table.GroupCount; T1FederalClient_i++)
					{
						T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Spouse.RL15Table[T1FederalClient_i];
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 3 ||
							(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 10 &&
							SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFAdjustmentType],
							new byte[2] { 2, 3 })))
						{// Fishing Income
							// Spouse fishing rows need IF146 above zero, and that percentage
							// scales IF104 below.
							if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
								T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1 &&
								T1FederalClientRL15Table_i.R[T5013Rl15.FieldIndices.IF146] > 0)
							{// Must be calculated, as New Partnership
								// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
								L1.TSingleGroup T1FederalClientTP1SelfEmployFish_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployFish);

								// Schedule L
								string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
								if (business.Length > 0)
								{
									T1FederalClientTP1SelfEmployFish_i.S[L1.FieldIndices.iCSource] = business;
								}
								else
								{
									T1FederalClientTP1SelfEmployFish_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
								}
								T1FederalClientTP1SelfEmployFish_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
								T1FederalClientTP1SelfEmployFish_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i.R[T5013Rl15.FieldIndices.IF146] / 100));
							}
							else
							{
								// Remove the link        
								L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFish);
								if (link != null) link.RemoveLink(T1Spouse.RL15Table);
							}
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployFish);
							if (link != null) link.RemoveLink(T1Spouse.RL15Table);
						}
					}// next i
				}

				// The fishing cleanup takes TP1Fishing and the RL15 tables as sources.
				if (T1Spouse != null)
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table,T1Spouse.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP1Fishing },
						T1Client.TP1SelfEmployFish);
				else
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP1Fishing },
						T1Client.TP1SelfEmployFish);

				// The SumSlips(0) total of the fishing list goes to both iC040 and iC045.
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC040, T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC045, T1Client.TP1SelfEmployFish.SumSlips(0));
				// The SumSlips(1) total goes to both iC041 and iC046.
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC041, T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC046, T1Client.TP1SelfEmployFish.SumSlips(1));

				// iCLine43 takes iC036, the unadjusted farm SumSlips(0) total, and iCLine44 takes
				// iC037, the farm figure after the iC034 adjustment.
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine43, T1Client.T1, 43, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC036]);// US-19-38: all values are with 2 decimal precision
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine44, T1Client.T1, 44, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC037]);// US-19-38: all values are with 2 decimal precision
				// iCLine45 and iCLine46 take the fishing totals iC045 and iC046.
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine45, T1Client.T1, 45, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC045]);// US-19-38: all values are with 2 decimal precision
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine46, T1Client.T1, 46, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC046]);// US-19-38: all values are with 2 decimal precision

				// ************************************************
				// Calculate TP80 
				// ************************************************

				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.TP_80.CopyCount; T1FederalClient_i++)
				{
					// This pass goes over TP_80 again, this time for the professional list.
					TP80.TSingleGroup T1FederalClientTP_80_i = T1Client.TP_80[T1FederalClient_i];
					TP80Owners.TExpandingGroup T1FederalClientTP_80Owners_i = T1Client.TP_80Owners[T1FederalClient_i];
					TP80Client.TExpandingGroup T1FederalClientTP_80Client_i = T1Client.TP_80Client[T1FederalClient_i];
					// ICBType 3 forms go to TP1SelfEmployTP80P, with the same owner-percentage and
					// iCTaxAction tests as the business pass.
					if (T1FederalClientTP_80_i.B[TP80.FieldIndices.ICBType] == 3 &&
						T1FederalClientTP_80Owners_i[TP80Owners.FieldIndices.ICOwnerPercent].R[0] > 0 &&
						T1FederalClientTP_80_i.B[TP80.FieldIndices.iCTaxAction] < 2)
					{
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientTP_80_i, T1Client.TP1SelfEmployTP80P);

						// Schedule L
						string business = T1FederalClientTP_80_i.S[TP80.FieldIndices.ICName];
						if (business.Length > 0)
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
						}
						else
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstTP80], T1FederalClient_i + 1);
						}

						// iC150 is chosen from iC170 or iC154 by iCTaxAction, exactly as in the
						// business pass.
						if (T1FederalClientTP_80_i.B[TP80.FieldIndices.iCTaxAction] == 0)
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientTP_80_i[TP80.FieldIndices.iC170];
						else
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientTP_80_i[TP80.FieldIndices.iC154];

						// Codes 0 and 3 use TP80Client iC176; other codes use the TP_801 NCSum of
						// iC312 and iC322.
						if (T1FederalClientTP_80_i.B[TP80.FieldIndices.ICSelfEmployReceiveBusProfitLoss] == 3 ||
							T1FederalClientTP_80_i.B[TP80.FieldIndices.ICSelfEmployReceiveBusProfitLoss] == 0)
							// None
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = T1FederalClientTP_80Client_i[TP80Client.FieldIndices.iC176];
						else
							// Spouse, Split
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = T1Client.TP_801[T1FederalClient_i].NCSum(TP801.FieldIndices.iC312,TP801.FieldIndices.iC322);
					}
					else
					{
						// Remove the link      
						L1.TSingleGroup link = T1FederalClientTP_80_i.FindLinkSingle(T1Client.TP1SelfEmployTP80P);
						// A TP_80 copy holds at most one link per list, so a business form is
						// unlinked here without touching its TP1SelfEmployTP80 link.
						if (link != null) link.RemoveLink(T1Client.TP_80);
					}
				}
				// ************************************************
				// Calculate TaxForm6408L1x - T5013 - Professional Partnership Share Worksheet Line
				// ************************************************

				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.RL15Table.GroupCount; T1FederalClient_i++)
				{
					T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Client.RL15Table[T1FederalClient_i];
					// Professional rows need business type 4. Unlike the business, farming and
					// fishing passes there is no adjustment-type alternative. They also need
					// IFType other than 1 and IFManual 0.
					if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 4
						&& T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1
						&& T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0)
					{// Must be calculated, not Partnership
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployTP80P);

						// Schedule L
						string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
						if (business.Length > 0)
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
						}
						else
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
						}
						T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
						T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF147] / 100));
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80P);
						if (link != null) link.RemoveLink(T1Client.RL15Table);
					}
				}
				if (T1Spouse != null)
				{
					for (T1FederalClient_i = 0; T1FederalClient_i < T1Spouse.RL15Table.GroupCount; T1FederalClient_i++)
					{
						T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Spouse.RL15Table[T1FederalClient_i];
						// Spouse professional rows additionally need IF146 above zero, and IF146
						// replaces IF147 as the percentage.
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 4
							&& T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1
							&& T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0
							&& T1FederalClientRL15Table_i.R[T5013Rl15.FieldIndices.IF146] > 0)
						{// Must be calculated, as New Partnership
							// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
							L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployTP80P);

							// Schedule L
							string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
							if (business.Length > 0)
							{
								T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
							}
							else
							{
								T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
							}
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF146] / 100));
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80P);
							if (link != null) link.RemoveLink(T1Spouse.RL15Table);
						}
					}// next i
				}
				// TP_80 is passed again because it owns the rows of TP1SelfEmployTP80P.
				if (T1Spouse != null)
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table,T1Spouse.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP_80 },
							T1Client.TP1SelfEmployTP80P);
				else
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP_80 },
							T1Client.TP1SelfEmployTP80P);

				// The SumSlips(0) total of the professional list goes to iC021 and iC026, and the
				// SumSlips(1) total goes to iC022 and iC027.
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC021, T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC026, T1Client.TP1SelfEmployTP80P.SumSlips(0));
				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC022,T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC027, T1Client.TP1SelfEmployTP80P.SumSlips(1));

				// iCLine39 and iCLine40 take iC026 and iC027.
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine39, T1Client.T1, 39, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC026]);// US-19-38: all values are with 2 decimal precision
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine40, T1Client.T1, 40, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC027]);// US-19-38: all values are with 2 decimal precision


				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.TP_80.CopyCount; T1FederalClient_i++)
				{
					TP80.TSingleGroup T1FederalClientTP_80_i = T1Client.TP_80[T1FederalClient_i];
					TP80Owners.TExpandingGroup T1FederalClientTP_80Owners_i = T1Client.TP_80Owners[T1FederalClient_i];
					TP80Client.TExpandingGroup T1FederalClientTP_80Client_i = T1Client.TP_80Client[T1FederalClient_i];
					
					// ICBType 2 forms go to the commission list TP1SelfEmployTP80C, with the same
					// owner-percentage and iCTaxAction tests.
					if (T1FederalClientTP_80_i.B[TP80.FieldIndices.ICBType] == 2 &&
						T1FederalClientTP_80Owners_i[TP80Owners.FieldIndices.ICOwnerPercent].R[0] > 0 &&
						T1FederalClientTP_80_i.B[TP80.FieldIndices.iCTaxAction] < 2)
					{
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientTP_80_i, T1Client.TP1SelfEmployTP80C);

						// Schedule L
						string business = T1FederalClientTP_80_i.S[TP80.FieldIndices.ICName];
						if (business.Length > 0)
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
						}
						else
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstTP80], T1FederalClient_i + 1);
						}

						// Column iC150 follows the same iCTaxAction rule as the other TP_80
						// passes.
						if (T1FederalClientTP_80_i.B[TP80.FieldIndices.iCTaxAction] == 0)
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientTP_80_i[TP80.FieldIndices.iC170];
						else
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientTP_80_i[TP80.FieldIndices.iC154];
                                           
						// Column iC151 follows the same receive-code rule as the other TP_80
						// passes.
						if (T1FederalClientTP_80_i.B[TP80.FieldIndices.ICSelfEmployReceiveBusProfitLoss] == 3 ||
							T1FederalClientTP_80_i.B[TP80.FieldIndices.ICSelfEmployReceiveBusProfitLoss] == 0)
							// None
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = T1FederalClientTP_80Client_i[TP80Client.FieldIndices.iC176];
						else
							// Spouse, Split
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = T1Client.TP_801[T1FederalClient_i].NCSum(TP801.FieldIndices.iC312,TP801.FieldIndices.iC322);
					}
					else
					{
						// Remove the link     
						L1.TSingleGroup link = T1FederalClientTP_80_i.FindLinkSingle(T1Client.TP1SelfEmployTP80C);
						if (link != null) link.RemoveLink(T1Client.TP_80);
					}
				}
				// ************************************************
				// Calculate TaxForm6408L1x - T5013 - Commission Partnership Share (Insurance) L1X
				// ************************************************

				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.RL15Table.GroupCount; T1FederalClient_i++)
				{
					T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Client.RL15Table[T1FederalClient_i];
					// Commission rows need business type 5, IFManual 0 and IFType other than 1.
					// There is no adjustment-type alternative.
					if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 5 &&
						T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
						T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1)
					{// Must be calculated, not Partnership
						// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
						L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployTP80C);

						// Schedule L
						string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
						if (business.Length > 0)
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
						}
						else
						{
							T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
						}
						T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
						T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF147] / 100));
					}
					else
					{
						// Remove the link        
						L1.TSingleGroup link = T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80C);
						if (link != null) link.RemoveLink(T1Client.RL15Table);
					}
				}// next i
				if (T1Spouse != null)
				{
					for (T1FederalClient_i = 0; T1FederalClient_i < T1Spouse.RL15Table.GroupCount; T1FederalClient_i++)
					{
						T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Spouse.RL15Table[T1FederalClient_i];
						// Spouse commission rows additionally need IF146 above zero, and IF146 is
						// the percentage used below.
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType] == 5 &&
							T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFManual] == 0 &&
							T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] != 1 &&
							T1FederalClientRL15Table_i.R[T5013Rl15.FieldIndices.IF146] > 0)
						{// Must be calculated, as New Partnership
							// Create a Link if doesn't already exist and retrieve the SingleGroup at the other end of the link
							L1.TSingleGroup T1FederalClientTP1SelfEmployTP80_i = T1TaxUtil.CreateLink(T1FederalClientRL15Table_i, T1Client.TP1SelfEmployTP80C);

							// Schedule L
							string business = T1FederalClientRL15Table_i.S[T5013Rl15.FieldIndices.IFName];
							if (business.Length > 0)
							{
								T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = business;
							}
							else
							{
								T1FederalClientTP1SelfEmployTP80_i.S[L1.FieldIndices.iCSource] = String.Format(T1Client.ResourceStrings[T12012Main.mstReleve15], T1FederalClient_i + 1);
							}
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC150] = T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF116];
							T1FederalClientTP1SelfEmployTP80_i[L1.FieldIndices.iC151] = MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * (T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF146] / 100));
						}
						else
						{
							// Remove the link        
							L1.TSingleGroup link =  T1FederalClientRL15Table_i.FindLinkSingle(T1Client.TP1SelfEmployTP80C);
							if (link != null) link.RemoveLink(T1Spouse.RL15Table);
						}
					}// next i
				}
				// TP_80 is passed again because it owns the rows of TP1SelfEmployTP80C.
				if (T1Spouse != null)
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table,T1Spouse.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP_80 },
						T1Client.TP1SelfEmployTP80C);
				else
					T1TaxUtil.RemoveUnlinkedGroupsAndFormsNew(new TExpandingGroup[] { T1Client.RL15Table }, new TMultiExpanding[0], new TMultiSingle[] { T1Client.TP_80 },
						T1Client.TP1SelfEmployTP80C);


				StructUtil.Assign2Values(T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC012, T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC017, T1Client.TP1SelfEmployTP80C.SumSlips(0));
                // The commission SumSlips(0) total went to iC012 and iC017 just above; the
                // SumSlips(1) total goes to iC013 and iC018.
                StructUtil.Assign2Values(T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC013, T1Client.TP1SelfEmploy, TP1SelfEmploy.FieldIndices.iC018, T1Client.TP1SelfEmployTP80C.SumSlips(1));
				
				// iCLine41 and iCLine42 take iC017 and iC018.
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine41, T1Client.T1, 41, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC017]);// US-19-38: all values are with 2 decimal precision
				T1Client.TP1ScheduleL.AssignR(TP1ScheduleL.FieldIndices.iCLine42, T1Client.T1, 42, T1Client.TP1SelfEmploy[TP1SelfEmploy.FieldIndices.iC018]);// US-19-38: all values are with 2 decimal precision
				// iCLine9 is the NCSum of iCLine38, iCLine40, iCLine42, iCLine44 and iCLine46. It
				// must stay after all five are assigned, or it would use stale values.
				T1Client.TP1ScheduleL[TP1ScheduleL.FieldIndices.iCLine9] = T1Client.TP1ScheduleL.NCSum(TP1ScheduleL.FieldIndices.iCLine38,TP1ScheduleL.FieldIndices.iCLine44,TP1ScheduleL.FieldIndices.iCLine40,TP1ScheduleL.FieldIndices.iCLine42,TP1ScheduleL.FieldIndices.iCLine46);

				// This accumulator starts at 0 on every run, so field 16 is 0 when no row
				// qualifies.
				decimal T1FederalClientT5013Amount_d = 0;
				for (T1FederalClient_i = 0; T1FederalClient_i < T1Client.RL15Table.GroupCount; T1FederalClient_i++)
				{
					T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Client.RL15Table[T1FederalClient_i];
					// T5013Table is read at the same index as RL15Table, so each RL15 row is
					// paired with the T5013 row at that position. T5013Table must hold at least as
					// many groups as RL15Table.
					T5013.TSingleGroup T1FederalClientT5013Table_i = T1Client.T5013Table[T1FederalClient_i];
					// Business Income
					if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] == 1 &&
						SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType],
						 (byte)TRL15BusinessCode.bc13Business,
						 (byte)TRL15BusinessCode.bc14AFarming,
						 (byte)TRL15BusinessCode.bc14PFishing,
						 (byte)TRL15BusinessCode.bc15Professional,
						 (byte)TRL15BusinessCode.bc16Commissions) && T1FederalClientT5013Table_i.B[T5013.FieldIndices.IFType] == 0)
					{ // ITA 2270
						// Only IFType 1 rows are added here, which are exactly the rows the
						// linking passes skipped. The row's business code must be one of the five
						// listed, and its paired T5013 row must have IFType 0. For example, IF104
						// of 3000 with IF147 of 50 adds CDollar(1500).
						T1FederalClientT5013Amount_d += MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF147] / 100);
					}
				}
				if (T1Spouse != null)
				{
					for (T1FederalClient_i = 0; T1FederalClient_i < T1Spouse.RL15Table.GroupCount; T1FederalClient_i++)
					{
						T5013Rl15.TSingleGroup T1FederalClientRL15Table_i = T1Spouse.RL15Table[T1FederalClient_i];
						// The spouse's RL15Table and T5013Table are paired by index in the same
						// way.
						T5013.TSingleGroup T1FederalClientT5013Table_i = T1Spouse.T5013Table[T1FederalClient_i];
						if (T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFType] == 1 &&
							SetUtil.IsIn(T1FederalClientRL15Table_i.B[T5013Rl15.FieldIndices.IFBusinessType],
							(byte)TRL15BusinessCode.bc13Business,
							(byte)TRL15BusinessCode.bc14AFarming,
							(byte)TRL15BusinessCode.bc14PFishing,
							(byte)TRL15BusinessCode.bc15Professional,
							(byte)TRL15BusinessCode.bc16Commissions) && T1FederalClientT5013Table_i.B[T5013.FieldIndices.IFType] == 0)
						{ // ITA 2270
							// Spouse amounts use IF146 instead of IF147. Unlike the linking
							// passes, there is no IF146 > 0 test, so a zero percentage simply adds
							// 0.
							T1FederalClientT5013Amount_d += MathUtil.CDollar(T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF104] * T1FederalClientRL15Table_i[T5013Rl15.FieldIndices.IF146] / 100);
						}
					}
				}
                         
				// Field 16 receives the combined client and spouse total, and is overwritten on
				// every run.
				T1Client.TP1ScheduleL[16] = T1FederalClientT5013Amount_d;
				// Field 10 is copied from TP1InvestIncome field 15 without change.
				T1Client.TP1ScheduleL[10] = T1Client.TP1InvestIncome[15];
				// Field 27 is copied from TP1LM53 field 10 without change.
				T1Client.TP1ScheduleL[27] = T1Client.TP1LM53[10];
				
			}
		}
	}
}

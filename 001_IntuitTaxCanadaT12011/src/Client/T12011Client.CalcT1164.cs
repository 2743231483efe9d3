/*
 * Computes one copy (ACopyNo) of a business statement for a taxpayer and an optional spouse,
 * pairing each of the taxpayer's groups with the spouse's group of the same copy. The main method
 * first picks which partner drives the calculation and sets the period start and end dates. It
 * then runs the code-table, inventory, CCA, link and CEC helpers, whose ref outputs feed a chain
 * of totals written through StructUtil.Spouse2Values. Later totals read earlier ones back from the
 * client group, so the order of these writes matters. It ends with the inventory adjustment and
 * the farm and inventory sub-calculations for each partner, while two small methods count and
 * number the copies whose first owner percentage is positive.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	using System;
	using System.Linq;
	using ProFileTL.Client;
	using ProFileTL.Field;
	using Intuit.Tax.Engine.Group;
	using Intuit.Tax.Engine.Util;
	using Intuit.Tax.Canada.T1.Client;
	using Intuit.Tax.Canada.T1.Util;
	using Intuit.Tax.ProfileSupport.Util;

	public partial class T12011Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// T1Spouse may be null for a single filer, but T1Client must not be, since it becomes the
		/// primary without a check; Recurse is only passed on to helpers.
		/// </summary>
		public static void CalcBusiness_CalcT1164(
			T12011Client T1Client,
			T12011Client T1Spouse,
			int ACopyNo,
			bool Recurse)
		{
			// primary is the partner whose groups drive the calculation, and secondary is the
			// other partner or null. Roles swap only when a spouse exists and bit 64 of the spouse
			// copy's combination changes is set; T1Client and T1Spouse are still passed to helpers
			// in their original order.
			T12011Client primary;
			T12011Client secondary;
			if (T1Spouse != null && ((int)((TMultiForm)T1Spouse.T1164).CombinationChanges(ACopyNo) & 64) != 0)
			{
				primary = T1Spouse;
				secondary = T1Client;
			}
			else
			{
				primary = T1Client;
				secondary = T1Spouse;
			}
			// Every group below is the ACopyNo copy of the primary's collection, so both partners'
			// statements line up by copy index.
			TSingleGroup t1ThisClient = primary.T1164[ACopyNo];
			TSingleGroup farmT1163ThisClient = primary.T1163[ACopyNo];
			TSingleGroup farmT1274ThisClient = primary.T1CAIS[ACopyNo];
			TSingleGroup t1164INVThisClient = primary.T1164INV[ACopyNo];
			TSingleGroup t1164ClientThisClient = primary.T1164Client[ACopyNo];
			TExpandingGroup t1164OwnerThisClient = primary.T1164Owners[ACopyNo];
			TExpandingGroup inventoryLivestockThisClient = primary.T1CAISLivestockInventory[ACopyNo];
			TSingleGroup livestockUnitThisClient = primary.T1CAISLivestockInventoryUnits[ACopyNo];
			TExpandingGroup inventoryCropThisClient = primary.T1CAISCropInventory[ACopyNo];
			TExpandingGroup tnCodesAThisClient = primary.T1CAISPurchaseInputsValuation[ACopyNo];
			TExpandingGroup tnCodesBThisClient = primary.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo];
			TExpandingGroup tnCodesCThisClient = primary.T1CAISAccountsPayable[ACopyNo];
			TSingleGroup linkedThisClient;
			TExpandingGroup cCAClassThisClient;
			TExpandingGroup cCAAssetThisClient;
			// B[1] of 3 marks a copy linked to another copy of the same collection; the CCA class
			// and asset groups then come from the linked copy's index rather than ACopyNo. With no
			// link found, or any other B[1] value, they stay null.
			if (t1ThisClient.B[1] == 3)
			{
				linkedThisClient = t1ThisClient.FindLinkSingle(primary.T1164);
				if (linkedThisClient != null)
				{
					cCAClassThisClient = primary.T1164CCAClass[linkedThisClient.CopyNo];
					cCAAssetThisClient = primary.T1164CCAAsset[linkedThisClient.CopyNo];
				}
				else
				{
					cCAClassThisClient = null;
					cCAAssetThisClient = null;
				}
			}
			else
			{
				linkedThisClient = null;
				cCAClassThisClient = null;
				cCAAssetThisClient = null;
			}
			TSingleGroup t1ThisSpouse;
			TSingleGroup farmT1163ThisSpouse;
			TSingleGroup farmT1274ThisSpouse;
			TSingleGroup t1164INVThisSpouse;
			TSingleGroup t1164ClientThisSpouse;
			TExpandingGroup t1164OwnerThisSpouse;
			TExpandingGroup cCAClassThisSpouse;
			TExpandingGroup cCAAssetThisSpouse;
			// Same lookups for the secondary partner; without a secondary every spouse group stays
			// null, which the later null checks rely on.
			if (secondary != null)
			{
				t1ThisSpouse = secondary.T1164[ACopyNo];
				farmT1163ThisSpouse = secondary.T1163[ACopyNo];
				farmT1274ThisSpouse = secondary.T1CAIS[ACopyNo];
				t1164INVThisSpouse = secondary.T1164INV[ACopyNo];
				t1164ClientThisSpouse = secondary.T1164Client[ACopyNo];
				t1164OwnerThisSpouse = secondary.T1164Owners[ACopyNo];
				TExpandingGroup inventoryLivestockThisSpouse = secondary.T1CAISLivestockInventory[ACopyNo];
				TSingleGroup livestockUnitThisSpouse = secondary.T1CAISLivestockInventoryUnits[ACopyNo];
				TExpandingGroup inventoryCropThisSpouse = secondary.T1CAISCropInventory[ACopyNo];
				TExpandingGroup tnCodesAThisSpouse = secondary.T1CAISPurchaseInputsValuation[ACopyNo];
				TExpandingGroup tnCodesBThisSpouse = secondary.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo];
				TExpandingGroup tnCodesCThisSpouse = secondary.T1CAISAccountsPayable[ACopyNo];
				if (t1ThisSpouse.B[1] == 3)
				{
					TSingleGroup linkedThisSpouse = t1ThisSpouse.FindLinkSingle(secondary.T1164);
					if (linkedThisSpouse != null)
					{
						cCAClassThisSpouse = secondary.T1164CCAClass[linkedThisSpouse.CopyNo];
						cCAAssetThisSpouse = secondary.T1164CCAAsset[linkedThisSpouse.CopyNo];
					}
					else
					{
						cCAClassThisSpouse = null;
						cCAAssetThisSpouse = null;
					}
				}
				else
				{
					cCAClassThisSpouse = null;
					cCAAssetThisSpouse = null;
				}
			}
			else
			{
				t1ThisSpouse = null;
				farmT1163ThisSpouse = null;
				farmT1274ThisSpouse = null;
				t1164INVThisSpouse = null;
				t1164ClientThisSpouse = null;
				t1164OwnerThisSpouse = null;
				cCAClassThisSpouse = null;
				cCAAssetThisSpouse = null;
			}
			// For an unlinked copy, the start date field has its two lowest flag bits cleared for
			// both partners, since the mask keeps every other bit. A zero start defaults both
			// partners to the start of the tax year, and a non-zero start is shared from client to
			// spouse.
			if (linkedThisClient == null)
			{
				t1ThisClient.RF[1] = (FieldFlags)((uint)t1ThisClient.RF[1] & 4294967292u);
				if (t1ThisSpouse != null)
				{
					t1ThisSpouse.RF[1] = (FieldFlags)((uint)t1ThisSpouse.RF[1] & 4294967292u);
				}
				if (t1ThisClient.PeekR(1) == 0m)
				{
					if (t1ThisSpouse != null)
					{
						StructUtil.Assign2Values((TSingleGroup)t1ThisClient, 1, t1ThisSpouse, 1, TaxConstants.StartOfTaxYear);
					}
					else
					{
						t1ThisClient[1] = (Decimal)TaxConstants.StartOfTaxYear;
					}
				}
				else
				{
					T1TaxUtil.SpouseShare2Values(t1ThisClient, 1, t1ThisSpouse, 1);
				}
				// The end date is the earlier of the tax year end and the end of the year that
				// begins on the start date. A start in the tax year gives the tax year end.
				StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 2, MathUtil.CFindMin((Decimal)TaxConstants.EndOfTaxYear, (Decimal)DateUtil.YearEnd(Convert.ToInt32(t1ThisClient[1]))));
			}
			else
			{
				// For a linked copy, flag bit 2 is set on the start date and the period continues
				// where the linked copy ended. Example: a linked end of day N gives a start of N +
				// 1, capped at the tax year end, and the end is always the tax year end.
				t1ThisClient.RF[1] = (FieldFlags)((uint)t1ThisClient.RF[1] | 2u);
				if (t1ThisSpouse != null)
				{
					t1ThisSpouse.RF[1] = (FieldFlags)((uint)t1ThisSpouse.RF[1] | 2u);
				}
				StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 1, MathUtil.CFindMin(linkedThisClient[2] + 1m, (Decimal)TaxConstants.EndOfTaxYear));
				StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 2, (Decimal)TaxConstants.EndOfTaxYear);
			}
			// T1Spouse null implies secondary null, so this branch and the later secondary == null
			// branches agree. With no spouse the code tables get 100 percent for the client and 0
			// for the spouse.
			if (T1Spouse == null)
			{
				T12011Client.CalcBusiness_NISACodes(
					T1Client,
					T1Spouse,
					primary.T1164QualifyingIncome[ACopyNo],
					null,
					100m,
					0m,
					TNISATableType.nttQualifying,
					Recurse);
				T12011Client.CalcBusiness_NISACodes(
					T1Client,
					T1Spouse,
					primary.T1164QualifyingExpenses[ACopyNo],
					null,
					100m,
					0m,
					TNISATableType.nttQualifying,
					Recurse);
				T12011Client.CalcBusiness_NISACodes(
					T1Client,
					T1Spouse,
					primary.T1164NonEligibleExpenses[ACopyNo],
					null,
					100m,
					0m,
					TNISATableType.nttNonQualifying,
					Recurse,
					false);
				T12011Client.CalcBusiness_CAISInventoryCodes(T1Client, "Livestock", primary.T1CAISLivestockInventory[ACopyNo], null, 100m, 0m, Recurse);
				T12011Client.CalcBusiness_CAISInventoryCodes(T1Client, "Crop", primary.T1CAISCropInventory[ACopyNo], null, 100m, 0m, Recurse);
				T12011Client.CalcBusiness_CAISOtherCodes(T1Client, "A", primary.T1CAISPurchaseInputsValuation[ACopyNo], null, 100m, 0m, Recurse);
				T12011Client.CalcBusiness_CAISOtherCodes(T1Client, "B", primary.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], null, 100m, 0m, Recurse);
				T12011Client.CalcBusiness_CAISOtherCodes(T1Client, "C", primary.T1CAISAccountsPayable[ACopyNo], null, 100m, 0m, Recurse);
			}
			else
			{
				// Each partner's share is row 0 of their own owner group, so a 60/40 split passes
				// 60 and 40.
				Decimal thisClientPercent = t1164OwnerThisClient[0].R[0];
				Decimal thisSpousePercent = t1164OwnerThisSpouse[0].R[0];
				T12011Client.CalcBusiness_NISACodes(
					T1Client,
					T1Spouse,
					primary.T1164QualifyingIncome[ACopyNo],
					secondary.T1164QualifyingIncome[ACopyNo],
					thisClientPercent,
					thisSpousePercent,
					TNISATableType.nttQualifying,
					Recurse);
				T12011Client.CalcBusiness_NISACodes(
					T1Client,
					T1Spouse,
					primary.T1164QualifyingExpenses[ACopyNo],
					secondary.T1164QualifyingExpenses[ACopyNo],
					thisClientPercent,
					thisSpousePercent,
					TNISATableType.nttQualifying,
					Recurse);
				T12011Client.CalcBusiness_NISACodes(
					T1Client,
					T1Spouse,
					primary.T1164NonEligibleExpenses[ACopyNo],
					secondary.T1164NonEligibleExpenses[ACopyNo],
					thisClientPercent,
					thisSpousePercent,
					TNISATableType.nttNonQualifying,
					Recurse,
					false);
				T12011Client.CalcBusiness_CAISInventoryCodes(T1Client, "Crop", primary.T1CAISCropInventory[ACopyNo], secondary.T1CAISCropInventory[ACopyNo], thisClientPercent, thisSpousePercent, Recurse);
				T12011Client.CalcBusiness_CAISInventoryCodes(T1Client, "Livestock", primary.T1CAISLivestockInventory[ACopyNo], secondary.T1CAISLivestockInventory[ACopyNo], thisClientPercent, thisSpousePercent, Recurse);
				T12011Client.CalcBusiness_CAISOtherCodes(T1Client, "A", primary.T1CAISPurchaseInputsValuation[ACopyNo], secondary.T1CAISPurchaseInputsValuation[ACopyNo], thisClientPercent, thisSpousePercent, Recurse);
				T12011Client.CalcBusiness_CAISOtherCodes(T1Client, "B", primary.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], secondary.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], thisClientPercent, thisSpousePercent, Recurse);
				T12011Client.CalcBusiness_CAISOtherCodes(T1Client, "C", primary.T1CAISAccountsPayable[ACopyNo], secondary.T1CAISAccountsPayable[ACopyNo], thisClientPercent, thisSpousePercent, Recurse);
			}
			// Field 7 holds column 1 summed over the primary's qualifying income slips, and field
			// 22 copies it later.
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 7, primary.T1164QualifyingIncome[ACopyNo].SumSlips(1));
			// Both auto link totals accumulate by ref across calls. With a spouse, the helper runs
			// once on the primary's auto tables and once on the secondary's, so both partners'
			// amounts add into the same pair.
			Decimal autoLinkedCCA = 0m;
			Decimal autoLinkedCCAOther = 0m;
			if (secondary == null)
			{
				T12011Client.CalcBusiness_LinkBusinessAutoCCA(t1ThisClient, null, primary.T1164CCATable[ACopyNo], primary.AutoBusiness, primary.AutoAllocationBusiness, primary.AutoBusinessCCA, null, null, ref autoLinkedCCA, ref autoLinkedCCAOther);
			}
			else
			{
				T12011Client.CalcBusiness_LinkBusinessAutoCCA(t1ThisClient, t1ThisSpouse, primary.T1164CCATable[ACopyNo], primary.AutoBusiness, primary.AutoAllocationBusiness, primary.AutoBusinessCCA, t1ThisSpouse, secondary.T1164CCATable[ACopyNo], ref autoLinkedCCA, ref autoLinkedCCAOther);
				T12011Client.CalcBusiness_LinkBusinessAutoCCA(t1ThisClient, t1ThisSpouse, primary.T1164CCATable[ACopyNo], secondary.AutoBusiness, secondary.AutoAllocationBusiness, secondary.AutoBusinessCCA, t1ThisSpouse, secondary.T1164CCATable[ACopyNo], ref autoLinkedCCA, ref autoLinkedCCAOther);
			}
			// The partners' T1164CCABefore groups are brought into step on the listed column sets
			// before the CCA calculation reads both of them.
			if (secondary != null)
			{
				T1TaxUtil.Copy2ExpandingGroupsAndFlags(
					primary.T1164CCABefore[ACopyNo],
					secondary.T1164CCABefore[ACopyNo],
					new int[]
					{
						0,
						2,
						3,
						5
					},
					new int[]
					{
						0,
						1
					},
					Array.Empty<int>());
			}
			// This is the fraction of a 365-day year covered by the period, clamped to 0..1.
			// Example: start 100 and end 282 give 183 / 365 ≈ 0.501; a period longer than 365 days
			// gives 1, and an end before the start gives 0.
			Double usage = MathUtil.EFindMinMax(
				Convert.ToDouble((t1ThisClient[2] - t1ThisClient[1] + 1m) / 365m),
				0.0,
				1.0);
			// ccaDeduction and ccaOther are filled by CalcBusiness_CalcCCA through ref and feed
			// fields 29 and 35 below. In the single branch every spouse argument is null, while
			// usage, the period dates and the owner row 0 and 1 percentages are passed in both
			// branches.
			Decimal ccaDeduction = 0m;
			Decimal ccaOther = 0m;
			if (T1Spouse == null)
			{
				T12011Client.CalcBusiness_CalcCCA(
					T1Client,
					T1Spouse,
					primary,
					t1ThisClient,
					82,
					primary.T1164CCAAsset[ACopyNo],
					primary.T1164AssetList[ACopyNo],
					primary.T1164CCAClass[ACopyNo],
					cCAClassThisClient,
					cCAAssetThisClient,
					primary.T2038STable,
					primary.T1164CCASummary[ACopyNo],
					primary.T1164CCATable[ACopyNo],
					primary.T1164EquipmentAdditions[ACopyNo],
					primary.T1164EquipmentDispositions[ACopyNo],
					primary.T1164BuildingAdditions[ACopyNo],
					primary.T1164BuildingDispositions[ACopyNo],
					primary.T1164CCABefore[ACopyNo],
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					null,
					cCAClassThisClient,
					cCAAssetThisClient,
					usage,
					t1ThisClient[1],
					t1ThisClient[2],
					t1164OwnerThisClient[0].R[0],
					t1164OwnerThisClient[1].R[0],
					ref ccaDeduction,
					ref ccaOther,
					t1ThisClient.S[1],
					Recurse);
			}
			else
			{
				T12011Client.CalcBusiness_CalcCCA(
					T1Client,
					T1Spouse,
					primary,
					t1ThisClient,
					82,
					primary.T1164CCAAsset[ACopyNo],
					primary.T1164AssetList[ACopyNo],
					primary.T1164CCAClass[ACopyNo],
					cCAClassThisClient,
					cCAAssetThisClient,
					primary.T2038STable,
					primary.T1164CCASummary[ACopyNo],
					primary.T1164CCATable[ACopyNo],
					primary.T1164EquipmentAdditions[ACopyNo],
					primary.T1164EquipmentDispositions[ACopyNo],
					primary.T1164BuildingAdditions[ACopyNo],
					primary.T1164BuildingDispositions[ACopyNo],
					primary.T1164CCABefore[ACopyNo],
					secondary,
					t1ThisSpouse,
					secondary.T1164CCAAsset[ACopyNo],
					secondary.T1164AssetList[ACopyNo],
					secondary.T1164CCAClass[ACopyNo],
					cCAClassThisSpouse,
					cCAAssetThisSpouse,
					secondary.T2038STable,
					secondary.T1164CCASummary[ACopyNo],
					secondary.T1164CCATable[ACopyNo],
					secondary.T1164EquipmentAdditions[ACopyNo],
					secondary.T1164EquipmentDispositions[ACopyNo],
					secondary.T1164BuildingAdditions[ACopyNo],
					secondary.T1164BuildingDispositions[ACopyNo],
					secondary.T1164CCABefore[ACopyNo],
					cCAClassThisClient,
					usage,
					t1ThisClient[1],
					t1ThisClient[2],
					t1164OwnerThisClient[0].R[0],
					t1164OwnerThisClient[1].R[0],
					ref ccaDeduction,
					ref ccaOther,
					t1ThisClient.S[1],
					Recurse);
			}
			// The condition holds for 0 < percent <= 100 on the client's owner row 0. Inside it, a
			// spouse owning 100 percent supplies the link sums, and otherwise the client does.
			// Outside it (zero, negative or over 100) only the spouse's links count, and with no
			// spouse the total is zero.
			Decimal linkedAmount;
			Decimal linkedTotal;
			if ((t1164OwnerThisClient[0].R[0] < 100m && t1164OwnerThisClient[0].R[0] > 0m) || t1164OwnerThisClient[0].R[0] == 100m)
			{
				linkedAmount = 0m;
				if (t1164OwnerThisSpouse != null && t1164OwnerThisSpouse[0].R[0] == 100m)
				{
					linkedTotal = T12011Client.CalcBusiness_SumCAISLinks(t1ThisSpouse, t1164OwnerThisSpouse[0].R[0], secondary.AutoBusiness, secondary.AutoAllocationBusiness, ref linkedAmount);
				}
				else
				{
					linkedTotal = T12011Client.CalcBusiness_SumCAISLinks(t1ThisClient, t1164OwnerThisClient[0].R[0], primary.AutoBusiness, primary.AutoAllocationBusiness, ref linkedAmount);
				}
				// Field 80 gets the rounded non-negative link amount and field 59 the non-negative
				// rest. Example: total 1000 and amount 300 give 300 and 700, while an amount of
				// 1200 gives 1200 and 0.
				StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 80, MathUtil.CRound(MathUtil.CFindPos(linkedAmount)));
				StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 59, MathUtil.CFindPos(linkedTotal - linkedAmount));
			}
			else
			{
				linkedAmount = 0m;
				if (t1ThisSpouse != null)
				{
					linkedTotal = T12011Client.CalcBusiness_SumCAISLinks(t1ThisSpouse, t1164OwnerThisSpouse[0].R[0], secondary.AutoBusiness, secondary.AutoAllocationBusiness, ref linkedAmount);
				}
				else
				{
					linkedTotal = 0m;
				}
				StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 80, MathUtil.CRound(MathUtil.CFindPos(linkedAmount)));
				StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 59, MathUtil.CFindPos(linkedTotal - linkedAmount));
			}
			// cecAmount comes back by ref and cecTotal as the result; without a spouse the second
			// share passed is 0.
			Decimal cecAmount = 0m;
			Decimal cecTotal;
			if (secondary == null)
			{
				cecTotal = T12011Client.CalcBusiness_CalcCEC(
					primary.T1164CEC[ACopyNo],
					primary.T1164CECClient[ACopyNo],
					null,
					null,
					t1ThisClient[2],
					t1164OwnerThisClient[0].R[0],
					0m,
					ref cecAmount,
					t1ThisClient.B[5] == 1,
					usage,
					true);
			}
			else
			{
				cecTotal = T12011Client.CalcBusiness_CalcCEC(
					primary.T1164CEC[ACopyNo],
					primary.T1164CECClient[ACopyNo],
					secondary.T1164CEC[ACopyNo],
					secondary.T1164CECClient[ACopyNo],
					t1ThisClient[2],
					t1164OwnerThisClient[0].R[0],
					t1164OwnerThisClient[1].R[0],
					ref cecAmount,
					t1ThisClient.B[5] == 1,
					usage,
					true);
			}
			// Values are truncated toward zero, so 123.99 becomes 123 and -4.7 becomes -4. Field
			// 29 must be set here before field 21 sums it, and field 35 before field 86 sums it.
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 81, decimal.Truncate(cecTotal));
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 29, decimal.Truncate(ccaDeduction + cecAmount + autoLinkedCCAOther));
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 35, decimal.Truncate(ccaOther + autoLinkedCCA));
			// Other income gets its blank line and is shared with the secondary before its slips
			// are summed into field 21.
			primary.T1164OtherIncome[ACopyNo].AddBlankLine(new int[]
			{
				1
			}, new int[1], Array.Empty<int>());
			if (secondary != null)
			{
				StructUtil.Share2ExpandingGroupsAndFlags(primary.T1164OtherIncome[ACopyNo], secondary.T1164OtherIncome[ACopyNo]);
			}
			// Field 21 adds the listed fields, including field 29 set above, to column 1 of the
			// other income slips.
			StructUtil.Spouse2Values(
				t1ThisClient,
				t1ThisSpouse,
				21,
				t1ThisClient.NCSum(new int[]
				{
					125,
					121,
					11,
					12,
					29,
					13,
					14,
					15,
					16,
					17,
					18,
					19,
					122,
					20
				}) + primary.T1164OtherIncome[ACopyNo].SumSlips(1));
			// Totals chain from here: 22 and 23 copy 7 and 21, 25 adds them, and 95 later copies
			// 25. Each value is read back from the client group, so a total must be written before
			// the line that uses it.
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 22, t1ThisClient[7]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 23, t1ThisClient[21]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 25, t1ThisClient.NCSum(new int[]
			{
				22,
				23
			}));
			// Field 31 adds the qualifying expense slips to field 151, and field 68 adds the Sum
			// over 40 to 45 to the listed fields.
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 31, primary.T1164QualifyingExpenses[ACopyNo].SumSlips(1) + t1ThisClient[151]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 68, t1ThisClient.Sum(40, 45) + t1ThisClient.NCSum(new int[]
			{
				47,
				51,
				52,
				53,
				58,
				62,
				5,
				6
			}));
			// Field 86 rounds the sum of the listed fields, including 59, 80, 81 and 35 set above,
			// plus column 1 of the non-eligible expense slips.
			StructUtil.Spouse2Values(
				t1ThisClient,
				t1ThisSpouse,
				86,
				MathUtil.CRound(t1ThisClient.NCSum(new int[]
				{
					46,
					70,
					48,
					49,
					71,
					50,
					54,
					72,
					55,
					56,
					57,
					73,
					74,
					123,
					59,
					60,
					61,
					63,
					64,
					76,
					77,
					78,
					80,
					81,
					82,
					83,
					84,
					35,
					85,
					92
				}) + primary.T1164NonEligibleExpenses[ACopyNo].SumSlips(1)));
			// Fields 87, 89 and 90 copy 31, 68 and 86, and field 91 adds those three.
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 87, t1ThisClient[31]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 89, t1ThisClient[68]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 90, t1ThisClient[86]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 91, t1ThisClient.NCSum(new int[]
			{
				87,
				89,
				90
			}));
			// Field 97 is 95 minus 96. Example: 50000 in 95 and 32000 in 96 give 18000, which
			// field 99 copies below.
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 95, t1ThisClient[25]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 96, t1ThisClient[91]);
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 97, t1ThisClient[95] - t1ThisClient[96]);
			// When owner row 1 has a positive share, byte 1 of the client group is shared. If that
			// byte equals 1 and a secondary exists, values 26 to 32 and the other home expense
			// groups are shared as well.
			if (t1164OwnerThisClient[1].R[0] > 0m)
			{
				T1TaxUtil.SpouseShare2Bytes(t1164ClientThisClient, 1, t1164ClientThisSpouse, 1);
				if (t1164ClientThisClient.B[1] == 1 && t1164OwnerThisClient[1].R[0] > 0m && secondary != null)
				{
					StructUtil.ShareValueList(t1164ClientThisClient, t1164ClientThisSpouse, new short[]
					{
						26,
						27,
						28,
						29,
						30,
						31,
						32
					});
					StructUtil.Share2ExpandingGroups(primary.T1164OtherHomeExpenses[ACopyNo], secondary.T1164OtherHomeExpenses[ACopyNo], new int[1], new int[1], Array.Empty<int>());
				}
			}
			StructUtil.Spouse2Values(t1ThisClient, t1ThisSpouse, 99, t1ThisClient[97]);
			// Other deductions get the same blank line and sharing as other income.
			primary.T1164OtherDeductions[ACopyNo].AddBlankLine(new int[1], new int[1], Array.Empty<int>());
			if (secondary != null)
			{
				StructUtil.Share2ExpandingGroupsAndFlags(primary.T1164OtherDeductions[ACopyNo], secondary.T1164OtherDeductions[ACopyNo]);
			}
			// The percent is 100 minus 30 prorated over up to 365 days of the period. Example: a
			// full year gives 100 - 30 = 70, and a 183-day period gives 30 * 183 / 365 ≈ 15.04
			// before CDollar, so about 85.
			Decimal adjustmentPercent = 100m - MathUtil.CDollar(30m * MathUtil.CFindMin(t1ThisClient[2] - t1ThisClient[1] + 1m, 365m) / 365m);
			// The last two flags tell whether each partner's start date is positive; the spouse
			// flag is false without a spouse.
			T12011Client.MandatoryInventoryAdjustment(
				t1164INVThisClient,
				t1164INVThisSpouse,
				t1ThisClient,
				t1ThisSpouse,
				adjustmentPercent,
				(double)t1ThisClient.PeekR(1) > 0.0,
				t1ThisSpouse != null && t1ThisSpouse.PeekR(1) > 0m);
			// The first-farm byte is computed against the other partner only when the spouse's
			// farm copy exists.
			if (farmT1163ThisSpouse != null)
			{
				farmT1163ThisClient.B[31] = Convert.ToByte(T12011Client.CalcBusiness_CalcT1164_IsThisTheFirstFarm(primary, secondary, farmT1163ThisClient.CopyNo));
			}
			else
			{
				farmT1163ThisClient.B[31] = Convert.ToByte(T12011Client.CalcBusiness_CalcT1164_IsThisTheFirstFarm(primary, null, farmT1163ThisClient.CopyNo));
			}
			// The spouse's farm copy keeps its flags on field 31 with bit 2 added, then gets its
			// own first-farm byte with the partners' roles reversed.
			if (farmT1163ThisSpouse != null)
			{
				farmT1163ThisSpouse.AndOrBF(31, unchecked((FieldFlags)(-1)), (FieldFlags)2u);
				farmT1163ThisSpouse.B[31] = Convert.ToByte(T12011Client.CalcBusiness_CalcT1164_IsThisTheFirstFarm(secondary, primary, farmT1163ThisSpouse.CopyNo));
			}
			// The sharing steps run before the matching per-partner calculations, so those
			// calculations read shared inputs. Livestock sharing needs a secondary because it uses
			// both partners' unit groups.
			T12011Client.CalcBusiness_CalcT1164_SetFarmType(primary, secondary, Recurse);
			T12011Client.CalcBusiness_CalcT1164_ShareT1163(farmT1163ThisClient, farmT1163ThisSpouse, t1164OwnerThisClient);
			T12011Client.CalcBusiness_CAISDistrictCodes(primary, secondary, farmT1163ThisClient, farmT1163ThisSpouse, Recurse);
			T12011Client.CalcBusiness_CalcT1164_CalcT1163(primary, farmT1163ThisClient, t1ThisClient, farmT1274ThisClient);
			T12011Client.CalcBusiness_CalcT1164_PersonalT1164(primary, t1ThisClient, t1164ClientThisClient, t1164OwnerThisClient, primary.T1164OtherDeductions[ACopyNo], primary.T1164OtherHomeExpenses[ACopyNo], ACopyNo);
			T1TaxUtil.AssetListPrintCondition(primary.T1164AssetListPrint[ACopyNo], primary.T1164AssetList[ACopyNo]);
			T12011Client.CalcBusiness_CalcT1164_ShareT1274_CropInventory(farmT1274ThisClient, farmT1274ThisSpouse);
			T12011Client.CalcBusiness_CalcT1164_CalcT1274_CropInventory(primary.T1CAISCropInventory[ACopyNo]);
			if (secondary != null)
			{
				T12011Client.CalcBusiness_CalcT1164_ShareT1274_LivestockInventory(farmT1274ThisClient, farmT1274ThisSpouse, primary.T1CAISLivestockInventoryUnits[ACopyNo], secondary.T1CAISLivestockInventoryUnits[ACopyNo]);
			}
			T12011Client.CalcBusiness_CalcT1164_CalcT1274_LivestockInventory(primary.T1CAISLivestockInventory[ACopyNo]);
			T12011Client.CalcBusiness_CalcT1164_CalcT1274_OtherInformation(farmT1274ThisClient, primary.T1CAISPurchaseInputsValuation[ACopyNo], primary.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], primary.T1CAISAccountsPayable[ACopyNo]);
			// The spouse repeats the per-partner calculations on its own groups; the farm type,
			// sharing and district code steps ran once above with both partners and are not
			// repeated.
			if (t1ThisSpouse != null)
			{
				T12011Client.CalcBusiness_CalcT1164_CalcT1163(secondary, farmT1163ThisSpouse, t1ThisSpouse, farmT1274ThisSpouse);
				T12011Client.CalcBusiness_CalcT1164_PersonalT1164(secondary, t1ThisSpouse, t1164ClientThisSpouse, t1164OwnerThisSpouse, secondary.T1164OtherDeductions[ACopyNo], secondary.T1164OtherHomeExpenses[ACopyNo], ACopyNo);
				T1TaxUtil.AssetListPrintCondition(secondary.T1164AssetListPrint[ACopyNo], secondary.T1164AssetList[ACopyNo]);
				T12011Client.CalcBusiness_CalcT1164_CalcT1274_CropInventory(secondary.T1CAISCropInventory[ACopyNo]);
				T12011Client.CalcBusiness_CalcT1164_CalcT1274_LivestockInventory(secondary.T1CAISLivestockInventory[ACopyNo]);
				T12011Client.CalcBusiness_CalcT1164_CalcT1274_OtherInformation(farmT1274ThisSpouse, secondary.T1CAISPurchaseInputsValuation[ACopyNo], secondary.T1CAISPurchaseDeferredIncomeReceivables[ACopyNo], secondary.T1CAISAccountsPayable[ACopyNo]);
			}
		}

		/// <summary>
		/// Counts copies whose owner row 0 percentage is positive and writes that count to R[1] of
		/// every T1CAIS copy, looping over T1CAIS's own copy count. Example: percentages 100, 0 and
		/// 50 give 2.
		/// </summary>
		public static void CalcBusiness_SetTotalOperationCount(T12011Client T1Client)
		{
			int operationCount = 0;
			for (int i = 0; i < ((TMultiForm)T1Client.T1164).CopyCount; i++)
			{
				if (T1Client.T1164Owners[i][0].R[0] > 0m)
				{
					operationCount++;
				}
			}
			for (int i = 0; i < ((TMultiForm)T1Client.T1CAIS).CopyCount; i++)
			{
				T1Client.T1CAIS[i].R[1] = (Decimal)operationCount;
			}
		}

		/// <summary>
		/// Numbers the copies with a positive owner row 0 percentage 1, 2, 3 in copy order and
		/// writes each number to R[0] of the T1CAIS copy at the same index, so T1CAIS needs at
		/// least that many copies. Example: 100, 0 and 50 give 1 to copy 0 and 2 to copy 2, and
		/// copy 1 keeps its old value.
		/// </summary>
		public static void CalcBusiness_SetOperationNumber(T12011Client T1Client)
		{
			Int32 operationNumber = 1;
			for (int i = 0; i < ((TMultiForm)T1Client.T1164).CopyCount; i++)
			{
				if (T1Client.T1164Owners[i][0].R[0] > 0m)
				{
					T1Client.T1CAIS[i].R[0] = (Decimal)operationNumber;
					operationNumber++;
				}
			}
		}
	}
}

/*
 * Fills the taxi form TP10299 and the infertility form TP10298 for a client and, if present, a
 * spouse. CalcTP1029Forms drives the work: it runs the taxi, TP1029836 and adoption steps for each
 * person, then the infertility step. For couples, the entries that feed the infertility base are
 * shared before that step runs. After it, the field 8 split is decided. A form's fields are filled
 * only when its gating conditions hold; otherwise selected fields are cleared.
 */
using System;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Field;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
	{
		private static void CalcTP1029Forms_DoTaxi(T12012Client client)
		{
			LogProcedure("subprocedure DoTaxi");
			// All filling and computing below depends on this test; the else branch clears only
			// reals 4 and 6 and the listed strings, so other computed fields keep their values.
			if (client.T1.B[6] == 6)
			{
				client.TP10299Permit.GroupCount = 8;
				client.TP10299.R[0] = TaxConstants.TaxYear;
				client.TP10299.S[34] = (client.T1Info.S[4] + ", " + client.T1Info.S[3]).Trim();
				client.TP10299.S[2] = client.T1Info.S[1];
				client.TP10299.S[36] = GetAddress(client.T1Info, new int[5]
				{
					7,
					49,
					62,
					8,
					9
				}, 5);
				client.TP10299.S[5] = client.T1Info.S[10];
				client.TP10299.S[6] = client.TP10299.S[34];
				client.TP10299[7] = client.T1Info.R[7];
				client.TP10299.S[27] = client.T1Info.S[11];
				// Each of the three SIN fields is audited separately, and only when non-empty.
				if (!string.IsNullOrEmpty(client.TP10299.S[10]) && !Validate.ValidSIN(client.TP10299.S[10]))
				{
					client.AddAudit2(T12012Main.adInvalidSocialInsuranceNumber, client.TP10299, OFDType.None, 10);
				}
				if (!string.IsNullOrEmpty(client.TP10299.S[16]) && !Validate.ValidSIN(client.TP10299.S[16]))
				{
					client.AddAudit2(T12012Main.adInvalidSocialInsuranceNumber, client.TP10299, OFDType.None, 16);
				}
				if (!string.IsNullOrEmpty(client.TP10299.S[22]) && !Validate.ValidSIN(client.TP10299.S[22]))
				{
					client.AddAudit2(T12012Main.adInvalidSocialInsuranceNumber, client.TP10299, OFDType.None, 22);
				}
				// Both candidate amounts are reset first: B[3] of 1 puts the basic amount in field
				// 8, 2 puts it in field 4, and any other value leaves both at zero.
				client.TP10299[4] = 0m;
				client.TP10299[8] = 0m;
				if (client.TP10299.B[3] == 1)
				{
					client.TP10299[8] = TaxConstants.TP10299BasicAmount;
				}
				else if (client.TP10299.B[3] == 2)
				{
					client.TP10299[4] = TaxConstants.TP10299BasicAmount;
				}
				// With B[3] = 2, field 6 is the basic amount times field 5, and field 9 takes the
				// larger of fields 6 and 8.
				client.TP10299[6] = client.TP10299[4] * client.TP10299[5];
				client.TP10299[9] = MathUtil.CFindMax(client.TP10299[6], client.TP10299[8]);
				client.TP10299[13] = client.TP10299.Sum(10, 12);
				client.TP10299[14] = client.TP10299[13];
				// Field 15 is 2% of field 14 passed through CDollar (10,000 gives 200), and field
				// 16 is capped by it.
				client.TP10299[15] = MathUtil.CDollar(client.TP10299[14] * 0.02m);
				client.TP10299[16] = MathUtil.CFindMin(client.TP10299[9], client.TP10299[15]);
				// The permit is read from group 0 of TP10299Permit; a null or empty result is
				// stored as an empty string.
				string taxiOwnerPermit = GetTaxiOwnerPermit(client.TP10299Permit, 0);
				if (!string.IsNullOrEmpty(taxiOwnerPermit))
				{
					client.TP10299.S[37] = taxiOwnerPermit;
				}
				else
				{
					client.TP10299.S[37] = "";
				}
			}
			else
			{
				client.TP10299.ClearReals(new int[2]
				{
					4,
					6
				});
				client.TP10299.ClearStrings(new int[7]
				{
					34,
					36,
					35,
					2,
					5,
					6,
					27
				});
			}
		}

		private static void CalcTP1029Forms_DoInfertility(T12012Client client)
		{
			LogProcedure("subprocedure DoInfertility");
			// Also requires T1Info.B[28], which is read as a TResidencyStatus elsewhere, to be 0.
			if (client.T1.B[6] == 6 && client.T1Info.B[28] == 0)
			{
				client.TP10298[0] = TaxConstants.TaxYear;
				client.TP10298.S[0] = client.T1Info.S[4];
				client.TP10298.S[1] = client.T1Info.S[3];
				client.TP10298.S[2] = client.T1Info.S[1];
				client.TP10298.S[3] = client.T1Info.S[24];
				client.TP10298.S[4] = client.T1Info.S[23];
				client.TP10298.S[5] = client.T1Info.S[21];
				// The base is the sum of fields 1, 2, 9 and 10, capped at the ceiling. Field 6 is
				// the base times the rate over 100, then capped: with a rate of 80, a 2,000 base
				// gives 1,600 before the CDollar rounding and the maximum.
				client.TP10298[4] = MathUtil.CFindMin(client.TP10298.NCSum(new int[] { 1, 2, 9, 10 }), TaxConstants.TP1029InfertilityCeiling);
				client.TP10298[5] = TaxConstants.TP10298InfertilityRate;
				client.TP10298[6] = MathUtil.CFindMin(MathUtil.CDollar(client.TP10298[4] * client.TP10298[5] / 100m), TaxConstants.TP10298InfertilityMaximum);
			}
			else
			{
				client.TP10298.ClearReals(new int[4]
				{
					0,
					4,
					5,
					6
				});
				client.TP10298.ClearStrings(new int[6]
				{
					0,
					1,
					2,
					3,
					4,
					5
				});
			}
		}

		private static void CalcTP1029Forms(T12012Client client, T12012Client spouse)
		{
			// The whole procedure is skipped unless TP1Calc.B[2] is positive.
			if (client.TP1Calc.B[2] <= 0)
			{
				return;
			}
			LogProcedure("procedure CalcTP1029Forms");
			CalcTP1029Forms_DoTaxi(client);
			if (spouse != null)
			{
				CalcTP1029Forms_DoTaxi(spouse);
			}
			DoTP1029836(client, TaxConstants.TaxYear);
			if (spouse != null)
			{
				DoTP1029836(spouse, TaxConstants.TaxYear);
			}
			// Adoption runs once per person, with the client and spouse roles swapped on the
			// second call.
			CalcTP1029Forms_DoAdoption(client, spouse);
			if (spouse != null)
			{
				CalcTP1029Forms_DoAdoption(spouse, client);
			}
			if (spouse != null)
			{
				// Fields 1-3 and 9-10 are shared before either infertility step runs, because
				// fields 1, 2, 9 and 10 feed each person's base in field 4.
				for (int i = 1; i <= 3; i++)
				{
					StructUtil.Share2Values(client.TP10298, i, spouse.TP10298, i);
				}
				for (int j = 9; j <= 10; j++)
				{
					StructUtil.Share2Values(client.TP10298, j, spouse.TP10298, j);
				}
				CalcTP1029Forms_DoInfertility(client);
				CalcTP1029Forms_DoInfertility(spouse);
				// Field 7 is flagged Multi for couples; the single-client branch clears that flag.
				client.TP10298.RF[7] = client.TP10298.RF[7] | FieldFlags.Multi;
				spouse.TP10298.RF[7] = spouse.TP10298.RF[7] | FieldFlags.Multi;
				// Fields 6, 7 and 8 are shared only when every condition holds; otherwise field 8
				// is zeroed for both persons.
				if (client.T1Info.B[11] == 6 && SetUtil.IsIn((TResidencyStatus)client.T1Info.B[28], TResidencyStatus.Total, TResidencyStatus.Part) && client.Bankrupt.B[1] != 1)
				{
					DoClientSpouseSharing(client.TP10298, spouse.TP10298, 6, 7, 8);
				}
				else
				{
					client.TP10298[8] = 0m;
					spouse.TP10298[8] = 0m;
				}
			}
			else
			{
				client.TP10298.RF[7] = client.TP10298.RF[7] & ~FieldFlags.Multi;
				CalcTP1029Forms_DoInfertility(client);
				if (client.T1Info.B[11] == 6 && SetUtil.IsIn((TResidencyStatus)client.T1Info.B[28], TResidencyStatus.Total, TResidencyStatus.Part) && client.Bankrupt.B[1] != 1)
				{
					// For a single client, field 8 is field 6 minus field 7, passed through
					// CFindPos.
					client.TP10298[8] = MathUtil.CFindPos(client.TP10298[6] - client.TP10298[7]);
				}
				else
				{
					client.TP10298[8] = 0m;
				}
			}
		}
	}
}

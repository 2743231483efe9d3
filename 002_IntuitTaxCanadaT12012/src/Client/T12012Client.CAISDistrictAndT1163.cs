using Intuit.Tax.Canada.T12011.EFile;
using System;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;
using ProFileTL;
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Group;
using Intuit.Tax.Canada.T1;
namespace Intuit.Tax.Canada.T12012.Client
{
	public partial class T12012Client : Intuit.Tax.Canada.T1.Client.T1Client
	{

		/// <summary>
		/// Resolves the district description and code in both directions, then audits mismatches
		/// and copies the result to the spouse's form when one is given.
		/// </summary>
		public static void CalcBusiness_CAISDistrictCodes(T12012Client T1Client, T12012Client T1Spouse, TSingleGroup aT1163, TSingleGroup aT1163SP, bool Recurse)
		{
			TLineList CAISDescriptionList = null;
			TCAISDistrictCodeList CAISIndexList = null;
			TCAISDistrictItem CAISDescriptionItem = null;
			ProFileTL.Collection.ISparseStrings ResourceStrings = null;
			bool ValidCode = false;
			int index = 0;
			//  Force use of French if the CAIS Description is French.
			//   Critical when the T1 has French.
			CAISDescriptionList = T12012CAISAttachments.GetCAISDistrictDescriptionList(T1Client.GPFormSet, (T1Province)aT1163.B[10]);
			CAISIndexList = T12012CAISAttachments.GetCAISDistrictCodeList((T1Province)aT1163.B[10]);
			ResourceStrings = T1Client.ResourceStrings;
			ValidCode = false;
			if (((int)aT1163.SF[20] & 64) != 0)
			{
				if (aT1163.S[20] == "")
				{
					// Both fields carry flag 64 with an empty description and a zero code, so
					// there is nothing to resolve or audit, and the spouse copy is skipped as
					// well.
					if (((int)aT1163.RF[2] & 64) != 0 && aT1163[2] == 0M)
					{
						return;
					}
				}
				else
				{
					// A matched description sets the code from the list entry and marks ValidCode
					// for the language check below.
					if ((ValidCode = (index = CAISDescriptionList.IndexOf(aT1163.PeekS(20))) >= 0))
					{
						// Debug is off during the write and is switched back on only when Recurse
						// is true.
						CalcDebug.SetDebug(T1Client, T1Spouse, false);
						aT1163[2] = System.Convert.ToInt32(CAISDescriptionList.Objects(index));
						if (Recurse)
						{
							CalcDebug.SetDebug(T1Client, T1Spouse, true);
						}
					}
				}
			}
			//  Check the T1 value now.
			int T1Value;
			if (CAISIndexList.Find(T1Value = System.Convert.ToInt32(aT1163[2]), ref index))
			{
				CAISDescriptionItem = (TCAISDistrictItem)CAISIndexList[index];
				// Rewrite the description when it lacks flag 64, or when it matched but the list's
				// language differs from the client's.
				if (((int)aT1163.SF[20] & 64) == 0 || (ValidCode == true && CAISIndexList.LanguageID != T1Client.LanguageID))
				{
					CalcDebug.SetDebug(T1Client, T1Spouse, false);
					aT1163.S[20] = ResourceStrings[CAISDescriptionItem.ResourceCode];
					if (Recurse)
					{
						CalcDebug.SetDebug(T1Client, T1Spouse, true);
					}
				}
				// The comparison ignores case.
				if (aT1163.S[20].ToLower().CompareTo(ResourceStrings[CAISDescriptionItem.ResourceCode].ToLower()) != 0)
				{
					T1Client.AddAudit2(T12012Main.adNISANoCode, aT1163, default(OFDType), 2);
				}
			}
			else
			{
				// An unknown code of zero or less raises no audit.
				if (T1Value > 0)
				{
					T1Client.AddAudit2(T12012Main.adNISAUnrecognized, aT1163, default(OFDType), 2);
				}
			}
			// This runs after resolution, so the spouse gets the final code and description.
			if (aT1163SP != null)
			{
				CalcDebug.SetDebug(T1Client, T1Spouse, false);
				aT1163SP[2] = aT1163[2];
				aT1163SP.S[20] = aT1163.S[20];
				if (Recurse)
				{
					CalcDebug.SetDebug(T1Client, T1Spouse, true);
				}
			}
		}
		public static void CalcBusiness_CalcT1164_CalcT1163(T12012Client T1Client, TSingleGroup aT1163, TSingleGroup aT1164, TSingleGroup aT1CAIS)
		{
			aT1163.S[2] = T1Client.T1Info.S[11];
			aT1163.S[18] = T1Client.T1Info.S[36];
			aT1163.S[3] = T1Client.T1Info.S[3];
			aT1163.S[0] = T1Client.T1Info.S[4];
			aT1163.S[4] = T1Client.T1Info.S[1];
			if (aT1163.B[1] == 1)
			{
				aT1163.S[5] = StrUtil.ExtractFirstName(T1Client.PreparerName);
				aT1163.S[6] = StrUtil.ExtractLastName(T1Client.PreparerName);
				aT1163.S[21] = T1Client.PreparerFirm;
				aT1163.S[7] = T1Client.PreparerAddress;
				aT1163.S[8] = T1Client.PreparerCity;
				aT1163.B[0] = System.Convert.ToByte(T1TaxUtil.T1Post2001ProvinceToNumberWithFrench(T1Client.PreparerProvince));
				aT1163.S[10] = T1Client.PreparerPostalCode;
				aT1163.S[11] = T1Client.PreparerPhone;
				aT1163.S[12] = T1Client.PreparerFax;
			}
			else
			{
				// Unless B[1] is 1, the preparer fields and the province byte are cleared.
				aT1163.ClearStrings(new int[] { 5, 6, 21, 7, 8, 10, 11, 12 });
				aT1163.B[0] = 0;
			}
			// This runs in both branches.
			aT1163.S[9] = aT1163.S[13];
		}
		public static void CalcBusiness_CalcT1164_ShareT1274_CropInventory(TSingleGroup ChangedT1CAIS, TSingleGroup UnChangedT1CAIS)
		{
			// With no second form, nothing is shared.
			if (UnChangedT1CAIS != null)
			{
				StructUtil.Share2Strings(ChangedT1CAIS, 8, UnChangedT1CAIS, 8);
				StructUtil.Share2Strings(ChangedT1CAIS, 9, UnChangedT1CAIS, 9);
				StructUtil.Share2Strings(ChangedT1CAIS, 10, UnChangedT1CAIS, 10);
				StructUtil.Share2Strings(ChangedT1CAIS, 11, UnChangedT1CAIS, 11);
				StructUtil.Share2Strings(ChangedT1CAIS, 12, UnChangedT1CAIS, 12);
				StructUtil.Share2Strings(ChangedT1CAIS, 13, UnChangedT1CAIS, 13);
				StructUtil.Share2Bytes(ChangedT1CAIS, 1, UnChangedT1CAIS, 1);
				StructUtil.Share2Values(ChangedT1CAIS, 9, UnChangedT1CAIS, 9);
				StructUtil.Share2Values(ChangedT1CAIS, 11, UnChangedT1CAIS, 11);
				StructUtil.Share2Values(ChangedT1CAIS, 12, UnChangedT1CAIS, 12);
				StructUtil.Share2Values(ChangedT1CAIS, 13, UnChangedT1CAIS, 13);
			}
		}

	}
}

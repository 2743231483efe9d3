/*
 * Keeps a client's address, province, salutation and spouse-shared answers in step, and links
 * income slips to business statement copies. The T5013 pass picks one statement type (T2125, T2042
 * or T2121) from each slip's business code. It links the slip to a copy of that type for the
 * client, and for the spouse at the same copy number when a spouse is passed. It drops the slip's
 * links to the other types. The T4A pass does the same for T2125 copies, driven by boxes 28, 29
 * and 2. It reads and writes a "T2125 #n" descriptor in the slip's string fields 1 and 3.
 */
using System;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using ProFileTL.Group;
using ProFileTL.Language;
using ProFileTL.Module;
using ProFileTL.Options;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12012.Client
{ 
public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
{
	/// <summary>
	/// Worked case: if the date in T1Info.R[4] lies in the tax year and taxableGains comes out as
	/// 3000, the result is true unless T1.R[33] holds -3000. Otherwise T1.R[33] is compared against
	/// CFindPos of Schedule3.R[108].
	/// </summary>
	private static bool CheckTaxableCapitalGains(T12012Client GPClient)
	{
		decimal taxableGains;
		taxableGains = 0m;
		if (new decimal(TaxConstants.StartOfTaxYear) <= GPClient.T1Info.R[4] && GPClient.T1Info.R[4] <= new decimal(TaxConstants.EndOfTaxYear))
		{
			taxableGains = MathUtil.CFindPos(GPClient.T1A.R[105] - GPClient.T1NetCapitalLosses.PeekR(75));
		}
		if (taxableGains > 0m)
		{
			return GPClient.T1.R[33] != -taxableGains;
		}
		return GPClient.T1.R[33] != MathUtil.CFindPos(GPClient.Schedule3.R[108]);
	}
	
	public static byte CalcAddress_ChooseLetter(T12012Client client, bool coupled)
	{
		// The checks run in a fixed order, so a nonzero T1Info[4] wins over bankruptcy, and both
		// win over the joint-letter option. An uncoupled client with none of these set gets 0.
		if (!(client.T1Info[4] == 0m))
		{
			return 2;
		}
		if (client.Bankrupt.B[1] > 0)
		{
			return 3;
		}
		if (coupled && client.GPFormSet.Get_GeneralOptionCheckBox(T12012Module.JointClientLetterKey))
		{
			return 1;
		}
		return 0;
	}
	
	public static void CalcAddress_FindProvince(T12012Client client)
	{
		int tempIndex;
		IFieldDictionaryItem ProvinceDI;
		// Runs only while the T1 province byte is still 0 and T1Info.S[9] carries ffInclude, so a
		// province already chosen is never overwritten here.
		if (client.T1.PeekB(6) == 0 && (client.T1Info.SF[9] & FieldFlags.ffInclude) != FieldFlags.ffNone)
		{
			client.Debugging = false;
			// The short-cut list is tried first. When it matches, the list index is written
			// straight to both province bytes, with no enum check.
			if (StrUtil.GetEnumValue(client.T1Info.S[9], T1ProvinceConst.T1Post2001ProvinceShortCuts, out tempIndex, false))
			{
				client.T1.B[6] = (byte) tempIndex;
				client.T1Info.B[11] = (byte) tempIndex;
			}
			else
			{
				// Fallback: match the text against the item list of the T1 field 6 dictionary
				// entry. That index is kept only if it is a defined T1Province value.
				ProvinceDI = client.GPFormSet.FindFieldDictionaryItem(TFieldCode.GetFieldCode(client.T1.GroupID, 0, 0, 6, FieldData.fdB));
				if (ProvinceDI != null && StrUtil.GetEnumValue(client.T1Info.S[9], ProvinceDI.Items, out tempIndex, false))
				{
					if (Enum.IsDefined(typeof(T1Province), (short) tempIndex))
					{
						client.T1Info.B[11] = (byte) tempIndex;
						client.T1.B[6] = (byte) tempIndex;
					}
					else if (client.T1Info.PeekB(11) == 0 && client.T1.PeekB(6) == 0)
					{
						// An undefined match writes 13 to both bytes, but only when neither byte
						// is set yet.
						client.T1Info.B[11] = (byte) 13;
						client.T1.B[6] = (byte) 13;
					}
				}
			}
			client.Debugging = true;
		}
	}

	/// <summary>
	/// Shares T1 byte 44 with T1Info byte 54, and T1 value 449 with T1Info value 19.
	/// </summary>
	public static void CalcResidenceChange(T12012Client client)
	{
		StructUtil.Share2Bytes(client.T1, 44, client.T1Info, 54);
		StructUtil.Share2Values(client.T1, 449, client.T1Info, 19);
	}
	
	public static void CalcSpousePrisonQuestion(T12012Client T1Client, T12012Client T1Spouse)
	{
		// Crossed on purpose: the client's byte 41 pairs with the spouse's byte 51, and the
		// client's 51 with the spouse's 41. Without a spouse nothing is shared.
		if (T1Spouse != null)
		{
			T1TaxUtil.SpouseShare2Bytes(T1Client.T1Info, 41, T1Spouse.T1Info, 51);
			T1TaxUtil.SpouseShare2Bytes(T1Client.T1Info, 51, T1Spouse.T1Info, 41);
		}
	}
	
	/// <summary>
	/// T1Spouse is read in every branch, so a spouse client must be passed even for a single
	/// salutation. Formal mode uses titles (T1Info.S[2]) and T1.S[2]. Any other mode uses T1.S[1].
	/// The result is upper-cased when the global option goCapitalNameOnOrginalAssessmentAddress is
	/// 1.
	/// </summary>
	public static string MakeSalutation(T12012Client T1Client, T12012Client T1Spouse)
	{
		ISparseStrings Strings;
		string tempSalutation;
		string tempJointSalutation;
		string Result;
		IGPGlobalOptions GlobalOptions;
		Strings = T1Client.GPLanguageSet.Strings;
		tempSalutation = Strings[T12012Main.mstSalutation];
		tempJointSalutation = Strings[T12012Main.mstJointSalutation];
		if (T1Client.GPFormSet.Get_GeneralOptionRadio(T12012Module.SalutationKey) == T12012Module.lsFormal)
		{
			if (T1Spouse.T1.S[1] != "")
			{
				// The comparison ignores case. With titles "Mr." and "Mrs." and surnames "Smith"
				// and "smith", the arguments are "Mr." and "Mrs. Smith", and the surname comes
				// from the client untrimmed.
				if (T1Client.T1.S[2].ToLower().CompareTo(T1Spouse.T1.S[2].ToLower()) == 0)
				{
					Result = string.Format(tempJointSalutation, T1Client.T1Info.S[2], T1Spouse.T1Info.S[2] + " " + T1Client.T1.S[2]);
				}
				else
				{
					Result = string.Format(tempJointSalutation, T1Client.T1Info.S[2] + " " + T1Client.T1.S[2].Trim(), T1Spouse.T1Info.S[2] + " " + T1Spouse.T1.S[2].Trim());
				}
				// The audit about a missing spouse title is raised only on the formal joint path.
				if (T1Spouse.T1Info.S[2] == "")
				{
					T1Client.AddAudit(T12012Main.adNoSpouseTitle);
				}
			}
			else
			{
				Result = string.Format(tempSalutation, T1Client.T1Info.S[2] + " " + T1Client.T1.S[2].Trim());
			}
		}
		else if (T1Spouse.T1.S[1] != "")
		{
			Result = string.Format(tempJointSalutation, T1Client.T1.S[1], T1Spouse.T1.S[1]);
		}
		else
		{
			Result = string.Format(tempSalutation, T1Client.T1.S[1]);
		}
		GlobalOptions = ((IGPModule) T1Client.GPFormSet).GlobalOptions;
		if (GlobalOptions != null && (int) GlobalOptions.Option(OGlobalOptions.goCapitalNameOnOrginalAssessmentAddress).AsInteger == 1)
		{
			Result = Result.ToUpper();
		}
		return Result;
	}

	/// <summary>
	/// Sets byte 20 from byte 4 and the dependant's age at the end of the tax year. A dependant
	/// with no date in field 1 counts as not over 18. With a secondary dependant, byte 20 is
	/// written on both groups together.
	/// </summary>
	public static void SetFamilyCaregiver(T12012Client T1Client, TSingleGroup PrimaryDependant, TSingleGroup SecondaryDependant = null)
	{
		bool Over18;
		bool tempAllFamilyCaregiverChildrenAre18YearsOrOlderCheckBox;
		Over18 = (PrimaryDependant[1] > 0m) && (MathUtil.FindAge(TaxConstants.EndOfTaxYear, PrimaryDependant[1], 18) >= 18m);
		tempAllFamilyCaregiverChildrenAre18YearsOrOlderCheckBox = PrimaryDependant.B[4] == 1;
		// Over 18: byte 20 copies byte 4 and is flagged ffUpload. The AND mask of -1 keeps every
		// existing flag.
		if (Over18)
		{
			PrimaryDependant.AndOrBF(20, unchecked((FieldFlags)(-1)), FieldFlags.ffUpload);
			if (SecondaryDependant != null)
			{
				SecondaryDependant.AndOrBF(20, unchecked((FieldFlags)(-1)), FieldFlags.ffUpload);
				StructUtil.Assign2Bytes(PrimaryDependant, 20, SecondaryDependant, 20, PrimaryDependant.B[4]);
			}
			else
			{
				PrimaryDependant.B[20] = PrimaryDependant.B[4];
			}
		}
		else if (!tempAllFamilyCaregiverChildrenAre18YearsOrOlderCheckBox)
		{
			PrimaryDependant.AndOrBF(20, unchecked((FieldFlags)(-1)), FieldFlags.ffUpload);
			if (SecondaryDependant != null)
			{
				SecondaryDependant.AndOrBF(20, unchecked((FieldFlags)(-1)), FieldFlags.ffUpload);
				StructUtil.Assign2Bytes(PrimaryDependant, 20, SecondaryDependant, 20, 0);
			}
			else
			{
				PrimaryDependant.B[20] = 0;
			}
		}
		else
		{
			// Remaining case, under 18 but byte 4 is 1: byte 20 keeps its value and only has flags
			// masked off. With a secondary dependant, the two byte 20 fields are shared instead of
			// assigned.
			PrimaryDependant.BF[20] = PrimaryDependant.BF[20] & unchecked((FieldFlags)(-278536));
			if (SecondaryDependant != null)
			{
				SecondaryDependant.BF[20] = SecondaryDependant.BF[20] & unchecked((FieldFlags)(-278536));
				StructUtil.Share2Bytes(PrimaryDependant, 20, SecondaryDependant, 20);
			}
		}
	}
	
	/// <summary>
	/// Reuses the business copy already linked to the slip. Otherwise it adds a new included copy
	/// and links it. The spouse copy at the same CopyNo is linked too, and byte 3 is set to 1 on
	/// the pair. For CopyNo 0 and "T2125", S[4] becomes "T2125#1", a 1-based number with no space
	/// before '#'.
	/// </summary>
	public static TSingleGroup PreCalcT5013_LinkBusiness(TSingleGroup a5013Slip, TMultiSingle Business, TMultiSingle SpouseBusiness, string FormName)
	{
		TSingleGroup tempBusiness;
		TSingleGroup tempSpouseBusiness;
		tempBusiness = a5013Slip.FindLinkSingle(Business) as TSingleGroup;
		if (tempBusiness == null)
		{
			tempBusiness = Business[Business.AddCombination(FieldFlags.ffInclude)];
			tempBusiness.AddLink(a5013Slip);
		}
		if (SpouseBusiness != null)
		{
			tempSpouseBusiness = SpouseBusiness[(int)tempBusiness.CopyNo];
			tempSpouseBusiness.AddLink(a5013Slip);
		}
		else
		{
			tempSpouseBusiness = null;
		}
		StructUtil.Spouse2Bytes(tempBusiness, tempSpouseBusiness, 3, 1);
		a5013Slip.S[4] = string.Format(FormName + "#{0}", tempBusiness.CopyNo + 1);
		return tempBusiness;
	}
	
	/// <summary>
	/// Unlinking marks the business copy's byte 3 as 2. A slip that was never linked to this form
	/// leaves every copy untouched.
	/// </summary>
	public static void PreCalcT5013_FindAndRemoveBusinessLink(TSingleGroup a5013Slip, TMultiSingle Business)
	{
		TSingleGroup tempBusiness;
		tempBusiness = a5013Slip.FindLinkSingle(Business) as TSingleGroup;
		if (tempBusiness != null)
		{
			tempBusiness.RemoveLink(a5013Slip);
			tempBusiness.B[3] = 2;
		}
	}
	
	public static void PreCalcT5013(T12012Client T1Client, T12012Client T1Spouse)
	{
		int SlipIndex;
		TSingleGroup a5013Slip;
		T12012Client.TT5013BusinessCode tempBusinessCode;
		TSingleGroup tempBusiness;
		TSingleGroup tempSpouseBusiness;
		// Each T5013 slip is handled on its own. Field 72 is CFindPos(100 - field 71), so 60 in
		// field 71 gives 40.
		for (SlipIndex = 0; SlipIndex < T1Client.T5013Table.GroupCount; SlipIndex++)
		{
			a5013Slip = T1Client.T5013Table[SlipIndex];
			a5013Slip[72] = MathUtil.CFindPos(100m - a5013Slip[71]);
			// Only business codes 135, 137, 139, 141 and 143 may link to a statement. Every other
			// code takes the final else, which clears the descriptor, forces byte 3 to 0 read-only
			// and removes all links.
			if (SetUtil.IsIn((T12012Client.TT5013BusinessCode)(int)a5013Slip.B[1], T12012Client.TT5013BusinessCode.bc135Business, T12012Client.TT5013BusinessCode.bc137Professional, T12012Client.TT5013BusinessCode.bc139Commission, T12012Client.TT5013BusinessCode.bc141Farming, T12012Client.TT5013BusinessCode.bc143Fishing))
			{
				a5013Slip.AndOrBF(3, unchecked((FieldFlags)(-5)), FieldFlags.ffNone);
				a5013Slip.AndOrSF(4, unchecked((FieldFlags)(-262145)), FieldFlags.ffReadOnly);
				// Byte 3 equal to 1 asks for a link. Any other value clears the descriptor and
				// unlinks the slip from all three statement types for both spouses.
				if (a5013Slip.B[3] == 1)
				{
					tempBusinessCode = (T12012Client.TT5013BusinessCode) a5013Slip.B[1];
					switch (tempBusinessCode)
					{
							case T12012Client.TT5013BusinessCode.bc135Business:
						case T12012Client.TT5013BusinessCode.bc137Professional:
						case T12012Client.TT5013BusinessCode.bc139Commission:
							// The spouse copy is looked up by the client copy's number, so the two
							// T2125 lists are expected to hold matching copies.
							if (T1Spouse != null)
							{
								tempBusiness = PreCalcT5013_LinkBusiness(a5013Slip, T1Client.T2125, T1Spouse.T2125, "T2125");
								tempSpouseBusiness = T1Spouse.T2125[(int)tempBusiness.CopyNo];
							}
							else
							{
								tempBusiness = PreCalcT5013_LinkBusiness(a5013Slip, T1Client.T2125, null, "T2125");
								tempSpouseBusiness = null;
							}
							if (tempBusiness != null)
							{
								// Code 137 puts byte 4 of the linked T2125 pair to 1, and codes
								// 135 and 139 put it to 0. It is written only when it differs.
								switch ((T12012Client.TT5013BusinessCode) a5013Slip.B[1])
								{
									case T12012Client.TT5013BusinessCode.bc135Business:
									case T12012Client.TT5013BusinessCode.bc139Commission:
										if (tempBusiness.PeekB(4) != 0)
										{
											StructUtil.Spouse2Bytes(tempBusiness, tempSpouseBusiness, 4, 0);
										}
										break;
									case T12012Client.TT5013BusinessCode.bc137Professional:
										if (tempBusiness.PeekB(4) != 1)
										{
											StructUtil.Spouse2Bytes(tempBusiness, tempSpouseBusiness, 4, 1);
										}
										break;
								}
							}
							// A slip keeps a link to only one statement type, so the T2042 and
							// T2121 links are dropped for both spouses.
							PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2042);
							PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2121);
							if (T1Spouse != null)
							{
								PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2042);
								PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2121);
							}
							break;
						case T12012Client.TT5013BusinessCode.bc141Farming:
							if (T1Spouse != null)
							{
								PreCalcT5013_LinkBusiness(a5013Slip, T1Client.T2042, T1Spouse.T2042, "T2042");
							}
							else
							{
								PreCalcT5013_LinkBusiness(a5013Slip, T1Client.T2042, null, "T2042");
							}
							PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2125);
							PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2121);
							if (T1Spouse != null)
							{
								PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2125);
								PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2121);
							}
							break;
						case T12012Client.TT5013BusinessCode.bc143Fishing:
							if (T1Spouse != null)
							{
								PreCalcT5013_LinkBusiness(a5013Slip, T1Client.T2121, T1Spouse.T2121, "T2121");
							}
							else
							{
								PreCalcT5013_LinkBusiness(a5013Slip, T1Client.T2121, null, "T2121");
							}
							PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2125);
							PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2042);
							if (T1Spouse != null)
							{
								PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2125);
								PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2042);
							}
							break;
					}
				}
				else
				{
					a5013Slip.S[4] = "";
					a5013Slip.AndOrSF(4, unchecked((FieldFlags)(-5)), FieldFlags.ffEditSetAndGrayed);
					PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2125);
					PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2042);
					PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2121);
					if (T1Spouse != null)
					{
						PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2125);
						PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2042);
						PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2121);
					}
				}
			}
			else
			{
				a5013Slip.S[4] = "";
				a5013Slip.AndOrSF(4, unchecked((FieldFlags)(-5)), FieldFlags.ffEditSetAndGrayed);
				a5013Slip.B[3] = 0;
				a5013Slip.AndOrBF(3, unchecked((FieldFlags)(-1)), FieldFlags.ffReadOnly);
				PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2125);
				PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2042);
				PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Client.T2121);
				if (T1Spouse != null)
				{
					PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2125);
					PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2042);
					PreCalcT5013_FindAndRemoveBusinessLink(a5013Slip, T1Spouse.T2121);
				}
			}
		}
	}
	
	public static void LinkT4AtoT2125_CleanUpT4ALink(TMultiSingle aT2125, TSingleGroup T4ASlip, string LinkDesc)
	{
		int MultiSingleIndex;
		TSingleGroup T2125Slip;
		// Removes each link from the T4A slip to a T2125 copy whose "T2125 #n" label differs from
		// LinkDesc. The link named by the slip's other descriptor survives. For example, passing
		// S[3] = "T2125 #2" keeps copy 2 and unlinks any other copy.
		for (MultiSingleIndex = 0; MultiSingleIndex < aT2125.CopyCount; MultiSingleIndex++)
		{
			T2125Slip = T4ASlip.FindLinkSingle(aT2125[MultiSingleIndex]) as TSingleGroup;
			if (T2125Slip != null && LinkDesc != string.Format("T2125 #{0}", T2125Slip.CopyNo + 1))
			{
				T4ASlip.RemoveLink(T2125Slip);
			}
		}
	}
	
	public static void LinkT4AtoT2125(T12012Client T1Client)
	{
		int T4AIndex;
		TSingleGroup T4ASlip;
		TSingleGroup T2125Slip;
		int NewModuleIndex;
		TExpandingGroup tempOwners;
		// Walks T4A slips from last to first. Boxes 28 and 29 feed descriptor S[1]. Box 2 feeds
		// descriptor S[3] and a separately chosen T2125 copy.
		for (T4AIndex = T1Client.T4ATable.GroupCount - 1; T4AIndex >= 0; T4AIndex--)
		{
			T4ASlip = T1Client.T4ATable[T4AIndex];
			// Whichever of boxes 28 and 29 is included locks the other read-only once it has a
			// positive amount. At zero, the lock is lifted.
			if ((T4ASlip.RF[28] & FieldFlags.ffInclude) == FieldFlags.ffInclude)
			{
				if (T4ASlip[28] > 0)
				{
					T4ASlip.AndOrRF(29, unchecked((FieldFlags)(-1)), FieldFlags.ffReadOnly);
				}
				else
				{
					T4ASlip.AndOrRF(29, unchecked((FieldFlags)(-5)), FieldFlags.ffNone);
				}
			}
			else if ((T4ASlip.RF[29] & FieldFlags.ffInclude) == FieldFlags.ffInclude)
			{
				if (T4ASlip[29] > 0)
				{
					T4ASlip.AndOrRF(28, unchecked((FieldFlags)(-1)), FieldFlags.ffReadOnly);
				}
				else
				{
					T4ASlip.AndOrRF(28, unchecked((FieldFlags)(-5)), FieldFlags.ffNone);
				}
			}
			if (T4ASlip[28] > 0 || T4ASlip[29] > 0)
			{
				if (T4ASlip.PeekS(1) == "")
				{
					T4ASlip.AndOrSF(1, unchecked((FieldFlags)(-5)), FieldFlags.ffNone);
					LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.PeekS(3));
					T2125Slip = null;
				}
				else
				{
					// Text from position 7 of the descriptor onward is parsed as the 1-based copy
					// number. Anything that does not parse gives 0, which counts as no choice.
					NewModuleIndex = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4ASlip.PeekS(1), 7, T4ASlip.PeekS(1).Length), 0);
					if (NewModuleIndex > 0)
					{
						if (NewModuleIndex <= T1Client.T2125.CopyCount && T4ASlip.FindLinkSingle(T1Client.T2125[NewModuleIndex - 1]) != null)
						{
							T2125Slip = T1Client.T2125[NewModuleIndex - 1];
							// An existing link is dropped when the copy's type no longer fits. Box
							// 28 needs bytes 4 and 2 at 0, and box 29 needs byte 4 at 1.
							if (T4ASlip[28] > 0 && (T2125Slip.PeekB(4) != 0 || T2125Slip.PeekB(2) != 0) || T4ASlip[29] > 0 && T2125Slip.PeekB(4) != 1)
							{
								T2125Slip = null;
								LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.PeekS(3));
							}
						}
						else
						{
							LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.PeekS(3));
							T2125Slip = null;
						}
					}
					else
					{
						LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.PeekS(3));
						T2125Slip = null;
					}
				}
				// When the descriptor names an unlinked copy of the fitting type, the link is made
				// to that copy. A copy of another type is left alone and the search below runs.
				if (T2125Slip == null && !string.IsNullOrEmpty(T4ASlip.PeekS(1)))
				{
					NewModuleIndex = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4ASlip.PeekS(1), 7, T4ASlip.PeekS(1).Length), 0);
					if (NewModuleIndex > 0 && NewModuleIndex <= T1Client.T2125.CopyCount)
					{
						if (T4ASlip[28] > 0 && T1Client.T2125[NewModuleIndex - 1].PeekB(4) == 0 && T1Client.T2125[NewModuleIndex - 1].PeekB(2) == 0 || T4ASlip[29] > 0 && T1Client.T2125[NewModuleIndex - 1].PeekB(4) == 1)
						{
							T2125Slip = T1Client.T2125[NewModuleIndex - 1];
							T4ASlip.AddLink(T2125Slip);
							T1Client.Debugging = false;
							if (T4ASlip[28] > 0)
							{
								T2125Slip.B[2] = 0;
								T2125Slip.B[4] = 0;
							}
							else
							{
								T2125Slip.B[2] = 0;
								T2125Slip.B[4] = 1;
							}
							T1Client.Debugging = true;
						}
					}
				}
				if (T2125Slip == null)
				{
					// Finds the first copy that has owners, a nonzero first-owner value in R[0],
					// byte 3 at 0 and the type the box needs. The loop body is empty because all
					// the work is in the condition.
					for (NewModuleIndex = 0; NewModuleIndex < T1Client.T2125.CopyCount && (T1Client.T2125Owners[NewModuleIndex].GroupCount == 0 || ((TSingleGroup)T1Client.T2125Owners[NewModuleIndex][0]).PeekR(0) == 0 || T1Client.T2125[NewModuleIndex].PeekB(3) != 0 || T4ASlip[28] > 0 && (T1Client.T2125[NewModuleIndex].PeekB(2) != 0 || T1Client.T2125[NewModuleIndex].PeekB(4) != 0) || T4ASlip[29] > 0 && T1Client.T2125[NewModuleIndex].PeekB(4) != 1); NewModuleIndex++)
					{
					}
					// No copy fits, so a new one is added with two owners, first owner value 1 and
					// its type bytes set.
					if (NewModuleIndex >= T1Client.T2125.CopyCount)
					{
						NewModuleIndex = T1Client.T2125.AddCombination(FieldFlags.ffInclude);
						T1Client.T2125Owners[NewModuleIndex].GroupCount = 2;
						T1Client.Debugging = false;
						((TSingleGroup)T1Client.T2125Owners[NewModuleIndex][0]).R[0] = 1m;
						T1Client.Debugging = true;
						T1Client.Debugging = false;
						if (T4ASlip[28] > 0)
						{
							T1Client.T2125[NewModuleIndex].B[2] = 0;
							T1Client.T2125[NewModuleIndex].B[4] = 0;
						}
						else
						{
							T1Client.T2125[NewModuleIndex].B[2] = 0;
							T1Client.T2125[NewModuleIndex].B[4] = 1;
						}
						T1Client.Debugging = true;
					}
					T2125Slip = T1Client.T2125[NewModuleIndex];
					T4ASlip.AddLink(T2125Slip);
					tempOwners = T1Client.T2125Owners[NewModuleIndex];
					// Every linked copy keeps at least two owner rows.
					tempOwners.GroupCount = MathUtil.IFindMax(2, tempOwners.GroupCount);
				}
				// The descriptor is rewritten only when it differs, so a matching label causes no
				// write.
				if (T2125Slip != null && T4ASlip.PeekS(1) != string.Format("T2125 #{0}", T2125Slip.CopyNo + 1))
				{
					T4ASlip.S[1] = string.Format("T2125 #{0}", T2125Slip.CopyNo + 1);
				}
			}
			else
			{
				// With neither box positive, S[1] is cleared and locked. Only the link named by
				// S[3] is kept.
				T4ASlip.AndOrSF(1, unchecked((FieldFlags)(-1)), FieldFlags.ffReadOnly);
				T4ASlip.S[1] = "";
				LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.PeekS(3));
			}
			// The box 2 path mirrors the one above, but the type it needs is byte 2 = 1 with byte
			// 4 = 0.
			if (T4ASlip[2] > 0)
			{
				if (T4ASlip.PeekS(3) == "")
				{
					T4ASlip.AndOrSF(3, unchecked((FieldFlags)(-5)), FieldFlags.ffNone);
					LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.S[1]);
					T2125Slip = null;
				}
				else
				{
					NewModuleIndex = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4ASlip.PeekS(3), 7, T4ASlip.PeekS(3).Length), 0);
					if (NewModuleIndex > 0)
					{
						if (NewModuleIndex <= T1Client.T2125.CopyCount && T4ASlip.FindLinkSingle(T1Client.T2125[NewModuleIndex - 1]) != null)
						{
							T2125Slip = T1Client.T2125[NewModuleIndex - 1];
						}
						else
						{
							LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.S[1]);
							T2125Slip = null;
						}
					}
					else
					{
						LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.S[1]);
						T2125Slip = null;
					}
				}
				if (T2125Slip == null && !string.IsNullOrEmpty(T4ASlip.PeekS(3)))
				{
					NewModuleIndex = StrUtil.DelphiStrToIntDef(StrUtil.DelphiSubstring(T4ASlip.PeekS(3), 7, T4ASlip.PeekS(3).Length), 0);
					if (NewModuleIndex > 0 && NewModuleIndex <= T1Client.T2125.CopyCount)
					{
						T2125Slip = T1Client.T2125[NewModuleIndex - 1];
						T4ASlip.AddLink(T2125Slip);
						// The type bytes are set only when S[3] lacks ffInclude. Otherwise the
						// copy keeps its type, and the audit below flags a mismatch.
						if ((T4ASlip.SF[3] & FieldFlags.ffInclude) != FieldFlags.ffInclude)
						{
							T1Client.Debugging = false;
							T2125Slip.B[2] = 1;
							T2125Slip.B[4] = 0;
							T1Client.Debugging = true;
						}
					}
				}
				if (T2125Slip == null)
				{
					for (NewModuleIndex = 0; NewModuleIndex < T1Client.T2125.CopyCount && (T1Client.T2125Owners[NewModuleIndex].GroupCount == 0 || (((TSingleGroup)T1Client.T2125Owners[NewModuleIndex][0]).PeekR(0) == 0 || T1Client.T2125[NewModuleIndex].PeekB(3) != 0 || (T1Client.T2125[NewModuleIndex].PeekB(2) != 1 || T1Client.T2125[NewModuleIndex].PeekB(4) != 0))); NewModuleIndex++)
					{
					}
					if (NewModuleIndex >= T1Client.T2125.CopyCount)
					{
						NewModuleIndex = T1Client.T2125.AddCombination(FieldFlags.ffInclude);
						T1Client.T2125Owners[NewModuleIndex].GroupCount = 2;
						T1Client.Debugging = false;
						((TSingleGroup)T1Client.T2125Owners[NewModuleIndex][0]).R[0] = 1m;
						T1Client.Debugging = true;
						T1Client.T2125[NewModuleIndex].B[2] = 1;
						T1Client.T2125[NewModuleIndex].B[4] = 0;
					}
					T2125Slip = T1Client.T2125[NewModuleIndex];
					T4ASlip.AddLink(T2125Slip);
					tempOwners = T1Client.T2125Owners[NewModuleIndex];
					tempOwners.GroupCount = MathUtil.IFindMax(2, tempOwners.GroupCount);
				}
				if (T2125Slip != null && T4ASlip.PeekS(3) != string.Format("T2125 #{0}", T2125Slip.CopyNo + 1))
				{
					T4ASlip.S[3] = string.Format("T2125 #{0}", T2125Slip.CopyNo + 1);
				}
				// Warns when the linked copy is not of the byte 2 = 1, byte 4 = 0 type, which can
				// happen when the user chose the copy.
				if (T2125Slip != null && (T2125Slip.PeekB(4) != 0 || T2125Slip.PeekB(2) != 1))
				{
					T1Client.AddAudit2(T12012Main.adT4ACommissionLinkWarning, T4ASlip, OFDType.tBoolean, 3);
				}
			}
			else
			{
				// With box 2 not positive, S[3] is cleared and locked, and only the link named by
				// S[1] survives.
				T4ASlip.AndOrSF(3, unchecked((FieldFlags)(-1)), FieldFlags.ffReadOnly);
				T4ASlip.S[3] = "";
				LinkT4AtoT2125_CleanUpT4ALink(T1Client.T2125, T4ASlip, T4ASlip.S[1]);
			}
		}
	}
	
	public static void ShareBusiness_ShareOwners(TExpandingGroup ChangedOwners, TExpandingGroup UnChangedOwners, int OwnerCount)
	{
		// Both owner lists are resized to OwnerCount before sharing. Rows 0 and 1 are never
		// shared. With OwnerCount 4, rows 3 and 2 share string fields 0 to 3 and value 0, and a
		// count of 2 or less shares nothing.
		ChangedOwners.GroupCount = OwnerCount;
		UnChangedOwners.GroupCount = OwnerCount;
		for (int index = ChangedOwners.GroupCount - 1; index >= 2; index--)
		{
			StructUtil.ShareStringList(ChangedOwners[index], UnChangedOwners[index], new short[] { 0, 1, 2, 3 });
			StructUtil.Share2Values(ChangedOwners[index], 0, UnChangedOwners[index], 0);
		}
	}
}
}

/*
 * Shares business, rental and T5007 slip data between a return and an optional spouse return, and
 * computes the federal child amount. ShareBusiness handles each business schedule in two passes
 * over its copies. The first pass shares, links or unlinks each copy, and the second then builds
 * the owner stubs from the links the first pass left behind. CalcT5007 picks whichever partner's
 * T5007 table has changed as the source and cross-fills the other partner's table row by row. It
 * then writes both summaries. Each method takes a null spouse to mean an unpaired return.
 */
using System;
using System.Xml.Serialization;

using Intuit.Tax;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Canada;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.ProfileSupport.Util;



namespace Intuit.Tax.Canada.T12011.Client
{
	using FieldFlags = ProFileTL.Field.FieldFlags;
	using IPrimativeGroup = ProFileTL.Group.IPrimativeGroup;
	using ISingleGroup = ProFileTL.Group.ISingleGroup;

	public partial class T12011Client : 
		  T1Client
		, ProFileTL.Client.IGPClient
		, ProFileTL.Client.IGPClientTaxConstants
		, ProFileTL.Client.IGPClient4
		, ProFileTL.Client.IGPClient2
		, ProFileTL.Client.IClientT1013Batch
		, ProFileTL.Client.IGPClientTP1XMLBuilder
	{
		/// <summary>
		/// Every schedule block depends on the spouse being null or not: with a spouse, the
		/// ShareBusiness_Share* helper does the sharing; without one, the owner table is padded and
		/// any T5013 link is re-applied here. The stub pass for a schedule must run after its link
		/// pass, because it reads the links that pass creates or removes.
		/// </summary>
		public static void ShareBusiness(T12011Client T1Client, T12011Client T1Spouse)
		{
			// The value 4 is OR'ed into the field-1 flags of each copy newly linked below,
			// alongside B[1] = 3.
			const FieldFlags LinkChangeFlag = (FieldFlags)4;

			// 2125 8861 5013
			short[] Sched125ClearedTypes = { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
			short[] Sched125SpouseClearedTypes = { 4, 5, 7, 8, 10 };
			// These lists name exactly the target fields in the first column of the matching
			// FieldsToSet table. Every field written from the T5013 link is therefore marked
			// Cleared first.
			short[] Sched125FieldsToClearAndDisable = { 3, 6, 11, 12, 9 };
			// Each pair is {field in this group, field in the linked T5013 group}. For example,
			// {6, 7} copies T5013 field 7 into this group's field 6.
			short[,] Sched125FieldsToSet = { { 3, 0 }, { 6, 7 }, { 11, 1 }, { 12, 6 }, { 9, 6 } };

			// 2042 TREZ 5013
			short[] Sched42ClearedTypes = { 3, 4, 5, 6, 7, 8, 12, 13, 14, 15 };
			short[] Sched42SpouseClearedTypes = { 4, 5, 6, 7, 15 };
			short[] Sched42FieldsToClearAndDisable = { 3, 8, 13, 14, 16 };
			short[,] Sched42FieldsToSet = { { 3, 0 }, { 8, 7 }, { 13, 1 }, { 14, 6 }, { 16, 6 } };

			// 2121 8-Type 5013
			short[] Sched121ClearedTypes = { 3, 4, 5, 6, 10, 11, 12, 13, 14, 15, 16 };
			short[] Sched121SpouseClearedTypes = { 4, 5, 13, 14, 15, 16 };
			short[] Sched121FieldsToClearAndDisable = { 3, 6, 11, 12, 10 };
			short[,] Sched121FieldsToSet = { { 3, 0 }, { 6, 7 }, { 11, 1 }, { 12, 6 }, { 10, 6 } };

			// T1164 has no T5013 field tables, because its blocks below never read from a T5013
			// link.
			short[] Sched164ClearedTypes = { 0, 1, 2, 3, 4, 23, 24, 25, 28, 29, 30 };

			// 776
			for (int I = 0; I < T1Client.T776.CopyCount; I++)
			{
				if (T1Spouse != null)
				{
					ShareBusiness_ShareT776(T1Client, T1Spouse, I /*CopyNo*/, 7);
				}
				else
				{
					// With no spouse, the owner table is only grown to at least two rows. A table
					// with 5 rows keeps 5, and one with 1 row becomes 2.
					T1Client.T776Owners[I].GroupCount = MathUtil.IFindMax(2, T1Client.T776Owners[I].GroupCount);
				}
			}

			// 2125
			for (int I = 0; I < T1Client.T2125.CopyCount; I++)
			{
				TSingleGroup ClientGroup = T1Client.T2125[I];
				TSingleGroup SpouseGroup;
				if (T1Spouse != null)
				{
					SpouseGroup = T1Spouse.T2125[I];
					// The array arguments come in a different order here than in the 2042 and 2121
					// calls. Match each call to its helper's own signature.
					ShareBusiness_ShareT2125(T1Client, T1Spouse, I /*CopyNo*/, Sched125FieldsToSet, Sched125FieldsToClearAndDisable, Sched125ClearedTypes, Sched125SpouseClearedTypes, 7);
				}

				else
				{
					T1Client.T2125Owners[I].GroupCount = MathUtil.IFindMax(2, T1Client.T2125Owners[I].GroupCount);
					SpouseGroup = null;
					// This runs only when field 4 changed. A value of 1 forces B[2] to 2, a B[2]
					// of 2 falls back to 0, and any other B[2] is left alone.
					if ((T1Client.T2125[I].BF[4] & FieldFlags.ChangeMade) == FieldFlags.ChangeMade)
					{
						if (T1Client.T2125[I].B[4] == 1)	// If Primary Type ASO, Set Carry Back to Past.
						{
							T1Client.T2125[I].B[2] = 2;
						}
						else if (T1Client.T2125[I].PeekB(2) == 2)	// Else if set down? Set back to no carry back.
						{
							T1Client.T2125[I].B[2] = 0;
						}
					}

					// 8c
					if (ClientGroup.PeekB(3) > 0 && ClientGroup.B[1] != 3)	// ITR w/ Links.
					{
						TSingleGroup Trez = ClientGroup.FindLinkSingle(T1Client.T5013Table);	// Find Trez Link.
						if (Trez != null)	// If found, restore select trez data to group on import.
						{
							// AND with ~FieldFlags.None keeps every existing flag and then adds
							// Cleared, before AssignS overwrites the values.
							for (int J = 0; J <= Sched125FieldsToClearAndDisable.GetUpperBound(0); J++)
							{
								ClientGroup.AndOrSF(Sched125FieldsToClearAndDisable[J], ~FieldFlags.None, FieldFlags.Cleared);
							}

							for (int J = 0; J <= Sched125FieldsToSet.GetUpperBound(0); J++)
							{
								ClientGroup.AssignS(Sched125FieldsToSet[J, 0], Trez, Sched125FieldsToSet[J, 1]);
							}
						}
					}
					// No Long form type, clear and disable.
					else
					{
						for (int J = 0; J <= Sched125FieldsToClearAndDisable.GetUpperBound(0); J++)
						{
							// The mask removes the Disabled and Cleared bits and leaves every
							// other flag and the field values unchanged.
							ClientGroup.AndOrSF(Sched125FieldsToClearAndDisable[J], ~(FieldFlags.Disabled | FieldFlags.Cleared), FieldFlags.None);
						}
					}
				}

				// B[1] of 2 means long form. It needs a partner copy in the same table whose B[1]
				// is 3. If the link to that copy is missing, a new combination is added to supply
				// it.
				if (ClientGroup.B[1] == 2)		// Long Form Status for Client
				{
					TSingleGroup LinkedIn = ClientGroup.FindLinkSingle(T1Client.T2125);	// TID to ClientID
					int CopyNo;
					if (LinkedIn == null)
					{
						// The combination ID comes from the form set's data structure for this
						// table, not from the group itself.
						int DSIn = T1Client.GPFormSet.DataStructure[T1Client.T2125.GroupID].CombinationID;
						// If client or combination is dirty.
						if ((T1Client.CombinationChanges((short)DSIn, -1) & ProFileTL.Field.FieldFlags.ChangeMade) != 0 || T1Spouse == null)
						{
							// The new combination goes on the client side when the client's
							// combination is dirty or there is no spouse. Otherwise it goes on the
							// spouse side.
							CopyNo = T1Client.AddCombination((short)DSIn, ProFileTL.Field.FieldFlags.ChangeMade);
						}
						else
						{
							CopyNo = T1Spouse.AddCombination((short)DSIn, ProFileTL.Field.FieldFlags.ChangeMade);
						}
						// The returned copy number indexes both the client's and the spouse's
						// tables, so that index must exist in both. If AddCombination grows
						// CopyCount, the loop reaches the new copy, and its B[1] of 3 keeps it out
						// of both link blocks.
						TSingleGroup Unlinked = T1Client.T2125[CopyNo];
						ClientGroup.AddLink(Unlinked);
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
					}
					else
					{
						CopyNo = LinkedIn.CopyNo;
					}

					if (T1Spouse != null)
					{
						TSingleGroup Unlinked = T1Spouse.T2125[CopyNo];
						T1Spouse.T2125[I].AddLink(Unlinked);
						// Debugging is switched off only around the spouse writes, and it is set
						// to true afterwards whatever it was before.
						T1Spouse.Debugging = false;
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
						T1Spouse.Debugging = true;
					}
				}

				// Not Long form, we can unlink safely now.
				if (ClientGroup.B[1] < 2)
				{
					// B[1] of 0 or 1 drops any same-table link on both partners. A B[1] of 3 falls
					// into neither this branch nor the long-form one.
					ClientGroup.RemoveLink(T1Client.T2125);
					if (SpouseGroup != null)
					{
						SpouseGroup.RemoveLink(T1Spouse.T2125);
					}
				}
			}


			// This second pass needs the links exactly as the first pass left them. The owner
			// table is taken from the linked copy, if there is one, and not from copy I.
			for (int I = 0; I < T1Client.T2125.CopyCount; I++)
			{
				// 8e Share Businesses
				TSingleGroup ClientCopy = T1Client.T2125[I].FindLinkSingle(T1Client.T2125);
				TExpandingGroup OwnerTable;
				if (ClientCopy != null)	// Should only assume for short form, but likely will be no harm if found on a long.
				{
					OwnerTable = T1Client.T2125Owners[ClientCopy.CopyNo];
				}
				else
				{
					OwnerTable = null;
				}
				if (T1Spouse != null)
				{
					ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse, ClientCopy, T1Client.T2125[I], T1Spouse.T2125[I], OwnerTable, T1Client.T2125Owners[I], T1Spouse.T2125Owners[I], Sched125ClearedTypes, Sched125SpouseClearedTypes, TBusinessFormType.btT2125, 7);
					// S[9] is cut with DelphiSubstring(…, 0, 9) after the stub call, on the spouse
					// copy here and on the client copy below.
					T1Spouse.T2125[I].S[9] = StrUtil.DelphiSubstring(T1Spouse.T2125[I].S[9], 0, 9);	// Total Slips on Share, not one it needs to be in.
				}
				else
				{
					ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse, ClientCopy, T1Client.T2125[I], null, OwnerTable, T1Client.T2125Owners[I], null, Sched125ClearedTypes, Sched125SpouseClearedTypes, TBusinessFormType.btT2125, 7);
				}
				T1Client.T2125[I].S[9] = StrUtil.DelphiSubstring(T1Client.T2125[I].S[9], 0, 9);	// Total Slips on Share, not one it needs to be in.
			}

			// 2042
			for (int I = 0; I < T1Client.T2042.CopyCount; I++)
			{
				TSingleGroup ClientGroup = T1Client.T2042[I];
				TSingleGroup SpouseGroup;
				if (T1Spouse != null)
				{
					SpouseGroup = T1Spouse.T2042[I];
					// Unlike the T2125 call, this one passes the cleared-type arrays before the
					// clear and set tables.
					ShareBusiness_ShareT2042(T1Client, T1Spouse, I /*CopyNo*/, Sched42ClearedTypes, Sched42SpouseClearedTypes, Sched42FieldsToClearAndDisable, Sched42FieldsToSet, 7);
				}
				else
				{
					T1Client.T2042Owners[I].GroupCount = MathUtil.IFindMax(2, T1Client.T2042Owners[I].GroupCount);
					SpouseGroup = null;

					// RZ
					if (ClientGroup.PeekB(3) > 0 && ClientGroup.B[1] != 3)	// ITR w/ Links.
					{
						TSingleGroup Trez = ClientGroup.FindLinkSingle(T1Client.T5013Table);	// Find Trez Link.
						if (Trez != null)	// If found, restore select trez data to group on import.
						{
							for (int J = 0; J <= Sched42FieldsToClearAndDisable.GetUpperBound(0); J++)
							{
								ClientGroup.AndOrSF(Sched42FieldsToClearAndDisable[J], ~FieldFlags.None, FieldFlags.Cleared);
							}

							for (int J = 0; J <= Sched42FieldsToSet.GetUpperBound(0); J++)
							{
								ClientGroup.AssignS(Sched42FieldsToSet[J, 0], Trez, Sched42FieldsToSet[J, 1]);
							}
						}
					}
					// No Long form type, clear and disable.
					else
					{
						for (int J = 0; J <= Sched42FieldsToClearAndDisable.GetUpperBound(0); J++)
						{
							ClientGroup.AndOrSF(Sched42FieldsToClearAndDisable[J], ~(FieldFlags.Disabled | FieldFlags.Cleared), FieldFlags.None);
						}
					}
				}

				if (ClientGroup.B[1] == 2)		// Long Form Status for Client
				{
					TSingleGroup LinkedIn = ClientGroup.FindLinkSingle(T1Client.T2042);	// TID to ClientID
					int CopyNo;
					if (LinkedIn == null)
					{
						int DSIn = T1Client.GPFormSet.DataStructure[T1Client.T2042.GroupID].CombinationID;
						// If client or combination is dirty.
						if ((T1Client.CombinationChanges((short)DSIn, -1) & ProFileTL.Field.FieldFlags.ChangeMade) != 0 || T1Spouse == null)
						{
							CopyNo = T1Client.AddCombination((short)DSIn, ProFileTL.Field.FieldFlags.ChangeMade);
						}
						else
						{
							CopyNo = T1Spouse.AddCombination((short)DSIn, ProFileTL.Field.FieldFlags.ChangeMade);
						}
						TSingleGroup Unlinked = T1Client.T2042[CopyNo];
						ClientGroup.AddLink(Unlinked);
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
					}
					else
					{
						CopyNo = LinkedIn.CopyNo;
					}

					if (T1Spouse != null)
					{
						TSingleGroup Unlinked = T1Spouse.T2042[CopyNo];
						T1Spouse.T2042[I].AddLink(Unlinked);
						T1Spouse.Debugging = false;
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
						T1Spouse.Debugging = true;
					}
				}

				// Not Long form, we can unlink safely now.
				if (ClientGroup.B[1] < 2)
				{
					ClientGroup.RemoveLink(T1Client.T2042);
					if (SpouseGroup != null)
					{
						SpouseGroup.RemoveLink(T1Spouse.T2042);
					}
				}
			}

			for (int I = 0; I < T1Client.T2042.CopyCount; I++)
			{
				// 8e Share Businesses
				TSingleGroup ClientCopy = T1Client.T2042[I].FindLinkSingle(T1Client.T2042);
				TExpandingGroup OwnerTable;
				if (ClientCopy != null)	// Should only assume for short form, but likely will be no harm if found on a long.
				{
					OwnerTable = T1Client.T2042Owners[ClientCopy.CopyNo];
				}
				else
				{
					OwnerTable = null;
				}
				if (T1Spouse != null)
				{
					ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse, ClientCopy, T1Client.T2042[I], T1Spouse.T2042[I], OwnerTable, T1Client.T2042Owners[I], T1Spouse.T2042Owners[I], Sched42ClearedTypes, Sched42SpouseClearedTypes, TBusinessFormType.btT2042, 7);
					// For T2042 the slip string being cut is S[14] rather than S[9].
					T1Spouse.T2042[I].S[14] = StrUtil.DelphiSubstring(T1Spouse.T2042[I].S[14], 0, 9);	// Total Slips on Share, not one it needs to be in.
				}
				else
				{
					ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse, ClientCopy, T1Client.T2042[I], null, OwnerTable, T1Client.T2042Owners[I], null, Sched42ClearedTypes, Sched42SpouseClearedTypes, TBusinessFormType.btT2042, 7);
				}
				T1Client.T2042[I].S[14] = StrUtil.DelphiSubstring(T1Client.T2042[I].S[14], 0, 9);	// Total Slips on Share, not one it needs to be in.
			}

			//2121
			for (int I = 0; I < T1Client.T2121.CopyCount; I++)
			{
				TSingleGroup ClientGroup = T1Client.T2121[I];
				TSingleGroup SpouseGroup;
				if (T1Spouse != null)
				{
					SpouseGroup = T1Spouse.T2121[I];
					// The T2121 block follows the T2125 pattern field for field, using the
					// Sched121 tables and trimming S[12].
					ShareBusiness_ShareT2121(T1Client, T1Spouse, I /*CopyNo*/, Sched121ClearedTypes, Sched121SpouseClearedTypes, Sched121FieldsToClearAndDisable, Sched121FieldsToSet, 7);
				}
				else
				{
					T1Client.T2121Owners[I].GroupCount = MathUtil.IFindMax(2, T1Client.T2121Owners[I].GroupCount);
					SpouseGroup = null;

					// 8i
					if (ClientGroup.PeekB(3) > 0 && ClientGroup.B[1] != 3)	// ITR w/ Links.
					{
						TSingleGroup Trez = ClientGroup.FindLinkSingle(T1Client.T5013Table);	// Find Trez Link.
						if (Trez != null)	// If found, restore select trez data to group on import.
						{
							for (int J = 0; J <= Sched121FieldsToClearAndDisable.GetUpperBound(0); J++)
							{
								ClientGroup.AndOrSF(Sched121FieldsToClearAndDisable[J], ~FieldFlags.None, FieldFlags.Cleared);
							}

							for (int J = 0; J <= Sched121FieldsToSet.GetUpperBound(0); J++)
							{
								ClientGroup.AssignS(Sched121FieldsToSet[J, 0], Trez, Sched121FieldsToSet[J, 1]);
							}
						}
					}
					// No Long form type, clear and disable.
					else
					{
						for (int J = 0; J <= Sched121FieldsToClearAndDisable.GetUpperBound(0); J++)
						{
							ClientGroup.AndOrSF(Sched121FieldsToClearAndDisable[J], ~(FieldFlags.Disabled | FieldFlags.Cleared), FieldFlags.None);
						}
					}
				}

				if (ClientGroup.B[1] == 2)		// Long Form Status for Client
				{
					TSingleGroup LinkedIn = ClientGroup.FindLinkSingle(T1Client.T2121);	// TID to ClientID
					int CopyNo;
					if (LinkedIn == null)
					{
						int DSIn = T1Client.GPFormSet.DataStructure[T1Client.T2121.GroupID].CombinationID;
						// If client or combination is dirty.
						if ((T1Client.CombinationChanges((short)DSIn, -1) & ProFileTL.Field.FieldFlags.ChangeMade) != 0 || T1Spouse == null)
						{
							CopyNo = T1Client.AddCombination((short)DSIn, ProFileTL.Field.FieldFlags.ChangeMade);
						}
						else
						{
							CopyNo = T1Spouse.AddCombination((short)DSIn, ProFileTL.Field.FieldFlags.ChangeMade);
						}
						TSingleGroup Unlinked = T1Client.T2121[CopyNo];
						ClientGroup.AddLink(Unlinked);
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
					}
					else
					{
						CopyNo = LinkedIn.CopyNo;
					}

					if (T1Spouse != null)
					{
						TSingleGroup Unlinked = T1Spouse.T2121[CopyNo];
						T1Spouse.T2121[I].AddLink(Unlinked);
						T1Spouse.Debugging = false;
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
						T1Spouse.Debugging = true;
					}
				}

				// Not Long form, we can unlink safely now.
				if (ClientGroup.B[1] < 2)
				{
					ClientGroup.RemoveLink(T1Client.T2121);
					if (SpouseGroup != null)
					{
						SpouseGroup.RemoveLink(T1Spouse.T2121);
					}
				}
			}


			for (int I = 0; I < T1Client.T2121.CopyCount; I++)
			{
				// 8e Share Businesses
				TSingleGroup ClientCopy = T1Client.T2121[I].FindLinkSingle(T1Client.T2121);
				TExpandingGroup OwnerTable;
				if (ClientCopy != null)	// Should only assume for short form, but likely will be no harm if found on a long.
				{
					OwnerTable = T1Client.T2121Owners[ClientCopy.CopyNo];
				}
				else
				{
					OwnerTable = null;
				}
				if (T1Spouse != null)
				{
					ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse, ClientCopy, T1Client.T2121[I], T1Spouse.T2121[I], OwnerTable, T1Client.T2121Owners[I], T1Spouse.T2121Owners[I], Sched121ClearedTypes, Sched121SpouseClearedTypes, TBusinessFormType.btT2121, 7);
					T1Spouse.T2121[I].S[12] = StrUtil.DelphiSubstring(T1Spouse.T2121[I].S[12], 0, 9);	// Total Slips on Share, not one it needs to be in.
				}
				else
				{
					ShareBusiness_StubBusinessWithT5013Links(T1Client, T1Spouse, ClientCopy, T1Client.T2121[I], null, OwnerTable, T1Client.T2121Owners[I], null, Sched121ClearedTypes, Sched121SpouseClearedTypes, TBusinessFormType.btT2121, 7);
				}
				T1Client.T2121[I].S[12] = StrUtil.DelphiSubstring(T1Client.T2121[I].S[12], 0, 9);	// Total Slips on Share, not one it needs to be in.
			}


			//1164
			for (int I = 0; I < T1Client.T1164.CopyCount; I++)
			{
				TSingleGroup ClientGroup = T1Client.T1164[I];
				TSingleGroup SpouseGroup;
				if (T1Spouse != null)
				{
					SpouseGroup = T1Spouse.T1164[I];
					// T1164 is shared with its cleared types only. There is no carry-back handling
					// and no T5013 restore step.
					ShareBusiness_ShareT1164(T1Client, T1Spouse, I /*CopyNo*/, Sched164ClearedTypes, 7);
				}
				else
				{
					SpouseGroup = null;
					T1Client.T1164Owners[I].GroupCount = MathUtil.IFindMax(2, T1Client.T1164Owners[I].GroupCount);
				}

				if (ClientGroup.B[1] == 2)		// Long Form Status for Client
				{
					TSingleGroup LinkedIn = ClientGroup.FindLinkSingle(T1Client.T1164);	// TID to ClientID
					int CopyNo;
					if (LinkedIn == null)
					{
						// If client or combination is dirty.
						if ((T1Client.T1164.CombinationChanges(-1) & ProFileTL.Field.FieldFlags.ChangeMade) != 0 || T1Spouse == null)
						{
							CopyNo = T1Client.T1164.AddCombination(ProFileTL.Field.FieldFlags.ChangeMade);
						}
						else
						{
							CopyNo = T1Spouse.T1164.AddCombination(ProFileTL.Field.FieldFlags.ChangeMade);
						}
						TSingleGroup Unlinked = T1Client.T1164[CopyNo];
						ClientGroup.AddLink(Unlinked);
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
					}
					else
					{
						CopyNo = LinkedIn.CopyNo;
					}

					if (T1Spouse != null)
					{
						TSingleGroup Unlinked = T1Spouse.T1164[CopyNo];
						T1Spouse.T1164[I].AddLink(Unlinked);
						T1Spouse.Debugging = false;
						Unlinked.B[1] = 3;
						Unlinked.BF[1] |= LinkChangeFlag;
						T1Spouse.Debugging = true;
					}
				}

				// Not Long form, we can unlink safely now.
				if (ClientGroup.B[1] < 2)
				{
					ClientGroup.RemoveLink(T1Client.T1164);
					if (SpouseGroup != null)
					{
						SpouseGroup.RemoveLink(T1Spouse.T1164);
					}
				}
			}

			for (int I = 0; I < T1Client.T1164.CopyCount; I++)
			{
				// 8e Share Businesses
				TSingleGroup ClientCopy = T1Client.T1164[I].FindLinkSingle(T1Client.T1164);
				TExpandingGroup OwnerTable;
				if (ClientCopy != null)	// Should only assume for short form, but likely will be no harm if found on a long.
				{
					OwnerTable = T1Client.T1164Owners[ClientCopy.CopyNo];
				}
				else
				{
					OwnerTable = null;
				}
				if (T1Spouse != null)
				{
					// T1164 stubs use ShareBusiness_StubBusiness, which takes no spouse
					// cleared-type list. No slip string is trimmed afterwards.
					ShareBusiness_StubBusiness(T1Client, T1Spouse, ClientCopy, T1Client.T1164[I], T1Spouse.T1164[I], OwnerTable, T1Client.T1164Owners[I], T1Spouse.T1164Owners[I], Sched164ClearedTypes, TBusinessFormType.btT1164, 7);
				}
				else
				{
					ShareBusiness_StubBusiness(T1Client, T1Spouse, ClientCopy, T1Client.T1164[I], null, OwnerTable, T1Client.T1164Owners[I], null, Sched164ClearedTypes, TBusinessFormType.btT1164, 7);
				}
			}
		}

		/// <summary>
		/// Counts the dependants flagged for the child amount and sets the T1Dependant B[5] flag.
		/// It then writes the per-child and total child amounts to Schedule1.
		/// </summary>
		public static void CalculateChildAmount(T12011Client T1Client)
		{
			int I;
			bool HasOtherFederalRules = false;
			int ChildTotal = 0;

			// R[21] is reset to the full constant on every call before anything else runs.
			T1Client.T1ChildTaxBenefit.R[21] = TaxConstants.FederalChildAmount; // Initializing Actual Child Amount/

			if (T1Client.T1ChildTaxBenefit.B[1] == 1)   // If Child Benefit Claimed
			{
				// The table is scanned only when B[1] is 1. Otherwise ChildTotal stays 0 and B[5]
				// ends up 0.
				for (I = 0; I < T1Client.T1DependantTable.GroupCount; I++)
				{
					// Entered in Dependant Table
					if (T1Client.T1DependantTable[I].B[6] == 1)
					{
						ChildTotal++;
					}

					if (!HasOtherFederalRules)
					{
						// A dependant born on or before the 1992 cutoff date, or with B[0] of 0,
						// sets the flag. Once it is set, the date test is skipped, but counting
						// goes on.
						if ((T1Client.T1DependantTable[I].R[1] <= DateConst.Dec31of1992) || (T1Client.T1DependantTable[I].B[0] == 0))
						{
							HasOtherFederalRules = true;
						}
					}
				}
			}

			if (HasOtherFederalRules)
			{
				T1Client.T1Dependant.B[5] = 1;
			}
			else
			{
				T1Client.T1Dependant.B[5] = 0;
			}

			T1Client.Schedule1[0] = ChildTotal;	// Get Children
			// The per-child amount is scaled by two day ratios, T1Calc[3] and T1Calc[4] each
			// divided by DaysInYear. It is written even when no child is counted.
			T1Client.Schedule1[140] = TaxConstants.FederalChildAmount * T1Client.T1Calc[3] / TaxConstants.DaysInYear * T1Client.T1Calc[4] / TaxConstants.DaysInYear;

			// When the 90-percent rule applies, the total is zeroed no matter how many children
			// were counted.
			if (IsSubjectTo90PercentRule(T1Client))
			{
				T1Client.Schedule1[136] = 0; // 0 out the total Descendant Amount;
			}
			else
			{
				T1Client.Schedule1[136] = MathUtil.CDollar(TaxConstants.FederalChildAmount * T1Client.Schedule1[0] * Convert.ToDecimal(MathUtil.ESafeDivide(T1Client.T1Calc[3], TaxConstants.DaysInYear)) * Convert.ToDecimal(MathUtil.ESafeDivide(T1Client.T1Calc[4], TaxConstants.DaysInYear)));
			}
		}

		/// <summary>
		/// Picks a source and a target T5007 table and resizes the target to match. It cross-fills
		/// each row between the partners and then writes both T5007 summaries.
		/// </summary>
		public static void CalcT5007(T12011Client T1Client, T12011Client T1Spouse)
		{
			int I;
			TExpandingGroup SourceTable, TargetTable;
			// The spouse's table becomes the source only when it has changes. Otherwise the
			// client's table is the source, and the spouse's table, if any, is the target.
			if (T1Spouse != null && (T1Spouse.T5007Table.Changes & FieldFlags.ChangeMade) == FieldFlags.ChangeMade)
			{
				SourceTable = T1Spouse.T5007Table;
				TargetTable = T1Client.T5007Table;
			}
			else
			{
				SourceTable = T1Client.T5007Table;
				if (T1Spouse != null)
				{
					TargetTable = T1Spouse.T5007Table;
				}
				else
				{
					TargetTable = null;
				}
			}

			// Update Spouse Table
			if (TargetTable != null && TargetTable.GroupCount != SourceTable.GroupCount)
			{
				// The target is resized before the loop, so that TargetTable[I] exists for every
				// source row.
				TargetTable.GroupCount = SourceTable.GroupCount;
			}

			TSingleGroup ClientTar, SpouseTar;
			decimal LastDay = 1, LastDayMaint = 1;

			for (I = 0; I < SourceTable.GroupCount; I++)
			{
				ClientTar = SourceTable[I];
				if (TargetTable != null)
				{
					SpouseTar = TargetTable[I];
				}
				else
				{
					SpouseTar = null;
				}

				if (SpouseTar != null)
				{
					// The fields cross over between partners: source 5 with target 1, source 1
					// with target 5, source 6 with target 2, and source 2 with target 6.
					T1TaxUtil.SpouseShare2Values(ClientTar, 5, SpouseTar, 1);
					T1TaxUtil.SpouseShare2Values(ClientTar, 1, SpouseTar, 5);
					T1TaxUtil.SpouseShare2Values(ClientTar, 6, SpouseTar, 2);
					T1TaxUtil.SpouseShare2Values(ClientTar, 2, SpouseTar, 6);
				}

				// Last Day 1
				if (ClientTar.Count(0, 1) != 0)
				{
					// Both minimums start at 1, so they never exceed 1. For example, qualifying
					// values of 0.5 and 0.8 give 0.5, and with no qualifying rows the minimum
					// stays 1.
					LastDay = MathUtil.CFindMin(LastDay, (System.Decimal)ClientTar[2]);
				}

				// Last Day 2
				if (ClientTar.Count(0, 5) != 0)
				{
					LastDayMaint = MathUtil.CFindMin(LastDayMaint, ClientTar[6]);
				}
			}

			// The sums are taken after the cross-fill loop, so they include values just shared
			// into this table.
			T1Client.T5007Summary[0] = T1Client.T5007Table.SumSlips(0);
			T1Client.T5007Summary[1] = T1Client.T5007Table.SumSlips(1);
			T1Client.T5007Summary[5] = T1Client.T5007Table.SumSlips(5);
			// Both minimums come from the source table's fields 2 and 6, whichever partner that
			// table belongs to.
			T1Client.T5007Summary[2] = LastDay;
			T1Client.T5007Summary[6] = LastDayMaint;
			if (T1Spouse != null)
			{
				T1Spouse.T5007Summary[0] = T1Spouse.T5007Table.SumSlips(0);
				T1Spouse.T5007Summary[1] = T1Spouse.T5007Table.SumSlips(1);
				T1Spouse.T5007Summary[5] = T1Spouse.T5007Table.SumSlips(5);
				// The spouse gets the two minimums in swapped slots, matching the 2↔6 swap made in
				// the row loop.
				T1Spouse.T5007Summary[6] = LastDay;
				T1Spouse.T5007Summary[2] = LastDayMaint;
			}
		}
	}
}

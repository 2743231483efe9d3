/*
 * Carries last year's T1164-style income and expense rows into this year's groups along two
 * separate paths. DoT1164_DoT1164ObsoleteCodes scans six last-year lists, three for income and
 * three for expenses, and copies each row whose code passes DoT1164_IsObsoleteCode into a
 * prior-year income or expense group. When isTP is set, it also links each copied row to the
 * federal group at the same counter position. DoT1164_DoT1164Comparative first removes blank rows
 * from last year's quarterly income and expense tables and then copies both tables comparatively
 * into this year's tables.
 */
using ProFileTL.Group;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Engine.Group;
using System;
using System.CodeDom;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    internal static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// Income rows come from the Q, T1165 and NQ income lists, in that order, and go into
        /// aT1164IncPrev. Expense rows come from the Q, T1165 and NQ expense lists, in that order,
        /// and go into aT1164ExpPrev. A last-year row is copied only when its column-0 code,
        /// converted to double, passes DoT1164_IsObsoleteCode.
        /// </summary>
        public static void DoT1164_DoT1164ObsoleteCodes(TExpandingGroup aT1164IncPrev, TExpandingGroup aT1164ExpPrev, IExpandingGroup LastYearT1164QInc, IExpandingGroup LastYearT1164NQInc, IExpandingGroup LastYearT1146QExp, IExpandingGroup LastYearT1146NQExp, IExpandingGroup LastYearT1165Inc, IExpandingGroup LastYearT1165Exp, bool isTP, TExpandingGroup aFedInc, TExpandingGroup aFedExp)
        {
            // The counter gives the federal row to link to, and in the later loops the target row
            // index. It starts from DoT1164_DoT1164ObsoleteCodes_GetGroupCount and rises by one
            // for each row copied.
            int intProvincialCnt = DoT1164_DoT1164ObsoleteCodes_GetGroupCount(aT1164IncPrev, isTP);
            for (int idx1 = 0;  idx1 < LastYearT1164QInc.GroupCount;  idx1++)
            {
                if (DoT1164_IsObsoleteCode(Convert.ToDouble(LastYearT1164QInc.Group(idx1).R[0])))
                {
                    // Only the first income list appends through AddGroup and reaches the new row
                    // through the index AddGroup returns.
                    TSingleGroup newGroup = aT1164IncPrev[aT1164IncPrev.AddGroup()];
                    // Linking happens only for isTP, and it uses the counter's index in aFedInc.
                    if (isTP)
                        aFedInc[intProvincialCnt].AddLink(newGroup);
                    newGroup.S[0] = LastYearT1164QInc.Group(idx1).S[0];
                    // The code goes into both column 0 and column 2, and the last-year amount in
                    // column 1 goes into column 4.
                    newGroup[0] = LastYearT1164QInc.Group(idx1).R[0];	//Source Code
                    newGroup[2] = LastYearT1164QInc.Group(idx1).R[0];	//Source Code - Primary
                    newGroup[4] = LastYearT1164QInc.Group(idx1).R[1];
                    intProvincialCnt = intProvincialCnt + 1;
                }
            }

            // The counter is re-read from the group count before each source list instead of being
            // carried over from the previous loop.
            intProvincialCnt = DoT1164_DoT1164ObsoleteCodes_GetGroupCount(aT1164IncPrev, isTP);
            for (int idx1 = 0;  idx1 < LastYearT1165Inc.GroupCount;  idx1++)
            {
                if (DoT1164_IsObsoleteCode(Convert.ToDouble(LastYearT1165Inc.Group(idx1).R[0])))
                {
                    // Later lists place rows at the counter index through CheckGroup instead of
                    // AddGroup. For example, with a counter of 3 and two obsolete rows, the rows
                    // land at indexes 3 and 4.
                    aT1164IncPrev.CheckGroup(intProvincialCnt);
                    TSingleGroup newGroup = aT1164IncPrev[intProvincialCnt];
                    if (isTP)
                        aFedInc[intProvincialCnt].AddLink(newGroup);
                    newGroup.S[0] = LastYearT1165Inc.Group(idx1).S[0];
                    newGroup[0] = LastYearT1165Inc.Group(idx1).R[0];	//Source Code
                    newGroup[2] = LastYearT1165Inc.Group(idx1).R[0];	//Source Code - Primary
                    newGroup[4] = LastYearT1165Inc.Group(idx1).R[1];
                    intProvincialCnt = intProvincialCnt + 1;
                }
            }

            intProvincialCnt = DoT1164_DoT1164ObsoleteCodes_GetGroupCount(aT1164IncPrev, isTP);
            for (int idx1 = 0;  idx1 < LastYearT1164NQInc.GroupCount;  idx1++)
            {
                if (DoT1164_IsObsoleteCode(Convert.ToDouble(LastYearT1164NQInc.Group(idx1).R[0])))
                {
                    aT1164IncPrev.CheckGroup(intProvincialCnt);
                    TSingleGroup newGroup = aT1164IncPrev[intProvincialCnt];
                    if (isTP)
                        aFedInc[intProvincialCnt].AddLink(newGroup);
                    newGroup.S[0] = LastYearT1164NQInc.Group(idx1).S[0];
                    newGroup[0] = LastYearT1164NQInc.Group(idx1).R[0];	//Source Code
                    newGroup[2] = LastYearT1164NQInc.Group(idx1).R[0];	//Source Code - Primary
                    newGroup[4] = LastYearT1164NQInc.Group(idx1).R[1];
                    intProvincialCnt = intProvincialCnt + 1;
                }
            }

            // The expense half mirrors the income half, using aT1164ExpPrev and aFedExp and its
            // own counter.
            intProvincialCnt = DoT1164_DoT1164ObsoleteCodes_GetGroupCount(aT1164ExpPrev, isTP);
            for (int idx1 = 0; idx1 < LastYearT1146QExp.GroupCount; idx1++)
            {
                if (DoT1164_IsObsoleteCode(Convert.ToDouble(LastYearT1146QExp.Group(idx1).R[0])))
                {
                    // As on the income side, only the first expense list appends through AddGroup.
                    TSingleGroup newGroup = aT1164ExpPrev[aT1164ExpPrev.AddGroup()];
                    if (isTP)
                        aFedExp[intProvincialCnt].AddLink(newGroup);
                    newGroup.S[0] = LastYearT1146QExp.Group(idx1).S[0];
                    newGroup[0] = LastYearT1146QExp.Group(idx1).R[0];	//Source Code
                    newGroup[2] = LastYearT1146QExp.Group(idx1).R[0];	//Source Code - Primary
                    newGroup[4] = LastYearT1146QExp.Group(idx1).R[1];
                    intProvincialCnt = intProvincialCnt + 1;
                }
            }
            intProvincialCnt = DoT1164_DoT1164ObsoleteCodes_GetGroupCount(aT1164ExpPrev, isTP);
            for (int idx1 = 0;  idx1 < LastYearT1165Exp.GroupCount;  idx1++)
            {
                if (DoT1164_IsObsoleteCode(Convert.ToDouble(LastYearT1165Exp.Group(idx1).R[0])))
                {
                    // The T1165 expense list is handled before the NQ expense list, matching the
                    // order of the income side.
                    aT1164ExpPrev.CheckGroup(intProvincialCnt);
                    TSingleGroup newGroup = aT1164ExpPrev[intProvincialCnt];
                    if (isTP)
                        aFedExp[intProvincialCnt].AddLink(newGroup);
                    newGroup.S[0] = LastYearT1165Exp.Group(idx1).S[0];
                    newGroup[0] = LastYearT1165Exp.Group(idx1).R[0];	//Source Code
                    newGroup[2] = LastYearT1165Exp.Group(idx1).R[0];	//Source Code - Primary
                    newGroup[4] = LastYearT1165Exp.Group(idx1).R[1];
                    intProvincialCnt = intProvincialCnt + 1;
                }
            }

            intProvincialCnt = DoT1164_DoT1164ObsoleteCodes_GetGroupCount(aT1164ExpPrev, isTP);
            for (int idx1 = 0;  idx1 < LastYearT1146NQExp.GroupCount;  idx1++)
            {
                if (DoT1164_IsObsoleteCode(Convert.ToDouble(LastYearT1146NQExp.Group(idx1).R[0])))
                {
                    aT1164ExpPrev.CheckGroup(intProvincialCnt);
                    TSingleGroup newGroup = aT1164ExpPrev[intProvincialCnt];
                    if (isTP)
                        aFedExp[intProvincialCnt].AddLink(newGroup);
                    newGroup.S[0] = LastYearT1146NQExp.Group(idx1).S[0];
                    newGroup[0] = LastYearT1146NQExp.Group(idx1).R[0];	//Source Code
                    newGroup[2] = LastYearT1146NQExp.Group(idx1).R[0];	//Source Code - Primary
                    newGroup[4] = LastYearT1146NQExp.Group(idx1).R[1];
                    intProvincialCnt = intProvincialCnt + 1;
                }
            }
        }

        #region DoT1164Comparative
        public static void DoT1164_DoT1164Comparative_CarryForwardExpandableStuff(TExpandingGroup thisYear, IExpandingGroup lastYear)
{
	// The same column list, 2, 3, 4, 9 and 10, is passed in the first and fourth index positions.
	// The other lists are empty, including the float and date lists marked inline.
	T1TaxUtil.CopyExpandableTableComparative(thisYear, lastYear, new int[] { 2, 3, 4, 9, 10 }, new int[0], new int[0], new int[] { 2, 3, 4, 9, 10 }, new int[0] /*FLOAT Index list*/, new int[0] /*DATE Index List*/);
}

public static void DoT1164_DoT1164Comparative_DeleteBlankRows(IExpandingGroup LastYear)
{
	// The loop walks backwards so that DeleteGroup shifts only rows it has already visited.
	for (int idx1 = LastYear.GroupCount - 1; idx1 >= 0; idx1--)
	{
		ISingleGroup relLastGroup;
		bool blnDelete;
		blnDelete = false;

		relLastGroup = LastYear.Group(idx1);
		// Rows that are null, or whose text S[0] is null, are never deleted.
		if (relLastGroup != null && relLastGroup.S[0] != null)
		{

			// A row is blank only when both tests hold. Text "" with an amount of 0 is deleted,
			// while text "" with an amount of 50 is kept.
			if (relLastGroup.S[0].Length == 0 && relLastGroup[2] == 0) //Item code/Amount
			{
				blnDelete = true;
			}

			if (blnDelete)
			{
				LastYear.DeleteGroup(idx1);
			}
		}
	}
}
#endregion

#region DoT1164_DoT1164Comparative

public static void DoT1164_DoT1164Comparative(TExpandingGroup aT1164QIncome, TExpandingGroup aT1164QExpenses, IExpandingGroup aLastYearT1164QIncome, IExpandingGroup aLastYearT1164QExpenses)
{
	// Blank rows are purged first so that the comparative copy below sees only rows that have text
	// or a nonzero column-2 value.
	DoT1164_DoT1164Comparative_DeleteBlankRows(aLastYearT1164QIncome);
	DoT1164_DoT1164Comparative_DeleteBlankRows(aLastYearT1164QExpenses);

	DoT1164_DoT1164Comparative_CarryForwardExpandableStuff(aT1164QIncome, aLastYearT1164QIncome);
	DoT1164_DoT1164Comparative_CarryForwardExpandableStuff(aT1164QExpenses, aLastYearT1164QExpenses);
}
#endregion
    }
}

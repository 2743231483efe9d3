/*
 * Supplies fixed pick lists for several TP1 line code fields and a parent-relation field. Each
 * plug-in builds a new TLineList on every GetStringList call, stores it in the inherited FLineList
 * field and returns it. Labels are read by T12012Main string ids from the language set picked by
 * the default LanguageType value. The coded lists put a two-digit code and a colon in front of
 * each label, so an entry reads like "03: label". HasStringList returns true in every class,
 * whatever client or field is passed.
 */
namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// Offers relatives as choices and narrows the list from the client's calculation state.
    /// </summary>
    public class TTP1TParentRelation : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            // The lookup goes through GetLanguageSet(default(LanguageType)), not the form set's
            // own Strings that the context menus use.
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            // Reads entry 10 of T1Calc.B from the client's ObjectPointer cast to T12012Client, and
            // offers only the two grandparent entries when that value equals 5. Entries are
            // positional, so grandfather is at index 0 in this branch and at index 2 in the
            // four-entry branch.
            if ((AGPClient.ObjectPointer as T12012Client).T1Calc.B[10] == 5)
            {
                // Grandfather is added before grandmother in both branches.
                FLineList.Add(localStrings[T12012Main.mstGrandFather]);
                FLineList.Add(localStrings[T12012Main.mstGrandMother]);
            }
            else
            {
                // Any other value offers both parents first, then both grandparents.
                FLineList.Add(localStrings[T12012Main.mstFather]);
                FLineList.Add(localStrings[T12012Main.mstMother]);
                FLineList.Add(localStrings[T12012Main.mstGrandFather]);
                FLineList.Add(localStrings[T12012Main.mstGrandMother]);
            }
            return FLineList;
        }

        /// <summary>
        /// Answers true unconditionally; the relation list is never withheld, only shortened.
        /// </summary>
        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    public class TTP1Line106Code : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            // The code the user sees comes from the literal prefix, not from the string id, so
            // both must be kept in step when an entry is added.
            FLineList.Add("01: " + localStrings[T12012Main.mstTP1Line106Code1]);
            FLineList.Add("02: " + localStrings[T12012Main.mstTP1Line106Code2]);
            FLineList.Add("03: " + localStrings[T12012Main.mstTP1Line106Code3]);
            FLineList.Add("04: " + localStrings[T12012Main.mstTP1Line106Code4]);
            FLineList.Add("05: " + localStrings[T12012Main.mstTP1Line106Code5]);
            FLineList.Add("09: " + localStrings[T12012Main.mstTP1Line106Code9]);
            // The returned list is the same object that stays in FLineList until the next call
            // replaces it.
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    public class TTP1Line148Code : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            FLineList.Add("01: " + localStrings[T12012Main.mstTP1Line148Code1]);
            FLineList.Add("02: " + localStrings[T12012Main.mstTP1Line148Code2]);
            FLineList.Add("03: " + localStrings[T12012Main.mstTP1Line148Code3]);
            FLineList.Add("04: " + localStrings[T12012Main.mstTP1Line148Code4]);
            FLineList.Add("05: " + localStrings[T12012Main.mstTP1Line148Code5]);
            FLineList.Add("06: " + localStrings[T12012Main.mstTP1Line148Code6]);
            FLineList.Add("07: " + localStrings[T12012Main.mstTP1Line148Code7]);
            FLineList.Add("19: " + localStrings[T12012Main.mstTP1Line148Code19]);
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    public class TTP1Line153Code : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            // Each call discards the previous FLineList, so entries never build up across calls.
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            FLineList.Add("01: " + localStrings[T12012Main.mstTP1Line153Code1]);
            FLineList.Add("02: " + localStrings[T12012Main.mstTP1Line153Code2]);
            FLineList.Add("03: " + localStrings[T12012Main.mstTP1Line153Code3]);
            FLineList.Add("04: " + localStrings[T12012Main.mstTP1Line153Code4]);
            FLineList.Add("05: " + localStrings[T12012Main.mstTP1Line153Code5]);
            FLineList.Add("06: " + localStrings[T12012Main.mstTP1Line153Code6]);
            FLineList.Add("07: " + localStrings[T12012Main.mstTP1Line153Code7]);
            FLineList.Add("08: " + localStrings[T12012Main.mstTP1Line153Code8]);
            FLineList.Add("09: " + localStrings[T12012Main.mstTP1Line153Code9]);
            FLineList.Add("10: " + localStrings[T12012Main.mstTP1Line153Code10]);
            FLineList.Add("11: " + localStrings[T12012Main.mstTP1Line153Code11]);
            FLineList.Add("12: " + localStrings[T12012Main.mstTP1Line153Code12]);
            FLineList.Add("13: " + localStrings[T12012Main.mstTP1Line153Code13]);
            FLineList.Add("14: " + localStrings[T12012Main.mstTP1Line153Code14]);
            FLineList.Add("15: " + localStrings[T12012Main.mstTP1Line153Code15]);
            // 66 is placed last, after 15, so entries appear in the order they are written here.
            FLineList.Add("66: " + localStrings[T12012Main.mstTP1Line153Code66]);
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    public class TTP1Line206Code : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            FLineList.Add("01: " + localStrings[T12012Main.mstTP1Line206Code1]);
            FLineList.Add("02: " + localStrings[T12012Main.mstTP1Line206Code2]);
            FLineList.Add("03: " + localStrings[T12012Main.mstTP1Line206Code3]);
            FLineList.Add("04: " + localStrings[T12012Main.mstTP1Line206Code4]);
            FLineList.Add("05: " + localStrings[T12012Main.mstTP1Line206Code5]);
            FLineList.Add("06: " + localStrings[T12012Main.mstTP1Line206Code6]);
            FLineList.Add("07: " + localStrings[T12012Main.mstTP1Line206Code7]);
            FLineList.Add("08: " + localStrings[T12012Main.mstTP1Line206Code8]);
            FLineList.Add("09: " + localStrings[T12012Main.mstTP1Line206Code9]);
            // 12 follows 09 directly.
            FLineList.Add("12: " + localStrings[T12012Main.mstTP1Line206Code12]);
            FLineList.Add("13: " + localStrings[T12012Main.mstTP1Line206Code13]);
            FLineList.Add("22: " + localStrings[T12012Main.mstTP1Line206Code22]);
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }

    public class TTP1Line249Code : Intuit.Tax.Engine.Field.FieldPlugIn
    {
        public override ProFileTL.Collection.IStringList GetStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode, ushort ALanguageID)
        {
            ProFileTL.Collection.ISparseStrings localStrings = AGPClient.GPFormSet.GetLanguageSet(default(ProFileTL.FormSet.LanguageType)).Strings;
            FLineList = new Intuit.Tax.Engine.Misc.TLineList();
            FLineList.Add("01: " + localStrings[T12012Main.mstTP1Line249Code1]);
            // There is no 02 entry, so position 1 carries code 03 and every later entry is offset
            // from its code.
            FLineList.Add("03: " + localStrings[T12012Main.mstTP1Line249Code3]);
            FLineList.Add("04: " + localStrings[T12012Main.mstTP1Line249Code4]);
            FLineList.Add("05: " + localStrings[T12012Main.mstTP1Line249Code5]);
            FLineList.Add("06: " + localStrings[T12012Main.mstTP1Line249Code6]);
            FLineList.Add("07: " + localStrings[T12012Main.mstTP1Line249Code7]);
            FLineList.Add("08: " + localStrings[T12012Main.mstTP1Line249Code8]);
            FLineList.Add("09: " + localStrings[T12012Main.mstTP1Line249Code9]);
            FLineList.Add("10: " + localStrings[T12012Main.mstTP1Line249Code10]);
            FLineList.Add("11: " + localStrings[T12012Main.mstTP1Line249Code11]);
            FLineList.Add("12: " + localStrings[T12012Main.mstTP1Line249Code12]);
            FLineList.Add("13: " + localStrings[T12012Main.mstTP1Line249Code13]);
            FLineList.Add("14: " + localStrings[T12012Main.mstTP1Line249Code14]);
            FLineList.Add("15: " + localStrings[T12012Main.mstTP1Line249Code15]);
            FLineList.Add("16: " + localStrings[T12012Main.mstTP1Line249Code16]);
            FLineList.Add("17: " + localStrings[T12012Main.mstTP1Line249Code17]);
            // The trailing code 77 sits at position 16.
            FLineList.Add("77: " + localStrings[T12012Main.mstTP1Line249Code77]);
            return FLineList;
        }

        public override bool HasStringList(ProFileTL.Client.IGPClient AGPClient, ProFileTL.Field.IFieldCode AFieldCode)
        {
            return true;
        }
    }
}

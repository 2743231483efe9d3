/*
 * Supplies the drop-down pick lists and right-click menu verbs for T1 and TP1 form fields. Each
 * list plug-in builds a fresh TLineList in the inherited FLineList on every GetStringList call,
 * and fills it from the form set's language string table. Its HasStringList returns true, so the
 * host treats the field as having a list. The context-menu classes share T1AdjContextMenuBase,
 * which turns the client's snapshot list into verbs while hiding the first snapshot. Each subclass
 * adds one to the verb id in Execute so it lands on the same snapshot that GetVerb described.
 */
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Misc;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.FormSet;
using ProFileTL.Snapshot;
using Intuit.Tax.Engine.Field;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// Offers Canadian provinces and territories first, followed by US states and the District of
    /// Columbia, each shown as a fixed two-letter code, a colon and the localized name.
    /// </summary>
    public class TT1Province : FieldPlugIn
    {
        public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
        {
            // A new list is made on each call and replaces whatever FLineList held before. It is
            // not marked Sorted, so entries appear in the order they are added below.
            FLineList = new TLineList();

            // Names come from the form set language table, not from ALanguageID, which this method
            // never reads. Only the name part is localized; the "BC: " style prefix is the same in
            // every language.
            ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.ttFormSetLanguage).Strings;

            FLineList.Add( "BC: " + Strings[ T12011Main.mstBritishColumbia ] );
            FLineList.Add( "AB: " + Strings[ T12011Main.mstAlberta ] );
            FLineList.Add( "SK: " + Strings[ T12011Main.mstSaskatchewan ] );
            FLineList.Add( "MB: " + Strings[ T12011Main.mstManitoba ] );
            FLineList.Add( "ON: " + Strings[ T12011Main.mstOntario ] );
            FLineList.Add( "QC: " + Strings[ T12011Main.mstQuebec ] );
            FLineList.Add( "NB: " + Strings[ T12011Main.mstNewBrunswick ] );
            FLineList.Add( "NS: " + Strings[ T12011Main.mstNovaScotia ] );
            FLineList.Add( "PE: " + Strings[ T12011Main.mstPrinceEdwardIsland ] );
            FLineList.Add( "NL: " + Strings[ T12011Main.mstNewfoundland ] );
            FLineList.Add( "YT: " + Strings[ T12011Main.mstYukon ] );
            FLineList.Add( "NT: " + Strings[ T12011Main.mstNorthwestTerritories ] );
            FLineList.Add( "NU: " + Strings[ T12011Main.mstNunavut ] );
            // The US entries are ordered by their two-letter code rather than by name, so for
            // example "IA" (Iowa) comes before "ID" (Idaho).
            FLineList.Add( "AK: " + Strings[ T12011Main.mstAlaska ] );
            FLineList.Add( "AL: " + Strings[ T12011Main.mstAlabama ] );
            FLineList.Add( "AR: " + Strings[ T12011Main.mstArkansas ] );
            FLineList.Add( "AZ: " + Strings[ T12011Main.mstArizona ] );
            FLineList.Add( "CA: " + Strings[ T12011Main.mstCalifornia ] );
            FLineList.Add( "CO: " + Strings[ T12011Main.mstColorado ] );
            FLineList.Add( "CT: " + Strings[ T12011Main.mstConnecticut ] );
            FLineList.Add( "DC: " + Strings[ T12011Main.mstDistrictofColumbia ] );
            FLineList.Add( "DE: " + Strings[ T12011Main.mstDelaware ] );
            FLineList.Add( "FL: " + Strings[ T12011Main.mstFlorida ] );
            FLineList.Add( "GA: " + Strings[ T12011Main.mstGeorgiaUS ] );
            FLineList.Add( "HI: " + Strings[ T12011Main.mstHawaii ] );
            FLineList.Add( "IA: " + Strings[ T12011Main.mstIowa ] );
            FLineList.Add( "ID: " + Strings[ T12011Main.mstIdaho ] );
            FLineList.Add( "IL: " + Strings[ T12011Main.mstIllinois ] );
            FLineList.Add( "IN: " + Strings[ T12011Main.mstIndiana ] );
            FLineList.Add( "KS: " + Strings[ T12011Main.mstKansas ] );
            FLineList.Add( "KY: " + Strings[ T12011Main.mstKentucky ] );
            FLineList.Add( "LA: " + Strings[ T12011Main.mstLouisiana ] );
            FLineList.Add( "MA: " + Strings[ T12011Main.mstMassachusetts ] );
            FLineList.Add( "MD: " + Strings[ T12011Main.mstMaryland ] );
            FLineList.Add( "ME: " + Strings[ T12011Main.mstMaine ] );
            FLineList.Add( "MI: " + Strings[ T12011Main.mstMichigan ] );
            FLineList.Add( "MN: " + Strings[ T12011Main.mstMinnesota ] );
            FLineList.Add( "MO: " + Strings[ T12011Main.mstMissouri ] );
            FLineList.Add( "MS: " + Strings[ T12011Main.mstMississippi ] );
            FLineList.Add( "MT: " + Strings[ T12011Main.mstMontana ] );
            FLineList.Add( "NC: " + Strings[ T12011Main.mstNorthCarolina ] );
            FLineList.Add( "ND: " + Strings[ T12011Main.mstNorthDakota ] );
            FLineList.Add( "NE: " + Strings[ T12011Main.mstNebraska ] );
            FLineList.Add( "NH: " + Strings[ T12011Main.mstNewHampshire ] );
            FLineList.Add( "NJ: " + Strings[ T12011Main.mstNewJersey ] );
            FLineList.Add( "NM: " + Strings[ T12011Main.mstNewMexico ] );
            FLineList.Add( "NV: " + Strings[ T12011Main.mstNevada ] );
            FLineList.Add( "NY: " + Strings[ T12011Main.mstNewYork ] );
            FLineList.Add( "OH: " + Strings[ T12011Main.mstOhio ] );
            FLineList.Add( "OK: " + Strings[ T12011Main.mstOklahoma ] );
            FLineList.Add( "OR: " + Strings[ T12011Main.mstOregon ] );
            FLineList.Add( "PA: " + Strings[ T12011Main.mstPennsylvania ] );
            FLineList.Add( "RI: " + Strings[ T12011Main.mstRhodeIsland ] );
            FLineList.Add( "SC: " + Strings[ T12011Main.mstSouthCarolina ] );
            FLineList.Add( "SD: " + Strings[ T12011Main.mstSouthDakota ] );
            FLineList.Add( "TN: " + Strings[ T12011Main.mstTennessee ] );
            FLineList.Add( "TX: " + Strings[ T12011Main.mstTexas ] );
            FLineList.Add( "UT: " + Strings[ T12011Main.mstUtah ] );
            FLineList.Add( "VA: " + Strings[ T12011Main.mstVirginia ] );
            FLineList.Add( "VT: " + Strings[ T12011Main.mstVermont ] );
            FLineList.Add( "WA: " + Strings[ T12011Main.mstWashington ] );
            FLineList.Add( "WI: " + Strings[ T12011Main.mstWisconsin ] );
            FLineList.Add( "WV: " + Strings[ T12011Main.mstWestVirginia ] );
            FLineList.Add( "WY: " + Strings[ T12011Main.mstWyoming ] );

            return FLineList;
        }

        /// <summary>
        /// Returns true without checking the client or field, so every field using this plug-in
        /// always reports a list.
        /// </summary>
        public override bool HasStringList( IGPClient AGPClient, IFieldCode AFieldCode )
        {
            return true;
        }
    }

    /// <summary>
    /// Lists the direct-deposit institutions from T12011Attachments.T1DDInstitutionList by
    /// localized name only, with each name added together with the institution's numeric code.
    /// </summary>
    public class TT1DDInstitutionName : FieldPlugIn
    {
        public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
        {
            // Marking the list Sorted means the display order does not depend on the order of
            // T1DDInstitutionList.
            FLineList = new TLineList { Sorted = true };

            ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.ttFormSetLanguage).Strings;

            foreach (var lInstitution in T12011Attachments.T1DDInstitutionList)
            {
                // AddNumber keeps the institution Code alongside the displayed name, so two
                // institutions whose names match in one language still carry their own codes.
                FLineList.AddNumber( Strings[ lInstitution.ResourceCode ], lInstitution.Code );
            }

            return FLineList;
        }

        public override bool HasStringList( IGPClient AGPClient, IFieldCode AFieldCode )
        {
            return true;
        }
    }

    /// <summary>
    /// Shows the same institutions as TT1DDInstitutionName, but with the code as a visible prefix,
    /// so users can pick by number.
    /// </summary>
    public class TT1DDInstitutionNumber : FieldPlugIn
    {
        public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
        {
            FLineList = new TLineList { Sorted = true };

            ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.ttFormSetLanguage).Strings;

            foreach ( var lInstitution in T12011Attachments.T1DDInstitutionList )
            {
                // The "000" format zero-pads the code to at least three digits. Code 4 becomes
                // "004 : name" and code 27 becomes "027 : name", so a sorted text list orders them
                // numerically. A code of 1000 or more would print with four digits and sort by
                // text instead.
                FLineList.Add( string.Format( "{0:000} : {1}", lInstitution.Code, Strings[ lInstitution.ResourceCode ] ) );
            }

            return FLineList;
        }

        public override bool HasStringList( IGPClient AGPClient, IFieldCode AFieldCode )
        {
            return true;
        }
        
    }

    /// <summary>
    /// Holds only the Canadian entries, with the same codes, order and string constants as the
    /// first part of TT1Province, for fields that must not accept a US state.
    /// </summary>
    public class TT1CanadianProvince : FieldPlugIn
    {
        public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
        {
            FLineList = new TLineList();

            ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet( LanguageType.ttFormSetLanguage ).Strings;

            FLineList.Add( "BC: " + Strings[ T12011Main.mstBritishColumbia ] );
            FLineList.Add( "AB: " + Strings[ T12011Main.mstAlberta ] );
            FLineList.Add( "SK: " + Strings[ T12011Main.mstSaskatchewan ] );
            FLineList.Add( "MB: " + Strings[ T12011Main.mstManitoba ] );
            FLineList.Add( "ON: " + Strings[ T12011Main.mstOntario ] );
            FLineList.Add( "QC: " + Strings[ T12011Main.mstQuebec ] );
            FLineList.Add( "NB: " + Strings[ T12011Main.mstNewBrunswick ] );
            FLineList.Add( "NS: " + Strings[ T12011Main.mstNovaScotia ] );
            FLineList.Add( "PE: " + Strings[ T12011Main.mstPrinceEdwardIsland ] );
            FLineList.Add( "NL: " + Strings[ T12011Main.mstNewfoundland ] );
            FLineList.Add( "YT: " + Strings[ T12011Main.mstYukon ] );
            FLineList.Add( "NT: " + Strings[ T12011Main.mstNorthwestTerritories ] );
            FLineList.Add( "NU: " + Strings[ T12011Main.mstNunavut ] );

            return FLineList;
        }

        public override bool HasStringList( IGPClient AGPClient, IFieldCode AFieldCode )
        {
            return true;
        }
    }

    /// <summary>
    /// Runs the T1 adjustment chosen from the context menu built by T1AdjContextMenuBase, then
    /// reports the use of the Diagnostics feature.
    /// </summary>
    public class T1AdjContextMenu : T1AdjContextMenuBase
    {
        public override void Execute(IGPClient AGPClient, int AVerbId, IFieldCode AFieldCode)
        {
            // Advance one item as the first item is 'current'
            ((TGPClient)(T12011Client)AGPClient).BuildT1Adj(AFieldCode.CopyNo, AVerbId + 1);
            // A client with no notification sink still gets the adjustment built; only the
            // feature-usage report is skipped.
            if (AGPClient.GPClientNotification != null)
            {
                AGPClient.GPClientNotification.FeatureUsage(AGPClient, TFeature.Diagnostics);
            }

        }
    }

    /// <summary>
    /// Runs the TP1 counterpart of T1AdjContextMenu. It uses the same verb-to-snapshot offset,
    /// calls BuildTP1R for the field's copy number and sends no feature-usage report.
    /// </summary>
    public class TP1RContextMenu : T1AdjContextMenuBase
    {
        /// <summary>
        /// The client is cast directly to T12011Client, so any other client type throws
        /// InvalidCastException here. Adding one to the verb id keeps it in line with the snapshot
        /// that GetVerb showed for it.
        /// </summary>
        public override void Execute(IGPClient agpClient, int aVerbId, IFieldCode aFieldCode)
        {
            ((T12011Client)agpClient).BuildTP1R(aFieldCode.CopyNo, aVerbId + 1);
        }
    }

    /// <summary>
    /// Offers the parent-relationship choices, which depend on a value held in the client's T1
    /// calculation.
    /// </summary>
    public class TTP1TParentRelation : FieldPlugIn
    {
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            var lStrings = AGPClient.GPFormSet.GetLanguageSet(LanguageType.ttFormSetLanguage).Strings;

            FLineList = new TLineList();

            // Reads B[10] from T1Calc through the client's ObjectPointer. When that value is 5,
            // only the two grandparent entries are offered. For any other value, the father and
            // mother entries come first, followed by both grandparent entries.
            if (((T12011Client)AGPClient.ObjectPointer).T1Calc.B[10] == 5)
            {
                FLineList.Add(lStrings[T12011Main.mstGrandFather]);
                FLineList.Add(lStrings[T12011Main.mstGrandMother]);
            }
            else
            {
                FLineList.Add(lStrings[T12011Main.mstFather]);
                FLineList.Add(lStrings[T12011Main.mstMother]);
                FLineList.Add(lStrings[T12011Main.mstGrandFather]);
                FLineList.Add(lStrings[T12011Main.mstGrandMother]);
            }

            return FLineList;
        }

        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
        }
    }

    /// <summary>
    /// Builds context-menu verbs from the client's snapshot list, where verb n describes snapshot n
    /// + 1. Subclasses must apply the same +1 in Execute, or the action would run on a different
    /// snapshot from the one named in the menu.
    /// </summary>
    public class T1AdjContextMenuBase : FieldPlugIn
    {
        /// <summary>
        /// The shortcut and help context are always returned as zero, so these verbs get no key
        /// binding or help topic.
        /// </summary>
        public override string GetVerb(IGPClient agpClient, int aVerbId, IFieldCode aFieldCode, out string hint, out int helpContext, out int aShortCutValue)
        {
            var lStrings = agpClient.GPFormSet.Strings;
            var lSnapshots = agpClient.SnapShotList;

            aShortCutValue = 0;
            helpContext = 0;

            // Skip the first item as it is always identical to form's status (T1 implies T1 Adj.
            if (aVerbId < lSnapshots.Count - 1)
            {
                // Offset by one to skip the first item in the snap shot list.
                var lSnapshot = lSnapshots[aVerbId + 1];
                // Both resource strings are composite format strings, and the snapshot Description
                // fills their {0} placeholder in the hint and in the caption.
                hint = string.Format(lStrings[T12011Main.mstAdjustHint], lSnapshot.Description);
                return string.Format(lStrings[T12011Main.mstAdjustCaption], lSnapshot.Description);
            }
            else
            {
                // A verb id at or past Count - 1 has no snapshot behind it. It gets an empty
                // caption and hint instead of an index error; for example, with three snapshots,
                // verb 2 lands here.
                hint = string.Empty;
                return string.Empty;
            }

        }

        /// <summary>
        /// With three snapshots, Count - 1 gives 2 before MathUtil.IFindPos is applied. That
        /// matches the two verb ids, 0 and 1, that GetVerb can describe.
        /// </summary>
        public override int GetVerbCount(IGPClient agpClient, IFieldCode aFieldCode)
        {
            // Subtract one to get rid of TP1 item in the snap shotlist.
            return MathUtil.IFindPos(agpClient.SnapShotList.Count - 1);
        }
    }

    public class TTP1Line106Code : FieldPlugIn
    {
		public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
		{
			// As with the other code lists, the list is rebuilt on every call and is not sorted,
			// so the display order is the insertion order below.
			FLineList = new TLineList();
			var lStrings = AGPClient.GPFormSet.GetLanguageSet ( LanguageType.ttFormSetLanguage ).Strings;

			FLineList.Add			( "01: " + lStrings[ T12011Main.mstTP1Line106Code1 ] );
			FLineList.Add			( "02: " + lStrings[ T12011Main.mstTP1Line106Code2 ] );
			FLineList.Add			( "03: " + lStrings[ T12011Main.mstTP1Line106Code3 ] );
			FLineList.Add			( "04: " + lStrings[ T12011Main.mstTP1Line106Code4 ] );
			FLineList.Add			( "05: " + lStrings[ T12011Main.mstTP1Line106Code5 ] );
			FLineList.Add			( "09: " + lStrings[ T12011Main.mstTP1Line106Code9 ] );

			return FLineList;
		}

		public override bool HasStringList			( IGPClient AGPClient, IFieldCode AFieldCode )
		{
			return true;
		}
	}
	
    public class TTP1Line148Code : FieldPlugIn
    {
		public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
		{
			FLineList = new TLineList();
			var lStrings = AGPClient.GPFormSet.GetLanguageSet ( LanguageType.ttFormSetLanguage ).Strings;

			FLineList.Add			( "01: " + lStrings[ T12011Main.mstTP1Line148Code1 ] );
			FLineList.Add			( "02: " + lStrings[ T12011Main.mstTP1Line148Code2 ] );
			FLineList.Add			( "03: " + lStrings[ T12011Main.mstTP1Line148Code3 ] );
			FLineList.Add			( "04: " + lStrings[ T12011Main.mstTP1Line148Code4 ] );
			FLineList.Add			( "05: " + lStrings[ T12011Main.mstTP1Line148Code5 ] );
			FLineList.Add			( "06: " + lStrings[ T12011Main.mstTP1Line148Code6 ] );
			FLineList.Add			( "07: " + lStrings[ T12011Main.mstTP1Line148Code7 ] );
			FLineList.Add			( "19: " + lStrings[ T12011Main.mstTP1Line148Code19 ] );

			return FLineList;
		}

		public override bool HasStringList			( IGPClient AGPClient, IFieldCode AFieldCode )
		{
			return true;
		}
	}
	
    public class TTP1Line153Code : FieldPlugIn
    {
		public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
		{
			FLineList = new TLineList();
			var lStrings = AGPClient.GPFormSet.GetLanguageSet ( LanguageType.ttFormSetLanguage ).Strings;

			FLineList.Add			( "01: " + lStrings[ T12011Main.mstTP1Line153Code1 ] );
			FLineList.Add			( "02: " + lStrings[ T12011Main.mstTP1Line153Code2 ] );
			FLineList.Add			( "03: " + lStrings[ T12011Main.mstTP1Line153Code3 ] );
			FLineList.Add			( "04: " + lStrings[ T12011Main.mstTP1Line153Code4 ] );
			FLineList.Add			( "05: " + lStrings[ T12011Main.mstTP1Line153Code5 ] );
			FLineList.Add			( "06: " + lStrings[ T12011Main.mstTP1Line153Code6 ] );
			FLineList.Add			( "07: " + lStrings[ T12011Main.mstTP1Line153Code7 ] );
			FLineList.Add			( "08: " + lStrings[ T12011Main.mstTP1Line153Code8 ] );
			FLineList.Add			( "09: " + lStrings[ T12011Main.mstTP1Line153Code9 ] );
			FLineList.Add			( "10: " + lStrings[ T12011Main.mstTP1Line153Code10 ] );
			FLineList.Add			( "11: " + lStrings[ T12011Main.mstTP1Line153Code11 ] );
			FLineList.Add			( "12: " + lStrings[ T12011Main.mstTP1Line153Code12 ] );
			FLineList.Add			( "13: " + lStrings[ T12011Main.mstTP1Line153Code13 ] );
			FLineList.Add			( "14: " + lStrings[ T12011Main.mstTP1Line153Code14 ] );
			FLineList.Add			( "15: " + lStrings[ T12011Main.mstTP1Line153Code15 ] );
			// Code 66 is added last rather than placed by value. Because the list is unsorted, it
			// stays at the bottom after 15.
			FLineList.Add			( "66: " + lStrings[ T12011Main.mstTP1Line153Code66 ] );

			return FLineList;
		}

		public override bool HasStringList			( IGPClient AGPClient, IFieldCode AFieldCode )
		{
			return true;
		}
	}
	
    public class TTP1Line206Code : FieldPlugIn
    {
		public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
		{
			FLineList = new TLineList();
			var lStrings = AGPClient.GPFormSet.GetLanguageSet ( LanguageType.ttFormSetLanguage ).Strings;

			FLineList.Add			( "01: " + lStrings[ T12011Main.mstTP1Line206Code1 ] );
			FLineList.Add			( "02: " + lStrings[ T12011Main.mstTP1Line206Code2 ] );
			FLineList.Add			( "03: " + lStrings[ T12011Main.mstTP1Line206Code3 ] );
			FLineList.Add			( "04: " + lStrings[ T12011Main.mstTP1Line206Code4 ] );
			FLineList.Add			( "05: " + lStrings[ T12011Main.mstTP1Line206Code5 ] );
			FLineList.Add			( "06: " + lStrings[ T12011Main.mstTP1Line206Code6 ] );
			FLineList.Add			( "07: " + lStrings[ T12011Main.mstTP1Line206Code7 ] );
			FLineList.Add			( "08: " + lStrings[ T12011Main.mstTP1Line206Code8 ] );
			FLineList.Add			( "09: " + lStrings[ T12011Main.mstTP1Line206Code9 ] );
			FLineList.Add			( "12: " + lStrings[ T12011Main.mstTP1Line206Code12 ] );
			FLineList.Add			( "13: " + lStrings[ T12011Main.mstTP1Line206Code13 ] );
			FLineList.Add			( "22: " + lStrings[ T12011Main.mstTP1Line206Code22 ] );

			return FLineList;
		}

		public override bool HasStringList			( IGPClient AGPClient, IFieldCode AFieldCode )
		{
			return true;
		}
	}
    public class TTP1Line249Code : FieldPlugIn
    {
		public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
		{
			FLineList = new TLineList();
			var lStrings = AGPClient.GPFormSet.GetLanguageSet ( LanguageType.ttFormSetLanguage ).Strings;

			FLineList.Add			( "01: " + lStrings[ T12011Main.mstTP1Line249Code1 ] );
			FLineList.Add			( "03: " + lStrings[ T12011Main.mstTP1Line249Code3 ] );
			FLineList.Add			( "04: " + lStrings[ T12011Main.mstTP1Line249Code4 ] );
			FLineList.Add			( "05: " + lStrings[ T12011Main.mstTP1Line249Code5 ] );
			FLineList.Add			( "06: " + lStrings[ T12011Main.mstTP1Line249Code6 ] );
			FLineList.Add			( "07: " + lStrings[ T12011Main.mstTP1Line249Code7 ] );
			FLineList.Add			( "08: " + lStrings[ T12011Main.mstTP1Line249Code8 ] );
			FLineList.Add			( "09: " + lStrings[ T12011Main.mstTP1Line249Code9 ] );
			FLineList.Add			( "10: " + lStrings[ T12011Main.mstTP1Line249Code10 ] );
			FLineList.Add			( "11: " + lStrings[ T12011Main.mstTP1Line249Code11 ] );
			FLineList.Add			( "12: " + lStrings[ T12011Main.mstTP1Line249Code12 ] );
			FLineList.Add			( "13: " + lStrings[ T12011Main.mstTP1Line249Code13 ] );
			FLineList.Add			( "14: " + lStrings[ T12011Main.mstTP1Line249Code14 ] );
			FLineList.Add			( "15: " + lStrings[ T12011Main.mstTP1Line249Code15 ] );
			FLineList.Add			( "16: " + lStrings[ T12011Main.mstTP1Line249Code16 ] );
			FLineList.Add			( "17: " + lStrings[ T12011Main.mstTP1Line249Code17 ] );
			FLineList.Add			( "77: " + lStrings[ T12011Main.mstTP1Line249Code77 ] );

			return FLineList;
		}

		public override bool HasStringList			( IGPClient AGPClient, IFieldCode AFieldCode )
		{
			return true;
		}
	}
	
    public class TTP1Line276Code : FieldPlugIn
    {
		public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
		{
			FLineList = new TLineList();
			var lStrings = AGPClient.GPFormSet.GetLanguageSet ( LanguageType.ttFormSetLanguage ).Strings;

			FLineList.Add			( "01: " + lStrings[ T12011Main.mstTP1Line276Code1 ] );
			FLineList.Add			( "02: " + lStrings[ T12011Main.mstTP1Line276Code2 ] );
			FLineList.Add			( "03: " + lStrings[ T12011Main.mstTP1Line276Code3 ] );
			FLineList.Add			( "04: " + lStrings[ T12011Main.mstTP1Line276Code4 ] );
			FLineList.Add			( "05: " + lStrings[ T12011Main.mstTP1Line276Code5 ] );
			FLineList.Add			( "06: " + lStrings[ T12011Main.mstTP1Line276Code6 ] );
			FLineList.Add			( "07: " + lStrings[ T12011Main.mstTP1Line276Code7 ] );
			FLineList.Add			( "08: " + lStrings[ T12011Main.mstTP1Line276Code8 ] );
			FLineList.Add			( "09: " + lStrings[ T12011Main.mstTP1Line276Code9 ] );
			FLineList.Add			( "28: " + lStrings[ T12011Main.mstTP1Line276Code28 ] );

			return FLineList;
		}

		public override bool HasStringList			( IGPClient AGPClient, IFieldCode AFieldCode )
		{
			return true;
		}
	}
	
    public class TTP1Line287Code : FieldPlugIn
    {
		public override IStringList GetStringList( IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID )
		{
			FLineList = new TLineList();
			var lStrings = AGPClient.GPFormSet.GetLanguageSet ( LanguageType.ttFormSetLanguage ).Strings;

			FLineList.Add			( "01: " + lStrings[ T12011Main.mstTP1Line287Code1 ] );
			FLineList.Add			( "03: " + lStrings[ T12011Main.mstTP1Line287Code3 ] );
			FLineList.Add			( "04: " + lStrings[ T12011Main.mstTP1Line287Code4 ] );
			FLineList.Add			( "80: " + lStrings[ T12011Main.mstTP1Line287Code80 ] );

			return FLineList;
		}

		/// <summary>
		/// Like every list plug-in in this file, it reports a list unconditionally. Whether a list
		/// is shown depends only on which fields the host attaches this plug-in to.
		/// </summary>
		public override bool HasStringList			( IGPClient AGPClient, IFieldCode AFieldCode )
		{
			return true;
		}
	}	
}

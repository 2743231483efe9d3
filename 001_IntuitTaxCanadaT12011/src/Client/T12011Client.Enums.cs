/*
 * Declares, inside the T12011Client partial class, a link filter for a nested group writer and a
 * set of enumerations for business, rental, expense, budget and dependant codes. PersistLinks
 * walks a link collection and keeps only the linkages that IsInCombination accepts against the
 * writer's groupCombination field, building its result collection on demand.
 */
namespace Intuit.Tax.Canada.T12011.Client
{
	public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
	{
		private partial class TCopyFormWriter : Intuit.Tax.Engine.Misc.GPBinaryWriter, ProFileTL.Group.IGPGroupWriter
		{
			#region IGPGroupWriter Members

			public ProFileTL.Links.ILinkCollection PersistLinks(ProFileTL.Links.ILinkCollection aLinkCollection)
			{
				// Stays null until the first match, so a null input, an empty one or one with no
				// matches all return null rather than an empty collection, and callers must handle
				// null.
				ProFileTL.Links.ILinkCollection newLinks = null;

				if (aLinkCollection != null)
				{
					for (int i = 0; i < aLinkCollection.Count; i++)
					{
						ProFileTL.Group.IPrimativeGroup linkage = aLinkCollection[i];
						// Each linkage is tested against this writer's groupCombination. Rejected
						// links are dropped, and kept links stay in their source order.
						if ( IsInCombination( linkage, this.groupCombination ) )
						{
							if ( newLinks == null ) newLinks = new Intuit.Tax.Engine.Links.TLinkCollection();
							newLinks.Add( linkage );
						}
					}
				}

				return newLinks;
			}
			#endregion
		}

		public enum TRL15BusinessCode
		{
			bcNA,
			bc13Business,
			bc14AFarming,
			bc14PFishing,
			bc15Professional,
			bc16Commissions,
			bc134LimitedPartnership,
			bc136Rental,
			bc154Other
		}

		public enum TRL1StatementType
		{
			rlstBusiness,
			rlstProfessional
		}

		public enum TRL1BusinessType
		{
			rlbtBusiness,
			rlbtCommission
		}

		public enum TRL1QCStatementType
		{
			rlqstNA,
			rlqstBusiness,
			rlqstCommission,
			rlqstProfessional
		}

		public enum TBusinessIncomeType
		{
			biBusiness,
			biCommission,
			biProfessional,
			biFarming,
			biFishing
		}

		public enum TBusinessIncomeSet2
		{
			biBusiness,
			biCommission,
			biProfessional,
			biFarming,
			biFishing
		}

		public enum TRentalType
		{
			rtPartnership,
			rtCoOwnership,
			rtNotRental,
			rtRental
		}

		public enum TExpenseType
		{
			etGST,
			etHST,
			etNonEligible
		}

		/// <summary>
		/// Values follow declaration order, with btNA as 0, the enum default. Inserting a member
		/// earlier would renumber every later member.
		/// </summary>
		public enum TBusinessType
		{
			btNA,
			btRental,
			btOther,
			btBusiness,
			btProfessional,
			btCommission,
			btFarming,
			btFishing,
			btLimited1220,
			btLimited1221,
			btLimited1223,
			btLimited1225,
			btLimited1226,
			btLimited1227,
			btLimited1229
		}

		public enum TLeaseExpenseDailyMaximums
		{
			leBefore1997,
			leIn1997,
			leIn1998or1999,
			leIn2000,
			leIn2001
		}

		public enum TBusinessFormType
		{
			btT2125,
			btT2121,
			btT2042,
			btT1164,
			btT776,
			btGeneral
		}

		public enum TNISATableType
		{
			nttQualifying,
			nttNonQualifying,
			nttSDRM
		}

		/// <summary>
		/// Numeric values come from declaration order, so dtPeriod2 is 0 and dtPeriod1 is 1. Any
		/// stored or compared numbers depend on this order.
		/// </summary>
		public enum TBudgetPeriod
		{
			dtPeriod2,
			dtPeriod1,
			dtPeriod3,
			dtAll
		}

		/// <summary>
		/// The dtNotUsed entries hold their positions. Removing one would lower the value of every
		/// later member; for example, dtGrandparent would drop from 4 to 3.
		/// </summary>
		public enum TDependantType
		{
			dtUnknown,
			dtSon,
			dtDaughter,
			dtNotUsed2,
			dtGrandparent,
			dtGrandchild,
			dtBrother,
			dtSister,
			dtAunt,
			dtUncle,
			dtNephew,
			dtNiece,
			dtNotUsed,
			dtFather,
			dtMother,
			dtGrandFather,
			dtGrandMother,
			dtGreataunt,
			dtGreatuncle,
			dtSonInLaw,
			dtDaughterInLaw,
		}

		public enum TT5013BusinessCode
		{
			bcNone,
			bc126Rental,
			bc130Other,
			bc135Business,
			bc137Professional,
			bc139Commission,
			bc141Farming,
			bc143Fishing,
			bc1220LimitedPartnership,
			bc1221Farming,
			bc1223LimitedPartnership,
			bc1225LimitedPartnership,
			bc1226Rental,
			bc1227LimitedPartnership,
			bc1229LimitedPartnership
		}
	}
}

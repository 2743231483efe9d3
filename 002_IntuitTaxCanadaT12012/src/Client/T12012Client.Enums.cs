/*
 * Declares three enumerations nested in the partial T12012Client class, each with explicit integer
 * values starting at zero.
 */
using Intuit.Tax.Canada.T1.Client;
using ProFileTL.Client;

namespace Intuit.Tax.Canada.T12012.Client
{
    public partial class T12012Client : T1Client, IGPClient, IGPClientTaxConstants, IGPClient4, IGPClient2, IClientT1013Batch, IGPClientTP1XMLBuilder, IOnlineChanges
    {


        /// <summary>
        /// Values run without gaps from 0 to 14, so bcNone, at 0, is what an unassigned field of
        /// this type holds.
        /// </summary>
        public enum TT5013BusinessCode
        {
            bcNone = 0,
            bc126Rental = 1,
            bc130Other = 2,
            bc135Business = 3,
            bc137Professional = 4,
            bc139Commission = 5,
            bc141Farming = 6,
            bc143Fishing = 7,
            bc1220LimitedPartnership = 8,
            bc1221Farming = 9,
            bc1223LimitedPartnership = 10,
            bc1225LimitedPartnership = 11,
            bc1226Rental = 12,
            bc1227LimitedPartnership = 13,
            bc1229LimitedPartnership = 14
        };


        public enum TRL1StatementType
        {
            rlstBusiness = 0,
            rlstProfessional = 1,
            /// <summary>
            /// Being an alias with value 0, this cannot share a switch with a separate rlstBusiness
            /// case.
            /// </summary>
            rltStatement = rlstBusiness, // a plain statement (001 tests the type against 0)
        }

        /// <summary>
        /// With no "none" member, default(TRentalType) is rtPartnership, not rtNotRental.
        /// </summary>
        public enum TRentalType
        {
            rtPartnership = 0,
            rtCoOwnership = 1,
            rtNotRental = 2
        };


    }


}

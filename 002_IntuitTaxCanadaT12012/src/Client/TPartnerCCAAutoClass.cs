#region Using Directives

using Intuit.Tax.Engine;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Collections;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Canada.T1;
using ProFileTL;
using ProFileTL.FormSet;
using ProFileTL.Field;
using ProFileTL.Language;
using ProFileTL.Module;
using ProFileTL.Collection;
using ProFileTL.Client;

using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Province;

#endregion

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// T12011 T2125 PartnerCCAAuto field list
    /// </summary>
    public class TPartnerCCAAutoClass : FieldPlugIn
    {
        /// <summary>
        /// Get a list of string for a particular field
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <param name="ALanguageID">Language which we should get the string list into</param>
        /// <returns>internal stringlist</returns>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            T12012Client Client = (T12012Client)AGPClient;
            FLineList = new TLineList();
            int CommercialVehicles = 0;
            int LuxuryVehicles = 0;

            TExpandingGroup ExpandingGroup = null;
            // Only these four partner CCA groups are recognized. For any other group both counts
            // stay 0.
            if (AFieldCode.GroupID == Client.T2125PartnerCCAAuto.GroupID)
                ExpandingGroup = Client.T2125PartnerCCAAuto[AFieldCode.CopyNo];
            else if (AFieldCode.GroupID == Client.T2121PartnerCCAAuto.GroupID)
                ExpandingGroup = Client.T2121PartnerCCAAuto[AFieldCode.CopyNo];
            else if (AFieldCode.GroupID == Client.T2042PartnerCCAAuto.GroupID)
                ExpandingGroup = Client.T2042PartnerCCAAuto[AFieldCode.CopyNo];
            else if (AFieldCode.GroupID == Client.T1164PartnerCCAAuto.GroupID)
                ExpandingGroup = Client.T1164PartnerCCAAuto[AFieldCode.CopyNo];

            if (ExpandingGroup != null)
            {
                for (int i = 0; i < ExpandingGroup.GroupCount; i++)
                {
                    // The row being edited is skipped, so changing its own class is not blocked by
                    // itself. Class 10 rows block class 10 entirely, and class 10.1 is allowed
                    // while there are fewer than 3 such rows.
                    if (ExpandingGroup[i].R[0] == 10 && i != AFieldCode.SlipNo)
                        CommercialVehicles++;
                    else if (ExpandingGroup[i].R[0] == 10.1m && i != AFieldCode.SlipNo)
                        LuxuryVehicles++;
                }
            }

            // The list assigned on line 1145 is replaced by the one built here.
            FLineList = CommonAttachments.BuildT12011CCAList(new decimal[] { }, ALanguageID, true, CommercialVehicles == 0, LuxuryVehicles < 3);
            return FLineList;
        }

        /// <summary>
        /// Check if field has a string list
        /// </summary>
        /// <param name="AGPClient">pointer of instance the formset containing this field</param>
        /// <param name="AFieldCode">FieldCode</param>
        /// <returns>true if field has a string list</returns>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
        }
    }
}

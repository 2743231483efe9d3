using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Xunit;
using static Tests.T12011.Returns;

namespace Tests.T12012
{
    // Job: carry-forward of a 2011 return made and calculated by T12011 into a new 2012 file (T12012Module).
    public class CarryForwardTests
    {
        [Fact]
        public void Return2011CarriesIdentityDependantAndSlipPayer()
        {
            var lastYear = NewReturn(5, 52000m);                                        // Ontario, born 17 May 1970 (25705)
            var c = (T12011Client)lastYear.GPClient;
            TSingleGroup child = c.T1DependantTable.GetBlank();
            child.S[1] = "Leo"; child.SF[1] |= GlobalFieldFlagType.fAllUser;
            TSingleGroup slip = c.T4Table[0];
            slip.S[0] = "Maple Software Inc."; slip.SF[0] |= GlobalFieldFlagType.fAllUser;
            lastYear.Calculate();
            var n = (T12012Client)((TGPFile)new T12012Module().CarryForwardData(lastYear)).GPClient;
            // Identity comes from NewReturn; the dependant and slip payer come from the
            // user-flagged entries above.
            Assert.Equal(new[] { "046454286", "Anne", "Leo", "Maple Software Inc." }, new[] { n.T1Info.S[1], n.T1Info.S[3], n.T1DependantTable[0].S[1], n.T4Table[0].S[0] });
            // Province 5 passed to NewReturn comes back as B[11], while the slip's field 1 arrives
            // as 0.
            Assert.Equal(new[] { 25705m, 5m, 0m }, new[] { n.T1Info.R[3], n.T1Info.B[11], n.T4Table[0][1] });
        }

        [Fact]
        public void FarmPartnerClass8IsTakenFromTheSameStatementWhenAnEarlierOneIsDropped()
        {
            var lastYear = NewReturn(5, 52000m);
            var c = (T12011Client)lastYear.GPClient;
            c.T1164[c.T1164.AddCombination(FieldFlags.None)].B[1] = 2;                  // deleted: not carried
            c.T1164[c.T1164.AddCombination(FieldFlags.None)][13] = 30000m;              // carried, as this year's first
            // The class 8 group sits at index 1, beside the second statement.
            c.T1164PartnerCCAClass8[1].GroupCount = 1;
            c.T1164PartnerCCAClass8[1][0][9] = 5000m;                                   // partner class 8 closing UCC
            var n = (T12012Client)((TGPFile)new T12012Module().CarryForwardData(lastYear)).GPClient;
            // With the first statement dropped, both collections shrink to one entry at index 0.
            Assert.Equal(new[] { 1, 1 }, new[] { n.T1164.CopyCount, n.T1164PartnerCCAClass8[0].GroupCount });
            // Closing field 9 (5000) reappears as field 1 of this year's group.
            Assert.Equal(5000m, n.T1164PartnerCCAClass8[0][0][1]);
        }
    }
}

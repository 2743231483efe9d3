using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Canada.T12012.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using ProFileTL.Field;
using Xunit;

namespace Tests.T12012
{
    // Job: carry-forward of a 2011 return made and calculated by T12011 into a new 2012 file (T12012Module).
    public class CarryForwardTests
    {
        [Fact]
        public void Return2011CarriesIdentityDependantAndSlipPayer()
        {
            var lastYear = (TGPFile)new T12011Module().CreateGPFile(false, false);
            var c = (T12011Client)lastYear.GPClient;
            c.T1Info.S[1] = "046454286"; c.T1Info.SF[1] |= GlobalFieldFlagType.fAllUser;
            c.T1Info.S[3] = "Anne"; c.T1Info.SF[3] |= GlobalFieldFlagType.fAllUser;
            c.T1Info.R[3] = 25705m; c.T1Info.RF[3] |= GlobalFieldFlagType.fAllUser;     // birth date
            c.T1Info.B[11] = 5; c.T1Info.BF[11] |= GlobalFieldFlagType.fAllUser;        // Ontario
            TSingleGroup child = c.T1DependantTable.GetBlank();
            child.S[1] = "Leo"; child.SF[1] |= GlobalFieldFlagType.fAllUser;
            TSingleGroup slip = c.T4Table.GetBlank();
            slip.S[0] = "Maple Software Inc."; slip.SF[0] |= GlobalFieldFlagType.fAllUser;
            slip.R[1] = 52000m; slip.RF[1] |= GlobalFieldFlagType.fAllUser;
            lastYear.Calculate();
            var n = (T12012Client)((TGPFile)new T12012Module().CarryForwardData(lastYear)).GPClient;
            Assert.Equal(new[] { "046454286", "Anne", "Leo", "Maple Software Inc." }, new[] { n.T1Info.S[1], n.T1Info.S[3], n.T1DependantTable[0].S[1], n.T4Table[0].S[0] });
            Assert.Equal(new[] { 25705m, 5m, 0m }, new[] { n.T1Info.R[3], n.T1Info.B[11], n.T4Table[0][1] });
        }
    }
}

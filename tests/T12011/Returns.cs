using System;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T12011.File;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.Engine.File;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL.Field;

namespace Tests.T12011
{
    // The 2011 tests' returns, as the host makes them: the module (licence checks on) makes the file, the editor
    // enters the fields (flagged as the user's).
    internal static class Returns
    {
        // A resident of the province all year (SIN, first name, birth date 1970, T1Info B11; the mailing province S9
        // where given) with one T4 of the province (B0): box 14 income (1) and, where given, CPP (2), EI (4) and the
        // tax deducted (6).
        internal static TGPFile NewReturn(byte province, decimal income, decimal taxDeducted = 0m, decimal cpp = 0m, decimal ei = 0m,
            string mailingProvince = null)
        {
            var file = (TGPFile)new T12011Module().CreateGPFile(false, false);
            var c = (T12011Client)file.GPClient;
            Enter(c.T1Info, 1, "046454286");                                              // SIN
            Enter(c.T1Info, 3, "Anne");                                                   // first name
            Enter(c.T1Info, 3, new TDateTime(new DateTime(1970, 5, 17)));                 // birth date
            Enter(c.T1Info, 11, province);
            if (mailingProvince != null)
                Enter(c.T1Info, 9, mailingProvince);
            TSingleGroup slip = c.T4Table.GetBlank();
            Enter(slip, 0, province);                                                     // province of employment
            foreach (var (box, amount) in new[] { (1, income), (2, cpp), (4, ei), (6, taxDeducted) })
                if (amount != 0) Enter(slip, box, amount);
            return file;
        }

        internal static void Enter(TSingleGroup g, int i, decimal v) { g.R[i] = v; g.RF[i] |= GlobalFieldFlagType.fAllUser; }
        internal static void Enter(TSingleGroup g, int i, byte v) { g.B[i] = v; g.BF[i] |= GlobalFieldFlagType.fAllUser; }
        internal static void Enter(TSingleGroup g, int i, string v) { g.S[i] = v; g.SF[i] |= GlobalFieldFlagType.fAllUser; }

        // Calculated as the host does (the TP1 skipped: no licence), then from behind the check in Quebec mode
        // (TP1Calc B2 = 2): T1Calculate's passes after setup, in its order.
        internal static T12011Client CalculateTP1(TGPFile file)
        {
            var c = (T12011Client)file.GPClient;
            file.Calculate();
            c.TP1Calc.B[2] = 2;
            foreach (uint pass in new uint[] { 2, 4, 8, 16 })
                T12011Client.T1Calculate((T12011File)file, pass, file.FamilyFileList(ProFileTL.File.FamilyFileOrder.ffoDescending), true);
            return c;
        }
    }
}

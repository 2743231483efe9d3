/*
 * Writes farming data from a T12011Client into TP1 e-file XML, one block for each qualifying copy.
 * BuildTP1Farming walks the TP1Farming copies and reads, at the same index, the matching copy of
 * the T2042, TP1FarmingOwners, TP1FarmingClient and T2042CCASummary collections. A copy is skipped
 * unless both of its checks pass. Each kept copy adds a numbered "Federales" element under a
 * shared "Donnees_Financieres_Choisies" element, with a nested "Informations_financieres" element
 * of currency amounts. The method returns the last number it used, so the caller can carry
 * numbering into later builders. Two small static converters sit alongside it.
 */
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12011.EFile;

public partial class TP1EFileBuilder : IEFileBuilder
{
    #region private methods
    #region group converters
    /// <summary>
    /// Returns true only when groupId is below the group's GroupCount and that copy's B[0] is zero.
    /// The &amp;&amp; evaluates the bounds check first, so an out-of-range id gives false without
    /// indexing the group. The cast assumes the entry is a TSingleGroup.
    /// </summary>
    private static bool GetTP80ClassConditon(TExpandingGroup group, int groupId)
    {
        return groupId < group.GroupCount && ((TSingleGroup)group[groupId]).B[0] == 0;
    }

    /// <summary>
    /// Maps a code with a fixed switch: 2 gives 6, 3 gives 3, and any other value, including 0 or a
    /// negative, gives 2.
    /// </summary>
    private static int GetBusinessType(int value)
    {
        switch (value)
        {
            case 2:
                return 6;
            case 3:
                return 3;
            default:
                return 2;
        }
    }
    #endregion
    #region start of group procedures
    /// <summary>
    /// startIndex is the last number already used. For example, startIndex 4 with three copies
    /// where the second is skipped gives blocks numbered 5 and 6 and returns 6. If no copy
    /// qualifies, startIndex comes back unchanged.
    /// </summary>
    private static int BuildTP1Farming(T12011Client t1Client, XElement @return, int startIndex)
    {
        TMultiSingle t2042 = t1Client.T2042;
        TMultiSingle tP1Farming = t1Client.TP1Farming;
        TMultiSingle tP1FarmingClient = t1Client.TP1FarmingClient;
        TMultiSingle t2042CCASummary = t1Client.T2042CCASummary;
        TMultiExpanding tP1FarmingOwners = t1Client.TP1FarmingOwners;

        int currentIndex = startIndex;
        // Only TP1Farming sets the loop bound, so every other collection read below must hold at
        // least as many copies, because each is indexed with the same i.
        for (int i = 0; i < tP1Farming.CopyCount; i++)
        {
            TSingleGroup tF = tP1Farming[i];
            TSingleGroup t2 = t2042[i];
            TExpandingGroup tO = tP1FarmingOwners[i];
            TSingleGroup tC = tP1FarmingClient[i];
            TSingleGroup tD = t2042CCASummary[i];

            // Skips the copy when the first owner entry's R[0] is zero or negative. Reading tO[0]
            // needs the owners group to hold at least one entry.
            if (((TSingleGroup)tO[0]).R[0] <= 0)
                continue;

            if (tF.B[4] <= 0)
                continue;

            // Incremented only after both checks pass, so the numbers of emitted blocks stay
            // consecutive even when copies are skipped.
            currentIndex++;

            // Reuses the container if an earlier copy or another builder already added it, and
            // creates it only when it is absent, so all blocks share one parent.
            var prefillData = @return.Element("Donnees_Financieres_Choisies") ?? @return.AddElement(new XElement("Donnees_Financieres_Choisies"));
            // Each kept copy gets its own Federales element. The fields below are written into it,
            // not into the shared container.
            var distinctData = prefillData.AddElement(new XElement("Federales"));

            // Records this block's sequence number, the value that is also returned to the caller
            // at the end.
            distinctData.AddNumberValue("DF9002", currentIndex, required: true);
            distinctData.AddNumberValue("DF9006", 5, required: true);
            distinctData.AddStringValue("DF9007", tF.S[8], required: true);
            distinctData.AddStringValue("DF9008", tF.S[3], required: true);
            distinctData.AddStringValue("DF9009", tF.S[4], required: true);
            distinctData.AddStringValue("DF900A", tF.S[5], required: true);
            distinctData.AddStringValue("DF900B", tF.S[15], required: true);
            // Removes spaces and hyphens before writing, so formatted input such as "12 34-5" is
            // written as "12345".
            distinctData.AddStringValue("DF9010", StrUtil.StripSpacesAndHyphens(tF.S[6]), required: true);
            distinctData.AddDateValue("DF9011", tF.R[1], required: true);
            distinctData.AddDateValue("DF9012", tF.R[2], required: true);
            // Falls back to 2 when B[2] is zero. For example, B[2] = 0 writes 2 and B[2] = 3
            // writes 3.
            distinctData.AddNumberValue("DF9015", tF.B[2] is not 0 ? tF.B[2] : 2, required: true);
            distinctData.AddStringValue("DF9016", t2.S[14], required: true);
            // Unlike the identifier fields around it, this is written without the required flag.
            // It is the same value tested at the skip check, so it is always positive here.
            distinctData.AddCurrencyValue("DF9017", ((TSingleGroup)tO[0]).R[0]);
            distinctData.AddStringValue("DF9018", EFileUtils.FormatTaxShelterNumber(tF.S[13]), required: true);
            distinctData.AddNumberValue("DF9019", tF.B[0], required: true);
            distinctData.AddStringValue("DF9020", FormatIdentificationNumber(tF.S[14]), required: true);

            // The amounts are nested one level below Federales rather than written next to the
            // identifier fields.
            var investmentInfo = distinctData.AddElement(new XElement("Informations_financieres"));
            // Tag order does not follow index order: DF9370 reads R[18] while DF9371 reads R[10].
            // Any change must keep each tag paired with its own index.
            investmentInfo.AddCurrencyValue("DF9370", tF.R[18]);
            investmentInfo.AddCurrencyValue("DF9371", tF.R[10]);
            investmentInfo.AddCurrencyValue("DF9372", tF.R[11]);
            investmentInfo.AddCurrencyValue("DF9373", tF.R[12]);
            investmentInfo.AddCurrencyValue("DF9374", tF.R[13]);
            investmentInfo.AddCurrencyValue("DF9375", tF.R[14]);
            investmentInfo.AddCurrencyValue("DF9376", tF.R[15]);
            investmentInfo.AddCurrencyValue("DF9377", tF.R[16]);
            investmentInfo.AddCurrencyValue("DF9378", tF.R[17]);
            investmentInfo.AddCurrencyValue("DF9420", tF.R[24]);
            investmentInfo.AddCurrencyValue("DF9421", tF.R[20]);
            investmentInfo.AddCurrencyValue("DF9422", tF.R[21]);
            investmentInfo.AddCurrencyValue("DF9423", tF.R[22]);
            investmentInfo.AddCurrencyValue("DF9424", tF.R[23]);
            investmentInfo.AddCurrencyValue("DF9425", tF.R[25]);
            investmentInfo.AddCurrencyValue("DF9426", tF.R[26]);
            investmentInfo.AddCurrencyValue("DF9470", tF.R[31]);
            investmentInfo.AddCurrencyValue("DF9471", tF.R[27]);
            investmentInfo.AddCurrencyValue("DF9472", tF.R[28]);
            investmentInfo.AddCurrencyValue("DF9473", tF.R[29]);
            investmentInfo.AddCurrencyValue("DF9474", tF.R[30]);
            investmentInfo.AddCurrencyValue("DF9476", tF.R[33]);
            investmentInfo.AddCurrencyValue("DF9477", tF.R[32]);
            investmentInfo.AddCurrencyValue("DF9520", tF.R[34]);
            investmentInfo.AddCurrencyValue("DF9540", tF.R[40]);
            investmentInfo.AddCurrencyValue("DF9541", tF.R[38]);
            investmentInfo.AddCurrencyValue("DF9542", tF.R[39]);
            investmentInfo.AddCurrencyValue("DF9570", tF.R[41]);
            investmentInfo.AddCurrencyValue("DF9600", tF.R[42]);
            investmentInfo.AddCurrencyValue("DF9601", tF.R[35]);
            investmentInfo.AddCurrencyValue("DF9604", tF.R[36]);
            investmentInfo.AddCurrencyValue("DF9605", tF.R[37]);
            investmentInfo.AddCurrencyValue("DF9659", tF.R[43]);
            investmentInfo.AddCurrencyValue("DF9661", tF.R[47]);
            investmentInfo.AddCurrencyValue("DF9662", tF.R[63]);
            investmentInfo.AddCurrencyValue("DF9663", tF.R[66]);
            investmentInfo.AddCurrencyValue("DF9664", tF.R[67]);
            investmentInfo.AddCurrencyValue("DF9711", tF.R[62]);
            investmentInfo.AddCurrencyValue("DF9712", tF.R[65]);
            investmentInfo.AddCurrencyValue("DF9713", tF.R[69]);
            investmentInfo.AddCurrencyValue("DF9760", tF.R[50]);
            investmentInfo.AddCurrencyValue("DF9764", tF.R[49]);
            investmentInfo.AddCurrencyValue("DF9790", tF.R[6]);
            investmentInfo.AddCurrencyValue("DF9795", tF.R[45]);
            investmentInfo.AddCurrencyValue("DF9796", tF.R[46]);
            investmentInfo.AddCurrencyValue("DF9797", tF.R[48]);
            investmentInfo.AddCurrencyValue("DF9798", tF.R[60]);
            investmentInfo.AddCurrencyValue("DF9799", tF.R[61]);
            investmentInfo.AddCurrencyValue("DF9802", tF.R[64]);
            investmentInfo.AddCurrencyValue("DF9803", tF.R[68]);
            investmentInfo.AddCurrencyValue("DF9804", tF.R[51]);
            investmentInfo.AddCurrencyValue("DF9805", tF.R[52]);
            investmentInfo.AddCurrencyValue("DF9808", tF.R[54]);
            investmentInfo.AddCurrencyValue("DF9809", tF.R[55]);
            investmentInfo.AddCurrencyValue("DF9810", tF.R[56]);
            investmentInfo.AddCurrencyValue("DF9811", tF.R[57]);
            investmentInfo.AddCurrencyValue("DF9814", tF.R[58]);
            investmentInfo.AddCurrencyValue("DF9819", tF.R[124]);
            investmentInfo.AddCurrencyValue("DF9820", tF.R[59]);
            investmentInfo.AddCurrencyValue("DF9898", tF.R[75]);
            investmentInfo.AddCurrencyValue("DF9899", tF.R[76]);
            // From here through DF9930, the amounts come from tD, the T2042CCASummary copy at the
            // same index, rather than from tF.
            investmentInfo.AddCurrencyValue("DF9923", tD.R[15]);
            investmentInfo.AddCurrencyValue("DF9924", tD.R[16]);
            investmentInfo.AddCurrencyValue("DF9925", tD.R[11]);
            investmentInfo.AddCurrencyValue("DF9926", tD.R[13]);
            investmentInfo.AddCurrencyValue("DF9927", tD.R[12]);
            investmentInfo.AddCurrencyValue("DF9928", tD.R[14]);
            investmentInfo.AddCurrencyValue("DF9929", tD.R[17]);
            investmentInfo.AddCurrencyValue("DF9930", tD.R[18]);
            // The source returns to tF, the TP1Farming copy, for these amounts.
            investmentInfo.AddCurrencyValue("DF9931", tF.R[103]);
            investmentInfo.AddCurrencyValue("DF9932", tF.R[104]);
            investmentInfo.AddCurrencyValue("DF9933", tF.R[105]);
            investmentInfo.AddCurrencyValue("DF9935", tF.R[74]);
            investmentInfo.AddCurrencyValue("DF9936", tF.R[44]);
            investmentInfo.AddCurrencyValue("DF9937", tF.R[71]);
            investmentInfo.AddCurrencyValue("DF9938", tF.R[70]);
            investmentInfo.AddCurrencyValue("DF9941", tF.R[77]);
            investmentInfo.AddCurrencyValue("DF9942", tF.R[78]);
            // The last four amounts come from tC, the TP1FarmingClient copy at the same index.
            investmentInfo.AddCurrencyValue("DF9943", tC.R[12]);
            investmentInfo.AddCurrencyValue("DF9945", tC.R[14]);
            investmentInfo.AddCurrencyValue("DF9946", tC.R[16]);
            investmentInfo.AddCurrencyValue("DF9974", tC.R[10]);
        }
        // Returning the last number used lets the next builder continue the sequence. When every
        // copy is skipped, the value returned is startIndex itself.
        return currentIndex;
    }
    #endregion
    #endregion
}

/*
 * Builds the choices of income-form copies that the auto-allocation copy picked by the field's
 * CopyNo can link to. Five loops walk T2125, T2121, T2042, T1164 and T776 in that order. Each loop
 * keeps a copy only when its owner table has a first row with a positive R[0] and the copy has no
 * link yet to this auto-allocation group. Labels carry the form name and a 1-based copy number.
 */
using ProFileTL.Evaluator;
using Intuit.Tax.Engine.Group;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client;

public class TT1BusinessAutoAllocation : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    FLineList = new TLineList();

    // The list is tagged with the client's own language ID, not the ALanguageID passed in.
    FLineList.LanguageID = AGPClient.GPLanguageSet.LanguageID;

    TExpandingGroup AutoAllocation;
    var Client = (T12011Client)AGPClient;

    AutoAllocation = Client.AutoAllocationBusiness[AFieldCode.CopyNo];

    for (int T2125Count = 0; T2125Count < Client.T2125.CopyCount; T2125Count++) {
      // The GroupCount test runs first and short-circuits, so owner row [0] is read only when it
      // exists. The link test means a copy already tied to this allocation drops out of the list.
      if ((Client.T2125Owners[T2125Count].GroupCount > 0) && (Client.T2125Owners[T2125Count][0].R[0] > 0) &&
          Client.T2125[T2125Count].FindLinkSingle(AutoAllocation) == null) {
        // The third T2125 copy with S[3] "Shop" becomes "T2125#3:Shop". Trim drops trailing spaces
        // when S[3] ends in blanks.
        FLineList.Add(string.Format("T2125#{0}:{1}", T2125Count + 1, Client.T2125[T2125Count].S[3]).Trim());
      }
    }

    for (int T2121Count = 0; T2121Count < Client.T2121.CopyCount; T2121Count++) {
      if ((Client.T2121Owners[T2121Count].GroupCount > 0) && (Client.T2121Owners[T2121Count][0].R[0] > 0) &&
          Client.T2121[T2121Count].FindLinkSingle(AutoAllocation) == null) {
        FLineList.Add(string.Format("T2121#{0}:{1}", T2121Count + 1, Client.T2121[T2121Count].S[3]).Trim());
      }
    }

    for (int T2042Count = 0; T2042Count < Client.T2042.CopyCount; T2042Count++) {
      if ((Client.T2042Owners[T2042Count].GroupCount > 0) && (Client.T2042Owners[T2042Count][0].R[0] > 0) &&
          Client.T2042[T2042Count].FindLinkSingle(AutoAllocation) == null) {
        FLineList.Add(string.Format("T2042#{0}:{1}", T2042Count + 1, Client.T2042[T2042Count].S[3]).Trim());
      }
    }

    for (int T1164Count = 0; T1164Count < Client.T1164.CopyCount; T1164Count++) {
      if ((Client.T1164Owners[T1164Count].GroupCount > 0) && (Client.T1164Owners[T1164Count][0].R[0] > 0) &&
          Client.T1164[T1164Count].FindLinkSingle(AutoAllocation) == null) {
        // T1164 copies are labelled "T1163-T1273" and take their text from S[1], not S[3].
        FLineList.Add(string.Format("T1163-T1273#{0}:{1}", T1164Count + 1, Client.T1164[T1164Count].S[1]).Trim());
      }
    }

    for (int T776Count = 0; T776Count < Client.T776.CopyCount; T776Count++) {
      if ((Client.T776Owners[T776Count].GroupCount > 0) && (Client.T776Owners[T776Count][0].R[0] > 0) &&
          Client.T776[T776Count].FindLinkSingle(AutoAllocation) == null) {
        // T776 copies take their text from the first row of their income table. With no rows the
        // label ends at the colon, as in "T776#2:".
        if (Client.T776IncomeTable[T776Count].GroupCount > 0) {
          FLineList.Add(string.Format("T776#{0}:{1}", T776Count + 1, Client.T776IncomeTable[T776Count][0].S[0]).Trim());
        }
        else {
          FLineList.Add(string.Format("T776#{0}:", T776Count + 1).Trim());
        }
      }
    }
    return FLineList;
  }
}

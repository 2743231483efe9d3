/*
 * Lists the dependants who can still be added to the other-dependants medical table. Each
 * T1DependantTable row is tested for type and age. It is then skipped if it already has a link
 * into T1MedicalTableDependantsOther, so no dependant is offered twice.
 */
using ProFileTL.Evaluator;
using Intuit.Tax.Engine.Client;
using ProFileTL.Client;
using ProFileTL.Collection;
using ProFileTL.Field;
using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.Client;

public class TMedicalDependantsOther : FieldPlugIn {
  // IGPArgumentGetStringList
  public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode) {
    return true;
  }

  // IGPArgumentGetStringList
  public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID) {
    FLineList = new TLineList();
    var Client = (T12011Client)AGPClient;

    // The test reads as (type 1 or 2 and not under 18 at the tax-year end) or any other type,
    // because && binds tighter than ||. A type 1 dependant aged 17 is left out, while a type 3
    // dependant of any age is kept.
    for (var DependantCount = 0; DependantCount < Client.T1DependantTable.GroupCount; DependantCount++) {
      // p_if (_ LCAsDependant,1,ESPouse_,_,_ LCAsDependant,1,ESCommonLaw_)__
      // (Not p_underAge(Y1.Subj.Client.Year.State_.EndOfTax,_ Dependants._,_ LCDateOfBirth_,_ 18_))_
      // ! (_ LCAsDependant,1,ESPouse_,_,_ LCAsDependant,1,ESCommonLaw_)_
      if (((Client.T1DependantTable[DependantCount].B[1] == 1) || (Client.T1DependantTable[DependantCount].B[1] == 2)) &&
          !MathUtil.UnderAge(T12011Client.TaxConstants.EndOfTaxYear, Client.T1DependantTable[DependantCount].R[1], 18) ||
          ((Client.T1DependantTable[DependantCount].B[1] != 1) && (Client.T1DependantTable[DependantCount].B[1] != 2))) {
        if (Client.T1DependantTable[DependantCount].FindLinkSingle(Client.T1MedicalTableDependantsOther) == null) {
          // S[1] and S[2] are joined by one space and trimmed, so an empty part leaves no stray
          // space at either end.
          FLineList.Add((Client.T1DependantTable[DependantCount].S[1] + " " + Client.T1DependantTable[DependantCount].S[2]).Trim());
        }
      }
    }
    return FLineList;
  }
}

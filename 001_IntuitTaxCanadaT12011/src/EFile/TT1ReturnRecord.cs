/*
 * Holds the fields of one T1 return record for electronic filing, plus a free-form list of
 * line-number and value items and a list of ISFDRecord entries. InitRec resets the record: it
 * calls the base reset, creates both lists through Allocate and sets defaults. The free-form list
 * exists only after that, so InitRec must run before any Add method or FreeItem touches it. The
 * Add helpers turn amounts into text with FreeFormDecimalToString. The AsChar and AsString
 * properties render byte and province fields as the single characters or abbreviations the record
 * uses, and CorrectLength reports the expected length of 1753.
 */
using System;
using System.Collections.Generic;
using Intuit.Tax.Canada.T12011.EFile.XML.T1;
using Intuit.Tax.ProfileSupport.Misc;
using Intuit.Tax.ProfileSupport.Province;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{

public class TT1ReturnRecord : TEFileBaseRecord, IT1ReturnRecord
 {
  /// <summary>
  /// Returned by CorrectLength as the expected length of this record type.
  /// </summary>
  const int T1RecordLength = 1753;
  private string _DCN;
  public string DCN
  {
   get { return _DCN; }
   // Right-pads with '0' to 13 characters, so "12345" becomes "1234500000000". A value already 13
   // characters or longer is kept as is, and null stays null.
   set
   {
    _DCN = value;
    if (_DCN != null)
     _DCN = _DCN.PadRight(13, '0');
   }
  }

  public bool IsBatch { get; set; }
  public string PreparerPassword { get; set; }
  public string DiscounterNumber { get; set; }
  public string SIN { get; set; }
  public TDateTime BirthDate { get; set; }
  public T1Province ProvOfResidence { get; set; }
  public T1Province TaxingProvince { get; set; }
  public byte MaritalStatus { get; set; }
  public string SpousesSIN { get; set; }
  public string SpousesName { get; set; }
  public string InspectionReportNumber { get; set; }
  public string FirstNameAndInitial { get; set; }
  public string LastName { get; set; }
  public string AddressCareOf { get; set; }
  public string PresentAddress { get; set; }
  public string City { get; set; }
  public T1Province Province { get; set; }
  public string PostalCode { get; set; }
  public string AreaCode { get; set; }
  public string PhoneNumber { get; set; }
  public byte NameChanged { get; set; }
  public byte DeceasedDate { get; set; }
  public TDateTime DeceasedDateOfDeath { get; set; }
  public byte PreBankrupt { get; set; }
  public decimal UniversalChildCareBenefit { get; set; }
  public decimal UniversalChildCareBenefitRepayment { get; set; }
  public byte UseAlternateAddress { get; set; }
  public byte Language { get; set; }
  public byte ElectionsCanadaCanadianCitizenIdentifier { get; set; }
  public byte FirstNationsClient { get; set; }
  public byte LabradorInuitLandsResident { get; set; }
  public byte ApplyingForGSTCredit { get; set; }
  public decimal SpousesNetIncome { get; set; }
  public decimal PostBankruptNetIncome { get; set; }
  public decimal PostBankruptAdjustedNetIncome { get; set; }
  public byte NumberOfSFDs { get; set; }
  public short DeveloperCode { get; set; }
  public string SoftwareCodeExtension { get; set; }
  public TDateTime SoftwareReleaseDate { get; set; }
  public string RevCanUse { get; set; }
  public byte FilingDeadlineSelfEmplSpouse { get; set; }
  public int AllowTaxPreparerContact { get; set; }
  public TDateTime TaxPreparerAuthorizationExpiryDate { get; set; }
  public byte NationalElectorRegistry { get; set; }
  public int FirstNationsID { get; set; }
  public int NWTFirstNationsID { get; set; }
  public byte PreAssessmentContactCode { get; set; }
  public byte PostAssessmentContactCode { get; set; }

  /// <summary>
  /// Creates fresh lists, so calling it again drops any SFD records or free-form items added
  /// earlier.
  /// </summary>
  private void Allocate()
  {
   SFDRecordArray = new List<ISFDRecord>();
   _fFreeFormColl = new List<IFreeFormCollectionItem>();
  }

  public T1Province ProvOfResidenceIfDifferentFromMailingAddress { get; set; }
  public bool GenerateFreeFormCollection { get; set; }

  private List<IFreeFormCollectionItem> _fFreeFormColl;

  public List<IFreeFormCollectionItem> FreeFormColl => _fFreeFormColl;

  public List<ISFDRecord> SFDRecordArray { get; set; }

  /// <summary>
  /// Removes by the list's equality check; an item that is not in the list leaves it unchanged.
  /// </summary>
  public void FreeItem(TFreeFormCollectionItem item)
  {
   _fFreeFormColl.Remove(item);
  }

  public override void InitRec()
  {
   base.InitRec();
   Allocate();
   RecordType = 2;
   DeveloperCode = 80;
   SoftwareCodeExtension = "F";
   SoftwareReleaseDate = EFileUtils.ReleaseDate;
   // Text fields start as empty strings rather than null, so code reading them can call string
   // methods without null checks.
   SpousesName = "";
   FirstNameAndInitial = "";
   LastName = "";
   AddressCareOf = "";
   PresentAddress = "";
   City = "";
   PostalCode = "";
   SoftwareCodeExtension = "";
   RevCanUse = "";
   GenerateFreeFormCollection = false;
  }

  public virtual void Add(string aLineNum, string aValue, bool aMoney)
  {
   _fFreeFormColl.Add(new TFreeFormCollectionItem
   {
    linenum = aLineNum,
    Value = aValue,
    Money = aMoney
   });
  }

  /// <summary>
  /// Scales dollars to cents before conversion: 12.345 becomes 1234.5 and is written as "1234", and
  /// -12.34 becomes "&amp;1234". The line number is written without padding, the item is marked as
  /// money, and the result is always true.
  /// </summary>
  public bool AddFreeFormDollar(int lineNum, decimal amount)
  {
   var Value = FreeFormDecimalToString(amount * 100.0m);

   _fFreeFormColl.Add(new TFreeFormCollectionItem
   {
    linenum = lineNum.ToString(),
    Value = Value,
    Money = true
   });
   return true;
  }

  /// <summary>
  /// Unlike AddFreeFormDollar, the amount is not scaled, only truncated, so 7.9 gives "7". The
  /// money flag defaults to true, and the result is always true.
  /// </summary>
  public bool AddFreeFormNumber(int lineNum, decimal amount, bool money = true)
  {
   var Value = FreeFormDecimalToString(amount);

   _fFreeFormColl.Add(new TFreeFormCollectionItem
   {
    linenum = lineNum.ToString(),
    Value = Value,
    Money = money
   });
   return true;
  }

  public bool AddFreeFormString(int lineNum, string value)
  {
   // The line number goes through StrUtil.IPadZero with 3, unlike the numeric helpers, which use
   // plain ToString; this item is never marked as money.
   _fFreeFormColl.Add(new TFreeFormCollectionItem(StrUtil.IPadZero(lineNum, 3), value, false));
   return true;
  }

  /// <summary>
  /// Negative amounts get a "&amp;" prefix instead of a minus sign. The fraction is dropped toward
  /// zero, so -0.5 gives "&amp;0" and 0.999 gives "0".
  /// </summary>
  private static string FreeFormDecimalToString(decimal amount)
  {
   return (amount < 0 ? "&" : "") + Math.Truncate(Math.Abs(amount)).ToString("F0");
  }

  public override int CorrectLength() => T1RecordLength;

  /// <summary>
  /// Takes only the first character of the decimal text, so a value of 12 yields '1'; the other
  /// AsChar properties below follow the same rule.
  /// </summary>
  public char ApplyingForGSTCreditAsChar => ApplyingForGSTCredit.ToString()[0];

  public char LanguageAsChar => Language.ToString()[0];

  public char ElectionsCanadaCanadianCitizenIdentifierAsChar =>
   ElectionsCanadaCanadianCitizenIdentifier.ToString()[0];

  public char MaritalStatusAsChar => MaritalStatus.ToString()[0];

  public string NationalElectorRegistryAsString => NationalElectorRegistry.ToString();

  public char PreBankruptAsChar => PreBankrupt.ToString()[0];

  /// <summary>
  /// Indexes the abbreviation table by the enum's integer value; a value outside the table throws.
  /// </summary>
  public string ProvinceAsString => T1ProvinceConst.ProvinceAbbreviations[(int) Province];

  public string ProvOfResidenceAsString
   => T1ProvinceConst.ProvinceAbbreviations[(int) ProvOfResidence];

  public string ProvOfResidenceIfDifferentFromMailingAddressAsString
  {
   get
   {
    // NoProvince maps to an empty string instead of a table lookup. The setter parses text back
    // through EFileUtils.GetProvinceFromString.
    return ProvOfResidenceIfDifferentFromMailingAddress != T1Province.NoProvince
     ? T1ProvinceConst.ProvinceAbbreviations[(int) ProvOfResidenceIfDifferentFromMailingAddress]
     : "";
   }
   set => ProvOfResidenceIfDifferentFromMailingAddress = EFileUtils.GetProvinceFromString(value);
  }

  public string TaxingProvinceAsString => T1ProvinceConst.ProvinceAbbreviations[(int) TaxingProvince];

  public string UseAlternateAddressAsString => UseAlternateAddress.ToString();

  public char FilingDeadlineSelfEmplSpouseAsChar => FilingDeadlineSelfEmplSpouse.ToString()[0];
 }
}

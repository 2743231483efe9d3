/*
 * Holds the fields of one T1 return record, whose fixed length is 1753, together with a list of
 * SFD records and a list of free-form line items. InitRec must run before anything is added to
 * either list: it runs the base initialisation, then Allocate creates both lists, then it sets the
 * record type, the developer code, the release date and empty text fields. Each Add method appends
 * one TFreeFormCollectionItem holding a line number, a text value and a money flag, and FreeItem
 * removes one. The AsChar and AsString properties turn byte codes and provinces into single
 * characters or abbreviations.
 */
namespace Intuit.Tax.Canada.T12012.EFile
{
  using System;
  using System.Collections.Generic;
  using ProFileTL.EFILE;
  using ProfileSupport.Misc;
  using ProfileSupport.Province;
  using ProfileSupport.Util;
  using T12011.EFile;

  public class TT1ReturnRecord : TEFileBaseRecord, IT1ReturnRecord2, IT1ReturnRecord
  {
    private const int T1RecordLength = 1753;

    /// <summary>
    /// Backing field for DCN. Its setter keeps it either null or at least 13 characters long.
    /// </summary>
    private string _DCN;
    private List<IFreeFormCollectionItem> _fFreeFormColl;

    public string DCN
    {
      get
      {
        return _DCN;
      }
      set
      {
        _DCN = value;

        if (_DCN != null)
        {
          // Right-pads with zeros to 13 characters, so "12345" becomes "1234500000000". A longer
          // value is kept unchanged.
          _DCN = _DCN.PadRight(13, '0');
        }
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

    public byte HomeAddressSameAsMailingAddressIndicator { get; set; }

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

    public byte FirstNationsIndicator { get; set; }

    public int NWTFirstNationsID { get; set; }

    public byte PreAssessmentContactCode { get; set; }

    public byte PostAssessmentContactCode { get; set; }

    public T1Province ProvOfResidenceIfDifferentFromMailingAddress { get; set; }

    public TDateTime ProvinceOfResidenceEffectiveDate { get; set; }

    public bool GenerateFreeFormCollection { get; set; }

    /// <summary>
    ///   Collection des Freeform
    ///   Readonly, utiliser 'Add' pour ajouter un item et 'FreeItem' pour le retirer
    /// </summary>
    public List<IFreeFormCollectionItem> FreeFormColl
    {
      get
      {
        return _fFreeFormColl;
      }
    }

    public List<ISFDRecord> SFDRecordArray { get; set; }

    #region private

    /// <summary>
    /// Replaces both lists with empty ones. Until InitRec calls this, FreeFormColl and
    /// SFDRecordArray are null and every Add method throws. Calling InitRec again throws away any
    /// items already added.
    /// </summary>
    private void Allocate()
    {
      SFDRecordArray = new List<ISFDRecord>();
      _fFreeFormColl = new List<IFreeFormCollectionItem>();
    }

    /// <summary>
    /// List.Remove takes out only the first item equal to the argument. If no item matches, the
    /// list is left unchanged.
    /// </summary>
    public void FreeItem(TFreeFormCollectionItem item)
    {
      _fFreeFormColl.Remove(item);
    }

    #endregion

    public override void InitRec()
    {
      base.InitRec();
      // Allocate must run before the field defaults below, and before any free-form item is added.
      Allocate();

      RecordType = 2; //Identification
      DeveloperCode = 80;
      SoftwareCodeExtension = "F"; //French
      SoftwareReleaseDate = EFileUtils.ReleaseDate;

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
      TFreeFormCollectionItem ff = new TFreeFormCollectionItem();
      ff.linenum = aLineNum;
      ff.Value = aValue;
      ff.Money = aMoney;
      _fFreeFormColl.Add(ff);
    }

    /// <summary>
    /// Converts dollars to whole cents before formatting. For example, -12.345 becomes -1234.5, is
    /// truncated to 1234 and is stored as "&amp;1234", with Money set to true.
    /// </summary>
    public bool AddFreeFormDollar(int lineNum, decimal amount)
    {
      //change to cents
      string value = FreeFormDecimalToString(amount * 100m);

      TFreeFormCollectionItem ff = new TFreeFormCollectionItem();
      ff.linenum = lineNum.ToString();
      ff.Value = value;
      ff.Money = true;
      _fFreeFormColl.Add(ff);
      return true;
    }

    /// <summary>
    /// Formats the amount as it is, without scaling it to cents. The caller chooses the money flag,
    /// which defaults to true.
    /// </summary>
    public bool AddFreeFormNumber(int lineNum, decimal amount, bool money = true)
    {
      string value = FreeFormDecimalToString(amount);

      TFreeFormCollectionItem ff = new TFreeFormCollectionItem();
      ff.linenum = lineNum.ToString();
      ff.Value = value;
      ff.Money = money;
      _fFreeFormColl.Add(ff);
      return true;
    }

    public bool AddFreeFormString(int lineNum, string value)
    {
      // Only this method passes the line number through StrUtil.IPadZero with width 3; the others
      // use plain ToString. The item is never marked as money.
      _fFreeFormColl.Add(new TFreeFormCollectionItem(StrUtil.IPadZero(lineNum, 3), value, false));
      return true;
    }

    //dollar sign changes to have the negative sign first.
    private static string FreeFormDecimalToString(decimal amount)
    {
      // Truncates toward zero and drops any fraction: 7.99 gives "7". For a negative amount, "&"
      // is put before the digits of the absolute value, so -7.99 gives "&7".
      return (amount < 0 ? "&" : "") + Math.Truncate(Math.Abs(amount)).ToString("F0");
    }

    public override int CorrectLength()
    {
      return T1RecordLength;
    }

    /// <summary>
    /// Takes only the first character of the decimal text. Values 0 to 9 map to their own digit,
    /// but 12 would give '1'.
    /// </summary>
    public char ApplyingForGSTCreditAsChar { get { return ApplyingForGSTCredit.ToString()[0]; } }

    public char LanguageAsChar { get { return Language.ToString()[0]; } }

    public char ElectionsCanadaCanadianCitizenIdentifierAsChar { get { return ElectionsCanadaCanadianCitizenIdentifier.ToString()[0]; } }

    public char MaritalStatusAsChar { get { return MaritalStatus.ToString()[0]; } }

    public string NationalElectorRegistryAsString { get { return NationalElectorRegistry.ToString(); } }

    public char PreBankruptAsChar { get { return PreBankrupt.ToString()[0]; } }

    /// <summary>
    /// Uses the enum's integer value as an index into ProvinceAbbreviations. The province lookups
    /// below work the same way.
    /// </summary>
    public string ProvinceAsString { get { return T1ProvinceConst.ProvinceAbbreviations[(int)Province]; } }

    public string ProvOfResidenceAsString { get { return T1ProvinceConst.ProvinceAbbreviations[(int)ProvOfResidence]; } }

    public string ProvOfResidenceIfDifferentFromMailingAddressAsString
    {
      // Returns an empty string for NoProvince instead of looking it up. The setter converts the
      // text back through EFileUtils.GetProvinceFromString.
      get { return ProvOfResidenceIfDifferentFromMailingAddress != T1Province.NoProvince ? T1ProvinceConst.ProvinceAbbreviations[(int)ProvOfResidenceIfDifferentFromMailingAddress] : ""; }
      set { ProvOfResidenceIfDifferentFromMailingAddress = EFileUtils.GetProvinceFromString(value); }
    }

    public string TaxingProvinceAsString { get { return T1ProvinceConst.ProvinceAbbreviations[(int)TaxingProvince]; } }

    public string UseAlternateAddressAsString { get { return UseAlternateAddress.ToString(); } }

    public char FilingDeadlineSelfEmplSpouseAsChar { get { return FilingDeadlineSelfEmplSpouse.ToString()[0]; } }
  }
}

// Stand-in for the other vendor's return reader (outside the modules; see TurboTaxAdapter.cs for its plain text form).
namespace Intuit.Tax.Canada.T12011.CarryForward.TurboTax
{
    /// <summary>
    /// Reads last year's (2010) return of the other vendor for T12010TurboTaxCarryForward.
    /// retType / sp1 picks the return: 1 = the taxpayer's, 0 = the spouse's.
    /// TurboTaxAdapter is the implementation (it reads the plain text form described there).
    /// </summary>
    public interface ITurboTaxAdapter
    {
        /// <summary>Reads the file; 0 when it was read, otherwise an error number.</summary>
        int Load(string fileName);
        double GetFieldValue(int sp1, string sectName, string fieldName);
        string GetFieldText(int sp1, string sectName, string fieldName);
        /// <summary>Value of an item as a number (a date item: its date number), its text in rdata.</summary>
        decimal GetGeneralTurboTaxItem(int sp1, string sectName, string fieldName, out string rdata);
        /// <summary>A date item as a date number (days since 30 Dec 1899), 0 when empty.</summary>
        decimal GetTurboTaxDate(int sp1, string sectName, string fieldName);
        decimal StringToDateConverter(string date);
        /// <summary>The form (section) part of a "form_field" start, e.g. "T2124x2_NAME" gives "T2124x2".</summary>
        string GetFormName(string start);
        /// <summary>The prefix that a form's fields carry: the form name without its copy suffix, e.g. "T2124x2" gives "T2124".</summary>
        string GetFormFieldName(string formName);
        int GetPinfoNum();
        PInfo GetPinfo(int retType);
        int GetDepNum();
        DInfo? GetDepInfo(int index);
        /// <summary>True when the file holds the spouse's return too.</summary>
        bool QTCoupled();
    }

    /// <summary>Personal information of one return.</summary>
    public struct PInfo
    {
        public string sin;
        public string firstname;
        public string surname;
        /// <summary>0 none, 1 Mr, 2 Mrs, 3 Miss, 4 Ms.</summary>
        public int title;
    }

    public struct DisabilityInfo
    {
        /// <summary>1 when the dependant is disabled (dependant disability), 0 otherwise.</summary>
        public int isdisabled;
    }

    /// <summary>One dependant of the taxpayer.</summary>
    public struct DInfo
    {
        public string firstname;
        public string lastname;
        public string sin;
        /// <summary>d/M/yyyy, or empty.</summary>
        public string birth_date;
        public int relationship;
        public int spouse_equivalent;
        public string infirmity;
        public DisabilityInfo disability;
    }
}

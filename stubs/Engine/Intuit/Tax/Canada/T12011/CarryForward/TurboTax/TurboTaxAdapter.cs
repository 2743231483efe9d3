// Stand-in for the other vendor's return reader, which is outside the modules: that vendor's real file format (and
// its reader) cannot be had here, so the modules' carry-forwards (T12010TurboTaxCarryForward in 2011,
// T12011TurboTaxCarryForward in 2012) read this plain text form of last year's return:
//
//   form<TAB>field<TAB>value        one item a line; the value is the rest of the line (it may be empty)
//   SPOUSE                          the items after this line are the spouse's return (retType 0); those
//                                   before it, the taxpayer's (retType 1). A file with it is a coupled return.
//   # ...  and blank lines           ignored
//
// Forms and fields are named as the carry-forward asks for them (T1 / T1_DEAD, CFP / CFP_CF_101, copies as
// T2124x2 / T2124_NAME ...). Amounts use '.' for decimals, dates are d/M/yyyy, check boxes 0 or 1.
// Two forms are read by name:
//   PINFO  SIN, FIRSTNAME, SURNAME, TITLE (0 none, 1 Mr, 2 Mrs, 3 Miss, 4 Ms)            - one per return
//   DEPn   (n = 1, 2, ...) FIRSTNAME, LASTNAME, SIN, BIRTH (d/M/yyyy), RELATIONSHIP (0-15),
//          SPOUSEEQUIVALENT (0/1), INFIRMITY (text), DISABLED (0/1)                      - taxpayer's part
// Example:
//   PINFO	SIN	046454286
//   PINFO	FIRSTNAME	Anne
//   T1	T1_DEAD
//   CFP	CFP_CF_101	52000.00
//   SPOUSE
//   PINFO	SIN	...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Intuit.Tax.Canada.T12011.CarryForward.TurboTax
{
    public class TurboTaxAdapter : ITurboTaxAdapter
    {
        private const string SpouseMarker = "SPOUSE";

        // [1] taxpayer, [0] spouse: form -> field -> value
        private readonly Dictionary<string, Dictionary<string, string>>[] _returns = new Dictionary<string, Dictionary<string, string>>[2];
        private bool _coupled;

        /// <returns>0 when read; 1 when the file cannot be read; 2 when a line is not form/field/value.</returns>
        public int Load(string fileName)
        {
            _returns[0] = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            _returns[1] = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            _coupled = false;
            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(fileName);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return 1;
            }
            var current = _returns[1];
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.Trim() == SpouseMarker)
                {
                    current = _returns[0];
                    _coupled = true;
                    continue;
                }
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts.Length < 3)
                    return 2;
                if (!current.TryGetValue(parts[0], out var form))
                    current[parts[0]] = form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                form[parts[1]] = parts[2];
            }
            return 0;
        }

        public string GetFieldText(int sp1, string sectName, string fieldName)
        {
            var items = (sp1 == 0 || sp1 == 1) ? _returns[sp1] : null;
            if (items != null && sectName != null && fieldName != null && items.TryGetValue(sectName, out var form) && form.TryGetValue(fieldName, out var value))
                return value;
            return string.Empty;
        }

        public double GetFieldValue(int sp1, string sectName, string fieldName)
        {
            double.TryParse(GetFieldText(sp1, sectName, fieldName).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value);
            return value;
        }

        public decimal GetGeneralTurboTaxItem(int sp1, string sectName, string fieldName, out string rdata)
        {
            rdata = GetFieldText(sp1, sectName, fieldName);
            decimal date = StringToDateConverter(rdata);
            return date != 0 ? date : (decimal)GetFieldValue(sp1, sectName, fieldName);
        }

        public decimal GetTurboTaxDate(int sp1, string sectName, string fieldName)
        {
            return StringToDateConverter(GetFieldText(sp1, sectName, fieldName));
        }

        /// <summary>A d/M/yyyy date as a date number (days since 30 Dec 1899); 0 when empty or not a date.</summary>
        public decimal StringToDateConverter(string date)
        {
            if (DateTime.TryParseExact((date ?? string.Empty).Trim(), "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value))
                return (decimal)value.ToOADate();
            return 0;
        }

        public string GetFormName(string start)
        {
            int underscore = start.IndexOf('_');
            return underscore < 0 ? start : start.Substring(0, underscore);
        }

        public string GetFormFieldName(string formName)
        {
            string form = GetFormName(formName);
            int copy = form.LastIndexOf('x');
            if (copy > 0 && copy < form.Length - 1 && int.TryParse(form.Substring(copy + 1), out _))
                return form.Substring(0, copy);
            return form;
        }

        public int GetPinfoNum()
        {
            int count = 0;
            foreach (var items in _returns)
                if (items != null && items.ContainsKey("PINFO"))
                    count++;
            return count;
        }

        public PInfo GetPinfo(int retType)
        {
            return new PInfo
            {
                sin = GetFieldText(retType, "PINFO", "SIN"),
                firstname = GetFieldText(retType, "PINFO", "FIRSTNAME"),
                surname = GetFieldText(retType, "PINFO", "SURNAME"),
                title = (int)GetFieldValue(retType, "PINFO", "TITLE")
            };
        }

        /// <summary>The number of dependants (DEP1, DEP2, ... in a row).</summary>
        public int GetDepNum()
        {
            int count = 0;
            while (_returns[1] != null && _returns[1].ContainsKey("DEP" + (count + 1)))
                count++;
            return count;
        }

        /// <summary>Dependant index (0 = DEP1); null when there is none.</summary>
        public DInfo? GetDepInfo(int index)
        {
            string form = "DEP" + (index + 1);
            if (_returns[1] == null || !_returns[1].ContainsKey(form))
                return null;
            return new DInfo
            {
                firstname = GetFieldText(1, form, "FIRSTNAME"),
                lastname = GetFieldText(1, form, "LASTNAME"),
                sin = GetFieldText(1, form, "SIN"),
                birth_date = GetFieldText(1, form, "BIRTH"),
                relationship = (int)GetFieldValue(1, form, "RELATIONSHIP"),
                spouse_equivalent = (int)GetFieldValue(1, form, "SPOUSEEQUIVALENT"),
                infirmity = GetFieldText(1, form, "INFIRMITY"),
                disability = new DisabilityInfo { isdisabled = (int)GetFieldValue(1, form, "DISABLED") }
            };
        }

        public bool QTCoupled()
        {
            return _coupled;
        }
    }
}

/*
 * Extension methods that append child elements to an XElement from form values, skipping values
 * that are empty, zero or below a small tolerance instead of writing empty nodes. Group-based
 * variants first check that the copy or group index is below the group's count and add nothing
 * otherwise. Most return the element they were called on, so calls chain on one parent; AddElement
 * and GetBoxNode return the child.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Misc;

namespace Intuit.Tax.Canada.T12011.EFile {
    public static class XElementExtension {
        /// <summary>
        /// A fixed culture keeps the decimal point independent of the machine's culture.
        /// </summary>
        static CultureInfo CanadaEnglishCulture = CultureInfo.CreateSpecificCulture("en-CA");
        /// <summary>
        /// Amounts within 0.0001 of zero count as zero in AddCurrencyValue.
        /// </summary>
        static readonly decimal Tol = 0.0001m;

        public static XElement AddElement(this XElement element, XElement newElement) {
            element.Add(newElement);
            return newElement;
        }

        /// <summary>
        /// Null and whitespace-only values trim to empty and are skipped, and required set to false
        /// adds nothing at all; "  12 " is written as "12".
        /// </summary>
        public static XElement AddStringValue(this XElement element, XName name, string value, bool required = true) {
            if (string.IsNullOrEmpty(value))
                value = "";
            value = value.Trim();
            if (required && !string.IsNullOrEmpty(value))
                element.Add(new XElement(name, value));
            return element;
        }

        public static XElement AddMultiStringValue(this XElement element, string nodeName, TMultiSingle group, int groupId, int fieldId) {
            if (groupId < group.CopyCount)
                element.AddStringValue(nodeName, group[groupId].S[fieldId]);
            return element;
        }

        public static XElement AddExpandingStringValue(this XElement element, string nodeName, TExpandingGroup group, int groupId, int fieldId, bool condition = true) {
            if (groupId < group.GroupCount && condition)
                element.AddStringValue(nodeName, group[groupId].S[fieldId]);
            return element;
        }

        /// <summary>
        /// Truncates toward zero: 12.9 writes "12", -12.9 writes "-12", and 0.4 is non-zero, so it
        /// writes "0".
        /// </summary>
        public static XElement AddNumberValue(this XElement element, XName name, decimal value, bool required = true) {
            if (required && value != 0) {
                var truncValue = Math.Truncate(value);
                element.Add(new XElement(name, truncValue.ToString("F0")));
            }
            return element;
        }

        /// <summary>
        /// The yyy pattern gives at least three year digits, so a four-digit year prints in full.
        /// </summary>
        public static XElement AddDateValue(this XElement element, XName name, decimal dateValue, bool required = true) {
            if (required && dateValue != 0) {
                var dateTime = new TDateTime(dateValue);
                element.Add(new XElement(name, dateTime.Date.ToString("yyy-MM-dd")));
            }
            return element;
        }

        public static XElement AddMultiDateValue(this XElement element, string nodeName, TMultiSingle group, int groupId, int fieldId) {
            if (group.CopyCount > groupId)
                element.AddDateValue(nodeName, group[groupId].R[fieldId]);
            return element;
        }

        public static XElement AddExpandingDateValue(this XElement element, string nodeName, TExpandingGroup group, int groupId, int fieldId, bool condition = true) {
            if (group.GroupCount > groupId && condition)
                element.AddDateValue(nodeName, group[groupId].R[fieldId]);
            return element;
        }

        /// <summary>
        /// Writes "O" only within 0.0001 of 1; any other value, including 0, writes "N".
        /// </summary>
        public static XElement AddYesNoValue(this XElement element, string nodeName, decimal numberValue, bool condition = true) {
            if (condition)
                element.Add(Math.Abs(numberValue - 1.0m) < 0.0001m ? new XElement(nodeName, "O") : new XElement(nodeName, "N"));
            return element;
        }

        /// <summary>
        /// An override of -1 cannot be forced because it means no override, and an override of 0
        /// adds nothing because AddNumberValue skips zero.
        /// </summary>
        public static XElement AddMultiNumberValue(this XElement element, string nodeName, TMultiSingle group, int groupId, int fieldId, int overrideValue = -1) {
            if (groupId < group.CopyCount)
                element.AddNumberValue(nodeName, overrideValue == -1 ? group[groupId].R[fieldId] : overrideValue);
            return element;
        }

        /// <summary>
        /// mandatory writes even zero as "0.00"; otherwise condition must hold and the magnitude
        /// must exceed Tol. F2 rounds to two places without group separators, so 1234.567 gives
        /// "1234.57".
        /// </summary>
        public static XElement AddCurrencyValue(this XElement element, string nodeName, decimal currencyValue, bool condition = true, bool mandatory = false) {
            if (mandatory || (condition && Math.Abs(currencyValue) > Tol))
                element.AddStringValue(nodeName, currencyValue.ToString("F2", CanadaEnglishCulture));
            return element;
        }

        public static XElement AddExpandingCurrencyValue(this XElement element, string nodeName, TExpandingGroup group, int groupId, int fieldId, bool condition = true) {
            if (condition && groupId < group.GroupCount)
                element.AddCurrencyValue(nodeName, group[groupId].R[fieldId]);
            return element;
        }

        public static XElement AddMultiCurrencyValue(this XElement element, string nodeName, TMultiSingle group, int copyId, int fieldId, bool condition = true) {
            if (condition && copyId < group.CopyCount)
                element.AddCurrencyValue(nodeName, group[copyId].R[fieldId]);
            return element;
        }

        /// <summary>
        /// The condition reads as (condition &amp;&amp; value != 0) || mandatory. On the first
        /// value written, Releves is found or added and a new Releve1 is created under it and
        /// handed back through parentNode, so later calls with the same reference fill the same
        /// Releve1.
        /// </summary>
        public static XElement AddRL1SlipCurrencyValue(this XElement element, ref XElement parentNode, string boxNodeName, string nodeName, decimal currencyValue, bool condition = true, bool mandatory = false) {
            if (condition && currencyValue != 0 || mandatory) {
                if (parentNode == null) {
                    XElement relevesElement = element.Element("Releves") ?? element.AddElement(new XElement("Releves"));
                    parentNode = relevesElement.AddElement(new XElement("Releve1"));
                }
                parentNode.GetBoxNode(boxNodeName).AddCurrencyValue(nodeName, currencyValue, mandatory: mandatory);
            }
            return element;
        }

        /// <summary>
        /// Unlike the currency version, mandatory is not passed on, so a mandatory zero creates the
        /// Releve1 and the box, but AddNumberValue writes no value under it.
        /// </summary>
        public static XElement AddRL1SlipNumberValue(this XElement element, ref XElement parentNode, string boxNodeName, string nodeName, decimal currencyValue, bool condition = true, bool mandatory = false) {
            if (condition && currencyValue != 0 || mandatory) {
                if (parentNode == null) {
                    XElement relevesElement = element.Element("Releves") ?? element.AddElement(new XElement("Releves"));
                    parentNode = relevesElement.AddElement(new XElement("Releve1"));
                }
                parentNode.GetBoxNode(boxNodeName).AddNumberValue(nodeName, currencyValue);
            }
            return element;
        }

        /// <summary>
        /// The box is created whenever the value is non-zero, so an amount within Tol but not zero
        /// leaves an empty box.
        /// </summary>
        public static XElement AddSlipCurrencyValue(this XElement element, string boxNodeName, string nodeName, decimal currencyValue, bool condition = true) {
            if (condition && currencyValue != 0)
                element.GetBoxNode(boxNodeName).AddCurrencyValue(nodeName, currencyValue);
            return element;
        }

        public static XElement AddSlipNumberValue(this XElement element, string boxNodeName, string nodeName, decimal currencyValue, bool condition = true) {
            if (condition && currencyValue != 0)
                element.GetBoxNode(boxNodeName).AddNumberValue(nodeName, currencyValue);
            return element;
        }

        /// <summary>
        /// Both the Feuillets node and the box under it are reused if present.
        /// </summary>
        public static XElement AddFedSlipStringValue(this XElement element, string boxNodeName, string nodeName, string stringValue, bool condition = true) {
            if (condition && !string.IsNullOrEmpty(stringValue))
                element.GetBoxNode("Feuillets").GetBoxNode(boxNodeName).AddStringValue(nodeName, stringValue);
            return element;
        }

        /// <summary>
        /// Rounds to at most one decimal and removes the point: 10.0 gives "10", 43.5 gives "435"
        /// and 1.26 gives "13".
        /// </summary>
        public static XElement AddClassValue(this XElement element, string nodeName, TExpandingGroup group, int groupId, int fieldId, bool condition = true) {
            if (condition && groupId < group.GroupCount) {
                string roundedNumberStr = Regex.Replace(group[groupId].R[fieldId].ToString("0.#", CanadaEnglishCulture), @"\.", "");
                element.AddStringValue(nodeName, roundedNumberStr);
            }
            return element;
        }

        /// <summary>
        /// Repeated calls with one name share the first matching child.
        /// </summary>
        public static XElement GetBoxNode(this XElement element, string boxNodeName) {
            return element.Element(boxNodeName) ?? element.AddElement(new XElement(boxNodeName));
        } 
    }
}

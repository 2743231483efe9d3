/*
 * Declares EFileXMLBinding, a public class in this namespace with no members.
 */
namespace Intuit.Tax.Canada.T12011.EFile
{
    using System.Xml.XPath;
    using Intuit.Tax.ProfileSupport.Misc;
    using System.Xml.Serialization;

    public class EFileXMLBinding
    {
    }
}

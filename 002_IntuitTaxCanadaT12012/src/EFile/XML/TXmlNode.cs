/*
 * Base class for XML nodes. It holds an optional text value that is cut to MaxLength, plus shared
 * namespaces and helpers for adding child elements. A subclass overrides BuildFragment to add its
 * children through AddChildValue and AddChildNode. AddChildNode makes the child element, lets the
 * child node fill it, then sets the node's own trimmed Value as its text.
 */
namespace Intuit.Tax.Canada.T12012.EFile.XML
{
  using System.Xml.Linq;
  using Intuit.Tax.Engine.EFile;

  public class TXmlNode : T12011.EFile.XML.T1.IXMLNode
  {
    /// <summary>
    /// Shared namespaces that subclasses pass to the helpers to choose each element's namespace.
    /// </summary>
    public static XNamespace efile = "http://www.cra-arc.gc.ca/xmlns/efile/2013/1-0-0";
    public static XNamespace ef = "http://www.cra-arc.gc.ca/xmlns/ef/2013/1-0-0";
    public static XNamespace tp = "http://www.cra-arc.gc.ca/xmlns/tp/2013/1-0-0";
    public static XNamespace comm = "http://www.cra-arc.gc.ca/xmlns/comm/2013/1-0-0";
    public static XNamespace sfd = "http://www.cra-arc.gc.ca/xmlns/sfd/2013/1-0-0";
    public static XNamespace t1 = "http://www.cra-arc.gc.ca/xmlns/t1/2013/1-0-0";
    public static XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
    public static XNamespace net = "http://www.cra-arc.gc.ca/xmlns/netfile/2013/1-0-0";
    public static XNamespace ted = "http://www.revenuquebec.ca/T3";
    public static XNamespace ack = "http://www.cra-arc.gc.ca/xmlns/ack/2013/1-0-0";
    public static XNamespace sdt = "http://www.cra-arc.gc.ca/xmlns/sdt/2-0-0";
    public static XNamespace xml = "http://www.w3.org/XML/1998/namespace";

    private string _value;

    /// <summary>
    /// A MaxLength of -1 means no length limit. The parameterless and string constructors both use
    /// it.
    /// </summary>
    public TXmlNode()
    {
      MaxLength = -1;
    }

    public TXmlNode(int maxLength)
    {
      MaxLength = maxLength;
    }

    public TXmlNode(string value)
    {
      MaxLength = -1;
      Value = value;
    }

    public string Value
    {
      get
      {
        return _value;
      }
      // With a limit of 25, a 30-character value keeps its first 25 characters. Changing MaxLength
      // later does not re-cut a value already stored.
      set
      {
        if (MaxLength != -1)
        {
          string valueTruncated = value;
          if (valueTruncated != null && valueTruncated.Length > MaxLength) valueTruncated = valueTruncated.Substring(0, MaxLength);
          this._value = valueTruncated;
        }
        else
        {
          this._value = value;
        }
      }
    }

    public int MaxLength { get; set; }

    public virtual string NodeName
    {
      get
      {
        // Returns the runtime class name, so a TXmlBoatName instance reports "TXmlBoatName".
        return this.GetType().Name;
      }
    }

    /// <summary>
    /// Without skipEmpty, a null value still adds an empty element. A non-null value is trimmed
    /// before it is stored.
    /// </summary>
    public void AddChildValue(XElement parent, XNamespace ns, string name, string value, bool skipEmpty = false)
    {
      if (skipEmpty && string.IsNullOrEmpty(value))
        return;

      var child = new XElement(ns + name);
      if (value != null)
        child.Value = value.Trim();

      parent.Add(child);
    }

    public void AddChildNode(XElement parent, XNamespace ns, string name, T12011.EFile.XML.T1.IXMLNode node, XmlFilingInfo filingInfo, bool forceEmpty = false)
    {
      // The child is added to the parent before the node builds into it, so an empty node still
      // leaves an empty element.
      var child = new XElement(ns + name);
      parent.Add(child);
      node.BuildFragment(child, filingInfo);

      if (!string.IsNullOrEmpty(node.Value) && !forceEmpty)
      {
        var value = node.Value.Trim();
        // The limit applied here is this parent node's MaxLength, not the child node's. Setting
        // child.Value replaces any elements BuildFragment placed in the child.
        if (MaxLength != -1 && value.Length > MaxLength)
        {
          value = value.Substring(0, MaxLength);
        }

        child.Value = value;
      }
    }

    /// <summary>
    /// Unlike the helpers, this uses Value untrimmed and does not attach the element to any parent.
    /// </summary>
    public XElement BuildValue(XNamespace ns, string name)
    {
      return new XElement(ns + name, Value);
    }

    /// <summary>
    /// By default adds nothing. A leaf node reaches the output only through its Value, which
    /// AddChildNode sets.
    /// </summary>
    public virtual void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
    {
    }
  }
}

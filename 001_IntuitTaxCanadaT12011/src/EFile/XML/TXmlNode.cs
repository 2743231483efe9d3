/*
 * Base node type for the XML return: it holds the namespaces that prefix element names, a Value
 * that can be length-capped, and helpers that subclasses use to append children. A subclass
 * overrides BuildFragment to add its elements under the parent. AddChildNode creates and attaches
 * a child element, calls the child's BuildFragment to fill it, and then may set the element's text
 * from the child's Value. Nodes that override nothing contribute only through Value.
 */
using System.Xml.Linq;
using Intuit.Tax.Canada.T12011.EFile.XML.T1;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML
{
 public class TXmlNode : IXMLNode
 {
  public static XNamespace efile = "http://www.cra-arc.gc.ca/xmlns/efile/2012/1-0-0";
  public static XNamespace ef = "http://www.cra-arc.gc.ca/xmlns/ef/2012/1-0-0";
  public static XNamespace tp = "http://www.cra-arc.gc.ca/xmlns/tp/2012/1-0-0";
  public static XNamespace comm = "http://www.cra-arc.gc.ca/xmlns/comm/2012/1-0-0";
  public static XNamespace sfd = "http://www.cra-arc.gc.ca/xmlns/sfd/2012/1-0-0";
  public static XNamespace t1 = "http://www.cra-arc.gc.ca/xmlns/t1/2012/1-0-0";
  public static XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

  public static XNamespace net = "http://www.cra-arc.gc.ca/xmlns/netfile/2012/1-0-0";

  public static XNamespace efile2010 = "http://www.cra-arc.gc.ca/xmlns/efile/2011/1-0-0";
  public static XNamespace ef2010 = "http://www.cra-arc.gc.ca/xmlns/ef/2011/1-0-0";
  public static XNamespace tp2010 = "http://www.cra-arc.gc.ca/xmlns/tp/2011/1-0-0";
  public static XNamespace comm2010 = "http://www.cra-arc.gc.ca/xmlns/comm/2011/1-0-0";
  public static XNamespace sfd2010 = "http://www.cra-arc.gc.ca/xmlns/sfd/2011/1-0-0";
  public static XNamespace t12010 = "http://www.cra-arc.gc.ca/xmlns/t1/2011/1-0-0";
  public static XNamespace net2010 = "http://www.cra-arc.gc.ca/xmlns/netfile/2011/1-0-0";

  public static XNamespace ted = "http://www.revenuquebec.ca/T3";

  public TXmlNode()
  {
   // A MaxLength of -1 means Value is stored without truncation.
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

  private string _value;

  public string Value
  {
   get => _value;
   set
   {
    // With a limit set, longer text keeps only its first MaxLength characters, so 30 characters
    // with a limit of 25 keep 25. Value must not be null here, because its Length is read.
    if (MaxLength != -1)
    {
     var mValue = value;
     if (mValue.Length > MaxLength)
      mValue = mValue.Substring(0, MaxLength);
     _value = mValue;
    }
    else
    {
     _value = value;
    }
   }
  }

  public int MaxLength { get; set; }

  public virtual string NodeName => GetType().Name;

  /// <summary>
  /// With skipEmpty, a null or empty value adds nothing. Otherwise an element is always added,
  /// holding the trimmed text, or no text when the value is null.
  /// </summary>
  public void AddChildValue(XElement parent, XNamespace ns, string name, string value,
   bool skipEmpty = false)
  {
   if (skipEmpty)
    if (string.IsNullOrEmpty(value))
     return;

   var newChild = new XElement(ns + name);
   if (value != null) newChild.Value = value.Trim();
   parent.Add(newChild);
  }

  public void AddChildNode(XElement parent, XNamespace ns, string name, IXMLNode node,
   XmlFilingInfo filingInfo,
   bool forceEmpty = false)
  {
   var newChild = new XElement(ns + name);
   // The child is attached before BuildFragment runs, so the node builds its own elements inside
   // it.
   parent.Add(newChild);
   node.BuildFragment(newChild, filingInfo);
   // Setting XElement.Value replaces all content, so a node with both children and a non-empty
   // Value ends up holding only the trimmed text unless forceEmpty is true.
   if (!string.IsNullOrEmpty(node.Value))
    if (!forceEmpty)
    {
     var defaultValue = node.Value.Trim();
     if (MaxLength != -1)
      if (defaultValue.Length > MaxLength)
       defaultValue = defaultValue.Substring(0, MaxLength);
     newChild.Value = defaultValue;
    }
  }

  public XElement BuildValue(XNamespace ns, string name)
  {
   // A null Value gives an empty element.
   return new XElement(ns + name, Value);
  }

  /// <summary>
  /// Does nothing by default, so leaf nodes add no child elements.
  /// </summary>
  public virtual void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
  {
  }
 }
}

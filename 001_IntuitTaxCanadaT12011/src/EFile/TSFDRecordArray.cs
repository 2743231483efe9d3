/*
 * Declares an empty class that has only a parameterless constructor.
 */
namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TSFDRecordArray
 {
  public TSFDRecordArray()
  {
  }

 }

}

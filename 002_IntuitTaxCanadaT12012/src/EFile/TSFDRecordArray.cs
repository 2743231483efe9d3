/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace Intuit.Tax.Canada.T12012.EFile
{
  public class TSFDRecordArray
  {
    public TSFDRecordArray()
    {
    }
  }
}

// Stand-in for the host tax engine: ProFileTL.EFILE.ICAISCropInformation, one crop row of an AgriStability statement;
// only the members the modules call.
namespace ProFileTL.EFILE
{
    public interface ICAISCropInformation
    {
        string Acres { get; set; }
        int CropCode { get; set; }
        string CropEndingInventory { get; set; }
        string CropQuantityProduced { get; set; }
        string MarketValue { get; set; }
        string Units { get; set; }
    }
}

/*
 * Plain holder of one crop's figures, keyed by an integer crop code; every quantity and value,
 * from acreage and inventory movements to market value, is kept as a string, and no conversion or
 * check is done here.
 */
using ProFileTL.EFILE;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public class TCAISCropInformation : ICAISCropInformation
    {
        public int CropCode { get; set; }
        public string Units { get; set; }
        public string Acres { get; set; }
        public string UnseedableAcres { get; set; }
        public string StartingInt { get; set; }
        public string Produced { get; set; }
        public string Purchased { get; set; }
        public string Sold { get; set; }
        public string Feed { get; set; }
        public string CropEndingInventory { get; set; }
        public string CropQuantityProduced { get; set; }


        public string Seed { get; set; }
        public string MarketValue { get; set; }
    }
}

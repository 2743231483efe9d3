/*
 * Models one selected-financial-data record and, when the XML is built, writes exactly one child
 * element chosen by the integer BusinessType. The constructor creates all nine child nodes up
 * front, so each read-only interface property returns a ready object that callers can fill before
 * building. BuildFragment passes the chosen child, its element name and filingInfo to the
 * inherited AddChildNode; the other eight children are not written. BusinessType has to hold a
 * code the switch knows before BuildFragment runs, or building throws.
 */
using System.Data;
using Intuit.Tax.Engine.EFile;
using System.Xml.Linq;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlSelectedFinancialDataType : TXmlNode, IXMLSelectedFinancialDataType {
        private readonly TXmlRealEstateRentalDataType _realEstateRentalData;
        private readonly TXmlBusinessActivityDataType _businessActivityData;
        private readonly TXmlProfessionalActivityDataType _professionalActivityData;
        private readonly TXmlFishingActivityDataType _fishingActivityData;
        private readonly TXmlFarmingActivityDataType _farmingActivityData;
        private readonly TXmlAgriStabilityAgriInvestProgramFarmingDataType _agriStabilityAgriInvestProgramFarmingData;
        private readonly TXmlEmploymentExpenseDataType _employmentExpenseData;
        private readonly TXmlMealLodgingExpenseDataType _mealLodgingExpenseData;
        private readonly TXmlAgriStabilityAgriInvestProgramHarmonizedDataType _agriStabilityAgriInvestProgramHarmonizedData;

        /// <summary>
        /// Selects which child element BuildFragment writes; the default of 0 matches no case, and
        /// TXmlT1ReturnType skips records left at 0 rather than building them.
        /// </summary>
        public int BusinessType { get; set; }
        public bool Is1273 { get; set; }
        public IXMLRealEstateRentalDataType RealEstateRentalData => this._realEstateRentalData;

        public IXMLBusinessActivityDataType BusinessActivityData => this._businessActivityData;

        public IXMLProfessionalActivityDataType ProfessionalActivityData => this._professionalActivityData;

        public IXMLFishingActivityDataType FishingActivityData => this._fishingActivityData;

        public IXMLFarmingActivityDataType FarmingActivityData => this._farmingActivityData;

        public IXMLAgriStabilityAgriInvestProgramFarmingDataType AgriStabilityAgriInvestProgramFarmingData => this._agriStabilityAgriInvestProgramFarmingData;

        public IXMLEmploymentExpenseDataType EmploymentExpenseData => this._employmentExpenseData;

        public IXMLMealLodgingExpenseDataType MealLodgingExpenseData => this._mealLodgingExpenseData;

        public IXMLAgriStabilityAgriInvestProgramHarmonizedDataType AgriStabilityAgriInvestProgramHarmonizedData => this._agriStabilityAgriInvestProgramHarmonizedData;

        /// <summary>
        /// Every child is created here and the backing fields are readonly, so the properties are
        /// never null and always refer to these same objects.
        /// </summary>
        public TXmlSelectedFinancialDataType() {
            this._realEstateRentalData = new TXmlRealEstateRentalDataType();
            this._businessActivityData = new TXmlBusinessActivityDataType();
            this._professionalActivityData = new TXmlProfessionalActivityDataType();
            this._fishingActivityData = new TXmlFishingActivityDataType();
            this._farmingActivityData = new TXmlFarmingActivityDataType();
            this._agriStabilityAgriInvestProgramFarmingData = new TXmlAgriStabilityAgriInvestProgramFarmingDataType();
            this._employmentExpenseData = new TXmlEmploymentExpenseDataType();
            this._mealLodgingExpenseData = new TXmlMealLodgingExpenseDataType();
            this._agriStabilityAgriInvestProgramHarmonizedData = new TXmlAgriStabilityAgriInvestProgramHarmonizedDataType();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo) {
            // Each code maps to its own child except 6 and 9, which share one; 7 and 8 come after
            // 10 in the text, but the order of the cases does not change the result.
            switch (this.BusinessType) {
                case 1:
                    this.AddChildNode(parent, TXmlNode.sfd, "RealEstateRentalData", this.RealEstateRentalData, filingInfo, false);
                    break;
                case 2:
                    this.AddChildNode(parent, TXmlNode.sfd, "BusinessActivityData", this.BusinessActivityData, filingInfo, false);
                    break;
                case 3:
                    this.AddChildNode(parent, TXmlNode.sfd, "ProfessionalActivityData", this.ProfessionalActivityData, filingInfo, false);
                    break;
                case 4:
                    this.AddChildNode(parent, TXmlNode.sfd, "FishingActivityData", this.FishingActivityData, filingInfo, false);
                    break;
                case 5:
                    this.AddChildNode(parent, TXmlNode.sfd, "FarmingActivityData", this.FarmingActivityData, filingInfo, false);
                    break;
                // Worked example: BusinessType 9 writes the same
                // AgriStabilityAgriInvestProgramFarmingData element, from the same child object,
                // as BusinessType 6.
                case 6:
                case 9:
                    this.AddChildNode(parent, TXmlNode.sfd, "AgriStabilityAgriInvestProgramFarmingData", this.AgriStabilityAgriInvestProgramFarmingData, filingInfo, false);
                    break;
                // Code 10 selects the harmonized AgriStability/AgriInvest child, which is a
                // separate object from the farming one chosen by 6 and 9.
                case 10:
                    this.AddChildNode(parent, TXmlNode.sfd, "AgriStabilityAgriInvestProgramHarmonizedData", this.AgriStabilityAgriInvestProgramHarmonizedData, filingInfo, false);
                    break;
                case 7:
                    this.AddChildNode(parent, TXmlNode.sfd, "EmploymentExpenseData", this.EmploymentExpenseData, filingInfo, false);
                    break;
                case 8:
                    this.AddChildNode(parent, TXmlNode.sfd, "MealLodgingExpenseData", this.MealLodgingExpenseData, filingInfo, false);
                    break;
                default:
                    // Any other value, such as 0, 11 or a negative number, throws
                    // InvalidConstraintException from System.Data before anything is added to
                    // parent; for 11 the message reads "Business Data type is 11".
                    throw new InvalidConstraintException("Business Data type is " + this.BusinessType.ToString());
            }
        }
    }
}

/*
 * Builds a farming-operation fragment: two disaster indicators, the non-empty insurance contract
 * numbers, then seven lists of crop, livestock, input, receivable and payable entries, in that
 * order. Five of the lists are cut off at fixed counts, while every crop inventory valuation and
 * livestock inventory valuation entry is written. The contract-number list is owned and created in
 * the constructor; the other lists are created there too but have public setters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;

namespace Intuit.Tax.Canada.T12011.EFile.XML.T1
{
    public class TXmlFarmingOperationDataType : TXmlNode, IXMLFarmingOperationDataType
    {
        /// <summary>
        /// Held as the concrete list type so BuildFragment can filter its items by Value; callers
        /// see only the interface.
        /// </summary>
        private readonly TXmlProductionInsuranceContractNumberList _productionInsuranceContractNumber;

        public List<IXMLCropInventoryValuationDataType> CropInventoryValuationData { get; set; }
        public List<IXMLCropFixedDataType> CropFixedData { get; set; }
        public List<IXMLLivestockInventoryValuationDataType> LivestockInventoryValuationData { get; set; }
        public List<IXMLLivestockProductiveCapacityDataType> LivestockProductiveCapacityData { get; set; }
        public List<IXMLPurchasedInputDataType> PurchasedInputData { get; set; }
        public List<IXMLDeferredIncomeReceivableDataType> DeferredIncomeReceivableData { get; set; }
        public List<IXMLAccountsPayableDataType> AccountsPayableData { get; set; }

        public string CropDisasterIndicator { get; set; }
        public string LivestockDisasterIndicator { get; set; }
        public IXMLProductionInsuranceContractNumberList ProductionInsuranceContractNumber
        {
            get { return _productionInsuranceContractNumber; }
        }

        public TXmlFarmingOperationDataType()
        {
            _productionInsuranceContractNumber = new TXmlProductionInsuranceContractNumberList();

            CropInventoryValuationData = new List<IXMLCropInventoryValuationDataType>();
            CropFixedData = new List<IXMLCropFixedDataType>();
            LivestockProductiveCapacityData = new List<IXMLLivestockProductiveCapacityDataType>();
            LivestockInventoryValuationData = new List<IXMLLivestockInventoryValuationDataType>();
            PurchasedInputData = new List<IXMLPurchasedInputDataType>();
            DeferredIncomeReceivableData = new List<IXMLDeferredIncomeReceivableDataType>();
            AccountsPayableData = new List<IXMLAccountsPayableDataType>();
        }

        public override void BuildFragment(XElement parent, XmlFilingInfo filingInfo)
        {
            AddChildValue(parent, sfd, "CropDisasterIndicator", CropDisasterIndicator, false);
            AddChildValue(parent, sfd, "LivestockDisasterIndicator", LivestockDisasterIndicator, false);

            // Only contract numbers with a non-empty Value are written, so blank slots in the list
            // leave no empty element.
            foreach (TXmlNode contractNumber in _productionInsuranceContractNumber.Where(contractNumber => !string.IsNullOrEmpty(contractNumber.Value)))
            {
                AddChildNode(parent, sfd, "ProductionInsuranceContractNumber", contractNumber, filingInfo, false);
            }

            int index = 0;
            // No cap here: every crop inventory valuation entry is written.
            foreach (IXMLCropInventoryValuationDataType cropImventoryValuationData in CropInventoryValuationData)
            {
                AddChildNode(parent, sfd, "CropInventoryValuationData", cropImventoryValuationData, filingInfo, false);
            }
            index = 0;
            foreach (IXMLCropFixedDataType cropFixedData in CropFixedData)
            {
                AddChildNode(parent, sfd, "CropFixedData", cropFixedData, filingInfo, false);
                // Breaks after the fourth crop fixed entry, so six entries yield four elements.
                if ((++index) == 4) 
                {
                    break;
                }
            }
            index = 0;
            // No cap here either: every livestock inventory valuation entry is written.
            foreach (IXMLLivestockInventoryValuationDataType livestockInventoryValuation in LivestockInventoryValuationData)
            {
                AddChildNode(parent, sfd, "LivestockInventoryValuationData", livestockInventoryValuation, filingInfo, false);
            }
            index = 0;
            foreach (IXMLLivestockProductiveCapacityDataType livestockProductiveCapacityData in LivestockProductiveCapacityData)
            {
                AddChildNode(parent, sfd, "LivestockProductiveCapacityData", livestockProductiveCapacityData, filingInfo,
                             false);
                // Capped at 19: the check runs after each add, so the 19th entry is written and
                // then the loop stops.
                if (++index == 19)
                {
                    break;
                }
            }
        index = 0;
            foreach (IXMLPurchasedInputDataType purchasedInputData in PurchasedInputData)
            {
                AddChildNode(parent, sfd, "PurchasedInputData", purchasedInputData, filingInfo, false);
                // Purchased inputs, deferred receivables and accounts payable are each capped at 8
                // in the same way. Resetting index before each loop keeps the counts apart, so 10
                // of each yields 8 of each.
                if (++index == 8)
                {
                    break;
                }
            }
        index = 0;
            foreach (IXMLDeferredIncomeReceivableDataType incomeReceivableData in DeferredIncomeReceivableData)
            {
                AddChildNode(parent, sfd, "DeferredIncomeReceivableData", incomeReceivableData, filingInfo, false);
                if (++index == 8)
                {
                    break;
                }
            }
        index = 0;
            foreach (IXMLAccountsPayableDataType accountsPayableData in AccountsPayableData)
            {
                // Entries past a cap are dropped without any error or sign in the output.
                AddChildNode(parent, sfd, "AccountsPayableData", accountsPayableData, filingInfo, false);
                if (++index == 8)
                {
                    break;
                }
            }
        }
    }
}

/*
 * Assembles a TP-1D e-file XML tree from a T12012Client. SetValue stores the preparer, REPER and
 * software identification strings, and BuildXML hands them, with the client, to BuildTP1XML, so
 * SetValue must be called first for those values to appear. BuildTP1XML creates a single
 * Declaration under the TP-1D root and fills its InfoDeclaration. It then builds the form body:
 * the individual part, a spouse part when needed, and a fixed sequence of dependant, credit,
 * tuition and financial-statement sections. Output element order follows the order of these calls.
 */
using Intuit.Tax.Canada.T12011.EFile;
using System.Linq;
using System.Xml.Linq;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Canada.T12012.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Canada.T1.Util;

namespace Intuit.Tax.Canada.T12012.EFile
{
    /// <summary>
    /// This class contains all code needed to implement the TaxEngine IEFileBuilder interface and provide
    /// actual code to implement the methods listed there.
    /// </summary>
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        private const bool Mandatory = true;  
        private const int SlipCountMax = 4;

        /// <summary>
        /// These fields stay null until SetValue supplies them. Each one is passed unchanged into
        /// BuildReturnInfo on every build.
        /// </summary>
        private string _preparerNumber;
        private string _reperNumber;
        private string _softwareNumber;
        private string _softwareVersionNumber;
        private string _autoSoftwareNumber;

        /// <summary>
        /// Each recognised key stores the value through an "as string" cast, so a non-string value
        /// is stored as null. A later call for the same key overwrites the earlier value. Keys not
        /// listed fall to the default case and are ignored.
        /// </summary>
        public void SetValue(EFileKey key, object value)
        {
            switch (key)
            {
                case EFileKey.SoftwareVersionNumber:
                    _softwareVersionNumber = (value as string);
                    break;

                case EFileKey.TransmitterNumber:
                    // TransmitterNumber fills _softwareNumber, which reaches BuildTP1XML as
                    // noLogiciel.
                    _softwareNumber = (value as string);
                    break;
                case EFileKey.ReperNumber:
                    _reperNumber = (value as string);
                    break;
                case EFileKey.PreparerNumber:
                    _preparerNumber = (value as string);
                    break;
                case EFileKey.AutoSoftwareNumber:
                    _autoSoftwareNumber = (value as string);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This overload builds a default XmlFilingInfo with IsNetfile set to false and delegates
        /// to the two-argument overload.
        /// </summary>
        public XElement  BuildXML(TGPClient client)
        {
            return BuildXML(client, new XmlFilingInfo() { IsNetfile = false });
        }

        public XElement BuildXML(TGPClient client, XmlFilingInfo filingInfo)
        {
            // A client that is not a T12012Client is passed on as null. The client.TP1 read in
            // BuildTP1XML would then throw.
            return BuildTP1XML(client as T12012Client, _preparerNumber, 
                _reperNumber,  
                _softwareNumber, _softwareVersionNumber, _autoSoftwareNumber, filingInfo);
        }

        public XElement BuildTP1XML(T12012Client client,
                string noPrep,
                string noReper,               
                string noLogiciel, string noSerieLogicel, string noAutoLogiciel, XmlFilingInfo filingInfo)
        {
            XElement root = new XElement("TP-1D");
            XElement xDeclaration = root.AddElement(new XElement("Declaration"));

            // The sequence number is the count of root children after the Declaration is added.
            // Here that count is 1, and PadLeft turns "1" into "0001".
            xDeclaration.Add(new XAttribute("noSeqDecl", root.Elements().ToList().Count.ToString().PadLeft(4, '0')));

            //InfoDeclaration
            BuildReturnInfo(client, xDeclaration.AddElement(new XElement("InfoDeclaration")),
                noPrep, noReper, 
                noLogiciel, noSerieLogicel, noAutoLogiciel
                );

            #region Formulaire_TP-1
            XElement xForm = xDeclaration.AddElement(new XElement("Formulaire_TP-1D"));
            // The individual section is always added. The sections below are appended after it in
            // call order.
            BuildJacketAndSupportingSchedules(client, xForm.AddElement(new XElement("TP-1D_Particulier")));
            // The spouse section is added only when TP1.B[4] is greater than 1. For example, a
            // value of 2 adds TP-1D_Conjoint and a value of 1 skips it.
            if (client.TP1.B[4] > 1)
            {
                BuildSpouse(client, xForm.AddElement(new XElement("TP-1D_Conjoint")));
            }

            BuildExSpouses(client, xForm);

            BuildMinorChildren(client, xForm);

            BuildAdultDependants(client, xForm);

            BuildOtherDependants(client, xForm);

            BuildTuitionTransfer(client, xForm);
            BuildAdmissibleChildren(client, xForm);

            BuildChildCareExpenses(client, xForm);

            BuildCaregiverCredits(client, xForm);

            BuildCaregiverRespite(client, xForm);

            BuildDesignatedDependantChild(client,xForm);
            BuildDependantTuitionTransfer(client, xForm);

            BuildTuitionFees(client, xForm);

            BuildSelectedFinancialStatements(client, xForm);

            #endregion
            return root;
        }

        /// <summary>
        /// The fishing, farming, TP128 and TP80 builders run in this order and share one running
        /// count. The count returned by each builder is passed to the next, so later statements
        /// continue the numbering. The value returned by BuildTP80 is not kept.
        /// </summary>
        private static void BuildSelectedFinancialStatements(T12012Client t1Client, XElement @return)
        {
            //TP-1 Fishing - page 0190
            var count = BuildTP1Fishing(t1Client, @return);

            //TP-1 Farming - page 0180
            count = BuildTP1Farming(t1Client, @return, count);

            //TP128 - page 0450
            count = BuildTP128(t1Client, @return, count);

            //TP80 - page 0360
            BuildTP80(t1Client, @return, count);
        }

        /// <summary>
        /// Walks every fishing copy and emits one Federales statement for each copy that passes the
        /// filter. It returns how many were emitted, and that number seeds the farming count.
        /// </summary>
        private static int BuildTP1Fishing(T12012Client t1Client, XElement @return)
        {
            var fishingMulti = t1Client.TP1Fishing;
            var fishingClientMulti = t1Client.TP1FishingClient;
            var t2121CCASummaryMulti = t1Client.T2121CCASummary;
            var fishingOwnersMulti = t1Client.TP1FishingOwners;
            var index = 0;

            for (var i = 0; i < fishingMulti.CopyCount; i++)
            {
                var fishing = fishingMulti[i];
                // The owners, client and CCA-summary groups are read with the same index i as the
                // fishing copy, so copy i of each group is treated as belonging together.
                var fisingOwners = fishingOwnersMulti[i];
                var fishingClient = fishingClientMulti[i];
                var t2121CCASummary = t2121CCASummaryMulti[i];

                // A copy is skipped when the first owner's R[0] is zero or negative, or when
                // fishing.B[3] is zero or negative. A skipped copy does not advance the numbering.
                if (((TSingleGroup)fisingOwners[0]).R[0] <= decimal.Zero || fishing.B[3] <= 0) continue;

                // The index is incremented before it is written, so numbering starts at 1. For
                // example, if only copies 0 and 2 qualify, they receive DF9002 values 1 and 2.
                index++;

                // The Donnees_Financieres_Choisies container is created only when the first
                // qualifying copy appears and is reused after that. If no copy qualifies, fishing
                // adds no element.
                var selectedFinancialStatements = @return.Element("Donnees_Financieres_Choisies") ??
                                                  @return.AddElement(new XElement("Donnees_Financieres_Choisies"));

                var federal = selectedFinancialStatements.AddElement(new XElement("Federales"));

                federal.AddNumberValue("DF9002", index);
                federal.AddNumberValue("DF9006", 4);
                federal.AddStringValue("DF9007", fishing.S[6]);
                federal.AddStringValue("DF9008", fishing.S[3]);
                federal.AddStringValue("DF9009", fishing.S[14]);
                federal.AddStringValue("DF900A", fishing.S[17]);
                // The stored province value is converted to an abbreviation by T1TaxUtil before it
                // is written.
                federal.AddStringValue("DF900B", T1TaxUtil.T1Post2001ProvinceToProvinceAbbrev(fishing.S[0]));
                // Spaces and hyphens are removed from this identifier before it is written.
                federal.AddStringValue("DF9010", StrUtil.StripSpacesAndHyphens(fishing.S[15]));
                federal.AddDateValue("DF9011", fishing.R[1]);
                federal.AddDateValue("DF9012", fishing.R[2]);
                federal.AddNumberValue("DF9015", 1);
                federal.AddStringValue("DF9016", fishing.S[10]);
                // DF9017 repeats the same owner amount that the filter above tested.
                federal.AddCurrencyValue("DF9017", ((TSingleGroup)fisingOwners[0]).R[0]);
                federal.AddStringValue("DF9018", EFileUtils.FormatTaxShelterNumber(fishing.S[11]));
                federal.AddNumberValue("DF9019", fishing.B[0]);
                federal.AddStringValue("DF9020", FormatIdentificationNumber(fishing.S[12]));

                //Informations_financieres
                var financialInformation = federal.AddElement(new XElement("Informations_financieres"));

                financialInformation.AddCurrencyValue("DF8299", fishing.R[17]);
                financialInformation.AddCurrencyValue("DF8523", fishing.R[26]);
                financialInformation.AddCurrencyValue("DF8690", fishing.R[24]);
                financialInformation.AddCurrencyValue("DF8710", fishing.R[25]);
                financialInformation.AddCurrencyValue("DF8760", fishing.R[27]);
                financialInformation.AddCurrencyValue("DF8810", fishing.R[29]);
                financialInformation.AddCurrencyValue("DF8860", fishing.R[31]);
                financialInformation.AddCurrencyValue("DF8963", fishing.R[38]);
                financialInformation.AddCurrencyValue("DF9060", fishing.R[32]);
                financialInformation.AddCurrencyValue("DF9062", fishing.R[21]);
                financialInformation.AddCurrencyValue("DF9136", fishing.R[23]);
                financialInformation.AddCurrencyValue("DF9137", fishing.R[30]);
                financialInformation.AddCurrencyValue("DF9138", fishing.R[20]);
                financialInformation.AddCurrencyValue("DF9224", fishing.R[22]);
                financialInformation.AddCurrencyValue("DF9270", fishing.R[4]);
                financialInformation.AddCurrencyValue("DF9281", fishing.R[103]);
                financialInformation.AddCurrencyValue("DF9368", fishing.R[42]);
                financialInformation.AddCurrencyValue("DF9369", fishing.R[43]);
                financialInformation.AddCurrencyValue("DF9923", t2121CCASummary.R[15]);
                financialInformation.AddCurrencyValue("DF9924", t2121CCASummary.R[16]);
                financialInformation.AddCurrencyValue("DF9925", t2121CCASummary.R[11]);
                financialInformation.AddCurrencyValue("DF9926", t2121CCASummary.R[13]);
                financialInformation.AddCurrencyValue("DF9927", t2121CCASummary.R[12]);
                financialInformation.AddCurrencyValue("DF9928", t2121CCASummary.R[14]);
                financialInformation.AddCurrencyValue("DF9931", fishing.R[80]);
                financialInformation.AddCurrencyValue("DF9932", fishing.R[81]);
                financialInformation.AddCurrencyValue("DF9933", fishing.R[82]);
                financialInformation.AddCurrencyValue("DF9935", fishing.R[41]);
                financialInformation.AddCurrencyValue("DF9936", fishing.R[44]);
                financialInformation.AddCurrencyValue("DF9943", fishingClient.R[12]);
                financialInformation.AddCurrencyValue("DF9945", fishingClient.R[14]);
                financialInformation.AddCurrencyValue("DF9946", fishingClient.R[16]);
            }
            // This is the number of Federales elements emitted, which is 0 when no copy qualified.
            return index;
        }
    }
}

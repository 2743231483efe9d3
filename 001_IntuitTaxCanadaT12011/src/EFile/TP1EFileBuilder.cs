/*
 * Builds the XML element tree for an electronic TP-1D return from a client's form data. SetValue
 * stores filing identifiers in fields that BuildXML reads at build time, so those calls must come
 * before a build for their values to appear. BuildTP1XML creates one Declaration under the root
 * and fills its info block. It then adds the individual's section, an optional spouse section and
 * a fixed series of dependant, credit, tuition and financial-statement sections under one form
 * element. The financial-statement builders share a running copy count, so fishing records are
 * numbered first and the later builders continue from that count.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.EFile;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.ProfileSupport.Util;

namespace Intuit.Tax.Canada.T12011.EFile
{
    public partial class TP1EFileBuilder : IEFileBuilder
    {
        /// <summary>
        /// Passed as the required flag to every Add*Value call in the fishing records.
        /// </summary>
        private const bool Mandatory = true;
        /// <summary>
        /// Written unchanged as DF9006 in each fishing record.
        /// </summary>
        private const int SlipCountMax = 4;

        /// <summary>
        /// These identifiers stay null until SetValue supplies them.
        /// </summary>
        private string _preparerNumber;
        private string _reperNumber;
        private string _softwareNumber;
        private string _softwareVersionNumber;
        private string _autoSoftwareNumber;

        /// <summary>
        /// Keys outside the switch are ignored. A repeated key overwrites the earlier value. A
        /// value that is not a string is stored as null because of the as cast.
        /// </summary>
        public void SetValue(EFileKey key, object value)
        {
            switch (key)
            {
                case EFileKey.PreparerNumber:
                    _preparerNumber = value as string;
                    break;
                case EFileKey.Representative:
                    _reperNumber = value as string;
                    break;
                case EFileKey.SoftwareCertificationNumber:
                    _softwareNumber = value as string;
                    break;
                case EFileKey.SoftwareSerialNumber:
                    _softwareVersionNumber = value as string;
                    break;
                case EFileKey.SoftwareAuthorizationNumber:
                    _autoSoftwareNumber = value as string;
                    break;
            }
        }

        #region IEFileBuilder Members

        public XElement BuildXML(TGPClient client)
        {
            // Uses default filing info with IsNetfile set to false.
            return BuildXML(client, new XmlFilingInfo() { IsNetfile = false });
        }

        public XElement BuildXML(TGPClient client, XmlFilingInfo filingInfo)
        {
            // Passes the identifier fields as they are at call time.
            return BuildTP1XML(client as T12011Client, _preparerNumber, _reperNumber, _softwareNumber, _softwareVersionNumber, _autoSoftwareNumber, filingInfo);

        }

        #endregion

        public XElement BuildTP1XML(T12011Client client, string noPrep, string noReper, string noLogiciel, string noSerieLogicel, string noAutoLogiciel, XmlFilingInfo filingInfo)
        {
            XElement root = new XElement("TP-1D");

            // Declaration / Declaration du logiciel
            XElement declaration = root.AddElement(new XElement("Declaration"));
            // The count is taken just after Declaration is added, when the root holds only that
            // element: Count 1 gives "1", and PadLeft(4, '0') gives "0001".
            declaration.Add(new XAttribute("noSeqDecl", root.Elements().ToList().Count().ToString().PadLeft(4, '0')));
            BuildReturnInfo(client, declaration.AddElement(new XElement("InfoDeclaration")), noPrep, noReper, noLogiciel, noSerieLogicel, noAutoLogiciel);

            // Form TP-1D
            XElement form = declaration.AddElement(new XElement("Formulaire_TP-1D"));

            // The individual's section is added on every build. The spouse section below is added
            // only when TP1.B[4] exceeds 1.
            BuildJacketAndSupportingSchedules(client, form.AddElement(new XElement("TP-1D_Particulier")));

            //TP-1 jacket information for the spouse
            if (client.TP1.B[4] > 1)
                BuildSpouse(client, form.AddElement(new XElement("TP-1D_Conjoint")));

            // Each builder appends to the form element, so the element order in the output follows
            // this call order.
            BuildExSpouses(client, form);
            BuildMinorChildren(client, form);
            BuildAdultDependants(client, form);
            BuildOtherDependants(client, form);
            BuildTuitionTransfer(client, form);
            BuildAdmissibleChildren(client, form);
            BuildChildCareExpenses(client, form);
            BuildCaregiverCredits(client, form);
            BuildCaregiverRespite(client, form);
            BuildDesignatedDependantChild(client, form);
            BuildDependantTuitionTransfer(client, form);
            BuildTuitionFees(client, form);
            BuildSelectedFinancialStatements(client, form);
            return root;
        }

        /// <summary>
        /// Each builder receives the copy count returned by the one before it, so numbering
        /// continues across statement types. The count returned by BuildTP80 is discarded.
        /// </summary>
        private static void BuildSelectedFinancialStatements(T12011Client t1Client, XElement @return)
        {
            var df = BuildTP1Fishing(t1Client, @return);
            df = BuildTP1Farming(t1Client, @return, df);
            df = BuildTP128(t1Client, @return, df);
            BuildTP80(t1Client, @return, df);
        }

        /// <summary>
        /// Returns how many fishing records were written. The four groups are read with the same
        /// index i, so each must have at least CopyCount entries.
        /// </summary>
        private static int BuildTP1Fishing(T12011Client t1Client, XElement @return)
        {
            var formGroup = t1Client.TP1Fishing;
            var t1FishingClientGroup = t1Client.TP1FishingClient;
            var t2121Group = t1Client.T2121CCASummary;
            var owners = t1Client.TP1FishingOwners;

            var copy = 0;
            for (var i = 0; i < formGroup.CopyCount; i++)
            {
                var data = formGroup[i];
                var owner = owners[i];
                var t1FishingClient = t1FishingClientGroup[i];
                var t2121f = t2121Group[i];
                // A copy is skipped when the owner's first value or data.B[3] is zero or negative.
                // Skipped copies do not advance the counter, so numbering stays contiguous. For
                // example, if copy 0 is skipped and copies 1 and 2 are kept, they are written as
                // DF9002 values 1 and 2.
                if (((TSingleGroup)owner[0]).R[0] <= 0)
                    continue;
                if (data.B[3] <= 0)
                    continue;
                copy++;

                // The container element is created on first use and reused afterwards. Each kept
                // copy adds its own Federales child to it.
                var dfElement = (@return.Element("Donnees_Financieres_Choisies") ?? @return.AddElement(new XElement("Donnees_Financieres_Choisies")))
                                .AddElement(new XElement("Federales"));
                dfElement.AddNumberValue("DF9002", copy, Mandatory);
                dfElement.AddNumberValue("DF9006", SlipCountMax, Mandatory);
                dfElement.AddStringValue("DF9007", data.S[6], Mandatory);
                dfElement.AddStringValue("DF9008", data.S[3], Mandatory);
                dfElement.AddStringValue("DF9009", data.S[14], Mandatory);
                dfElement.AddStringValue("DF900A", data.S[17], Mandatory);
                dfElement.AddStringValue("DF900B", data.S[0], Mandatory);
                // Spaces and hyphens are removed from this identifier before it is written.
                dfElement.AddStringValue("DF9010", StrUtil.StripSpacesAndHyphens(data.S[15]), Mandatory);
                dfElement.AddDateValue("DF9011", data.R[1], Mandatory);
                dfElement.AddDateValue("DF9012", data.R[2], Mandatory);
                dfElement.AddNumberValue("DF9015", 1, Mandatory);
                dfElement.AddStringValue("DF9016", data.S[10], Mandatory);
                // Repeats the owner value that passed the filter above.
                dfElement.AddCurrencyValue("DF9017", ((TSingleGroup)owner[0]).R[0], Mandatory, false);
                dfElement.AddStringValue("DF9018", EFileUtils.FormatTaxShelterNumber(data.S[11]), Mandatory);
                dfElement.AddNumberValue("DF9019", data.B[0], Mandatory);
                dfElement.AddStringValue("DF9020", FormatIdentificationNumber(data.S[12]), Mandatory);

                // Amounts come from the statement copy itself, the CCA summary copy and the
                // fishing client copy, all at index i.
                var dfInfo = dfElement.AddElement(new XElement("Informations_financieres"));
                dfInfo.AddCurrencyValue("DF8299", data.R[17], Mandatory, false);
                dfInfo.AddCurrencyValue("DF8523", data.R[26], Mandatory, false);
                dfInfo.AddCurrencyValue("DF8690", data.R[24], Mandatory, false);
                dfInfo.AddCurrencyValue("DF8710", data.R[25], Mandatory, false);
                dfInfo.AddCurrencyValue("DF8760", data.R[27], Mandatory, false);
                dfInfo.AddCurrencyValue("DF8810", data.R[29], Mandatory, false);
                dfInfo.AddCurrencyValue("DF8860", data.R[31], Mandatory, false);
                dfInfo.AddCurrencyValue("DF8963", data.R[38], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9060", data.R[32], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9062", data.R[21], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9136", data.R[23], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9137", data.R[30], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9138", data.R[20], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9224", data.R[22], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9270", data.R[4], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9281", data.R[103], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9368", data.R[42], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9369", data.R[43], Mandatory, false);
                // These six amounts come from the T2121CCASummary copy that shares this index.
                dfInfo.AddCurrencyValue("DF9923", t2121f.R[15], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9924", t2121f.R[16], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9925", t2121f.R[11], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9926", t2121f.R[13], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9927", t2121f.R[12], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9928", t2121f.R[14], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9931", data.R[80], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9932", data.R[81], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9933", data.R[82], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9935", data.R[41], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9936", data.R[44], Mandatory, false);
                // The last three amounts come from the TP1FishingClient copy that shares this
                // index.
                dfInfo.AddCurrencyValue("DF9943", t1FishingClient.R[12], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9945", t1FishingClient.R[14], Mandatory, false);
                dfInfo.AddCurrencyValue("DF9946", t1FishingClient.R[16], Mandatory, false);
            }

            // Returns zero when no copy qualifies. In that case no Donnees_Financieres_Choisies
            // element is created here.
            return copy;
        }
    }
}

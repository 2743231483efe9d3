/*
 * Supplies two field plug-ins that feed pick lists to the ProFileTL field machinery. One offers a
 * fixed table of two-letter country codes, each paired with a name from the form set's strings.
 * The other offers at most one value, read from the client's T1Info data. Both fill the inherited
 * FLineList with a TLineList and return it from GetStringList, and both answer true from
 * HasStringList. The country plug-in keeps its list between calls and rebuilds it only when the
 * requested language changes. The surname plug-in builds a fresh list on every call, so a change
 * in the client's data shows up the next time the list is requested.
 */
using System;

using System.IO;
using System.Xml.Serialization;

using ProFileTL;
using ProFileTL.Field;
using ProFileTL.Client;
using ProFileTL.FormSet;
using ProFileTL.Collection;

using Intuit.Tax.Engine.Field;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12011.Client
{
    #region Country

    /// <summary>
    /// Pick-list plug-in whose entries each join a fixed two-letter code to a name string looked up
    /// by index in the form set, in the shape "CODE: Name".
    /// </summary>
    public class TT1Country : FieldPlugIn
    {
        /// <summary>
        /// Returns the cached list when one already exists for the same language; otherwise it
        /// replaces the cache with a new list built from the glFinal language set. The cache lives
        /// in FLineList on this plug-in instance and is checked only against ALanguageID. AGPClient
        /// and AFieldCode therefore have no effect on a cached result: a second call with the same
        /// language returns the very same list object, even if it is made for a different client or
        /// field.
        /// </summary>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
           // Both conditions are needed, because FLineList is null on the first call and, after a
           // language switch, the old list still holds names from the earlier call. For example,
           // calls for language A, then A, then B build a list, reuse it, and build again.
           if ( (FLineList != null) && (FLineList.LanguageID == ALanguageID) )
              return FLineList;

           // A new object replaces the cached one instead of being cleared and refilled. A caller
           // still holding the old list therefore sees its entries unchanged.
           FLineList = new TLineList();
           // Stamping the language here is what lets the check above recognise a later call for
           // the same language and skip the rebuild.
           FLineList.LanguageID = ALanguageID;

           // The names come from the form set's glFinal language set. ALanguageID is not passed to
           // this lookup and only tags the list for the cache check. Strings is fetched once and
           // reused for every Add below, so AGPClient is consulted only here while the list is
           // built.
           ISparseStrings Strings = AGPClient.GPFormSet.GetLanguageSet( LanguageType.glFinal ).Strings;
           // Entries are added in ascending order of their two-letter code. The prefix is fixed
           // text and only the part after ": " comes from the strings, so the first two characters
           // of each entry hold the same code in every language. For example, the mstCanada line
           // yields "CA: " followed by whatever text the set holds for that constant.
           FLineList.Add("AD: " + Strings[T12011Main.mstAndorra]);
           FLineList.Add("AE: " + Strings[T12011Main.mstUnitedArabEmirates]);
           FLineList.Add("AF: " + Strings[T12011Main.mstAfghanistan]);
           FLineList.Add("AG: " + Strings[T12011Main.mstAntiguaAndBarbuda]);
           FLineList.Add("AI: " + Strings[T12011Main.mstAnguilla]);
           FLineList.Add("AL: " + Strings[T12011Main.mstAlbania]);
           FLineList.Add("AM: " + Strings[T12011Main.mstArmenia]);
           FLineList.Add("AN: " + Strings[T12011Main.mstNetherlandsAntilles]);
           FLineList.Add("AO: " + Strings[T12011Main.mstAngola]);
           FLineList.Add("AQ: " + Strings[T12011Main.mstAntarctica]);
           FLineList.Add("AR: " + Strings[T12011Main.mstArgentina]);
           FLineList.Add("AS: " + Strings[T12011Main.mstAmericanSamoa]);
           FLineList.Add("AT: " + Strings[T12011Main.mstAustria]);
           FLineList.Add("AU: " + Strings[T12011Main.mstAustralia]);
           FLineList.Add("AW: " + Strings[T12011Main.mstAruba]);
           FLineList.Add("AZ: " + Strings[T12011Main.mstAzerbaijan]);
           FLineList.Add("BA: " + Strings[T12011Main.mstBosniaHerzegovina]);
           FLineList.Add("BB: " + Strings[T12011Main.mstBarbados]);
           FLineList.Add("BD: " + Strings[T12011Main.mstBangladesh]);
           FLineList.Add("BE: " + Strings[T12011Main.mstBelgium]);
           FLineList.Add("BF: " + Strings[T12011Main.mstBurkinaFaso]);
           FLineList.Add("BG: " + Strings[T12011Main.mstBulgaria]);
           FLineList.Add("BH: " + Strings[T12011Main.mstBahrain]);
           FLineList.Add("BI: " + Strings[T12011Main.mstBurundi]);
           FLineList.Add("BJ: " + Strings[T12011Main.mstBenin]);
           FLineList.Add("BM: " + Strings[T12011Main.mstBermuda]);
           FLineList.Add("BN: " + Strings[T12011Main.mstBruneiDarussalam]);
           FLineList.Add("BO: " + Strings[T12011Main.mstBolivia]);
           FLineList.Add("BR: " + Strings[T12011Main.mstBrazil]);
           FLineList.Add("BS: " + Strings[T12011Main.mstBahamas]);
           FLineList.Add("BT: " + Strings[T12011Main.mstBhutan]);
           FLineList.Add("BV: " + Strings[T12011Main.mstBouvetIsland]);
           FLineList.Add("BW: " + Strings[T12011Main.mstBotswana]);
           FLineList.Add("BY: " + Strings[T12011Main.mstBelarus]);
           FLineList.Add("BZ: " + Strings[T12011Main.mstBelize]);
           FLineList.Add("CA: " + Strings[T12011Main.mstCanada]);
           FLineList.Add("CC: " + Strings[T12011Main.mstCocosKeelingIslands]);
           FLineList.Add("CF: " + Strings[T12011Main.mstCentralAfricanRepublic]);
           FLineList.Add("CG: " + Strings[T12011Main.mstCongo]);
           FLineList.Add("CH: " + Strings[T12011Main.mstSwitzerland]);
           FLineList.Add("CI: " + Strings[T12011Main.mstIvoryCoast]);
           FLineList.Add("CK: " + Strings[T12011Main.mstCookIslands]);
           FLineList.Add("CL: " + Strings[T12011Main.mstChile]);
           FLineList.Add("CM: " + Strings[T12011Main.mstCameroon]);
           FLineList.Add("CN: " + Strings[T12011Main.mstChina]);
           FLineList.Add("CO: " + Strings[T12011Main.mstColombia]);
           FLineList.Add("CR: " + Strings[T12011Main.mstCostaRica]);
           FLineList.Add("CU: " + Strings[T12011Main.mstCuba]);
           FLineList.Add("CV: " + Strings[T12011Main.mstCapeVerde]);
           FLineList.Add("CX: " + Strings[T12011Main.mstChristmasIsland]);
           FLineList.Add("CY: " + Strings[T12011Main.mstCyprus]);
           FLineList.Add("CZ: " + Strings[T12011Main.mstCzechRepublic]);
           FLineList.Add("DE: " + Strings[T12011Main.mstGermany]);
           FLineList.Add("DJ: " + Strings[T12011Main.mstDjibouti]);
           FLineList.Add("DK: " + Strings[T12011Main.mstDenmark]);
           FLineList.Add("DM: " + Strings[T12011Main.mstDominica]);
           FLineList.Add("DO: " + Strings[T12011Main.mstDominicanRepublic]);
           FLineList.Add("DZ: " + Strings[T12011Main.mstAlgeria]);
           FLineList.Add("EC: " + Strings[T12011Main.mstEcuador]);
           FLineList.Add("EE: " + Strings[T12011Main.mstRepublicOfEstonia]);
           FLineList.Add("EG: " + Strings[T12011Main.mstEgypt]);
           FLineList.Add("EH: " + Strings[T12011Main.mstWesternSahara]);
           FLineList.Add("ES: " + Strings[T12011Main.mstSPAIN]);
           FLineList.Add("ET: " + Strings[T12011Main.mstEthiopia]);
           FLineList.Add("FI: " + Strings[T12011Main.mstFinland]);
           FLineList.Add("FJ: " + Strings[T12011Main.mstFiji]);
           FLineList.Add("FK: " + Strings[T12011Main.mstFalklandIslandsMalvinas]);
           FLineList.Add("FM: " + Strings[T12011Main.mstMicronesia]);
           FLineList.Add("FO: " + Strings[T12011Main.mstFaroeIslands]);
           FLineList.Add("FR: " + Strings[T12011Main.mstFrance]);
           FLineList.Add("FX: " + Strings[T12011Main.mstFranceMetropolitan]);
           FLineList.Add("GA: " + Strings[T12011Main.mstGabon]);
           FLineList.Add("GB: " + Strings[T12011Main.mstUnitedKingdom]);
           FLineList.Add("GD: " + Strings[T12011Main.mstGrenada]);
           FLineList.Add("GE: " + Strings[T12011Main.mstGeorgia]);
           FLineList.Add("GF: " + Strings[T12011Main.mstFrenchGuiana]);
           FLineList.Add("GH: " + Strings[T12011Main.mstGhana]);
           FLineList.Add("GI: " + Strings[T12011Main.mstGibraltar]);
           FLineList.Add("GL: " + Strings[T12011Main.mstGreenland]);
           FLineList.Add("GM: " + Strings[T12011Main.mstGambia]);
           FLineList.Add("GN: " + Strings[T12011Main.mstGuinea]);
           FLineList.Add("GP: " + Strings[T12011Main.mstGuadeloupe]);
           FLineList.Add("GQ: " + Strings[T12011Main.mstEquatorialGuinea]);
           FLineList.Add("GR: " + Strings[T12011Main.mstGreece]);
           FLineList.Add("GT: " + Strings[T12011Main.mstGuatemala]);
           FLineList.Add("GU: " + Strings[T12011Main.mstGuam]);
           FLineList.Add("GW: " + Strings[T12011Main.mstGuineaBissau]);
           FLineList.Add("GY: " + Strings[T12011Main.mstGuyana]);
           FLineList.Add("HK: " + Strings[T12011Main.mstHongKong]);
           FLineList.Add("HM: " + Strings[T12011Main.mstHeardAndMcDonaldIslands]);
           FLineList.Add("HN: " + Strings[T12011Main.mstHonduras]);
           FLineList.Add("HR: " + Strings[T12011Main.mstCroatia]);
           FLineList.Add("HT: " + Strings[T12011Main.mstHaiti]);
           FLineList.Add("HU: " + Strings[T12011Main.mstHungary]);
           FLineList.Add("ID: " + Strings[T12011Main.mstIndonesia]);
           FLineList.Add("IE: " + Strings[T12011Main.mstIreland]);
           FLineList.Add("IL: " + Strings[T12011Main.mstIsrael]);
           FLineList.Add("IN: " + Strings[T12011Main.mstIndia]);
           FLineList.Add("IO: " + Strings[T12011Main.mstBritishIndianOceanTerr]);
           FLineList.Add("IQ: " + Strings[T12011Main.mstIraq]);
           FLineList.Add("IR: " + Strings[T12011Main.mstIranIslamicRepublicOf]);
           FLineList.Add("IS: " + Strings[T12011Main.mstIceland]);
           FLineList.Add("IT: " + Strings[T12011Main.mstItaly]);
           FLineList.Add("JM: " + Strings[T12011Main.mstJamaica]);
           FLineList.Add("JO: " + Strings[T12011Main.mstJordan]);
           FLineList.Add("JP: " + Strings[T12011Main.mstJapan]);
           FLineList.Add("KE: " + Strings[T12011Main.mstKenya]);
           FLineList.Add("KG: " + Strings[T12011Main.mstKyrgyzstan]);
           FLineList.Add("KH: " + Strings[T12011Main.mstCambodia]);
           FLineList.Add("KI: " + Strings[T12011Main.mstKiribati]);
           FLineList.Add("KM: " + Strings[T12011Main.mstComoros]);
           FLineList.Add("KN: " + Strings[T12011Main.mstSaintKittsAndNevis]);
           FLineList.Add("KP: " + Strings[T12011Main.mstKoreaDemocraticPeoples]);
           FLineList.Add("KR: " + Strings[T12011Main.mstKoreaRepublicOfCoree]);
           FLineList.Add("KW: " + Strings[T12011Main.mstKuwait]);
           FLineList.Add("KY: " + Strings[T12011Main.mstCaymanIslands]);
           FLineList.Add("KZ: " + Strings[T12011Main.mstKazakhstan]);
           FLineList.Add("LA: " + Strings[T12011Main.mstLaoPeoplesDemocratic]);
           FLineList.Add("LB: " + Strings[T12011Main.mstLebanon]);
           FLineList.Add("LC: " + Strings[T12011Main.mstSaintLucia]);
           FLineList.Add("LI: " + Strings[T12011Main.mstLiechtenstein]);
           FLineList.Add("LK: " + Strings[T12011Main.mstSriLanka]);
           FLineList.Add("LR: " + Strings[T12011Main.mstLiberia]);
           FLineList.Add("LS: " + Strings[T12011Main.mstLesotho]);
           FLineList.Add("LT: " + Strings[T12011Main.mstLithuania]);
           FLineList.Add("LU: " + Strings[T12011Main.mstLuxembourg]);
           FLineList.Add("LV: " + Strings[T12011Main.mstLatvia]);
           FLineList.Add("LY: " + Strings[T12011Main.mstLibyanArabJamahiriya]);
           FLineList.Add("MA: " + Strings[T12011Main.mstMorocco]);
           FLineList.Add("MC: " + Strings[T12011Main.mstMonaco]);
           FLineList.Add("MG: " + Strings[T12011Main.mstMadagascar]);
           FLineList.Add("MH: " + Strings[T12011Main.mstMarshallIslands]);
           FLineList.Add("ML: " + Strings[T12011Main.mstMali]);
           FLineList.Add("MM: " + Strings[T12011Main.mstMyanmar]);
           FLineList.Add("MN: " + Strings[T12011Main.mstMongolia]);
           FLineList.Add("MO: " + Strings[T12011Main.mstMacau]);
           FLineList.Add("MP: " + Strings[T12011Main.mstNorthernMarianaIslands]);
           FLineList.Add("MQ: " + Strings[T12011Main.mstMartinique]);
           FLineList.Add("MR: " + Strings[T12011Main.mstMauritania]);
           FLineList.Add("MS: " + Strings[T12011Main.mstMontserrat]);
           FLineList.Add("MT: " + Strings[T12011Main.mstMaltaMalte]);
           FLineList.Add("MU: " + Strings[T12011Main.mstMauritius]);
           FLineList.Add("MV: " + Strings[T12011Main.mstMaldives]);
           FLineList.Add("MW: " + Strings[T12011Main.mstMalawi]);
           FLineList.Add("MX: " + Strings[T12011Main.mstMexico]);
           FLineList.Add("MY: " + Strings[T12011Main.mstMalaysia]);
           FLineList.Add("MZ: " + Strings[T12011Main.mstMozambique]);
           FLineList.Add("NA: " + Strings[T12011Main.mstNamibia]);
           FLineList.Add("NC: " + Strings[T12011Main.mstNewCaledoniaFrench]);
           FLineList.Add("NE: " + Strings[T12011Main.mstNiger]);
           FLineList.Add("NF: " + Strings[T12011Main.mstNorfolkIsland]);
           FLineList.Add("NG: " + Strings[T12011Main.mstNigeria]);
           FLineList.Add("NI: " + Strings[T12011Main.mstNicaragua]);
           FLineList.Add("NL: " + Strings[T12011Main.mstNetherlandsPays]);
           FLineList.Add("NO: " + Strings[T12011Main.mstNorway]);
           FLineList.Add("NP: " + Strings[T12011Main.mstNepal]);
           FLineList.Add("NR: " + Strings[T12011Main.mstNauru]);
           FLineList.Add("NT: " + Strings[T12011Main.mstNeutralZone]);
           FLineList.Add("NU: " + Strings[T12011Main.mstNiue]);
           FLineList.Add("NZ: " + Strings[T12011Main.mstNewZealand]);
           FLineList.Add("OM: " + Strings[T12011Main.mstOman]);
           FLineList.Add("PA: " + Strings[T12011Main.mstPanama]);
           FLineList.Add("PE: " + Strings[T12011Main.mstPeru]);
           FLineList.Add("PF: " + Strings[T12011Main.mstFrenchPolynesia]);
           FLineList.Add("PG: " + Strings[T12011Main.mstPapuaNewGuinea]);
           FLineList.Add("PH: " + Strings[T12011Main.mstPhilippines]);
           FLineList.Add("PK: " + Strings[T12011Main.mstPakistan]);
           FLineList.Add("PL: " + Strings[T12011Main.mstPoland]);
           FLineList.Add("PM: " + Strings[T12011Main.mstSaintPierreAndMiquelon]);
           FLineList.Add("PN: " + Strings[T12011Main.mstPitcairn]);
           FLineList.Add("PR: " + Strings[T12011Main.mstPuertoRico]);
           FLineList.Add("PT: " + Strings[T12011Main.mstPortugal]);
           FLineList.Add("PW: " + Strings[T12011Main.mstPalau]);
           FLineList.Add("PY: " + Strings[T12011Main.mstParaguay]);
           FLineList.Add("QA: " + Strings[T12011Main.mstQatar]);
           FLineList.Add("RE: " + Strings[T12011Main.mstReunion]);
           FLineList.Add("RO: " + Strings[T12011Main.mstRomania]);
           FLineList.Add("RU: " + Strings[T12011Main.mstRussianFederation]);
           FLineList.Add("RW: " + Strings[T12011Main.mstRwanda]);
           FLineList.Add("SA: " + Strings[T12011Main.mstSaudiArabia]);
           FLineList.Add("SB: " + Strings[T12011Main.mstSolomonIslands]);
           FLineList.Add("SC: " + Strings[T12011Main.mstSeychelles]);
           FLineList.Add("SD: " + Strings[T12011Main.mstSudan]);
           FLineList.Add("SE: " + Strings[T12011Main.mstSweden]);
           FLineList.Add("SG: " + Strings[T12011Main.mstSingapore]);
           FLineList.Add("SH: " + Strings[T12011Main.mstSaintHelena]);
           FLineList.Add("SI: " + Strings[T12011Main.mstSlovenia]);
           FLineList.Add("SJ: " + Strings[T12011Main.mstSvalbardAndJanMayenIslands]);
           FLineList.Add("SK: " + Strings[T12011Main.mstSlovakia]);
           FLineList.Add("SM: " + Strings[T12011Main.mstSanMarino]);
           FLineList.Add("SN: " + Strings[T12011Main.mstSenegal]);
           FLineList.Add("SO: " + Strings[T12011Main.mstSomalia]);
           FLineList.Add("SR: " + Strings[T12011Main.mstSuriname]);
           FLineList.Add("ST: " + Strings[T12011Main.mstSaintTomeSaoTomeAndPrincipe]);
           FLineList.Add("SU: " + Strings[T12011Main.mstFormerUSSR]);
           FLineList.Add("SV: " + Strings[T12011Main.mstElSalvador]);
           FLineList.Add("SY: " + Strings[T12011Main.mstSyrianArabRepublic]);
           FLineList.Add("SZ: " + Strings[T12011Main.mstSwaziland]);
           FLineList.Add("TC: " + Strings[T12011Main.mstTurksAndCaicosIslands]);
           FLineList.Add("TD: " + Strings[T12011Main.mstChad]);
           FLineList.Add("TF: " + Strings[T12011Main.mstFrenchSouthernTerritories]);
           FLineList.Add("TG: " + Strings[T12011Main.mstTogo]);
           FLineList.Add("TH: " + Strings[T12011Main.mstThailand]);
           FLineList.Add("TJ: " + Strings[T12011Main.mstTajikistan]);
           FLineList.Add("TK: " + Strings[T12011Main.mstTokelau]);
           FLineList.Add("TM: " + Strings[T12011Main.mstTurkmenistan]);
           FLineList.Add("TN: " + Strings[T12011Main.mstTunisia]);
           FLineList.Add("TO: " + Strings[T12011Main.mstTonga]);
           FLineList.Add("TP: " + Strings[T12011Main.mstEastTimor]);
           FLineList.Add("TR: " + Strings[T12011Main.mstTurkey]);
           FLineList.Add("TT: " + Strings[T12011Main.mstTrinidadAndTobago]);
           FLineList.Add("TV: " + Strings[T12011Main.mstTuvalu]);
           FLineList.Add("TW: " + Strings[T12011Main.mstTaiwanProvinceOfChina]);
           FLineList.Add("TZ: " + Strings[T12011Main.mstTanzaniaUnitedRepublic]);
           FLineList.Add("UA: " + Strings[T12011Main.mstUkraine]);
           FLineList.Add("UG: " + Strings[T12011Main.mstUganda]);
           FLineList.Add("UM: " + Strings[T12011Main.mstUnitedStatesIslandsMinor]);
           FLineList.Add("US: " + Strings[T12011Main.mstUnitedStates]);
           FLineList.Add("UY: " + Strings[T12011Main.mstUruguay]);
           FLineList.Add("UZ: " + Strings[T12011Main.mstUzbekistan]);
           FLineList.Add("VA: " + Strings[T12011Main.mstVaticanCityState]);
           FLineList.Add("VC: " + Strings[T12011Main.mstSaintVincentAndTheGrenadin]);
           FLineList.Add("VE: " + Strings[T12011Main.mstVenezuela]);
           FLineList.Add("VG: " + Strings[T12011Main.mstVirginIslandsBritish]);
           FLineList.Add("VI: " + Strings[T12011Main.mstVirginIslandsUSA]);
           FLineList.Add("VN: " + Strings[T12011Main.mstVietNam]);
           FLineList.Add("VU: " + Strings[T12011Main.mstVanuatu]);
           FLineList.Add("WF: " + Strings[T12011Main.mstWallisAndFutunaIslands]);
           FLineList.Add("WS: " + Strings[T12011Main.mstSamoa]);
           FLineList.Add("YE: " + Strings[T12011Main.mstYemenRepublicOfYemen]);
           FLineList.Add("YT: " + Strings[T12011Main.mstMayotte]);
           FLineList.Add("YU: " + Strings[T12011Main.mstYugoslavia]);
           FLineList.Add("ZA: " + Strings[T12011Main.mstSouthAfrica]);
           FLineList.Add("ZM: " + Strings[T12011Main.mstZambia]);
           FLineList.Add("ZR: " + Strings[T12011Main.mstZaire]);
           FLineList.Add("ZW: " + Strings[T12011Main.mstZimbabwe]);

           // At this point the list holds one entry per Add above. It stays in FLineList and is
           // handed back unchanged to every later call for the same language, until a call with
           // another language replaces it.
           return FLineList;
        }

        /// <summary>
        /// Answers true whatever the client or field, and whether or not GetStringList has built
        /// the cached list yet.
        /// </summary>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
           return true;
        }
    }
    #endregion

    #region ProFile Processing

    //*** FieldElement File Plug-Ins ***
    public class T1SpouseSurName : FieldPlugIn
    {
        /// <summary>
        /// Pick-list plug-in whose list has zero or one entry, taken from position 4 of the
        /// client's T1Info.S. Unlike the country list, nothing is cached: every call builds a new
        /// list, so the result always reflects the value at the moment of the call. The same
        /// FLineList field is overwritten each time, so only the most recent result is kept on the
        /// instance.
        /// </summary>
        public override IStringList GetStringList(IGPClient AGPClient, IFieldCode AFieldCode, ushort ALanguageID)
        {
            // Replacing FLineList on each call discards the previous result. A value that has
            // since been emptied therefore no longer appears.
            FLineList = new TLineList();
            FLineList.LanguageID = ALanguageID;

            // The direct cast requires the client to be a T12011Client. Any other IGPClient makes
            // it throw InvalidCastException instead of returning an empty list.
            T12011Client LClient = (T12011Client)AGPClient;
            // Null and empty values are both skipped, so the list gets no entry rather than a
            // blank line. For example, "" gives an empty list, and a non-empty value gives a list
            // holding exactly that one string, unchanged and without a code prefix.
            if (!String.IsNullOrEmpty(LClient.T1Info.S[4]))
                FLineList.Add(LClient.T1Info.S[4]);

            // The language tag is set, but with no cache check in this plug-in it only travels
            // with the returned list.
            return FLineList;
        }

        /// <summary>
        /// Returns true for every client and field, even when the value is empty. The field
        /// therefore reports a list that may turn out to have no entries.
        /// </summary>
        public override bool HasStringList(IGPClient AGPClient, IFieldCode AFieldCode)
        {
            return true;
        }
    }
    #endregion
}

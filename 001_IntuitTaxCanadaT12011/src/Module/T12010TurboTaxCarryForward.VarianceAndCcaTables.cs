/*
 * Copies figures from a prior-year return, read through _adapter, into a T12011Client and its
 * expanding groups. LoadVariance stores line totals as snapshot items keyed by line number: it
 * takes most of them from two tables of number and field-name pairs, and builds a few by summing
 * provincial variants. LoadCcaTable and LoadCcaTable2 scan numbered balance and addition fields
 * and write a CCA class row for each positive balance. When Quebec data applies, they also store
 * any Quebec values that differ and mark those fields with FENoSlip. GetNisaPartnerInfo1164 fills
 * owner rows from numbered name, identifier and share fields.
 */
using System;
using Intuit.Tax.Canada.T12011.CarryForward.TurboTax;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T1;
using Intuit.Tax.Canada.T1.Module;
using ProFileTL.Field;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Group;

namespace Intuit.Tax.Canada.T12011.Module
{
    /**
     * This class is used to carry forward 2010 data from the TurboTax product.
    */
    public partial class T12010TurboTaxCarryForward : TT1CarryForwardModule
    {
        /// <summary>
        /// This function is used to set the snapshot variance numbers                 
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="retType"></param>
        internal void LoadVariance(T12011Client t1Client,int retType)
        {
            #region "Variances To Load"

            string[,] T1variances = new string[,] { { "101", "T1_101" }, 
                { "102", "T1_102" }, { "104", "T1_104" }, { "113", "T1_113" }, { "114", "T1_114" }, 
                { "152", "T1_152" }, { "115", "T1_115" }, { "119","T1_119" }, {"120","T1_120"}, {"121","T1_121"}, {"122","T1_122"},{"160","T1_160"},{"126","T1_126"} ,{"127","T1_127"},{"156","T1_156"},{"128","T1_128"},{"129","T1_129"},{"130","T1_130"},{"135","T1_135"},{"137","T1_137"},{"139","T1_139"},{"141","T1_141"},{"143","T1_143"},{"144","T1_144"},{"162","T1_162"},{"164","T1_164"},{"166","T1_166"},{"168","T1_168"},{"170","T1_170"},{"145","T1_145"},{"146","T1_146"},{"147","T1_147"},{"150","T1_150"}, 
                {"206","T1_206"},{"207","T1_207"},{"208","T1_208"},{"209","T1_209"},{"212","T1_212"},{"214","T1_214"},{"215","T1_215"},{"228","T1_228"},{"217","T1_217"},{"219","T1_219"},{"230","T1_230"},{"220","T1_220"},{"221","T1_221"},{"222","T1_222"},{"224","T1_224"},{"229","T1_229"},{"231","T1_231"},{"232","T1_232"},{"233","T1_233"},{"234","T1_234"},{"235","T1_235"},{"236","T1_236"},{"248","T1_248"},{"249","T1_249"},{"250","T1_250"},{"251","T1_251"},{"252","T1_252"},{"253","T1_253"},{"254","T1_254"},{"255","T1_255"},{"256","T1_256"},{"257","T1_257"},{"260","T1_260"},
                {"420","T1_420"},{"421","T1_421"},{"422","T1_422"},{"424","S1_500"},{"432","T1_432YT"},{"435","T1_435"},{"438","T1_438QC"},{"439","T1_439QC"},{"440","T1_440"},{"441","T1_441YT"},{"450","T1_450"},{"452","T1_452"},{"454","T1_454"},{"456","T1_456"},{"457","T1_457"},{"465","T1_465ON"},{"466","T1_466ON"},{"476","T1_476"},{"479","T1_479"},{"482","T1_482"},{"484","T1_484"},{"485","T1_485"},{"486","T1_486"} };

            // Same layout as T1variances, but read from form "S1". Line numbers 420 and 424 also
            // appear in T1variances, so AddSnapShotItem is called twice for each of them, with the
            // S1 value second.
            string[,] S1variances = new string[,] { { "300", "S1_300" }, { "301", "S1_301" }, { "303", "S1_303" },
                { "305", "S1_305" }, { "306", "S1_306" }, { "308", "S1_308" }, { "310", "S1_310" },
                { "312", "S1_312" }, { "314", "S1_314" }, { "315", "S1_315" }, { "316", "S1_316" },
                { "318", "S1_318" }, { "319", "S1_319" }, { "323", "S1_323" }, { "324", "S1_324" },
                { "326", "S1_326" }, { "330", "S1_330" }, { "331", "S1_331" }, { "332", "S1_332" },
                { "335", "S1_335" }, { "338", "S1_338" }, { "349", "S1_349" }, { "350", "S1_350" },
                {"426","S1_T626"},{"406","S1_406"},{"409","S1_409"},{"410","S1_410"},{"412","S1_412"},{"413","S1_413"},{"414","S1_414"},{"416","S1_416"},{"417","S1_417"},{"418","S1_418"},{"424","S1_T1206_4"},{"425","S1_T1_120"},{"427","S1_427"},{"420","S1_420"}};
            #endregion
            //Load T1 variance.
            for (int i = 0; i < T1variances.GetLength(0); i++)
            {
                // Column 0 is parsed with Convert.ToInt32, so each entry must be a digit string. A
                // malformed one throws FormatException, and the items added before it stay in the
                // client.
                t1Client.AddSnapShotItem(Convert.ToInt32(T1variances[i, 0]), Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", T1variances[i, 1])));
            }

            //Load S1 variance.
            for (int i = 0; i < S1variances.GetLength(0); i++)
            {
                // The S1 values are added after every T1 value, and the summed lines follow both
                // loops.
                t1Client.AddSnapShotItem(Convert.ToInt32(S1variances[i, 0]), Convert.ToDecimal(_adapter.GetFieldValue(retType, "S1", S1variances[i, 1])));
            }
            // sum current year taxes and refund
            t1Client.AddSnapShotItem(Convert.ToInt32("428"), Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", "T1_428") + _adapter.GetFieldValue(retType, "T1", "T1_428YT") + _adapter.GetFieldValue(retType, "T1", "T1_428NR")));
            t1Client.AddSnapShotItem(Convert.ToInt32("437"), Convert.ToDecimal(_adapter.GetFieldValue(retType, "T1", "T1_437") + _adapter.GetFieldValue(retType, "T1", "T1_437YT") + _adapter.GetFieldValue(retType, "T1", "T1_437ON") + _adapter.GetFieldValue(retType, "T1", "T1_437QC")));
            if (t1Client.T1Info.B[11] != 6) 
            {
                t1Client.AddSnapShotItem(Convert.ToInt32("448"), Convert.ToDecimal(_adapter.GetFieldValue(retType, "T2204", "T2204_F")));
            }
        }

        /// <summary>
        /// This function is used to load the Capital cost allowance assets from TurboTax
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="ccaClass"></param>
        /// <param name="ccaAsset"></param>
        /// <param name="start"></param>
        /// <param name="ucc"></param>
        /// <param name="mvOffset"></param>
        /// <param name="retType"></param>
        /// <param name="numVehicles"></param>
        /// <param name="quebecUcc"></param>
        private void LoadCcaTable(T12011Client t1Client, TExpandingGroup ccaClass, TExpandingGroup ccaAsset, string[] start, string ucc, string mvOffset, int retType, int numVehicles = 7, int quebecUcc = 0)
        {
            decimal currentValue;
            decimal additions;
            TSingleGroup ccaClassRow, ccaAssetRow;
            string formName, fieldName;
            decimal quebecUccFieldValue, quebecAdditions;
            
            #region Load CCA info for all forms but not vehicles
            // currentForm is start[0] and is never reassigned, so formName resolves to the same
            // value on each of the eight passes (k = 0..7, field indices 1..8).
            int k = 0;
            string currentForm = start[k];  //Use the Form Name in the List to do a lookup
            int currentProvidedField = 1;   // We start with 1 instead of 0 as we are passed an index to 1
            // The balance fields are then built as the prefix plus index plus "H", and the
            // additions fields as the prefix plus index plus "A". For example, prefix "UCC" gives
            // "UCC1H" and "UCC1A" on the first pass. ucc needs at least two characters or
            // Substring throws.
            string ucc2 = ucc.Substring(0, ucc.Length - 2); // Last two characters are the number... in UCC05 we only need UCC so we strip off the number
            // gcnt is the next row index in ccaClass. It carries over into the vehicle loop, so
            // vehicle rows come after the non-vehicle rows.
            int gcnt = 0;

            for (;k <= 7; k++)
            {
                formName = _adapter.GetFormName(currentForm);
                // For T1163 and T1273 the fields are read from start[1] instead of start[0]. start
                // therefore needs at least two entries, and a third (start[2]) is read once a row
                // is written.
                if (formName.Equals("T1163") || formName.Equals("T1273"))
                {
                    currentValue = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[1], ucc2 + currentProvidedField.ToString() + "H"));
                }
                else
                {
                    currentValue = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[0], ucc2 + currentProvidedField.ToString() + "H"));
                }

                // Only a positive balance writes a row. A zero or negative balance skips the slot,
                // but currentProvidedField still advances, so field indices stay tied to slot
                // numbers.
                if (currentValue > 0)
                {
                    //update CCA assets
                    ccaClass.CheckGroup(gcnt);
                    ccaClassRow = (TSingleGroup)ccaClass[gcnt];
                    if (formName.Equals("T1163") || formName.Equals("T1273"))
                    {
                        additions = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[1], ucc2 + currentProvidedField.ToString() + "A"));
                    }
                    else
                    {
                        additions = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[0], ucc2 + currentProvidedField.ToString() + "A"));
                    }

                    // The same additions amount is written to both Additions and ProceedsDeemed.
                    // UCC then receives the balance.
                    ccaClassRow.SetR((int)T1.SparseCCA.Additions, additions);
                    ccaClassRow.SetR((int)T1.SparseCCA.ProceedsDeemed, additions);
                    ccaClassRow.SetR((int)T1.SparseCCA.UCC, currentValue);

                    //save our UCC to the linked group
                    quebecUcc = StrUtil.StrToIntDef(start[2], 0);

                    if (ccaClassRow[(int)T1.SparseCCA.Additions] == 13)
                    {	// link with Tax Shelter group
                        ccaAssetRow = ccaAsset[ccaAsset.AddGroup()];
                        ccaClassRow.AddLink(ccaAssetRow);
                        ccaAssetRow.SetR((int)SCA.Description, ccaClassRow[(int)T1.SparseCCA.Additions]);
                        ccaAssetRow.SetR((int)SCA.Proceeds, ccaClassRow[(int)T1.SparseCCA.Additions]);
                        ccaAssetRow.SetB((int)SCA.Linked, 1);
                        ccaClassRow.SetB((int)SparseCCA.Linked, 1);
                        ccaAssetRow.SetS((int)SCA.Name, string.Format(t1Client.ResourceStrings[T12011Main.mstCCALinkDescription], ccaClassRow.SlipNo + 1, ccaClassRow.S[(int)SparseCCA.ClassReference]));
                    }

                    // quebecUcc holds start[2] parsed by StrToIntDef, with 0 if it does not parse,
                    // as set just above. Quebec values are read only when TP1License is set and
                    // that number is nonzero.
                    if (t1Client.TP1License && quebecUcc != 0)
                    {
                        // get Quebec equivalent boxes, if changed, set override flag
                        formName = _adapter.GetFormFieldName(start[1]);
                        // The Quebec fields are read from the form directory of start[1], using
                        // its form field name plus "_CLUCC_n" or "_CLASS_n". For slot 3 that is
                        // "<name>_CLUCC_3". formName is overwritten here, but the next pass
                        // reassigns it before use.
                        string formDirectory = _adapter.GetFormName(start[1]);

                        quebecUccFieldValue = Convert.ToDecimal(_adapter.GetFieldValue(retType, formDirectory, formName + "_" + string.Format("CLUCC_{0}", currentProvidedField.ToString())));
                        quebecAdditions = Convert.ToDecimal(_adapter.GetFieldValue(retType, formDirectory, formName + "_" + string.Format("CLASS_{0}", currentProvidedField.ToString())));

                        // Only a differing Quebec addition is stored in ProceedsOfDisposition and
                        // flagged with FENoSlip through AndOrRF. Equal values leave the field
                        // untouched.
                        if (additions != quebecAdditions)
                        {
                            ccaClassRow.SetR((int)SparseCCA.ProceedsOfDisposition, quebecAdditions);
                            ccaClassRow.AndOrRF((int)SparseCCA.ProceedsOfDisposition,
                                                    ~FieldFlags.FENoSlip,
                                                    FieldFlags.FENoSlip);
                        }

                        // Likewise, a Quebec balance that differs from the federal one goes into
                        // QuebecUCC with the same flag.
                        if (quebecUccFieldValue != currentValue)
                        {
                            ccaClassRow.SetR((int)SparseCCA.QuebecUCC, quebecUccFieldValue);
                            ccaClassRow.AndOrRF((int)SparseCCA.QuebecUCC,
                                                    ~FieldFlags.FENoSlip,
                                                    FieldFlags.FENoSlip);
                        }
                    }
                    // gcnt advances only when a row is written, so rows from this loop are packed
                    // without gaps.
                    gcnt++;
                }
                // The index advances on every pass, whether or not a row was written.
                currentProvidedField++;
            }
            #endregion

            #region Load CCA info for Vehicles only
            // The vehicle loop runs k from 0 to numVehicles inclusive. With the default of 7 that
            // is eight slots, indices 1..8.
            k = 0;
            currentProvidedField = 1;
            // The last two characters are dropped, so mvOffset needs at least two characters or
            // Substring throws.
            mvOffset = mvOffset.Substring(0, mvOffset.Length - 2); // This removes the index number at the end of MV1, MV2 because we are iterating 1-7
            // formName here is the form field name of start[0], and it stays fixed for the loop.
            // fieldName below reads the same value on each pass.
            formName = _adapter.GetFormFieldName(start[0]);
            for (;k <= numVehicles; k++)
            {
                //Some forms like T2124 and T2032 are shifted one to the left for Motor Vehicle Additions and the Proceeds(mv_mypsums). We will need to account
                //for this shift ( NOT READ BY FIELD NAME - READ BY LINE NUMBER!)
                fieldName = _adapter.GetFormFieldName(start[0]);
                //Account for Forms being LHS and RHS
                if (fieldName.Equals("T1163") || fieldName.Equals("T1273"))
                {
                    // The source of the additions depends on fieldName. T1163 and T1273 read
                    // start[1] with the bare prefix. T2124 and T2124C read start[0] with fieldName
                    // in front. T2032 reads "<fieldName>_MV_CCA<n>A", for example "T2032_MV_CCA2A"
                    // for slot 2. Every other form reads start[1]'s "_MV_CLUCC_n" field.
                    additions = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[1], mvOffset + currentProvidedField.ToString() + "A"));
                }
                else if (fieldName.Equals("T2124") || fieldName.Equals("T2124C"))
                {
                    additions = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[0], fieldName + mvOffset + currentProvidedField.ToString() + "A"));
                }
                else if (fieldName.Equals("T2032"))
                {
                    additions = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[0], fieldName + "_MV_CCA" + currentProvidedField.ToString() + "A"));
                }
                else
                {
                    additions = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[1], start[1] + "_MV_CLUCC_" + currentProvidedField.ToString()));
                }

                //Account for Forms Being LHS and RHS
                if (fieldName.Equals("T1163") || fieldName.Equals("T1273"))
                {
                    // The balance for T1163 and T1273 comes from start[1] with the bare prefix.
                    // Every other form reads start[0] with fieldName in front, for example "T2124"
                    // + prefix + "1H".
                    currentValue = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[1], mvOffset + currentProvidedField.ToString() + "H"));
                }
                else
                {
                    currentValue = Convert.ToDecimal(_adapter.GetFieldValue(retType, start[0], fieldName + mvOffset + currentProvidedField.ToString() + "H"));
                }

                // Vehicle rows get Additions and UCC but no ProceedsDeemed, unlike the rows
                // written by the first loop.
                if (currentValue > 0)
                {
                    //update CCA assets
                    ccaClass.CheckGroup(gcnt);
                    ((TSingleGroup)ccaClass[gcnt]).SetR((int)T1.SparseCCA.Additions, additions);
                    ((TSingleGroup)ccaClass[gcnt]).SetR((int)T1.SparseCCA.UCC, currentValue);
                    //save our UCC to the linked group
                    ccaClassRow = (TSingleGroup)ccaClass[gcnt];
                    // The Quebec comparison runs only when TP1License is set, formName is T2124,
                    // T2124C or T2032, and quebecUcc is nonzero. quebecUcc is the start[2] value
                    // if the first loop wrote a row; otherwise it is the parameter.
                    if (t1Client.TP1License)
                    {
                        // check to see if these forms exist for both L and Q 
                        if ((formName.Equals("T2124") || formName.Equals("T2124C") || formName.Equals("T2032")))
                        {
                            if (t1Client.TP1License && quebecUcc != 0)
                            {
                                // get Quebec equivalent boxes, if changed, set override flag
                                string quebecFieldName = _adapter.GetFormFieldName(start[1]);
                                string quebecFormName = _adapter.GetFormName(start[1]);

                                // The Quebec fields are "<name>_MV_CLUCC_n" for the balance and
                                // "<name>_MV_CLASS_n" for the additions, both read from start[1]'s
                                // form. Differing values are stored and flagged as in the first
                                // loop.
                                quebecUccFieldValue = Convert.ToDecimal(_adapter.GetFieldValue(retType, quebecFormName, quebecFieldName + "_MV_CLUCC_" + currentProvidedField.ToString()));
                                quebecAdditions = Convert.ToDecimal(_adapter.GetFieldValue(retType, quebecFormName, quebecFieldName + "_MV_CLASS_" + currentProvidedField.ToString()));

                                if (additions != quebecAdditions)
                                {
                                    ccaClassRow.SetR((int)SparseCCA.ProceedsOfDisposition, quebecAdditions);
                                    ccaClassRow.AndOrRF((int)SparseCCA.ProceedsOfDisposition,
                                                            ~FieldFlags.FENoSlip,
                                                            FieldFlags.FENoSlip);
                                }

                                if (quebecUccFieldValue != currentValue)
                                {
                                    ccaClassRow.SetR((int)SparseCCA.QuebecUCC, quebecUccFieldValue);
                                    ccaClassRow.AndOrRF((int)SparseCCA.QuebecUCC,
                                                            ~FieldFlags.FENoSlip,
                                                            FieldFlags.FENoSlip);
                                }
                            }
                        }
                    }
                }
                // In this loop gcnt advances on every pass, so vehicle slot n maps to row (rows
                // from the first loop + n - 1) whether or not earlier slots were written.
                gcnt++;
                currentProvidedField++;
            }
            #endregion
        }

        /// <summary>
        /// This function is used to load the Vehicle asset information using a different table structure
        /// </summary>
        /// <param name="t1Client"></param>
        /// <param name="ccaClass"></param>
        /// <param name="ccaAsset"></param>
        /// <param name="formName"></param>
        /// <param name="ccaGroup"></param>
        /// <param name="mvccaGroup"></param>
        /// <param name="returnType"></param>
        /// <param name="doQuebec"></param>
        internal void LoadCcaTable2(T12011Client t1Client, TExpandingGroup ccaClass, TExpandingGroup ccaAsset, string formName, string ccaGroup, string mvccaGroup, int returnType, bool doQuebec)
        {
            int i, j;
            decimal currValue, addition, qAddition, qCurrValue;
            TSingleGroup ccaClassRow;

            // The loop covers eight slots, fields ccaGroup + "1H" through ccaGroup + "8H". Each
            // positive balance takes a row from ccaClass.GetBlank instead of a tracked index, so
            // no counter is kept.
            for (i = 0; i <= 7; i++)
            {
                currValue = Convert.ToDecimal(_adapter.GetFieldValue(returnType, formName, ccaGroup + Convert.ToString(i + 1) + "H"));
                if (currValue > 0)
                {
                    ccaClassRow = ccaClass.GetBlank();
                    addition = Convert.ToDecimal(_adapter.GetFieldValue(returnType, formName, ccaGroup + Convert.ToString(i + 1) + "A"));
                    ccaClassRow.SetR((int)T1.SparseCCA.Additions, addition);
                    // As in LoadCcaTable, the addition is written to both Additions and
                    // ProceedsDeemed.
                    ccaClassRow.SetR((int)SparseCCA.ProceedsDeemed, addition);
                    ccaClassRow.SetR((int)T1.SparseCCA.UCC, currValue);

                    //save our UCC to the linked group
                    if (ccaClassRow[(int)T1.SparseCCA.Additions] == 13)
                    {	// link with Tax Shelter group
                        TSingleGroup ccaAssetRow;
                        ccaAssetRow = ccaAsset[ccaAsset.AddGroup()];
                        ccaClassRow.AddLink(ccaAssetRow);
                        ccaAssetRow.SetR((int)SCA.Description, ccaClassRow[(int)T1.SparseCCA.Additions]);
                        ccaAssetRow.SetR((int)SCA.Proceeds, ccaClassRow[(int)T1.SparseCCA.Additions]);
                        ccaAssetRow.SetB((int)SCA.Linked, 1);
                        ccaClassRow.SetB((int)SparseCCA.Linked, 1);
                        ccaAssetRow.SetS((int)SCA.Name, string.Format(t1Client.ResourceStrings[T12011.Client.T12011Main.mstCCALinkDescription], ccaClassRow.SlipNo + 1, ccaClassRow.S[(int)SparseCCA.ClassReference]));
                    }

                    // The Quebec values come from form "Q" + formName and fields "Q" + ccaGroup +
                    // n + "H"/"A". For formName "T776", ccaGroup "CCA" and i = 0, that is form
                    // "QT776" with fields "QCCA1H" and "QCCA1A".
                    if (doQuebec)
                    {
                        qAddition = Convert.ToDecimal(_adapter.GetFieldValue(returnType, "Q" + formName, "Q" + ccaGroup + Convert.ToString(i + 1) + "H"));
                        qCurrValue = Convert.ToDecimal(_adapter.GetFieldValue(returnType, "Q" + formName, "Q" + ccaGroup + Convert.ToString(i + 1) + "A"));

                        // qCurrValue holds the Quebec "A" field and qAddition the Quebec "H"
                        // field. So this compares the additions, and the next test compares the
                        // balances.
                        if (addition != qCurrValue)
                        {
                            ccaClassRow.SetR((int)SparseCCA.ProceedsOfDisposition, qCurrValue);
                            ccaClassRow.AndOrRF((int)SparseCCA.ProceedsOfDisposition,
                                                    ~FieldFlags.FENoSlip,
                                                    FieldFlags.FENoSlip);
                        }

                        // A differing Quebec balance is stored in QuebecUCC and flagged with
                        // FENoSlip.
                        if (currValue != qAddition)
                        {
                            ccaClassRow.SetR((int)SparseCCA.QuebecUCC, qAddition);
                            ccaClassRow.AndOrRF((int)SparseCCA.QuebecUCC,
                                                    ~FieldFlags.FENoSlip,
                                                    FieldFlags.FENoSlip);
                        }
                    }
                }
            }

            // The vehicle slots use mvccaGroup over the same eight indices. Both fields are read
            // on every pass, before the balance check. These rows get no ProceedsDeemed and no
            // asset link.
            for (j = 0; j <= 7; j++)
            {
                addition = Convert.ToDecimal(_adapter.GetFieldValue(returnType, formName, mvccaGroup + Convert.ToString(j + 1) + "A"));
                currValue = Convert.ToDecimal(_adapter.GetFieldValue(returnType, formName, mvccaGroup + Convert.ToString(j + 1) + "H"));
                if (currValue > 0)
                {
                    ccaClassRow = ccaClass.GetBlank();
                    ccaClassRow.SetR((int)T1.SparseCCA.Additions, addition);
                    ccaClassRow.SetR((int)T1.SparseCCA.UCC, currValue);
                    if (doQuebec)
                    {
                        // The same crossed naming applies here: qCurrValue is the Quebec "A" field
                        // and qAddition is the Quebec "H" field.
                        qCurrValue = Convert.ToDecimal(_adapter.GetFieldValue(returnType, "Q" + formName, "Q" + mvccaGroup + Convert.ToString(j + 1) + "A"));
                        qAddition = Convert.ToDecimal(_adapter.GetFieldValue(returnType, "Q" + formName, "Q" + mvccaGroup + Convert.ToString(j + 1) + "H"));


                        // Only a Quebec addition that differs from the federal one is stored in
                        // ProceedsOfDisposition and flagged.
                        if (addition != qCurrValue)
                        {
                            ccaClassRow.SetR((int)SparseCCA.ProceedsOfDisposition, qCurrValue);
                            ccaClassRow.AndOrRF((int)SparseCCA.ProceedsOfDisposition,
                                                    ~FieldFlags.FENoSlip,
                                                    FieldFlags.FENoSlip);
                        }

                        // Only a Quebec balance that differs is stored in QuebecUCC and flagged.
                        if (currValue != qAddition)
                        {
                            ccaClassRow.SetR((int)SparseCCA.QuebecUCC, qAddition);
                            ccaClassRow.AndOrRF((int)SparseCCA.QuebecUCC,
                                                    ~FieldFlags.FENoSlip,
                                                    FieldFlags.FENoSlip);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// This function is used to get the list of non-resident owners
        /// </summary>
        /// <param name="ownersGroup"></param>
        /// <param name="start"></param>
        /// <param name="fldName"></param>
        /// <param name="percent"></param>
        /// <param name="lastName"></param>
        /// <param name="firstName"></param>
        /// <param name="corpName"></param>
        /// <param name="pin"></param>
        /// <param name="retType"></param>
        /// <returns></returns>
        private int GetNisaPartnerInfo1164(TExpandingGroup ownersGroup, string start, string fldName, string percent, string lastName, string firstName, string corpName, string pin, int retType)
        {
            TSingleGroup ownerRow;
            decimal partnerShare;

            partnerShare = 0;

            // Rows are filled starting at index 2, after CheckGroup(6) is called. gindx advances
            // once per recorded owner, so the five records use at most rows 2..6.
            ownersGroup.CheckGroup(6);
            int recIndx = 0;
            int gindx = 2;

            for (; recIndx <= 4; recIndx++)
            {
                ownerRow = (TSingleGroup)ownersGroup[gindx];
                // Field names are fldName + the part name + recIndx + "1", because 1.ToString()
                // appends "1". For example, fldName "P", percent "PCT" and recIndx 3 give
                // "PPCT31".
                decimal shareValue = Convert.ToDecimal(_adapter.GetFieldValue(retType, start, fldName + percent + recIndx.ToString() + 1.ToString()));
                string lastNameValue = _adapter.GetFieldText(retType, start, fldName + lastName + recIndx.ToString() + 1.ToString());
                // An owner is recorded only when its last name is non-empty. The share is read on
                // every pass but stored only for recorded owners.
                if (!string.IsNullOrEmpty(lastNameValue))
                {
                    ownerRow.SetS((int) NisaPartner.FirstName, _adapter.GetFieldText(retType, start, fldName + firstName + recIndx.ToString() + 1.ToString()));
                    ownerRow.SetS((int) NisaPartner.LastName, lastNameValue);
                    ownerRow.SetS((int) NisaPartner.CorporationName, _adapter.GetFieldText(retType, start, fldName + corpName + recIndx.ToString() + 1.ToString()));
                    ownerRow.SetS((int) NisaPartner.PartnerIdentificationNumber, _adapter.GetFieldText(retType, start, fldName + pin + recIndx.ToString() + 1.ToString()));

                    ownerRow.SetR((int) NisaPartner.Share, shareValue);

                    partnerShare += shareValue;

                    gindx++;
                }
            }

            // The method returns -1 whatever was read, so callers get no count or total from it.
            return -1;
        }
    }
}

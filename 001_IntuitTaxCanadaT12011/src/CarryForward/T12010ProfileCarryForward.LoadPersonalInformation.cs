using System;
using Intuit.Tax.Engine.Client;
using Intuit.Tax.Engine.Util;
using Intuit.Tax.Canada.T12011.Client;
using Intuit.Tax.Canada.T1.Util;
using Intuit.Tax.Canada.T12011.Module;
using Intuit.Tax.ProfileSupport.Util;
using Intuit.Tax.ProfileSupport.Misc;
using ProFileTL;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Field;

namespace Intuit.Tax.Canada.T12011.CarryForward
{
    static partial class T12010ProfileCarryForward
    {
        /// <summary>
        /// This Function will copy all the personal information needed from the previous year.
        /// </summary>
        /// <param name="T1Client">T1Client</param>
        /// <param name="T1Spouse">T1Spouse</param>
        /// <param name="LastYear">LastYear</param>
        /// <param name="LastYearSpouse">LastYearSpouse</param>
        /// <param name="TaxPayer">TaxPayer</param>
        /// <param name="Coupled">Coupled</param>
        /// <param name="Widowed">Widowed</param>

        public static void CalcCarryForward_LoadPersonalInformation(
            T12011Client T1Client,
            T12011Client T1Spouse,
            IGPClient LastYear,
            IGPClient LastYearSpouse,
            bool TaxPayer,
            bool Coupled,
            bool Widowed )
        {
            ISingleGroup T1Info_LastYear = (ISingleGroup)LastYear.GetGroup("T1Info");
            ISingleGroup TP1_LastYear = (ISingleGroup)LastYear.GetGroup("TP1");
            ISingleGroup T1_LastYear = (ISingleGroup)LastYear.GetGroup("T1");
            ISingleGroup T1013_LastYear = (ISingleGroup)LastYear.GetGroup("T1013");
            ISingleGroup RC59_LastYear = (ISingleGroup)LastYear.GetGroup("RC59");
            ISingleGroup TP1Calc_LastYear = (ISingleGroup)LastYear.GetGroup("TP1Calc");
            ISingleGroup MR69_LastYear = (ISingleGroup)LastYear.GetGroup("MR69");
            // Y, M and D are shared by every DecodeDate call below and only Y is read. A branch
            // that skips its decode leaves them holding an earlier value, but that value is never
            // used there.
            int Y = 0, M = 0, D = 0;
            ISingleGroup T1InfoSpouse_LastYear = (ISingleGroup)null;
            if ( LastYearSpouse != null )
                T1InfoSpouse_LastYear = (ISingleGroup)LastYearSpouse.GetGroup("T1Info");

            // T1Info
            T1TaxUtil.CopyStrings(T1Client.T1Info, T1Info_LastYear, new int[]
            {
				 0,  1,  2,  3,  4, 12, 15, 16, 34, 35, 36, 37, 38
            });

            // The GlobalOptions null check comes first, so the option lookup is only made when
            // options exist. With no options, preparer, reviewer and partner are never copied.
            if( T1Client.GPFormSet.GlobalOptions != null && T1Client.GPFormSet.Get_GeneralOptionCheckBox( StructUtil.ModuleOptionsKey_CarryforwardPreparer ) )
                T1Client.T1Info.S[13] = T1Info_LastYear.S[13];

            if( T1Client.GPFormSet.GlobalOptions != null && T1Client.GPFormSet.Get_GeneralOptionCheckBox( StructUtil.ModuleOptionsKey_CarryforwardReviewer ) )
                T1Client.T1Info.S[17] = T1Info_LastYear.S[17];

            if( T1Client.GPFormSet.GlobalOptions != null && T1Client.GPFormSet.Get_GeneralOptionCheckBox( StructUtil.ModuleOptionsKey_CarryforwardPartner ) )
                T1Client.T1Info.S[14] = T1Info_LastYear.S[14];

            // if last year's status order form was T6 reassessed and it was forwarded then carry it forward
            if( T1Info_LastYear.B[11] == 6 && ( TP1_LastYear.SF[1] & FieldFlags.fForwarded ) != 0 )
            {
                // The TP1 string is copied only when last year's status was 6 and the field was
                // itself forwarded, and the forwarded flag is re-applied on the new field.
                T1Client.TP1.S[1] = TP1_LastYear.S[1];
                T1Client.TP1.AndOrSF( 1, unchecked( ( FieldFlags )( ~( ( byte )FieldFlags.fForwarded ) ) ), FieldFlags.fForwarded );
            }

            // Only the taxpayer receives these fields; a spouse return keeps its own.
            if( TaxPayer )
            {
                // Dependent, Single, Married info copied first
                T1TaxUtil.CopyStrings( T1Client.T1Info, T1Info_LastYear, new int[]
                 {
                     5,  6,  7,  8, 10, 49, 62
                 } );
                // NF is carried forward as NL
                if( T1Info_LastYear.S[9] == "NF" )
                    T1Client.T1Info.S[9] = "NL";
                else
                    T1Client.T1Info.S[9] = T1Info_LastYear.S[9];
                // Field 11 is assigned separately from the CopyStrings list above.
                T1Client.T1Info.AssignS( 11, T1Info_LastYear, 11 );
            }

            // reassessed response and reassessed voided
            T1TaxUtil.CopyBooleans( T1Client.T1Info, T1Info_LastYear, new int[]
            {
                0,  1,  4, 10, 23
            } );

            // authorization to rep in dispute #
            T1TaxUtil.CopyStrings( T1Client.T1Info, T1Info_LastYear, new int[]
            {
                32
            } );

            // dispute #
            T1TaxUtil.CopyReals( T1Client.T1Info, T1Info_LastYear, new int[]
            {
                3
            } );

            if( T1013_LastYear.B[0] == 1 )
            {
                // When last year's T1013 was flagged, the new return records the prior tax year
                // (TaxYear - 1, so 2010 when TaxYear is 2011) rather than copying last year's
                // R[13]/R[14], which would now be a year stale.
                T1Client.T1Info.R[13] = ( decimal )( int )( T12011Client.TaxConstants.TaxYear - 1 );
                if( T1013_LastYear.R[10] > 0 )
                {
                    // The decode only runs for a positive date value, so an empty date never
                    // produces a year in R[14].
                    TDateTime.DecodeDate( T1013_LastYear.R[10], ref Y, ref M, ref D );
                    T1Client.T1Info.R[14] = ( decimal )Y;
                }
                // A non-numeric or empty S[26] becomes 0 instead of throwing. The cast to byte
                // truncates values above 255.
                T1Client.T1Info.B[43] = ( byte )StrUtil.StrToIntDef( T1013_LastYear.S[26], 0 );

                if( T1013_LastYear.B[12] != 0 )
                    T1Client.T1Info.B[44] = 2;
            }
            else
            {
                // Without a current T1013 flag, last year's stored values carry forward unchanged,
                // so a representative year recorded in an earlier year survives.
                T1TaxUtil.CopyReals( T1Client.T1Info, T1Info_LastYear, new int[]
                 {
                    13, 14
                 } );
                T1TaxUtil.CopyBooleans( T1Client.T1Info, T1Info_LastYear, new int[]
                {
                    43, 44
                } );
            }

            // 883 reassessment data 
            if( RC59_LastYear.B[71] != 0 )
            {
                // This follows the same pattern as the T1013 block, but it is driven by RC59 and
                // fills R[15]/R[16] and B[45]/B[46].
                T1Client.T1Info.R[15] = ( decimal )T12011Client.TaxConstants.TaxYear - 1;
                if( RC59_LastYear.R[70] > 0 )
                {
                    TDateTime.DecodeDate( RC59_LastYear.R[70], ref Y, ref M, ref D );
                    T1Client.T1Info.R[16] = ( decimal )Y;
                }
                T1Client.T1Info.B[45] = RC59_LastYear.B[72];

                if( RC59_LastYear.B[70] != 0 )
                    T1Client.T1Info.B[46] = 2;
            }
            else
            {
                // Without a current RC59 flag, last year's stored values carry forward unchanged.
                T1TaxUtil.CopyReals( T1Client.T1Info, T1Info_LastYear, new int[]
                 {
                    15, 16
                 } );
                T1TaxUtil.CopyBooleans( T1Client.T1Info, T1Info_LastYear, new int[]
                {
                    45, 46
                } );
            }

            // 6013-AR Request 
            // B[17] and B[18] are on page 2 extras but are part of this request from the FF.
            if( (TP1Calc_LastYear.B[2] > 1) && ( MR69_LastYear.B[14] > 0 ) && ( SetUtil.IsIn<byte>(MR69_LastYear.B[13], 1, 2)) )
            {
                // All three conditions must hold: TP1Calc B[2] above 1, MR69 B[14] set, and MR69
                // B[13] equal to 1 or 2. Otherwise the previous values carry forward.
                T1Client.T1Info.R[17] = ( decimal )T12011Client.TaxConstants.TaxYear - 1;
                if( MR69_LastYear.R[0] > 0 )
                {
                    TDateTime.DecodeDate( MR69_LastYear.R[0], ref Y, ref M, ref D );
                    // The year stored here is three years after the decoded MR69 date; a date
                    // falling in 2010 gives R[18] = 2013. R[18] is left untouched when MR69 R[0]
                    // is zero or negative.
                    T1Client.T1Info.R[18] = ( decimal )Y + 3;
                }
            }
            else
            {
                T1TaxUtil.CopyReals( T1Client.T1Info, T1Info_LastYear, new int[]
                 {
                    17, 18
                 } );
            }

            // Partner's Information
            if( T1Info_LastYear[6] > 0 )
            {
                // When last year's field 6 is set, the partner status is reset to 0 in both T1 and
                // T1Info, overriding any taxpayer copy, and the field is re-flagged as forwarded.
                T1Client.T1.B[6] = 0;
                T1Client.T1Info.B[11] = 0;
                T1Client.T1Info.AndOrBF( 11, unchecked( ( FieldFlags )( ~( ( byte )FieldFlags.fForwarded ) ) ), FieldFlags.fForwarded );
            }
            else if( TaxPayer == true )
            {
                // The taxpayer's status comes from last year's T1Info B[11] and is mirrored into
                // T1 B[6] so the two stay equal.
                T1Client.T1Info.B[11] = T1Info_LastYear.B[11];
                T1Client.T1.B[6]      = T1Info_LastYear.B[11];

                // The spouse record is updated only when both the new spouse client and last
                // year's spouse data exist.
                if( T1Spouse != null && T1InfoSpouse_LastYear != null )
                {
                    T1Spouse.T1Info.B[11] = T1InfoSpouse_LastYear.B[11];
                    T1Spouse.T1.B[6] = T1InfoSpouse_LastYear.B[11];
                }
            }

            // B[28] copies only when last year's value was itself marked forwarded, so a value
            // entered fresh last year does not carry.
            if( ( ( T1Info_LastYear.BF[28] & FieldFlags.fForwarded ) != 0 ) == true )
            {
                T1Client.T1Info.B[28] = T1Info_LastYear.B[28];
                T1Client.T1Info.AndOrBF( 28, unchecked( ( FieldFlags )( ~( ( byte )FieldFlags.fForwarded ) ) ), FieldFlags.fForwarded );
            }

            // T1InfoSpouse_LastYear is non-null exactly when LastYearSpouse is non-null, so this
            // read is guarded by the same test.
            if( LastYearSpouse != null )
                T1Client.T1Info.B[50] = T1InfoSpouse_LastYear.B[11];

            T1Client.T1Info.AssignS( 18, T1Info_LastYear, 18 );

            // shared custody payor or recipient info
            if( ( ( T1Info_LastYear.BF[27] & FieldFlags.fForwarded ) != 0 ) == true )
            {
                // This is the same forwarded-only rule as B[28], applied to shared custody.
                T1Client.T1Info.B[27] = T1Info_LastYear.B[27];
                T1Client.T1Info.AndOrBF( 27, unchecked( ( FieldFlags )( ~( ( byte )FieldFlags.fForwarded ) ) ), FieldFlags.fForwarded );
            }

            T1Client.T1Info.B[25] = T1Info_LastYear.B[25];
            T1Client.T1Info.B[36] = T1Info_LastYear.B[36];
            T1Client.T1Info.B[39] = T1Info_LastYear.B[39];

            // Application for Commissioner's Waivers or Cancellation and information about hardship
            T1TaxUtil.CopyBooleans( T1Client.T1, T1_LastYear, new int[]
            {
                8
            } );

            if( TaxPayer == true )
            {
                if( Widowed == true )
                {
                    //in the year of the death of a taxpayer, if Combined w./ Spouse bit clicked then copy into persons(taxpayer) filing status
                    StructUtil.Assign2Bytes(T1Client.T1, 3, T1Client.T1Info, 10, (byte)3);
                    // In the year of death the filing status is forced to 3 and last year's field
                    // 4 is copied. The year-of-death test below may then assign field 4 again.
                    T1Client.T1Info[4] = T1Info_LastYear[4];
                }
                else
                    StructUtil.Assign2Bytes( T1Client.T1, 3, T1Client.T1Info, 10, T1Info_LastYear.B[10] );
            }
            else
            {
                // For the spouse, last year's filing status is copied as is, even when widowed.
                StructUtil.Assign2Bytes( T1Client.T1, 3, T1Client.T1Info, 10, T1Info_LastYear.B[10] );
            }

            // Year of Death
            if( T1Info_LastYear[4] >= TaxDates[1] )
                T1Client.T1Info[ 4 ] = T1Info_LastYear[ 4 ];

            // REGARDLESS OF COUPLED/WIDOWED/SEPERATED
            // You will need to implement this logic where whenever an overwritten 
            // value (via the Profile) is the case - you will need to take the previous 
            // year's entry as the entry for the current year - even for text fields.

            // ---STRINGS ONLY---
            // If Info5 title, name or address fields are overridden then copy previous year info (from T1Info which can actually be changed in TaxPayer)
            T1TaxUtil.StringCopyIfOverridden( T1Client.T1Info, T1Info_LastYear, new int[]
            {
                33, // AuthToRepInDispute
                39, // Title
                40, // First Name
                41, // Last Name
                42, // AddressLine1
                43, // AddressLine2
                44, // City
                45, // Province Code
                46, // Country
                47 // Postal Code
            } );

            T1TaxUtil.BooleanCopyIfOverridden( T1Client.T1Info, T1Info_LastYear, new int[]
            {
                8,  // 10002 Request
                9   // Submit Forms to the CRA only
            } );

            // For the spouse, a B[24] that differs from the spouse's own prior value keeps last
            // year's T1Info value and is flagged as forwarded. In every other case B[24] is taken
            // from last year's T1 B[1].
            if( TaxPayer == false && T1InfoSpouse_LastYear != null && T1InfoSpouse_LastYear.B[24] != T1Info_LastYear.B[24] )
            {
                T1Client.T1Info.B[24] = T1Info_LastYear.B[24];
                T1Client.T1Info.AndOrBF( 24, unchecked( ( FieldFlags )( ~( ( byte )FieldFlags.fForwarded ) ) ), FieldFlags.fForwarded );
            }
            else
            {
                T1Client.T1Info.B[24] = T1_LastYear.B[1];
            }

            // This must run after B[24] is settled so the carried-forward display reflects the
            // final value.
            T1TaxUtil.ShowAsCForward( T1Client.T1Info, Convert.ToByte( OFDType.Send ), 24 );

            // Copies the General Options from last year to the current year (new return)
            //   <General Option check box name="Copy Authorization to File"/>
            if( T1Client.GPFormSet.GlobalOptions != null && T1Client.GPFormSet.Get_GeneralOptionCheckBox( T12011Module.AuthorizationKey ) )
                T1Client.T1Info.B[15] = T1Info_LastYear.B[15];

            //   <General Option check box name="Copy Elections Canada"/>
            if( T1Client.GPFormSet.GlobalOptions != null && T1Client.GPFormSet.Get_GeneralOptionCheckBox( T12011Module.ElectionsCanadaKey ) )
                T1TaxUtil.CopyBooleans( T1Client.T1Info, T1Info_LastYear, new int[]
                 {
                    14
                 } );

            //   <General Option check box name="Copy Foreign Property"/>
            if( T1Client.GPFormSet.GlobalOptions != null && T1Client.GPFormSet.Get_GeneralOptionCheckBox( T12011Module.ForeignPropertyKey ) )
                T1TaxUtil.CopyBooleans( T1Client.T1Info, T1Info_LastYear, new int[]
                 {
                    17
                 } );

            //   <General Option check box name="Copy Default Carry Forwards"/>
            if( T1Client.GPFormSet.GlobalOptions != null && T1Client.GPFormSet.Get_GeneralOptionCheckBox( T12011Module.DefaultCarryForwardT1013Key ) )
                T1Client.T1013.B[0] = T1013_LastYear.B[0];
                
            // These fields copy only for an uncoupled taxpayer who is single, or married and not
            // widowed, and they use the filing status already set above. That status must
            // therefore be assigned before this block.
            if( TaxPayer == true && !Coupled )
            {
                // single, or married and not widowed
                if( (T1Client.T1Info.B[10] == 1) || ( ( T1Client.T1Info.B[10] == 2 ) && ( !Widowed ) ) )
                {
                    T1TaxUtil.CopyStrings( T1Client.T1Info, T1Info_LastYear, new int[]
                    {
                        21, 22, 23, 24
                    } );

                    T1TaxUtil.CopyReals( T1Client.T1Info, T1Info_LastYear, new int[]
                    {
                        1
                    } );

                    T1TaxUtil.CopyBooleans( T1Client.T1Info, T1Info_LastYear, new int[]
                    {
                        10
                    } );
                }
            }

            // If Info5 bank information are overridden then copy previous year info
            if( !Widowed )
            {
                // Banking fields are skipped for a widowed return, so the deceased's account data
                // is not carried.
                T1TaxUtil.StringCopyIfOverridden( T1Client.T1Info, T1Info_LastYear, new int[]
                {
                    25, // Bank Account Number
                    26, // Bank Transit Number
                    27, // Institution Number
                    28, // Institution Account Number
                    29, // Institution Country Code
                    30, // Institution Name
                    31,  // Institution Address1
                    48, // Name of beneficiary if deceased taxpayer
                    63 // Year of Death
                } );
            }

            // Set unconditionally as the last step, so every carried-forward return ends with
            // B[16] = 1 whatever branch ran.
            T1Client.T1Info.B[16] = 1;
        }
    }
}

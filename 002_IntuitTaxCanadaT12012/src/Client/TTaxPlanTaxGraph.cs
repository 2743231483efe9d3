/*
 * Two graph plug-ins draw one tax-plan copy. A pie chart splits income into after-tax, federal,
 * provincial and other payable amounts, and a bar chart shows four marginal rates. Each UpdateData
 * wraps its work in BeginUpdate and EndUpdate and clears the old data. It looks up the "Taxplan"
 * group and adds no data when CopyNo is not below the copy count. FlyOverGraph builds the hover
 * hint from the point's y value.
 */
using Intuit.Tax.Engine.Misc;
using Intuit.Tax.Engine.Group;
using Intuit.Tax.Engine.Form;
using Intuit.Tax.ProfileSupport.Util;
using ProFileTL.Client;
using ProFileTL.Group;
using ProFileTL.Form;

namespace Intuit.Tax.Canada.T12012.Client
{
   //class TTaxPlanTaxGraph | Pie Chart -------------------------------------
   internal class TTaxPlanTaxGraph : GraphPlugIn {
      public TTaxPlanTaxGraph( IGPClient aGPClient, System.Int32 aCopyNo ) : base( aGPClient, aCopyNo ) {
      }

      public override void FlyOverGraph( string name, decimal x, decimal y, int z, ref string hint ) {
         // The hint is the slice name followed by y, formatted by StrUtil.FloatToStrF in fixed
         // format, then a percent sign.
         hint = name + ":  " + StrUtil.FloatToStrF( y, TFloatFormat.ffFixed, 1, 0 ) + " %";
      }

      public override GraphType GetGraphType() {
         return GraphType.gtPie;
      }

      public override bool UpdateData() {
         var resources = GPClient.ResourceStrings;

         //Update Graph for copyNo
         Graph.BeginUpdate();
         Graph.ClearData();

         var taxPlan = GPClient.GetGroup( "Taxplan" ) as IMultiSingle;
         // This guard leaves an empty pie when the requested copy does not exist.
         if( CopyNo < taxPlan.CopyCount ) {
            var taxPlanValue = taxPlan[CopyNo];
            var pie = Graph as IPieGraph;

            // The label shows field 352 minus the sum of 325, 347 and 324: with 80000, 10000, 5000
            // and 1000 it shows 64000. The slice size is that difference passed through
            // MathUtil.CFindPos.
            pie.AddData( string.Format( resources[ T12012Main.mstPlanAfterTax ],
               taxPlanValue[352] - ( taxPlanValue[325] + taxPlanValue[347] + taxPlanValue[324] ) ),
               System.Convert.ToDouble( MathUtil.CFindPos( taxPlanValue[352] - 
                             ( taxPlanValue[325] + taxPlanValue[347] + taxPlanValue[324] ))), 0 );
            // Each slice's label shows one amount, but its size comes from other fields. Federal
            // is sized by 293, and provincial is sized by the sum of 176, 213 and 296.
            pie.AddData( string.Format( resources[ T12012Main.mstPlanFederalTax ],
               taxPlanValue[325] ), System.Convert.ToDouble( taxPlanValue[293] ), 0 );
            pie.AddData( string.Format( resources[ T12012Main.mstPlanProvincialTax ],
               taxPlanValue[347] ), System.Convert.ToDouble( taxPlanValue[176] + taxPlanValue[213] + taxPlanValue[296] ), 0 );
            // For other payable, field 324 is used both in the label and as the slice size.
            pie.AddData( string.Format( resources[ T12012Main.mstPlanOtherPayable ],
               System.Convert.ToDouble( taxPlanValue[324] ) ), System.Convert.ToDouble( taxPlanValue[324] ), 0 );
         }

         Graph.EndUpdate();
         return true;
      }
   }

   //class TTaxPlanMTRGraph | Bar Chart -------------------------------------
   internal class TTaxPlanMTRGraph : GraphPlugIn {
      public TTaxPlanMTRGraph( IGPClient aGPClient, System.Int32 aCopyNo ) : base( aGPClient, aCopyNo ) {
      }

      public override void FlyOverGraph( string name, decimal x, decimal y, int z, ref string hint ) {
         // The bar's y value is inserted into the localized marginal-rate format string.
         hint = string.Format( GPClient.ResourceStrings[ T12012Main.mstPlanMarginalRate ], y );
      }

      public override GraphType GetGraphType() {
         return GraphType.gtBar;
      }

      public override bool UpdateData() {
         //Update Graph for copyNo
         Graph.BeginUpdate();
         Graph.ClearData();

         var taxPlan = GPClient.GetGroup( "Taxplan" ) as IMultiSingle;
         var bar = Graph as IBarGraph;
         // The axis is fixed at 0 to 99 with a percent unit before the copy check, so an empty
         // chart keeps the same scale.
         bar.Style = BarGraphStyle.bgsParallel;
         bar.Columns = 1;
         bar.YMinMax = true;
         bar.YMinimum = 0;
         bar.YMaximum = 99;
         bar.UnitMeasure = "%";
         if( CopyNo < taxPlan.CopyCount ) {
            var taxPlanValue = taxPlan[CopyNo];
            var resources = GPClient.ResourceStrings;

            // Each bar gets one value, matching Columns = 1. The values come from R[258], R[259],
            // R[526] and R[260] in that order.
            bar.AddData( resources[ T12012Main.mstPlanMTRInterest ],
            new double[] { System.Convert.ToDouble( taxPlanValue.R[258] ) } );
            bar.AddData( resources[ T12012Main.mstPlanMTRDividends ],
               new double[] { System.Convert.ToDouble( taxPlanValue.R[259] ) } );
            bar.AddData( resources[ T12012Main.mstPlanMTREligibleDividends ],
                  new double[] { System.Convert.ToDouble( taxPlanValue.R[526] ) } );
            bar.AddData( resources[ T12012Main.mstPlanMTRCapitalGains ],
               new double[] { System.Convert.ToDouble( taxPlanValue.R[260] ) } );
         }

         // EndUpdate runs whether or not data was added, so every BeginUpdate above is closed.
         Graph.EndUpdate();
         return true;
      }
   }
}

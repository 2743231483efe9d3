using System;
using System.Reflection;
using Intuit.Tax.Engine.Misc;

namespace Intuit.Tax.Canada.T12012.Client
{
    /// <summary>
    /// The 2012 figures: every figure of the 2011 module's set for 2012 (its NextYearTaxConstants,
    /// copied in field by field, as this class extends the 2012 TaxConstantsBase rather than that
    /// class), and the figures below that came in for 2012.
    /// </summary>
    [Serializable]
    internal class CurrentYearTaxConstants : TaxConstantsBase
    {
        #region Constructor
        
        /// <summary>
        /// Constructor - sets all constants to the current tax year values
        /// </summary>
        public CurrentYearTaxConstants()
        {
            object figures = new Intuit.Tax.Canada.T12011.Client.NextYearTaxConstants();
            // This walks from the 2011 TaxConstantsBase up to object and takes each class's own
            // fields, including non-public ones. Fields declared only on NextYearTaxConstants
            // itself are not copied.
            for (Type type = typeof(Intuit.Tax.Canada.T12011.Client.TaxConstantsBase); type != typeof(object); type = type.BaseType)
            {
                // SetValue throws ArgumentException unless this is an instance of the field's
                // declaring type. Arrays and other reference values end up shared with the figures
                // object.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(this, field.GetValue(figures));
            }

            // Figures of what came in after the 2011 module's set was made: the birth dates of
            // the ages 61 and 72 for 2012, the other figures as they stand in the 2013 set.
            Age61BirthDate = DateConst.Jan01of1952;
            // These assignments must stay after the copy loop, or the copied 2011 values would
            // overwrite them.
            Age72BirthDate = DateConst.Jan01of1941;
            BC10142BasicTaxCreditMax = 5250.00m;
            BC10142BasicTaxCreditRate = 20.00m;
            BC10142CompletionLevel3Max = 5250.00m;
            BC10142CompletionLevel3Rate = 20.00m;
            BC10142CompletionLevel4Max = 5250.00m;
            BC10142CompletionLevel4Rate = 20.00m;
            BC10142EnhancedTaxCreditBasicRate = 50.00m;
            BC10142EnhancedTaxCreditCompletionRate = 50.00m;
            BC10142EnhancedTaxCreditMax = 7875.00m;
            BCHomeRenoTaxCreditRate = 10.0m;
            EmployeeProfitSharingPlayRate = 20.0m;
            GISCoupleBoth65 = 39600.0m;
            GISCoupleOne65 = 21840.0m;
            GISSingleIncomeLevel = 16512.0m;
            HomeBuyersCreditSK = 10000.0m;
            MBT1CNutrientManagementRate = 10.00m;
            ONChildrenAdditionalAmountDisability = 526.00m;
            ONHomeRenoCreditMax = 10000.00m;
            // This rate is a fraction (0.15), while BCHomeRenoTaxCreditRate above is a percentage
            // (10.0). TP1BSectionEEligiblePercentage is also a fraction.
            ONHomeRenoTaxCreditRate = 0.15m;
            ONTrilliumLowThreshold = 2.00m;
            ONTrilliumMinPayment = 10.00m;
            ONTrilliumMonthlyThreshold = 360.00m;
            PEFirefighterTaxCredit = 500.00m;
            PPIPRateFederal = 43.706M;
            S5CaregiverAmount = 2000m;
            T2204BasicAmount = 2000.00m;
            TP1129SecurityOptionRate = 75m;
            TP1129SpecialTaxPayableRate = 50m;
            TP1BSectionEEligiblePercentage = .20m;
            TP1BSectionEEligibleThreshold = 500.0m;
            TP1CreditForWorkersOver65Line6 = 5000.00m;
            TP1CreditForWorkersOver65Line7Max = 3000.00m;
            // 451.20 is 3000.00 × 0.1504, so this cap moves with Line7Max and Line8Multiplier.
            TP1CreditForWorkersOver65Line8Max = 451.20m;
            TP1CreditForWorkersOver65Line8Multiplier = 0.1504m;
            TP1CreditForWorkersOver65TaxRate = 0.20m;
            TP1LabourSponsoredFundsExcess = 5000.00m;
            TP1LabourSponsoredFundsMaxTaxCredit = 1250.00m;
            TP1MinimumVolunteerHours = 200.00m;
            TP1ScheduleAOtherDependantsBaseAmountMonthly = 250.42m;
            TP1VolunteerCompNotIncluded = 1100m;
            // Rows are {from, to, rate}, and each row starts where the one before ends, so moving
            // a bound means moving the next row's start too. For example, 33000 lies between 32925
            // and 34140, the row with rate 74.
            TP1CTaxCreditRateArray = new int[,]
            {
                { 0, 32925, 75 },
                { 32925, 34140, 74 },
                { 34140, 35365, 73 },
                { 35365, 36580, 72 },
                { 36580, 37800, 71 },
                { 37800, 39010, 70 },
                { 39010, 40245, 69 },
                { 40245, 41460, 68 },
                { 41460, 42670, 67 },
                { 42670, 43885, 66 },
                { 43885, 45115, 65 },
                { 45115, 46335, 64 },
                { 46335, 47555, 63 },
                { 47555, 48770, 62 },
                { 48770, 49995, 61 },
                { 49995, 90225, 60 },
                { 90225, 129530, 57 },
                { 129530, 130760, 54 },
                { 130760, 131985, 52 },
                { 131985, 133210, 50 },
                { 133210, 134445, 48 },
                { 134445, 135670, 46 },
                { 135670, 136895, 44 },
                { 136895, 138125, 42 },
                { 138125, 139350, 40 },
                { 139350, 140575, 38 },
                { 140575, 141805, 36 },
                { 141805, 143030, 34 },
                { 143030, 144265, 32 },
                { 144265, 145490, 30 },
                { 145490, 146715, 28 },
                { 146715, 0, 26 }
            };
        }
        #endregion
    }
}

/*
 * Holds several groups of tax constants as plain serializable classes with public auto-properties
 * and no behaviour. There is no constructor, validation or cross-field check, so every decimal is
 * zero and every array is null until a caller sets it. Groups with numbered names, such as
 * Base1/Rate1/Credit1 or the health premium levels, are not linked in code, so any ordering or
 * pairing among them is up to whoever fills and reads the objects.
 */
using System;
namespace Intuit.Tax.Canada.T12011.Client
{
    /// <summary>
    /// The attribute lets runtime serializers persist the backing fields of the auto-properties.
    /// Every member of this class is a decimal or an int, so an instance serializes as one flat
    /// record with no nested references.
    /// </summary>
    [Serializable()]
    public class TProvincialAmounts
    {

        public decimal BasicPersonalAmount { get; set; }

        public decimal AgeAmountMaximum { get; set; }

        public decimal AgeClawbackMinimum { get; set; }

        public decimal AgeClawbackRate { get; set; }

        public decimal SpouseAmountBase { get; set; }

        public decimal SpouseAmountMaximum { get; set; }

        public decimal EligibleDependantBase { get; set; }

        public decimal EligibleDependantMaximum { get; set; }

        public decimal InfirmDependantAmountBase { get; set; }

        public decimal InfirmDependantAmountMaximum { get; set; }

        public decimal DependantUnder18Amount { get; set; }

        public decimal SeniorsAmount { get; set; }

        public decimal PensionIncomeAmount { get; set; }

        public decimal CaregiverAmountBase { get; set; }

        public decimal CaregiverAmountMaximum { get; set; }

        public decimal DisabilityAmount { get; set; }

        public decimal DisabilitySupplement { get; set; }

        public decimal DisabilitySupplementBaseAmount { get; set; }

        /// <summary>
        /// Rates and amounts share the decimal type, and nothing here separates a fraction from a
        /// currency value. The scale of each value, such as 0.15 versus 15, is fixed only by the
        /// code that writes and reads it.
        /// </summary>
        public decimal EducationPartTimeRate { get; set; }

        public decimal EducationFullTimeRate { get; set; }

        public decimal TextBookPartTimeRate { get; set; }

        public decimal TextBookFullTimeRate { get; set; }

        public decimal EducationMaximumTransfer { get; set; }

        public decimal MedicalExpenseThreshold { get; set; }

        public decimal MedicalExpenseThresholdOtherDependants { get; set; }

        public decimal AmountForYoungChildren { get; set; }

        public decimal VolunteerFireFighterTaxCredit { get; set; } 

        /// <summary>
        /// Province is a plain int with no range check and defaults to 0, so an unset instance
        /// cannot be told apart from one explicitly set to 0.
        /// </summary>
        public int Province { get; set; }

    }



    /// <summary>
    /// Holds three parallel Base/Rate/Credit triples. Nothing enforces that Base1 through Base3
    /// rise or that each triple is fully set, so any triple left unset stays at zero for all three
    /// values.
    /// </summary>
    [Serializable()]
    public class TProvincialPoliticalAmounts
    {

        public decimal Base1 { get; set; }

        public decimal Rate1 { get; set; }

        public decimal Credit1 { get; set; }

        public decimal Base2 { get; set; }

        public decimal Rate2 { get; set; }

        public decimal Credit2 { get; set; }

        public decimal Base3 { get; set; }

        public decimal Rate3 { get; set; }

        public decimal Credit3 { get; set; }

    }

    /// <summary>
    /// Each of these many fields is set on its own. The numbered and suffixed names, such as
    /// Single, EligibleDepOrSpouse and AdjFamilyNetIncome1 through 10, imply groupings that no code
    /// here checks, so filling one variant does not fill its siblings.
    /// </summary>
    [Serializable()]
    public class TWITBAmounts
    {

        public decimal Base1Single { get; set; }

        public decimal Base1EligibleDepOrSpouse { get; set; }

        public decimal Rate1Single { get; set; }

        public decimal Rate1EligibleDepOrSpouse { get; set; }

        public decimal Base2Single { get; set; }

        public decimal Base2EligibleDepOrSpouse { get; set; }

        public decimal Base3Single { get; set; }

        public decimal Base3EligibleDepOrSpouse { get; set; }

        public decimal Rate2Single { get; set; }

        public decimal Rate2EligibleDepOrSpouse { get; set; }

        public decimal Base4 { get; set; }

        public decimal Rate3 { get; set; }

        public decimal WITBLimit { get; set; }

        public decimal Base5Single { get; set; }

        public decimal Base5EligibleDepOrSpouse { get; set; }

        public decimal Rate4Single { get; set; }

        public decimal Rate4SpouseDisability { get; set; }

        public decimal IncomeLevelDisabilitySupp { get; set; }

        public decimal IncomeLevelDisabilitySpouseSupp { get; set; }

        public decimal IncomeLevelDisabilitySpouseJointSupp { get; set; }

        public decimal AdjFamilyNetIncome1 { get; set; }

        public decimal AdjFamilyNetIncome2 { get; set; }

        public decimal AdjFamilyNetIncome3 { get; set; }

        public decimal AdjFamilyNetIncome4 { get; set; }

        public decimal AdjFamilyNetIncome5 { get; set; }

        public decimal IncomeLevelDisabilitySpouseNoDep { get; set; }

        public decimal IncomeLevelDisabilityBoth { get; set; }

        public decimal IncomeLevelDisabilitySpouseBothII { get; set; }

        public decimal AdjFamilyNetIncome6 { get; set; }

        public decimal AdjFamilyNetIncome7 { get; set; }

        public decimal AdjFamilyNetIncome8 { get; set; }

        public decimal AdjFamilyNetIncome9 { get; set; }

        public decimal AdjFamilyNetIncome10 { get; set; }

        public decimal Rate1EligibleDepNoEligibleSpouse { get; set; }

        public decimal Base2EligibleSpouseNoEligibleDependant { get; set; }

        public decimal Base2EligibleDepNoEligibleSpouse { get; set; }

        public decimal Rate3SpouseOrDep { get; set; }

        public decimal Base5EligibleDependantNoEligibleSpouse { get; set; }

        public decimal Base5EligibleDependantAndEligibleSpouse { get; set; }

    }

    /// <summary>
    /// The level thresholds are independent decimals. No check keeps each Minimum at or below its
    /// Maximum, or keeps level 2's range above level 1's, so contradictory bounds are stored as
    /// given.
    /// </summary>
    [Serializable()]
    public class THealthPremiums
    {

        public decimal HealthPremiumLevel1 { get; set; }

        public decimal HealthPremiumLevel2 { get; set; }

        public decimal HealthPremiumLevel3 { get; set; }

        public decimal HealthPremiumLevel4 { get; set; }

        public decimal HealthPremiumLevel5 { get; set; }

        public decimal HealthPremiumMax { get; set; }

        public decimal HealthPremiumLevel1Rate { get; set; }

        public decimal HealthPremiumLevel2Rate { get; set; }

        public decimal HealthPremiumLevel3Rate { get; set; }

        public decimal HealthPremiumLevel4Rate { get; set; }

        public decimal HealthPremiumLevel5Rate { get; set; }

        /// <summary>
        /// The lowercase "taxable" in these property names is part of the member names, so any
        /// name-based mapping must match that spelling.
        /// </summary>
        public decimal HealthPremiumtaxableIncomeMinimum { get; set; }

        public decimal HealthPremiumtaxableIncomeMaximum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel1Maximum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel2Minimum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel2Maximum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel3Minimum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel3Maximum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel4Minimum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel4Maximum { get; set; }

        public decimal HealthPremiumtaxableIncomeLevel5Minimum { get; set; }

    }

    [Serializable()]
    public class TSeniorsAmounts
    {
        /// <summary>
        /// Each array property defaults to null, so a caller must assign an array before indexing
        /// it. No length is enforced, either per array or across the six arrays. The setter stores
        /// the given array reference as is, so later changes to the caller's array show through
        /// this object.
        /// </summary>
        public decimal[] BasicService { get; set; }

        public decimal[] LaundryService { get; set; }

        public decimal[] Housekeeping { get; set; }

        public decimal[] FoodService { get; set; }

        public decimal[] NursingService { get; set; }

        public decimal[] PersonalCare { get; set; }
    }

    /// <summary>
    /// Like the other classes, this is a bag of independent decimals with no defaults beyond zero.
    /// The Nordic variants are separate fields and are not derived from their base counterparts.
    /// </summary>
    [Serializable()]
    public class TTP1DConstants
    {

        public decimal BaseIndividualSalesTaxCredit { get; set; }

        public decimal BaseSpouseSalesTaxCredit { get; set; }

        public decimal EligiblePersonalSalesTaxCredit { get; set; }

        public decimal LivingSelfPropertyTaxCredit { get; set; }

        public decimal LivingWithSpouseOrRoomatePropertyTaxCredit { get; set; }

        public decimal ChildFullTime { get; set; }

        public decimal ChildPartTime { get; set; }

        public decimal BaseIndividualNordicVillage { get; set; }

        public decimal BaseSpouseNordicVillage { get; set; }

        public decimal ChildFullTimeNordic { get; set; }

        public decimal ChildPartTimeNordic { get; set; }

        /// <summary>
        /// The percentage's scale, fraction or whole number, is not fixed here, and no range is
        /// checked.
        /// </summary>
        public decimal PercentageAlternativeCreditScheme { get; set; }

    }

}

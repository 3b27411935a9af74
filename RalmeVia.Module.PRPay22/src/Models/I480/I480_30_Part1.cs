/*
 * Lists the income lines of one part as TypeOfIncomeModel slots, with a matching
 * TypeOfIncomeViewModel version for display. Both constructors create almost every line they
 * declare, so callers can write into those lines on a new instance directly. The model keeps one
 * extra obsolete line that the view model lacks, and both share a boolean flag. Neither class
 * computes anything: Total is stored in the same way as the other lines.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_30Part1Model
    {
        /// <summary>
        /// Creates sixteen line objects, one for each property except PartnershipsDistributions.
        /// That property stays null on a new instance, so code reading it must check for null.
        /// </summary>
        public I480_30Part1Model()
        {
            SalariesWagesCompensations = new TypeOfIncomeModel();
            ServicesRenderedIndependentContractors = new TypeOfIncomeModel();
            CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncomeModel();
            SaleOfProperty = new TypeOfIncomeModel();
            Dividends = new TypeOfIncomeModel();
            Dividends10 = new TypeOfIncomeModel();
            Dividends15 = new TypeOfIncomeModel();
            Royalties = new TypeOfIncomeModel();
            RoyaltiesGreater10Pct = new TypeOfIncomeModel();
            Interest = new TypeOfIncomeModel();
            Rents = new TypeOfIncomeModel();
            PublicShows = new TypeOfIncomeModel();
            Others = new TypeOfIncomeModel();
            PaymentsForServicesRenderedOutsideOfPuertoRico = new TypeOfIncomeModel();
            OtherPaymentsNotSubjectWithholding = new TypeOfIncomeModel();
            Total = new TypeOfIncomeModel();
        }

        /// <summary>
        /// Has the same name and type in the view model, so it needs no conversion when values are
        /// paired between the two classes.
        /// </summary>
        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncomeModel SalariesWagesCompensations { get; set; }
        public TypeOfIncomeModel ServicesRenderedIndependentContractors { get; set; }
        public TypeOfIncomeModel CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public TypeOfIncomeModel SaleOfProperty { get; set; }
        public TypeOfIncomeModel Dividends { get; set; }
        public TypeOfIncomeModel Dividends10 { get; set; }
        public TypeOfIncomeModel Dividends15 { get; set; }
        public TypeOfIncomeModel Royalties { get; set; }
        public TypeOfIncomeModel RoyaltiesGreater10Pct { get; set; }
        public TypeOfIncomeModel Interest { get; set; }
        public TypeOfIncomeModel Rents { get; set; }
        public TypeOfIncomeModel PublicShows { get; set; }

        /// <summary>
        /// Marked obsolete with the error flag set to false, so code that still uses it compiles
        /// with a warning instead of failing. The view model has no property of this name, so a
        /// name-based copy has nowhere to put its value.
        /// </summary>
        [System.Obsolete("This property is obsolete for this version.", false)]
        public TypeOfIncomeModel PartnershipsDistributions { get; set; }

        public TypeOfIncomeModel Others { get; set; }
        public TypeOfIncomeModel PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }
        public TypeOfIncomeModel OtherPaymentsNotSubjectWithholding { get; set; }
        /// <summary>
        /// Stored, not summed: nothing in this class adds the lines above into Total. Whoever
        /// changes a line must refresh this value as well.
        /// </summary>
        public TypeOfIncomeModel Total { get; set; }
    }

    /// <summary>
    /// Declares the same sixteen lines as the model, each as a TypeOfIncomeViewModel, and creates
    /// all of them in its constructor. It has no PartnershipsDistributions property.
    /// </summary>
    public class I480_30Part1ViewModel
    {
        public I480_30Part1ViewModel()
        {
            SalariesWagesCompensations = new TypeOfIncomeViewModel();
            ServicesRenderedIndependentContractors = new TypeOfIncomeViewModel();
            CompensationPaidByIntlAsscFedSportTeam = new TypeOfIncomeViewModel();
            SaleOfProperty = new TypeOfIncomeViewModel();
            Dividends = new TypeOfIncomeViewModel();
            Dividends10 = new TypeOfIncomeViewModel();
            Dividends15 = new TypeOfIncomeViewModel();
            Royalties = new TypeOfIncomeViewModel();
            RoyaltiesGreater10Pct = new TypeOfIncomeViewModel();
            Interest = new TypeOfIncomeViewModel();
            Rents = new TypeOfIncomeViewModel();
            PublicShows = new TypeOfIncomeViewModel();
            Others = new TypeOfIncomeViewModel();
            PaymentsForServicesRenderedOutsideOfPuertoRico = new TypeOfIncomeViewModel();
            OtherPaymentsNotSubjectWithholding = new TypeOfIncomeViewModel();
            Total = new TypeOfIncomeViewModel();
        }

        public bool ApplyCreditFromPreviousYear { get; set; }
        public TypeOfIncomeViewModel SalariesWagesCompensations { get; set; }
        public TypeOfIncomeViewModel ServicesRenderedIndependentContractors { get; set; }
        public TypeOfIncomeViewModel CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public TypeOfIncomeViewModel SaleOfProperty { get; set; }
        public TypeOfIncomeViewModel Dividends { get; set; }
        public TypeOfIncomeViewModel Dividends10 { get; set; }
        public TypeOfIncomeViewModel Dividends15 { get; set; }
        public TypeOfIncomeViewModel Royalties { get; set; }
        public TypeOfIncomeViewModel RoyaltiesGreater10Pct { get; set; }
        public TypeOfIncomeViewModel Interest { get; set; }
        public TypeOfIncomeViewModel Rents { get; set; }
        public TypeOfIncomeViewModel PublicShows { get; set; }
        public TypeOfIncomeViewModel Others { get; set; }
        public TypeOfIncomeViewModel PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }
        public TypeOfIncomeViewModel OtherPaymentsNotSubjectWithholding { get; set; }
        public TypeOfIncomeViewModel Total { get; set; }
    }
}

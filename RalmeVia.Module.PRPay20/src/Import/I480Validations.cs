/*
 * Validates payment records read from fixed-width text import files, with one static method per
 * record kind, each taking the reader's after-read event for a record. CommonValidation checks the
 * fields shared by every payment structure, while the form-specific methods check percentages,
 * loan fee flags and joint borrower fields. A failure throws an import exception carrying the
 * source line number, so the first broken rule stops that record; I6D_Validation instead adjusts a
 * flag in place.
 */
using FileHelpers.Events;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Module.PRPay20.Data.FileStructure;
using System;

namespace RalmeVia.Module.PRPay20.Import
{
    internal class I480Validations
    {
        /// <summary>
        /// A default DateTime (MinValue) stands for a missing payment date; the checks run in
        /// order, so only the first missing field is reported.
        /// </summary>
        public static void CommonValidation<T>(AfterReadEventArgs<T> args)
            where T: PaymentBaseTextStructure
        {
            if (args.Record.PayDate == DateTime.MinValue)
                throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
            if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
                throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
            if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
                throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
        }
        public static void I6B_Validation(AfterReadEventArgs<PaymentI480_6BTextImportStructure> args)
        {
            // Accepts only whole percentages of at most three digits: 12.5 fails on its fractional
            // part, 1000 fails because its whole part has four digits, and 999 passes.
            if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3)
                throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent", args.LineNumber);
        }
        public static void I6C_Validation(AfterReadEventArgs<PaymentI480_6CTextImportStructure> args)
        {
            if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3)
                throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent", args.LineNumber);
            // Applies the same whole-number, three-digit rule to royalties, checked only after
            // dividends pass.
            if (args.Record.RoyaltiesPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.RoyaltiesPercent)).ToString().Length > 3)
                throw new ImportFieldValidationdException("Royalties Percent", "UI_DataMgmt_Import_Error_Validation_Royalties_Percent", args.LineNumber);
        }
        public static void I6D_Validation(AfterReadEventArgs<PaymentI480_6DTextImportStructure> args)
        {
            // When all four flags are set, the student loan flag is cleared and no error is
            // raised; any other combination passes unchanged.
            if (args.Record.Bankruptcy && args.Record.Insolvence && args.Record.MortgageLoan && args.Record.StudentLoan)
            {
                args.Record.StudentLoan = false;
            }
        }
        /// <summary>
        /// A positive fee amount must be marked either paid or financed; for example, a fee of 100
        /// with both flags false throws.
        /// </summary>
        public static void I7A_Validation(AfterReadEventArgs<PaymentI480_7ATextImportStructure> args)
        {
            // Loan Origination Fees
            if ((args.Record.AmountLoanOriginationFeesPaid > 0 && args.Record.AmountIsLoanOriginationFeesPaid == false)
                && args.Record.AmountIsLoanOriginationFeesFinanced == false)
            {
                throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanOriginationFeesPaid", args.LineNumber);
            }
            // Loan Discounts
            if ((args.Record.AmountLoanDiscountFeesPaid > 0 && args.Record.AmountIsLoanDiscountFeesPaid == false)
                && args.Record.AmountIsLoanDiscountFeesFinanced == false)
            {
                // Applies the same paid-or-financed rule to discount fees.
                throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanDiscounts", args.LineNumber);
            }
            // Joint Borrowers
            if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName)
                || !string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName)
                || !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSecondLastName)
                || !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN))
            {
                // Any joint borrower detail, including the second last name, makes the type id
                // required.
                if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId))
                    throw new ImportMissingRequiredFieldException("Joint Borrower Type Id", args.LineNumber);
            }
            if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId))
            {
                // With a type id present, first name, last name and SSN are required but second
                // last name is not; they are checked in that order.
                if (
                    string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName) ||
                    string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName) ||
                    string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN)
                    )
                {
                    if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName))
                        throw new ImportMissingRequiredFieldException("Joint Borrower First Name", args.LineNumber);
                    if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName))
                        throw new ImportMissingRequiredFieldException("Joint Borrower Last Name", args.LineNumber);
                    if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN))
                        throw new ImportMissingRequiredFieldException("Joint Borrower SSN", args.LineNumber);
                }

            }
        }
    }
}

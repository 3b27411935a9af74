/*
 * Validation handlers for FileHelpers AfterRead events on imported payment text records. Each
 * handler inspects args.Record and throws an import exception on the first rule the record breaks.
 * The exception carries a field label or resource key along with args.LineNumber, so the error
 * points at the offending line. CommonValidation is generic over PaymentBaseTextStructure and
 * covers fields that every payment structure has. The I6B, I6C, I6D and I7A handlers each take one
 * specific import structure and check only that form's fields; one of them also adjusts the record
 * before checking it.
 */
using FileHelpers.Events;
using RalmeVia.Module.PRPay22.Data.FileStructure;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Exceptions;
using System;

namespace RalmeVia.Module.PRPay22.Import {
  internal class I480Validations {
    /// <summary>
    /// Checks run in order: pay date, then SSN, then employer id. Only the first missing field is
    /// reported.
    /// </summary>
    public static void CommonValidation<T>(AfterReadEventArgs<T> args) where T : PaymentBaseTextStructure {
      // An unparsed or blank date leaves the default DateTime.MinValue, so that value counts as
      // missing.
      if (args.Record.PayDate == DateTime.MinValue) {
        throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
      }

      if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN)) {
        throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
      }

      if (string.IsNullOrWhiteSpace(args.Record.EmployerId)) {
        throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
      }
    }

    /// <summary>
    /// The percent must be a whole number of at most three integer digits. The first test rejects a
    /// positive fractional part, so 12.5 fails. The second counts the digits of the truncated
    /// absolute value, so 999 passes ("999" has 3 characters) and 1000 fails (4 characters).
    /// </summary>
    public static void I6B_Validation(AfterReadEventArgs<PaymentI480_6BTextImportStructure> args) {
      if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3) {
        throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent", args.LineNumber);
      }
    }

    public static void I6C_Validation(AfterReadEventArgs<PaymentI480_6CTextImportStructure> args) {
      // Same whole-number, three-digit rule as I6B, checked for dividends first and then
      // royalties, each with its own resource key.
      if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3) {
        throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent", args.LineNumber);
      }

      if (args.Record.RoyaltiesPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.RoyaltiesPercent)).ToString().Length > 3) {
        throw new ImportFieldValidationdException("Royalties Percent","UI_DataMgmt_Import_Error_Validation_Royalties_Percent", args.LineNumber);
      }
    }

    public static void I6D_Validation(AfterReadEventArgs<PaymentI480_6DTextImportStructure> args) {
      // The record is changed only when all four flags are true: StudentLoan is cleared and the
      // other three stay set. This happens before the bank account check, so it is applied even if
      // the line then fails.
      if (args.Record.Bankruptcy && args.Record.Insolvence && args.Record.MortgageLoan && args.Record.StudentLoan) {
        args.Record.StudentLoan = false;
      }

      if (string.IsNullOrWhiteSpace(args.Record.BankAccountNo)) {
        throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_BankAccountNo", args.LineNumber);
      }
    }

    public static void I7A_Validation(AfterReadEventArgs<PaymentI480_7ATextImportStructure> args) {
      // Loan origination fees follow two paired rules. If either the paid or the financed flag is
      // set, the amount must be positive. If the amount is positive, at least one flag must be
      // set.
      if (args.Record.AmountIsLoanOriginationFeesPaid || args.Record.AmountIsLoanOriginationFeesFinanced) {
        if (args.Record.AmountLoanOriginationFeesPaid <= 0) {
          throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanOriginationFeesPaid", args.LineNumber);
        }
      }

      if (args.Record.AmountLoanOriginationFeesPaid > 0 &&
        !args.Record.AmountIsLoanOriginationFeesPaid && !args.Record.AmountIsLoanOriginationFeesFinanced) {
        throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanOriginationFeesPaidNoSelection", args.LineNumber);
      }

      // Discount fees use the same two paired rules as origination fees, with their own resource
      // keys.
      if (args.Record.AmountIsLoanDiscountFeesPaid || args.Record.AmountIsLoanDiscountFeesFinanced) {
        if (args.Record.AmountLoanDiscountFeesPaid <= 0) {
          throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanDiscounts", args.LineNumber);
        }
      }

      if (args.Record.AmountLoanDiscountFeesPaid > 0 &&
        !args.Record.AmountIsLoanDiscountFeesPaid && !args.Record.AmountIsLoanDiscountFeesFinanced) {
        throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanDiscountsNoSelection", args.LineNumber);
      }

      // A value in any joint borrower name or SSN field makes the type id required, and that
      // includes the second last name.
      if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName) ||
        !string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName) ||
        !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSecondLastName) ||
        !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN)) {
        if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId)) {
          throw new ImportMissingRequiredFieldException("Joint Borrower Type Id", args.LineNumber);
        }
      }

      // When Joint Borrower Type is not blank, Joint Borrower First Name, Joint Borrower Last Name, and Joint Borrower SSN must be entered.
      if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId)) {
        // The second last name is not required here. The nested checks report only the first
        // missing field, in the order first name, last name, then SSN.
        if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName) ||
          string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName) ||
          string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN)) {
          if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName)) {
            throw new ImportMissingRequiredFieldException("Joint Borrower First Name", args.LineNumber);
          } else if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName)) {
            throw new ImportMissingRequiredFieldException("Joint Borrower Last Name", args.LineNumber);
          } else if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN)) {
            throw new ImportMissingRequiredFieldException("Joint Borrower SSN", args.LineNumber);
          }
        }
      }
    }
  }
}

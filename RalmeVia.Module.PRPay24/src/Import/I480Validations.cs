/*
 * Checks records parsed from fixed-format payment import files, with one static method per record
 * type. Each method takes a FileHelpers AfterReadEventArgs, so it can serve as an after-read
 * handler and see both the parsed record and its source line number. CommonValidation covers the
 * fields shared by every PaymentBaseTextStructure type, while the per-type methods check their own
 * amounts, flags and account fields. Each check throws at its first failure and passes the line
 * number into the exception. Most per-type methods end with AccounNumbertLengthValidation, and two
 * of them rewrite record values in place before checking.
 */
using System;

using FileHelpers.Events;

using RalmeVia.Module.PRPay24.Data.FileStructure;
using RalmeVia.Module.PRPay24.Data.FileStructure.Import;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay24.Import
{
    /// <summary>
    /// Holds no state: each method reads only its arguments, though I6D_Validation and
    /// I7C_Validation write back into the record they are given.
    /// </summary>
    internal class I480Validations
    {
        /// <summary>
        /// Checks pay date, contractor SSN and employer id in that order and reports only the first
        /// one missing. A PayDate still equal to DateTime.MinValue counts as missing, and a
        /// whitespace-only string counts as empty.
        /// </summary>
        public static void CommonValidation<T>(AfterReadEventArgs<T> args) where T : PaymentBaseTextStructure
        {
            if (args.Record.PayDate == DateTime.MinValue)
            {
                throw new ImportMissingRequiredFieldException("Payment Date", args.LineNumber);
            }

            if (string.IsNullOrWhiteSpace(args.Record.ContractorSSN))
            {
                throw new ImportMissingRequiredFieldException("Social Security Number", args.LineNumber);
            }

            if (string.IsNullOrWhiteSpace(args.Record.EmployerId))
            {
                throw new ImportMissingRequiredFieldException("Employer Id Number", args.LineNumber);
            }
        }

        /// <summary>
        /// The bank account number is required only when at least one of the five amounts is
        /// positive. IsNullOrEmpty lets a whitespace-only value count as present here. The length
        /// check runs in every case and lets an empty value through.
        /// </summary>
        public static void I6A_Validation(AfterReadEventArgs<PaymentI480_6ATextImportStructure> args)
        {
            if (args.Record.InterestSection04 > 0 || args.Record.InterestSection05B > 0 ||
                args.Record.OtherInterests > 0 || args.Record.DividendsNoWithholding > 0 ||
                args.Record.CapitalGainDistributions > 0)
            {
                if (string.IsNullOrEmpty(args.Record.BankAccountNo))
                    throw new ImportFieldValidationdException("Bank Account Number", "UI_DataMgmt_Import_Error_Validation_6A_BankAccountNo",
                    args.LineNumber);
            }
            AccounNumbertLengthValidation(args.Record.BankAccountNo, args.LineNumber, "Bank Account Number");
        }

        /// <summary>
        /// DividendsPercent must be a whole number with at most three integer digits. For example,
        /// 12.5 fails because 12.5 % 1 is 0.5, 1000 fails because its truncated text is four
        /// characters long, and 100 passes.
        /// </summary>
        public static void I6B_Validation(AfterReadEventArgs<PaymentI480_6BTextImportStructure> args)
        {
            if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3)
                throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent",
                    args.LineNumber);

            // Uses the same conditional rule as I6A_Validation over six paid amounts: any positive
            // amount makes the bank account required.
            if (args.Record.PaidInterestSection04 > 0 || args.Record.PaidDividendsAct142017 > 0 ||
                args.Record.PaidInterestSection05B > 0 || args.Record.PaidDividendsWithhold15 > 0 ||
                args.Record.PaidDividendsSubjectPreferentialRateSpecialAct > 0 || args.Record.PaidDividendsIndustrial > 0)
            {
                if (string.IsNullOrEmpty(args.Record.BankAccountNo))
                    throw new ImportFieldValidationdException("Bank Account Number", "UI_DataMgmt_Import_Error_Validation_6B_BankAccountNo",
                        args.LineNumber);
            }
            AccounNumbertLengthValidation(args.Record.BankAccountNo, args.LineNumber, "Bank Account Number");
        }

        /// <summary>
        /// Applies the whole-number, three-digit rule to both percentages, dividends first and then
        /// royalties. No account field is checked here.
        /// </summary>
        public static void I6C_Validation(AfterReadEventArgs<PaymentI480_6CTextImportStructure> args)
        {
            if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3)
                throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent",
                    args.LineNumber);
            if (args.Record.RoyaltiesPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.RoyaltiesPercent)).ToString().Length > 3)
                throw new ImportFieldValidationdException("Royalties Percent", "UI_DataMgmt_Import_Error_Validation_Royalties_Percent", args.LineNumber);
        }

        public static void I6D_Validation(AfterReadEventArgs<PaymentI480_6DTextImportStructure> args)
        {
            // StudentLoan is cleared only when all four flags are set, and the other three stay
            // set. Every other combination is kept as read. The change is written into the record
            // itself.
            if (args.Record.Bankruptcy && args.Record.Insolvence && args.Record.MortgageLoan && args.Record.StudentLoan)
            {
                args.Record.StudentLoan = false;
            }

            // Here the account is required in every case, and a whitespace-only value counts as
            // missing.
            if (string.IsNullOrWhiteSpace(args.Record.BankAccountNo))
                throw new ImportFieldValidationdException("Bank Account Number", "UI_DataMgmt_Import_Error_Validation_BankAccountNo",
                args.LineNumber);

            AccounNumbertLengthValidation(args.Record.BankAccountNo, args.LineNumber, "Bank Account Number");
        }

        public static void I7_Validation(AfterReadEventArgs<PaymentI480_7TextImportStructure> args)
        {
            // IRANumber is required and then limited to 17 characters by the shared length check.
            if (string.IsNullOrWhiteSpace(args.Record.IRANumber))
                throw new ImportFieldValidationdException("IRA Number", "UI_DataMgmt_Import_Error_Validation_BankAccountNo",
                    args.LineNumber);

            AccounNumbertLengthValidation(args.Record.IRANumber, args.LineNumber, "IRA Number");
        }

        public static void I7A_Validation(AfterReadEventArgs<PaymentI480_7ATextImportStructure> args)
        {
            // A fee amount and its paid/financed flags must agree in both directions. A set flag
            // needs an amount above zero, and an amount above zero needs at least one flag. For
            // example, amount 0 with the paid flag set fails here, and amount 50 with both flags
            // clear fails at the next check.
            if (args.Record.AmountIsLoanOriginationFeesPaid || args.Record.AmountIsLoanOriginationFeesFinanced)
            {
                if (args.Record.AmountLoanOriginationFeesPaid <= 0)
                {
                    throw new ImportFieldValidationdException("",
                    "UI_DataMgmt_Import_Error_Validation_LoanOriginationFeesPaid", args.LineNumber);
                }
            }

            if (args.Record.AmountLoanOriginationFeesPaid > 0 && !args.Record.AmountIsLoanOriginationFeesPaid && !args.Record.AmountIsLoanOriginationFeesFinanced)
            {
                throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanOriginationFeesPaidNoSelection", args.LineNumber);
            }

            // The discount fees follow the same two-way rule, with AmountLoanDiscountFeesPaid
            // serving both discount flags.
            if (args.Record.AmountIsLoanDiscountFeesPaid || args.Record.AmountIsLoanDiscountFeesFinanced)
            {
                if (args.Record.AmountLoanDiscountFeesPaid <= 0)
                {
                    throw new ImportFieldValidationdException("",
                    "UI_DataMgmt_Import_Error_Validation_LoanDiscounts", args.LineNumber);
                }
            }
            if (args.Record.AmountLoanDiscountFeesPaid > 0 && !args.Record.AmountIsLoanDiscountFeesPaid && !args.Record.AmountIsLoanDiscountFeesFinanced)
            {
                throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanDiscountsNoSelection", args.LineNumber);
            }

            // Any joint-borrower detail, the second last name included, makes the type id
            // required.
            if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName) ||
                !string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName) ||
                !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSecondLastName) ||
                !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN))
            {
                if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId))
                {
                    throw new ImportMissingRequiredFieldException("Joint Borrower Type Id", args.LineNumber);
                }
            }

            // A type id in turn requires first name, last name and SSN, but not the second last
            // name. Only the first missing one is reported, in that order.
            if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId))
            {
                if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName) ||
                    string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName) ||
                    string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN))
                {
                    if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName))
                    {
                        throw new ImportMissingRequiredFieldException("Joint Borrower First Name", args.LineNumber);
                    }

                    if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName))
                    {
                        throw new ImportMissingRequiredFieldException("Joint Borrower Last Name", args.LineNumber);
                    }

                    if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN))
                    {
                        throw new ImportMissingRequiredFieldException("Joint Borrower SSN", args.LineNumber);
                    }
                }
            }

            // The loan account number is required in every case and is checked only after all
            // borrower rules pass.
            if (string.IsNullOrWhiteSpace(args.Record.LoanAccountNumber))
                throw new ImportFieldValidationdException("Loan Account Number", "UI_DataMgmt_Import_Error_Validation_BankAccountNo",
                args.LineNumber);
            AccounNumbertLengthValidation(args.Record.LoanAccountNumber, args.LineNumber, "Loan Account Number");
        }

        public static void I7B_Validation(AfterReadEventArgs<PaymentI480_7BTextImportStructure> args)
        {
            // Requires a non-blank bank account number of at most 17 characters.
            if (string.IsNullOrWhiteSpace(args.Record.BankAccountNo))
                throw new ImportFieldValidationdException("Bank Account Number", "UI_DataMgmt_Import_Error_Validation_BankAccountNo",
                args.LineNumber);

            AccounNumbertLengthValidation(args.Record.BankAccountNo, args.LineNumber, "Bank Account Number");
        }

        public static void I7C_Validation(AfterReadEventArgs<PaymentI480_7CTextImportStructure> args)
        {
            // A distribution code of D in either case is blanked rather than rejected, and other
            // values are kept. The rewrite happens before the account check, so it stays in the
            // record even when that check throws.
            if (args.Record.DistributionsDistributionCode1 == "D" || args.Record.DistributionsDistributionCode1 == "d")
                args.Record.DistributionsDistributionCode1 = "";

            if (args.Record.DistributionsDistributionCode2 == "D" || args.Record.DistributionsDistributionCode2 == "d")
                args.Record.DistributionsDistributionCode2 = "";

            if (string.IsNullOrWhiteSpace(args.Record.AccountNumber))
                throw new ImportFieldValidationdException("Account Number", "UI_DataMgmt_Import_Error_Validation_BankAccountNo",
                args.LineNumber);

            AccounNumbertLengthValidation(args.Record.AccountNumber, args.LineNumber, "Account Number");
        }

        public static void I7D_Validation(AfterReadEventArgs<PaymentI480_7DTextImportStructure> args)
        {

            // None of the ten account numbers is required; each is only length-checked, from 1 to
            // 10, so the first one over the limit is the one reported.
            AccounNumbertLengthValidation(args.Record.AccountNumber1, args.LineNumber, "Account Number 1");
            AccounNumbertLengthValidation(args.Record.AccountNumber2, args.LineNumber, "Account Number 2");
            AccounNumbertLengthValidation(args.Record.AccountNumber3, args.LineNumber, "Account Number 3");
            AccounNumbertLengthValidation(args.Record.AccountNumber4, args.LineNumber, "Account Number 4");
            AccounNumbertLengthValidation(args.Record.AccountNumber5, args.LineNumber, "Account Number 5");
            AccounNumbertLengthValidation(args.Record.AccountNumber6, args.LineNumber, "Account Number 6");
            AccounNumbertLengthValidation(args.Record.AccountNumber7, args.LineNumber, "Account Number 7");
            AccounNumbertLengthValidation(args.Record.AccountNumber8, args.LineNumber, "Account Number 8");
            AccounNumbertLengthValidation(args.Record.AccountNumber9, args.LineNumber, "Account Number 9");
            AccounNumbertLengthValidation(args.Record.AccountNumber10, args.LineNumber, "Account Number 10");

        }

        public static void I7F_Validation(AfterReadEventArgs<PaymentI480_7FTextImportStructure> args)
        {

            // TypeOfClient must be exactly B or R, compared case-sensitively. A missing value and
            // any other value, lowercase b or r included, fail with the same key.
            if (string.IsNullOrEmpty(args.Record.TypeOfClient))
                throw new ImportFieldValidationdException("Type Of Client", "UI_DataMgmt_Import_Error_Validation_7F_TypeOfClient", args.LineNumber);

            if (args.Record.TypeOfClient != "B" && args.Record.TypeOfClient != "R")
                throw new ImportFieldValidationdException("Type Of Client", "UI_DataMgmt_Import_Error_Validation_7F_TypeOfClient", args.LineNumber);
        }


        /// <summary>
        /// Null or empty input passes, so whether a field is required is left to the caller.
        /// Otherwise up to 17 characters are allowed, with whitespace counted like any text. For
        /// example, a 17-character number passes, and an 18-character one throws naming columnName.
        /// </summary>
        public static void AccounNumbertLengthValidation(string bankAccountNo, int lineNumber, string columnName)
        {
            if (!string.IsNullOrEmpty(bankAccountNo))
            {
                if (bankAccountNo.Length > 17)
                    throw new ImportFieldValidationdException(columnName, "UI_DataMgmt_Import_Error_Validation_Global_BankAccountNo_Length", lineNumber);
            }
        }
    }
}

/*
 * Static checks applied to each record read from the payment import text files, with one method
 * per record structure plus a shared method for the fields every structure inherits from
 * PaymentBaseTextStructure. Each method reads args.Record and either throws an import exception
 * carrying args.LineNumber at the first rule that fails, or rewrites a field in place, as the 6D
 * student loan flag and the 7C distribution codes are. The class keeps no state, so each call
 * depends only on the record passed in.
 */
using System;
using FileHelpers.Events;
using RalmeVia.Module.PRPay23.Data.FileStructure;
using RalmeVia.Module.PRPay23.Data.FileStructure.Import;
using RalmeVia.Utils.Exceptions;

namespace RalmeVia.Module.PRPay23.Import
{
    /// <summary>
    /// Import Validations
    /// </summary>
    class I480Validations
    {

        /// <summary>
        /// Applies to any record type derived from PaymentBaseTextStructure. The checks run in the
        /// order pay date, SSN, employer id, so a record missing several of these reports only the
        /// first. A PayDate equal to DateTime.MinValue, the default for an unset DateTime, counts
        /// as missing, and SSN and employer id fail when null, empty or whitespace.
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
        /// I6A Validation
        /// </summary>
        /// <param name="args"></param>
        public static void I6A_Validation(AfterReadEventArgs<PaymentI480_6ATextImportStructure> args)
        {
            #region Check for Bank Account Number

            // If any of these five amounts is positive, a bank account number is required; zero or
            // negative amounts skip the check. The test is IsNullOrEmpty, so an account made only
            // of spaces is accepted here.
            if (args.Record.InterestSection04 > 0 || args.Record.InterestSection05B > 0 || args.Record.OtherInterests > 0 || args.Record.DividendsNoWithholding > 0 || args.Record.CapitalGainDistributions > 0)
            {
                if (string.IsNullOrEmpty(args.Record.BankAccountNo))
                {
                    throw new ImportFieldValidationdException("Bank Account Number", "UI_DataMgmt_Import_Error_Validation_6A_BankAccountNo", args.LineNumber);
                }
            }

            #endregion Check for Bank Account Number
        }

        /// <summary>
        /// I6B Validation
        /// </summary>
        /// <param name="args"></param>
        public static void I6B_Validation(AfterReadEventArgs<PaymentI480_6BTextImportStructure> args)
        {
            #region Check for Integer Division on Dividends Percent

            // Accepts only whole percentages of at most three integer digits. For example 12.5
            // fails on the remainder test, and 1000 fails because its truncated absolute value
            // prints as four characters, while 100 or 999 pass.
            if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3)
            {
                throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent", args.LineNumber);
            }

            #endregion Check for Integer Division on Dividends Percent

            #region Check for Bank Account Number

            // The same bank account rule as the 6A check, but applied over these six paid interest
            // and dividend amounts and reported with its own message key.
            if (args.Record.PaidInterestSection04 > 0 || args.Record.PaidDividendsAct142017 > 0 || args.Record.PaidInterestSection05B > 0 || args.Record.PaidDividendsWithhold15 > 0 || args.Record.PaidDividendsSubjectPreferentialRateSpecialAct > 0 || args.Record.PaidDividendsIndustrial > 0)
            {
                if (string.IsNullOrEmpty(args.Record.BankAccountNo))
                {
                    throw new ImportFieldValidationdException("Bank Account Number", "UI_DataMgmt_Import_Error_Validation_6B_BankAccountNo", args.LineNumber);
                }
            }

            #endregion Check for Bank Account Number
        }

        /// <summary>
        /// I6C Validation
        /// </summary>
        /// <param name="args"></param>
        public static void I6C_Validation(AfterReadEventArgs<PaymentI480_6CTextImportStructure> args)
        {
            #region Check for Integer Division on Dividends Percent

            // The same whole-number, three-digit rule as the 6B dividends percent.
            if (args.Record.DividendsPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.DividendsPercent)).ToString().Length > 3)
            {
                throw new ImportFieldValidationdException("Dividends Percent", "UI_DataMgmt_Import_Error_Validation_DividendsPercent", args.LineNumber);
            }

            #endregion Check for Integer Division on Dividends Percent

            #region Check for Integer Division on Royalties Percent

            // Royalties percent is held to the same rule, checked separately so it gets its own
            // message key. Dividends is checked first, so a record that is bad in both reports
            // only dividends.
            if (args.Record.RoyaltiesPercent % 1 > 0 || Math.Truncate(Math.Abs(args.Record.RoyaltiesPercent)).ToString().Length > 3)
            {
                throw new ImportFieldValidationdException("Royalties Percent", "UI_DataMgmt_Import_Error_Validation_Royalties_Percent", args.LineNumber);
            }

            #endregion Check for Integer Division on Royalties Percent
        }

        /// <summary>
        /// I6D Validation
        /// </summary>
        /// <param name="args"></param>
        public static void I6D_Validation(AfterReadEventArgs<PaymentI480_6DTextImportStructure> args)
        {
            #region Bankruptcy, Insolvence, StudentLoan and MortgageLoan

            // StudentLoan is cleared only when all four flags are set, and the change is made to
            // the record in place; any other combination is kept as read. This runs before the
            // bank account check, so the change is made even when that check then throws.
            if (args.Record.Bankruptcy && args.Record.Insolvence && args.Record.MortgageLoan && args.Record.StudentLoan)
            {
                args.Record.StudentLoan = false;
            }

            #endregion Bankruptcy, Insolvence, StudentLoan and MortgageLoan

            #region Bank Account No

            // Unlike 6A and 6B, the account number is required for every record, and
            // whitespace-only values fail; the exception gets an empty field name.
            if (string.IsNullOrWhiteSpace(args.Record.BankAccountNo))
            {
                throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_BankAccountNo", args.LineNumber);
            }

            #endregion Bank Account No
        }

        /// <summary>
        /// I7A Validation
        /// </summary>
        /// <param name="args"></param>
        public static void I7A_Validation(AfterReadEventArgs<PaymentI480_7ATextImportStructure> args)
        {
            #region Check for Payment Flags

            // Origination fees are checked in both directions: a paid or financed flag requires a
            // positive amount, and a positive amount requires at least one flag. For example, the
            // paid flag with amount 0 throws the LoanOriginationFeesPaid error, and amount 50 with
            // neither flag throws the NoSelection error.
            if (args.Record.AmountIsLoanOriginationFeesPaid || args.Record.AmountIsLoanOriginationFeesFinanced)
            {
                if (args.Record.AmountLoanOriginationFeesPaid <= 0)
                {
                    throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanOriginationFeesPaid", args.LineNumber);
                }
            }

            if (args.Record.AmountLoanOriginationFeesPaid > 0 && (!args.Record.AmountIsLoanOriginationFeesPaid && !args.Record.AmountIsLoanOriginationFeesFinanced))
            {
                throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanOriginationFeesPaidNoSelection", args.LineNumber);
            }

            // Discount fees follow the same two-way rule as origination fees and are checked after
            // them.
            if (args.Record.AmountIsLoanDiscountFeesPaid || args.Record.AmountIsLoanDiscountFeesFinanced)
            {
                if (args.Record.AmountLoanDiscountFeesPaid <= 0)
                {
                    throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanDiscounts", args.LineNumber);
                }
            }

            if (args.Record.AmountLoanDiscountFeesPaid > 0 && (!args.Record.AmountIsLoanDiscountFeesPaid && !args.Record.AmountIsLoanDiscountFeesFinanced))
            {
                throw new ImportFieldValidationdException("", "UI_DataMgmt_Import_Error_Validation_LoanDiscountsNoSelection", args.LineNumber);
            }

            // If any joint borrower name part or the SSN is present, the type id becomes required;
            // a second last name on its own also triggers this.
            if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName) || !string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName) || !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSecondLastName) || !string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN))
            {
                if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId))
                {
                    throw new ImportMissingRequiredFieldException("Joint Borrower Type Id", args.LineNumber);
                }
            }

            #endregion Check for Payment Flags

            #region Joint Borrower

            // The reverse direction: a type id requires first name, last name and SSN, reported in
            // that order, while second last name stays optional. The outer test only decides
            // whether any of the three is missing.
            if (!string.IsNullOrWhiteSpace(args.Record.JointBorrowerTypeId))
            {
                if (string.IsNullOrWhiteSpace(args.Record.JointBorrowerFirstName) || string.IsNullOrWhiteSpace(args.Record.JointBorrowerLastName) || string.IsNullOrWhiteSpace(args.Record.JointBorrowerSSN))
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

            #endregion Joint Borrower
        }

        /// <summary>
        /// I7C Validation
        /// </summary>
        /// <param name="args"></param>
        public static void I7C_Validation(AfterReadEventArgs<PaymentI480_7CTextImportStructure> args)
        {
            #region Check for Payment Flags

            // A distribution code of D in either case is blanked in place rather than rejected.
            // Other codes pass through unchanged, and so does a D with surrounding spaces, since
            // the comparison is exact.
            if (args.Record.DistributionsDistributionCode1 == "D" || args.Record.DistributionsDistributionCode1 == "d")
            {
                args.Record.DistributionsDistributionCode1 = "";
            }

            // The second code slot gets the same treatment, independently of the first.
            if (args.Record.DistributionsDistributionCode2 == "D" || args.Record.DistributionsDistributionCode2 == "d")
            {
                args.Record.DistributionsDistributionCode2 = "";
            }

            #endregion Check for Payment Flags
        }

        /// <summary>
        /// I7F Validation
        /// </summary>
        /// <param name="args"></param>
        public static void I7F_Validation(AfterReadEventArgs<PaymentI480_7FTextImportStructure> args)
        {
            #region Check for blank Type Of Client

            // A null or empty type fails here; a whitespace-only value falls through to the next
            // check.
            if (string.IsNullOrEmpty(args.Record.TypeOfClient))
            {
                throw new ImportFieldValidationdException("Type Of Client", "UI_DataMgmt_Import_Error_Validation_7F_TypeOfClient", args.LineNumber);
            }

            #endregion Check for blank Type Of Client

            #region Check for valid Type Of Client

            // Only the exact uppercase strings B and R pass; b, r or padded values throw the same
            // message key as a blank type.
            if ((args.Record.TypeOfClient != "B" && args.Record.TypeOfClient != "R"))
            {
                throw new ImportFieldValidationdException("Type Of Client", "UI_DataMgmt_Import_Error_Validation_7F_TypeOfClient", args.LineNumber);
            }

            #endregion Check for valid Type Of Client
        }
    }
}

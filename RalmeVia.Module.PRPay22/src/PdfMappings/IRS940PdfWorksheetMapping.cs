/*
 * Builds the field map for the Form 940 credit worksheet page from an IRS940_WorksheetPdf. It
 * always writes the watermark text and the total taxable FUTA wages. It writes the worksheet lines
 * only when a Worksheet exists, and the per-state additional credit rows only when
 * ShowAdditionalCredit is also set.
 */
using PdfEngine;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings
{
    public static class IRS940PdfWorksheetMapping
    {
        public static MapDefinitions GetMaps(IRS940_WorksheetPdf pdf)
        {
            var maps = new MapDefinitions
            {
                DefaultMoneyFormat = "#,##0.00"
            };

            // Without a watermark, the fallback text comes from the static IRS940Pdf.Watermark,
            // not from a value on this pdf.
            maps.Add("_SAMPLE", pdf.HasWatermark ? string.Format("{0} {0} {0} {0} {0} ", "SAMPLE") : IRS940Pdf.Watermark ?? string.Empty)
            .AddMoney("FUTATOTALTAXABLE", pdf.IRS940.Form.TotalTaxableFUTAWages);

            // A null Worksheet returns a map holding only _SAMPLE and FUTATOTALTAXABLE.
            if (pdf.IRS940.Form.Worksheet != null)
            {
                maps.AddMoney("FUTA_WKS1", pdf.IRS940.Form.Worksheet.MaximumAllowableCredit)
                    .AddMoney("FUTA_WKS2", pdf.IRS940.Form.Worksheet.CreditForTimelyState);

                if (pdf.ShowAdditionalCredit)
                {
                    // Lifted null-propagation makes a null AdditionalCredit or Items compare as
                    // not greater than 0, so no rows are written and nothing throws.
                    if (pdf.IRS940.Form.Worksheet.AdditionalCredit?.Items?.Count > 0)
                    {
                        for (int i = 0; i < pdf.IRS940.Form.Worksheet.AdditionalCredit.Items.Count; i++)
                        {
                            // Row keys are 1-based, so Items[0] fills STATENAME1, STATERATE1,
                            // STATEPAYROLL1 and ADDITIONALCREDIT1. The rate is passed the "0.000"
                            // format instead of the default.
                            maps.Add($"STATENAME{i + 1}", pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[i].State)
                                .AddMoney($"STATERATE{i + 1}", pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[i].Rate, "0.000")
                                .AddMoney($"STATEPAYROLL{i + 1}", pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[i].Taxable)
                                .AddMoney($"ADDITIONALCREDIT{i + 1}", pdf.IRS940.Form.Worksheet.AdditionalCredit.Items[i].Amount);
                        }
                    }
                }

                // COLUMNHTOTAL and FUTA_WKS3 get the same Total formatted with the default
                // pattern, e.g. 1234.5 becomes "1,234.50", and both are blank when
                // AdditionalCredit is null. They are written even when ShowAdditionalCredit hides
                // the rows.
                maps.Add("COLUMNHTOTAL", pdf.IRS940.Form.Worksheet.AdditionalCredit != null ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Total.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .Add("FUTA_WKS3", pdf.IRS940.Form.Worksheet.AdditionalCredit != null ? pdf.IRS940.Form.Worksheet.AdditionalCredit.Total.ToString(maps.DefaultMoneyFormat) : string.Empty)
                    .AddMoney("FUTA_WKS4", pdf.IRS940.Form.Worksheet.Subtotal)
                    .AddMoney("FUTA_WKS5A", pdf.IRS940.Form.Worksheet.RemainingAllowableCredit)
                    .AddMoney("FUTA_WKS5B", pdf.IRS940.Form.Worksheet.StateUnemploymentTaxPayLate)
                    .AddMoney("FUTA_WKS5C", pdf.IRS940.Form.Worksheet.StateUnemploymentTaxSmallerNumber)
                    .AddMoney("FUTA_WKS5D", pdf.IRS940.Form.Worksheet.AllowableCreditPayingLate)
                    .AddMoney("FUTA_WKS6", pdf.IRS940.Form.Worksheet.FUTACredit)
                    .AddMoney("FUTA_WKS7", pdf.IRS940.Form.Worksheet.Adjustment);
            }
            return maps;
        }
    }
}

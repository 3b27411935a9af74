/*
 * Checks a list of serial number ranges and throws SerialNumberRangeInvalidException at the first
 * problem found. The exception gets a message key and the bounds involved as zero-padded
 * nine-digit strings. Ranges are taken in list order, and each one is checked for a zero bound,
 * then for reversed bounds, then for overlap with every other range.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Exceptions;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models.Validators
{
    public class SerialNumberRangeValidator
    {
        /// <summary>
        /// An empty list passes without throwing.
        /// </summary>
        public static void Validate(List<SerialNumber> ranges)
        {
            // for each serial number range
            for (int i = 0; i < ranges.Count; i++)
            {
                // check for an empty range start/end
                if (ranges[i].Start == 0 || ranges[i].End == 0)
                {
                    // Bounds are padded for the message, so a start of 42 shows as 000000042.
                    throw new SerialNumberRangeInvalidException("UI_W2_ControlNumbers_RangeHasZeroMessage",
                        new string[]{ ranges[i].Start.ToString().PadLeft(9, '0'), ranges[i].End.ToString().PadLeft(9, '0') });
                }

                // check that the start of the range is not greater than the end of the range
                if (ranges[i].Start > ranges[i].End)
                {
                    throw new SerialNumberRangeInvalidException("UI_W2_ControlNumbers_RangeErrorMessage",
                        new string[]{ ranges[i].Start.ToString().PadLeft(9, '0'), ranges[i].End.ToString().PadLeft(9, '0') });
                }

                // check for overlapping serial number ranges
                for (int j = 0; j < ranges.Count; j++)
                {
                    // Skipping the same index keeps a range from matching itself.
                    if (j == i)
                    {
                        continue;
                    }

                    // This overlap test is inclusive. The ranges 1–100 and 50–150 overlap because
                    // 1<=150 and 100>=50. The ranges 1–100 and 101–200 do not, because 100<101.
                    // Identical ranges always overlap.
                    if (ranges[i].Start <= ranges[j].End && ranges[i].End >= ranges[j].Start)
                    {
                        // A range is tested against later ranges before those ranges get their own
                        // checks. For example, with 1–100 followed by 0–5, the overlap error comes
                        // before the zero error.
                        throw new SerialNumberRangeInvalidException("UI_W2_ControlNumbers_OverlapErrorMessage",
                            new string[]{ 
                                ranges[i].Start.ToString().PadLeft(9, '0'),
                                ranges[i].End.ToString().PadLeft(9, '0'),

                                ranges[j].Start.ToString().PadLeft(9, '0'),
                                ranges[j].End.ToString().PadLeft(9, '0'),
                            });
                    }
                }
            }
        }
    }
}

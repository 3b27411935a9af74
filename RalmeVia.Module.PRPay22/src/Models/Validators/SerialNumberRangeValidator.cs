/*
 * Checks a list of serial-number ranges and throws SerialNumberRangeInvalidException at the first
 * problem. The exception carries a resource key and the bounds as arguments, each padded to nine
 * digits, for example 123 becomes "000000123". An empty list passes. A null list fails on
 * ranges.Count with a NullReferenceException.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Exceptions;

namespace RalmeVia.Module.PRPay22.Models.Validators
{
    public class SerialNumberRangeValidator
    {
        public static void Validate(List<SerialNumber> ranges)
        {
            for (int i = 0; i < ranges.Count; i++)
            {
                // Tested before order and overlap, so a zero bound always reports this message
                // first.
                if (ranges[i].Start == 0 || ranges[i].End == 0)
                    throw new SerialNumberRangeInvalidException(
                        "UI_W2_ControlNumbers_RangeHasZeroMessage", 
                        new []{ranges[i].Start.ToString().PadLeft(9, '0'), ranges[i].End.ToString().PadLeft(9, '0')});

                if (ranges[i].Start > ranges[i].End)
                    throw new SerialNumberRangeInvalidException(
                        "UI_W2_ControlNumbers_RangeErrorMessage", 
                        new[] { ranges[i].Start.ToString().PadLeft(9, '0'), ranges[i].End.ToString().PadLeft(9, '0') });

                // Inclusive overlap test against every other range. [1,10] and [10,20] overlap
                // because 1 <= 20 and 10 >= 10. Two identical ranges also overlap.
                for (int j = 0; j < ranges.Count; j++)
                {
                    if (j != i && ranges[i].Start <= ranges[j].End && ranges[i].End >= ranges[j].Start)
                        throw new SerialNumberRangeInvalidException(
                            "UI_W2_ControlNumbers_OverlapErrorMessage",
                            new[] {
                                ranges[i].Start.ToString().PadLeft(9, '0'), ranges[i].End.ToString().PadLeft(9, '0'),
                                ranges[j].Start.ToString().PadLeft(9, '0'), ranges[j].End.ToString().PadLeft(9, '0')
                            });
                }
            }
        }
    }
}

using System;

namespace PdfEngine
{
    /// <summary>
    /// Marked as flags, but the money maps test each value by equality, so only single values
    /// behave as named. Default and NormalMap are None, so combining them with another option
    /// gives that option alone. ZeroIsBlank and IgnoreIfZero are BlankIfZero, and AllowNull is
    /// BlankIfNull. The other options name the standard rendering the maps always give: the
    /// amount with its sign, split into whole part and rounded decimals in both fields for a
    /// split map, or formatted with the map's format for a single field.
    /// </summary>
    [Flags]
    public enum MoneyMapOptions
    {
        None = 0,
        BlankIfZero = 1,
        BlankIfNull = 2,
        Default = None,
        NormalMap = None,
        ZeroIsBlank = BlankIfZero,
        IgnoreIfZero = BlankIfZero,
        AllowNull = BlankIfNull,
        Both = 1 << 2,
        Round = 1 << 3,
        AllowNegative = 1 << 4,
        TotalizeAndRemoveCommas = 1 << 5,
        Print2Decimal = 1 << 6,
        NonZeroDecimals = 1 << 7,
        ShowZeroSingleDigit = 1 << 8,
        RightAligned = 1 << 9,
        RightAlignedTwoSpaces = 1 << 10,
        DecimalPoint = 1 << 11,
        ImpliedPoint = 1 << 12,
        SeparateDecimals = 1 << 13,
        NoDecimals = 1 << 14,
        SplitByCommas = 1 << 15,
        SkipCommaSplitAndUseDotAsDecimal = 1 << 16,
        DisplayMoneyValue = 1 << 17,
        DisplayCurrency = 1 << 18,
        WholeNumbers = 1 << 19,
    }
}

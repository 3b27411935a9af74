/*
 * Lays out one fixed-width line of 150 characters: 84 characters of employee data filled by the
 * caller, then 66 characters whose defaults are set in the field initializers. Widths run in
 * declaration order, so changing any width or the field order moves every later column. Wages is
 * text, so the caller must format it to fit its seven characters.
 */
using System;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure
{
    [FixedLengthRecord]
    public class UnemploymentAndDisabilityStructure
    {
        [FieldFixedLength(9)]
        public string Ssn;

        [FieldFixedLength(4)]
        public string First4DigitsLastName;

        [FieldFixedLength(3)]
        public string YearQuarter;

        [FieldFixedLength(7)]
        public string Wages;

        [FieldFixedLength(9)]
        public string AccountNo;

        [FieldFixedLength(2)]
        public string WagesSentOnMagneticMedia;

        [FieldFixedLength(16)]
        public string FirstName;

        [FieldFixedLength(1)]
        public string MiddleName;

        [FieldFixedLength(16)]
        public string LastName;

        [FieldFixedLength(16)]
        public string SecondLastName;

        [FieldFixedLength(1)]
        public string PartialWages;

        // This signifies end of employee information 
        [FieldFixedLength(1)]
        public string Empty1 = string.Empty;

        [FieldFixedLength(2)]
        public string W4 = "W4";

        [FieldFixedLength(8)]
        public string OneTo8 = "12345678";

        [FieldFixedLength(4)]
        public string Wca = "$WCA";

        /// <summary>
        /// The date and time fields are computed from the local clock when each record object is
        /// created, not when it is written. DateNow1 and DateNow2 read the clock separately, so a
        /// record built at midnight can carry two different dates.
        /// </summary>
        [FieldFixedLength(6)]
        public string DateNow1 = DateTime.Now.ToString("yyMMdd");

        [FieldFixedLength(6)]
        public string TimeNow1 = DateTime.Now.ToString("HHmmss");

        [FieldFixedLength(1)]
        public char Two = '2';

        /// <summary>
        /// Empty-string defaults are written as blanks filling the field width, here four spaces.
        /// </summary>
        [FieldFixedLength(4)]
        public string Empty2 = string.Empty;

        [FieldFixedLength(8)]
        public string Filler1 = "00000000";

        [FieldFixedLength(2)]
        public string Empty3 = string.Empty;

        [FieldFixedLength(1)]
        public char One = '1';

        [FieldFixedLength(6)]
        public string Filler2 = "000000";

        [FieldFixedLength(6)]
        public string DateNow2 = DateTime.Now.ToString("yyMMdd");

        [FieldFixedLength(3)]
        public string Filler3 = "000";

        [FieldFixedLength(3)]
        public string Filler4 = "000";

        [FieldFixedLength(5)]
        public string Empty4 = string.Empty;
    }
}

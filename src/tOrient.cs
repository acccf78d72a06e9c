/*
 * Parses a text value into a decimal using lenient number styles and a culture whose name comes
 * from a lookup call, returning zero rather than throwing when parsing fails.
 */
using System;
using System.Data.SqlClient;

namespace TransferLibrary
{
    public partial class tOrient
    {
        private decimal primDuzenle(string deger)
        {
            decimal d;
            System.Globalization.NumberStyles styles;
            // Accepts surrounding whitespace, a sign on either side, a decimal point, group
            // separators and a currency symbol, so " 1,234.50- " gives -1234.50 where comma groups
            // and dot marks decimals.
            styles = (System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite
                    | System.Globalization.NumberStyles.AllowLeadingSign
                    | System.Globalization.NumberStyles.AllowTrailingSign
                    | System.Globalization.NumberStyles.AllowDecimalPoint
                    | System.Globalization.NumberStyles.AllowThousands
                    | System.Globalization.NumberStyles.AllowCurrencySymbol);

            System.Globalization.CultureInfo culture;
            // The culture decides which characters act as decimal and group separators.
            culture = System.Globalization.CultureInfo.CreateSpecificCulture(bl.bdi(1585266667));
            // On failure TryParse sets d to zero, so null or malformed input returns 0.
            System.Decimal.TryParse(deger, styles, culture, out d);
            return d;
        }
    }
}

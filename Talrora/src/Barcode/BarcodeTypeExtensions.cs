using System.Linq;

namespace Talrora.Barcode
{
    public static class BarcodeTypeExtensions
    {
        /// <summary>
        /// Detects EAN-8 and EAN-13 by length, digits and check digit; anything else is Unknown.
        /// </summary>
        public static BarcodeType GetBarcodeType(this string barcode)
        {
            if (barcode == null || !barcode.All(char.IsAsciiDigit) || !HasValidCheckDigit(barcode))
                return BarcodeType.Unknown;

            return barcode.Length switch
            {
                8 => BarcodeType.Ean8,
                13 => BarcodeType.Ean13,
                _ => BarcodeType.Unknown
            };
        }

        /// <summary>
        /// GS1 check digit: from the right, the data digits weigh 3, 1, 3, ...
        /// </summary>
        private static bool HasValidCheckDigit(string barcode)
        {
            if (barcode.Length < 2)
                return false;

            var sum = barcode.Reverse().Skip(1).Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 1)).Sum();
            return (10 - sum % 10) % 10 == barcode[^1] - '0';
        }
    }
}

/*
 * Pairs a raw barcode string with its BarcodeType; both are settable.
 */
namespace Talrora.Barcode
{
    public class TypedBarcode
    {
        public BarcodeType BarcodeType { get; set; }
        public string Barcode { get; set; }
    }
}

/*
 * The kinds GetBarcodeType returns; Unknown is the enum's default value.
 */
namespace Talrora.Barcode
{
    public enum BarcodeType
    {
        Unknown,
        Ean8,
        Ean13
    }
}

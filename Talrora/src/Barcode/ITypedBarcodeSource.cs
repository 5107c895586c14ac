using System;

namespace Talrora.Barcode
{
    /// <summary>
    /// Barcodes from a scanner device, each with its kind.
    /// </summary>
    public interface ITypedBarcodeSource : IDisposable
    {
        IObservable<TypedBarcode> Connect();
        IObservable<TypedBarcode> Connect(Func<TypedBarcode, bool> predicate);
        void RegisterBarcode(BarcodeType barcodeType, string barcode);
    }
}

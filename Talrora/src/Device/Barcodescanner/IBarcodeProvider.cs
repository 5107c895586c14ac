using System;

namespace Talrora.Device.Barcodescanner
{
    /// <summary>
    /// A source of raw barcode strings, such as a serial scanner.
    /// </summary>
    public interface IBarcodeProvider : IDisposable
    {
        IObservable<string> Connect();
    }
}

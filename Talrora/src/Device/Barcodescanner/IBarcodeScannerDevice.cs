/*
 * Streams barcode strings through Connect and takes one from code through InsertBarcode.
 */
using System;

namespace Talrora.Device.Barcodescanner
{
    public interface IBarcodeScannerDevice : IDisposable
    {
        IObservable<string> Connect();
        void InsertBarcode(string barcode);
    }
}

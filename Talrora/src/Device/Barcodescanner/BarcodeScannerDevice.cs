/*
 * Wraps a barcode provider as a stream of strings that also accepts manually inserted barcodes,
 * forwarding both through one subject to every connected subscriber.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using Talrora.Patterns.ArgumentChecking;
using static System.Reactive.Linq.Observable;

namespace Talrora.Device.Barcodescanner
{
    public class BarcodeScannerDevice : IBarcodeScannerDevice
    {
        private readonly IBarcodeProvider             m_provider;
        private readonly ILogger<BarcodeScannerDevice> m_logger;
        private          Subject<string>               m_barcodeSubject;

        public BarcodeScannerDevice(IBarcodeProvider provider, ILogger<BarcodeScannerDevice> logger)
        {
            m_provider       = provider;
            m_logger         = logger;
            m_barcodeSubject = new Subject<string>();

            m_provider.Connect()
                      .Subscribe(barcode => { m_barcodeSubject.OnNext(barcode); });
        }

        public IObservable<string> Connect() =>
            Create<string>(o => m_barcodeSubject.Subscribe(o));

        /// <summary>
        /// Injected barcodes go through the same subject, so they reach subscribers exactly like
        /// scanned ones.
        /// </summary>
        public void InsertBarcode(string barcode) => m_barcodeSubject.OnNext(barcode);

        ~BarcodeScannerDevice() => Dispose(false);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The provider is released both on explicit disposal and on finalization, but the subject
        /// is disposed only when called from Dispose, not from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            m_provider.Dispose();
            if (!disposing) return;
            m_barcodeSubject.Dispose();
        }
    }
}

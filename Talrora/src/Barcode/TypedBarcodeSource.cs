/*
 * Turns raw barcode strings from a scanner device into typed barcodes and republishes them to any
 * number of subscribers. The constructor subscribes once to the device and pushes each typed
 * result into a shared subject. Connect hands out views of that subject, optionally filtered, and
 * Dispose detaches from the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Talrora.Device.Barcodescanner;
using static System.Reactive.Linq.Observable;

namespace Talrora.Barcode
{
    public class TypedBarcodeSource : ITypedBarcodeSource
    {
        private          Subject<TypedBarcode> m_barcodes { get; }
        private          IDisposable           m_barcodeSubscriptionDispose;
        private          IBarcodeScannerDevice m_barcodeScannerDevice;
        private          bool                  m_disposedValue;

        /// <summary>
        /// Explicit overrides keyed by the exact barcode string; a matching entry wins over
        /// automatic detection.
        /// </summary>
        private Dictionary<string, BarcodeType> m_registeredBarcodes = new Dictionary<string, BarcodeType>();

        public TypedBarcodeSource(IBarcodeScannerDevice barcodeScannerDevice)
        {
            m_barcodeScannerDevice = barcodeScannerDevice;
            m_barcodes             = new Subject<TypedBarcode>();
            // Scans start flowing as soon as the source is constructed, even before anyone calls
            // Connect; the handle is kept so Dispose can detach.
            m_barcodeSubscriptionDispose = m_barcodeScannerDevice.Connect()
                                                                 .Subscribe(barcode =>
                                                                            {
                                                                                // For example, after RegisterBarcode(t, "ABC"), a
                                                                                // scan of "ABC" is published with type t, while an
                                                                                // unregistered string falls back to GetBarcodeType.
                                                                                var barcodeType =
                                                                                    m_registeredBarcodes.ContainsKey(barcode)
                                                                                    ? m_registeredBarcodes[barcode]
                                                                                    : barcode.GetBarcodeType();
                                                                                m_barcodes.OnNext(new TypedBarcode
                                                                                                  {
                                                                                                      BarcodeType = barcodeType,
                                                                                                      Barcode     = barcode
                                                                                                  });
                                                                            });
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes every Dispose call after the first do nothing.
            if (!m_disposedValue)
            {
                if (disposing)
                {
                    m_barcodeSubscriptionDispose?.Dispose();
                }

                m_disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subscribers attach to the shared subject, so each receives only barcodes scanned after
        /// it subscribes.
        /// </summary>
        public IObservable<TypedBarcode> Connect() =>
            Create<TypedBarcode>(o =>
                                 {
                                     return m_barcodes.Subscribe(o);
                                 });

        /// <summary>
        /// Barcodes failing the predicate are dropped for this subscriber only.
        /// </summary>
        public IObservable<TypedBarcode> Connect(Func<TypedBarcode, bool> predicate) =>
            Create<TypedBarcode>(o => m_barcodes.Where(b => predicate(b))
                                                .Subscribe(o));

        /// <summary>
        /// Registering the same string again replaces the earlier type and affects only later
        /// scans.
        /// </summary>
        public void RegisterBarcode(BarcodeType barcodeType, string barcode) =>
            m_registeredBarcodes[barcode] = barcodeType;
    }
}

/*
 * Reads barcodes from a serial scanner and republishes them as strings. The constructor sets the
 * port to 9600 baud, 8 data bits, no parity, one stop bit and no handshake. It then subscribes to
 * the device's string stream and sets Active. Each received string is cleaned and pushed into an
 * internal subject, which Connect exposes. Dispose releases the device and the subject.
 */
using System;
using System.IO.Ports;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Talrora.Device.Barcodescanner;
using Talrora.Device.Serial;

namespace Talrora.Providers
{
    public sealed class Rs232BarcodeProvider : IBarcodeProvider, IDisposable
    {
        private readonly ISerialDevice m_serialDevice;

        private Subject<string> m_barcodeSubject;

        public Rs232BarcodeProvider(ISerialDevice serialDevice, string portName)
        {
            m_barcodeSubject = new Subject<string>();

            m_serialDevice = serialDevice;

            m_serialDevice.ApplyParameters(new Rs232Parameters() {
                PortName = portName,
                BaudRate = 9600,
                DataBits = 8,
                DtrEnable = false,
                RtsEnable = false,
                Handshake = Handshake.None,
                Parity = Parity.None,
                StopBits = StopBits.One
            }, false);

            m_serialDevice.Connect().Subscribe((string s) => {
                    // Only one leading character is removed, and only when it is not a digit. For
                    // example "A0123\r\n" becomes "0123\r\n". An empty string passes through
                    // unchanged.
                    if(s.Length > 0 && !Char.IsDigit(s[0])) s = s.Substring(1);
                    // Newlines are trimmed first, then carriage returns. "0123\r\n" therefore ends
                    // as "0123", while a trailing "\n\r" would keep its "\n".
                    s = s.Trim('\n').Trim('\r');
            m_barcodeSubject.OnNext(s);
                });

            m_serialDevice.Active = true;
        }

        ~Rs232BarcodeProvider()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // From the finalizer nothing is released.
            if(disposing)
            {
                m_serialDevice.Dispose();
                m_barcodeSubject.Dispose();
            }
        }

        public IObservable<string> Connect()
        {
            // Each subscriber attaches to the shared subject when it subscribes. The subject does
            // not replay, so only scans read after that moment are seen.
            return  Observable.Create<string>(o => 
            {
                return m_barcodeSubject.Subscribe(o);
            });
        }


    }
}

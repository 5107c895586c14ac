/*
 * Builds a SerialPort from Rs232Parameters, feeds every read into the collector and pushes each
 * chunk the collector releases to subscribers through one shared subject. ApplyParameters must run
 * before Active is set to true, because m_port stays null until then and Open would throw.
 */
using System;
using System.IO.Ports;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace Talrora.Device.Serial
{
    /// <summary>
    /// A serial port whose incoming text goes through the collector; what the collector hands out
    /// is published to Connect's subscribers.
    /// </summary>
    public sealed class SerialDevice : ISerialDevice
    {
        private readonly ISerialDataCollector   m_collector;
        private readonly ILogger<SerialDevice>  m_logger;
        private readonly Subject<string>        m_dataSubject;
        private          SerialPort             m_port;

        public SerialDevice(ISerialDataCollector collector, ILogger<SerialDevice> logger)
        {
            m_collector   = collector;
            m_logger      = logger;
            m_dataSubject = new Subject<string>();
        }

        public bool Active
        {
            get => m_port?.IsOpen ?? false;
            set
            {
                // Compares against the port's real state, so opening an open port or closing a
                // closed one does nothing.
                if (value == Active) return;
                if (value) m_port.Open(); else m_port.Close();
            }
        }

        public void ApplyParameters(Rs232Parameters parameters, bool lineData)
        {
            m_collector.LineData = lineData;
            // The old port is disposed and the new one starts closed, so Active has to be set
            // again after new parameters.
            m_port?.Dispose();
            m_port = new SerialPort(parameters.PortName, parameters.BaudRate, parameters.Parity, parameters.DataBits, parameters.StopBits)
                     {
                         Handshake = parameters.Handshake,
                         DtrEnable = parameters.DtrEnable,
                         RtsEnable = parameters.RtsEnable
                     };
            m_port.DataReceived += OnDataReceived;
        }

        /// <summary>
        /// Every subscriber joins the one subject, so it sees only data arriving after it
        /// subscribes; nothing is replayed.
        /// </summary>
        public IObservable<string> Connect() =>
            Observable.Create<string>(o => m_dataSubject.Subscribe(o));

        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the port's event thread; ReadExisting returns whatever has arrived so far,
            // which may be part of a line.
            m_collector.AddData(m_port.ReadExisting());
            if (!m_collector.DataReady) return;

            var data = m_collector.GetData(out var lostLines);
            if (lostLines > 0)
                m_logger?.LogWarning($"{m_port.PortName}: {lostLines} lines lost");
            // Subscribers run synchronously on that same event thread.
            m_dataSubject.OnNext(data);
        }

        public void Dispose()
        {
            m_port?.Dispose();
            // Completes subscribers once the port is gone, so no data follows the completion.
            m_dataSubject.OnCompleted();
        }
    }
}

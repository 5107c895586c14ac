/*
 * Turns datagrams received on a UdpClient into an observable stream. Start creates a new subject,
 * stores the cancellation token and calls Listen, which begins one asynchronous receive. Each
 * completed receive in ReceiveUdpMessage publishes the datagram with its sender and then begins
 * the next receive, so only one receive is pending at a time. The stream completes when a receive
 * throws or when cancellation is seen as a receive completes, and m_Running then returns to false
 * so Start can run again. A call to Start while running returns null.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Subjects;
using System.Threading;

namespace Talrora.Net.Udp
{

    public class UdpListener : IDisposable
    {
        readonly UdpClient m_UdpClient;
        CancellationToken m_cancellationToken;

        bool m_Disposed;
        bool m_Running;

        /// <summary>
        /// Replaced with a new subject on each Start. Observers of an earlier run keep the old
        /// subject.
        /// </summary>
        Subject<DatagramData> m_receive;

        public UdpListener(UdpClient udpClient)
        {
            m_UdpClient = udpClient;
            m_receive = null;
            m_Running = false;
        }

        /// <summary>
        /// The token is only read when a receive completes, so cancellation takes effect at the
        /// next datagram.
        /// </summary>
        public IObservable<DatagramData> Start(CancellationToken cancellationToken)
        {
            if (!m_Running)
            {
                m_receive = new Subject<DatagramData>();
                m_cancellationToken = cancellationToken;

                Listen();
                m_Running = true;

                return m_receive;
            }

            return null;
        }

        void ReceiveUdpMessage(IAsyncResult ar)
        {
            IPEndPoint remote;
            byte[] buffer;
            try
            {
                // The sender is not known yet. EndReceive overwrites this placeholder through the
                // ref argument with the datagram's source endpoint.
                remote = new IPEndPoint(IPAddress.Any, ((IPEndPoint)m_UdpClient.Client.LocalEndPoint).Port);
                buffer = m_UdpClient.EndReceive(ar, ref remote);
            }
            catch (Exception)
            {
                // A closed client (its socket is gone) or a socket error ends the stream, as
                // cancellation does in Listen.
                m_receive.OnCompleted();
                m_Running = false;
                return;
            }

            // A datagram that arrives after cancellation is dropped, not published.
            if (!m_cancellationToken.IsCancellationRequested)
            {
                m_receive.OnNext(new DatagramData(buffer, remote));
                // The next receive begins only after OnNext has returned to the observers, so
                // datagrams are delivered one at a time in completion order.
                m_UdpClient.BeginReceive(ReceiveUdpMessage, null);
            }
            else
            {
                m_receive.OnCompleted();
                m_Running = false;
            }

        }

        void Listen()
        {
            try
            {
                m_UdpClient.BeginReceive(ReceiveUdpMessage, null);
            }
            catch (OperationCanceledException)
            {
                m_receive.OnCompleted();
                m_Running = false;
            }
        }

        #region IDisposable Implementation

        ~UdpListener()
        {
            Dispose(false);
        }

        protected void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                m_Disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }


}

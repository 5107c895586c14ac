/*
 * Pairs a UDP payload with an endpoint; both are set once in the constructor and read-only after.
 */
using System.Net;
namespace Talrora.Net.Udp
{
    public class DatagramData
    {
        public byte[] Data { get; }
        public IPEndPoint EndPoint { get; }

        public DatagramData(byte[] data, IPEndPoint endPoint)
        {
            Data = data;
            EndPoint = endPoint;
        }

    }

}

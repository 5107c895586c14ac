/*
 * Holds the settings for opening a serial port and renders them as one compact line; in JSON,
 * Parity and Handshake are written as enum names and StopBits goes through its own converter.
 */
using System.IO.Ports;
using System.Text.Json.Serialization;

namespace Talrora.Device.Serial
{
    /// <summary>
    /// Serial port settings, with enums stored as names in JSON.
    /// </summary>
    public class Rs232Parameters
    {
        /// <summary>
        /// Taken as given with no check here; ToString places it after the '@'.
        /// </summary>
        public string PortName { get; set; }

        public int BaudRate { get; set; }

        public int DataBits { get; set; }

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public Parity Parity { get; set; }

        /// <summary>
        /// JsonStringEnumConverter does not work with StopBits
        /// </summary>
        [JsonConverter(typeof(StopBitsConverter))]
        public StopBits StopBits { get; set; }

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public Handshake Handshake{ get; set; }

        public bool DtrEnable { get; set; }

        public bool RtsEnable { get; set; }

        /// <summary>
        /// Formats as baud,parity,databits,stopbits@port,handshake,dtr,rts, e.g.
        /// "9600,None,8,One@COM1,None,1,0".
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(BaudRate.ToString());
            sb.Append(',');
            // Enum values are appended through their ToString, so they appear as names such as
            // None or Even, not as numbers.
            sb.Append(Parity);
            sb.Append(',');
            sb.Append(DataBits.ToString());
            sb.Append(',');
            sb.Append(StopBits);
            sb.Append('@');
            sb.Append(PortName);
            sb.Append(',');
            sb.Append(Handshake);
            sb.Append(',');
            // Each flag becomes a single digit, 1 when enabled and 0 when disabled.
            sb.Append(DtrEnable ? '1' : '0');
            sb.Append(',');
            sb.Append(RtsEnable ? '1' : '0');


            return sb.ToString();
        }

    }
}

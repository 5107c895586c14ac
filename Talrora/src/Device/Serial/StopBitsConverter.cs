/*
 * Serializes StopBits as its enum name, so One is written as the string "One".
 */
using System;
using System.IO.Ports;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Talrora.Device.Serial
{
    /// <summary>
    /// Writes and reads StopBits by name.
    /// </summary>
    public class StopBitsConverter : JsonConverter<StopBits>
    {
        /// <summary>
        /// Enum.Parse also accepts numeric strings, and throws on a null or unknown value.
        /// </summary>
        public override StopBits Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            Enum.Parse<StopBits>(reader.GetString());

        public override void Write(Utf8JsonWriter writer, StopBits value, JsonSerializerOptions options) =>
            writer.WriteStringValue(value.ToString());
    }
}

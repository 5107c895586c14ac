/*
 * Checks that Rs232Parameters round-trip through JSON and format as a string, and tests the serial
 * data collector from the DI container in line and raw modes.
 */
using System.IO.Ports;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Talrora.Device.Serial;

namespace Talrora.Tests;

public class SerialTests
{
    [Fact]
    public void Parameters_go_to_json_by_name_and_back_and_format_as_documented()
    {
        var parameters = new Rs232Parameters
        {
            PortName = "COM1", BaudRate = 9600, DataBits = 8, Parity = Parity.Even,
            StopBits = StopBits.OnePointFive, Handshake = Handshake.XOnXOff, DtrEnable = true
        };

        var json = JsonSerializer.Serialize(parameters);
        Assert.Contains("\"Parity\":\"Even\"", json);
        Assert.Contains("\"StopBits\":\"OnePointFive\"", json);
        Assert.Contains("\"Handshake\":\"XOnXOff\"", json);

        var back = JsonSerializer.Deserialize<Rs232Parameters>(json);
        // The format reads baud, parity, data bits and stop bits, then @ and the port, then
        // handshake and the trailing 1,0.
        Assert.Equal("9600,Even,8,OnePointFive@COM1,XOnXOff,1,0", back.ToString());
    }

    private static ISerialDataCollector Collector(bool lineData)
    {
        // Each call builds a new provider, so collectors share no buffered data.
        var collector = new ServiceCollection().AddSerial().BuildServiceProvider().GetRequiredService<ISerialDataCollector>();
        collector.LineData = lineData;
        return collector;
    }

    [Fact]
    public void Line_mode_keeps_the_newest_line_counts_lost_ones_and_holds_a_partial_line()
    {
        var collector = Collector(true);
        collector.AddData("a\r\nb\r\nc");
        // Here a and b are complete and c is partial; the newest complete line, b, comes back, and
        // with c still partial DataReady is false.
        Assert.Equal("b", collector.GetData(out var lost));
        Assert.Equal(0, lost);
        Assert.False(collector.DataReady);

        collector.AddData("\r\n");
        // Both CR LF and a bare LF end a line; c, d and e are now complete, e is returned, and the
        // two older ones count as lost.
        collector.AddData("d\n");
        collector.AddData("e\n");
        Assert.Equal("e", collector.GetData(out lost));
        Assert.Equal(2, lost);
        // With no complete line left, line mode returns null.
        Assert.Null(collector.GetData(out _));
    }

    [Fact]
    public void Raw_mode_hands_out_everything_collected_and_resets()
    {
        var collector = Collector(false);
        Assert.False(collector.DataReady);
        collector.AddData("]40\r");
        collector.AddData("06\n");
        Assert.True(collector.DataReady);
        Assert.Equal("]40\r06\n", collector.GetData(out _));
        // Raw mode returns an empty string, not null, once emptied.
        Assert.Equal("", collector.GetData(out _));
    }
}

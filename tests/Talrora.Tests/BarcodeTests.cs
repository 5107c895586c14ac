/*
 * Runs socat to expose a pseudo-terminal at a temporary path, reads it through an RS232 barcode
 * provider built from the DI serial services, and wraps that in BarcodeScannerDevice and
 * TypedBarcodeSource. Tests either write scan text into socat's stdin or insert codes straight
 * into the device, then await the next typed barcode. A theory checks type detection on its own.
 */
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Talrora.Barcode;
using Talrora.Device.Barcodescanner;
using Talrora.Device.Serial;
using Talrora.Providers;

namespace Talrora.Tests;

public sealed class BarcodeTests : IDisposable
{
    private readonly string m_port = Path.Combine(Path.GetTempPath(), $"scanner-{Guid.NewGuid():N}");
    private readonly Process m_scanner;
    private readonly TypedBarcodeSource m_source;
    private readonly BarcodeScannerDevice m_device;

    public BarcodeTests()
    {
        // The scanner's stand-in: socat copies what the test writes to its stdin into a pseudo-terminal.
        m_scanner = Process.Start(new ProcessStartInfo("socat", $"-u STDIN pty,raw,echo=0,link={m_port}") { RedirectStandardInput = true });
        // Polls up to 100 times at 50 ms, five seconds in all, for the link to appear; the loop
        // ends without any check if it never does.
        for (var i = 0; i < 100 && !File.Exists(m_port); i++) Thread.Sleep(50);

        var services = new ServiceCollection().AddLogging().AddSerial().BuildServiceProvider();
        var provider = new Rs232BarcodeProvider(services.GetRequiredService<SerialDevice>(), m_port);
        m_device = new BarcodeScannerDevice(provider, null);
        m_source = new TypedBarcodeSource(m_device);
    }

    public void Dispose()
    {
        m_source.Dispose();
        m_device.Dispose();
        m_scanner.Kill();
    }

    /// <summary>
    /// Call this before writing anything, so the subscription exists when the barcode is emitted;
    /// it times out after five seconds.
    /// </summary>
    private Task<TypedBarcode> Next() => m_source.Connect().FirstAsync().Timeout(TimeSpan.FromSeconds(5)).ToTask();

    [Fact]
    public async Task A_scan_on_the_serial_port_arrives_typed()
    {
        var next = Next();
        // The expected value keeps only the 13 digits, so the leading ]4 and the CR LF are dropped
        // on the way.
        m_scanner.StandardInput.Write("]4006381333931\r\n");
        m_scanner.StandardInput.Flush();

        var barcode = await next;
        Assert.Equal("4006381333931", barcode.Barcode);
        Assert.Equal(BarcodeType.Ean13, barcode.BarcodeType);
    }

    [Fact]
    public async Task A_registered_barcode_keeps_its_registered_kind_and_insert_takes_the_same_path()
    {
        // Registration outranks detection: this 13-digit code comes out as Ean8, and InsertBarcode
        // reaches the same source as a serial scan.
        m_source.RegisterBarcode(BarcodeType.Ean8, "4006381333931");
        var next = Next();
        m_device.InsertBarcode("4006381333931");
        Assert.Equal(BarcodeType.Ean8, (await next).BarcodeType);

        next = Next();
        m_device.InsertBarcode("96385074");
        Assert.Equal(BarcodeType.Ean8, (await next).BarcodeType);
    }

    [Theory]
    [InlineData("4006381333931", BarcodeType.Ean13)]
    [InlineData("96385074", BarcodeType.Ean8)]
    [InlineData("4006381333932", BarcodeType.Unknown)]
    [InlineData("036000291452", BarcodeType.Unknown)]
    [InlineData("40063813339A1", BarcodeType.Unknown)]
    public void Kinds_are_detected_by_length_digits_and_check_digit(string barcode, BarcodeType expected) =>
        Assert.Equal(expected, barcode.GetBarcodeType());
}

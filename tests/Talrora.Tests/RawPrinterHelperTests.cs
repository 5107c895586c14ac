/*
 * Points the native WINSPOOL_SPOOL_DIR variable at a temporary spool folder holding one subfolder,
 * Receipts, which the tests print to by name. Each print job should leave exactly one file there,
 * with bytes matching what was sent. An unknown printer name must fail and write nothing.
 */
using System.Runtime.InteropServices;
using System.Text;
using Talrora.Device;

namespace Talrora.Tests;

public sealed class RawPrinterHelperTests : IDisposable
{
    private readonly string m_spool = Path.Combine(Path.GetTempPath(), $"spool-{Guid.NewGuid():N}");
    private readonly string m_printer;

    public RawPrinterHelperTests()
    {
        m_printer = Directory.CreateDirectory(Path.Combine(m_spool, "Receipts")).FullName;
        // The spooler reads the native environment, which Environment.SetEnvironmentVariable leaves alone on Linux.
        setenv("WINSPOOL_SPOOL_DIR", m_spool, 1);
    }

    /// <summary>
    /// The third argument, 1, replaces any value already set.
    /// </summary>
    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    public void Dispose() => Directory.Delete(m_spool, true);

    /// <summary>
    /// Assert.Single fails on zero files or on more than one.
    /// </summary>
    private byte[] PrintedDocument() => File.ReadAllBytes(Assert.Single(Directory.GetFiles(m_printer)));

    private static bool SendBytes(string printer, byte[] data)
    {
        // SendBytesToPrinter takes an unmanaged pointer, so the bytes are copied into CoTaskMem
        // and freed in finally even when the send throws.
        var bytes = Marshal.AllocCoTaskMem(data.Length);
        Marshal.Copy(data, 0, bytes, data.Length);
        try { return RawPrinterHelper.SendBytesToPrinter(printer, bytes, data.Length); }
        finally { Marshal.FreeCoTaskMem(bytes); }
    }

    // ESC @ resets an ESC/POS printer, GS V 0 cuts the paper.
    private static readonly byte[] Receipt = { 0x1B, 0x40, (byte)'T', (byte)'o', (byte)'t', 0x0A, 0x00, 0xFF, 0x1D, 0x56, 0x00 };

    [Fact]
    public void Bytes_reach_the_printer_unchanged()
    {
        Assert.True(SendBytes("Receipts", Receipt));
        Assert.Equal(Receipt, PrintedDocument());
    }

    [Fact]
    public void A_file_reaches_the_printer_unchanged()
    {
        var file = Path.Combine(m_spool, "receipt.bin");
        File.WriteAllBytes(file, Receipt);
        Assert.True(RawPrinterHelper.SendFileToPrinter("Receipts", file));
        Assert.Equal(Receipt, PrintedDocument());
    }

    [Fact]
    public void A_string_reaches_the_printer_as_ansi_bytes()
    {
        Assert.True(RawPrinterHelper.SendStringToPrinter("Receipts", "\u001B@Tafel 4\n"));
        // Every character is ASCII, so the ANSI bytes equal the ASCII ones.
        Assert.Equal(Encoding.ASCII.GetBytes("\u001B@Tafel 4\n"), PrintedDocument());
    }

    [Fact]
    public void An_unknown_printer_fails_and_nothing_is_written()
    {
        Assert.False(SendBytes("Kitchen", Receipt));
        Assert.False(RawPrinterHelper.SendStringToPrinter("Kitchen", "x"));
        // The spool still holds only Receipts: no Kitchen folder or stray file was made.
        Assert.Single(Directory.GetFileSystemEntries(m_spool));
        Assert.Empty(Directory.GetFiles(m_printer));
    }
}

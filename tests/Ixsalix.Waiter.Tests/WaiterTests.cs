using System.Diagnostics;
using System.Net;
using DynamicData;
using Ixsalix.Waiter.Baskets;
using Ixsalix.Waiter.Caches;
using Ixsalix.Waiter.Models;
using Ixsalix.Waiter.Pages;
using Ixsalix.Waiter.Partial;
using Ixsalix.Waiter.ViewModels;
using Ixsalix.Waiter.WaiterDb;
using Microsoft.EntityFrameworkCore;
using Talrora.Shop.HostApiClient.v1;
using Talrora.Shop.Tests;
using Talrora.Shop.Udp;
using Telerik.Maui.Controls;

namespace Ixsalix.Waiter.Tests;

public sealed class WaiterTests : IClassFixture<WaiterFixture>
{
    private readonly WaiterFixture m_app;
    /// <summary>
    /// The app's basket service, resolved once from the shared device; the same object in every
    /// test, which is why the constructor resets it.
    /// </summary>
    private readonly IProductBasket m_basket;

    public WaiterTests(WaiterFixture app)
    {
        m_app = app;
        m_basket = app.Device.Services.GetRequiredService<IProductBasket>();
        // xUnit makes a new instance for each test, so this runs before every test and keeps one
        // test's table and items out of the next.
        m_basket.TableModel = null;
        m_basket.Clear();
    }

    /// <summary>
    /// The device's text rendering split into its non-empty lines; the first is always the menu
    /// line (for example "Menu: *Start* | Bestelling | Settings"), which is why tests skip one line
    /// or index from 1.
    /// </summary>
    private string[] Screen => m_app.Device.Screen().Split('\n', StringSplitOptions.RemoveEmptyEntries);

    private void OpenOrderPage()
    {
        m_app.Device.Open("Start");
        m_app.Device.Tap("Start");
        // Confirms that tapping Start reached the order page before a caller reads its screen or
        // BindingContext.
        Assert.IsType<CustomerOrderPage>(m_app.Device.CurrentPage);
    }

    /// <summary>
    /// Keeps only the screen lines that are among the expected ones, in screen order, and compares
    /// them with the list, so unrelated lines in between are ignored but a missing, repeated or
    /// out-of-order line fails; with screen Menu, Dranken, [Cola], x, [Koffie] and lines Dranken,
    /// [Cola], [Koffie] it passes.
    /// </summary>
    private static void AssertInOrder(string[] screen, params string[] lines) =>
        Assert.Equal(lines, screen.Where(lines.Contains));

    [Fact]
    public void Start_migrates_the_settings_database_and_shows_the_start_page()
    {
        // The fixture's DeviceHost created this database in its temporary app data directory when
        // the app started.
        Assert.True(File.Exists(Path.Combine(m_app.AppData, "waiterdb.db")));
        using var scope = m_app.Device.Services.CreateScope();
        var settings = scope.ServiceProvider.GetRequiredService<WaiterDbContext>().Settings.AsNoTracking().ToDictionary(s => s.Key, s => s.Value);
        // Exactly these two setting rows exist after start, compared in sorted key order.
        Assert.Equal(new[] { "hostapimachine", "hostapiport" }, settings.Keys.Order());
        Assert.Equal("5000", settings["hostapiport"]);

        m_app.Device.Open("Start");
        // The menu line marks the open flyout item with asterisks; the start page shows nothing
        // but its button.
        Assert.Equal(new[] { "Menu: *Start* | Bestelling | Settings", "[Start]" }, Screen);
    }

    [Fact]
    public void The_start_button_opens_the_order_page_without_a_table()
    {
        OpenOrderPage();
        Assert.Contains("Geen tafel", Screen);
        var order = (CustomerOrderViewModel)m_app.Device.CurrentPage.BindingContext;
        m_app.Device.Back();
        Assert.IsType<MainPage>(m_app.Device.CurrentPage);

        // Once the page is gone its view model no longer follows the basket.
        m_app.Device.Run(() => m_basket.TableModel = new TableModel { Name = "Tafel 9" });
        Assert.Equal("Geen tafel", order.CurrentTable);
    }

    [Fact]
    public void Bestelling_lists_the_enabled_tables_and_a_chosen_table_goes_on_the_basket()
    {
        m_app.Device.Open("Bestelling");
        // Skipping the menu line leaves only the two table buttons.
        Assert.Equal(new[] { "[Tafel 1]", "[Tafel 2]" }, Screen.Skip(1));

        m_app.Device.Tap("Tafel 1");
        Assert.Equal("Tafel 1", m_basket.TableModel.Name);
        // After a table is chosen the third screen line shows the basket's table name.
        Assert.Equal("Tafel 1", Screen[2]);
        m_app.Device.Back();

        // An id that is no table's leaves the basket without one.
        var tables = (TableSelectViewModel)m_app.Device.CurrentPage.BindingContext;
        // Guid.NewGuid gives an id that matches no table, so the command has to clear the basket's
        // table.
        m_app.Device.Run(() => tables.SelectTableCommand.Execute(Guid.NewGuid()).Subscribe());
        Assert.Null(m_basket.TableModel);
        Assert.Equal("Geen tafel", Screen[2]);
        m_app.Device.Back();
    }

    [Fact]
    public void The_order_page_shows_the_shifts_products_without_a_percentage_grouped_by_category()
    {
        OpenOrderPage();
        var screen = Screen;
        // Category headers come before the buttons of their products.
        AssertInOrder(screen, "Dranken", "[Cola]", "[Koffie]", "Eten", "[Tosti]");
        Assert.DoesNotContain("[Bier (korting)]", screen);

        var order = (CustomerOrderViewModel)m_app.Device.CurrentPage.BindingContext;
        var cola = order.Products.Single(p => p.Caption == "Cola");
        // The order page's product view model carries the price, category and colours of the
        // shift's product.
        Assert.Equal((2.5, "Dranken", Colors.White, Colors.Red), (cola.Price, cola.Category, cola.ForegroundColor, cola.BackgroundColor));
        m_app.Device.Back();
    }

    [Fact]
    public void Tapped_products_fill_the_basket_with_amounts_line_prices_and_a_total()
    {
        OpenOrderPage();
        m_app.Device.Tap("Cola");
        m_app.Device.Tap("Cola");
        m_app.Device.Tap("Tosti");

        Assert.Equal(2, m_basket.ItemCache.Items.Single(i => i.Name == "Cola").Amount);
        var screen = Screen;
        var bestelling = Array.IndexOf(screen, "== Bestelling ==");
        // Two lines after the "== Bestelling ==" heading (the heading and the table line are
        // skipped) come amount, name and line price per item, then the total: Cola 2 × 2.50 =
        // 5.00, one Tosti 4.75, total 5.00 + 4.75 = 9.75.
        Assert.Equal(new[] { "2", "Cola", "5.00", "1", "Tosti", "4.75", "9.75" }, screen.Skip(bestelling + 2).Take(7));
        m_app.Device.Back();
    }

    [Theory]
    [InlineData("Afrekenen")]
    [InlineData("Wissen")]
    public void Settling_or_clearing_the_order_empties_the_basket_and_goes_back(string button)
    {
        OpenOrderPage();
        m_app.Device.Tap("Koffie");
        Assert.Equal(1, m_basket.ItemCache.Count);

        m_app.Device.Tap(button);
        Assert.Equal(0, m_basket.ItemCache.Count);
        // Both buttons leave the order page by themselves, so this test needs no Back.
        Assert.IsType<MainPage>(m_app.Device.CurrentPage);
    }

    [Fact]
    public void Settings_show_the_database_values_and_a_change_is_written_at_once_and_used_by_new_clients()
    {
        m_app.Device.Open("Settings");
        // The entries show the settings rows as migrated: localhost and port 5000.
        Assert.Equal(new[] { "Host IP: localhost", "Host port: 5000" }, Screen.Skip(1));

        m_app.Device.Type("Host IP", "127.0.0.1");
        // A new scope with AsNoTracking reads the row as stored, so this proves the typed value
        // was written at once.
        using (var scope = m_app.Device.Services.CreateScope())
            Assert.Equal("127.0.0.1", scope.ServiceProvider.GetRequiredService<WaiterDbContext>().Settings.AsNoTracking().Single(s => s.Key == "hostapimachine").Value);
        var client = m_app.Device.Services.GetRequiredService<IHttpClientFactory>().CreateClient(nameof(IDomainDataClient));
        // A client created after the change gets the new machine in its base address.
        Assert.Equal(new Uri("http://127.0.0.1:5000"), client.BaseAddress);

        m_app.Device.Type("Host IP", "localhost");
    }

    [Fact]
    public async Task Machine_status_packets_to_the_devices_address_become_nodes_while_the_order_page_shows()
    {
        OpenOrderPage();
        var nodes = m_app.Device.Services.GetRequiredService<IMachineNodeCache>();
        var status = new UdpPacket(UdpPacketSignature.MachineStatus, "till", new[]
        {
            new MachineNodeModel { Name = "Kassa", MachineName = "TILL-01", Ipv4 = "10.77.0.21" },
            new MachineNodeModel { Name = "Keuken", MachineName = "KITCHEN-01", Ipv4 = "10.77.0.22" }
        });
        // Sent to port 1111 on the address DeviceIpAddress gives for this machine, where the order
        // page's listener receives it.
        Datagrams.Send(status, new IPEndPoint(IPAddress.Parse(DeviceIpAddress.GetLocalIPv4()), 1111));

        // Packets are handled asynchronously, so this polls up to 50 times at 100 ms, about five
        // seconds, until both nodes are in.
        for (var i = 0; i < 50 && nodes.ItemCache.Count < 2; i++) await Task.Delay(100);
        // Nodes are looked up by MachineName.
        Assert.Equal("Kassa", nodes.ItemCache.Lookup("TILL-01").Value.Name);
        Assert.Equal("10.77.0.22", nodes.ItemCache.Lookup("KITCHEN-01").Value.Ipv4);
        m_app.Device.Back();
    }

    [Fact]
    public void With_the_till_host_unreachable_the_pages_open_empty_and_settings_survive_a_restart()
    {
        // The device's stand-in as its own program, as a user runs it; 127.0.0.2 is this machine,
        // where no till host listens.
        var appData = Directory.CreateTempSubdirectory("waiter-").FullName;
        string Session(string input)
        {
            var device = Process.Start(new ProcessStartInfo("dotnet", $"{WaiterFixture.Stub("Device")} {appData}") { RedirectStandardInput = true, RedirectStandardOutput = true });
            device.StandardInput.Write(input);
            device.StandardInput.Close();
            var output = device.StandardOutput.ReadToEnd();
            device.WaitForExit();
            return output;
        }

        Session("open Settings\ntype Host IP = 127.0.0.2\nquit\n");
        var screens = Session("open Settings\nopen Bestelling\nopen Start\ntap Start\nquit\n").Split("\n\n");

        Assert.Contains("Host IP: 127.0.0.2", screens[1]);
        // With no till host the tables page shows only its menu line and no table buttons.
        Assert.Equal("Menu: Start | *Bestelling* | Settings\n", screens[2] + "\n");
        // The order page opens with no products and no table.
        Assert.Equal("Menu: *Start* | Bestelling | Settings\n== Producten ==\nGeen tafel\n== Bestelling ==\nGeen tafel\n[Afrekenen]\n[Wissen]", screens[4].TrimEnd());
    }
}

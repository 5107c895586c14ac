// Stand-in for the Android device: starts the app in text mode and reads what the user does.
//   tap <button text> | type <entry placeholder> = <text> | open <flyout title> | back | quit
using Ixsalix.Waiter.Device;

var host = new DeviceHost(args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "appdata"));
Console.WriteLine(host.Screen());
for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
{
    var (verb, rest) = (line.Trim().Split(' ', 2)[0], line.Trim().Split(' ', 2).ElementAtOrDefault(1) ?? "");
    try
    {
        switch (verb)
        {
            case "tap": host.Tap(rest); break;
            case "type": host.Type(rest.Split('=', 2)[0].Trim(), rest.Split('=', 2).ElementAtOrDefault(1)?.Trim()); break;
            case "open": host.Open(rest); break;
            case "back": host.Back(); break;
            default: Console.WriteLine("tap <text> | type <placeholder> = <text> | open <title> | back | quit"); continue;
        }
        Console.WriteLine(host.Screen());
    }
    catch (Exception e)
    {
        Console.WriteLine($"! {e.Message}");
    }
}

// Stand-in for the Android device, the app's real host. It does the host's part and no more: sets
// RxApp.MainThreadScheduler as MainApplication does, builds the app with MauiProgram.CreateMauiApp(),
// gives MAUI a UI thread (a dispatcher and a synchronization context over one queue) and the
// app-data folder, creates the window through IApplication.CreateWindow with a MauiContext of the
// app's services, sends Appearing and Disappearing as the shown page changes, and shows the screen
// as text. Taps and typing come in through Tap, Type, Open and Back.
using System.Collections.Concurrent;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Text;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using ReactiveUI;
using Telerik.Maui.Controls;

namespace Ixsalix.Waiter.Device;

public sealed class DeviceHost
{
    private readonly BlockingCollection<Action> m_queue = new();
    private readonly Thread m_uiThread;
    private Window m_window;
    private Page m_shownPage;
    private long m_lastWork;

    /// <summary>
    /// Starts the app on a UI thread of its own.
    /// </summary>
    public DeviceHost(string appDataFolder)
    {
        m_uiThread = new Thread(RunUiThread) { IsBackground = true, Name = "UI" };
        m_uiThread.Start();
        Run(() =>
        {
            RxApp.MainThreadScheduler = Scheduler.CurrentThread;
            DispatcherProvider.SetCurrent(new UiDispatcher(this));
            DependencyService.Register<IFontNamedSizeService, FontSizes>();
            Directory.CreateDirectory(appDataFolder);
            typeof(FileSystem).GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic)!
                .Invoke(null, new object[] { new AppDataFileSystem(appDataFolder) });

            var mauiApp = MauiProgram.CreateMauiApp();
            Services = mauiApp.Services;
            var context = new MauiContext(Services);
            var application = Services.GetRequiredService<IApplication>();
            application.Handler = new ContextHandler(context, application);
            m_window = (Window)application.CreateWindow(new ActivationState(context));
            m_window.Handler = new ContextHandler(context, m_window);
        });
    }

    public IServiceProvider Services { get; private set; }

    public Shell Shell => (Shell)m_window.Page;

    /// <summary>
    /// The page on the screen; like the platform, the host makes the current shell content's page
    /// when it is first shown.
    /// </summary>
    public Page CurrentPage
    {
        get
        {
            ((IShellContentController)Shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
            return Shell.CurrentPage;
        }
    }

    public void Tap(string text) => Run(() => ((IButtonController)Find<Button>(b => b.Text == text)).SendClicked());

    public void Type(string placeholder, string text) => Run(() => Find<Entry>(e => e.Placeholder == placeholder).Text = text);

    public void Open(string title) => Run(() => Shell.CurrentItem = Shell.Items.First(i => i.Title == title));

    public void Back() => Run(async () => await Shell.GoToAsync(".."));

    /// <summary>
    /// The flyout items, then the shown page's tab headers, labels, buttons and entries in order.
    /// </summary>
    public string Screen() => OnUi(() =>
    {
        var screen = new StringBuilder("Menu: " + string.Join(" | ", Shell.Items.Select(i => i == Shell.CurrentItem ? $"*{i.Title}*" : i.Title)) + "\n");
        foreach (var element in Walk(CurrentPage))
        {
            var line = element switch
            {
                TabViewItem tab => $"== {tab.HeaderText} ==",
                Label label => label.Text,
                Button button => $"[{button.Text}]",
                Entry entry => $"{entry.Placeholder}: {entry.Text}",
                _ => null
            };
            if (!string.IsNullOrEmpty(line)) screen.AppendLine(line);
        }
        return screen.ToString();
    });

    /// <summary>
    /// Runs a step on the UI thread, then lets the app settle.
    /// </summary>
    public void Run(Action step)
    {
        OnUi(() => { step(); return 0; });
        Settle();
    }

    private T Find<T>(Func<T, bool> match) where T : class =>
        Walk(CurrentPage).OfType<T>().FirstOrDefault(match) ?? throw new ArgumentException("Not on the screen");

    private static IEnumerable<IVisualTreeElement> Walk(IVisualTreeElement element) =>
        element.GetVisualChildren().SelectMany(child => Walk(child).Prepend(child));

    private void RunUiThread()
    {
        SynchronizationContext.SetSynchronizationContext(new UiContext(this));
        foreach (var action in m_queue.GetConsumingEnumerable())
        {
            action();
            Interlocked.Exchange(ref m_lastWork, Environment.TickCount64);
        }
    }

    private void Post(Action action) => m_queue.Add(action);

    private T OnUi<T>(Func<T> work)
    {
        if (Thread.CurrentThread == m_uiThread) return work();
        var done = new TaskCompletionSource<T>();
        Post(() =>
        {
            try { done.SetResult(work()); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    /// <summary>
    /// Waits until the UI thread has had nothing to do for a while, then shows the current page,
    /// sending Disappearing and Appearing when it changed, as the platform does.
    /// </summary>
    private void Settle()
    {
        do
        {
            while (m_queue.Count > 0 || Environment.TickCount64 - Interlocked.Read(ref m_lastWork) < 300) Thread.Sleep(20);
        }
        while (OnUi(() =>
        {
            var page = CurrentPage;
            if (m_shownPage == page) return false;
            m_shownPage?.SendDisappearing();
            m_shownPage = page;
            page.SendAppearing();
            return true;
        }));
    }

    private sealed class UiContext(DeviceHost host) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state) => host.Post(() => callback(state));
    }

    private sealed class UiDispatcher(DeviceHost host) : IDispatcher, IDispatcherProvider
    {
        public bool IsDispatchRequired => Thread.CurrentThread != host.m_uiThread;

        public bool Dispatch(Action action)
        {
            host.Post(action);
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => host.Post(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

        public IDispatcher GetForCurrentThread() => this;
    }

    /// <summary>
    /// Carries the app's MauiContext, which Shell needs to make its pages from the app's services.
    /// </summary>
    private sealed class ContextHandler(IMauiContext context, IElement element) : IElementHandler
    {
        public IMauiContext MauiContext => context;
        public object PlatformView => null;
        public IElement VirtualView { get; private set; } = element;
        public void SetMauiContext(IMauiContext mauiContext) { }
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        public void Invoke(string command, object args = null) { }
        public void DisconnectHandler() { }
    }

    private sealed class AppDataFileSystem(string appDataFolder) : IFileSystem
    {
        public string CacheDirectory => Path.GetTempPath();
        public string AppDataDirectory => appDataFolder;
        public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new FileNotFoundException(filename);
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(false);
    }

    private sealed class FontSizes : IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
    }
}

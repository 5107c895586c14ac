/*
 * Android application object: its constructor replaces ReactiveUI's main-thread scheduler with the
 * current-thread scheduler before the MAUI app is built through MauiProgram.
 */
using Android.App;
using Android.Runtime;
using ReactiveUI;
using System.Reactive.Concurrency;

namespace Ixsalix.Waiter
{
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
            RxApp.MainThreadScheduler = Scheduler.CurrentThread;
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}

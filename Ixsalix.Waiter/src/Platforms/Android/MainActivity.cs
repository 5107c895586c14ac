/*
 * Android launcher activity hosting the MAUI app. The listed configuration changes are handled in
 * place instead of recreating the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Ixsalix.Waiter
{
    [Activity(Theme = "@style/Maui.SplashTheme", 
        MainLauncher = true, 
        ConfigurationChanges = ConfigChanges.ScreenSize 
        | ConfigChanges.Orientation 
        | ConfigChanges.UiMode 
        | ConfigChanges.ScreenLayout 
        | ConfigChanges.SmallestScreenSize 
        | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
    }
}

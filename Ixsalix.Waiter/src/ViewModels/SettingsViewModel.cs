/*
 * Edits the host and port that are stored as setting rows in the waiter database. The constructor
 * reads both values once, and each later change to Host or Port writes the matching row back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

using ReactiveUI;

using System.ComponentModel.DataAnnotations;
using System.Reactive.Disposables;

using Ixsalix.Waiter.Models;
using Ixsalix.Waiter.WaiterDb;

namespace Ixsalix.Waiter.ViewModels;

public sealed class SettingsViewModel : MauiReactiveObject
{
    private readonly IWaiterDbContext m_waiterDbContext;

    [Required]
    [Display(Name = "Host", Prompt = "Host IP")]
    public string Host
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    [Required]
    [Display(Name = "Port", Prompt = "Host port")]
    public string Port
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public SettingsViewModel()
    {
        // The context comes from the application's service provider because the constructor takes
        // no parameters.
        m_waiterDbContext = ((App)App.Current).ServiceProvider.GetRequiredService<IWaiterDbContext>();

        var settings = m_waiterDbContext.Settings
            .Select(s => new SettingModel()
            {
                Key = s.Key,
                Value = s.Value,
                ValueType = s.ValueType
            })
            .ToList();

        // Single throws unless exactly one row has each key, so both settings must exist before
        // this view model is built.
        Host = settings.Single(s => s.Key == "hostapimachine").Value;
        Port = settings.Single(s => s.Key == "hostapiport").Value;

        // WhenAnyValue also emits the current value on subscription, so SaveSettingAsync runs at
        // once with the loaded value.
        this.WhenAnyValue(vm => vm.Host)
            .Subscribe(async s => await SaveSettingAsync("hostapimachine", s))
            .DisposeWith(ObjectDisposables);

        this.WhenAnyValue(vm => vm.Port)
            .Subscribe(async s => await SaveSettingAsync("hostapiport", s))
            .DisposeWith(ObjectDisposables);
    }

    private async Task SaveSettingAsync(string key, string value)
    {
        var setting = m_waiterDbContext.Settings.Single(s => s.Key == key);

        // On that first emission the value equals the stored one, so no database write happens.
        if (value != setting.Value)
        {
            setting.Value = value;
            await m_waiterDbContext.SaveChangesAsync();
        }
    }
}

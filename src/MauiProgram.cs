/*
 * Builds the MAUI app: sets up a daily rolling file log and a SQLite database in a folder under
 * local application data, registers storage, services, device access and pages with dependency
 * injection, and creates the database before returning. Repositories and core services are
 * singletons that keep one state for the app's life, while most pages and their view models are
 * transient, built anew on each resolve; the dashboard view model is the exception.
 */
using BrimeVia_Tools.BrimeVia_Break.Application.Coaches;
using BrimeVia_Tools.BrimeVia_Break.Application.DataAnalysis;
using BrimeVia_Tools.BrimeVia_Break.Application.Helpers;
using BrimeVia_Tools.BrimeVia_Break.Application.Licensing;
using BrimeVia_Tools.BrimeVia_Break.Application.Services;
using BrimeVia_Tools.BrimeVia_Break.Application.WorkTimers;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database;
using BrimeVia_Tools.BrimeVia_Break.Infrastructure.Interfaces;
using Microsoft.EntityFrameworkCore;
using Serilog;
using StandIns;
using TelroRo.Components.Settings;
using TelroRo.ViewModels;
using TelroRo.ViewModels.Settings;
using TelroRo.Views;

namespace TelroRo;

public static class MauiProgram
{
    /// <summary>
    /// Log and database live in the app's data folder, which is made when missing.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TelroRo");
        // CreateDirectory does nothing when the folder exists; SQLite can't create missing
        // folders, so this must come before the database is opened.
        Directory.CreateDirectory(dataFolder);
        // The daily rolling interval adds the date to the file name after "telroro-", starting a
        // new file each day.
        Log.Logger = new LoggerConfiguration()
            .WriteTo.File(Path.Combine(dataFolder, "logs", "telroro-.log"), rollingInterval: RollingInterval.Day)
            .CreateLogger();

        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        builder.Services.AddLocalization();
        // A factory, not a scoped context, because the repositories are singletons and create a
        // short-lived context per call.
        builder.Services.AddDbContextFactory<BrimeViaDbContext>(options => options.UseSqlite($"Data Source={Path.Combine(dataFolder, "telroro.db")}"));

        // Storage
        builder.Services.AddSingleton<IConfigurationRepository, ConfigurationRepository>();
        builder.Services.AddSingleton<IBreakCoachRepository, BreakCoachRepository>();
        builder.Services.AddSingleton<IFitCoachRepository, FitCoachRepository>();
        builder.Services.AddSingleton<IMessageUsageRepository, MessageUsageRepository>();
        builder.Services.AddSingleton<IUsageStatisticsRepository, UsageStatisticsRepository>();

        // Core services
        builder.Services.AddSingleton<ISystemTime, SystemTime>();
        builder.Services.AddSingleton<IHealthMonitor, HealthMonitor>();
        // Its counters live in this single instance, so the totals cover the whole run.
        builder.Services.AddSingleton<IWorkHealthMonitor, WorkHealthMonitor>();
        builder.Services.AddSingleton<IHealthCoach, HealthCoach>();
        builder.Services.AddSingleton<IHealthStatistics, HealthStatistics>();
        builder.Services.AddSingleton<IStatisticsProvider, StatisticsProvider>();
        builder.Services.AddSingleton<ILicenseValidator, LicenseValidator>();
        builder.Services.AddSingleton<IMouseButtonConverterService, MouseButtonConverterService>();
        builder.Services.AddSingleton<IExcersiseService, ExcersiseService>();
        builder.Services.AddSingleton<IMessageUsageService, MessageUsageService>();

        // Devices and licence server (stand-ins)
        builder.Services.AddSingleton<IKeyboardMouseHook, KeyboardMouseHookStandIn>();
        builder.Services.AddSingleton<IDeskService, DeskStandIn>();
        builder.Services.AddSingleton<ILedIndicator, LedStandIn>();
        builder.Services.AddSingleton<ILicenseServerClient, LicenseServerStandIn>();

        // View models and pages
        builder.Services.AddSingleton<DashboardPageViewModel>();
        builder.Services.AddTransient<StatisticsPageViewModel>();
        builder.Services.AddTransient<HealthyHabitsCoachPageViewModel>();
        builder.Services.AddTransient<FitCoachPageViewModel>();
        builder.Services.AddTransient<SitStandCoachPageViewModel>();
        builder.Services.AddTransient<SettingsPageViewModel>();
        builder.Services.AddTransient<BreakAdviceConfigurationViewModel>();
        builder.Services.AddTransient<SettingsHealthTimerModel>();
        builder.Services.AddTransient<DashboardPage>();
        builder.Services.AddTransient<StatisticsPage>();
        builder.Services.AddTransient<HealthyHabitsCoachPage>();
        builder.Services.AddTransient<FitCoachPage>();
        builder.Services.AddTransient<SitStandCoachPage>();
        builder.Services.AddTransient<SettingsPage>();

        var app = builder.Build();
        // The factory from DI is used so the schema is created with the same connection string the
        // repositories use.
        using (var context = app.Services.GetRequiredService<IDbContextFactory<BrimeViaDbContext>>().CreateDbContext())
        {
            // EnsureCreated builds the schema and seed exercises only when the database doesn't
            // exist; an existing database is left unchanged, so later model changes don't reach
            // it.
            context.Database.EnsureCreated();
        }
        return app;
    }
}

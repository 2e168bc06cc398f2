/*
 * Defines the EF Core model for the app's store: settings as JSON rows keyed by ConfigType,
 * numbered messages, exercises, message usages and hourly usage. The repositories each create a
 * context from a factory per call. The exercise catalogue is seed data in the model, so it is
 * inserted together with the schema when the database is created.
 */
using BrimeVia_Tools.BrimeVia_Break.Domain.Configuration;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.BreakMessages;
using BrimeVia_Tools.BrimeVia_Break.Domain.Entities.Statistics;
using Microsoft.EntityFrameworkCore;

namespace BrimeVia_Tools.BrimeVia_Break.Infrastructure.Database
{
    /// <summary>
    /// A stored setting: its value as JSON under its key.
    /// </summary>
    public class ConfigurationEntry
    {
        /// <summary>
        /// Primary key, so each ConfigType has at most one row.
        /// </summary>
        public ConfigType Key { get; set; }
        public string Json { get; set; } = string.Empty;
    }

    /// <summary>
    /// The app's SQLite store; the schema and the exercise catalogue are created with the database.
    /// </summary>
    public class BrimeViaDbContext : DbContext
    {
        public BrimeViaDbContext(DbContextOptions<BrimeViaDbContext> options) : base(options)
        {
        }

        public DbSet<ConfigurationEntry> Configuration => Set<ConfigurationEntry>();
        public DbSet<BreakCoachMessage> BreakCoachMessages => Set<BreakCoachMessage>();
        public DbSet<FitCoachMessage> FitCoachMessages => Set<FitCoachMessage>();
        public DbSet<Excersise> Excersises => Set<Excersise>();
        public DbSet<MessageUsage> MessageUsages => Set<MessageUsage>();
        public DbSet<HourlyUsage> HourlyUsages => Set<HourlyUsage>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ConfigurationEntry>().HasKey(c => c.Key);
            // Ids of messages and usages are message numbers chosen by callers, so the database
            // must not generate them; without this, EF would treat these int keys as generated by
            // the database.
            modelBuilder.Entity<BreakCoachMessage>().Property(m => m.Id).ValueGeneratedNever();
            modelBuilder.Entity<FitCoachMessage>().Property(m => m.Id).ValueGeneratedNever();
            // Many-to-many with no navigation back from Excersise; EF keeps the links in a join
            // table, so one exercise can belong to several messages.
            modelBuilder.Entity<FitCoachMessage>().HasMany(m => m.Excersises).WithMany();
            modelBuilder.Entity<MessageUsage>().Property(m => m.Id).ValueGeneratedNever();
            // The hour's start is the key, so a second row for the same hour can't be inserted.
            modelBuilder.Entity<HourlyUsage>().HasKey(h => h.Hour);
            // Seeded rows need fixed Ids; changing them changes what stored selections point to,
            // since exercises are matched by Id.
            modelBuilder.Entity<Excersise>().HasData(
                new Excersise { Id = 1, Type = ExcersiseType.Stretching, GetTitle = "Neck stretch", GetExplanation = "Tilt your head slowly to each shoulder and hold for ten seconds." },
                new Excersise { Id = 2, Type = ExcersiseType.Stretching, GetTitle = "Wrist stretch", GetExplanation = "Stretch one arm forward, pull the fingers gently back with the other hand, then swap." },
                new Excersise { Id = 3, Type = ExcersiseType.Strength, GetTitle = "Squats", GetExplanation = "Stand up, bend your knees as if sitting down and rise again, ten times." },
                new Excersise { Id = 4, Type = ExcersiseType.Strength, GetTitle = "Shoulder blades", GetExplanation = "Pull your shoulder blades together, hold for five seconds and release, ten times." },
                new Excersise { Id = 5, Type = ExcersiseType.Relaxation, GetTitle = "Look away", GetExplanation = "Look at something at least six metres away for twenty seconds." },
                new Excersise { Id = 6, Type = ExcersiseType.Relaxation, GetTitle = "Deep breathing", GetExplanation = "Breathe in slowly through your nose, hold, and breathe out through your mouth, five times." });
        }
    }
}

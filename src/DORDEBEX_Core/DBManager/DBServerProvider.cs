using DORDEBEX_Model.Models;
using Microsoft.EntityFrameworkCore;

namespace DORDEBEX_Core.DBManager
{
    /// <summary>
    /// Holds the program's one data context; the schema is created from the models when it is
    /// first used.
    /// </summary>
    public static class DBServerProvider
    {
        static BaseDbContext _dbContext;

        public static BaseDbContext DbContext
        {
            get
            {
                if (_dbContext == null)
                {
                    _dbContext = new BaseDbContext();
                    _dbContext.Database.EnsureCreated();
                }
                return _dbContext;
            }
        }
    }

    /// <summary>
    /// The SQLite store. Queries do not track, and the tracker is emptied after each save, so a
    /// model rebuilt with the ID of a row read earlier updates cleanly.
    /// </summary>
    public class BaseDbContext : DbContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(Appsettings.app("ConnectionStrings", "DB"))
                .UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Dt_Equipment>();
            modelBuilder.Entity<Dt_MaterielInfo>();
            modelBuilder.Entity<Dt_MaterialType>();
            modelBuilder.Entity<Dt_RoadwayInfo>();
            modelBuilder.Entity<Dt_Warehouse>();
            modelBuilder.Entity<Dt_LocationInfo>();
            modelBuilder.Entity<Dt_StationInfo>();
        }

        public override int SaveChanges()
        {
            try
            {
                return base.SaveChanges();
            }
            finally
            {
                ChangeTracker.Clear();
            }
        }
    }
}

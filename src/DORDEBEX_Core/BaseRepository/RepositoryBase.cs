/*
 * Generic single-table access over an EF Core context. Reads query the context's set of T, and
 * adds and updates save at once and report success as a bool. Delete runs a bulk statement on the
 * ID column, and raw SQL reads go through the context's own connection.
 */
using System.Data;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace DORDEBEX_Core.BaseRepository
{
    public interface IRepository<T> where T : class
    {
        T QueryFirst(Expression<Func<T, bool>> predicate);
        T FindFirst(Expression<Func<T, bool>> predicate);
        List<T> QueryData(Expression<Func<T, bool>> predicate);
        bool AddData(T entity);
        bool UpdateData(T entity);
        bool UpdateData(List<T> entities);
        bool DeleteData(object[] keys);
        DataTable QueryDataTable(string sql, string tableName);
    }

    /// <summary>
    /// Reads and writes one table of the store; every entity has an int ID key.
    /// </summary>
    public class RepositoryBase<T> : IRepository<T> where T : class
    {
        protected DbContext Context { get; }
        protected DbSet<T> Entities => Context.Set<T>();

        public RepositoryBase(DbContext context)
        {
            Context = context;
        }

        /// <summary>
        /// Returns null when nothing matches; with several matches it takes whichever row the store
        /// returns first.
        /// </summary>
        public T QueryFirst(Expression<Func<T, bool>> predicate) => Entities.FirstOrDefault(predicate);

        public T FindFirst(Expression<Func<T, bool>> predicate) => QueryFirst(predicate);

        public List<T> QueryData(Expression<Func<T, bool>> predicate) => Entities.Where(predicate).ToList();

        public bool AddData(T entity)
        {
            Entities.Add(entity);
            return Save();
        }

        public bool UpdateData(T entity)
        {
            // Update marks every property modified, so a model rebuilt from a partial form
            // overwrites the row's other columns with defaults. Building the model from a full
            // dictionary of the row keeps those columns.
            Entities.Update(entity);
            return Save();
        }

        public bool UpdateData(List<T> entities)
        {
            Entities.UpdateRange(entities);
            return Save();
        }

        public bool DeleteData(object[] keys)
        {
            // Keys may be ints or numeric strings; a non-number throws before anything is deleted.
            // ExecuteDelete runs at once, outside SaveChanges, and true means at least one row was
            // removed.
            var ids = keys.Select(x => Convert.ToInt32(x)).ToList();
            return Entities.Where(x => ids.Contains(EF.Property<int>(x, "ID"))).ExecuteDelete() > 0;
        }

        /// <summary>
        /// Runs the SQL; an empty SQL reads every row of the named table.
        /// </summary>
        public DataTable QueryDataTable(string sql, string tableName)
        {
            if (string.IsNullOrEmpty(sql))
            {
                sql = $"SELECT * FROM \"{tableName}\"";
            }
            var connection = Context.Database.GetDbConnection();
            // The connection is opened here and closed in finally, so it is released even when the
            // command or the load throws.
            Context.Database.OpenConnection();
            try
            {
                using var command = connection.CreateCommand();
                command.CommandText = sql;
                using var reader = command.ExecuteReader();
                var dataTable = new DataTable(tableName);
                dataTable.Load(reader);
                return dataTable;
            }
            finally
            {
                Context.Database.CloseConnection();
            }
        }

        protected bool Save()
        {
            try
            {
                return Context.SaveChanges() > 0;
            }
            catch (DbUpdateException)
            {
                // Only failed writes become false; any other exception still reaches the caller.
                return false;
            }
        }
    }
}

/*
 * Loads every TWOperationHours row, ordered by OrderID, into an in-memory list that callers
 * enumerate. It shares the single-row class's connection, SELECT text and column reader, so each
 * item is a full TWOperationHours.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using Welririx.Core;

namespace Welririx.Billing
{
    /// <summary>
    /// Every row of the TWOperationHours table, in display order.
    /// </summary>
    public class TWOperationHoursCollection : ITWOperationHoursCollection
    {
        private readonly List<ITWOperationHours> m_items = new List<ITWOperationHours>();

        #region Public Methods

        public Result Clear()
        {
            m_items.Clear();
            return Result.Success;
        }

        /// <summary>
        /// Adds every stored row to the collection.
        /// </summary>
        public Result Load()
        {
            using (SqliteConnection connection = TWOperationHours.Open())
            using (IDataReader reader = new SqliteCommand(TWOperationHours.m_SELECT + " ORDER BY OrderID", connection).ExecuteReader())
            {
                // Rows are appended to whatever the list already holds, so calling Load again
                // without Clear first repeats them.
                while (reader.Read())
                {
                    TWOperationHours twOperationHours = new TWOperationHours();
                    twOperationHours.Read(reader);
                    m_items.Add(twOperationHours);
                }
            }
            return Result.Success;
        }

        public IEnumerator<ITWOperationHours> GetEnumerator()
        {
            // Both enumerators walk the same list, in the order Load added the rows.
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}

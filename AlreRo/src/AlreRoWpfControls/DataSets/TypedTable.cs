using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace AlreRo.AlreRoWpfControls.DataSets
{
	/// <summary>
	/// Base of the typed tables of ProfileData and GlobalSettings. The columns are the public
	/// properties the row class declares, in their order and with their types; the key column, when
	/// given, is the table's primary key, so Find looks a row up by it.
	/// </summary>
	public abstract class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : TypedRow
	{
		protected TypedTable(string name, string key) : base(name)
		{
			foreach (PropertyInfo property in typeof(TRow).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				Columns.Add(property.Name, property.PropertyType);
			}
			if (key != null)
			{
				PrimaryKey = new DataColumn[] { Columns[key] };
			}
		}

		public int Count
		{
			get { return Rows.Count; }
		}

		public TRow this[int index]
		{
			get { return (TRow)Rows[index]; }
		}

		/// <summary>
		/// The rows, typed, so foreach walks them as TRow.
		/// </summary>
		public IEnumerator<TRow> GetEnumerator()
		{
			foreach (DataRow row in Rows)
				yield return (TRow)row;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// The row with that key, or null.
		/// </summary>
		protected TRow Find(object key)
		{
			return (TRow)Rows.Find(key);
		}

		/// <summary>
		/// Makes NewRow, Rows.Find and Select give TRow rows (Select's array is a TRow[]).
		/// </summary>
		protected override Type GetRowType()
		{
			return typeof(TRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return (TRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { builder }, null);
		}
	}

	/// <summary>
	/// Base of the typed rows: a value read from an empty (DBNull) column throws, as in any typed
	/// DataSet.
	/// </summary>
	public abstract class TypedRow : DataRow
	{
		protected TypedRow(DataRowBuilder builder) : base(builder)
		{
		}

		protected T Get<T>(string column)
		{
			object value = this[column];
			if (value == DBNull.Value)
			{
				throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
			}
			return (T)value;
		}

		protected void Set(string column, object value)
		{
			this[column] = value;
		}
	}
}

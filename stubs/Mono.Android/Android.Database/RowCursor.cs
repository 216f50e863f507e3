// Stand-in for Android's android.database.MatrixCursor: a cursor over rows held in memory (the stand-in
// providers' query results).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Database
{
	internal sealed class RowCursor : Java.Lang.Object, ICursor
	{
		readonly string[] columns;
		readonly List<object[]> rows;
		int position = -1;

		internal RowCursor (string[] columns, List<object[]> rows)
		{
			this.columns = columns;
			this.rows = rows;
		}

		public int Count => rows.Count;

		public bool IsClosed { get; private set; }

		public bool MoveToFirst () => (position = 0) < rows.Count;

		public bool MoveToNext () => ++position < rows.Count || (position = rows.Count) < 0;

		public int GetColumnIndex (string columnName) => Array.IndexOf (columns, columnName);

		public int GetColumnIndexOrThrow (string columnName)
		{
			int i = GetColumnIndex (columnName);
			if (i < 0)
				throw new Java.Lang.IllegalArgumentException ("column '" + columnName + "' does not exist");
			return i;
		}

		object Value (int columnIndex)
		{
			if (position < 0 || position >= rows.Count)
				throw new IndexOutOfRangeException ("Index " + position + " requested, with a size of " + rows.Count);
			return rows [position] [columnIndex];
		}

		public string GetString (int columnIndex) => Value (columnIndex) is object v ? Convert.ToString (v, CultureInfo.InvariantCulture) : null;

		public long GetLong (int columnIndex) =>
			double.TryParse (GetString (columnIndex), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (long) d : 0;

		public int GetInt (int columnIndex) => (int) GetLong (columnIndex);

		public void Close () => IsClosed = true;
	}
}

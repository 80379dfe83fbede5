/*
 * Keeps a one-row table of a single float, built when headshot_rate_table.Instance is first read.
 * Its row can be returned by rowIds value or by name, and its one column can be read as text.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    [Serializable]
    public class headshot_rate_tableRow : IGoogle2uRow
    {
        /// <summary>
        /// Parsed from "0.05" with the invariant culture. It stays 0, with a logged error, if the
        /// text does not parse.
        /// </summary>
        public float _levelup_dmg_add_rate;

        public int Length { get { return 1; } }
        public string this[int i] { get { return GetStringDataByIndex(i); } }
        public string GetStringDataByIndex(int index)
        {
            string output = string.Empty;
            switch (index)
            {
                // Index 0 is the only column; any other index returns the empty string.
                case 0: output = _levelup_dmg_add_rate.ToString(); break;
            }
            return output;
        }

        public string GetStringData(string colID)
        {
            string output = string.Empty;
            switch (colID)
            {
                case "levelup_dmg_add_rate": output = _levelup_dmg_add_rate.ToString(); break;
            }
            return output;
        }

        public headshot_rate_tableRow(string __G2U_ID, string __levelup_dmg_add_rate)
        {
            if (!float.TryParse(__levelup_dmg_add_rate, NumberStyles.Any, CultureInfo.InvariantCulture, out _levelup_dmg_add_rate))
            {
                Debug.LogError("Failed To Convert _levelup_dmg_add_rate string: " + __levelup_dmg_add_rate + " to float");
            }
        }

        public override string ToString()
        {
            string output = string.Empty;
            output += "{levelup_dmg_add_rate : " + _levelup_dmg_add_rate.ToString() + "} ";
            return output;
        }
    }

    /// <summary>
    /// Damage rate added per 25 levels and tier. Only the first row is read.
    /// </summary>
    public sealed class headshot_rate_table : IGoogle2uDB
    {
        public string[] rowNames = { "Headshot_Rate_01" };

        public enum rowIds
        {
            /// <summary>
            /// Its ordinal 0 is the index into Rows, so GetRow(rowIds.Headshot_Rate_01) and Rows[0]
            /// give the same row.
            /// </summary>
            Headshot_Rate_01
        }

        static headshot_rate_table() { }
        public static headshot_rate_table Instance { get { return Nestedheadshot_rate_table.instance; } }
        private class Nestedheadshot_rate_table
        {
            static Nestedheadshot_rate_table() { }
            internal static readonly headshot_rate_table instance = new headshot_rate_table();
        }

        public List<headshot_rate_tableRow> Rows = new List<headshot_rate_tableRow>();

        private headshot_rate_table()
        {
            Rows.Add(new headshot_rate_tableRow("Headshot_Rate_01", "0.05"));
        }

        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            return GetRow(in_RowString);
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            return GetRow(in_RowID);
        }

        public headshot_rate_tableRow GetRow(rowIds in_RowID)
        {
            return Rows[(int)in_RowID];
        }

        public headshot_rate_tableRow GetRow(string in_RowString)
        {
            headshot_rate_tableRow row = null;
            try
            {
                // Only "Headshot_Rate_01" and "0" find the row. "1" parses, but it falls outside
                // the one-row list, so the list throws; that exception and the one for an unknown
                // name are both caught below, and the method logs and returns null.
                row = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch (ArgumentException)
            {
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return row;
        }
    }
}

/*
 * Parses per-map reward rows that carry an item and a count range but no rate band, and serves
 * four of them from a singleton. sticky_rewardRow turns the column strings into typed fields,
 * logging each value that fails to parse. It exposes the fields by position, by column name and as
 * text. sticky_reward builds its rows on the first read of Instance, and its lookups use a rowIds
 * value as the index into Rows.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    [Serializable]
    public class sticky_rewardRow : IGoogle2uRow
    {
        /// <summary>
        /// Column fields in column order: index 0 of the indexer is _map_id and index 5 is
        /// _count_max.
        /// </summary>
        public int _map_id;
        public int _img_index;
        public int _item_id;
        public string _item_name;
        public int _count_min;
        public int _count_max;

        /// <summary>
        /// Fixed at six, the number of stored columns that the indexer and GetStringDataByIndex
        /// serve.
        /// </summary>
        public int Length { get { return 6; } }
        public string this[int i] { get { return GetStringDataByIndex(i); } }
        public string GetStringDataByIndex(int index)
        {
            // Any index outside 0..5, negative included, falls through the switch and returns the
            // empty string instead of throwing.
            string output = string.Empty;
            switch (index)
            {
                case 0: output = _map_id.ToString(); break;
                case 1: output = _img_index.ToString(); break;
                case 2: output = _item_id.ToString(); break;
                case 3: output = _item_name.ToString(); break;
                case 4: output = _count_min.ToString(); break;
                case 5: output = _count_max.ToString(); break;
            }
            return output;
        }

        public string GetStringData(string colID)
        {
            string output = string.Empty;
            // Names match case-sensitively and without the leading underscore, so "Map_Id" or
            // "_map_id" returns the empty string.
            switch (colID)
            {
                case "map_id": output = _map_id.ToString(); break;
                case "img_index": output = _img_index.ToString(); break;
                case "item_id": output = _item_id.ToString(); break;
                case "item_name": output = _item_name.ToString(); break;
                case "count_min": output = _count_min.ToString(); break;
                case "count_max": output = _count_max.ToString(); break;
            }
            return output;
        }

        public sticky_rewardRow(string __G2U_ID, string __map_id, string __img_index, string __item_id, string __item_name, string __count_min, string __count_max)
        {
            // NumberStyles.Any with InvariantCulture accepts surrounding spaces and group
            // separators, so " 1,001 " parses to 1001. On failure TryParse stores 0, the error is
            // logged and construction continues with the next column.
            if (!int.TryParse(__map_id, NumberStyles.Any, CultureInfo.InvariantCulture, out _map_id))
            {
                Debug.LogError("Failed To Convert _map_id string: " + __map_id + " to int");
            }
            if (!int.TryParse(__img_index, NumberStyles.Any, CultureInfo.InvariantCulture, out _img_index))
            {
                Debug.LogError("Failed To Convert _img_index string: " + __img_index + " to int");
            }
            if (!int.TryParse(__item_id, NumberStyles.Any, CultureInfo.InvariantCulture, out _item_id))
            {
                Debug.LogError("Failed To Convert _item_id string: " + __item_id + " to int");
            }
            // Trim throws on a null name, so a missing item_name aborts the row instead of storing
            // null.
            _item_name = __item_name.Trim();
            if (!int.TryParse(__count_min, NumberStyles.Any, CultureInfo.InvariantCulture, out _count_min))
            {
                Debug.LogError("Failed To Convert _count_min string: " + __count_min + " to int");
            }
            if (!int.TryParse(__count_max, NumberStyles.Any, CultureInfo.InvariantCulture, out _count_max))
            {
                Debug.LogError("Failed To Convert _count_max string: " + __count_max + " to int");
            }
        }

        public override string ToString()
        {
            // Produces one "{column : value} " group per field, for example "{map_id : 101}
            // {img_index : 0} ...", and ends with a trailing space.
            string output = string.Empty;
            output += "{map_id : " + _map_id.ToString() + "} ";
            output += "{img_index : " + _img_index.ToString() + "} ";
            output += "{item_id : " + _item_id.ToString() + "} ";
            output += "{item_name : " + _item_name.ToString() + "} ";
            output += "{count_min : " + _count_min.ToString() + "} ";
            output += "{count_max : " + _count_max.ToString() + "} ";
            return output;
        }
    }

    /// <summary>
    /// Rewards always given on a map, before the random boxes (at most six per map).
    /// </summary>
    public sealed class sticky_reward : IGoogle2uDB
    {
        /// <summary>
        /// One name per row, in the same order as rowIds.
        /// </summary>
        public string[] rowNames = { "Sticky_01", "Sticky_02", "Sticky_03", "Sticky_04" };

        public enum rowIds
        {
            Sticky_01, Sticky_02, Sticky_03, Sticky_04
        }

        static sticky_reward() { }
        public static sticky_reward Instance { get { return Nestedsticky_reward.instance; } }
        private class Nestedsticky_reward
        {
            static Nestedsticky_reward() { }
            internal static readonly sticky_reward instance = new sticky_reward();
        }

        public List<sticky_rewardRow> Rows = new List<sticky_rewardRow>();

        private sticky_reward()
        {
            // Maps 101 and 201 get one row each and map 301 gets two. Rows are not sorted by
            // img_index: Sticky_03 uses 3 and Sticky_04 uses 2.
            Rows.Add(new sticky_rewardRow("Sticky_01", "101", "0", "102", "Item_Food", "2", "4"));
            Rows.Add(new sticky_rewardRow("Sticky_02", "201", "1", "103", "Item_Water", "3", "5"));
            Rows.Add(new sticky_rewardRow("Sticky_03", "301", "3", "106", "Item_Parts", "2", "4"));
            Rows.Add(new sticky_rewardRow("Sticky_04", "301", "2", "104", "Item_Materials", "3", "6"));
        }

        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            return GetRow(in_RowString);
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            return GetRow(in_RowID);
        }

        public sticky_rewardRow GetRow(rowIds in_RowID)
        {
            // Only four rows exist, so a rowIds value cast from 4 or higher throws
            // ArgumentOutOfRangeException.
            return Rows[(int)in_RowID];
        }

        public sticky_rewardRow GetRow(string in_RowString)
        {
            sticky_rewardRow row = null;
            try
            {
                // A name outside Sticky_01..Sticky_04, such as "Sticky_05", which exists only in
                // sticky_reward_hell, is logged and returns null.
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

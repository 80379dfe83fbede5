/*
 * Holds six hell-mode per-map rows, two for each of map ids 101, 201 and 301, in a singleton
 * created on the first read of Instance. Rows are parsed by sticky_rewardRow, and both GetRow
 * overloads resolve to a position in Rows.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class sticky_reward_hellRow : sticky_rewardRow
    {
        /// <summary>
        /// Only passes its seven strings to sticky_rewardRow, which parses and logs them.
        /// </summary>
        public sticky_reward_hellRow(string __G2U_ID, string __map_id, string __img_index, string __item_id, string __item_name, string __count_min, string __count_max)
            : base(__G2U_ID, __map_id, __img_index, __item_id, __item_name, __count_min, __count_max)
        {
        }
    }

    /// <summary>
    /// Rewards always given on a map in hell mode, before the random boxes (at most six per map).
    /// </summary>
    public sealed class sticky_reward_hell : IGoogle2uDB
    {
        public string[] rowNames = { "Sticky_01", "Sticky_02", "Sticky_03", "Sticky_04", "Sticky_05", "Sticky_06" };

        public enum rowIds
        {
            Sticky_01, Sticky_02, Sticky_03, Sticky_04, Sticky_05, Sticky_06
        }

        static sticky_reward_hell() { }
        public static sticky_reward_hell Instance { get { return Nestedsticky_reward_hell.instance; } }
        private class Nestedsticky_reward_hell
        {
            static Nestedsticky_reward_hell() { }
            internal static readonly sticky_reward_hell instance = new sticky_reward_hell();
        }

        public List<sticky_reward_hellRow> Rows = new List<sticky_reward_hellRow>();

        private sticky_reward_hell()
        {
            // Where an item appears in both sticky tables for the same map, the count range
            // doubles here. Food on map 101 is 2..4 in sticky_reward and 4..8 here. Water on map
            // 201 is 3..5 there and 6..10 here. Parts on map 301 is 2..4 there and 4..8 here.
            Rows.Add(new sticky_reward_hellRow("Sticky_01", "101", "0", "102", "Item_Food", "4", "8"));
            Rows.Add(new sticky_reward_hellRow("Sticky_02", "101", "1", "103", "Item_Water", "4", "8"));
            Rows.Add(new sticky_reward_hellRow("Sticky_03", "201", "1", "103", "Item_Water", "6", "10"));
            Rows.Add(new sticky_reward_hellRow("Sticky_04", "201", "3", "106", "Item_Parts", "2", "4"));
            Rows.Add(new sticky_reward_hellRow("Sticky_05", "301", "3", "106", "Item_Parts", "4", "8"));
            // Min and max are both 1, giving a fixed count rather than a range.
            Rows.Add(new sticky_reward_hellRow("Sticky_06", "301", "4", "107", "Item_Serum", "1", "1"));
        }

        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            return GetRow(in_RowString);
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            return GetRow(in_RowID);
        }

        public sticky_reward_hellRow GetRow(rowIds in_RowID)
        {
            // The cast value is the list position. Integers beyond 5 throw
            // ArgumentOutOfRangeException, which is not caught here.
            return Rows[(int)in_RowID];
        }

        public sticky_reward_hellRow GetRow(string in_RowString)
        {
            sticky_reward_hellRow row = null;
            try
            {
                // Unknown names are logged and give null, so callers must check the result.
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

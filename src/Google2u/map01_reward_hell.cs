/*
 * Builds five fixed reward rows for map id 101 once and serves them from a singleton. The first
 * read of Instance runs the private constructor, which fills Rows. Both GetRow overloads then use
 * a rowIds value as the position in Rows, so rowIds, rowNames and the order of the Add calls must
 * stay aligned.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class map01_reward_hellRow : map01_rewardRow
    {
        /// <summary>
        /// Adds nothing of its own: all nine column strings go unchanged to the map01_rewardRow
        /// constructor.
        /// </summary>
        public map01_reward_hellRow(string __G2U_ID, string __map_id, string __img_index, string __item_id, string __item_name, string __count_min, string __count_max, string __rate_min, string __rate_max)
            : base(__G2U_ID, __map_id, __img_index, __item_id, __item_name, __count_min, __count_max, __rate_min, __rate_max)
        {
        }
    }

    /// <summary>
    /// Random box rewards of map 101 in hell mode: for each map id the rate ranges cover rolls 1..9999.
    /// </summary>
    public sealed class map01_reward_hell : IGoogle2uDB
    {
        public string[] rowNames = { "Reward_01", "Reward_02", "Reward_03", "Reward_04", "Reward_05" };

        public enum rowIds
        {
            Reward_01, Reward_02, Reward_03, Reward_04, Reward_05
        }

        static map01_reward_hell() { }
        /// <summary>
        /// The empty static constructors keep the runtime from building the instance early. It is
        /// created on the first read of Instance, and only once.
        /// </summary>
        public static map01_reward_hell Instance { get { return Nestedmap01_reward_hell.instance; } }
        private class Nestedmap01_reward_hell
        {
            static Nestedmap01_reward_hell() { }
            internal static readonly map01_reward_hell instance = new map01_reward_hell();
        }

        public List<map01_reward_hellRow> Rows = new List<map01_reward_hellRow>();

        private map01_reward_hell()
        {
            // The Food, Water and Materials bands span 2500 values each, Parts spans 2000
            // (7501..9500) and Serum 499 (9501..9999). The count ranges match map02_reward's rows.
            Rows.Add(new map01_reward_hellRow("Reward_01", "101", "0", "102", "Item_Food", "10", "20", "1", "2500"));
            Rows.Add(new map01_reward_hellRow("Reward_02", "101", "1", "103", "Item_Water", "10", "20", "2501", "5000"));
            Rows.Add(new map01_reward_hellRow("Reward_03", "101", "2", "104", "Item_Materials", "6", "16", "5001", "7500"));
            Rows.Add(new map01_reward_hellRow("Reward_04", "101", "3", "106", "Item_Parts", "4", "10", "7501", "9500"));
            Rows.Add(new map01_reward_hellRow("Reward_05", "101", "4", "107", "Item_Serum", "1", "2", "9501", "9999"));
        }

        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            return GetRow(in_RowString);
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            return GetRow(in_RowID);
        }

        public map01_reward_hellRow GetRow(rowIds in_RowID)
        {
            return Rows[(int)in_RowID];
        }

        public map01_reward_hellRow GetRow(string in_RowString)
        {
            map01_reward_hellRow row = null;
            try
            {
                // Parsing is case-sensitive and also takes digits, so "3" gives Rows[3]. A wrong
                // name, null, or "9" (no such row) raises an ArgumentException subtype. It is
                // caught here, and the caller gets null.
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

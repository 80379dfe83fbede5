/*
 * Keeps hell-mode reward rows for map id 301 in a singleton whose rows are created on the first
 * read of Instance. The five rows share item ids, image indexes 0..4 and rate bands with
 * map03_reward. Lookups by name or by rowIds value resolve to a position in Rows.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class map03_reward_hellRow : map01_rewardRow
    {
        /// <summary>
        /// No extra fields; the nine strings go straight to map01_rewardRow.
        /// </summary>
        public map03_reward_hellRow(string __G2U_ID, string __map_id, string __img_index, string __item_id, string __item_name, string __count_min, string __count_max, string __rate_min, string __rate_max)
            : base(__G2U_ID, __map_id, __img_index, __item_id, __item_name, __count_min, __count_max, __rate_min, __rate_max)
        {
        }
    }

    /// <summary>
    /// Random box rewards of map 301 in hell mode: for each map id the rate ranges cover rolls 1..9999.
    /// </summary>
    public sealed class map03_reward_hell : IGoogle2uDB
    {
        public string[] rowNames = { "Reward_01", "Reward_02", "Reward_03", "Reward_04", "Reward_05" };

        public enum rowIds
        {
            Reward_01, Reward_02, Reward_03, Reward_04, Reward_05
        }

        static map03_reward_hell() { }
        public static map03_reward_hell Instance { get { return Nestedmap03_reward_hell.instance; } }
        private class Nestedmap03_reward_hell
        {
            static Nestedmap03_reward_hell() { }
            internal static readonly map03_reward_hell instance = new map03_reward_hell();
        }

        /// <summary>
        /// The private constructor fills this list in rowIds order, and both lookups rely on that
        /// order staying intact.
        /// </summary>
        public List<map03_reward_hellRow> Rows = new List<map03_reward_hellRow>();

        private map03_reward_hell()
        {
            // Counts are double map03_reward's and three times map02_reward's: Food is 30..60
            // here, against 15..30 and 10..20. Serum remains 1..2, as in every reward table here.
            Rows.Add(new map03_reward_hellRow("Reward_01", "301", "0", "102", "Item_Food", "30", "60", "1", "2500"));
            Rows.Add(new map03_reward_hellRow("Reward_02", "301", "1", "103", "Item_Water", "30", "60", "2501", "5000"));
            Rows.Add(new map03_reward_hellRow("Reward_03", "301", "2", "104", "Item_Materials", "18", "48", "5001", "7500"));
            Rows.Add(new map03_reward_hellRow("Reward_04", "301", "3", "106", "Item_Parts", "12", "30", "7501", "9500"));
            Rows.Add(new map03_reward_hellRow("Reward_05", "301", "4", "107", "Item_Serum", "1", "2", "9501", "9999"));
        }

        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            return GetRow(in_RowString);
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            return GetRow(in_RowID);
        }

        public map03_reward_hellRow GetRow(rowIds in_RowID)
        {
            // Indexes directly, so a rowIds value cast from an out-of-range integer throws instead
            // of returning null.
            return Rows[(int)in_RowID];
        }

        public map03_reward_hellRow GetRow(string in_RowString)
        {
            map03_reward_hellRow row = null;
            try
            {
                // Failures from Enum.Parse and from the list index are both ArgumentException
                // types. Either one ends in the logged message and a null row.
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

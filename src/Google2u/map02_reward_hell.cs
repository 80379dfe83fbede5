/*
 * Holds the hell-mode reward rows for map id 201 in a singleton built on the first access to
 * Instance. Item ids, image indexes and rate bands are the same as in map02_reward; only the count
 * ranges differ. Lookups by name and by rowIds value both end in an index into Rows.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class map02_reward_hellRow : map01_rewardRow
    {
        /// <summary>
        /// Forwards every column to map01_rewardRow without change.
        /// </summary>
        public map02_reward_hellRow(string __G2U_ID, string __map_id, string __img_index, string __item_id, string __item_name, string __count_min, string __count_max, string __rate_min, string __rate_max)
            : base(__G2U_ID, __map_id, __img_index, __item_id, __item_name, __count_min, __count_max, __rate_min, __rate_max)
        {
        }
    }

    /// <summary>
    /// Random box rewards of map 201 in hell mode: for each map id the rate ranges cover rolls 1..9999.
    /// </summary>
    public sealed class map02_reward_hell : IGoogle2uDB
    {
        public string[] rowNames = { "Reward_01", "Reward_02", "Reward_03", "Reward_04", "Reward_05" };

        public enum rowIds
        {
            Reward_01, Reward_02, Reward_03, Reward_04, Reward_05
        }

        static map02_reward_hell() { }
        public static map02_reward_hell Instance { get { return Nestedmap02_reward_hell.instance; } }
        private class Nestedmap02_reward_hell
        {
            static Nestedmap02_reward_hell() { }
            /// <summary>
            /// The readonly static field is set when the nested class is first touched, which
            /// happens only through Instance.
            /// </summary>
            internal static readonly map02_reward_hell instance = new map02_reward_hell();
        }

        public List<map02_reward_hellRow> Rows = new List<map02_reward_hellRow>();

        private map02_reward_hell()
        {
            // Each count range is twice map02_reward's: Food 10..20 becomes 20..40 and Parts 4..10
            // becomes 8..20, while Serum keeps 1..2.
            Rows.Add(new map02_reward_hellRow("Reward_01", "201", "0", "102", "Item_Food", "20", "40", "1", "2500"));
            Rows.Add(new map02_reward_hellRow("Reward_02", "201", "1", "103", "Item_Water", "20", "40", "2501", "5000"));
            Rows.Add(new map02_reward_hellRow("Reward_03", "201", "2", "104", "Item_Materials", "12", "32", "5001", "7500"));
            Rows.Add(new map02_reward_hellRow("Reward_04", "201", "3", "106", "Item_Parts", "8", "20", "7501", "9500"));
            Rows.Add(new map02_reward_hellRow("Reward_05", "201", "4", "107", "Item_Serum", "1", "2", "9501", "9999"));
        }

        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            // Lets code that only knows IGoogle2uDB fetch a row, with the same logging and null
            // result as GetRow(string).
            return GetRow(in_RowString);
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            return GetRow(in_RowID);
        }

        public map02_reward_hellRow GetRow(rowIds in_RowID)
        {
            return Rows[(int)in_RowID];
        }

        public map02_reward_hellRow GetRow(string in_RowString)
        {
            map02_reward_hellRow row = null;
            try
            {
                // An unknown name is logged with Debug.LogError and no exception leaves the
                // method. A typo therefore shows up only as a null result here and an error line
                // in the Unity console.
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

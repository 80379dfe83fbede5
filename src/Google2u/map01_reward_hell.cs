namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    [Serializable]
    public class map01_reward_hellRow : IGoogle2uRow
    {
        public int _map_id;
        public int _img_index;
        public int _item_id;
        public string _item_name;
        public int _count_min;
        public int _count_max;
        public int _rate_min;
        public int _rate_max;

        public int Length { get { return 8; } }
        public string this[int i] { get { return GetStringDataByIndex(i); } }
        public string GetStringDataByIndex(int index)
        {
            string output = string.Empty;
            switch (index)
            {
                case 0: output = _map_id.ToString(); break;
                case 1: output = _img_index.ToString(); break;
                case 2: output = _item_id.ToString(); break;
                case 3: output = _item_name.ToString(); break;
                case 4: output = _count_min.ToString(); break;
                case 5: output = _count_max.ToString(); break;
                case 6: output = _rate_min.ToString(); break;
                case 7: output = _rate_max.ToString(); break;
            }
            return output;
        }

        public string GetStringData(string colID)
        {
            string output = string.Empty;
            switch (colID)
            {
                case "map_id": output = _map_id.ToString(); break;
                case "img_index": output = _img_index.ToString(); break;
                case "item_id": output = _item_id.ToString(); break;
                case "item_name": output = _item_name.ToString(); break;
                case "count_min": output = _count_min.ToString(); break;
                case "count_max": output = _count_max.ToString(); break;
                case "rate_min": output = _rate_min.ToString(); break;
                case "rate_max": output = _rate_max.ToString(); break;
            }
            return output;
        }

        public map01_reward_hellRow(string __G2U_ID, string __map_id, string __img_index, string __item_id, string __item_name, string __count_min, string __count_max, string __rate_min, string __rate_max)
        {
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
            _item_name = __item_name.Trim();
            if (!int.TryParse(__count_min, NumberStyles.Any, CultureInfo.InvariantCulture, out _count_min))
            {
                Debug.LogError("Failed To Convert _count_min string: " + __count_min + " to int");
            }
            if (!int.TryParse(__count_max, NumberStyles.Any, CultureInfo.InvariantCulture, out _count_max))
            {
                Debug.LogError("Failed To Convert _count_max string: " + __count_max + " to int");
            }
            if (!int.TryParse(__rate_min, NumberStyles.Any, CultureInfo.InvariantCulture, out _rate_min))
            {
                Debug.LogError("Failed To Convert _rate_min string: " + __rate_min + " to int");
            }
            if (!int.TryParse(__rate_max, NumberStyles.Any, CultureInfo.InvariantCulture, out _rate_max))
            {
                Debug.LogError("Failed To Convert _rate_max string: " + __rate_max + " to int");
            }
        }

        public override string ToString()
        {
            string output = string.Empty;
            output += "{map_id : " + _map_id.ToString() + "} ";
            output += "{img_index : " + _img_index.ToString() + "} ";
            output += "{item_id : " + _item_id.ToString() + "} ";
            output += "{item_name : " + _item_name.ToString() + "} ";
            output += "{count_min : " + _count_min.ToString() + "} ";
            output += "{count_max : " + _count_max.ToString() + "} ";
            output += "{rate_min : " + _rate_min.ToString() + "} ";
            output += "{rate_max : " + _rate_max.ToString() + "} ";
            return output;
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
        public static map01_reward_hell Instance { get { return Nestedmap01_reward_hell.instance; } }
        private class Nestedmap01_reward_hell
        {
            static Nestedmap01_reward_hell() { }
            internal static readonly map01_reward_hell instance = new map01_reward_hell();
        }

        public List<map01_reward_hellRow> Rows = new List<map01_reward_hellRow>();

        private map01_reward_hell()
        {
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

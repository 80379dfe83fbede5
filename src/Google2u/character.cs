/*
 * Holds a fixed table of 80 character records built in code, with characterRow as one record and
 * character as the table. The private character constructor builds every row from string literals,
 * and the characterRow constructor parses each one into typed fields. The single table instance is
 * reached through character.Instance. Callers fetch a row by a rowIds member or by its name
 * string; both resolve to a position in Rows because rows are added in rowIds order. A row returns
 * its columns as text by position or by column name, in the same 13-column order as the
 * constructor parameters.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    /// <summary>
    /// One record of the table: 13 public fields set by the constructor and read back as text by
    /// position, by column name, or all together through ToString. An integer column that fails to
    /// parse stays at 0, so a 0 here can mean either a stored 0 or a parse error that was logged.
    /// </summary>
    [Serializable]
    public class characterRow : IGoogle2uRow
    {
        #region Field & Properties


        /// <summary>
        /// Column 0. In the generated rows it equals the row's position in Rows; for example,
        /// Character_05 has _id 5.
        /// </summary>
        public int _id;
        public string _name;
        /// <summary>
        /// Column 2. Rows 0 to 39 carry the even value 2n (Character_20 has 40), and rows 40 to 79
        /// carry the odd value 2(n-40)+1 (Character_40 has 1, Character_79 has 79). Together the 80
        /// rows use each value from 0 to 79 once.
        /// </summary>
        public int _skin_index;
        /// <summary>
        /// Columns 3 and 4 are stored trimmed. In every generated row, _skin_upgrade holds the same
        /// text as _skin, such as S1 or S1_1.
        /// </summary>
        public string _skin;
        public string _skin_upgrade;
        public int _weapon_type;
        public int _weapon_id;
        public int _hp;
        public int _tier;
        public int _min_waste_food;
        public int _max_waste_food;
        public int _min_waste_water;
        public int _max_waste_water;
        
        /// <summary>
        /// Number of columns, matching the 13 cases of GetStringDataByIndex, so a loop over
        /// 0..Length-1 visits each column once.
        /// </summary>
        public int Length { get { return 13; } }
        /// <summary>
        /// Positional read-only access: row[7] yields _hp as text, the same as
        /// GetStringDataByIndex(7).
        /// </summary>
        public string this[int i] { get { return GetStringDataByIndex(i);}}
        /// <summary>
        /// Maps a column position to its value as text, following the order of the constructor
        /// parameters after the first. Any index outside 0..12, including a negative one, matches
        /// no case and returns an empty string instead of throwing.
        /// </summary>
        public string GetStringDataByIndex(int index)
        {
          string output = string.Empty;
          switch (index)
          {
            case 0:
              output = _id.ToString();
            break;
            case 1:
              output = _name.ToString();
            break;
            case 2:
              output = _skin_index.ToString();
            break;
            case 3:
              output = _skin.ToString();
            break;
            case 4:
              output = _skin_upgrade.ToString();
            break;
            case 5:
              output = _weapon_type.ToString();
            break;
            case 6:
              output = _weapon_id.ToString();
            break;
            case 7:
              output = _hp.ToString();
            break;
            case 8:
              output = _tier.ToString();
            break;
            case 9:
              output = _min_waste_food.ToString();
            break;
            case 10:
              output = _max_waste_food.ToString();
            break;
            case 11:
              output = _min_waste_water.ToString();
            break;
            case 12:
              output = _max_waste_water.ToString();
            break;
          }
          return output;
        }


        /// <summary>
        /// Same lookup, keyed by the column name without its leading underscore, such as
        /// "weapon_id". Matching is exact and case-sensitive, so "Weapon_ID", an unknown name or a
        /// null string matches no case and returns an empty string.
        /// </summary>
        public string GetStringData(string colID)
        {
          string output = string.Empty;
          switch ( colID )
          {
            case "id":
              output = _id.ToString();
            break;
            case "name":
              output = _name.ToString();
            break;
            case "skin_index":
              output = _skin_index.ToString();
            break;
            case "skin":
              output = _skin.ToString();
            break;
            case "skin_upgrade":
              output = _skin_upgrade.ToString();
            break;
            case "weapon_type":
              output = _weapon_type.ToString();
            break;
            case "weapon_id":
              output = _weapon_id.ToString();
            break;
            case "hp":
              output = _hp.ToString();
            break;
            case "tier":
              output = _tier.ToString();
            break;
            case "min_waste_food":
              output = _min_waste_food.ToString();
            break;
            case "max_waste_food":
              output = _max_waste_food.ToString();
            break;
            case "min_waste_water":
              output = _min_waste_water.ToString();
            break;
            case "max_waste_water":
              output = _max_waste_water.ToString();
            break;
          }
          return output;
        }

        #endregion


        #region Constructors


        /// <summary>
        /// Builds a row from text cells in column order; the first argument names the row and the
        /// rest fill the 13 fields. Each integer cell is parsed on its own, so one bad cell logs an
        /// error and leaves only that field at 0 while the rest still load. A null integer cell
        /// just fails TryParse and is logged. A null among the three text cells makes Trim throw a
        /// NullReferenceException, which stops construction.
        /// </summary>
        public characterRow(string __G2U_ID, string __id, string __name, string __skin_index, string __skin, string __skin_upgrade, string __weapon_type, string __weapon_id, string __hp, string __tier, string __min_waste_food, string __max_waste_food, string __min_waste_water, string __max_waste_water)
        {
            int id;
            // NumberStyles.Any with the invariant culture accepts surrounding spaces, a sign, ','
            // thousands separators and a '.' decimal point. So " 1,000 " becomes 1000 and "15.0"
            // becomes 15, while "15.5" or a value outside the int range fails.
            if (int.TryParse(__id, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out id))
            {
                _id = id;
            }
            else
            {
                // On failure the field keeps its default of 0 and construction continues. The
                // message quotes the raw cell so the bad value can be found in the log.
                Debug.LogError("Failed To Convert _id string: " + __id + " to int");
            }
            // Text cells are trimmed so stray spaces never reach lookups or display. Nothing else
            // is checked, so an empty cell gives an empty string.
            _name = __name.Trim();
            int skin_index;
            if (int.TryParse(__skin_index, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out skin_index))
            {
                _skin_index = skin_index;
            }
            else
            {
                Debug.LogError("Failed To Convert _skin_index string: " + __skin_index + " to int");
            }
            _skin = __skin.Trim();
            _skin_upgrade = __skin_upgrade.Trim();
            int weapon_type;
            if (int.TryParse(__weapon_type, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out weapon_type))
            {
                _weapon_type = weapon_type;
            }
            else
            {
                Debug.LogError("Failed To Convert _weapon_type string: " + __weapon_type + " to int");
            }
            int weapon_id;
            if (int.TryParse(__weapon_id, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out weapon_id))
            {
                _weapon_id = weapon_id;
            }
            else
            {
                Debug.LogError("Failed To Convert _weapon_id string: " + __weapon_id + " to int");
            }
            int hp;
            if (int.TryParse(__hp, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out hp))
            {
                _hp = hp;
            }
            else
            {
                Debug.LogError("Failed To Convert _hp string: " + __hp + " to int");
            }
            int tier;
            if (int.TryParse(__tier, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tier))
            {
                _tier = tier;
            }
            else
            {
                Debug.LogError("Failed To Convert _tier string: " + __tier + " to int");
            }
            int min_waste_food;
            if (int.TryParse(__min_waste_food, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out min_waste_food))
            {
                _min_waste_food = min_waste_food;
            }
            else
            {
                Debug.LogError("Failed To Convert _min_waste_food string: " + __min_waste_food + " to int");
            }
            int max_waste_food;
            if (int.TryParse(__max_waste_food, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out max_waste_food))
            {
                _max_waste_food = max_waste_food;
            }
            else
            {
                Debug.LogError("Failed To Convert _max_waste_food string: " + __max_waste_food + " to int");
            }
            int min_waste_water;
            if (int.TryParse(__min_waste_water, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out min_waste_water))
            {
                _min_waste_water = min_waste_water;
            }
            else
            {
                Debug.LogError("Failed To Convert _min_waste_water string: " + __min_waste_water + " to int");
            }
            int max_waste_water;
            if (int.TryParse(__max_waste_water, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out max_waste_water))
            {
                _max_waste_water = max_waste_water;
            }
            else
            {
                Debug.LogError("Failed To Convert _max_waste_water string: " + __max_waste_water + " to int");
            }
        }

        #endregion

        /// <summary>
        /// Lists all 13 columns as "{column : value} " pairs in column order, e.g. "{id : 0}
        /// {skin_index : 0} ...". Each pair, including the last, ends with a space.
        /// </summary>
        public override string ToString()
        {
            string output = string.Empty;
            output += "{id : " + _id.ToString() + "} ";
            output += "{name : " + _name.ToString() + "} ";
            output += "{skin_index : " + _skin_index.ToString() + "} ";
            output += "{skin : " + _skin.ToString() + "} ";
            output += "{skin_upgrade : " + _skin_upgrade.ToString() + "} ";
            output += "{weapon_type : " + _weapon_type.ToString() + "} ";
            output += "{weapon_id : " + _weapon_id.ToString() + "} ";
            output += "{hp : " + _hp.ToString() + "} ";
            output += "{tier : " + _tier.ToString() + "} ";
            output += "{min_waste_food : " + _min_waste_food.ToString() + "} ";
            output += "{max_waste_food : " + _max_waste_food.ToString() + "} ";
            output += "{min_waste_water : " + _min_waste_water.ToString() + "} ";
            output += "{max_waste_water : " + _max_waste_water.ToString() + "} ";
            return output;
        }
    }


    /// <summary>
    /// The table itself: a lazily created single instance whose Rows list is filled once, in rowIds
    /// order, so each enum value doubles as a list index. Lookups by name log through
    /// Debug.LogError and return null when nothing matches, so callers must check the result for
    /// null.
    /// </summary>
    public sealed class character : IGoogle2uDB
    {
        /// <summary>
        /// Row names in the same order as rowIds and as the rows added below, so rowNames[i],
        /// (rowIds)i and Rows[i] all refer to the same record. The three must be changed together.
        /// </summary>
        public string[] rowNames = { "Character_00", "Character_01", "Character_02", "Character_03", "Character_04", "Character_05", "Character_06", "Character_07", "Character_08", "Character_09", "Character_10", "Character_11", "Character_12", "Character_13", "Character_14", "Character_15", "Character_16", "Character_17", "Character_18", "Character_19", "Character_20", "Character_21", "Character_22", "Character_23", "Character_24", "Character_25", "Character_26", "Character_27", "Character_28", "Character_29", "Character_30", "Character_31", "Character_32", "Character_33", "Character_34", "Character_35", "Character_36", "Character_37", "Character_38", "Character_39", "Character_40", "Character_41", "Character_42", "Character_43", "Character_44", "Character_45", "Character_46", "Character_47", "Character_48", "Character_49", "Character_50", "Character_51", "Character_52", "Character_53", "Character_54", "Character_55", "Character_56", "Character_57", "Character_58", "Character_59", "Character_60", "Character_61", "Character_62", "Character_63", "Character_64", "Character_65", "Character_66", "Character_67", "Character_68", "Character_69", "Character_70", "Character_71", "Character_72", "Character_73", "Character_74", "Character_75", "Character_76", "Character_77", "Character_78", "Character_79" };

        /// <summary>
        /// Each member's underlying value is its position, from Character_00 = 0 through
        /// Character_79 = 79. The lookup methods cast that value straight to a Rows index.
        /// </summary>
        public enum rowIds
        {
            Character_00,Character_01,Character_02,Character_03,Character_04,Character_05,Character_06,Character_07,Character_08,Character_09,Character_10,Character_11,Character_12,Character_13,Character_14,Character_15,Character_16,Character_17,Character_18,Character_19,Character_20,Character_21,Character_22,Character_23,Character_24,Character_25,Character_26,Character_27,Character_28,Character_29,Character_30,Character_31,Character_32,Character_33,Character_34,Character_35,Character_36,Character_37,Character_38,Character_39,Character_40,Character_41,Character_42,Character_43,Character_44,Character_45,Character_46,Character_47,Character_48,Character_49,Character_50,Character_51,Character_52,Character_53,Character_54,Character_55,Character_56,Character_57,Character_58,Character_59,Character_60,Character_61,Character_62,Character_63,Character_64,Character_65,Character_66,Character_67,Character_68,Character_69,Character_70,Character_71,Character_72,Character_73,Character_74,Character_75,Character_76,Character_77,Character_78,Character_79
        }


        /// <summary>
        /// An explicit static constructor, even an empty one, keeps the C# compiler from marking
        /// the type beforefieldinit. As a result, static initialization runs at first use rather
        /// than at a time the runtime chooses.
        /// </summary>
        static character() { }
        /// <summary>
        /// Every caller gets the same object. The first read triggers Nestedcharacter's
        /// initializer, which runs the private constructor and builds all 80 rows.
        /// </summary>
        public static character Instance { get { return Nestedcharacter.instance; } }
        /// <summary>
        /// Holder class that delays creating the instance until Instance is first read. The runtime
        /// runs a type initializer once even under concurrent first access, so only one character
        /// is built through Instance.
        /// </summary>
        private class Nestedcharacter
        {
            static Nestedcharacter() { }
            internal static readonly character instance = new character();
        }


        /// <summary>
        /// Public, mutable and shared by every user of Instance. Adding, removing or reordering
        /// entries breaks the rule that Rows[(int)id] is the row named id, which all four lookup
        /// methods rely on.
        /// </summary>
        public List<characterRow> Rows = new List<characterRow>();
        /// <summary>
        /// Adds one row per rowIds member in ascending order, passing every cell as text so the row
        /// constructor does the parsing. Any parse error is therefore logged here, during the first
        /// access to Instance.
        /// </summary>
        private character()
        {
  // Traced: the id cell "0" parses to _id 0 and skin_index "0" to 0, and skin and skin_upgrade are
  // both "S1". weapon_type "2" and weapon_id "2101" become ints, along with hp "1" and tier "1".
  // The last four cells give a min of 10 and a max of 15 for both food and water, as in every row
  // here.
  Rows.Add(new characterRow("Character_00", "0", "Cooper", "0", "S1","S1", "2","2101", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_01", "1", "John", "2", "S2","S2", "2","2301", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_02", "2", "Lee", "4", "S3","S3", "1","1101", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_03", "3", "Modine", "6", "S4","S4", "2","2201", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_04", "4", "Dizzy", "8", "S5","S5", "3","3101", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_05", "5", "Eva", "10", "S6","S6", "0","301", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_06", "6", "Sonya", "12", "S7","S7", "1","1301", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_07", "7", "Claire", "14", "S8","S8", "3","3401", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_08", "8", "Nomura", "16", "S9","S9", "0","302", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_09", "9", "Colton", "18", "S10","S10", "1","1501", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_10", "10", "Eversmann", "20", "S11","S11", "2","2102", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_11", "11", "Ironside", "22", "S12","S12", "3","3102", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_12", "12", "Ash", "24", "S13","S13", "0","201", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_13", "13", "Jax", "26", "S14","S14", "1","1201", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_14", "14", "Nadia", "28", "S15","S15", "2","2302", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_15", "15", "Melina", "30", "S16","S16", "3","3201", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_16", "16", "Sam", "32", "S17","S17", "0","202", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_17", "17", "Sully", "34", "S18","S18", "1","1202", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_18", "18", "Gyro", "36", "S19","S19", "0","101", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_19", "19", "Katrina", "38", "S20","S20", "3","3103", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_20", "20", "Mikkel", "40", "S21","S21", "2","2103", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_21", "21", "Apache", "42", "S22","S22", "2","2202", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_22", "22", "Sai", "44", "S23","S23", "1","1401", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_23", "23", "Jamel", "46", "S24","S24", "1","1102", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_24", "24", "Abu", "48", "S25","S25", "2","2401", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_25", "25", "Diego", "50", "S26","S26", "0","102", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_26", "26", "Judge", "52", "S27","S27", "3","3202", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_27", "27", "Elda", "54", "S28","S28", "3","3104", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_28", "28", "Baptiste", "56", "S29","S29", "1","1203", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_29", "29", "Omar", "58", "S30","S30", "1","1103", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_30", "30", "Ming", "60", "S31","S31", "2","2203", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_31", "31", "Zoe", "62", "S32","S32", "2","2104", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_32", "32", "L.J.", "64", "S33","S33", "3","3301", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_33", "33", "Redford", "66", "S34","S34", "0","501", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_34", "34", "Goldblum", "68", "S35","S35", "0","103", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_35", "35", "Ricardo", "70", "S36","S36", "1","1302", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_36", "36", "Aella", "72", "S37","S37", "0","104", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_37", "37", "Derek", "74", "S38","S38", "0","203", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_38", "38", "Thunder", "76", "S39","S39", "3","3203", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_39", "39", "Selma", "78", "S40","S40", "3","3302", "1", "3","10","15","10","15"));
  // From here on, the rows use skin names with the _1 suffix and odd skin_index values, so
  // Character_40 gets skin_index 1 next to Character_00's 0.
  Rows.Add(new characterRow("Character_40", "40", "D. Zetoo", "1", "S1_1","S1_1", "2","2303", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_41", "41", "Zeta", "3", "S2_1","S2_1", "2","2501", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_42", "42", "Widol", "5", "S3_1","S3_1", "1","1502", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_43", "43", "McCabe", "7", "S4_1","S4_1", "2","2502", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_44", "44", "Pearl", "9", "S5_1","S5_1", "3","3402", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_45", "45", "Garam", "11", "S6_1","S6_1", "0","502", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_46", "46", "Shakira", "13", "S7_1","S7_1", "1","1503", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_47", "47", "Mirin", "15", "S8_1","S8_1", "3","3501", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_48", "48", "Cage", "17", "S9_1","S9_1", "0","503", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_49", "49", "Sanchez", "19", "S10_1","S10_1", "1","1204", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_50", "50", "Zetryn", "21", "S11_1","S11_1", "2","2503", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_51", "51", "Yuri", "23", "S12_1","S12_1", "3","3502", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_52", "52", "Breaker", "25", "S13_1","S13_1", "0","401", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_53", "53", "Big Guns", "27", "S14_1","S14_1", "1","1504", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_54", "54", "Ara", "29", "S15_1","S15_1", "2","2304", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_55", "55", "Jackie", "31", "S16_1","S16_1", "3","3403", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_56", "56", "Gus", "33", "S17_1","S17_1", "0","402", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_57", "57", "J. Street", "35", "S18_1","S18_1", "1","1402", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_58", "58", "Hori", "37", "S19_1","S19_1", "0","403", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_59", "59", "Lady M", "39", "S20_1","S20_1", "3","3404", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_60", "60", "Duke", "41", "S21_1","S21_1", "2","2204", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_61", "61", "Uriel", "43", "S22_1","S22_1", "2","2402", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_62", "62", "Sid", "45", "S23_1","S23_1", "1","1104", "1", "1","10","15","10","15"));
  Rows.Add(new characterRow("Character_63", "63", "Raul", "47", "S24_1","S24_1", "1","1303", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_64", "64", "Taj", "49", "S25_1","S25_1", "2","2504", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_65", "65", "Lazarus", "51", "S26_1","S26_1", "0","303", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_66", "66", "Quaid", "53", "S27_1","S27_1", "3","3303", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_67", "67", "Camacho", "55", "S28_1","S28_1", "3","3304", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_68", "68", "Bruce", "57", "S29_1","S29_1", "1","1304", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_69", "69", "Massoud", "59", "S30_1","S30_1", "1","1403", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_70", "70", "Parvati", "61", "S31_1","S31_1", "2","2403", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_71", "71", "Xin", "63", "S32_1","S32_1", "2","2404", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_72", "72", "Latika", "65", "S33_1","S33_1", "3","3204", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_73", "73", "Mike O", "67", "S34_1","S34_1", "0","304", "1", "3","10","15","10","15"));
  Rows.Add(new characterRow("Character_74", "74", "Travis", "69", "S35_1","S35_1", "0","404", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_75", "75", "Costanzo", "71", "S36_1","S36_1", "1","1404", "1", "4","10","15","10","15"));
  Rows.Add(new characterRow("Character_76", "76", "Powell", "73", "S37_1","S37_1", "0","204", "1", "2","10","15","10","15"));
  Rows.Add(new characterRow("Character_77", "77", "Jamal", "75", "S38_1","S38_1", "0","504", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_78", "78", "Siren", "77", "S39_1","S39_1", "3","3503", "1", "5","10","15","10","15"));
  Rows.Add(new characterRow("Character_79", "79", "Maya", "79", "S40_1","S40_1", "3","3504", "1", "5","10","15","10","15"));
}

        /// <summary>
        /// Looks up a row by its enum name and returns it through the row interface: Enum.Parse
        /// turns "Character_12" into rowIds value 12, which indexes Rows. A name that is not a
        /// member, or a null string, raises an ArgumentException (ArgumentNullException derives
        /// from it); it is caught and logged, and null is returned.
        /// </summary>
        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            IGoogle2uRow row = null;
            try
            {
                // Enum.Parse is case-sensitive and also accepts a numeric string, so "12" reaches
                // the same row. A number outside 0..79 still parses, but the List indexer then
                // throws ArgumentOutOfRangeException. That is also an ArgumentException, so it
                // ends in the same log-and-return-null path.
                row = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch (System.ArgumentException)
            {
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return row;
        }

        /// <summary>
        /// Typed lookup in which the enum value is the list index, so
        /// GetGenRow(rowIds.Character_03) returns Rows[3]. It is the same object GetRow returns,
        /// typed as the row interface.
        /// </summary>
        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            IGoogle2uRow row = null;
            try
            {
                row = Rows[(int)in_RowID];
            }
            catch (KeyNotFoundException e)
            {
                Debug.LogError(in_RowID + " not found: " + e.Message);
            }
            return row;
        }

        /// <summary>
        /// Same index lookup as the enum GetGenRow, but it returns the concrete characterRow, so
        /// fields such as _hp can be read without a cast.
        /// </summary>
        public characterRow GetRow(rowIds in_RowID)
        {
            characterRow row = null;
            try
            {
                row = Rows[(int)in_RowID];
            }
            catch (KeyNotFoundException e)
            {
                Debug.LogError(in_RowID + " not found: " + e.Message);
            }
            return row;
        }

        /// <summary>
        /// Name-based counterpart that returns characterRow. It parses and indexes exactly like the
        /// string GetGenRow, so an unknown, null or out-of-range name logs an error and yields
        /// null.
        /// </summary>
        public characterRow GetRow(string in_RowString)
        {
            characterRow row = null;
            try
            {
                row = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch (System.ArgumentException)
            {
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return row;
        }
    }

}

/*
 * Holds the character skill table as a list of typed rows, built once when char_skill.Instance is
 * first read, from string arguments parsed with the invariant culture. Each row can be read back
 * as text by column position or by column name. Rows can be fetched by their rowIds value or by
 * the row's name string. The rowNames array, the rowIds enum and the order of the Rows.Add calls
 * line up one to one, so an enum ordinal is the index into Rows. A row that is added, removed or
 * moved must change all three in the same place.
 */
namespace Google2u
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    /// <summary>
    /// One skill row. A value that fails to parse stays 0 after an error is logged.
    /// </summary>
    [Serializable]
    public class char_skillRow : IGoogle2uRow
    {
        /// <summary>
        /// Characters 0, 2, 4, 10 and 11 have two rows in the table below; every other character
        /// has one.
        /// </summary>
        public int _char_id;
        /// <summary>
        /// The table uses the codes 2301, 2302, 2303, 9901 and 9902.
        /// </summary>
        public int _skill_id;
        /// <summary>
        /// Only 1 and 50 occur in the table.
        /// </summary>
        public int _unlock_level;
        /// <summary>
        /// Every row below sets this to 0.
        /// </summary>
        public int _target;
        /// <summary>
        /// Main value: 2 for the 230x skills, 0.1 for 9902 and 10 for 9901 in this table.
        /// </summary>
        public float _value_1;
        /// <summary>
        /// _value_2, _value_3 and their _up fields are 0 in every row of this table.
        /// </summary>
        public float _value_2;
        public float _value_3;
        /// <summary>
        /// In every row this is twice _value_1: 2 to 4, 0.1 to 0.2, 10 to 20.
        /// </summary>
        public float _value_1_up;
        public float _value_2_up;
        public float _value_3_up;

        /// <summary>
        /// Column count, matching the ten cases of GetStringDataByIndex; the row name passed first
        /// to the constructor is not a column.
        /// </summary>
        public int Length { get { return 10; } }
        /// <summary>
        /// Reads the same column positions, so row[4] is _value_1 as text.
        /// </summary>
        public string this[int i] { get { return GetStringDataByIndex(i); } }
        public string GetStringDataByIndex(int index)
        {
            string output = string.Empty;
            // Positions follow the constructor's parameter order after the row name. An index
            // outside 0..9 falls through and returns the empty string.
            switch (index)
            {
                case 0: output = _char_id.ToString(); break;
                case 1: output = _skill_id.ToString(); break;
                case 2: output = _unlock_level.ToString(); break;
                case 3: output = _target.ToString(); break;
                // Floats are formatted with the current culture, unlike the invariant parsing, so
                // 0.1 may come out as "0,1" on some device locales.
                case 4: output = _value_1.ToString(); break;
                case 5: output = _value_2.ToString(); break;
                case 6: output = _value_3.ToString(); break;
                case 7: output = _value_1_up.ToString(); break;
                case 8: output = _value_2_up.ToString(); break;
                case 9: output = _value_3_up.ToString(); break;
            }
            return output;
        }

        public string GetStringData(string colID)
        {
            string output = string.Empty;
            // Column names are the field names without the leading underscore and must match case
            // exactly. Any other name gives the empty string.
            switch (colID)
            {
                case "char_id": output = _char_id.ToString(); break;
                case "skill_id": output = _skill_id.ToString(); break;
                case "unlock_level": output = _unlock_level.ToString(); break;
                case "target": output = _target.ToString(); break;
                case "value_1": output = _value_1.ToString(); break;
                case "value_2": output = _value_2.ToString(); break;
                case "value_3": output = _value_3.ToString(); break;
                case "value_1_up": output = _value_1_up.ToString(); break;
                case "value_2_up": output = _value_2_up.ToString(); break;
                case "value_3_up": output = _value_3_up.ToString(); break;
            }
            return output;
        }

        /// <summary>
        /// Takes every value as a string. The first argument is the row's name and is not stored.
        /// </summary>
        public char_skillRow(string __G2U_ID, string __char_id, string __skill_id, string __unlock_level, string __target, string __value_1, string __value_2, string __value_3, string __value_1_up, string __value_2_up, string __value_3_up)
        {
            // NumberStyles.Any with InvariantCulture reads "0.1" the same under every device
            // locale, and also allows signs, spaces and thousands separators. On failure TryParse
            // leaves the field 0 and construction carries on, so a bad cell only shows in the log.
            if (!int.TryParse(__char_id, NumberStyles.Any, CultureInfo.InvariantCulture, out _char_id))
            {
                Debug.LogError("Failed To Convert _char_id string: " + __char_id + " to int");
            }
            if (!int.TryParse(__skill_id, NumberStyles.Any, CultureInfo.InvariantCulture, out _skill_id))
            {
                Debug.LogError("Failed To Convert _skill_id string: " + __skill_id + " to int");
            }
            if (!int.TryParse(__unlock_level, NumberStyles.Any, CultureInfo.InvariantCulture, out _unlock_level))
            {
                Debug.LogError("Failed To Convert _unlock_level string: " + __unlock_level + " to int");
            }
            if (!int.TryParse(__target, NumberStyles.Any, CultureInfo.InvariantCulture, out _target))
            {
                Debug.LogError("Failed To Convert _target string: " + __target + " to int");
            }
            if (!float.TryParse(__value_1, NumberStyles.Any, CultureInfo.InvariantCulture, out _value_1))
            {
                Debug.LogError("Failed To Convert _value_1 string: " + __value_1 + " to float");
            }
            if (!float.TryParse(__value_2, NumberStyles.Any, CultureInfo.InvariantCulture, out _value_2))
            {
                Debug.LogError("Failed To Convert _value_2 string: " + __value_2 + " to float");
            }
            if (!float.TryParse(__value_3, NumberStyles.Any, CultureInfo.InvariantCulture, out _value_3))
            {
                Debug.LogError("Failed To Convert _value_3 string: " + __value_3 + " to float");
            }
            if (!float.TryParse(__value_1_up, NumberStyles.Any, CultureInfo.InvariantCulture, out _value_1_up))
            {
                Debug.LogError("Failed To Convert _value_1_up string: " + __value_1_up + " to float");
            }
            if (!float.TryParse(__value_2_up, NumberStyles.Any, CultureInfo.InvariantCulture, out _value_2_up))
            {
                Debug.LogError("Failed To Convert _value_2_up string: " + __value_2_up + " to float");
            }
            if (!float.TryParse(__value_3_up, NumberStyles.Any, CultureInfo.InvariantCulture, out _value_3_up))
            {
                Debug.LogError("Failed To Convert _value_3_up string: " + __value_3_up + " to float");
            }
        }

        /// <summary>
        /// Debug text of all ten columns as {name : value} pairs, with floats again in the current
        /// culture.
        /// </summary>
        public override string ToString()
        {
            string output = string.Empty;
            output += "{char_id : " + _char_id.ToString() + "} ";
            output += "{skill_id : " + _skill_id.ToString() + "} ";
            output += "{unlock_level : " + _unlock_level.ToString() + "} ";
            output += "{target : " + _target.ToString() + "} ";
            output += "{value_1 : " + _value_1.ToString() + "} ";
            output += "{value_2 : " + _value_2.ToString() + "} ";
            output += "{value_3 : " + _value_3.ToString() + "} ";
            output += "{value_1_up : " + _value_1_up.ToString() + "} ";
            output += "{value_2_up : " + _value_2_up.ToString() + "} ";
            output += "{value_3_up : " + _value_3_up.ToString() + "} ";
            return output;
        }
    }

    /// <summary>
    /// Skills by character: one at level 1 for every tier 1 character, a second at level 50 for the
    /// first five. Values: 9901 max level +v1, 9902 parts x(1+v1), 2301/2302/2303 water/food/materials +v1.
    /// </summary>
    public sealed class char_skill : IGoogle2uDB
    {
        /// <summary>
        /// Same order as rowIds and Rows. GetRow(string) goes through the enum, not through this
        /// array.
        /// </summary>
        public string[] rowNames = { "Skill_01", "Skill_02", "Skill_03", "Skill_04", "Skill_05", "Skill_06", "Skill_07", "Skill_08", "Skill_09", "Skill_10", "Skill_11", "Skill_12", "Skill_13", "Skill_14", "Skill_15", "Skill_16", "Skill_17", "Skill_18", "Skill_19", "Skill_20", "Skill_21" };

        public enum rowIds
        {
            Skill_01, Skill_02, Skill_03, Skill_04, Skill_05, Skill_06, Skill_07, Skill_08, Skill_09, Skill_10, Skill_11, Skill_12, Skill_13, Skill_14, Skill_15, Skill_16, Skill_17, Skill_18, Skill_19, Skill_20, Skill_21
        }

        /// <summary>
        /// The empty static constructors keep the table from being built early, so it is built when
        /// Instance is first read. The runtime runs the nested type's initializer once, and every
        /// later read returns that same table.
        /// </summary>
        static char_skill() { }
        public static char_skill Instance { get { return Nestedchar_skill.instance; } }
        private class Nestedchar_skill
        {
            static Nestedchar_skill() { }
            internal static readonly char_skill instance = new char_skill();
        }

        /// <summary>
        /// A row's index in this list equals its rowIds ordinal.
        /// </summary>
        public List<char_skillRow> Rows = new List<char_skillRow>();

        private char_skill()
        {
            // Rows are grouped by char_id in rising order. Each of the first five characters'
            // level 50 skill is the level 1 skill of the next character in the list; for example,
            // char 0 unlocks 2301 at level 50, and char 2 has 2301 from level 1.
            Rows.Add(new char_skillRow("Skill_01", "0", "2302", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_02", "0", "2301", "50", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_03", "2", "2301", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_04", "2", "2303", "50", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_05", "4", "2303", "1", "0", "2", "0", "0", "4", "0", "0"));
            // Skill_06 sits at index 5: char 4's level 50 skill 9902, with _value_1 0.1 and
            // _value_1_up 0.2.
            Rows.Add(new char_skillRow("Skill_06", "4", "9902", "50", "0", "0.1", "0", "0", "0.2", "0", "0"));
            Rows.Add(new char_skillRow("Skill_07", "10", "9902", "1", "0", "0.1", "0", "0", "0.2", "0", "0"));
            Rows.Add(new char_skillRow("Skill_08", "10", "9901", "50", "0", "10", "0", "0", "20", "0", "0"));
            Rows.Add(new char_skillRow("Skill_09", "11", "9901", "1", "0", "10", "0", "0", "20", "0", "0"));
            Rows.Add(new char_skillRow("Skill_10", "11", "2302", "50", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_11", "18", "2302", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_12", "19", "2301", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_13", "20", "2303", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_14", "23", "9902", "1", "0", "0.1", "0", "0", "0.2", "0", "0"));
            Rows.Add(new char_skillRow("Skill_15", "25", "9901", "1", "0", "10", "0", "0", "20", "0", "0"));
            Rows.Add(new char_skillRow("Skill_16", "27", "2302", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_17", "29", "2301", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_18", "31", "2303", "1", "0", "2", "0", "0", "4", "0", "0"));
            Rows.Add(new char_skillRow("Skill_19", "34", "9902", "1", "0", "0.1", "0", "0", "0.2", "0", "0"));
            Rows.Add(new char_skillRow("Skill_20", "36", "9901", "1", "0", "10", "0", "0", "20", "0", "0"));
            Rows.Add(new char_skillRow("Skill_21", "62", "2302", "1", "0", "2", "0", "0", "4", "0", "0"));
        }

        /// <summary>
        /// Interface form of the string lookup; it returns null for an unusable name, like
        /// GetRow(string).
        /// </summary>
        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            return GetRow(in_RowString);
        }

        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            return GetRow(in_RowID);
        }

        /// <summary>
        /// The index is not checked, so a rowIds value cast from an integer outside 0..20 throws
        /// ArgumentOutOfRangeException here.
        /// </summary>
        public char_skillRow GetRow(rowIds in_RowID)
        {
            return Rows[(int)in_RowID];
        }

        public char_skillRow GetRow(string in_RowString)
        {
            char_skillRow row = null;
            try
            {
                // Enum.Parse is case sensitive, so "skill_01" fails. It also accepts digit
                // strings, so "3" gives Rows[3] (Skill_04). An out-of-range number such as "40"
                // makes the list throw ArgumentOutOfRangeException, and a null name throws
                // ArgumentNullException; the catch below takes both because they derive from
                // ArgumentException.
                row = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch (ArgumentException)
            {
                // Only logs; the caller gets null and has to check for it.
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return row;
        }
    }
}

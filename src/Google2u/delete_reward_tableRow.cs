/*
 * Defines one record of a reward table with six integer columns, built from text cells and read
 * back as text. The constructor parses each cell on its own and logs any failure, leaving that
 * column at 0. The accessors return columns by position, by name or all together, in the
 * constructor's parameter order.
 */
namespace Google2u
{
    using System;
    using System.Globalization;
    using UnityEngine;

    /// <summary>
    /// Marked [Serializable], so Unity can serialize the six public int columns as part of an
    /// object that contains the row.
    /// </summary>
    [Serializable]
    public class delete_reward_tableRow : IGoogle2uRow
    {
        #region Field & Properties
        public int _exp;
        public int _food;
        public int _water;
        public int _count_upgrade01;
        public int _count_upgrade02;
        public int _count_upgrade03;
        
        /// <summary>
        /// Six columns, one for each case in GetStringDataByIndex, at positions 0 to 5.
        /// </summary>
        public int Length { get { return 6; } }
        public string this[int i] { get { return GetStringDataByIndex(i);}}
        /// <summary>
        /// Position 0 is _exp and position 5 is _count_upgrade03. Any other index, including a
        /// negative one, returns an empty string.
        /// </summary>
        public string GetStringDataByIndex(int index)
        {
          string output = string.Empty;
          switch (index)
          {
            case 0:
              output = _exp.ToString();
            break;
            case 1:
              output = _food.ToString();
            break;
            case 2:
              output = _water.ToString();
            break;
            case 3:
              output = _count_upgrade01.ToString();
            break;
            case 4:
              output = _count_upgrade02.ToString();
            break;
            case 5:
              output = _count_upgrade03.ToString();
            break;
          }
          return output;
        }


        /// <summary>
        /// Keys are the column names without the underscore. Matching is exact and case-sensitive,
        /// and an unknown or null name returns an empty string.
        /// </summary>
        public string GetStringData(string colID)
        {
          string output = string.Empty;
          switch ( colID )
          {
            case "exp":
              output = _exp.ToString();
            break;
            case "food":
              output = _food.ToString();
            break;
            case "water":
              output = _water.ToString();
            break;
            case "count_upgrade01":
              output = _count_upgrade01.ToString();
            break;
            case "count_upgrade02":
              output = _count_upgrade02.ToString();
            break;
            case "count_upgrade03":
              output = _count_upgrade03.ToString();
            break;
          }
          return output;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Parses the six cells after __G2U_ID in column order, using NumberStyles.Any and the
        /// invariant culture, so "1,200" gives 1200. A cell that fails, such as a null or a
        /// fraction like "2.5", is logged and its field stays 0, while the later cells still parse.
        /// </summary>
        public delete_reward_tableRow(string __G2U_ID, string __exp, string __food, string __water, string __count_upgrade01, string __count_upgrade02, string __count_upgrade03)
        {
            int exp;
            if (int.TryParse(__exp, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out exp))
            {
                _exp = exp;
            }
            else
            {
                // TryParse does not throw, so a bad cell only logs here and construction carries
                // on.
                Debug.LogError("Failed To Convert _exp string: " + __exp + " to int");
            }
            int food;
            if (int.TryParse(__food, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out food))
            {
                _food = food;
            }
            else
            {
                Debug.LogError("Failed To Convert _food string: " + __food + " to int");
            }
            int water;
            if (int.TryParse(__water, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out water))
            {
                _water = water;
            }
            else
            {
                Debug.LogError("Failed To Convert _water string: " + __water + " to int");
            }
            int count_upgrade01;
            if (int.TryParse(__count_upgrade01, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out count_upgrade01))
            {
                _count_upgrade01 = count_upgrade01;
            }
            else
            {
                Debug.LogError("Failed To Convert _count_upgrade01 string: " + __count_upgrade01 + " to int");
            }
            int count_upgrade02;
            if (int.TryParse(__count_upgrade02, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out count_upgrade02))
            {
                _count_upgrade02 = count_upgrade02;
            }
            else
            {
                Debug.LogError("Failed To Convert _count_upgrade02 string: " + __count_upgrade02 + " to int");
            }
            int count_upgrade03;
            if (int.TryParse(__count_upgrade03, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out count_upgrade03))
            {
                _count_upgrade03 = count_upgrade03;
            }
            else
            {
                Debug.LogError("Failed To Convert _count_upgrade03 string: " + __count_upgrade03 + " to int");
            }
        }
        #endregion

        /// <summary>
        /// Returns "{column : value} " pairs for all six columns in order, such as "{exp : 5} {food
        /// : 0} ...", each followed by a space.
        /// </summary>
        public override string ToString()
        {
            string output = string.Empty;
            output += "{exp : " + _exp.ToString() + "} ";
            output += "{food : " + _food.ToString() + "} ";
            output += "{water : " + _water.ToString() + "} ";
            output += "{count_upgrade01 : " + _count_upgrade01.ToString() + "} ";
            output += "{count_upgrade02 : " + _count_upgrade02.ToString() + "} ";
            output += "{count_upgrade03 : " + _count_upgrade03.ToString() + "} ";
            return output;
        }
    }
}

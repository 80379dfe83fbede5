/*
 * Parses one weapon's spreadsheet columns from strings into typed fields and reads them back as
 * text. The constructor trims the name and converts every numeric column with InvariantCulture
 * parsing, logging any value that fails and leaving that field 0. The indexer,
 * GetStringDataByIndex, GetStringData and ToString all format the same 39 fields in the same
 * column order. Access by index and by name therefore stays consistent only while the field list,
 * both switches, ToString, the constructor parameters and Length agree.
 */
namespace Google2u
{
    using System;
    using System.Globalization;
    using UnityEngine;

    /// <summary>
    /// One weapon row: id, name, weapon type, then base/min/max triples of each stat, with pellets per
    /// shot after damage and the burst columns last. Min/max pairs are the rolled ranges.
    /// </summary>
    [Serializable]
    public class weaponRow : IGoogle2uRow
    {
        /// <summary>
        /// Integer columns are id, weapon_type, bullet_count, the penetration_rate triple, the
        /// magazine triple, burst and the burst_num triple. Every other numeric column is a float.
        /// </summary>
        public int _id;
        public string _name;
        public int _weapon_type;
        /// <summary>
        /// Each stat comes as a base value followed by its min and max. The three are stored as
        /// given, with no ordering check between them.
        /// </summary>
        public float _damage;
        public float _min_damage;
        public float _max_damage;
        /// <summary>
        /// This single int sits between the damage and penetration triples, so every later stat
        /// starts one index past a multiple of three. For example, penetration_rate is index 7, not
        /// 6.
        /// </summary>
        public int _bullet_count;
        public int _penetration_rate;
        public int _min_penetration_rate;
        public int _max_penetration_rate;
        public float _headshot_dmg;
        public float _min_headshot_dmg;
        public float _max_headshot_dmg;
        public float _range;
        public float _min_range;
        public float _max_range;
        public float _attack_delay;
        public float _min_attack_delay;
        public float _max_attack_delay;
        public float _reload;
        public float _min_reload;
        public float _max_reload;
        public float _move_speed;
        public float _min_move_speed;
        public float _max_move_speed;
        public int _magazine;
        public int _min_magazine;
        public int _max_magazine;
        public float _moa_click;
        public float _min_moa_click;
        public float _max_moa_click;
        public float _moa_press;
        public float _min_moa_press;
        public float _max_moa_press;
        /// <summary>
        /// Two int fields open the burst group: _burst, then the _burst_num triple. The float
        /// _burst_delay closes it at index 38.
        /// </summary>
        public int _burst;
        public int _burst_num;
        public int _min_burst_num;
        public int _max_burst_num;
        public float _burst_delay;

        /// <summary>
        /// Fixed at 39, the count of stored columns. Index 38 (burst_delay) is the last one the
        /// indexer serves.
        /// </summary>
        public int Length { get { return 39; } }
        /// <summary>
        /// Read-only. row[3] formats _damage exactly as GetStringData("damage") does.
        /// </summary>
        public string this[int i] { get { return GetStringDataByIndex(i); } }
        public string GetStringDataByIndex(int index)
        {
            // Indexes outside 0..38 fall through the switch and yield the empty string.
            string output = string.Empty;
            switch (index)
            {
                case 0: output = _id.ToString(); break;
                case 1: output = _name.ToString(); break;
                case 2: output = _weapon_type.ToString(); break;
                // Float fields use float.ToString(), which formats with the current culture, while
                // the constructor parsed with InvariantCulture. A damage of 0.5 can therefore come
                // back as "0,5" under a culture that uses a decimal comma.
                case 3: output = _damage.ToString(); break;
                case 4: output = _min_damage.ToString(); break;
                case 5: output = _max_damage.ToString(); break;
                case 6: output = _bullet_count.ToString(); break;
                case 7: output = _penetration_rate.ToString(); break;
                case 8: output = _min_penetration_rate.ToString(); break;
                case 9: output = _max_penetration_rate.ToString(); break;
                // Indexes 10..12 hold headshot_dmg, min_headshot_dmg and max_headshot_dmg, keeping
                // the shortened "dmg" spelling that GetStringData also expects.
                case 10: output = _headshot_dmg.ToString(); break;
                case 11: output = _min_headshot_dmg.ToString(); break;
                case 12: output = _max_headshot_dmg.ToString(); break;
                // Indexes 13..15 are the range triple. Each triple occupies three consecutive
                // indexes in base, min, max order.
                case 13: output = _range.ToString(); break;
                case 14: output = _min_range.ToString(); break;
                case 15: output = _max_range.ToString(); break;
                case 16: output = _attack_delay.ToString(); break;
                case 17: output = _min_attack_delay.ToString(); break;
                case 18: output = _max_attack_delay.ToString(); break;
                case 19: output = _reload.ToString(); break;
                case 20: output = _min_reload.ToString(); break;
                case 21: output = _max_reload.ToString(); break;
                case 22: output = _move_speed.ToString(); break;
                case 23: output = _min_move_speed.ToString(); break;
                // Indexes 25..27 are the magazine triple. They are ints, so their text never shows
                // a decimal separator.
                case 24: output = _max_move_speed.ToString(); break;
                case 25: output = _magazine.ToString(); break;
                case 26: output = _min_magazine.ToString(); break;
                case 27: output = _max_magazine.ToString(); break;
                case 28: output = _moa_click.ToString(); break;
                case 29: output = _min_moa_click.ToString(); break;
                case 30: output = _max_moa_click.ToString(); break;
                case 31: output = _moa_press.ToString(); break;
                case 32: output = _min_moa_press.ToString(); break;
                case 33: output = _max_moa_press.ToString(); break;
                // Index 34 is burst and 35..37 is the burst_num triple. burst_delay at 38 has no
                // min or max partner.
                case 34: output = _burst.ToString(); break;
                case 35: output = _burst_num.ToString(); break;
                case 36: output = _min_burst_num.ToString(); break;
                case 37: output = _max_burst_num.ToString(); break;
                // 38 is the highest index served, matching Length minus one.
                case 38: output = _burst_delay.ToString(); break;
            }
            return output;
        }

        public string GetStringData(string colID)
        {
            // Matches the bare column name, case-sensitively and without the underscore, so
            // "Damage" or "_damage" returns the empty string.
            string output = string.Empty;
            switch (colID)
            {
                case "id": output = _id.ToString(); break;
                case "name": output = _name.ToString(); break;
                case "weapon_type": output = _weapon_type.ToString(); break;
                // Same formatting as index 3. When a column is added, both switches and Length
                // must change together, or the two access paths disagree.
                case "damage": output = _damage.ToString(); break;
                case "min_damage": output = _min_damage.ToString(); break;
                case "max_damage": output = _max_damage.ToString(); break;
                case "bullet_count": output = _bullet_count.ToString(); break;
                // Keys put the min_ and max_ prefixes before the stat name, as in
                // "min_penetration_rate", and the same holds for every triple below.
                case "penetration_rate": output = _penetration_rate.ToString(); break;
                case "min_penetration_rate": output = _min_penetration_rate.ToString(); break;
                case "max_penetration_rate": output = _max_penetration_rate.ToString(); break;
                case "headshot_dmg": output = _headshot_dmg.ToString(); break;
                case "min_headshot_dmg": output = _min_headshot_dmg.ToString(); break;
                case "max_headshot_dmg": output = _max_headshot_dmg.ToString(); break;
                case "range": output = _range.ToString(); break;
                case "min_range": output = _min_range.ToString(); break;
                case "max_range": output = _max_range.ToString(); break;
                case "attack_delay": output = _attack_delay.ToString(); break;
                case "min_attack_delay": output = _min_attack_delay.ToString(); break;
                case "max_attack_delay": output = _max_attack_delay.ToString(); break;
                case "reload": output = _reload.ToString(); break;
                case "min_reload": output = _min_reload.ToString(); break;
                case "max_reload": output = _max_reload.ToString(); break;
                case "move_speed": output = _move_speed.ToString(); break;
                case "min_move_speed": output = _min_move_speed.ToString(); break;
                case "max_move_speed": output = _max_move_speed.ToString(); break;
                case "magazine": output = _magazine.ToString(); break;
                case "min_magazine": output = _min_magazine.ToString(); break;
                case "max_magazine": output = _max_magazine.ToString(); break;
                case "moa_click": output = _moa_click.ToString(); break;
                case "min_moa_click": output = _min_moa_click.ToString(); break;
                case "max_moa_click": output = _max_moa_click.ToString(); break;
                case "moa_press": output = _moa_press.ToString(); break;
                case "min_moa_press": output = _min_moa_press.ToString(); break;
                case "max_moa_press": output = _max_moa_press.ToString(); break;
                // burst is looked up as its own column and is not derived from burst_num.
                case "burst": output = _burst.ToString(); break;
                case "burst_num": output = _burst_num.ToString(); break;
                case "min_burst_num": output = _min_burst_num.ToString(); break;
                case "max_burst_num": output = _max_burst_num.ToString(); break;
                // Lists the same 39 names that ToString prints, so both outputs describe the same
                // fields.
                case "burst_delay": output = _burst_delay.ToString(); break;
            }
            return output;
        }

        /// <summary>
        /// Takes 40 positional strings: __G2U_ID first, then the 39 columns in the order of
        /// GetStringDataByIndex. A call with a missing or extra column fails to compile, but two
        /// swapped columns of the same kind still parse without error.
        /// </summary>
        public weaponRow(string __G2U_ID, string __id, string __name, string __weapon_type, string __damage, string __min_damage, string __max_damage, string __bullet_count, string __penetration_rate, string __min_penetration_rate, string __max_penetration_rate, string __headshot_dmg, string __min_headshot_dmg, string __max_headshot_dmg, string __range, string __min_range, string __max_range, string __attack_delay, string __min_attack_delay, string __max_attack_delay, string __reload, string __min_reload, string __max_reload, string __move_speed, string __min_move_speed, string __max_move_speed, string __magazine, string __min_magazine, string __max_magazine, string __moa_click, string __min_moa_click, string __max_moa_click, string __moa_press, string __min_moa_press, string __max_moa_press, string __burst, string __burst_num, string __min_burst_num, string __max_burst_num, string __burst_delay)
        {
            // Every numeric column uses NumberStyles.Any with InvariantCulture. This allows
            // surrounding spaces, a leading or trailing sign, parentheses for negatives, exponents
            // and group separators. On failure TryParse leaves the field at 0.
            if (!int.TryParse(__id, NumberStyles.Any, CultureInfo.InvariantCulture, out _id))
            {
                // Errors are only logged. The constructor goes on with the remaining columns, and
                // the row is still created with 0 in the failed field.
                Debug.LogError("Failed To Convert _id string: " + __id + " to int");
            }
            // Trim throws on a null name, which aborts construction of the row.
            _name = __name.Trim();
            if (!int.TryParse(__weapon_type, NumberStyles.Any, CultureInfo.InvariantCulture, out _weapon_type))
            {
                Debug.LogError("Failed To Convert _weapon_type string: " + __weapon_type + " to int");
            }
            // A comma is the invariant group separator, so a value written with a decimal comma
            // such as "1,5" parses as 15, not 1.5, and no error is logged.
            if (!float.TryParse(__damage, NumberStyles.Any, CultureInfo.InvariantCulture, out _damage))
            {
                Debug.LogError("Failed To Convert _damage string: " + __damage + " to float");
            }
            if (!float.TryParse(__min_damage, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_damage))
            {
                Debug.LogError("Failed To Convert _min_damage string: " + __min_damage + " to float");
            }
            if (!float.TryParse(__max_damage, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_damage))
            {
                Debug.LogError("Failed To Convert _max_damage string: " + __max_damage + " to float");
            }
            // bullet_count is parsed as an int. A value such as "3.0" is accepted as 3, while
            // "1.5" fails, is logged, and leaves the field 0.
            if (!int.TryParse(__bullet_count, NumberStyles.Any, CultureInfo.InvariantCulture, out _bullet_count))
            {
                Debug.LogError("Failed To Convert _bullet_count string: " + __bullet_count + " to int");
            }
            // The penetration triple is integer-valued, unlike the float triples around it, so
            // fractional text fails here.
            if (!int.TryParse(__penetration_rate, NumberStyles.Any, CultureInfo.InvariantCulture, out _penetration_rate))
            {
                Debug.LogError("Failed To Convert _penetration_rate string: " + __penetration_rate + " to int");
            }
            if (!int.TryParse(__min_penetration_rate, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_penetration_rate))
            {
                Debug.LogError("Failed To Convert _min_penetration_rate string: " + __min_penetration_rate + " to int");
            }
            if (!int.TryParse(__max_penetration_rate, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_penetration_rate))
            {
                Debug.LogError("Failed To Convert _max_penetration_rate string: " + __max_penetration_rate + " to int");
            }
            if (!float.TryParse(__headshot_dmg, NumberStyles.Any, CultureInfo.InvariantCulture, out _headshot_dmg))
            {
                Debug.LogError("Failed To Convert _headshot_dmg string: " + __headshot_dmg + " to float");
            }
            if (!float.TryParse(__min_headshot_dmg, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_headshot_dmg))
            {
                Debug.LogError("Failed To Convert _min_headshot_dmg string: " + __min_headshot_dmg + " to float");
            }
            if (!float.TryParse(__max_headshot_dmg, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_headshot_dmg))
            {
                Debug.LogError("Failed To Convert _max_headshot_dmg string: " + __max_headshot_dmg + " to float");
            }
            // Range values follow the same path. A failure logs the raw text, as in "Failed To
            // Convert _range string: abc to float", and stores 0.
            if (!float.TryParse(__range, NumberStyles.Any, CultureInfo.InvariantCulture, out _range))
            {
                Debug.LogError("Failed To Convert _range string: " + __range + " to float");
            }
            if (!float.TryParse(__min_range, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_range))
            {
                Debug.LogError("Failed To Convert _min_range string: " + __min_range + " to float");
            }
            if (!float.TryParse(__max_range, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_range))
            {
                Debug.LogError("Failed To Convert _max_range string: " + __max_range + " to float");
            }
            if (!float.TryParse(__attack_delay, NumberStyles.Any, CultureInfo.InvariantCulture, out _attack_delay))
            {
                Debug.LogError("Failed To Convert _attack_delay string: " + __attack_delay + " to float");
            }
            if (!float.TryParse(__min_attack_delay, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_attack_delay))
            {
                Debug.LogError("Failed To Convert _min_attack_delay string: " + __min_attack_delay + " to float");
            }
            if (!float.TryParse(__max_attack_delay, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_attack_delay))
            {
                Debug.LogError("Failed To Convert _max_attack_delay string: " + __max_attack_delay + " to float");
            }
            // Like the other float triples, reload accepts a sign, so "-2" parses to -2 with no
            // log entry and no range check afterwards.
            if (!float.TryParse(__reload, NumberStyles.Any, CultureInfo.InvariantCulture, out _reload))
            {
                Debug.LogError("Failed To Convert _reload string: " + __reload + " to float");
            }
            if (!float.TryParse(__min_reload, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_reload))
            {
                Debug.LogError("Failed To Convert _min_reload string: " + __min_reload + " to float");
            }
            if (!float.TryParse(__max_reload, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_reload))
            {
                Debug.LogError("Failed To Convert _max_reload string: " + __max_reload + " to float");
            }
            if (!float.TryParse(__move_speed, NumberStyles.Any, CultureInfo.InvariantCulture, out _move_speed))
            {
                Debug.LogError("Failed To Convert _move_speed string: " + __move_speed + " to float");
            }
            if (!float.TryParse(__min_move_speed, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_move_speed))
            {
                Debug.LogError("Failed To Convert _min_move_speed string: " + __min_move_speed + " to float");
            }
            if (!float.TryParse(__max_move_speed, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_move_speed))
            {
                Debug.LogError("Failed To Convert _max_move_speed string: " + __max_move_speed + " to float");
            }
            // The magazine triple goes through int.TryParse like penetration_rate. Text past
            // int.MaxValue fails and leaves 0.
            if (!int.TryParse(__magazine, NumberStyles.Any, CultureInfo.InvariantCulture, out _magazine))
            {
                Debug.LogError("Failed To Convert _magazine string: " + __magazine + " to int");
            }
            if (!int.TryParse(__min_magazine, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_magazine))
            {
                Debug.LogError("Failed To Convert _min_magazine string: " + __min_magazine + " to int");
            }
            if (!int.TryParse(__max_magazine, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_magazine))
            {
                Debug.LogError("Failed To Convert _max_magazine string: " + __max_magazine + " to int");
            }
            // Floats accept exponent notation under NumberStyles.Any, so "1e-3" stores 0.001.
            if (!float.TryParse(__moa_click, NumberStyles.Any, CultureInfo.InvariantCulture, out _moa_click))
            {
                Debug.LogError("Failed To Convert _moa_click string: " + __moa_click + " to float");
            }
            if (!float.TryParse(__min_moa_click, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_moa_click))
            {
                Debug.LogError("Failed To Convert _min_moa_click string: " + __min_moa_click + " to float");
            }
            if (!float.TryParse(__max_moa_click, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_moa_click))
            {
                Debug.LogError("Failed To Convert _max_moa_click string: " + __max_moa_click + " to float");
            }
            if (!float.TryParse(__moa_press, NumberStyles.Any, CultureInfo.InvariantCulture, out _moa_press))
            {
                Debug.LogError("Failed To Convert _moa_press string: " + __moa_press + " to float");
            }
            if (!float.TryParse(__min_moa_press, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_moa_press))
            {
                Debug.LogError("Failed To Convert _min_moa_press string: " + __min_moa_press + " to float");
            }
            if (!float.TryParse(__max_moa_press, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_moa_press))
            {
                Debug.LogError("Failed To Convert _max_moa_press string: " + __max_moa_press + " to float");
            }
            // _burst is an int column, so text such as "yes" fails, is logged and stores 0.
            if (!int.TryParse(__burst, NumberStyles.Any, CultureInfo.InvariantCulture, out _burst))
            {
                Debug.LogError("Failed To Convert _burst string: " + __burst + " to int");
            }
            if (!int.TryParse(__burst_num, NumberStyles.Any, CultureInfo.InvariantCulture, out _burst_num))
            {
                Debug.LogError("Failed To Convert _burst_num string: " + __burst_num + " to int");
            }
            // min_burst_num and max_burst_num are parsed independently and are stored as given
            // even when min exceeds max.
            if (!int.TryParse(__min_burst_num, NumberStyles.Any, CultureInfo.InvariantCulture, out _min_burst_num))
            {
                Debug.LogError("Failed To Convert _min_burst_num string: " + __min_burst_num + " to int");
            }
            if (!int.TryParse(__max_burst_num, NumberStyles.Any, CultureInfo.InvariantCulture, out _max_burst_num))
            {
                Debug.LogError("Failed To Convert _max_burst_num string: " + __max_burst_num + " to int");
            }
            // burst_delay is the last column parsed. After it every field holds either its parsed
            // value or 0.
            if (!float.TryParse(__burst_delay, NumberStyles.Any, CultureInfo.InvariantCulture, out _burst_delay))
            {
                Debug.LogError("Failed To Convert _burst_delay string: " + __burst_delay + " to float");
            }
        }

        public override string ToString()
        {
            // Builds one "{column : value} " group per field in index order, for example "{id : 3}
            // {name : ...} {weapon_type : 1} ...". Numbers are formatted with the current culture,
            // as in GetStringData.
            string output = string.Empty;
            output += "{id : " + _id.ToString() + "} ";
            output += "{name : " + _name.ToString() + "} ";
            output += "{weapon_type : " + _weapon_type.ToString() + "} ";
            output += "{damage : " + _damage.ToString() + "} ";
            output += "{min_damage : " + _min_damage.ToString() + "} ";
            output += "{max_damage : " + _max_damage.ToString() + "} ";
            output += "{bullet_count : " + _bullet_count.ToString() + "} ";
            output += "{penetration_rate : " + _penetration_rate.ToString() + "} ";
            output += "{min_penetration_rate : " + _min_penetration_rate.ToString() + "} ";
            output += "{max_penetration_rate : " + _max_penetration_rate.ToString() + "} ";
            output += "{headshot_dmg : " + _headshot_dmg.ToString() + "} ";
            output += "{min_headshot_dmg : " + _min_headshot_dmg.ToString() + "} ";
            output += "{max_headshot_dmg : " + _max_headshot_dmg.ToString() + "} ";
            output += "{range : " + _range.ToString() + "} ";
            output += "{min_range : " + _min_range.ToString() + "} ";
            output += "{max_range : " + _max_range.ToString() + "} ";
            output += "{attack_delay : " + _attack_delay.ToString() + "} ";
            output += "{min_attack_delay : " + _min_attack_delay.ToString() + "} ";
            output += "{max_attack_delay : " + _max_attack_delay.ToString() + "} ";
            output += "{reload : " + _reload.ToString() + "} ";
            output += "{min_reload : " + _min_reload.ToString() + "} ";
            output += "{max_reload : " + _max_reload.ToString() + "} ";
            output += "{move_speed : " + _move_speed.ToString() + "} ";
            output += "{min_move_speed : " + _min_move_speed.ToString() + "} ";
            output += "{max_move_speed : " + _max_move_speed.ToString() + "} ";
            output += "{magazine : " + _magazine.ToString() + "} ";
            output += "{min_magazine : " + _min_magazine.ToString() + "} ";
            output += "{max_magazine : " + _max_magazine.ToString() + "} ";
            output += "{moa_click : " + _moa_click.ToString() + "} ";
            output += "{min_moa_click : " + _min_moa_click.ToString() + "} ";
            output += "{max_moa_click : " + _max_moa_click.ToString() + "} ";
            output += "{moa_press : " + _moa_press.ToString() + "} ";
            output += "{min_moa_press : " + _min_moa_press.ToString() + "} ";
            output += "{max_moa_press : " + _max_moa_press.ToString() + "} ";
            output += "{burst : " + _burst.ToString() + "} ";
            output += "{burst_num : " + _burst_num.ToString() + "} ";
            output += "{min_burst_num : " + _min_burst_num.ToString() + "} ";
            output += "{max_burst_num : " + _max_burst_num.ToString() + "} ";
            // The last group also ends in a space, so code comparing this text must allow for it.
            output += "{burst_delay : " + _burst_delay.ToString() + "} ";
            return output;
        }
    }
}

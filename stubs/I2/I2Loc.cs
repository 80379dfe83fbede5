// Stand-in for the I2 Localization library: terms, the current language and {[param]} filling on TextMeshPro texts.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        // The game ships no terms file, so a term is its own text.
        public static string Get(string Term)
        {
            return Term;
        }
    }

    public static class LocalizationManager
    {
        /// <summary>
        /// Setting this only stores the name, since nothing here reads it, so no text changes; in
        /// the I2 library, setting it switches the active language and localizes the loaded texts
        /// again.
        /// </summary>
        public static string CurrentLanguage { get; set; } = "English";
    }

    public class Localize : MonoBehaviour
    {
        internal string _term;

        public void SetTerm(string primary)
        {
            _term = primary;
            TMP_Text label = GetComponent<TMP_Text>();
            if (label != null)
            {
                label.text = ScriptLocalization.Get(primary);
            }
            LocalizationParamsManager parameters = GetComponent<LocalizationParamsManager>();
            if (parameters != null)
            {
                parameters.Apply();
            }
        }
    }

    public class LocalizationParamsManager : MonoBehaviour
    {
        readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        string _template;

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            TMP_Text label = GetComponent<TMP_Text>();
            if (_template == null && label != null)
            {
                _template = label.text;
            }
            _values[ParamName] = localize ? ScriptLocalization.Get(ParamValue) : ParamValue;
            Apply();
        }

        internal void Apply()
        {
            TMP_Text label = GetComponent<TMP_Text>();
            Localize localize = GetComponent<Localize>();
            string text = localize != null && localize._term != null ? ScriptLocalization.Get(localize._term) : _template;
            if (label == null || text == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> pair in _values)
            {
                text = text.Replace("{[" + pair.Key + "]}", pair.Value);
            }
            label.text = text;
        }
    }
}

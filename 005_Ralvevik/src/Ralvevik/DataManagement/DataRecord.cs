/*
 * Wraps the strings stored under one key and converts them to typed values. The scalar getters
 * parse only the first string, and the array getters parse every string in order. A value that
 * fails to parse, or a missing first value, is replaced by the caller's default and logged instead
 * of thrown. Float parsing uses the invariant culture with any number style, while int and bool
 * use the plain TryParse overloads. Each allocating array getter sizes a new list and fills it
 * through its NonAlloc counterpart, which clears and refills a list supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Evdarel.Utilities.Logging;

namespace Ralvevik.DataManagement
{
    public readonly struct DataRecord
    {
        public IReadOnlyList<string> Values { get; }

        /// <summary>
        /// Returned when a lookup misses; every scalar getter on it yields the default and logs,
        /// and the array getters yield empty lists without logging.
        /// </summary>
        public static readonly DataRecord Empty = new DataRecord(Array.Empty<string>());

        public DataRecord(IReadOnlyList<string> values)
        {
            Values = values;
        }

        public float GetFloat(float defaultValue = 0.0f)
        {
            // Example: values ["1.5", "x"] return 1.5, because the second entry is never looked
            // at; NumberStyles.Any also lets forms like "1,000" parse, here as 1000.
            if (!float.TryParse(Values.Count > 0 ? Values[0] : null, NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
            {
                result = defaultValue;
                BlindLog.Error($"Data doesn't contain a number. Record State: {ToString()}");
            }
            return result;
        }

        public int GetInt(int defaultValue = default)
        {
            // Uses the default integer style, so "1.5" fails to parse and returns defaultValue.
            if (!int.TryParse(Values.Count > 0 ? Values[0] : null, out var result))
            {
                result = defaultValue;
                BlindLog.Error($"Data doesn't contain an integer. Record State: {ToString()}");
            }
            return result;
        }

        public bool GetBool(bool defaultValue = default)
        {
            if (!bool.TryParse(Values.Count > 0 ? Values[0] : null, out var result))
            {
                result = defaultValue;
                BlindLog.Error($"Data doesn't contain a boolean value. Record State: {ToString()}");
            }
            return result;
        }

        public List<float> GetFloatArray(float defaultValue = 0.0f)
        {
            var floatList = new List<float>(Values.Count);

            GetFloatArrayNonAlloc(floatList, defaultValue);

            return floatList;
        }

        /// <summary>
        /// Clears the list first, so earlier contents are lost; the output has exactly one entry
        /// per stored value. Example: ["2", "", "3.5"] gives [2, defaultValue, 3.5] and logs index
        /// 1.
        /// </summary>
        public void GetFloatArrayNonAlloc(List<float> result, float defaultValue = 0.0f)
        {
            result.Clear();

            for (int i = 0, count = Values.Count; i < count; i++)
            {
                if (!float.TryParse(Values[i], NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
                {
                    value = defaultValue;
                    BlindLog.Error($"Data at {i} doesn't contain a number. Record State: {ToString()}");
                }

                result.Add(value);
            }
        }

        public List<int> GetIntArray(int defaultValue = 0)
        {
            var intList = new List<int>(Values.Count);

            GetIntArrayNonAlloc(intList, defaultValue);

            return intList;
        }

        public void GetIntArrayNonAlloc(List<int> result, int defaultValue = 0)
        {
            result.Clear();

            for (int i = 0, count = Values.Count; i < count; i++)
            {
                if (!int.TryParse(Values[i], out var value))
                {
                    value = defaultValue;
                    BlindLog.Error($"Data at {i} doesn't contain a number. Record State: {ToString()}");
                }
                
                result.Add(value);
            }
        }

        public List<bool> GetBoolArray(bool defaultValue = false)
        {
            var boolList = new List<bool>(Values.Count);

            GetBoolArrayNonAlloc(boolList, defaultValue);

            return boolList;
        }

        public void GetBoolArrayNonAlloc(List<bool> result, bool defaultValue = false)
        {
            result.Clear();

            for (int i = 0, count = Values.Count; i < count; i++)
            {
                if (!bool.TryParse(Values[i], out var value))
                {
                    value = defaultValue;
                    BlindLog.Error($"Data at {i} doesn't contain a number. Record State: {ToString()}");
                }

                result.Add(value);
            }
        }

        /// <summary>
        /// Joins the values with "; " and supplies the record state shown in every parse-failure
        /// log.
        /// </summary>
        public override string ToString() => string.Join("; ", Values);
    }
}

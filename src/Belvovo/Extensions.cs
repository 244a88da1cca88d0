/*
 * Static extension helpers for strings, numbers, byte arrays, Unity game objects and components,
 * lists, arrays, a camera and event delegates. Each method is stateless and mostly wraps one
 * framework call or a single linear scan. The random pickers all draw from
 * UnityEngine.Random.Range with integer bounds, whose upper bound is exclusive, so they share
 * Unity's global random state. Callers need no setup or call order, but the index-based helpers
 * expect non-empty input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Belvovo
{
    public static class Extensions
    {
        #region string

        /// <summary>
        /// Random.Range(0, Length) yields 0..Length-1, so every index of a non-empty string is a
        /// possible result.
        /// </summary>
        public static int GetRandomIndex(this string str)
        {
            return UnityEngine.Random.Range(0, str.Length);
        }

        public static char GetRandomChar(this string str)
        {
            // On an empty string the range collapses to 0 and the indexer throws, so callers must
            // pass a non-empty string.
            return str[UnityEngine.Random.Range(0, str.Length)];
        }

        public static string[] Split(this string str, string separator)
        {
            // Defaults to StringSplitOptions.None, so empty entries are kept: "a,,b" split on ","
            // gives "a", "" and "b".
            return str.Split(separator, StringSplitOptions.None);
        }

        public static string[] Split(this string str, string separator, StringSplitOptions option)
        {
            return str.Split(new string[] { separator }, option);
        }

        public static int FirstIndexOf(this string str, char c)
        {
            int length = str.Length;
            for (int i = 0; i < length; i++)
            {
                if (str[i].Equals(c))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// n counts matches from 1: with "a.b.c", n = 2 and '.' returns 3. An n of 0 or less
        /// returns the first match, because the counter is already at or below zero after one
        /// decrement. Too few matches yield -1.
        /// </summary>
        public static int NthIndexOf(this string str, int n, char c)
        {
            int length = str.Length;
            for (int i = 0; i < length; i++)
            {
                if (str[i].Equals(c))
                {
                    n--;
                    if (n <= 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same counting as NthIndexOf but scanning from the end, so n = 1 finds the last
        /// occurrence: "a.b.c", n = 1, '.' returns 3.
        /// </summary>
        public static int NthIndexFromLast(this string str, int n, char c)
        {
            int length = str.Length;
            for (int i = length - 1; i >= 0; i--)
            {
                if (str[i].Equals(c))
                {
                    n--;
                    if (n <= 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public static int EntryCountOf(this string str, char c)
        {
            int count = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i].Equals(c))
                {
                    count++;
                }
            }
            return count;
        }

        public static char LastCharacter(this string str)
        {
            // Throws on an empty string, since the index becomes -1.
            return str[str.Length - 1];
        }

        /// <summary>
        /// Ordinal, character-by-character search. max is the last start that still leaves room for
        /// the whole target: "abcab" and "ab" give max 3, and the match at 0 is returned. An empty
        /// target returns 0, and a target longer than the string returns -1 before any loop.
        /// </summary>
        public static int FirstIndexOf(this string str, string target)
        {
            int targetLen = target.Length;
            int max = str.Length - targetLen;
            if (max < 0)
            {
                return -1;
            }
            for (int i = 0; i <= max; i++)
            {
                bool found = true;
                for (int j = 0; j < targetLen; j++)
                {
                    if (str[i + j] != target[j])
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    return i;
                }
            }
            return -1;
        }

        public static bool EqualsIgnoreCase(this string source, string target)
        {
            // Both sides are lowered with the current culture before comparing, so a null on
            // either side throws rather than returning false.
            return source.ToLower().Equals(target.ToLower());
        }

        public static bool ContainsIgnoreCase(this string source, string target)
        {
            return source.ToLower().Contains(target.ToLower());
        }

        // escape for query of URL
        public static string EscapeForURL(this string source)
        {
            string escaped = source;

            // '%' must be replaced first. If it ran later, the '%' characters introduced by the
            // other replacements would be escaped a second time, so ";" would become "%253B".
            escaped = escaped.Replace("%", "%25");
            escaped = escaped.Replace(";", "%3B");
            escaped = escaped.Replace("*", "%2A");
            escaped = escaped.Replace("'", "%27");
            escaped = escaped.Replace("`", "%60");
            escaped = escaped.Replace("‘", "%91");
            escaped = escaped.Replace("’", "%92");

            return escaped;
        }

        public static string EscapeForJson(this string source)
        {
            // The backslash is doubled before any other escape. Otherwise the backslashes added
            // for quotes and control characters would themselves be doubled again.
            return source.Replace("\\", "\\\\").Replace("\"", "\\\"")
                .Replace("\b", "\\b").Replace("\f", "\\f").Replace("\n", "\\n")
                .Replace("\r", "\\r").Replace("\t", "\\t");
        }

        public static string ToBase64String(this string src)
        {
            // Encodes the text as UTF-8 before Base64, and FromBase64String decodes with UTF-8, so
            // the two round-trip any string.
            return Encoding.UTF8.GetBytes(src).ToBase64String();
        }

        public static string FromBase64String(this string src)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(src));
        }

        #endregion

        #region int

        /// <summary>
        /// Splits total seconds into minutes and remaining seconds and zero-pads each to two
        /// digits: 125 gives minute 2 and second 5, so "02:05". Minutes above 99 are printed in
        /// full, so 6000 gives "100:00".
        /// </summary>
        public static string ToTime(this int i)
        {
            var buffer = new System.Text.StringBuilder();

            int minute = i / 60;
            int second = i - minute * 60;
            if (minute < 10)
                buffer.Append('0');
            buffer.Append(minute);
            buffer.Append(':');
            if (second < 10)
                buffer.Append('0');
            buffer.Append(second);

            return buffer.ToString();
        }

        public static string ToNumberString(this int i)
        {
            // "N0" adds the culture's group separators and no decimals, so 1234567 prints as
            // "1,234,567" under an English culture.
            return i.ToString("N0");
        }

        public static bool BitAnd(this int i, int other)
        {
            // True when the two values share at least one set bit: 6 & 3 is 2, so true, while 4 &
            // 3 is 0, so false.
            return (i & other) != 0;
        }

        #endregion

        #region long

        public static string ToNumberString(this long l)
        {
            return l.ToString("N0");
        }

        #endregion

        #region float

        public static string ToNumberString(this float f)
        {
            // "N0" rounds the float to a whole number with group separators, so 1234.6 prints as
            // "1,235" under an English culture.
            return f.ToString("N0");
        }

        public static string ToFixedPoint(this float f, int pointCount)
        {
            // Builds the format at runtime: pointCount 2 gives "F2", so 3.14159 prints as "3.14".
            return f.ToString("F" + pointCount);
        }

        public static string ToPercentString(this float f)
        {
            // "P" multiplies by 100 and appends the culture's percent symbol, so 0.25 prints as 25
            // with the culture's default decimals.
            return f.ToString("P");
        }

        public static string ToPercentString(this float f, int pointCount)
        {
            return f.ToString("P" + pointCount);
        }

        #endregion

        #region byte

        public static string ToBase64String(this byte[] src)
        {
            return Convert.ToBase64String(src);
        }

        #endregion

        #region GameObject

        /// <summary>
        /// Walks up the transform chain and prepends each ancestor's name, so an object "Icon"
        /// under "Panel" under "Root" yields "Root/Panel/Icon".
        /// </summary>
        public static string GetFullName(this GameObject obj)
        {
            string name = obj.name;
            var parent = obj.transform;
            while (parent.parent != null)
            {
                parent = parent.parent;
                name = parent.name + '/' + name;
            }
            return name;
        }

        /// <summary>
        /// Requires a UIPanel on the object; GetComponent returns none otherwise, and the SetRect
        /// call then fails.
        /// </summary>
        public static void SetPanelRect(this GameObject obj,
                                        float x, float y, float width, float height)
        {
            obj.GetComponent<UIPanel>().SetRect(x, y, width, height);
        }

        public static void SetPanelRect(this GameObject obj, Vector4 bounds)
        {
            // Unlike the four-float overload, this one passes z plus 2 as the width: bounds (0, 0,
            // 100, 50) sets width 102 and height 50. Reading with GetPanelRect and writing back
            // through this overload therefore grows the width by 2 each time.
            obj.GetComponent<UIPanel>().SetRect(bounds.x, bounds.y, bounds.z + 2f, bounds.w);
        }

        public static Vector4 GetPanelRect(this GameObject obj)
        {
            return obj.GetComponent<UIPanel>().finalClipRegion;
        }

        public static T As<T>(this GameObject com) where T : Component
        {
            return com.GetComponent<T>();
        }

        #endregion

        #region Component

        /// <summary>
        /// Looks only at the direct child at childInx, not deeper descendants. An index outside
        /// 0..childCount-1 throws.
        /// </summary>
        public static T GetComponent<T>(this Component com, int childInx) where T : Component
        {
            return com.transform.GetChild(childInx).GetComponent<T>();
        }

        public static T As<T>(this Component com) where T : Component
        {
            return com.GetComponent<T>();
        }

        public static int GetChildCount(this Component com)
        {
            return com.transform.childCount;
        }

        #endregion

        #region List

        /// <summary>
        /// The match is Key.Equals on a string, so it succeeds only when K's Equals accepts a
        /// string; a null key stored in the list throws.
        /// </summary>
        public static bool ContainsPair<K, V>(this List<KeyValuePair<K, V>> src, string key)
        {
            for (int i = 0; i < src.Count; ++i)
            {
                if (src[i].Key.Equals(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same linear search as ContainsPair, but it returns the first matching pair and throws
        /// KeyNotFoundException when none matches.
        /// </summary>
        public static KeyValuePair<K, V> GetPair<K, V>(this List<KeyValuePair<K, V>> src, string key)
        {
            for (int i = 0; i < src.Count; ++i)
            {
                if (src[i].Key.Equals(key))
                {
                    return src[i];
                }
            }

            throw new KeyNotFoundException("The given key was not present in the list.");
        }

        #endregion

        #region Camera

        /// <summary>
        /// The viewport point runs 0..1; subtracting 0.5 moves the origin to the screen centre
        /// before scaling. With Resolutions.Width 1280, a viewport x of 0.75 gives 320 and 0 gives
        /// -640. z keeps the viewport value.
        /// </summary>
        public static Vector3 ScreenToLocalPoint(this Camera cam, Vector3 screenPos)
        {
            screenPos = cam.ScreenToViewportPoint(screenPos);
            screenPos.x = (screenPos.x - 0.5f) * Resolutions.Width;
            screenPos.y = (screenPos.y - 0.5f) * Resolutions.Height;
            return screenPos;
        }

        #endregion

        #region Collection

        /// <summary>
        /// Appends the items of from in order, so calling it with the same list as both arguments
        /// would never end: Count grows as items are added.
        /// </summary>
        public static void AddList<T>(this List<T> src, List<T> from)
        {
            for (int i = 0; i < from.Count; ++i)
            {
                src.Add(from[i]);
            }
        }

        public static int GetLastIndex<T>(this List<T> src)
        {
            return src.Count - 1;
        }

        public static T GetLast<T>(this List<T> src)
        {
            // Throws on an empty list because the index becomes -1; GetLastIndex returns -1 in
            // that case.
            return src[src.Count - 1];
        }

        public static T GetRandom<T>(this List<T> src)
        {
            return src[UnityEngine.Random.Range(0, src.Count)];
        }

        public static int GetRandomIndex<T>(this List<T> src)
        {
            return UnityEngine.Random.Range(0, src.Count);
        }

        /// <summary>
        /// Stops at the first item that fails, and an empty list returns true.
        /// </summary>
        public static bool AllItemsValid<T>(this List<T> src, Func<T, bool> selector)
        {
            for (int i = 0; i < src.Count; ++i)
            {
                if (!selector(src[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns default(T) when nothing matches, so for value types a miss cannot be told apart
        /// from a match equal to default.
        /// </summary>
        public static T FindFirst<T>(this List<T> context, Func<T, bool> selector)
        {
            for (int i = 0; i < context.Count; ++i)
            {
                if (selector(context[i]))
                {
                    return context[i];
                }
            }
            return default(T);
        }

        /// <summary>
        /// Scans from the end, so of several matches the one with the highest index wins; a miss
        /// returns default(T).
        /// </summary>
        public static T FindLast<T>(this List<T> context, Func<T, bool> selector)
        {
            for (int i = context.Count - 1; i >= 0; --i)
            {
                if (selector(context[i]))
                {
                    return context[i];
                }
            }
            return default(T);
        }

        /// <summary>
        /// Fisher-Yates: each slot swaps with a random index from itself to the end, so every
        /// ordering is equally likely. Empty or single-item lists are left unchanged.
        /// </summary>
        public static void Randomize<T>(this List<T> src)
        {
            for (int i = 0; i < src.Count; ++i)
            {
                var temp = src[i];
                int index = UnityEngine.Random.Range(i, src.Count);
                src[i] = src[index];
                src[index] = temp;
            }
        }

        /// <summary>
        /// Same shuffle as the list version, done in place on the array.
        /// </summary>
        public static void Randomize<T>(this T[] src)
        {
            for (int i = 0; i < src.Length; ++i)
            {
                var temp = src[i];
                int index = UnityEngine.Random.Range(i, src.Length);
                src[i] = src[index];
                src[index] = temp;
            }
        }

        /// <summary>
        /// Uses the element's own Equals, so a null element before the match throws; a missing item
        /// returns -1.
        /// </summary>
        public static int IndexOf<T>(this T[] src, T item)
        {
            for (int i = 0; i < src.Length; ++i)
            {
                if (src[i].Equals(item))
                {
                    return i;
                }
            }
            return -1;
        }

        public static T GetRandom<T>(this T[] src)
        {
            return src[UnityEngine.Random.Range(0, src.Length)];
        }

        public static int GetRandomIndex<T>(this T[] src)
        {
            return UnityEngine.Random.Range(0, src.Length);
        }

        public static T GetLast<T>(this T[] src)
        {
            return src[src.Length - 1];
        }

        /// <summary>
        /// Same comparison as IndexOf, reporting only whether a match exists.
        /// </summary>
        public static bool Contains<T>(this T[] src, T item)
        {
            for (int i = 0; i < src.Length; ++i)
            {
                if (src[i].Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public static T FindFirst<T>(this T[] context, Func<T, bool> selector)
        {
            for (int i = 0; i < context.Length; ++i)
            {
                if (selector(context[i]))
                {
                    return context[i];
                }
            }
            return default(T);
        }

        public static T FindLast<T>(this T[] context, Func<T, bool> selector)
        {
            for (int i = context.Length - 1; i >= 0; --i)
            {
                if (selector(context[i]))
                {
                    return context[i];
                }
            }
            return default(T);
        }

        #endregion

        #region Util

        public static void SwitchReference(this object source, ref object target)
        {
            var temp = source;
            source = target;
            target = temp;
        }

        #endregion

        #region EventDelegate

        /// <summary>paramInx is index of parameter</summary>
        public static void SetParameter(this EventDelegate context, int paramInx, UnityEngine.Object val, Type type)
        {
            // Replaces the slot at paramInx in the existing parameters collection with a fresh
            // Parameter, so the index must already be in range.
            var eventParam = new EventDelegate.Parameter();
            eventParam.obj = val;
            eventParam.expectedType = type;
            context.parameters[paramInx] = eventParam;
        }

        /// <summary>paramInx is index of parameter</summary>
        public static void SetParameter(this EventDelegate context, int paramInx, UnityEngine.Object val, string fieldName)
        {
            // Same as the Type overload, but it sets the parameter's field name instead of its
            // expected type.
            var eventParam = new EventDelegate.Parameter();
            eventParam.obj = val;
            eventParam.field = fieldName;
            context.parameters[paramInx] = eventParam;
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace QuaroRio
{
    public static class ListExtensions
    {
        public static T Random<T>(this List<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Shuffles in place (Fisher-Yates).
        /// </summary>
        public static void Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Splits and trims each part, keeping empty parts: " a, ,b" gives "a", "", "b".
        /// </summary>
        public static string[] TrimSplit(this string value, char separator)
        {
            string[] parts = value.Split(separator);
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = parts[i].Trim();
            }
            return parts;
        }

        /// <summary>
        /// 0 when the text is not a whole number; info is logged with the failure.
        /// </summary>
        public static int ToInt(this string value, string info = "")
        {
            int result;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) == false)
            {
                Debug.Log("ToInt: \"" + value + "\" is not a number " + info);
            }
            return result;
        }

        /// <summary>
        /// 0 when the text is not a number; the decimal separator is a point.
        /// </summary>
        public static float ToFloat(this string value)
        {
            float result;
            float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// "RRGGBB" hex, as "6F6F6F"; opaque.
        /// </summary>
        public static Color ToColor(this string value)
        {
            int rgb = int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, 1);
        }
    }
}

/*
 * Parse saved strings with TryParse and return false, 0 or 0f instead of throwing when the text is
 * null or malformed; for example "abc".ToInt() gives 0.
 */
using UnityEngine;
public static class Extension
{
    public static bool ToBool(this string value)
    {
        if (bool.TryParse(value, out bool _value))
        {
            return _value;
        }
        return default;
    }
    public static float ToFloat(this string value)
    {
        if (float.TryParse(value, out float _value))
        {
            return _value;
        }
        return default;
    }
    public static int ToInt(this string value)
    {
        if (int.TryParse(value, out int _value))
        {
            return _value;
        }
        return default;
    }
}

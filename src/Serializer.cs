/*
 * Reads and writes members by name through reflection, so code can reach fields that another type
 * keeps private.
 */
using System.Reflection;

public static class Serializer
{
    /// <summary>
    /// Fields are searched among non-public instance fields only, so a public or unknown field name
    /// yields null and the call throws.
    /// </summary>
    private static BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;

    public static object GetField(string field, object obj)
    {
        return obj.GetType().GetField(field, flags).GetValue(obj);
    }

    public static T GetField<T>(string field, object obj)
    {
        return (T) obj.GetType().GetField(field, flags).GetValue(obj);
    }

    public static object GetProperty(string field, object obj)
    {
        // Uses the default lookup, which finds public properties only.
        return obj.GetType().GetProperty(field).GetValue(obj, null);
    }

    public static void SetField(string field, object value, object obj)
    {
        obj.GetType().GetField(field, flags).SetValue(obj, value);
    }
}

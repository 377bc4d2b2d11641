using System.Reflection;

public class DefensePirateTool
{
    // A field-by-field copy, so that the caller may change what it gets.
    public static T CloneObject<T>(T obj)
    {
        return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj, null);
    }
}

// Stand-in for MiniJSON, the JSON encoder of the Unity community: hands on to System.Text.Json.
public class MiniJSON
{
    public static string jsonEncode(object json)
    {
        return System.Text.Json.JsonSerializer.Serialize(json);
    }
}

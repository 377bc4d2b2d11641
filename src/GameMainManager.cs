public class GameMainManager
{
    // 1xx weapons, 2xx items, 3xx skins, 4xx pets.
    public static int GetIDType(int id)
    {
        return id / 100;
    }
}

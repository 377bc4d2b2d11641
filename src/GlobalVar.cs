/// <summary>
/// Static state that outlives scene loads; each test resets CurStageNum to 0.
/// </summary>
public class GlobalVar
{
    // The stage being played.
    public static int CurStageNum;
}

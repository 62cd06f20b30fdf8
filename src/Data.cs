/// <summary>
/// Carries the exhibit JSON from scene 0 to scene 1: a static instance, so it outlives scene loads.
/// </summary>
public class Data
{
    private static Data instance = new Data();
    public static Data Instance { get { return instance; } }

    public string data;
    public bool isNav;
}

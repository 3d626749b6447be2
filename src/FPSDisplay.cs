/// <summary>
/// The FPS counter overlay's switch.
/// </summary>
public static class FPSDisplay {

    public static bool DEBUG;

}

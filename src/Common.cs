/// <summary>
/// The game's fixed values. The other parts of this class live in the Common.*.cs files.
/// </summary>
public static partial class Common
{
    public static readonly string commonURL = "https://api.game.example/v1/";
    public static readonly string Version = "1.0.0";
    public static readonly string DeviceOS = "and";
    public static readonly string numberFormat = "{0:#,##0}";
    public static readonly string PercentFormat = "{0}%";
}

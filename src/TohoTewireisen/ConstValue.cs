namespace TohoTewireisen
{
    /// <summary>
    /// Declared here; no shown code uses these enums.
    /// </summary>
    public enum YukkuriType
    {
        reimu,
        suireimu,
        marisa,
        dosmarisa,
        matsuba
    };

    public enum Side
    {
        left,
        right
    };

    public enum Move
    {
        straight,
        zigzag
    };
}

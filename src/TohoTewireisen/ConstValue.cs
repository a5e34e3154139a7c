/*
 * Declares the YukkuriType, Side and Move enumerations and their named values.
 */
namespace TohoTewireisen
{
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

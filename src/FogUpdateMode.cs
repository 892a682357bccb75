/// <summary>
/// Which material colours a theme change touches: both, the fog only, or the colour taken from
/// WhiteStrip.
/// </summary>
public enum FogUpdateMode
{
    FogAndColor,
    OnlyFog,
    Invert
}

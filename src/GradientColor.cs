using System;
using UnityEngine;

/// <summary>
/// One colour theme: the main material colour, the fog colour and the strip tint.
/// </summary>
[Serializable]
public class GradientColor
{
    public Color MainColor;
    public Color FogColor;
    public Color WhiteStrip;
}

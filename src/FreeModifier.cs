/*
 * Corner modifier that returns its stored four-corner radius vector unchanged, whatever the image
 * rect.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID ("Free")]
public class FreeModifier : ProceduralImageModifier
	{
	[SerializeField]
	private Vector4 radius;

	public Vector4 Radius { get { return radius; } set { radius = value; } }

	public override Vector4 CalculateRadius (Rect imageRect)
		{
		return radius;
		}
	}

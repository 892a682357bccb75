/*
 * Corner modifier that applies one serialized radius to all four corners, whatever the image
 * rect's size.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID ("Uniform")]
public class UniformModifier : ProceduralImageModifier
	{
	[SerializeField]
	private float radius;

	public float Radius { get { return radius; } set { radius = value; } }

	public override Vector4 CalculateRadius (Rect imageRect)
		{
		float v = radius;
		return new Vector4 (v, v, v, v);
		}
	}

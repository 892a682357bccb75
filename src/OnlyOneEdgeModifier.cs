/*
 * Corner modifier that rounds only the two corners touching one chosen edge, both with the same
 * radius, and leaves the other two corners square.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID ("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier
	{
	public enum ProceduralImageEdge
		{
		Top,
		Bottom,
		Left,
		Right,
		};

	[SerializeField]
	private float radius;

	[SerializeField]
	private ProceduralImageEdge side;

	public float Radius { get { return radius; } set { radius = value; } }
	public ProceduralImageEdge Side { get { return side; } set { side = value; } }

	public override Vector4 CalculateRadius (Rect imageRect)
		{
		// The cases imply the component order top-left, top-right, bottom-right, bottom-left: Top
		// fills x and y, and Right fills y and z. A value outside the four names gives all zeros.
		switch(side)
			{
			case ProceduralImageEdge.Top:
				return new Vector4 (radius, radius, 0, 0);

			case ProceduralImageEdge.Right:
				return new Vector4 (0, radius, radius, 0);

			case ProceduralImageEdge.Bottom:
				return new Vector4 (0, 0, radius, radius);

			case ProceduralImageEdge.Left:
				return new Vector4 (radius, 0, 0, radius);

			default:
				return new Vector4 (0, 0, 0, 0);
			}
		}
	}

/*
 * Recolours one material slot of a MeshRenderer each time MaterialManager raises MaterialUpdated,
 * to which Start subscribes. updateMode picks which shader colours are written.
 */
using UnityEngine;
using System.Collections;

public class MaterialUpdater : MonoBehaviour {

    public MeshRenderer MeshRenderer;
    public int MaterialID;
    public FogUpdateMode updateMode;

    void Start () {
        MaterialManager.Instance.MaterialUpdated += MaterialUpdated;
    }
	
    public void MaterialUpdated(GradientColor colors)
    {
        // StartCoroutine needs an object active in the hierarchy, so others skip the update.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(UpdateMaterial(colors, 4));
        }
    }

	public IEnumerator UpdateMaterial(GradientColor colors, float delay)
    {
        var mat = MeshRenderer.materials[MaterialID];


        while (true)
        {
            // Color.Lerp clamps t to 0..1, so the 4 passed in acts as 1: m and f equal the target
            // colours on the first pass, and the loop ends after one write. OnlyFog writes the fog
            // colour into _Color, and other modes outside the switch write nothing.
            var m = Color.Lerp(mat.color, colors.MainColor, delay);
            var f = Color.Lerp(mat.color, colors.FogColor, delay);

            switch (updateMode)
            {
                case FogUpdateMode.OnlyFog:
                    mat.SetColor("_Color", f);
                    break;
                case FogUpdateMode.FogAndColor:
                    mat.SetColor("_Color", m);
                    mat.SetColor("_FogColor", f);
                    break;
            }

            if (f == colors.FogColor)
                break;

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }
}

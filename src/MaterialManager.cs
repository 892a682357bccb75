/*
 * Cycles scene materials, text and image colours through a list of gradient palettes. Start and
 * Reset read the saved night-mode flag in RefreshMode and recolour text and images. MatUpdate then
 * picks the next palette, or index 22 in night mode, raises MaterialUpdated and starts one fade
 * coroutine per target material. During play, Update calls MatUpdate again each time the run's
 * played seconds reach a multiple of changeInterval. The shared delay field is 0 for the start-up
 * and reset calls, so colours snap, and 0.5 otherwise, so they fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using System;

public class MaterialManager : Singleton<MaterialManager>
{
    public Action<GradientColor> MaterialUpdated;
    [SerializeField]
    public List<GradientColor> colors;
    public List<Material> targetMaterials;
    public List<Material> targetMaterialsFogOnly;
    public List<Material> targetMaterialsInvert;
    public List<TextMesh> TextMeshes;
    public List<TMP_Text> TextMeshesUI;
    public List<Image> Images;
    public float FogStart;
    public float FogEnd;
    public float changeInterval = 10;
    private float delay = 0.5f;

    public GradientColor activeGradientColor;
    private Material startMaterial;
    /// <summary>
    /// Palette index last applied. It starts at -1 before the first MatUpdate, so the first
    /// increment lands on 0. In test mode it only changes through night mode, so the inspector
    /// value stays in use.
    /// </summary>
    public int colorIndex;

    public bool test = false;

    private void Start()
    {
        if (!test)
        {
            colorIndex = -1;
        }

        // Night mode is read first, so a saved night mode shows theme 22 from the first frame.
        RefreshMode(false);
        delay = 0f;
        MatUpdate();
        delay = 0.5f;

    }

    private int lastTime;

    private void Update()
    {
        // Fires once per multiple of changeInterval: with changeInterval 10 it fires at 10, 20 and
        // 30 seconds. The non-zero check skips second 0, and lastTime stops the many frames inside
        // the same second from firing again.
        if (GameManager.Instance.gameState == GameManager.GameState.game
            && DataManager.Instance.secondsPlayedPerRun !=0
            && DataManager.Instance.secondsPlayedPerRun % changeInterval == 0
            && DataManager.Instance.secondsPlayedPerRun !=lastTime
            )
        {
            MatUpdate();
            lastTime = DataManager.Instance.secondsPlayedPerRun;
        }

    }

    public void Reset()
    {
        if (!test)
        {
            colorIndex = -1;
        }
        // Clearing lastTime lets the next run change palette at its first interval. Otherwise, a
        // previous run that ended with lastTime 10 would block the change at second 10 of the new
        // run.
        lastTime = 0;
        delay = 0f;
        RefreshMode();
        delay = 0.5f;
    }

    bool nightMode = false;
    public void RefreshMode(bool matupdate = true)
    {
        nightMode = ObscuredPrefs.GetBool("NightMode", false);

        // Text and images take WhiteStrip from opposite palettes: in night mode, text uses index
        // 22 and images index 0, and by day it is the reverse. colors must therefore hold at least
        // 23 entries.
        if (nightMode) {
            foreach (var textmesh in TextMeshes) {
                textmesh.color = colors[22].WhiteStrip;
            }
            foreach (var image in Images) {
                image.color = colors[0].WhiteStrip;
            }
            foreach (var textmesh in TextMeshesUI) {
                textmesh.color = colors[22].WhiteStrip;
            }
        } else {
            foreach (var textmesh in TextMeshes) {
                textmesh.color = colors[0].WhiteStrip;
            }
            foreach (var image in Images) {
                image.color = colors[22].WhiteStrip;
            }
            foreach (var textmesh in TextMeshesUI) {
                textmesh.color = colors[0].WhiteStrip;
            }
        }

        if (matupdate) {
            MatUpdate();
        }
    }

    private void MatUpdate()
    {
        if (nightMode) {
            colorIndex = 22;
        } else if (!test) {
            // Wraps around the list: with 25 palettes, index 24 goes to 25 % 25 = 0.
            colorIndex++;
            colorIndex %= colors.Count;
        }

        activeGradientColor = colors[colorIndex];
        if (MaterialUpdated != null)
        {
            MaterialUpdated(activeGradientColor);
        }

        // Stops fades still running from the previous change, so two coroutines never write the
        // same material at once.
        StopAllCoroutines();
        foreach (var mat in targetMaterials)
        {            
            StartCoroutine(UpdateMaterial(mat, activeGradientColor, delay,FogUpdateMode.FogAndColor));
        }

        foreach (var mat in targetMaterialsFogOnly)
        {            
            StartCoroutine(UpdateMaterial(mat, activeGradientColor, delay, FogUpdateMode.OnlyFog));
        }

        foreach (var mat in targetMaterialsInvert)
        {
            StartCoroutine(UpdateMaterial(mat, activeGradientColor, delay, FogUpdateMode.Invert));
        }
    }

    IEnumerator UpdateMaterial(Material mat, GradientColor colors, float delay, FogUpdateMode mode)
    {
        var startFogColor = mat.GetColor("_FogColor");

        // With delay 0, the final colours are set in one step and the coroutine ends without
        // yielding.
        if (delay == 0)
        {
            if (mode == FogUpdateMode.FogAndColor)
            {
                mat.SetColor("_Color", colors.MainColor);
                mat.SetColor("_FogColor", colors.FogColor);
            }
            else if (mode == FogUpdateMode.OnlyFog)
            {
                mat.SetColor("_FogColor", colors.FogColor);
            }
            else if (mode == FogUpdateMode.Invert)
            {
                mat.SetColor("_Color", colors.WhiteStrip);
                mat.SetColor("_FogColor", colors.FogColor);
            }
        }
        else
        {
            while (startFogColor != colors.FogColor)
            {
                // Each frame moves the colour a fraction delay*deltaTime of the remaining
                // distance: at delay 0.5 and 60 FPS that is about 0.0083, so colours ease in
                // gradually.
                var m = Color.Lerp(mat.GetColor("_Color"), colors.MainColor, delay * Time.deltaTime);
                var f = Color.Lerp(mat.GetColor("_FogColor"), colors.FogColor, delay * Time.deltaTime);

                if (mode == FogUpdateMode.FogAndColor)
                {
                    mat.SetColor("_Color", m);
                    mat.SetColor("_FogColor", f);
                }
                else if (mode == FogUpdateMode.OnlyFog)
                {
                    mat.SetColor("_FogColor", f);
                }
                else if (mode == FogUpdateMode.Invert)
                {                   
                    // Invert mode fades _Color toward WhiteStrip instead of MainColor, at twice
                    // the rate.
                    m = Color.Lerp(mat.GetColor("_Color"), colors.WhiteStrip, delay * 2 * Time.deltaTime);

                    mat.SetColor("_Color", m);
                    mat.SetColor("_FogColor", f);
                }
                yield return new WaitForEndOfFrame();
            }
        }        
    }
}

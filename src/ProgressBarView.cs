/*
 * Drives a text label and an image fill, set at once or animated from one value to another over
 * animationTime seconds of scaled time, after which a callback runs. A new animation stops the one
 * running, whose callback then never runs; on an inactive object no animation starts and the
 * callback is dropped.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label over a fill bar. Setting the fill directly cancels a running animation.
/// </summary>
public class ProgressBarView : MonoBehaviour
{
    public Text label;
    public Image fill;
    public float animationTime = 1f;

    public void UpdateLabel(string text)
    {
        label.text = text;
    }

    public void UpdateProgress(float progress)
    {
        StopAllCoroutines();
        fill.fillAmount = Mathf.Clamp01(progress);
    }

    public void AnimateProgress(float from, float to, Action onComplete)
    {
        StopAllCoroutines();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Animate(from, to, onComplete));
        }
    }

    IEnumerator Animate(float from, float to, Action onComplete)
    {
        for (float t = 0; t < animationTime; t += Time.deltaTime)
        {
            fill.fillAmount = Mathf.Lerp(from, to, t / animationTime);
            yield return null;
        }
        fill.fillAmount = to;
        if (onComplete != null)
        {
            onComplete();
        }
    }
}

/*
 * Scrolls up to three texture offsets on a renderer's material for a set time. StartEffect picks
 * the material, checks which shader keywords it has, stops any run in progress and starts a
 * coroutine. That coroutine resets the offsets and then moves each present texture every frame by
 * its own speed. The effect can start on enable or from the inspector context menu.
 */
using UnityEngine;
using System.Collections;

public class ZZKZEffect : MonoBehaviour
{
    public new Renderer renderer;
    public float duration = 1;

    public float xSpeed_Main = 1;
    public float ySpeed_Main = 1;

    public float xSpeed_Mask = 1;
    public float ySpeed_Mask = 1;

    public float xSpeed_Effect = 1;
    public float ySpeed_Effect = 1;

    public Vector2 startOffset_Main;
    public Vector2 startOffset_Mask;
    public Vector2 startOffset_Effect;

    public bool playOnEnable = false;

    /// <summary>
    /// When true, offsets change on the shared material, so every renderer using it moves together.
    /// When false, this renderer gets its own material instance.
    /// </summary>
    public bool useSharedMaterial = true;

    Material mat;
    bool hasMainTex;
    bool hasMask;
    bool hasEffectTex;

    void OnEnable()
    {
        if (playOnEnable)
        {
            StartEffect();
        }
    }

    void Init()
    {
        if (useSharedMaterial)
        {
            mat = renderer.sharedMaterial;
        }
        else
        {
            mat = renderer.material;
        }

        // A texture is moved only when its keyword is on the material; for example, MASK enables
        // scrolling of the _Mask offset.
        hasMainTex = System.Array.IndexOf(mat.shaderKeywords, "MAIN_TEX") != -1;
        hasMask = System.Array.IndexOf(mat.shaderKeywords, "MASK") != -1;
        hasEffectTex = System.Array.IndexOf(mat.shaderKeywords, "EFFECT_TEX") != -1;
    }

    [ContextMenu("Play")]
    public void StartEffect()
    {
        Init();
        StopAllCoroutines();
        StartCoroutine(Effect_Co());
    }

    IEnumerator Effect_Co()
    {
        if (hasMainTex)
        {
            mat.SetTextureOffset("_MainTex", startOffset_Main);
        }
        if (hasMask)
        {
            mat.SetTextureOffset("_Mask", startOffset_Mask);
        }
        if (hasEffectTex)
        {
            mat.SetTextureOffset("_EffectTex", startOffset_Effect);
        }

        float t = 0;
        while (t < 1)
        {
            if (hasMainTex)
            {
                Vector2 off = mat.GetTextureOffset("_MainTex");
                off.x += Time.deltaTime * xSpeed_Main;
                off.y += Time.deltaTime * ySpeed_Main;
                mat.SetTextureOffset("_MainTex", off);
            }

            if (hasMask)
            {
                Vector2 off = mat.GetTextureOffset("_Mask");
                off.x += Time.deltaTime * xSpeed_Mask;
                off.y += Time.deltaTime * ySpeed_Mask;
                mat.SetTextureOffset("_Mask", off);
            }

            if (hasEffectTex)
            {
                Vector2 off = mat.GetTextureOffset("_EffectTex");
                off.x += Time.deltaTime * xSpeed_Effect;
                off.y += Time.deltaTime * ySpeed_Effect;
                mat.SetTextureOffset("_EffectTex", off);
            }

            // t reaches 1 after about duration seconds; with duration 2, each frame adds half its
            // delta time. A duration of 0 makes the step infinite, so the loop ends after one
            // frame. A negative duration makes t fall, so the loop never ends.
            t += Time.deltaTime * (1f / duration);

            yield return 0;
        }
    }
}

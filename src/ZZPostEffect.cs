/*
 * Camera image effect that runs up to seven screen effects through one shader material: blur,
 * radial blur, LUT colour correction, simple and screen overlays, tint and bloom. Each frame,
 * OnRenderImage renders blur, radial blur and bloom into smaller temporary textures with their own
 * shader passes and hands those to the material. It also switches one shader keyword per effect,
 * then ends with a single composite blit, or a plain copy when nothing is on. Every effect except
 * the tint needs both its Permit_ and its Enable_ flag. ShowOverlay and ChangeLUTTexture start
 * coroutines that fade the overlay or blend in a new LUT by editing the same fields OnRenderImage
 * reads every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Runs in the editor too, so the effect shows without entering play mode, and it can only sit on
/// an object that has a Camera.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/ZZ Post Effect")]
[RequireComponent(typeof(Camera))]
public class ZZPostEffect : PostEffectsBase
{
    /// <summary>
    /// Picks the pair of bloom blur passes: Standard uses shader passes 5 and 6, Sgx uses passes 7
    /// and 8.
    /// </summary>
    public enum Bloom_BlurType
    {
        Standard = 0,
        Sgx = 1,
    }
    
    /// <summary>
    /// Set by the first component to run Awake; later components leave it pointing at that first
    /// one.
    /// </summary>
    public static ZZPostEffect instance;
    public Camera camera;

    /// <summary>
    /// Permit_ flags are hidden from the Inspector and gate each effect from code, on top of the
    /// Inspector's Enable_ flag.
    /// </summary>
    [HideInInspector] public bool Permit_Blur = true;
    public bool Enable_Blur = true;
    /// <summary>
    /// Zero skips the blur entirely, including its extra pass and temporary texture.
    /// </summary>
    [Range(0, 0.01f)] public float Blur_Intensity;
    [Range(0, 4)] public int Blur_Quality = 2;

    [HideInInspector] public bool Permit_RadialBlur = true;
    public bool Enable_RadialBlur = true;
    /// <summary>
    /// Screen point the radial blur streaks from; SetRadialBlurCenter writes viewport values
    /// clamped to 0..1, though the Inspector range allows -2..2.
    /// </summary>
    [Range(-2, 2)] public float RadialBlur_CenterX;
    [Range(-2, 2)] public float RadialBlur_CenterY;
    [Range(0, 0.2f)] public float RadialBlur_Intensity = 1;
    [Range(0, 1)] public float RadialBlur_Exposure = 1;
    /// <summary>
    /// Runtime multiplier set through SetRadialBlurIntensity; it scales RadialBlur_Intensity before
    /// it reaches the shader.
    /// </summary>
    private float RadialBlur_Intensity_Gameplay = 1;
    public Texture2D RadialBlur_Mask;
    [Range(1, 3)] public int RadialBlur_Quality = 1;
    public bool RadialBlur_Use_Complex_Shader = true;

    
    [HideInInspector] public bool Permit_ColorCorrection = true;
    public bool Enable_ColorCorrection = true;
    /// <summary>
    /// Must be assigned whenever ColorCorrection_Contribution is not zero, because its width and
    /// height are read every frame.
    /// </summary>
    public Texture2D ColorCorrection_LUT;
    [Range(0, 1)] public float ColorCorrection_Contribution;
    /// <summary>
    /// Second LUT mixed over the first by ColorCorrection_Blend_Factor; ChangeLUTTextureCo puts the
    /// incoming LUT here during a transition.
    /// </summary>
    public Texture2D ColorCorrection_LUT_Blend;
    [Range(0, 1)] public float ColorCorrection_Blend_Factor;

    public bool Enable_Color = true;
    /// <summary>
    /// Tint colour; white counts as no tint and leaves the ZZ_COLOR keyword off.
    /// </summary>
    public Color Color;
    
    [HideInInspector] public bool Permit_SimpleOverlay = true;
    public bool Enable_SimpleOverlay = true;
    public Texture2D SimpleOverlay;
    [Range(0, 1)] public float SimpleOverlay_Intensity;
    [Range(0, 1)] public float SimpleOverlay_Opacity;

    [HideInInspector] public bool Permit_ScreenOverlay = true;
    public bool Enable_ScreenOverlay = true;
    public Texture2D ScreenOverlay;

    [HideInInspector] public bool Permit_Bloom = true;
    public bool Enable_Bloom;
    [Range(0, 1.5f)] public float Bloom_Threshold = 0.25f;  //Bloom threshold (contrast threshold).
    [Range(0, 2.5f)] public float Bloom_Intensity = 0.75f;  //Blend Intensity.
    [Range(0.25f, 5.5f)] public float Bloom_BlurSize = 1;   //Size of blur. 
    [Range(1, 4)] public int Bloom_BlurIterations = 1;  //Blur iterations. Larger number means better quality and use more processing power.
    public Bloom_BlurType blurType;
    
    public Shader shader;
    /// <summary>
    /// Created by CheckResources and destroyed in OnDisable; ShowOverlay and ChangeLUTTexture
    /// return early while it is null.
    /// </summary>
    [HideInInspector] public Material material;

    /// <summary>
    /// Because it starts true, every ChangeLUTTextureCo raises interruptChangeLUT and waits a frame
    /// before blending, which stops a blend already running.
    /// </summary>
    private bool isChangingLUT = true;
    /// <summary>
    /// Cached result of CheckResources from OnEnable; while false, OnRenderImage only copies the
    /// source.
    /// </summary>
    private bool canDisplayEffect;

    /// <summary>
    /// Direction of the latest overlay fade; a newer DoOverlayFade overwrites it, which ends the
    /// loop of an older fade going the other way.
    /// </summary>
    private bool isShow;
    private bool interruptChangeLUT;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        camera = GetComponent<Camera>();
    }

    /// <summary>
    /// Creates the material from shader and pushes the overlay, mask and LUT textures to it.
    /// ScreenOverlay and RadialBlur_Mask reach the material only here, so reassigning them at
    /// runtime shows only after the component is re-enabled.
    /// </summary>
    public override bool CheckResources()
    {
        CheckSupport(false);

        material = CheckShaderAndCreateMaterial(shader, material);

        if (material != null)
        {
            material.SetTexture("_SimpleOverlay_Tex", SimpleOverlay);
            material.SetTexture("_ScreenOverlay_Tex", ScreenOverlay);
            material.SetTexture("_RadialBlur_Mask", RadialBlur_Mask);
            material.SetTexture("_ColorCorrection_LUT", ColorCorrection_LUT);
            material.SetTexture("_ColorCorrection_LUT_Blend", ColorCorrection_LUT_Blend);
        }

        if (!isSupported)
        {
            ReportAutoDisable();
        }

        return isSupported;
    }

    void OnEnable()
    {
        // Toggling the component off and on recreates the material and pushes the textures again.
        canDisplayEffect = CheckResources();
    }

    void OnDisable()
    {
        if (material)
        {
            DestroyImmediate(material);
        }
    }

    // Called by the camera to apply the image effect.
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        //if resources don't meet the requirments, blit anyway and return source texture.
        if (!canDisplayEffect)
        {
            Graphics.Blit(source, destination);
            return;
        }

        // Stays true only when every effect below is off; the final step is then a plain copy
        // instead of the composite pass.
        bool noEffectOn = true;
        RenderTexture blurMap = null, radialBlur = null;

        material.mainTexture = source;

        //=============
        // Blur
        //=============

        if (Permit_Blur && Enable_Blur && Blur_Intensity != 0)
        {
            noEffectOn = false;
            material.EnableKeyword("ZZ_BLUR");
            // The divisor is 3 minus Quality times 0.5, so Quality 0 gives a third of the screen,
            // 2 gives half and 4 gives full size; 1920x1080 at Quality 2 becomes 960x540.
            blurMap = RenderTexture.GetTemporary((int)(source.width / (3f - Blur_Quality * 0.5f)), (int)(source.height / (3f - Blur_Quality * 0.5f)), source.depth);
            blurMap.filterMode = FilterMode.Bilinear;
            material.SetFloat("_Blur_Intensity", Blur_Intensity);
            Graphics.Blit(source, blurMap, material, 0);
            material.SetTexture("_Blur_Tex", blurMap);
        }
        else
        {
            material.DisableKeyword("ZZ_BLUR");
        }




        //==============
        // Radial Blur
        //==============

        if (Permit_RadialBlur && Enable_RadialBlur && RadialBlur_Intensity != 0 && RadialBlur_Intensity_Gameplay != 0)
        {
            noEffectOn = false;

            material.EnableKeyword("ZZ_RADIAL_BLUR");
            // The divisor is 4 minus Quality, so Quality 1 renders at a third, 2 at half and 3 at
            // full size.
            radialBlur = RenderTexture.GetTemporary(source.width / (4 - RadialBlur_Quality), source.height / (4 - RadialBlur_Quality), source.depth);
            radialBlur.filterMode = FilterMode.Bilinear;
            material.SetFloat("_RadialBlur_CenterX", RadialBlur_CenterX);
            material.SetFloat("_RadialBlur_CenterY", RadialBlur_CenterY);
            // Final strength is the Inspector value times the gameplay multiplier; for example 0.1
            // times 0.5 gives 0.05.
            material.SetFloat("_RadialBlur_Intensity", RadialBlur_Intensity * RadialBlur_Intensity_Gameplay);
            material.SetFloat("_RadialBlur_Exposure", RadialBlur_Exposure);

            if (RadialBlur_Use_Complex_Shader)
            {
                Graphics.Blit(source, radialBlur, material, 2);
            }
            else
            {
                Graphics.Blit(source, radialBlur, material, 1);
            }

            material.SetTexture("_RadialBlur_Tex", radialBlur);
        }
        else
        {
            material.DisableKeyword("ZZ_RADIAL_BLUR");
        }




        //===============
        // Color Correction
        //===============

        if (Permit_ColorCorrection && Enable_ColorCorrection && ColorCorrection_Contribution != 0)
        {
            noEffectOn = false;

            material.EnableKeyword("ZZ_COLOR_CORRECTION");

            // This check runs every frame, so it also decides the blend keyword while
            // ChangeLUTTextureCo is blending.
            if (ColorCorrection_Blend_Factor > 0 && ColorCorrection_LUT_Blend != null)
            {
                material.EnableKeyword("ZZ_COLOR_CORRECTION_BLEND");
                material.SetFloat("_ColorCorrection_Blend_Factor", ColorCorrection_Blend_Factor);
            }
            else
            {
                material.DisableKeyword("ZZ_COLOR_CORRECTION_BLEND");
            }

            material.SetFloat("_ColorCorrection_Contribution", ColorCorrection_Contribution);
            // Passes 1/width, 1/height and sqrt(width) minus 1; a 256x16 LUT gives (1/256, 1/16,
            // 15).
            material.SetVector("_ColorCorrection_LutParams", new Vector3(1f / ColorCorrection_LUT.width,
                                                       1f / ColorCorrection_LUT.height,
                                                       Mathf.Sqrt(ColorCorrection_LUT.width) - 1));
        }
        else
        {
            material.DisableKeyword("ZZ_COLOR_CORRECTION");
        }




        //===============
        // Simple Overlay
        //===============

        if (Permit_SimpleOverlay && Enable_SimpleOverlay && SimpleOverlay_Intensity != 0 && SimpleOverlay != null)
        {
            // Reached only with a texture and a non-zero intensity, so an overlay faded to zero
            // drops its keyword at once.
            noEffectOn = false;
            material.EnableKeyword("ZZ_SIMPLE_OVERLAY");
            material.SetFloat("_SimpleOverlay_Intensity", SimpleOverlay_Intensity);
            material.SetFloat("_SimpleOverlay_Opacity", SimpleOverlay_Opacity);
        }
        else
        {
            material.DisableKeyword("ZZ_SIMPLE_OVERLAY");
        }





        //===============
        // Screen Overlay
        //===============

        if (Permit_ScreenOverlay && Enable_ScreenOverlay && ScreenOverlay != null)
        {
            // The screen overlay has no intensity; it is on whenever its texture is assigned.
            noEffectOn = false;
            material.EnableKeyword("ZZ_SCREEN_OVERLAY");
        }
        else
        {
            material.DisableKeyword("ZZ_SCREEN_OVERLAY");
        }



        //===============
        // Color
        //===============

        if (Enable_Color && Color != Color.white)
        {
            noEffectOn = false;
            material.EnableKeyword("ZZ_COLOR");
            material.SetColor("_Color", Color);
        }
        else
        {
            material.DisableKeyword("ZZ_COLOR");
        }


        //===============
        //Bloom
        //===============
        RenderTexture bloomMap = null;
        // Bloom has no strength check; while enabled it always costs a downsample plus two blur
        // passes per iteration.
        if (Permit_Bloom && Enable_Bloom)
        {
            noEffectOn = false;
            material.EnableKeyword("ZZ_BLOOM");

            // Fixed factors: the bloom buffer is a quarter of the screen size, so 1920x1080 gives
            // 480x270, and the base spread is half of Bloom_BlurSize.
            float quality = 4;
            float blurSize = 0.5f;

            //Parameter
            material.SetVector("_Bloom_Parameter", new Vector4(Bloom_BlurSize * blurSize, 0, Bloom_Threshold, Bloom_Intensity));

            source.filterMode = FilterMode.Bilinear;
            int rtW = source.width / (int)quality;
            int rtH = source.height / (int)quality;
            bloomMap = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            bloomMap.filterMode = FilterMode.Bilinear;

            //Copy source to the 4x4 smaller texture.
            Graphics.Blit(source, bloomMap, material, 4);

            //for loop generate lower res blur 
            int blurMapper = blurType == Bloom_BlurType.Standard ? 0 : 2;
            for (int i = 0; i < Bloom_BlurIterations; i++)
            {
                // Spread grows by one per iteration; with Bloom_BlurSize 1 the iterations use 0.5,
                // 1.5, 2.5 and so on.
                material.SetVector("_Bloom_Parameter", new Vector4(Bloom_BlurSize * blurSize + i * 1.0f, 0, Bloom_Threshold, Bloom_Intensity));

                //hor blur
                RenderTexture hor = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
                hor.filterMode = FilterMode.Bilinear;
                // Each pass writes a fresh temporary, releases the one it read and keeps the new
                // one, so only one bloom texture is held between passes.
                Graphics.Blit(bloomMap, hor, material, 0 + 5 + blurMapper);
                RenderTexture.ReleaseTemporary(bloomMap);
                bloomMap = hor;

                //ver blur
                var ver = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
                ver.filterMode = FilterMode.Bilinear;
                Graphics.Blit(bloomMap, ver, material, 1 + 5 + blurMapper);
                RenderTexture.ReleaseTemporary(bloomMap);
                bloomMap = ver;
            }

            //export result
            material.SetTexture("_Bloom_Tex", bloomMap);
        }
        else
        {
            material.DisableKeyword("ZZ_BLOOM");
        }
        
        
        //Once you got to here, you will blit once at least.
        if (noEffectOn == false)
        {
            // Pass 3 combines every enabled effect in one blit, using the textures and keywords
            // set above.
            Graphics.Blit(source, destination, material, 3);
        }
        else
        {
            Graphics.Blit(source, destination);
        }

        // bloomMap, blurMap and radialBlur are released only after the final blit because the
        // composite reads them; the active target is cleared before bloomMap goes.
        if (bloomMap != null)
        {
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(bloomMap);
        }
        if (blurMap != null)
            RenderTexture.ReleaseTemporary(blurMap);
        if (radialBlur != null)
            RenderTexture.ReleaseTemporary(radialBlur);
    }


    /// <summary>
    /// Shows overlay.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    /// <param name="fade">If set to <c>true</c> fade in/out.</param>
    /// <param name="speed">Overlay intensity change speed.</param>
    /// <param name="opacity">Opacity.</param>
    /// <param name="overlayTex">Overlay tex.</param>
    public void ShowOverlay(bool show, bool fade, float speed, float opacity = 0.5f, Texture2D overlayTex = null)
    {
        // Opacity is always overwritten, while the texture is replaced only when one is passed, so
        // null keeps the current overlay.
        if (material == null)
        {
            return;
        }

        SimpleOverlay_Opacity = opacity;

        if (overlayTex != null)
        {
            SimpleOverlay = overlayTex;
        }

        material.SetTexture("_SimpleOverlay_Tex", SimpleOverlay);

        //Whether fade in
        if (fade == false)
        {
            Enable_SimpleOverlay = show;
            SimpleOverlay_Intensity = (show == true ? 1 : 0);
        }
        else
        {
            // speed is intensity per second, so speed 2 fades fully in or out in half a second.
            StartCoroutine(DoOverlayFade(show, speed));
        }
    }

    //fade in/fade out
    public IEnumerator DoOverlayFade(bool show, float speed)
    {
        isShow = show;
        // Enabled up front even for a fade-out, so the overlay stays visible until intensity
        // reaches zero.
        Enable_SimpleOverlay = true;

        if (isShow == true)
        {

            while (isShow == true && SimpleOverlay_Intensity < 1)
            {
                // A fade-out cut short still clears the flag when its loop exits, so the fade-in
                // turns it back on each frame.
                if (Enable_SimpleOverlay == false)
                {
                    Enable_SimpleOverlay = true;
                }

                SimpleOverlay_Intensity = Mathf.Clamp01(SimpleOverlay_Intensity + Time.deltaTime * speed);
                yield return 0;
            }

        }
        else
        {
            while (isShow == false && SimpleOverlay_Intensity > 0)
            {
                SimpleOverlay_Intensity = Mathf.Clamp01(SimpleOverlay_Intensity - Time.deltaTime * speed);
                yield return 0;
            }

            Enable_SimpleOverlay = false;
        }
    }


    public void ChangeLUTTexture(Texture2D newTex, float newContribution, float duration)
    {
        if (material == null)
        {
            return;
        }


        // A zero duration swaps the LUT and contribution at once; any other duration goes through
        // ChangeLUTTextureCo.
        if (duration == 0)
        {
            ColorCorrection_LUT = newTex;
            material.SetTexture("_ColorCorrection_LUT", newTex);
            ColorCorrection_Contribution = newContribution;
        }
        else
        {
            StartCoroutine(ChangeLUTTextureCo(newTex, newContribution, duration));
        }
    }

    //change LUT texture
    IEnumerator ChangeLUTTextureCo(Texture2D newTex, float newContribution, float duration)
    {
        //shouldn't change LUT when changing LUT
        if (isChangingLUT == true)
        {
            // Waiting one frame lets a running blend see the flag after its own yield and stop
            // before this one takes over.
            interruptChangeLUT = true;
            yield return 0;
        }

        interruptChangeLUT = false;
        isChangingLUT = true;

        //Enable changing lut
        material.EnableKeyword("ZZ_COLOR_CORRECTION_BLEND");

        float oContrib = ColorCorrection_Contribution;
        ColorCorrection_LUT_Blend = newTex;
        material.SetTexture("_ColorCorrection_LUT_Blend", newTex);

        float t = 0;

        while (t < duration)
        {
            // With oContrib 0.2, newContribution 1 and duration 2, at t = 1 the contribution is
            // 0.6 and the blend factor 0.5.
            ColorCorrection_Contribution = Mathf.Lerp(oContrib, newContribution, t / duration);
            ColorCorrection_Blend_Factor = t / duration;
            material.SetFloat("_ColorCorrection_Blend_Factor", ColorCorrection_Blend_Factor);
            yield return 0;

            //should stop changing
            if (interruptChangeLUT == true)
            {
                // An interrupted blend leaves ColorCorrection_LUT unchanged, and the next blend
                // starts its lerp from the contribution reached here.
                material.DisableKeyword("ZZ_COLOR_CORRECTION_BLEND");
                yield break;
            }

            // Time advances after the check, so the first frame uses a blend factor of 0.
            t += Time.deltaTime;
        }

        //Done, swap lut
        ColorCorrection_LUT = newTex;
        material.SetTexture("_ColorCorrection_LUT", ColorCorrection_LUT);
        ColorCorrection_Contribution = newContribution;

        //No blending
        ColorCorrection_Blend_Factor = 0.0f;
        material.SetFloat("_ColorCorrection_Blend_Factor", ColorCorrection_Blend_Factor);
        material.DisableKeyword("ZZ_COLOR_CORRECTION_BLEND");
    }


    public void SetRadialBlurIntensity(float intensity)
    {
        // Zero turns the radial blur off in OnRenderImage whatever the Inspector settings.
        RadialBlur_Intensity_Gameplay = intensity;
    }
    

    public void SetRadialBlurCenter(Vector3 worldPos)
    {
        if (camera != null)
        {
            // Clamping keeps a point outside the view at the nearest screen edge.
            Vector3 viewPoint = camera.WorldToViewportPoint(worldPos);
            RadialBlur_CenterX = Mathf.Clamp01(viewPoint.x);
            RadialBlur_CenterY = Mathf.Clamp01(viewPoint.y);
        }
    }
}

/*
 * Fades the screen to a colour and back, running a callback either at full cover or after the
 * fade. ScreenFade rejects requests while busy, StartFade sets the busy flag and starts the Fade
 * coroutine, which steps an alpha each frame and has DrawQuad paint a full-screen quad; the flag
 * clears when the coroutine ends.
 */
#define ENABLE_LOG

using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class FadeManager : CSingleton<FadeManager>
{
    private Material m_Material;
    private bool     m_Fading = false;

    public bool Fading
    {
        get
        {
            return m_Fading;
        }
    }

    void Awake()
    {
        // The inline shader uses alpha blending with no depth writes or culling and takes its
        // colour from the vertex colour, so the quad overlays whatever was already rendered.
        m_Material = new Material(
            "Shader \"Plane/No zTest\" {" +
            "SubShader {" +
            "   Pass {" +
            "       Blend SrcAlpha OneMinusSrcAlpha" +
            "       ZWrite Off Cull Off Fog { Mode Off }" +
            "       BindChannels {" +
            "               Bind \"Color\",color }" + "} } }"
        );
    }

    public void ScreenFade(System.Action action, ObscuredBool actionAfterFade, Color color)
    {
        if (Fading)
            return;

        FadeManager.Instance.StartFade(action, actionAfterFade, color);
    }

    private void StartFade(System.Action action, ObscuredBool actionAfterFade, Color color)
    {
        m_Fading = true;
        StartCoroutine(Fade(action, actionAfterFade, color));
    }

    IEnumerator Fade(System.Action action, ObscuredBool actionAfterFade, Color color)
    {
        // Progress uses Time.deltaTime, so at a time scale of 0 t would never advance and the loop
        // would never end.
        Time.timeScale       = 1.0f;
        ObscuredFloat t      = 0.0f;
        
        while (t < 1.0f)
        {
            yield return new WaitForEndOfFrame();
            // Each phase lasts about 2.5 seconds: at 60 fps deltaTime ≈ 0.0167 adds ≈ 0.0067, so
            // it takes roughly 150 frames to go from 0 to 1.
            t = Mathf.Clamp01(t + Time.deltaTime / 2.5f);
            DrawQuad(color, t);
        }

        
        // When true, the screen fades back out and then the action runs; when false, the action
        // runs while the screen is fully covered and the fade-out follows.
        if (actionAfterFade)
        {
            while (t > 0.0f)
            {
                yield return new WaitForEndOfFrame();
                t = Mathf.Clamp01(t - Time.deltaTime / 2.5f);
                DrawQuad(color, t);
            }
            action();
        }
        else
        {
            action();

            while (t > 0.0f)
            {
                yield return new WaitForEndOfFrame();
                t = Mathf.Clamp01(t - Time.deltaTime / 2.5f);
                DrawQuad(color, t);
            }
        }

        m_Fading = false;
    }

    /// <summary>
    /// Waits on real time, so it is unaffected by Time.timeScale.
    /// </summary>
    private IEnumerator WaitForRealSeconds(ObscuredFloat time)
    {
        ObscuredFloat start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

    private void DrawQuad(Color aColor, ObscuredFloat aAlpha)
    {
        aColor.a = aAlpha;
        m_Material.SetPass(0);
        GL.PushMatrix();
        GL.LoadOrtho();
        GL.Begin(GL.QUADS);
        GL.Color(aColor);
        GL.Vertex3(0, 0, -1);
        GL.Vertex3(0, 1, -1);
        GL.Vertex3(1, 1, -1);
        GL.Vertex3(1, 0, -1);
        GL.End();
        GL.PopMatrix();
    }
}

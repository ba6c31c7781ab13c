/*
 * Fades a grid renderer in and out by driving its material's _Alpha over 0.3 seconds. Show and
 * Hide each cancel the running fade before starting their own, and enabling or disabling the
 * object snaps it hidden.
 */
using UnityEngine;
using System.Collections;

public class GridHelper : MonoBehaviour 
{
    public Renderer Target;

    private Material mat;
    private int alphaId;

    private Coroutine currentCoroutine;

    private float switchTime = 0.3f;

    void Awake()
    {
        // Renderer.material gives this renderer its own copy, so the render queue and alpha
        // changes stay off the shared material.
        mat = Target.material;
        mat.renderQueue = 1200;
        alphaId = Shader.PropertyToID("_Alpha");
        
        mat.SetFloat(alphaId, 0);

        var pos = transform.localPosition;
        pos.z = -0.001f;
        transform.localPosition = pos;
    }

    void OnEnable()
    {
        Hide(true);
    }

    public void Show()
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        Target.enabled = true;
        currentCoroutine = StartCoroutine(ShowCoroutine());
    }

    void OnDisable()
    {
        Hide(true);
    }

    //default is false
    //if true the state is set at once, without fading
    public void Hide(bool force = false)
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        if (force)
        {
            mat.SetFloat(alphaId, 0);
            currentCoroutine = null;
            Target.enabled = false;
            return;
        }

        currentCoroutine = StartCoroutine(HideCoroutine());
    }

    private IEnumerator ShowCoroutine()
    {
        // Waiting a frame and then reading the current alpha lets a fade reverse from wherever the
        // cancelled one stopped; hiding from 0.5 takes about 0.15 seconds.
        yield return null;
        
        var alpha = mat.GetFloat(alphaId);

        while (alpha < 1)
        {
            alpha += Time.deltaTime / switchTime;
            mat.SetFloat(alphaId, alpha);
            yield return null;
        }

        // The loop can step past 1, so the final value is set exactly.
        mat.SetFloat(alphaId, 1);
    }

    private IEnumerator HideCoroutine()
    {
        yield return null;

        var alpha = mat.GetFloat(alphaId);

        while (alpha > 0)
        {
            alpha -= Time.deltaTime / switchTime ;
            mat.SetFloat(alphaId, alpha);
            yield return null;
        }

        // Set exactly like the fade-in; the renderer is switched off only once fully transparent.
        mat.SetFloat(alphaId, 0);
        Target.enabled = false;
    }
}

/*
 * Pauses and resumes child particle systems, both globally through the static Toggle and per
 * object according to whether any child SpriteRenderer is visible. Init must be called to gather
 * the children and join the static list. Without it, Update does nothing and Toggle never reaches
 * the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemHelper : MonoBehaviour
{
    ParticleSystem[] particleSystems;
    Renderer[] checkRenderersVisibility;
    bool particlesEnabled = true;



    static readonly List<ParticleSystemHelper> _helpers = new List<ParticleSystemHelper>();
    static bool _allowPlay = true;

    public static void Toggle(bool play)
    {
        _allowPlay = play;
        for (int i = 0; i < _helpers.Count; i++)
        {
            var helper = _helpers[i];
            // When play is allowed again, helpers with sprite renderers are skipped here and left
            // to Update's visibility check; pausing applies to every registered helper.
            if (_allowPlay && helper.checkRenderersVisibility.Length != 0)
                continue;

            helper.particlesEnabled = _allowPlay;
            for (int n = 0; n < helper.particleSystems.Length; n++)
            {
                if (_allowPlay)
                    helper.particleSystems[n].Play();
                else
                    helper.particleSystems[n].Pause();
            }

        }
    }

    public void Init(bool spriteRequired = true)
    {
        particleSystems = this.GetComponentsInChildren<ParticleSystem>(true);
        checkRenderersVisibility = this.GetComponentsInChildren<SpriteRenderer>(true);
        // A helper with no particle systems, or with no sprites when sprites are required, removes
        // itself and is never registered.
        if (particleSystems.Length == 0 || (spriteRequired && checkRenderersVisibility.Length == 0))
        {
            Destroy(this);
            return;
        }

        for (int i = 0; i < particleSystems.Length; ++i)
        {
            var ps = particleSystems[i];
            if (!ps)
                continue;
            var renderer = ps.GetComponent<Renderer>();
            if (!renderer)
                continue;

            renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderer.receiveShadows = false;
        }
        _helpers.Add(this);
    }

    void OnDestroy()
    {
        _helpers.Remove(this);
    }

    void Update()
    {
        if (!_allowPlay)
            return;
        if (particleSystems == null || checkRenderersVisibility == null)
            return;
        if (checkRenderersVisibility.Length == 0)
            return;

        // isVisible starts as the current state and flips if a visible sprite is found, so it ends
        // true only when visibility and state differ. A playing helper with nothing visible
        // pauses, and a paused helper with something visible plays.
        bool isVisible = particlesEnabled;
        for (int i = 0; i < checkRenderersVisibility.Length; i++)
        {
            var r = checkRenderersVisibility[i];
            if (r == null)
                continue;
            if (!r.isVisible)
                continue;
            isVisible = !isVisible;
            break;
        }
        if (!isVisible)
            return;
        for (int i = 0; i < particleSystems.Length; ++i)
        {
            if (particlesEnabled)
                particleSystems[i].Pause();
            else
                particleSystems[i].Play();
        }
        particlesEnabled = !particlesEnabled;
    }

}

/*
 * Tints both particle systems one color; PlaySplat runs the splat for fifteen seconds, then pauses
 * it so its particles freeze in place.
 */
using System.Collections;
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

public class FinalSplatHandler : RGMonoBehaviour
{
    [SerializeField]
    private ParticleSystem splatParticle;

    [SerializeField]
    private ParticleSystem trailParticle;

    public void SetColor(Color color)
    {
        // The main module is a struct, but setting its properties writes through to the particle
        // system.
        var main = splatParticle.main;
        main.startColor = color;
        var trailMain = trailParticle.main;
        trailMain.startColor = color;
    }

    public void PlaySplat()
    {
        StartCoroutine(SplatPlayRoutine());
    }

    IEnumerator SplatPlayRoutine()
    {
        splatParticle.Play();
        yield return new WaitForSeconds(15);
        splatParticle.Pause();
    }
}

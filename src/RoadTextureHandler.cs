/*
 * Controls the road's look through two shared materials. SetRoadPattern swaps their main textures
 * to a RoadPattern's images, and Update pulses the end-road material's emission every frame.
 * Because materials are assets shared by every renderer using them, one call restyles all road
 * parts at once.
 */
using UnityEngine;
using System.Collections.Generic;
using GarnoNo;

#pragma warning disable 0649
public class RoadTextureHandler : RGMonoBehaviour
{
    [SerializeField]
    private Material roadMaterial;
    [SerializeField]
    private Material endRoadMaterial;

    List<RoadPattern> roadPatterns { get { return MonoSingleton<MarketManager>.Instance.RoadPatternMarketList; } }

    private void Update()
    {
        HandleEndRoadEmission();    
    }

    #region End Road
    private void HandleEndRoadEmission()
    {
        // PingPong over 0.6 seconds makes v run from 0 to 0.6 and back, so val peaks at 0.9, not
        // 1.5.
        float v = Mathf.PingPong(Time.time, 0.6F);
        float val = Mathf.Lerp(0f, 1.5f, v);
        Color c = endRoadMaterial.color;
        endRoadMaterial.SetColor("_EmissionColor", c * val); 
    }
    #endregion

    public void SetRoadPattern(RoadPattern pattern)
    {
        if (pattern != null)
        {
            roadMaterial.mainTexture = pattern.RoadTexture;
            endRoadMaterial.mainTexture = pattern.EndRoadTexture;
        }
        else
        {
            // A null pattern leaves both textures as they were.
            Debug.LogError("Null road pattern recieved...");
        }
    }
}

/*
 * Drives the in-game height and nut counters. Other code pushes values in through SetHeight and
 * SetNuts. SetHeight asks levelControlScript for the unit on each call. SetNuts switches a blink
 * state, which Update plays out by toggling the alpha of the nut text and label materials.
 */
using System;
using UnityEngine;
[Serializable]
public class _onScreenGUI_Behavior : MonoBehaviour
{
    public GUIText guiHeightText;
    public GUIText guiNutsText;
    public GUIText guiNutsLabel;
    public _levelControl_Script levelControlScript;
    private float metersToFeet = 3.28084f;
    private bool flashNuts = false;
    private int heightValue = 0;
    private int oldHeightValue = 0;
    private int tempHeightValue = 0;
    private float heightChangeStartTime = 0f;
    private float heightChangeDuration = 0.35f;
    private int nutsValue = 0;
    public virtual void Start()
    {
        heightValue = 0;
        oldHeightValue = 0;
        heightChangeStartTime = 0f;
    }
    public virtual void Update()
    {
        if (flashNuts) {
            // Time.time * 10 cycles through 0 to 3 every 0.3 s, so the count and its label are
            // hidden for the first 0.1 s of each cycle and shown for the remaining 0.2 s.
            if ((((Time.time * 10) % 3) < 1)) {
                Color nutsTextColor = guiNutsText.material.color;
                nutsTextColor.a = 0;
                guiNutsText.material.color = nutsTextColor;
                Color nutsLabelColor = guiNutsLabel.material.color;
                nutsLabelColor.a = 0;
                guiNutsLabel.material.color = nutsLabelColor;
            }
            else {
                Color nutsTextColor = guiNutsText.material.color;
                nutsTextColor.a = 1;
                guiNutsText.material.color = nutsTextColor;
                Color nutsLabelColor = guiNutsLabel.material.color;
                nutsLabelColor.a = 1;
                guiNutsLabel.material.color = nutsLabelColor;
            }
        }
    }
    /// <summary>
    /// Takes a height in meters and rounds after any conversion; e.g. 12.6 shows as "13m", or in
    /// feet 12.6 × 3.28084 ≈ 41.34, shown as "41ft".
    /// </summary>
    public virtual void SetHeight(float newHeight)
    {
        if (levelControlScript.IsMetric()) {
            heightValue = Mathf.RoundToInt(newHeight);
            guiHeightText.text = (heightValue + "m");
        }
        else {
            heightValue = Mathf.RoundToInt(newHeight * metersToFeet);
            guiHeightText.text = (heightValue + "ft");
        }
    }
    public virtual void SetNuts(int numNuts)
    {
        nutsValue = numNuts;
        guiNutsText.text = (string.Empty + nutsValue);
        // A positive count stops the blinking and forces both materials fully opaque, because
        // Update may have left them at alpha 0; zero or less starts the blink.
        if (nutsValue > 0) {
            flashNuts = false;
            Color nutsTextColor = guiNutsText.material.color;
            nutsTextColor.a = 1;
            guiNutsText.material.color = nutsTextColor;
            Color nutsLabelColor = guiNutsLabel.material.color;
            nutsLabelColor.a = 1;
            guiNutsLabel.material.color = nutsLabelColor;
        }
        else {
            flashNuts = true;
        }
    }
}

/*
 * Holds the per-resolution replacement atlas names for one reference atlas; Apply loads the name
 * at an index and sets the reference atlas to use it.
 */
using UnityEngine;

[System.Serializable]
public class ResolutionSettings
{
    public UIAtlas ReferenceAtlas;
    public UIAtlas ReplacementAtlas;
    public string[] ResolutionAtlases;

    public void Apply(int index)
    {
        // An index past the end leaves the current replacement unchanged.
        if (index >= ResolutionAtlases.Length) return;
        ReplacementAtlas = ResolutionSwitchController.Load(ResolutionAtlases[index]);
        Debug.Log("Setting atlas [" + ReferenceAtlas.gameObject.name + "] replacement to " + ResolutionAtlases[index]);
        ReferenceAtlas.replacement = ReplacementAtlas;
        // The global pixel size follows the most recently applied atlas.
        ResolutionSwitchController.PixelSize = ReplacementAtlas.pixelSize;
    }
}

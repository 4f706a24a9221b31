/*
 * Replaces a UITexture's texture with one loaded by name through ResolutionSwitchController at
 * Awake, and offers editor context-menu actions to capture or clear that name.
 */
using UnityEngine;

public class TextureResolutionSwitchController : MonoBehaviour
{
    public UITexture Texture;
    public string TextureName;

    [ContextMenu("Update")]
    void Awake()
    {
        Texture.mainTexture = ResolutionSwitchController.LoadTexture(TextureName);
    }

    [ContextMenu("Update Texture Name")]
    void UpdateTextureName()
    {
        Texture = GetComponent<UITexture>();
        if(Texture.mainTexture != null)
        {
            // The current texture's name is recorded before the reload, so Awake can load the same
            // name again later.
            TextureName = Texture.mainTexture.name;
            Texture.mainTexture = ResolutionSwitchController.LoadTexture(TextureName);
        }
    }

    [ContextMenu("Unset Texture")]
    void UnsetTexture()
    {
        Texture = GetComponent<UITexture>();
        Texture.mainTexture = null;
    }
}

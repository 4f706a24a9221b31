/*
 * Plays on Source the first item in Items whose Name matches and returns the clip length, or logs
 * a warning and returns 0.
 */
using UnityEngine;

public class SoundPack : MonoBehaviour 
{
	public AudioSource Source;
	public SoundItem[] Items;

    public float Play(string name)
    {
        foreach (SoundItem effect in Items)
        {
            if (effect.Name == name)
            {
                Source.PlayOneShot(effect.Clip);
                return effect.Clip.length;
            }
        }

        Debug.LogWarning("Effect not found");
        return 0;
    }
}

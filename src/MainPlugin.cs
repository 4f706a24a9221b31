/*
 * Base classes for full screens and popup windows: both fill Name from the GameObject name in Init
 * when it is empty and show or hide by activating their GameObject, and screens also toggle their
 * DependentObjects.
 */
using UnityEngine;


public class BaseScreen : MonoBehaviour
{
    public string Name;
	public BaseScreen HardBackScreen;
	public GameObject[] DependentObjects;
    public virtual void Init()
    {
        if (string.IsNullOrEmpty(Name))
            Name = gameObject.name;
    }

    public virtual void Show()
    {
		// Every screen starts at normal speed, whatever a tutorial hint stopped before.
		Time.timeScale = 1;
    	gameObject.SetActive(true);
		foreach(var go in DependentObjects)
			go.SetActive(true);
    }

    public virtual void Hide()
    {
    	gameObject.SetActive(false);
		foreach(var go in DependentObjects)
			go.SetActive(false);
    }

	/// <summary>
	/// Returns true when HardBackScreen is set and has been passed to UI.ShowScreen, and false so
	/// the caller can handle the back action itself.
	/// </summary>
	public virtual bool OnBack()
	{
		if(HardBackScreen != null)
		{
			UI.ShowScreen(HardBackScreen);
			return true;
		}
		return false;
	}
}

public class BaseWindow : MonoBehaviour
{
	public string Name;
	public virtual void Init()
	{
		if(string.IsNullOrEmpty(Name))
			Name = gameObject.name;
	}
	
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}
	
	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

}

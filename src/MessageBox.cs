/*
 * Holds a message box window whose concrete subclass fills in caption, body and icon, plus a
 * component that picks a resolution folder for GUI assets. Show configures the window returned by
 * UI.ShowWindow, chooses the visible buttons, stores the callbacks and lays out the button grid
 * again; the button events run the stored callback and then hide the window. The resolution
 * controller picks an index in Awake that the static loaders then use as a Resources path prefix.
 */
using System;
using UnityEngine;

public abstract class MessageBox : BaseWindow
{
	public AUIGrid ButtonGrid;
	public GameObject ButtonAccept;
	public GameObject ButtonCancel;
	public GameObject ButtonPurchase;

	public void EventAccept()
	{
		if(_onAccept != null) _onAccept ();
		Hide();
	}
	public void EventCancel()
	{
		if(_onCancel != null) _onCancel ();
		Hide();
	}

    public static void Show(string caption, string body, Action onAccept = null, Action onCancel = null,bool purchase = false)
	{
        Show(caption, body, -1, onAccept, onCancel,purchase);
	}

    public static void Show(string caption, string body, int icon, Action onAccept = null, Action onCancel = null, bool purchase = false)
	{
		MessageBox messageBox = UI.ShowWindow<MessageBox>("MessageBox",false);
		
		if(messageBox != null)
		{
		    messageBox.SetValue(caption, body, icon);

            // With an accept callback, purchase swaps the Accept button for the Purchase button;
            // without one, Accept is always shown. Cancel appears for a cancel callback or for any
            // purchase box.
            if (onAccept != null)
            {
                messageBox.ButtonAccept.SetActive(!purchase);
                messageBox.ButtonPurchase.SetActive(purchase);
            }
		    else
            {
                messageBox.ButtonAccept.SetActive(true);
                messageBox.ButtonPurchase.SetActive(false);
            }

            messageBox.ButtonCancel.SetActive(onCancel != null ||purchase);
			messageBox._onAccept = onAccept;
			messageBox._onCancel = onCancel;
			// Layout runs again after the buttons are toggled, so a grid that hides inactive
			// children places only the buttons now visible.
			messageBox.ButtonGrid.Reposition();
		}
	}

	private Action _onAccept;
	private Action _onCancel;

	protected abstract void SetValue(string caption, string body, int icon);
}

public class ResolutionSwitchController : MonoBehaviour
{
	[Header("Resolution settings")]
	public int[] ResolutionHeights;
	public string[] ResolutionPath;
	public static int ResolutionIndex = 1;
	public static float PixelSize = 1;
	
	[Header("Atlas settings")]
	public ResolutionSettings[] Settings;
	
	public UILabel DebugLabel;
	
	[Header("Debug options")]
	public bool disableInEditor = true;
	
	private static string _resolutionPath = "GUI/SD/";
	
	void Awake ()
	{
		int screenHeight = Screen.height;
		ResolutionIndex = ResolutionHeights.Length - 1;
		
		// Picks the first height that is not below the screen height, falling back to the last
		// entry: heights 480, 768 and 1536 with a 1080 screen give index 2.
		for (int i = 0; i < ResolutionHeights.Length; i++)
		{
			if (screenHeight <= ResolutionHeights[i])
			{
			    ResolutionIndex = i;
				break;
			}
		}
		
		_resolutionPath = ResolutionPath[ResolutionIndex] + "/";
		
		Debug.Log("Set resolution to " + ResolutionPath[ResolutionIndex]);
		
		if (DebugLabel != null)
		{
			DebugLabel.text = "Resolution: " + ResolutionPath[ResolutionIndex];
		}
		
		if ((disableInEditor && Application.isEditor) || !Application.isPlaying)
		{
			return;
		}
		
		ApplyResolutionIndex();
	}

	private void ApplyResolutionIndex()
	{
	    foreach (ResolutionSettings t in Settings)
	    {
	        t.Apply(ResolutionIndex);
	    }
	}
	
	public static UIAtlas Load(string path)
	{
		return Resources.Load(_resolutionPath + path, typeof(UIAtlas)) as UIAtlas;
	}
	
	public static Texture2D LoadTexture(string path)
	{
		return Resources.Load(_resolutionPath + "Textures/" + path, typeof(Texture2D)) as Texture2D;
	}

}

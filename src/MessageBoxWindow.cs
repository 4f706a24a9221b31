using UnityEngine;

/// <summary>
/// The window that UI.ShowWindow finds for "MessageBox": caption and body in labels, one icon.
/// </summary>
public class MessageBoxWindow : MessageBox
{
	public UILabel Caption;
	public UILabel Body;
	// Shown by index; -1 shows none.
	public GameObject[] Icons;

	protected override void SetValue(string caption, string body, int icon)
	{
		Caption.text = caption;
		Body.text = body;
		for (int i = 0; i < Icons.Length; i++)
			Icons[i].SetActive(i == icon);
	}
}

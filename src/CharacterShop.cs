/*
 * Builds the character shop list at start, one pooled item per character name. OnBack returns to
 * the single-player or multiplayer screen based on IsSingle, which those screens set when shown.
 */
using UnityEngine;

public class CharacterShop : MonoBehaviour
{
	public static bool IsSingle;

	public GameObjectPull Items;
	public UIGrid Grid;

	public Battle Battle;

	public void Start()
	{
		for (var i = 0; i < Game.Data.Characters.Names.Length; i++)
		{
			var item = Items.GetAndActive();
			var script = item.GetComponent<CharacterShopItem>();

			script.Caption.text = Game.Data.Characters.Names[i].ToUpper();
			script.Icon.mainTexture = Game.Data.Characters.Ico(i);
			script.Icon.MakePixelPerfect();

			// When the pixel size differs from 1, icons are scaled by it after MakePixelPerfect.
			if (ResolutionSwitchController.PixelSize != 1)
			{
				script.Icon.transform.localScale = new Vector3(ResolutionSwitchController.PixelSize, ResolutionSwitchController.PixelSize, ResolutionSwitchController.PixelSize);
			}

			script.Character = Game.Data.Characters.Names[i];
			
			// The user's current character is shown checked with no buttons. It becomes the shared
			// selection that a later item click clears.
			if (Game.Data.Characters.Names[i] == Game.Data.User.Character)
			{
				script.Available = true;
				script.Checked.SetActive(true);
				script.ButtonSelect.SetActive(false);
				script.ButtonBuy.SetActive(false);
				CharacterShopItem.Selected = script;
				
				continue;
			}
			
			script.Checked.SetActive(false);
			script.ButtonBuy.SetActive(false);
			// The select button is shown first, and then the Available setter chooses between the
			// select and buy buttons.
			script.ButtonSelect.SetActive(true);

			script.Available = Game.Data.Characters.IsAvailable(i);
		}

		// Runs once, after every item is active, so the grid lays them all out together.
		Grid.Reposition();
	}

	public void OnBack()
	{
		if (IsSingle)
		{
			UI.ShowScreen("SinglePlayScreen");
		}
		else
		{
			UI.ShowScreen("MultyPlayScreen");
		}
	}
}

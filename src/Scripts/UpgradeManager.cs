/*
 * Holds upgrade levels for outfits and bows as int arrays stored through PlayerPrefsX. Start loads
 * them and pads them with zeros up to the sizes of GameController's catalogues. Upgrades raise a
 * level and save it, and a bow upgrade also spends pieces and removes matching entries from
 * UIManager's bowUnlockeds list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour {

	public static UpgradeManager instance;

	public int[] outfitLevel;
	public int[] bowLevel;
	public int[] bowPiece;

	void Awake()
	{
		// Only the first instance becomes the shared one.
		if (instance == null)
		{
			instance = this;
		}
	}
	
	
	void Start () 
	{
		// Piece counts start at zero here and are not loaded from storage.
		bowPiece = new int[GameController.instance.bows.Length];
		outfitLevel =PlayerPrefsX.GetIntArray("OutfitLevel");
		if (outfitLevel.Length < GameController.instance.outfitOfPlayers.Length)
		{
			System.Array.Resize(ref outfitLevel, GameController.instance.outfitOfPlayers.Length);
			PlayerPrefsX.SetIntArray("OutfitLevel", outfitLevel);
		}
		bowLevel = PlayerPrefsX.GetIntArray("BowLevel");
		if (bowLevel.Length < GameController.instance.bows.Length)
		{
			System.Array.Resize(ref bowLevel, GameController.instance.bows.Length);
			PlayerPrefsX.SetIntArray("BowLevel", bowLevel);
		}
	}
	
    public void UpgradeBow(int ID)
    {
        // The cost is (level + 1) × 3, so level 0 costs 3 pieces and level 2 costs 9.
        int temp = (bowLevel[ID] + 1) * 3;
        bowPiece[ID] -= temp;
        bowLevel[ID]++;
        PlayerPrefsX.SetIntArray("BowLevel", bowLevel);
        List<int> indexUnlockBow = new System.Collections.Generic.List<int>();
        // Collects indices of up to cost entries equal to ID, then removes them from the last
        // index down, so earlier removals don't shift indices still to be removed.
        for (int i = 0; i < UIManager.instance.bowUnlockeds.Count; i++)
        {
            if (temp == 0)
            {
                break;
            }
            if (UIManager.instance.bowUnlockeds[i] == ID)
            {
                indexUnlockBow.Add(i);
                --temp;
            }
        }
        for(int i = indexUnlockBow.Count; i > 0; i--)
        {
            UIManager.instance.bowUnlockeds.RemoveAt(indexUnlockBow[i - 1]);
        }
        PlayerPrefsX.SetIntArray("BowUnlocked", UIManager.instance.bowUnlockeds.ToArray());
    }

    public void UpgradeOutfit(int ID)
    {
        // The level is not capped here.
        outfitLevel[ID]++;
		PlayerPrefsX.SetIntArray("OutfitLevel", outfitLevel);
    }
}

/*
 * Loads one background material and sprite per ShopScript.unlockPrice entry from Resources and
 * hands out random materials from them. GetAllSkins must run before Animate or Randomizer, which
 * read the lists it fills; Start reads the saved active background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour 
{
	#region Variables

	public List<Material> allSkinMaterials;
	public List<string> allSkinNames;

	public List<Material> allSkinLockedMaterials;
	public List<Sprite> allSkinSprites;


	private int lastMaterialNumber;
	public int activeSkin; // the skin that is currently active

	public int startWithSkin = 0;

	public static SkinManager instance;

	#endregion

	#region Default Methods
	void Awake()
	{
		instance = this;
	}

	public void GetAllSkins ()
	{
		allSkinLockedMaterials = new List<Material> ();
		allSkinSprites = new List<Sprite> ();
		allSkinMaterials = new List<Material> ();
		allSkinNames = new List<string> ();

		for(int i = 0; i<ShopScript.instance.unlockPrice.Length; i++)
		{
			allSkinLockedMaterials.Add(Resources.LoadAll<Material> ("Backgrounds/"+i.ToString ())[0]);
			allSkinSprites.Add(Resources.LoadAll<Sprite> ("Backgrounds/"+i.ToString ())[0]);
			allSkinMaterials.Add(Resources.LoadAll<Material> ("Backgrounds/"+i.ToString ())[0]);
			// Names are the price values as text.
			allSkinNames.Add (ShopScript.instance.unlockPrice[i].ToString());
		}
	}

	void Start()
	{
		activeSkin = PlayerPrefs.GetInt("ActiveBackground");
	}
	#endregion

	#region Skin Material Methods
	/// <summary>
	/// Integer Random.Range excludes the maximum, so indices run from 1 to Count - 1 and 0 is never
	/// picked. A repeat of the previous pick is rerolled, and since lastMaterialNumber starts at 0,
	/// the first call never rerolls.
	/// </summary>
	public Material Animate()
	{
		int materialNumber = Random.Range (1, allSkinMaterials.Count);

		while(lastMaterialNumber == materialNumber)
		{

			materialNumber = Random.Range (1, allSkinMaterials.Count);
		}
		lastMaterialNumber = materialNumber;

		return allSkinMaterials [materialNumber];
	}

	/// <summary>
	/// Assigns random locked materials until the image no longer uses its default material; an
	/// image with a custom material is left alone.
	/// </summary>
	public void Randomizer(Image inputImage)
	{
		while(inputImage.material == inputImage.defaultMaterial)
		{
			inputImage.material = allSkinLockedMaterials [Random.Range (0, allSkinLockedMaterials.Count)];
		}
	}
	#endregion Skin Material Methods
}

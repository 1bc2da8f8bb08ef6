/*
 * Asset holding an interstitial's store ids, a click flag and one sprite for each system language.
 */
using System;
using UnityEngine;
[CreateAssetMenu (fileName = "AdInterstitial", menuName = "Ads/Interstitial")]
public class AdInterstitial : ScriptableObject
{
	public string analyticsName;
	public int id;
	public string iOSStoreId, androidStoreID;
	public bool adClicked;

	public AdSpritesLanguage[] ad;
	[Serializable] public class AdSpritesLanguage 
	{
		public Sprite sprite;
		public SystemLanguage language;
	}
}

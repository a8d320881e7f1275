/*
 * Maps in-app item IDs of the form prefix + kind + "." + index to products, display names and
 * upgrade data. The producstData getter builds one dictionary on first read from the LThemeBuilder
 * theme lists plus the single ads-free product, and later reads return that same dictionary. The
 * Is* checks test substrings of an ID, and itemIndex reads the number after its last dot, so
 * itemDetail and the prefix helpers work from the ID string alone. InAppProduct holds one entry,
 * and its customTitle falls back to itemDetail when no title was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public static class InAppCons {
	/// <summary>
	/// Null until the producstData getter first runs BuildProductsInfo; it is filled once and then
	/// reused.
	/// </summary>
	private static Dictionary<string, InAppProduct> _producstData;

	public static string PID_DECKBACK(int themeIndex){
		// InAppIDPrefix returns an empty string, so themeIndex 3 gives "back.3".
		return InAppIDPrefix()+"back."+themeIndex;
	}

	public static string PID_DECKFRONT(int themeIndex){
		return InAppIDPrefix()+"front."+themeIndex;
	}

	public static string PID_BASETHEME(int themeIndex){
		return InAppIDPrefix()+"basetheme."+themeIndex;
	}

	/// <summary>
	/// Base theme is tested before deck front, so an ID containing both markers gets "tb". Deck
	/// backs, the ads-free ID and null or empty input give null.
	/// </summary>
	public static string ItemUpgradeStoragePrefix(string itemStr){
		if (!string.IsNullOrEmpty(itemStr)){
			if (IsBaseTheme(itemStr)){
				return "tb";	
			}else if (IsDeckFront(itemStr)){
				return "td";
			}else{
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the marker with its trailing dot, using the same order of checks and the same null
	/// cases as ItemUpgradeStoragePrefix.
	/// </summary>
	public static string ItemCleanPrefix(string itemStr){
		if (!string.IsNullOrEmpty(itemStr)){
			if (IsBaseTheme(itemStr)){
				return "basetheme.";	
			}else if (IsDeckFront(itemStr)){
				return "front.";
			}else{
				return null;
			}
		}
		return null;
	}

	public static bool IsBaseTheme(string itemStr){
		// This is a substring match anywhere in the ID, so "x.basetheme.2" also counts.
		if (!string.IsNullOrEmpty(itemStr) && itemStr.Contains("basetheme.")){
			return true;
		}else{
			return false;
		}
	}

	public static bool IsDeckFront(string itemStr){
		if (!string.IsNullOrEmpty(itemStr) && itemStr.Contains("front.")){
			return true;
		}else{
			return false;
		}
	}

	public static bool IsDeckBack(string itemStr){
		if (!string.IsNullOrEmpty(itemStr) && itemStr.Contains("back.")){
			return true;
		}else{
			return false;
		}
	}

	public static Dictionary<string, InAppProduct> producstData{
		get{
			if (_producstData == null){
				BuildProductsInfo();
			}
			return _producstData;
		}
	}

	private static void BuildProductsInfo()
	{
		// Dictionary.Add throws if two entries share an ID, so no theme list may repeat an index.
		_producstData = new Dictionary<string, InAppProduct>();
		_producstData.Add(PID_ADS_FREE(), new InAppProduct(PID_ADS_FREE(), ProductType.NonConsumable, InAppProduct.Category.ADSFREE));

		foreach(int themeInd in LThemeBuilder.thsCardsFront){
			InAppProduct latProd = new InAppProduct(PID_DECKFRONT(themeInd), ProductType.NonConsumable, InAppProduct.Category.CARDSFRONT);
			// Index 0 and every index in the free list stay in the catalogue but are marked as not
			// bought with money. The same rule repeats below for base themes and backs.
			if (themeInd == 0 || LThemeBuilder.FreeDeckFront().Contains(themeInd)){
				latProd.IsCashPurchase = false;
			}
			_producstData.Add(PID_DECKFRONT(themeInd), latProd);
		}

		foreach(int themeInd in LThemeBuilder.thsBGColors){
			InAppProduct latProd = new InAppProduct(PID_BASETHEME(themeInd), ProductType.NonConsumable, InAppProduct.Category.BASETHEME);
			if (themeInd == 0 || LThemeBuilder.FreeBaseThemes().Contains(themeInd)){
				latProd.IsCashPurchase = false;
			}
			_producstData.Add(PID_BASETHEME(themeInd), latProd);
		}

		foreach(int themeInd in LThemeBuilder.thsCardsBack){
			InAppProduct latProd = new InAppProduct(PID_DECKBACK(themeInd), ProductType.NonConsumable, InAppProduct.Category.CARDSBACK);
			if (themeInd == 0 || LThemeBuilder.FreeDeckBack().Contains(themeInd)){
				latProd.IsCashPurchase = false;
			}
			_producstData.Add(PID_DECKBACK(themeInd), latProd);
		}
	}

	public static int nextLevelItemCost(string itemType)
	{
		// Cost grows with the item's current level: level 0 costs 250 and level 3 costs 10000. Any
		// level outside 0 to 7, including 8 or a negative value, costs 1000000.
		long level = IxvenexData.curLevel(itemType);
		if (level == 0){
			return 250;
		}else if (level == 1){
			return 900;
		}else if (level == 2){
			return 3000;
		}else if (level == 3){
			return 10000;
		}else if (level == 4){
			return 30000;
		}else if (level == 5){
			return 60000;
		}else if (level == 6){
			return 100000;
		}else if (level == 7){
			return 200000;
		}else{
			return 1000000;
		}
	}

	public static bool IsAppAdFree()
	{
		// The checks run in order: pro build, then an owned ads-free item, then a receipt on the
		// store product. A null storeData counts as not ad-free.
		if (LCardsSetup.isProVersion){
			return true;
		}else if (IxvenexData.haveItem(PID_ADS_FREE())){
			return true;
		}else{
			InAppProduct adsFreeProd = LCInApp.productObj(PID_ADS_FREE());
			if (adsFreeProd.storeData != null && adsFreeProd.storeData.hasReceipt){
				return true;
			}
			return false;
		}
	}

	public static int itemIndex (string itemID){
		// For "front.12" the last piece is "12" and the result is 12. A last piece that is not a
		// number, as in "loco.adsfree", leaves val at 0.
		string[] subStrSeries = itemID.Split('.');
		if (subStrSeries.Length > 0){
			int val = 0;
			int.TryParse(subStrSeries[subStrSeries.Length-1], out val);
			return val;
		}
		return 0;
	}

	public static string itemDetail (string itemID){
		int index = itemIndex(itemID);
		// Kinds are tested as front, then back, then base theme. Base theme index 4 maps to
		// "Prussian Blue", and indexes above 12 fall back to "Base Theme " plus the number.
		if (IsDeckFront(itemID)){
			return "Deck Front "+index;
		}else if (IsDeckBack(itemID)){
			return "Cards Back "+index;
		}else if (IsBaseTheme(itemID)){
			if (index == 0){
				return "Poker Green";
			}else if (index == 1){
				return "Red carpet 1";
			}else if (index == 2){
				return "Metallic 1";
			}else if (index == 3){
				return "Royal Sea Blue";
			}else if (index == 4){
				return "Prussian Blue";
			}else if (index == 5){
				return "Royal Voilet";
			}else if (index == 6){
				return "Titanium White";
			}else if (index == 7){
				return "Blue Jeans";
			}else if (index == 8){
				return "Red - Royal Yellow";
			}else if (index == 9){
				return "Shimmer Gold";
			}else if (index == 10){
				return "Vermillion";
			}else if (index == 11){
				return "Magic Green";
			}else if (index == 12){
				return "Sunny Hue";
			}else{
				return "Base Theme "+index;
			}
		}else if (itemID == PID_ADS_FREE()){
			return "Remove Ads";
		}else{
			return "Unknown Item";
		}
	}

	private static string SpecialUpgradeTitle(long level, string itemName)
	{
		// Computed for every level but used only by the spinBonus branches. Level 3 gives 2, so
		// the title reads "Start with 2 " plus itemName.
		int rewardCount = SpecialUpgradeRewardCount(level);
		string spinBonus = "Start with "+rewardCount+" "+itemName;
		// Levels 0, 2 and 4 describe drop changes and levels 1, 3, 5, 6 and 7 a starting bonus.
		// Any other level, including a negative one, reads as fully upgraded.
		if (level == 0){
			return "Enable extra "+itemName+" drop";
		}else if (level == 1){
			return spinBonus;
		}else if (level == 2){
			return "Increase "+ itemName+ " drop";
		}else if (level == 3){
			return spinBonus;
		}else if (level == 4){
			return "Increase "+itemName+ " drop";
		}else if (level == 5){
			return spinBonus;
		}else if (level == 6){
			return spinBonus;
		}else if (level == 7){
			return spinBonus;
		}else{
			return "Fully upgraded";
		}
	}

	public static int SpecialUpgradeRewardCount(long level)
	{
		// Level 0 or 1 gives 1, 2 to 3 gives 2, 4 to 5 gives 3, 6 gives 4, 7 gives 5 and 8 gives
		// 6. Levels above 8 fall back to 1, and negative levels also get 1 through the first
		// branch.
		if (level <= 1){
			return 1;
		}else if (level <= 3){
			return 2;
		}else if (level <= 5){
			return 3;
		}else if (level <= 6){
			return 4;
		}else if (level <= 7){
			return 5;
		}else if (level <= 8){
			return 6;
		}
		return 1;
	}

	public static string PID_ADS_FREE(){
		return "loco.adsfree";
	}

	private static string InAppIDPrefix(){
		return string.Empty;
	}
}

public class InAppProduct{
	public string productID;

	private string _customTitle;
	public int reward;
	public ProductType productType;
	public Product storeData;
	public enum Category{NA, CARDSBACK, BASETHEME, CARDSFRONT, ADSFREE}
	public Category productCat;
	public bool IsCashPurchase;

	/// <summary>
	/// The title-only constructor leaves productType at its default and marks the product as not a
	/// cash purchase; the other two constructors mark it as one.
	/// </summary>
	public InAppProduct (string pID, string title, Category category, int rewardQuantity)
	{
		productID = pID;
		_customTitle = title;
		productCat = category;
		reward = rewardQuantity;
		IsCashPurchase = false;
	}

	public InAppProduct (string pID, ProductType pType, Category category, int rewardQuantity)
	{
		productID = pID;
		productType = pType;
		productCat = category;
		reward = rewardQuantity;
		IsCashPurchase = true;
	}

	public InAppProduct (string pID, ProductType pType, Category category)
	{
		productID = pID;
		productType = pType;
		productCat = category;
		IsCashPurchase = true;
	}

	public string customTitle
	{
		get{
			// A null or empty title falls back to the name that itemDetail builds from the ID.
			if (string.IsNullOrEmpty(_customTitle)){
				return InAppCons.itemDetail(productID);
			}else{
				return _customTitle;
			}
		}
	}

	/// <summary>
	/// The result always holds "product"; "detail" is added only for non-empty input.
	/// </summary>
	public Dictionary<string, object> AnalyticsDic (string detail){
		Dictionary <string, object> eventParams;
		eventParams = new Dictionary <string, object> ();
		eventParams.Add ("product", productID);
		if (!string.IsNullOrEmpty(detail)){
			eventParams.Add ("detail", detail);
		}
		return eventParams;
	}
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One theme, card back or card front in AlertThemeSelector: its preview, its name, and its price
/// or state.
/// </summary>
public class ThemePreviewCell : MonoBehaviour
{
	public Image preview;
	public Text nameTxt;
	public Text priceTxt;
	public InAppProduct product;

	/// <summary>
	/// A missing preview keeps the sprite already set in the prefab.
	/// </summary>
	public void loadData(InAppProduct prod)
	{
		product = prod;
		int index = InAppCons.itemIndex(product.productID);
		nameTxt.text = product.customTitle;
		try
		{
			if (InAppCons.IsBaseTheme(product.productID)) {
				preview.sprite = LThemeBuilder.ThemePreviewSprite(index);
			} else if (InAppCons.IsDeckFront(product.productID)) {
				preview.sprite = LThemeBuilder.CardsSetPreviewSprite(index);
			} else {
				preview.sprite = LThemeBuilder.CardsBackSprite(index);
			}
		}
		catch (Exception ex)
		{
			LCAnalytics.Exception(ex, "ThemePreview", product.productID);
		}
		RefreshPrice();
	}

	/// <summary>
	/// Selected, Free or Owned, Trial while a rewarded video's unlock lasts, else the store price
	/// ("Buy" until the store has loaded).
	/// </summary>
	public void RefreshPrice()
	{
		string id = product.productID;
		if (IsSelected()) {
			priceTxt.text = "Selected";
		} else if (IxvenexData.haveItem(id)) {
			priceTxt.text = product.IsCashPurchase ? "Owned" : "Free";
		} else if (IxvenexData.haveTempraryItem(id)) {
			priceTxt.text = "Trial";
		} else if (product.storeData != null) {
			priceTxt.text = product.storeData.metadata.localizedPriceString;
		} else {
			priceTxt.text = "Buy";
		}
	}

	/// <summary>
	/// Saves this item as the chosen one and re-themes the pages. The save reloads the theme, which
	/// puts back the default if the item is not owned.
	/// </summary>
	public void LoadSelectedTheme()
	{
		int index = InAppCons.itemIndex(product.productID);
		if (InAppCons.IsBaseTheme(product.productID)) {
			LThemeBuilder.SaveAppTheme(index, true);
			LandingPage.ThemeChangedBase(this);
			GamePage.ThemeChangedBase(this);
		} else if (InAppCons.IsDeckFront(product.productID)) {
			LThemeBuilder.SaveThemeCardsFront(index, true);
			GamePage.ThemeChangedCards();
		} else {
			LThemeBuilder.SaveThemeCardsBack(index, true);
			GamePage.ThemeChangedCards();
		}
		AlertThemeSelector.RefreshAllPrices();
	}

	public void actSelect()
	{
		AlertThemeSelector.CellSelected(this);
	}

	bool IsSelected()
	{
		int index = InAppCons.itemIndex(product.productID);
		if (InAppCons.IsBaseTheme(product.productID)) {
			return LThemeBuilder.themeBGColors == index;
		} else if (InAppCons.IsDeckFront(product.productID)) {
			return LThemeBuilder.themeCardsFront == index;
		}
		return LThemeBuilder.themeCardsBack == index;
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// prefab should be in
// Resources/LCGAlerts/AlertThemeSelector/AlertThemeSelectorPrefab

/// <summary>
/// The store: lists the base themes, card backs or card fronts as cells. An owned item is chosen
/// at once; any other is previewed and offered for purchase, or free for a while after a rewarded
/// video. Only one instance is kept, through curInstance.
/// </summary>
public class AlertThemeSelector : LCAlertBase
{
	public enum ThemeEditorType
	{
		BASE_AND_COLORS,
		CARDS_BACK,
		CARDS_FRONT
	}

	static string eventAction = "ThemeSelector";
	static AlertThemeSelector curInstance;

	public Text titleTxt;
	public Transform cellsContent;
	public ThemePreviewCell cellProto;
	public GameObject offerPopUp;
	public Text offerTxt;

	ThemeEditorType editorType;
	List<ThemePreviewCell> cells = new List<ThemePreviewCell>();
	ThemePreviewCell offerCell;
	LCRewardVideos rewardVideos;

	#region Public
	public static void Show(MonoBehaviour sentBy, ThemeEditorType type)
	{
		if (curInstance != null)
		{
			LCLog.Debug("AlertThemeSelector Screen is already visible");
			return;
		}
		GameObject prefab = Resources.Load("LCGAlerts/AlertThemeSelector/AlertThemeSelectorPrefab") as GameObject;
		if (prefab == null)
		{
			LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Ignore Start", 2);
			return;
		}
		GameObject go = Instantiate(prefab, sentBy.transform, false);
		curInstance = go.GetComponent<AlertThemeSelector>();
		curInstance.sender = sentBy;
		curInstance.editorType = type;
	}

	public static void DismissMe()
	{
		if (curInstance != null)
		{
			CloseOfferPopUp();
			curInstance.DismissMeBasics();
			curInstance = null;
		}
	}

	/// <summary>
	/// Hides the offer and ends the preview of the item it was for.
	/// </summary>
	public static void CloseOfferPopUp()
	{
		if (curInstance == null || curInstance.offerCell == null)
		{
			return;
		}
		curInstance.offerPopUp.SetActive(false);
		curInstance.offerCell = null;
		LThemeBuilder.tempBaseTheme = -1;
		LThemeBuilder.tempDeckBack = -1;
		LThemeBuilder.tempDeckFront = -1;
		curInstance.ThemesChanged();
	}

	public static void InAppLoaded()
	{
		RefreshAllPrices();
	}

	/// <summary>
	/// The item is already recorded as owned; it becomes the chosen one if it has a cell here.
	/// </summary>
	public static void PurchaseMade(InAppProduct product)
	{
		if (curInstance == null)
		{
			return;
		}
		CloseOfferPopUp();
		foreach (ThemePreviewCell cell in curInstance.cells)
		{
			if (cell.product == product)
			{
				cell.LoadSelectedTheme();
			}
		}
		RefreshAllPrices();
		AlertToast.Show(curInstance, "Thank you! " + product.customTitle + " is yours", curInstance.transform);
	}

	public static void PurchaseFailed(LCInAppError error)
	{
		if (curInstance != null)
		{
			LCInAppError.ShowErrorMsgIfAny(curInstance, error);
		}
	}

	public static void RefreshAllPrices()
	{
		if (curInstance == null)
		{
			return;
		}
		foreach (ThemePreviewCell cell in curInstance.cells)
		{
			cell.RefreshPrice();
		}
	}

	public static void CellSelected(ThemePreviewCell cell)
	{
		if (curInstance == null)
		{
			return;
		}
		string id = cell.product.productID;
		LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Select", cell.product.AnalyticsDic(null));
		if (IxvenexData.haveItem(id) || IxvenexData.haveTempraryItem(id))
		{
			CloseOfferPopUp();
			cell.LoadSelectedTheme();
		}
		else
		{
			curInstance.ShowOffer(cell);
		}
	}
	#endregion

	#region Lifecycle
	void Start()
	{
		LCAnalytics.Event(LCAnalytics.catPopUp, eventAction, "Start", LCAlerts.startValue());
		if (curInstance == null)
		{
			curInstance = this;
		}
		ApplyBaseTheme();
		offerPopUp.SetActive(false);
		cellProto.gameObject.SetActive(false);

		// Starts loading the store's prices; InAppLoaded refreshes the cells when they arrive.
		LCInApp.ensureInstance();
		rewardVideos = gameObject.AddComponent<LCRewardVideos>();
		rewardVideos.PreCacheRewardedVideo(this);

		BuildCells();
	}
	#endregion

	#region Actions
	public void actClose()
	{
		DismissMe();
	}

	/// <summary>
	/// type is a ThemeEditorType: 0 base themes, 1 card backs, 2 card fronts.
	/// </summary>
	public void actShowType(int type)
	{
		CloseOfferPopUp();
		editorType = (ThemeEditorType)type;
		BuildCells();
	}

	public void actOfferBuy()
	{
		if (offerCell != null)
		{
			LCInAppError.ShowErrorMsgIfAny(this, LCInApp.BuyProductObj(offerCell.product));
		}
	}

	public void actOfferVideo()
	{
		if (offerCell != null)
		{
			rewardVideos.ShowRewardedVideo(this, offerCell);
		}
	}

	public void actOfferClose()
	{
		CloseOfferPopUp();
	}

	public void actRestore()
	{
		LCInApp.instance.RestorePurchases(this);
	}
	#endregion

	#region Private
	void BuildCells()
	{
		foreach (ThemePreviewCell cell in cells)
		{
			Destroy(cell.gameObject);
		}
		cells.Clear();

		List<int> indexes;
		if (editorType == ThemeEditorType.CARDS_BACK) {
			titleTxt.text = "Cards Back";
			indexes = LThemeBuilder.thsCardsBack;
		} else if (editorType == ThemeEditorType.CARDS_FRONT) {
			titleTxt.text = "Cards Front";
			indexes = LThemeBuilder.thsCardsFront;
		} else {
			titleTxt.text = "Themes";
			indexes = LThemeBuilder.thsBGColors;
		}
		foreach (int index in indexes)
		{
			string id = editorType == ThemeEditorType.CARDS_BACK ? InAppCons.PID_DECKBACK(index)
				: editorType == ThemeEditorType.CARDS_FRONT ? InAppCons.PID_DECKFRONT(index) : InAppCons.PID_BASETHEME(index);
			ThemePreviewCell cell = Instantiate(cellProto, cellsContent, false);
			// The prototype is inactive, so each copy is switched on.
			cell.gameObject.SetActive(true);
			cell.loadData(LCInApp.productObj(id));
			cells.Add(cell);
		}
	}

	/// <summary>
	/// Previews the item on the pages and offers it.
	/// </summary>
	void ShowOffer(ThemePreviewCell cell)
	{
		offerCell = cell;
		int index = InAppCons.itemIndex(cell.product.productID);
		LThemeBuilder.tempBaseTheme = editorType == ThemeEditorType.BASE_AND_COLORS ? index : -1;
		LThemeBuilder.tempDeckBack = editorType == ThemeEditorType.CARDS_BACK ? index : -1;
		LThemeBuilder.tempDeckFront = editorType == ThemeEditorType.CARDS_FRONT ? index : -1;
		ThemesChanged();

		string price = cell.product.storeData != null ? cell.product.storeData.metadata.localizedPriceString : "its price";
		offerTxt.text = cell.product.customTitle + "\n\nBuy it for " + price + ", or watch a video to use it free for "
			+ AppPrefModel.curPrefs.durfree + " hours.";
		offerPopUp.SetActive(true);
	}

	void ThemesChanged()
	{
		LandingPage.ThemeChangedBase(this);
		GamePage.ThemeChangedBase(this);
		GamePage.ThemeChangedCards();
	}
	#endregion
}

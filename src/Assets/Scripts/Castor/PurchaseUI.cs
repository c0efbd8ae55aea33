/*
 * Manages a shared purchase overlay whose background Image dims and blocks clicks while any of its
 * panels is open: the shop, a message dialog, the open-level dialog or the error dialog. Each Show
 * or Open method enables the background first, and each exit handler hides its panel and fades the
 * background out. ShowDialog stores a callback that the blue button runs later.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseUI : Singleton<PurchaseUI>
{
	Image background;
	public GameObject shop;
	public DialogMessageUI dialog;
	/// <summary>
	/// True while the background is dimmed, so showing a second panel does not restart the fade-in.
	/// </summary>
	public bool isEnabled;
	/// <summary>
	/// Set by ShowDialog and invoked directly by OnDialogButtonBlue, so ShowDialog must run before
	/// the blue button is pressed.
	/// </summary>
	private Action OnBlueButton;
	public GameObject openLevelDialog;
	public GameObject errorDialog;


	public float fadeOnActive = 0.5f;
	public float fadeDuration = 1f;

	public void OnUseStar() {
		Singleton<LevelsUIHandle>.instance.OnButtonUseGoldStars();
		OnExitOpenLevelDialog();
	}

	public void OnExitOpenLevelDialog() {
		openLevelDialog.SetActive( false );
		DisableBackground();
	}

	public void OnExitErrorDialog() {
		errorDialog.SetActive( false );
		DisableBackground();
	}

	public void ShowOpenLevelDialog() {
		if(isEnabled == false) Enable();
		openLevelDialog.SetActive(true);
	}

	public void OpenShop()
	{
		if (isEnabled == false) Enable();
		shop.SetActive(true);
	}

	public void ShowDialog(string msg , string buttonGrayMsg,string buttonBlueMsg, Action cnfOnBlueButton)
	{
		if(isEnabled == false) Enable ();
		dialog.gameObject.SetActive (true);
		dialog.ShowMessage (msg, buttonGrayMsg, buttonBlueMsg);
		OnBlueButton = cnfOnBlueButton;
	}

	public void Enable()
	{	isEnabled = true ;
		// The Image is fetched on the first Enable; DisableBackground uses this field, so Enable
		// must have run before any exit handler.
		if (background == null) background = GetComponent<Image>();
		background.DOFade (fadeOnActive, fadeDuration);
		// While this is on, the dimmed background catches clicks meant for the UI behind it.
		background.raycastTarget = true ;
	}

	void DisableBackground( ) {
		isEnabled = false ;
		background.DOFade (0, fadeDuration);
		background.raycastTarget = false ;
	}

	public void Disable()
	{	
		DisableBackground();
		dialog.gameObject.SetActive (false);
		shop.SetActive (false);
	}

	public void OnDialogButtonExit()
	{
		Disable ();
	}

	public void OnDialogButtonGray()
	{
		Disable ();
	}

	public void OnDialogButtonBlue()
	{
		// Only the dialog is hidden; the background stays dimmed, so the callback can open another
		// panel, such as the shop, on the same overlay.
		dialog.gameObject.SetActive (false);
		OnBlueButton.Invoke ();
	}

	public void OnShopExit()
	{
		DisableBackground ();
		shop.SetActive (false);
	}

	public void OnShopOk()
	{
		DisableBackground ();
		shop.SetActive (false);
	}
}

/*
 * The screens and HUD panels UIManager.ToggleScreen shows and hides. None asks for no panel.
 * The other values follow the order of the cases in ToggleScreen.
 */
public enum ScreenType
{
	None,
	MiniMap,
	GameUI,
	GunStore,
	DanceBarEntry,
	Wasted,
	FadeBG,
	BuyMedPack,
	InApp,
	PurchaseSuccess
}

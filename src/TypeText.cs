using UnityEngine;

/// <summary>
/// Popup messages.
/// </summary>
public class TypeText {
	public static string str_EndItem = "You have no item left. Buy more in the shop.";
	public static string str_GirdDay = "You have already received this gift today. Come back tomorrow.";
	public static string str_InterNet = "Please connect to the internet.";
	public static string str_LoadVideoFail = "The video is not ready yet. Try again later.";
	public static string str_Submit = "Your score could not be submitted.";
	public static string str_NotEnoughMoney = "You do not have enough money.";
}

/// <summary>
/// Play-scene buttons are matched by GameObject name, so these strings must equal the names in the
/// scene.
/// </summary>
public class NameButtonInGame {
	public static string Replay = "Replay", BackHome = "BackHome", B_Share = "B_Share", PauseGame = "PauseGame", OffShopItem = "OffShopItem",
		ChangePositionMap = "ChangePositionMap", FindPikachuCanEat = "FindPikachuCanEat", ShopItem = "ShopItem";
}

using UnityEngine;

public class SpecialParameters {
	// Below the spacing between tiles and below the gap between 4:3 and 3:2.
	public static float epsilon = 0.01f;
	// The timer bar grows once every speedDegreeTime seconds.
	public static float speedDegreeTime = 0.1f;
	public static float timeWaitPikachuAppear = 0.5f;
	// The part of the timer bar given back when a board is cleared.
	public static float timePlayIncreastEndGame = 0.3f;
	public static int scoreIncrease = 10;
	public static Color col_While = Color.white;
	public static float speedOffPikachu = 5f;
	public static float timeEatCombo = 2f;
	public static int moneyGiftAd = 50;
	public static int moneyGiftDay = 100;
	public static int priseItemFind = 50;

	public static string str_HighScore = "HighScore";
	public static string str_ThemesIndex = "ThemesIndex";
	public static string str_RefreshItem = "RefreshItem";
	public static string str_ItemFInd = "ItemFind";
	public static string str_MoneyInGame = "MoneyInGame";
}

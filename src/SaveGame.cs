/*
 * Static wrappers over PlayerPrefs for the date of the last gift claim, player name, high score,
 * theme choice, item counts and money. Add methods read the current value with its default and
 * write back the sum, so the first AddNumberItemFind(2) stores 7 because an unset count reads as
 * 5.
 */
using UnityEngine;
public class SaveGame : MonoBehaviour {
	/// <summary>
	/// Month and day default to 0, which ButtonGifts treats as never claimed.
	/// </summary>
	public static int GetMonth() {
		return PlayerPrefs.GetInt("Month", 0);
	}

	public static int GetDay() {
		return PlayerPrefs.GetInt("Day", 0);
	}

	public static void SetDay (int day){
		PlayerPrefs.SetInt("Day", day);
	}

	public static void SetMonth (int month){
		PlayerPrefs.SetInt("Month", month);
	}

	/// <summary>
	/// The default is not saved, so while no name is stored each call returns a new random
	/// six-digit User_ name; SetNameClient is needed to keep one.
	/// </summary>
	public static string GetNameClient() {
		return PlayerPrefs.GetString("NameClient", "User_" + Random.Range(100000,1000000));
	}
	public static void SetNameClient(string name){
		PlayerPrefs.SetString ("NameClient", name);
	}

	public static void SetHighScore(int score){
		PlayerPrefs.SetInt (SpecialParameters.str_HighScore, score);
	} 

	/// <summary>
	/// An unset high score reads as 0, the PlayerPrefs default.
	/// </summary>
	public static int GetHighScore(){
		return PlayerPrefs.GetInt (SpecialParameters.str_HighScore);
	}

	/// <summary>
	/// Only read here; defaults to 3 when nothing is saved.
	/// </summary>
	public static int GetNumberThemes(){
		return PlayerPrefs.GetInt ("NumberThemes", 3);
	}

	public static void SetThemes(int index){
		PlayerPrefs.SetInt (SpecialParameters.str_ThemesIndex, index);
	}

	public static int GetThemes(){
		return PlayerPrefs.GetInt (SpecialParameters.str_ThemesIndex, 0);
	}

	public static void AddNumberItemRefresh(int index){
		PlayerPrefs.SetInt (SpecialParameters.str_RefreshItem, GetNumberItemRefesh () + index);
	}

	public static int GetNumberItemRefesh(){
		return PlayerPrefs.GetInt (SpecialParameters.str_RefreshItem, 5);
	}

	public static void AddNumberItemFind(int index){
		PlayerPrefs.SetInt (SpecialParameters.str_ItemFInd, GetNumberItemFind () + index);
	}

	public static int GetNumberItemFind(){
		return PlayerPrefs.GetInt (SpecialParameters.str_ItemFInd, 5);
	}

	/// <summary>
	/// The sum is written without a cap, and a negative amount lowers the balance.
	/// </summary>
	public static void AddMoneyInGame(int money){
		PlayerPrefs.SetInt (SpecialParameters.str_MoneyInGame, GetMoneyInGame () + money);
	}

	public static int GetMoneyInGame(){
		return PlayerPrefs.GetInt (SpecialParameters.str_MoneyInGame, 0);
	}
}

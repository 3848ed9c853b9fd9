/*
 * Holds the object names used to identify the refresh and find buttons.
 */
using UnityEngine;

public class ButtonByItemsName {

	public static string buttonByRefresh = "B_Refresh";
	public static string buttonByFind = "B_Find";
}

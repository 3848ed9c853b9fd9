using UnityEngine;
using TMPro;

public class DisplayMoneyShop : MonoBehaviour {
	[SerializeField]
	private TextMeshPro tex_Money;

	public void DisplayTextMoney(bool isScale){
		tex_Money.text = "($) " + SaveGame.GetMoneyInGame ();
		if (isScale) {
			UICommon.instan.ScaleObjAuto (tex_Money.gameObject, 5f, new Vector2 (1.3f, 1.3f), new Vector2 (1, 1));
		}
	}
}

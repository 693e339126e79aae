/*
 * Swaps a text's colour between white and a fixed RGB tint as the pointer enters and leaves;
 * switched reverses which colour shows on hover.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class eventButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {
	public Text _targetText;
	public bool switched;
	public void OnPointerEnter(PointerEventData eventData){
		if (switched) {
			_targetText.color = Color.white;
		} else {
			_targetText.color = new Color (0.737f, 0.435f, 0.506f);
		}
	}

	public void OnPointerExit(PointerEventData eventData){
		if (switched) {
			_targetText.color = new Color (0.737f, 0.435f, 0.506f);
		} else {
			_targetText.color = Color.white;
		}
	}
}

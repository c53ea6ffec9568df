/*
 * Once at Start, shows textCN on a Chinese system (any of the three Chinese languages) and textEN
 * otherwise, on the attached Text or else TextMesh.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoLanguageText : MonoBehaviour {

	public string textCN;

	public string textEN;

	void Start () {
		bool cn = false;

		if (Application.systemLanguage == SystemLanguage.ChineseSimplified
		    || Application.systemLanguage == SystemLanguage.ChineseTraditional
		    || Application.systemLanguage == SystemLanguage.Chinese) {
			cn = true;
		}

		Text text = GetComponent<Text> ();
		if (text != null) {
			if(cn){
				text.text = textCN;
			}else{
				text.text = textEN;
			}
		} else {
			// Checked only when no Text exists; with neither component present nothing is set.
			TextMesh textMesh = GetComponent<TextMesh> ();
			if(textMesh != null){
				if(cn){
					textMesh.text = textCN;
				}else{
					textMesh.text = textEN;
				}
			}
		}
	}
}

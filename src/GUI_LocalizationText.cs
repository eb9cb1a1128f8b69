/*
 * Puts the current language's text for ID into the attached TextMesh when the component starts.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class GUI_LocalizationText : MonoBehaviour
{
	public string ID;
	TextMesh text;

	void Start()
	{
		this.SetText();
	}

	public void SetText()
	{
		text = GetComponent<TextMesh>();
		if (text != null) text.SetText(Localization.Localize(ID));
	}
}

/*
 * Adds optional outline and shadow copies to the attached TextMesh, and can replace its text with
 * a localized string at start. The copies live in child objects named Outline and Shadow. Create
 * methods find or build them, Update methods copy the main mesh's font, style, text and
 * alpha-scaled color onto them, and Destroy methods remove them, in play mode only.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class GUI_TextMesh : MonoBehaviour
{
	TextMesh textMesh;
	/// <summary>
	/// Both references are private and have no SerializeField, so Unity does not keep them between
	/// loads. The code restores them by finding the children by name.
	/// </summary>
	GameObject shadow = null;
	GameObject outline = null;

	public string text = "New Text";
	public float maxCharacterSize = 5.0f;
	public int width = 200;
	public int height = 30;

	[Space(10)]
	public string LocalizationId = string.Empty;

	[Header("Outline")]
	public bool needOutline = false;

	public Color outlineColor = Color.black;
	public float outlineWidth = 1.0f;

	[Header("Shadow")]
	public bool needShadow = false;

	public Color shadowColor = Color.black;
	public Vector2 shadowDirection = new Vector2(1.0f, -2.0f);

	void Awake()
	{
		this.textMesh = GetComponent<TextMesh>();
		Transform t;
		t= base.transform.FindChild("Shadow");
		if (t != null)
		{
			shadow = t.gameObject;
		}
		t= base.transform.FindChild("Outline");
		if (t != null)
		{
			outline = t.gameObject;
		}
	}

	/// <summary>
	/// Public so that callers can run it again after a language change to reload the text, as
	/// TopBarGUI.RefreshLocalization does. It relies on Awake having cached textMesh.
	/// </summary>
	public void Start()
	{
		if (textMesh != null && LocalizationId != System.String.Empty)
		{
			textMesh.SetText(Localization.Localize(LocalizationId));
		}
	}

	void OnValidate()
	{
	}

	public void CreateOutlines()
	{
		// Possessed duplicate bug workaround.
		if (Application.isPlaying == false  || (needOutline && outline == null))
		{
			// In edit mode, or when an outline is wanted but not referenced yet, an existing
			// Outline child is picked up first, so a second one is not built.
			Transform t = transform.FindChild("Outline");
			if (t != null) outline = t.gameObject;
		}

		if (outline == null && needOutline)
		{
			DestroyOutlines2();

			outline = new GameObject("Outline");
			outline.transform.parent = transform;
			outline.transform.localPosition = Vector3.zero;
			outline.transform.localScale = new Vector3(1, 1, 1);

			// Four copies offset diagonally by outlineWidth form the outline. With outlineWidth 1
			// they sit at (1,-1), (1,1), (-1,1) and (-1,-1), each at local z 0.1.
			for (int i = 0; i < 4; i++)
			{
				GameObject child = new GameObject();
				TextMesh tm = child.AddComponent<TextMesh>();
				tm.gameObject.layer = LayerMask.NameToLayer("UI");
				tm.transform.parent = outline.transform;
				tm.transform.localRotation = Quaternion.identity;
				tm.transform.localScale = new Vector3(1, 1, 1);
				switch (i)
				{
					case 0:
						tm.transform.localPosition = new Vector3(outlineWidth, -outlineWidth, 0.1f);
						break;
					case 1:
						tm.transform.localPosition = new Vector3(outlineWidth, outlineWidth, 0.1f);
						break;
					case 2:
						tm.transform.localPosition = new Vector3(-outlineWidth, outlineWidth, 0.1f);
						break;
					case 3:
						tm.transform.localPosition = new Vector3(-outlineWidth, -outlineWidth, 0.1f);
						break;
				}
			}
		}
	}

	/// <summary>
	/// Builds the outline if needed, then mirrors the main mesh onto every child so the copies
	/// match its anchor, font, size and text. With needOutline off it removes the outline instead.
	/// </summary>
	public void UpdateOutlines()
	{
		if (needOutline)
		{
			CreateOutlines();

			if (outline != null)
			{
				if (textMesh == null) textMesh = GetComponent<TextMesh>();
				for (int i = 0; i < outline.transform.childCount; i++)
				{
					TextMesh tm = outline.transform.GetChild(i).GetComponent<TextMesh>();
					tm.anchor = textMesh.anchor;
					tm.alignment = textMesh.alignment;
					tm.GetComponent<MeshRenderer>().material = textMesh.GetComponent<MeshRenderer>().sharedMaterial;
					// Outline alpha is scaled by the main text's alpha. An outlineColor alpha of 1
					// on text with alpha 0.5 gives 0.5, so the outline fades along with the text.
					Color c = outlineColor;
					c.a *= textMesh.color.a;
					tm.color = c;
					tm.font = textMesh.font;
					tm.characterSize = textMesh.characterSize;
					tm.fontStyle = textMesh.fontStyle;
					tm.lineSpacing = textMesh.lineSpacing;
					tm.richText = false;
					tm.text = textMesh.text;
				}
			}
		}
		else
		{
			DestroyOutlines();
		}
	}

	/// <summary>
	/// Returns at once in edit mode, so turning needOutline off outside play mode leaves the
	/// Outline child in place.
	/// </summary>
	private void DestroyOutlines()
	{
		// Possessed duplicate bug workaround.
		if (Application.isPlaying == false) { return; }
		DestroyOutlines2();
	}

	private void DestroyOutlines2()
	{
		// Since they are processed in edit mode, they wont be ever created unless this condition met.
		if (outline == null && Application.isPlaying == false)
		{
			Transform t = transform.FindChild("Outline");
			if (t != null) outline = t.gameObject;
		}

		// The field is not set to null afterwards. Unity's overloaded equality makes a destroyed
		// object compare equal to null, so later null checks still see it as gone.
		if (outline != null)
		{
			DestroyImmediate(outline, true);
		}
	}


	/// <summary>
	/// Uses the same find-then-build steps as CreateOutlines, but with one copy offset by
	/// shadowDirection. The default (1,-2) puts it at local (1,-2,0.1).
	/// </summary>
	public void CreateShadow()
	{
		// Possessed duplicate bug workaround.
		if (Application.isPlaying == false || (needShadow && this.shadow == null))
		{
			Transform t = transform.FindChild("Shadow");
			if (t != null) shadow = t.gameObject;
		}

		if (shadow == null && needShadow)
		{
			DestroyShadow2();

			shadow = new GameObject("Shadow");
			shadow.transform.parent = transform;
			TextMesh tm = shadow.AddComponent<TextMesh>();
			tm.gameObject.layer = LayerMask.NameToLayer("UI");
			tm.transform.localRotation = Quaternion.identity;
			tm.transform.localScale = new Vector3(1, 1, 1);
			tm.transform.localPosition = new Vector3(shadowDirection.x, shadowDirection.y, 0.1f);
		}
	}

	private TextMesh shadowTM;

	public void UpdateShadow()
	{
		if (needShadow)
		{
			this.CreateShadow();

			if (shadow != null)
			{
				if (textMesh == null) textMesh = GetComponent<TextMesh>();
				shadowTM = shadow.GetComponent<TextMesh>();
				shadowTM.anchor = textMesh.anchor;
				shadowTM.alignment = textMesh.alignment;
				shadowTM.GetComponent<MeshRenderer>().material = textMesh.GetComponent<MeshRenderer>().sharedMaterial;
				Color c = shadowColor;
				c.a *= textMesh.color.a;
				shadowTM.color = c;
				shadowTM.font = textMesh.font;
				shadowTM.characterSize = textMesh.characterSize;
				shadowTM.fontStyle = textMesh.fontStyle;
				shadowTM.lineSpacing = textMesh.lineSpacing;
				shadowTM.richText = false;
				shadowTM.text = textMesh.text;
			}
		}
		else
		{
			DestroyShadow();
		}
	}

	private void DestroyShadow()
	{
		// Possesed duplicate bug workaround
		if (Application.isPlaying == false) { return; }
		DestroyShadow2();
	}

	private void DestroyShadow2()
	{
		// Since they are processed in edit mode, they wont be ever created unless this condition met.
		if (shadow == null && Application.isPlaying == false)
		{
			Transform t = transform.FindChild("Shadow");
			if (t != null) shadow = t.gameObject;
		}

		if (shadow != null)
		{
			DestroyImmediate(shadow, true);
			shadow = null;
		}
	}

	/// <summary>
	/// The casts truncate toward zero, so a size of (120.9, 30.5) stores width 120 and height 30.
	/// </summary>
	public void SetSize(Vector2 size)
	{
		this.width = (int)size.x;
		this.height = (int)size.y;
	}
}

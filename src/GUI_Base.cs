using System;
using System.Collections;
using UnityEngine;

public class GUI_Base : MonoBehaviour
{
	[HideInInspector]
	public GUI2D.eID backToMenu = GUI2D.eID.none;
	[HideInInspector]
	public GUI2D.eID continueToMenu = GUI2D.eID.none;
	[HideInInspector]
	public bool isShown = false;

	// Run on GUI2D when Escape (Android back) is pressed while this screen is the topmost one.
	protected Func<IEnumerator> OnEscapePressed;

	const float animTime = 0.15f;

	public void SetNavigation(GUI2D.eID back, GUI2D.eID next)
	{
		backToMenu = back;
		continueToMenu = next;
	}

	// The screens park themselves far off before calling this: it brings them to the centre of the
	// GUI camera and grows them to full size.
	public virtual IEnumerator Show()
	{
		gameObject.SetActive(true);
		transform.position = new Vector3(0.0f, 0.0f, transform.position.z);

		Vector3 scale = transform.localScale;
		float t = 0.0f;
		while (t < 1.0f)
		{
			t = Mathf.Clamp01(t + Time.deltaTime / animTime);
			transform.localScale = scale * Util.Sinerp(0.9f, 1.0f, t);
			yield return 0;
			if (this == null) yield break;
		}
		transform.localScale = scale;
		isShown = true;
	}

	public IEnumerator Hide()
	{
		isShown = false;

		Vector3 scale = transform.localScale;
		float t = 0.0f;
		while (t < 1.0f)
		{
			t = Mathf.Clamp01(t + Time.deltaTime / animTime);
			transform.localScale = scale * Util.Sinerp(1.0f, 0.9f, t);
			yield return 0;
			if (this == null) yield break;
		}
		transform.position = Vector3.down * 10000.0f;
		transform.localScale = scale;
	}

	protected virtual bool IsEscEnabled()
	{
		return isShown;
	}

	protected virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && OnEscapePressed != null && IsEscEnabled() && IsTopmost())
		{
			GUI2D.Instance.StartCoroutine(OnEscapePressed());
		}
	}

	bool IsTopmost()
	{
		return GUI2D.Instance.guis.Count > 0 && GUI2D.Instance.guis[GUI2D.Instance.guis.Count - 1] == this;
	}

	protected virtual void OnDestroy()
	{
	}
}

/*
 * Shows the fuel gauge and its warnings. Refresh stores the latest fuel and sets the gauge's
 * shader alpha. Update reads that stored value every frame to pick the out, blinking-low or normal
 * state. OnFuelAdded plays a pickup label that floats up and fades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUD_Fuel : MonoBehaviour
{
	public MeshRenderer			rend_pb_fuel;
	public GameObject			fuel_icon;
	public GameObject			fuel_low_warning;
	public GameObject			fuel_out_warning;
	
	public GameObject			fuel_added;
	public Transform			fuel_added_obj;

	private float fuel;

	private void Awake()
	{
		fuel_low_warning.SetActive(false);
		fuel_out_warning.SetActive(false);
		fuel_added.SetActive(false);
	}
		
	public void Refresh(float fuel)
	{
		this.fuel = fuel;

		// A fuel of 180 gives alpha 0 and empty gives 1; for example 45 gives p 0.25 and alpha
		// 0.75, and values above 180 clamp to 0.
		float p = fuel / 180f;
		rend_pb_fuel.material.SetFloat("_Alpha", Mathf.Clamp01(1f - p));
	}

	public IEnumerator OnFuelAdded(float amount)
	{
		// Waits for any running pickup effect to end, so overlapping pickups play one after
		// another.
		while (fuel_added.activeSelf)
			yield return 0;

		fuel_added.SetActive(true);
		fuel_added_obj.transform.localPosition = Vector3.zero;
		fuel_added_obj.GetComponent<MeshRenderer>().material.color = Color.white;

		yield return new WaitForSeconds(0.5f);

		float t = 0f;
		while (t < 1f)
		{
			// Doubling deltaTime makes the fade last about half a second after the 0.5 s hold.
			t += Time.deltaTime * 2f;

			fuel_added_obj.GetComponent<MeshRenderer>().material.color
				= new Color(1f, 1f, 1f, 1f - t);
			fuel_added_obj.Translate(Vector3.up * 200f * Time.deltaTime);

			yield return 0;
		}

		fuel_added.SetActive(false);
	}

	#region UPDATE
	void Update()
	{
		if (fuel <= 0f) 
		{
			fuel_out_warning.SetActive(true);
			fuel_low_warning.SetActive(false);
			fuel_icon.SetActive(true);
		}
		else if (fuel < 10f) 
		{
			// The sine is positive half the time, so the warning and icon blink about every 0.63
			// s.
			bool vis = Mathf.Sin(Time.time * 5f) > 0f;
			fuel_low_warning.SetActive(vis);
			fuel_icon.SetActive(vis);
			fuel_out_warning.SetActive(false);
		} 
		else
		{
			fuel_low_warning.SetActive(false);
			fuel_icon.SetActive(true);
			fuel_out_warning.SetActive(false);
		}
	}
	#endregion
}

/*
 * Waits frame by frame until an SFX_Manager can be found, then wires the four sliders to its
 * volume setters and shows its stored volumes. The coin value is doubled to match the halving in
 * UpdateCoinVolume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SliderSetValueChange : MonoBehaviour {

	public Slider MusicSlider;
	public Slider CoinSlider;
	public Slider FootstepSlider;
	public Slider PillarSlider;

	void Start () 
	{
		StartCoroutine(SetSliderListeners());
	}

	IEnumerator SetSliderListeners()
	{
		while (SFX_Manager.instance == null)
		{
			yield return null;
		}

		Debug.Log("Setting sliders");
		MusicSlider.onValueChanged.AddListener(SFX_Manager.instance.UpdateMusicVolume);
		CoinSlider.onValueChanged.AddListener(SFX_Manager.instance.UpdateCoinVolume);
		FootstepSlider.onValueChanged.AddListener(SFX_Manager.instance.UpdateFootstepVolume);
		PillarSlider.onValueChanged.AddListener(SFX_Manager.instance.UpdatePillarVolume);

		// Values are set after the listeners are added, so any change fires the setters, which
		// read the sliders back, e.g. coin 0.4 becomes slider 0.8 and stores 0.4 again.
		MusicSlider.value = SFX_Manager.instance.Music_Volume;
		CoinSlider.value = SFX_Manager.instance.CoinPickup_Volume * 2;
		FootstepSlider.value = SFX_Manager.instance.Footstep_Volume;
		PillarSlider.value = SFX_Manager.instance.Pillar_Volume;
	}
}

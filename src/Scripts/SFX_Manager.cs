/*
 * A single persistent sound manager keeps a fixed pool of hidden AudioSource objects, and SpawnSFX
 * plays a random clip of the requested category on the first inactive one. Each pooled object
 * deactivates itself when playback ends, so in this pool inactive means free. Four volumes are
 * loaded from a comma-separated options file at start, saved on quit, and kept in step with UI
 * sliders that are rebound by name whenever scene 0 loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Globalization;

using UnityEngine.UI;

public class SFX_Manager : MonoBehaviour
{
    private static SFX_Manager _instance;

	/// <summary>
	/// Looked up once with FindObjectOfType and cached, so Start can compare it with this to spot
	/// extra copies.
	/// </summary>
	public static SFX_Manager instance
	{
		get 
		{
			if (_instance == null)
				_instance = FindObjectOfType<SFX_Manager>();
			return _instance;
		}
	}

	public enum FX_Category
	{
		eFootstep,
		eCoinPickup,
		ePillarHit
	}

	/// <summary>
	/// Pool size; once all are busy, new effects are dropped.
	/// </summary>
	public int MaxSoundsNum;
    public List<AudioSource> Sources;
	public List<AudioClip> Footsteps;
	public List<AudioClip> CoinPickups;
	public List<AudioClip> PillarHit;

	public AudioSource Music;

	public float Footstep_Volume;
	public float CoinPickup_Volume;
	public float Music_Volume;
	public float Pillar_Volume;

	public Slider music_vol_slider;
	public Slider footstep_vol_slider;
	public Slider coin_vol_slider;
	public Slider pillar_vol_slider;

	/// <summary>
	/// Set in Start to Options.txt under the persistent data path, replacing any inspector value.
	/// </summary>
	[SerializeField]
	private string FilePath;

    void OnApplicationQuit()
    {
        SaveOptionsFile();
    }

	// Use this for initialization
	void Start () 
	{
        //check to see if this is a duplicate manager
		if (instance != this)
		{
			Debug.Log("Destroying redundant sounds manager");
			// A copy brought in by reloading a scene is destroyed so the first manager and its
			// pool stay the only ones.
			Destroy(gameObject);
		}
		else
		{
			Music.enabled = true;

			FilePath = Application.persistentDataPath + "/Options.txt";
			// Must run after FilePath is set; a missing file is created from the current field
			// values.
			LoadOptionsFile();

			music_vol_slider.value = Music_Volume;
			footstep_vol_slider.value = Footstep_Volume;
			// The coin slider shows double the stored volume, e.g. 0.4 shows as 0.8, matching the
			// halving in UpdateCoinVolume.
			coin_vol_slider.value = CoinPickup_Volume * 2;

            for (int i = 0; i < MaxSoundsNum; i++)
            {
                GameObject temp = new GameObject();
                AudioSource temp_AS = temp.AddComponent<AudioSource>();
                Sources.Add(temp_AS);
                SFX_Delete SFX_Destroy = temp.AddComponent<SFX_Delete>();
                SFX_Destroy.my_audiosource = temp_AS;

				temp.transform.parent = transform;
				temp.transform.name = "SoundFX";

                // Pooled objects start inactive, which FindFreeAudioSource reads as free.
                temp.SetActive(false);
            }

			// Argument is ignored; this applies the slider value to the music source.
			UpdateMusicVolume (0);

			// Hides the parent of a slider found in the scene once values are set, closing the
			// panel that holds it.
			FindObjectOfType<Slider>().transform.parent.gameObject.SetActive(false);

            // Keeps the manager, pool and music alive across scene loads.
            DontDestroyOnLoad(gameObject);
		}
	}

	public void SpawnSFX (FX_Category FXType, Vector3 position)
	{
        AudioSource my_as = FindFreeAudioSource();

        // Every pooled source is still playing, so this effect is skipped.
        if (my_as == null)
        {
            Debug.Log("Too many sounds to spawn new SFX");
            return;
        }

		switch (FXType)
		{
		    case FX_Category.eCoinPickup:
                // Integer Random.Range excludes its upper bound, giving indices 0 to Count-1; an
                // empty list makes index 0 out of range.
                my_as.clip = CoinPickups[UnityEngine.Random.Range(0, CoinPickups.Count)];
				my_as.volume = CoinPickup_Volume;
                // Activated before Play because an AudioSource on an inactive object does not
                // play.
                my_as.gameObject.SetActive(true);
				my_as.Play();
                break;
            case FX_Category.eFootstep:
                my_as.clip = Footsteps[UnityEngine.Random.Range(0, Footsteps.Count)];
				my_as.volume = Footstep_Volume;
                my_as.gameObject.SetActive(true);
				my_as.Play();
                break;
			case FX_Category.ePillarHit:
				my_as.clip = PillarHit[UnityEngine.Random.Range(0, PillarHit.Count)];
				my_as.volume = Pillar_Volume;
				my_as.gameObject.SetActive(true);
				my_as.Play();
				break;
            default:
                Debug.Log("Error - incorrect FX type used.");
                break; 
		}
	}

    /// <summary>
    /// Linear scan returning the first inactive pooled source, or null if all are busy.
    /// </summary>
    AudioSource FindFreeAudioSource ()
    {
        for (int i = 0; i < Sources.Count; i++)
        {
            if (!Sources[i].gameObject.activeSelf)
            {
                return Sources[i];
            }
        }
        return null;
    }

	public void UpdateMusicVolume (float l)
	{
		Music_Volume = music_vol_slider.value;
		Music.volume = Music_Volume;
	}

	public void UpdateFootstepVolume (float l)
	{
		Footstep_Volume = footstep_vol_slider.value;
	}

	/// <summary>
	/// Stores half the slider value, e.g. slider 0.8 gives volume 0.4.
	/// </summary>
	public void UpdateCoinVolume (float l)
	{
		CoinPickup_Volume = coin_vol_slider.value / 2;
	}

	public void UpdatePillarVolume (float l)
	{
		Pillar_Volume = pillar_vol_slider.value;
	}

	void LoadOptionsFile ()
	{
		if (!File.Exists(FilePath))
		{
			SaveOptionsFile();
		}
		else
		{
			// Empty entries are removed, so stray or trailing commas do not count toward the four
			// values.
			string[] dataValues = File.ReadAllText(FilePath).Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
			
			if(dataValues.Length != 4)
			{
				// On a wrong count the current field values are kept unchanged.
				Debug.LogError("File did not contain enough/contained too much data.");
				return;
			}
			else
			{
				// Invariant culture matches SaveOptionsFile, so "0.5" parses the same in every
				// locale.
				Music_Volume = System.Convert.ToSingle(dataValues[0], CultureInfo.InvariantCulture);
                Footstep_Volume = System.Convert.ToSingle(dataValues[1], CultureInfo.InvariantCulture);
                CoinPickup_Volume = System.Convert.ToSingle(dataValues[2], CultureInfo.InvariantCulture);
                Pillar_Volume = System.Convert.ToSingle(dataValues[3], CultureInfo.InvariantCulture);
			}
		}
	}

	void SaveOptionsFile ()
	{
		// Written in the order music, footstep, coin, pillar, e.g. "0.8,0.5,0.25,1", which
		// LoadOptionsFile reads back by position.
		string saveString = Music_Volume.ToString(CultureInfo.InvariantCulture) + ",";
		saveString += Footstep_Volume.ToString(CultureInfo.InvariantCulture) + ",";
		saveString += CoinPickup_Volume.ToString(CultureInfo.InvariantCulture) + ",";
		saveString += Pillar_Volume.ToString(CultureInfo.InvariantCulture);

		File.WriteAllText(FilePath,saveString);
	}

	void OnLevelWasLoaded (int level)
	{
		// Scene 0 brings new slider objects, so references are rebound by matching
		// VolumeSlider-tagged names, checked in the order Music, Coin, Foot, Pillar.
		if (level == 0)
		{
			GameObject[] sliders = GameObject.FindGameObjectsWithTag("VolumeSlider");
			Debug.Log(sliders.Length);

			foreach (GameObject slider in sliders)
			{
				Slider s = slider.GetComponent<Slider>();
				if (slider.name.Contains("Music"))
				{
					music_vol_slider = s;
				}
				else if (slider.name.Contains("Coin"))
				{
					coin_vol_slider = s;
				}
				else if (slider.name.Contains("Foot"))
				{
					footstep_vol_slider = s;
				}
				else if (slider.name.Contains("Pillar"))
				{
					pillar_vol_slider = s;
				}
			}
			if (sliders.Length > 0)
			{
				// Hides the parent of the first found slider so the panel starts closed.
				sliders[0].transform.parent.gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Keeps three volume levels in static fields, in PlayerPrefs and on UI sliders. Start loads the
 * saved volumes, finds the header labels and positions the sliders. The slider handlers turn
 * slider positions back into volumes, apply music and background volume to the main camera's audio
 * sources, refresh the numeric headers and save each value. Music and background sliders use 200
 * slider units per unit of volume, and effects use 100.
 */
using UnityEngine;
using UnityEngine.UI;


public class AudioSettings : MonoBehaviour
{
    /// <summary>
    /// Other code can read these static levels, but Start overwrites them from PlayerPrefs, so the
    /// 0.5 defaults only hold before that.
    /// </summary>
    public static float musicVolume = 0.5f;
    public static float effectVolume = 0.5f;
    public static float backgroundVolume = 0.5f;
    public Slider sliderMusicVolume;
    public Slider sliderEffectVolume;

    public Slider sliderBackgroundVolume;


    Text textMusicHeader;
    Text textEffectHeader;
    Text textBackgroundHeader;

    AudioSource musicSource;
    AudioSource backgroundSource;


    void Start()
    {
        InitializeValues();
    }

    void UpdateHeaders()
    {
        if (!TrickGame.isTrickGame)
        {
            textMusicHeader.text = Mathf.Floor(sliderMusicVolume.value).ToString();
            textEffectHeader.text = Mathf.Floor(sliderEffectVolume.value).ToString();
            textBackgroundHeader.text = Mathf.Floor(sliderBackgroundVolume.value).ToString();
        }
    }

    void InitializeValues()
    {
        // The main camera needs at least two AudioSources, because index 0 is taken as music and
        // index 1 as background.
        musicSource = Camera.main.GetComponents<AudioSource>()[0];
        backgroundSource = Camera.main.GetComponents<AudioSource>()[1];

        musicVolume = PlayerPrefs.GetFloat("MUSIC_VOLUME", 0.25f);
        effectVolume = PlayerPrefs.GetFloat("EFFECT_VOLUME", .5f);
        backgroundVolume = PlayerPrefs.GetFloat("BACKGROUND_VOLUME", 0.25f);
        if (!TrickGame.isTrickGame)
        {
            // Header labels are looked up only outside the trick game, which matches the guard in
            // UpdateHeaders.
            textMusicHeader = sliderMusicVolume.transform.Find("header/value").GetComponent<Text>();
            textEffectHeader = sliderEffectVolume.transform.Find("header/value").GetComponent<Text>();
            textBackgroundHeader = sliderBackgroundVolume.transform.Find("header/value").GetComponent<Text>();
        }


        // A saved music volume of 0.25 puts the slider at 50, and an effect volume of 0.5 also
        // gives 50. Sources and headers are already assigned, so any change handler these
        // assignments raise can use them.
        sliderMusicVolume.value = musicVolume * 200;
        sliderEffectVolume.value = effectVolume * 100;
        sliderBackgroundVolume.value = backgroundVolume * 200;

    }

    public void OnMusicSliderValueChange()
    {
        // This is the inverse of the scaling in InitializeValues: slider 50 gives 0.25.
        musicVolume = sliderMusicVolume.value / 200;
        musicSource.volume = musicVolume;
        UpdateHeaders();
        PlayerPrefs.SetFloat("MUSIC_VOLUME", musicVolume);
    }

    public void OnBackgroundSliderValueChange()
    {
        backgroundVolume = sliderBackgroundVolume.value / 200;
        backgroundSource.volume = backgroundVolume;
        UpdateHeaders();
        PlayerPrefs.SetFloat("BACKGROUND_VOLUME", backgroundVolume);
    }

    public void OnEffectSliderValueChanged()
    {
        // Effect volume only goes into the static field and prefs, and no source is changed here.
        effectVolume = sliderEffectVolume.value / 100;
        UpdateHeaders();
        PlayerPrefs.SetFloat("EFFECT_VOLUME", effectVolume);
    }
}

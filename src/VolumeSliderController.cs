/*
 * When the scene starts, sets the three sliders from VolumeController's stored levels so they show
 * the current settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSliderController : MonoBehaviour
{
    public Slider masterVolumeSlider;
    public Slider musicVolumeSlider;
    public Slider soundVolumeSlider;

    // Adjust sliders to stored values
    void Start()
    {
        masterVolumeSlider.value = VolumeController.masterVolume;
        musicVolumeSlider.value = VolumeController.musicVolume;
        soundVolumeSlider.value = VolumeController.soundVolume;
    }
}

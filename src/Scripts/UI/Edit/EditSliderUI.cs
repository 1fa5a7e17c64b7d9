/*
 * Keeps a seek slider, a time label and the play button label in step with Music. Update mirrors
 * the playback position each frame and locks the slider while music plays. Music's play, pause and
 * stop events relabel the button. Clicks, drags and ScollSlider move Music and tell EditGenerator
 * to follow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Slider))]
public class EditSliderUI : Singleton<EditSliderUI>, IPointerDownHandler, IDragHandler
{
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private Text playButtonText;

    private Music music;
    private Slider slider;
    private RectTransform sliderRect;


    private void Start()
    {
        music = Music.Instance;
        slider = GetComponent<Slider>();
        sliderRect = slider.GetComponent<RectTransform>();

        Music.Instance.onPlayMusic += PlayMusicEvent;
        Music.Instance.onPauseMusic += PauseMusicEvent;
        Music.Instance.onStopMusic += StopMusicEvent;
    }

    private void Update()
    {
        if (!music.isSetMusic) return;
        // Shows the time as minutes:seconds:milliseconds, so 75.25 seconds becomes 01:15:250.
        timeText.text = TimeSpan.FromSeconds(music.currentSec).ToString(@"mm\:ss\:fff");
        slider.interactable = !music.isPlaying;
        // Position as a fraction from 0 to 1: sample 441000 of 882000 gives 0.5.
        slider.value = (float)music.currentSample / (float)music.maxSample;
    }

    private void PlayMusicEvent()
    {
        playButtonText.text = "Pause";
    }

    private void PauseMusicEvent()
    {
        playButtonText.text = "Play";
    }

    private void StopMusicEvent()
    {
        playButtonText.text = "Play";
    }

    public void OnPlayButton()
    {
        music.OnPlayMusic();
    }

    public void OnStopButton()
    {
        music.OnStopMusic();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ChangeSlider();
    }

    public void OnDrag(PointerEventData eventData)
    {
        ChangeSlider();
    }

    private void ChangeSlider()
    {
        if (!slider.interactable) return;
        Vector3 position = sliderRect.InverseTransformPoint(Input.mousePosition);
        // Maps local x from the range -960 to 960 onto 0 to 1: x = 0 gives 0.5, and anything past
        // either end is clamped.
        slider.value = Mathf.Clamp((position.x + 960f), 0f, 1920f) / 1920f;
        Music.Instance.OnChangeMusicSlide(slider.value);
        EditGenerator.Instance.OnChangeMusicSlide();
    }

    public void ScollSlider(bool isUp)
    {
        // Steps by notePerSec * 4 / maxTime of the slider range, e.g. 0.5 * 4 / 120 ≈ 0.0167,
        // downward when isUp is false, then clamps to the range 0 to 1.
        float amount = slider.value + (float)(music.notePerSec * 4d / music.maxTime * (isUp ? 1f : -1f));
        amount = Mathf.Clamp(amount, 0f, 1f);
        slider.value = amount;
        Music.Instance.OnChangeMusicSlide(slider.value);
        EditGenerator.Instance.OnChangeMusicSlide();
    }
}

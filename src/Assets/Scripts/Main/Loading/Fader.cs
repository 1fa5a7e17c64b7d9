using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 화면을 어둡게 한 뒤 다음 일을 합니다.
/// </summary>
public class Fader : Singleton<Fader>
{
    private const float FADE_TIME = 0.5f;

    [SerializeField]
    private Image fadeImage = null;

    public void FadeOut(Action onEndFade)
    {
        fadeImage.gameObject.SetActive(true);
        StartCoroutine(IEFadeOut(onEndFade));
    }

    private IEnumerator IEFadeOut(Action onEndFade)
    {
        for (float time = 0f; time < FADE_TIME; time += Time.deltaTime)
        {
            fadeImage.color = new Color(0f, 0f, 0f, time / FADE_TIME);
            yield return null;
        }

        fadeImage.color = new Color(0f, 0f, 0f, 1f);
        onEndFade?.Invoke();
    }
}

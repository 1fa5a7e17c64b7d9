/*
 * Cross-fades two stacked images through shuffled sprites. On its own faster timer, it does the
 * same for two stacked text labels through shuffled tips. Each pair works the same way: the front
 * element fades out while the back fades in, and after a hold the back's content moves to the
 * front and the back takes the next item from a queue. A queue is refilled from its serialized
 * array whenever it runs empty, so each item is shown once per round before any item repeats.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RandomBack : MonoBehaviour
{
    [Header("Sprite")]
    [SerializeField]
    private Image imageFront = null;
    [SerializeField]
    private Image imageBack = null;
    [SerializeField]
    private Sprite[] sprites = null;
    [Header("Tip")]
    [SerializeField]
    private TMP_Text textFront = null;
    [SerializeField]
    private TMP_Text textBack = null;
    [SerializeField]
    private string[] tips = null;

    /// <summary>
    /// Holds the sprites still to be shown in this round. GetSprite refills it when it is empty.
    /// </summary>
    private Queue<Sprite> spriteQueue = new Queue<Sprite>();
    private const float CONVERT_SPRITE_TIME = 2f;
    /// <summary>
    /// Seconds since the last sprite swap. It decides when the next swap happens.
    /// </summary>
    private float spriteTime = 0f;
    /// <summary>
    /// Fade progress in seconds, clamped to 0..CONVERT_SPRITE_TIME and mapped to the two alphas.
    /// </summary>
    private float spriteValue = 0f;

    private Queue<string> tipQueue = new Queue<string>();
    private const float CONVERT_TEXT_TIME = 0.5f;
    private float textTime = 0f;
    private float textValue = 0f;

    private Sprite GetSprite()
    {
        if (spriteQueue.Count <= 0)
        {
            // Copies the serialized array so shuffling leaves the inspector order untouched,
            // unlike GetTip.
            List<Sprite> list = new List<Sprite>();
            foreach (Sprite item in sprites)
            {
                list.Add(item);
            }
            // Thirty random pair swaps mix the list. A pair with equal indices leaves the list
            // unchanged.
            for (int i = 0; i < 30; i++)
            {
                int rand1 = Random.Range(0, sprites.Length);
                int rand2 = Random.Range(0, sprites.Length);
                Sprite temp = list[rand1];
                list[rand1] = list[rand2];
                list[rand2] = temp;
            }
            spriteQueue = new Queue<Sprite>(list);
        }
        return spriteQueue.Dequeue();
    }

    private string GetTip()
    {
        if (tipQueue.Count <= 0)
        {
            // Shuffles the tips array itself, so its order carries over from one refill to the
            // next.
            for (int i = 0; i < 100; i++)
            {
                int rand1 = Random.Range(0, tips.Length);
                int rand2 = Random.Range(0, tips.Length);
                string temp = tips[rand1];
                tips[rand1] = tips[rand2];
                tips[rand2] = temp;
            }
            tipQueue = new Queue<string>(tips);
        }
        return tipQueue.Dequeue();
    }

    private void Start()
    {
        imageFront.sprite = GetSprite();
        imageBack.sprite = GetSprite();
        textFront.text = GetTip();
        textBack.text = GetTip();
        spriteValue = 0f;
        textValue = 0f;
    }

    private void Update()
    {
        UpdateSprite();
        UpdateText();
    }

    private void UpdateSprite()
    {
        // The cycle is 2 * 2 + 2 = 6 seconds long. The fade finishes after 2 seconds, and the rest
        // is a hold with the back fully shown.
        if (spriteTime >= (CONVERT_SPRITE_TIME * 2f) + 2f)
        {
            spriteTime = 0f;
            spriteValue = 0f;
            // Moving the back sprite to the front while resetting the value to 0 makes the front
            // fully opaque with the same picture, so the swap shows no jump.
            imageFront.sprite = imageBack.sprite;
            imageBack.sprite = GetSprite();
        }

        spriteTime += Time.deltaTime;
        spriteValue = Mathf.Clamp(spriteValue + Time.deltaTime, 0f, CONVERT_SPRITE_TIME);
        // Example: with spriteValue 0.5, the front alpha is 0.75 and the back alpha 0.25. The two
        // alphas always add up to 1.
        Color front = new Color(1f, 1f, 1f, (CONVERT_SPRITE_TIME - spriteValue) / CONVERT_SPRITE_TIME);
        Color back = new Color(1f, 1f, 1f, spriteValue / CONVERT_SPRITE_TIME);

        imageFront.color = front;
        imageBack.color = back;
    }

    private void UpdateText()
    {
        // The text cycle is 0.5 * 2 + 4 = 5 seconds long, with the half-second fade at its start.
        if (textTime >= (CONVERT_TEXT_TIME * 2f) + 4f)
        {
            textTime = 0f;
            textValue = 0f;
            textFront.text = textBack.text;
            textBack.text = GetTip();
        }

        textTime += Time.deltaTime;
        textValue = Mathf.Clamp(textValue + Time.deltaTime, 0f, CONVERT_TEXT_TIME);
        Color front = new Color(1f, 1f, 1f, (CONVERT_TEXT_TIME - textValue) / CONVERT_TEXT_TIME);
        Color back = new Color(1f, 1f, 1f, textValue / CONVERT_TEXT_TIME);

        textFront.color = front;
        textBack.color = back;
    }
}

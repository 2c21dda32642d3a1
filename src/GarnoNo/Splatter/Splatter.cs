/*
 * Animates a pooled splat sprite: callers set its sprite and color, run FadeIn as a coroutine to
 * grow it from one scale to another, then run FadeOut to fade its alpha to zero after a delay, and
 * FadeOut ends by calling Deactivate. Both coroutines move a 0-to-1 progress value forward by
 * frame time divided by the duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo.Splatter
{
    public class Splatter : PoolableObject
    {
        public override void CleanUp()
        {
        }

        public override void Init()
        {
        }

        void Start()
        {
        }

        public void SetSprite(Sprite sprite)
        {
            spriteRenderer.sprite = sprite;
        }

        public void SetColor(Color color)
        {
            spriteRenderer.color = color;
        }


        public IEnumerator FadeIn(float fadeDuration, Vector3 initialScale, Vector3 endScale)
        {
            float t = 0.0f;
            while (t < 1.0f)
            {
                // Example: fadeDuration 0.5 at 0.1 s per frame adds 0.2 each frame, so the scale
                // reaches endScale in about five frames.
                t += Time.deltaTime / fadeDuration;
                transform.localScale = Vector3.Lerp(initialScale, endScale, t);
                yield return null;
            }

            transform.localScale = endScale;
        }

        public IEnumerator FadeOut(float fadeOutStartDelay, float fadeOutDuration)
        {
            yield return new WaitForSeconds(fadeOutStartDelay);

            // Only alpha changes; RGB stays whatever SetColor last set.
            Color initialColor = spriteRenderer.color;
            Color endColor = initialColor;
            endColor.a = 0.0f;

            float t = 0.0f;
            while (t < 1.0f)
            {
                t += Time.deltaTime / fadeOutDuration;
                spriteRenderer.color = Color.Lerp(initialColor, endColor, t);
                yield return null;
            }

            spriteRenderer.color = endColor;

            Deactivate();
        }
    }
}

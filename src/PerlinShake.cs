/*
 * Shakes the object's local position in x and y using noise, then puts it back where it started.
 * PlayShake, or ticking test in the inspector, runs the Shake coroutine. Shake records the start
 * position and the shaking flag, which PlayShake reads to undo an interrupted shake. The offset
 * keeps full strength for the first half of duration, then fades linearly to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PerlinShake : MonoBehaviour
{
    public float duration = 0.5f;
    public float speed = 1.0f;
    public float magnitude = 0.1f;
    public bool test;
    Vector3 originalCamPos;
    bool shaking;

    public void PlayShake()
    {
        // Stopping first keeps a single shake running; a new call puts the object back and
        // restarts the decay.
        StopAllCoroutines();
        // A stopped coroutine never reaches its reset lines, so the object would otherwise stay
        // offset. The next Shake would then record that offset as its rest position.
        if (shaking)
            transform.localPosition = originalCamPos;
        StartCoroutine("Shake");
    }

    // Update is called once per frame
    void Update()
    {
        if (test)
        {
            test = false;
            PlayShake();
        }
    }

    IEnumerator Shake()
    {

        float elapsed = 0.0f;

        originalCamPos = transform.localPosition;
        shaking = true;

        // The random offset makes each shake sample a different stretch of noise. Alpha then
        // advances by speed over the whole shake.
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // The damper stays at 1 until halfway, then falls to 0. At 75% complete, 2·0.75−1
            // gives 0.5, so the damper is 0.5.
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            // map noise to [-1, 1]
            float alpha = randomStart + speed * percentComplete;
            float x = Util.Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
            float y = Util.Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            // Z is left at its rest value, so the shake only moves the object sideways and up or
            // down.
            transform.localPosition = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        transform.localPosition = originalCamPos;
        shaking = false;
    }
}

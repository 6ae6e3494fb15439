/*
 * Swings the object back and forth about the z axis each frame. The swing range and per-frame step
 * both scale with maxSpeedZ, which decays steadily and grows while horizontal input pushes in the
 * current swing direction. The direction flips when the z angle passes a bound.
 */
using UnityEngine;

public class PendulumScript : MonoBehaviour {
    public float maxAngle;

    public float minAngle;

    public float currentSpeedZ;

    public float incrementSpeedZ;

    public float maxSpeedZ;

    public float speedToAdd;

    public float weightToAdd;

    public float borderForce;

    public bool active;

    public addForce forceToAdd;
    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        incrementSpeedZ = 0.5f*(maxSpeedZ / 7);
        // The range is centred on 180 degrees; for example, maxSpeedZ 3 gives bounds of 150 to
        // 210.
        maxAngle = 180 + maxSpeedZ*10;
        minAngle = 180 - maxSpeedZ * 10;
        
        if (maxSpeedZ > 0) {
            maxSpeedZ -= 0.005f;
        }

        if (maxSpeedZ <= 0) {
            maxSpeedZ = 0;
        }

        // The direction flips only while moving toward the exceeded bound, so the turn happens
        // once per crossing.
        if (transform.eulerAngles.z < minAngle && forceToAdd == addForce.negative)
        {
            forceToAdd = addForce.positive;
            weightToAdd = 0;

        }

        if (transform.eulerAngles.z > maxAngle && forceToAdd == addForce.positive)
        {
            forceToAdd = addForce.negative;
            weightToAdd = 0;
        }

        switch (forceToAdd)
        {
            case addForce.none:
                break;
            case addForce.positive:
                if (currentSpeedZ < maxSpeedZ)
                    currentSpeedZ += incrementSpeedZ;

                // Input builds amplitude only when it matches the swing direction, and only while
                // maxSpeedZ is below 9.
                if (ETCInput.GetAxis("Horizontal") > 0 && maxSpeedZ < 9 && active)
                    maxSpeedZ += 2*Time.deltaTime;

                break;
            case addForce.negative:
                if (currentSpeedZ > -maxSpeedZ)
                currentSpeedZ -= incrementSpeedZ;

                if (ETCInput.GetAxis("Horizontal") < 0 && maxSpeedZ < 9 && active)
                    maxSpeedZ += 2*Time.deltaTime;

                break;
            default:
                break;
        }


        // Once the amplitude decays to zero, the object stops rotating.
        if (maxSpeedZ > 0)
            transform.Rotate(0, 0, currentSpeedZ + weightToAdd);
    }

    public enum addForce
    {
        none,
        positive,
        negative
    }
}

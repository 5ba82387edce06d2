/*
 * Orbits this object about the world up axis around the target's starting position, stepping on
 * the touch pad's vertical input. RotateAround turns the object as it moves, so it keeps facing
 * the point it looked at in Start.
 */
using UnityEngine;

public class AdCamera : MonoBehaviour
{
    public SimpleTouchPad touchPad;

    public float rotationSpeed = 10f;
    public float speed = 10f;

    public GameObject target;
    private float currentTranslation;
    private Vector3 point;

    void Start()
    {
        point = target.transform.position;
        this.transform.LookAt(point);
    }

    void FixedUpdate()
    {

        float upDownTranslation;
        Vector2 axis = touchPad.GetDirection();

        
        upDownTranslation = axis.y * speed;
        // Steps only when the scaled input changes: y of 0.3 gives 3 and turns +5 degrees, and
        // later frames that still give 3 turn nothing.
        if (currentTranslation != upDownTranslation)
        {
            currentTranslation = upDownTranslation;

            this.transform.RotateAround(point, new Vector3(0.0f, 1.0f, 0.0f), 5.0f * (axis.y >= 0 ? 1.0f : -1.0f));
        }


    }
}

using UnityEngine;

/// <summary>
/// Touch pad: the direction of the finger's drag since it went down, zero while not touched.
/// </summary>
public class SimpleTouchPad : MonoBehaviour
{
    private Vector2 _origin;
    private Vector2 _direction;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _origin = Input.mousePosition;
        }
        _direction = Input.GetMouseButton(0) ? ((Vector2)Input.mousePosition - _origin).normalized : Vector2.zero;
    }

    public Vector2 GetDirection()
    {
        return _direction;
    }
}

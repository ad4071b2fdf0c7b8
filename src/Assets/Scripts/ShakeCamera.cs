/*
 * Shakes a camera by adding a fixed offset to its position each frame while a frame counter runs,
 * and FixedUpdate keeps easing the camera's x and y back toward zero with SmoothDamp.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeCamera : MonoBehaviour
{
    public static ShakeCamera instance;

    public Vector2 velocity;
    public float smoothTimeX;
    public float smoothTimeY;

    public Transform cam;

    float shakeTimer = 0;
    Vector2 shakeAmount;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnEnable()
    {
        shakeTimer = -1;
    }

    void FixedUpdate()
    {
        float posX = Mathf.SmoothDamp(cam.position.x, 0, ref velocity.x, smoothTimeX);
        float posY = Mathf.SmoothDamp(cam.position.y, 0, ref velocity.y, smoothTimeY);

        cam.position = new Vector3(posX, posY, cam.position.z);
    }

    public void Update()
    {
        if (shakeTimer > 0)
        {
            Vector2 shakeAmt = shakeAmount;
            cam.position = new Vector3(cam.position.x + shakeAmt.x, cam.position.y + shakeAmt.y, cam.position.z);
            // Counts frames, not seconds: shakeDur 3 applies the offset on three Update calls.
            shakeTimer--;
        }
    }

    public void Shake(float shakePwr, float shakeDur, float angle)
    {
        // The offset points opposite the angle's direction: angle 0 and power 0.5 give (-0.5, 0).
        shakeAmount = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle)) * shakePwr * -1;
        shakeTimer = shakeDur;
    }
}

using UnityEngine;

public class UIJoyStick : MonoBehaviour
{
    // Knob offset from the centre divided by radius, each in -1..1.
    public float joyStickPosX;

    public float joyStickPosY;

    // How far (in UI pixels) the knob can be dragged from the centre.
    public float radius = 50f;

    private Transform knob;

    private Vector2 dragOffset;

    void Awake()
    {
        knob = transform.GetChild(0);
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            PlaneController.planeInctance.SetPressingJoystick(true);

            // A plane put on an obstacle by a wrench stays blocked until it is moved off.
            if (!Killer.isOnKiller)
                ThrottleButton.instance.SetThrottleIsReady();
        }
        else
        {
            dragOffset = new Vector2(0f, 0f);
            knob.localPosition = new Vector3(0f, 0f, 0f);
            joyStickPosX = 0f;
            joyStickPosY = 0f;

            PlaneController.planeInctance.SetPressingJoystick(false);
            ThrottleButton.instance.SetThrottleNeedToPushJoyStick();
        }
    }

    void OnDrag(Vector2 delta)
    {
        dragOffset = new Vector2(Mathf.Clamp(dragOffset.x + delta.x, -radius, radius), Mathf.Clamp(dragOffset.y + delta.y, -radius, radius));

        knob.localPosition = new Vector3(dragOffset.x, dragOffset.y, 0f);

        joyStickPosX = Mathf.Clamp(dragOffset.x / radius, -1f, 1f);
        joyStickPosY = Mathf.Clamp(dragOffset.y / radius, -1f, 1f);
    }
}

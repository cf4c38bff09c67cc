/*
 * Status ailment that tilts the camera: Initialize asks cameraRotateToZ to turn by rotateAngle
 * minus the up vector's current angle from world up, and Destruct eases cameraRotateTo back to
 * identity.
 */
using UnityEngine;

public class BadWithDirections : StatusAilment
{
    public RotateTo cameraRotateTo;
    public RotateToZ cameraRotateToZ;

    public float rotateAngle = 30;

    protected override void Initialize()
    {
        var currentAngle = cameraRotateTo.transform.up.ToVector2().TargetAngle(Vector2.up);
        cameraRotateToZ.ChangeRotation(rotateAngle - currentAngle, 1, EasingType.Smooth);
    }

    protected override void Destruct()
    {
        cameraRotateTo.ChangeRotation(Quaternion.identity, 1, EasingType.Linear);
    }
}

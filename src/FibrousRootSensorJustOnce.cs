/*
 * Lets the switch fire the root for the first Girl only; after that every entry is ignored, and
 * the empty exit handler keeps the on sprite showing.
 */
using UnityEngine;

public class FibrousRootSensorJustOnce : FibrousRootSensor
{
    bool switchPushed;

    protected override void OnTriggerEnter(Collider collider)
    {
        if (this.switchPushed)
        {
            return;
        }

        if (transform.position.y - collider.transform.position.y < 0)
        {
            return;
        }

        collider.transform.FindComponent<Girl>((Girl girl) =>
        {
            this.fibrousRoot.ImmidiateEnable();
            this.switchPushed = true;
        });
        this.switchSpriteRenderer.sprite = this.onSprite;
    }

    protected override void OnTriggerExit(Collider collider)
    {
    }
}

/*
 * Acts as a floor switch: a collider entering from level or below shows the on sprite and, if it
 * carries Girl, makes the linked root appear at once; leaving from below shows the off sprite.
 */
using UnityEngine;

public class FibrousRootSensor : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;

    protected SpriteRenderer switchSpriteRenderer;

    public FibrousRoot fibrousRoot;

    void Awake()
    {
        this.transform.FindChildComponent<SpriteRenderer>((SpriteRenderer sr) =>
        {
            this.switchSpriteRenderer = sr;
        });
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        // A negative difference means the collider is above the switch, so it is ignored.
        if (transform.position.y - collider.transform.position.y < 0)
        {
            return;
        }

        collider.transform.FindComponent<Girl>((Girl girl) =>
        {
            this.fibrousRoot.ImmidiateEnable();
        });

        this.switchSpriteRenderer.sprite = this.onSprite;
    }

    protected virtual void OnTriggerExit(Collider collider)
    {
        if(transform.position.y - collider.transform.position.y < 0)
        {
            return;
        }
        this.switchSpriteRenderer.sprite = this.offSprite;
    }
}

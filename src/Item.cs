/*
 * Generic pickup that starts a StatusAilment of type T when a collider whose name contains "Girl"
 * enters its trigger. Start shifts it in Z and gives matching SpriteStudio materials this item's
 * texture. For a level above zero, Start also attaches a level badge from RadishManager. On pickup
 * the item disables its collider, hides the badge, plays the pop animation and is destroyed from
 * its callback. It then finds the scene object named after T, copies effectHeight into it and lets
 * the subclass's Invocation configure and begin the ailment.
 */
using UnityEngine;

public abstract class Item<T> : MonoBehaviour where T : StatusAilment
{
    public Texture2D texture;
    public string materialName = "trap_dark";

    [Range(0, 3)]
    public int level = 0;

    ItemLevel itemLevel;

    [Header("効果持続距離")]
    public float effectHeight = 10;

    private void Start()
    {
        transform.AddPositionZ(-7);
        transform.FindChildrensComponent<Script_SpriteStudio_Root>((Script_SpriteStudio_Root pr) =>
        {
            for (int i = 0, len = pr.TableMaterial.Length; i < len; i++)
            {
                if (pr.TableMaterial[i].name.Contains(materialName))
                {
                    // A new Material is built from the shared one, so the texture swap changes
                    // only this item and leaves the shared material asset untouched.
                    Material material = new Material(pr.TableMaterial[i]);
                    material.mainTexture = texture;
                    pr.TableMaterial[i] = material;
                }
            }
        });

        if (0 < level)
        {
            itemLevel = Instantiate(RadishManager.Instance.itemLevelPrefab);
            itemLevel.Initialize(level);
            // The badge's spawned position is read before parenting and reapplied as a local
            // position, so the prefab's placement becomes an offset from this item.
            var p = itemLevel.transform.position;
            itemLevel.transform.parent = transform;
            itemLevel.transform.localPosition = p;
        }
    }

    /// <summary>
    /// 効果の適用（子クラスで実装）
    /// </summary>
    /// <param name="target">対象の状態異常</param>
    protected abstract void Invocation(T target);

    private void OnTriggerEnter(Collider collider)
    {
        if (!collider.name.Contains("Girl"))
        {
            return;
        }

        // Turning the collider off first keeps further contacts from picking the item up again
        // while the pop animation plays.
        GetComponent<Collider>().enabled = false;
        if (itemLevel)
            itemLevel.gameObject.SetActive(false);

        transform.FindChildrensComponent<Script_SpriteStudio_Root>((animation) =>
        {
            SoundManager.Instance.PlaySE("Sounds/SE/se_ojyamaGet");

            animation.AnimationPlay("pop", 1, () =>
            {
                Destroy(gameObject);
            });
        });


        // The ailment must live on a GameObject named exactly like the type, for example
        // Confusion. effectHeight is copied before Invocation, so Begin uses this item's duration.
        GameObject.Find(typeof(T).Name).transform.FindComponent<T>((T t) =>
        {
            t.effectHeight = effectHeight;
            Invocation(t);
        });
    }
}

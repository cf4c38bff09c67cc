/*
 * Pickup that passes its inherited level to Darkness, then begins it.
 */
using UnityEngine;

public class ItemDarkness : Item<Darkness>
{
    protected override void Invocation(Darkness target)
    {
        target.level = level;
        target.Begin();
    }
}

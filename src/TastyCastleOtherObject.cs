/*
 * Castle-style object whose Init refills hp to the given maximum and stops any running poison
 * coroutine; AnimationReset does nothing here.
 */
using UnityEngine;

public class TastyCastleOtherObject : TastyCastleObject
{
    public virtual void Init(float maxHp)
    {
        this.maxHp = maxHp;
        hp = maxHp;
        poisonCount = 3;

        if (poisonRoutine != null)
            StopCoroutine(poisonRoutine);

        poisonRoutine = null;
    }

    public virtual void AnimationReset()
    { }
}

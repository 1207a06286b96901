/*
 * Turns a fresh left click on a SKILL-layer collider into a paid bomb launch. The coin cost comes
 * from SkillData entry 11. Only when onUseCoin accepts it does the code play a sound, take pooled
 * skill 99 and launch it from the shelling point toward the cursor.
 */
using UnityEngine;

public class ContinuousShellingField : Skill
{
    private Ray ray;
    private RaycastHit2D hit2d;
    private GameObject shellingPoint;
    private int layerMask;
    private bool isPress;

    public void Init(Vector3 position, GameObject shellingPoint)
    {
        isPress = false;
        this.shellingPoint = shellingPoint;
        transform.position = position;
        // The mask has only the SKILL layer bit set, so the raycast ignores colliders on every
        // other layer.
        layerMask = 1 << (int)eLayer.SKILL;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !isPress)
        {
            // isPress blocks further launches until the button is released, even when this click
            // hits nothing.
            isPress = true;

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            hit2d = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, layerMask);

            if (hit2d.collider != null)
            {
                if (EventManager.Instance.onUseCoin(DataManager.Instance.GetDataList<SkillData>()[11].cost_coin))
                {
                    EventManager.Instance.onPlaySound(6);
                    GameObject projectile = ObjectPool.Instance.GetSkill(99);
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    projectile.GetComponent<ContinuousShelling>().Init(shellingPoint.transform.localPosition, mousePos);
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isPress = false;
        }
    }
}

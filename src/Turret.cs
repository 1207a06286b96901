/*
 * Aims and fires a turret while its detection box widens over time. During play, Update waits 7
 * seconds and then grows the BoxCollider2D rightward until its width reaches range; the first
 * qualifying enemy that enters becomes targetObject. Update turns the barrel toward that target,
 * or toward the root GameLauncher's arrObject[1] when onBySynevan holds and the box is full size,
 * and starts AttackImpl. ShootingTurret spawns a pooled SplashAttack at targetPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour
{
    public GameObject turret;
    public float attackDamage;
    private Vector3 turretangle;
    private Vector3 targetPos;

    private float range;
    private float attackDelay;

    public GameObject targetObject;

    private BoxCollider2D colliderBox;
    private Vector2 offsetVector;
    private Vector2 sizeVector;
    private bool isShooting;

    private Coroutine attackRoutine;
    public Animation anim;
    private float idleTime;

    public ParticleSystem shootParticle;

    private void Awake()
    {
        // The barrel rest angle is 20° about z, which ResetAngle applies.
        turretangle = new Vector3(0, 0, 20);
        // The box is 5 high and sits 0.9 below the pivot; only its x offset and width change
        // later.
        offsetVector = new Vector2(0, -0.9f);
        sizeVector = new Vector2(0, 5);
        colliderBox = GetComponent<BoxCollider2D>();
    }
    public void Init()
    {
        attackRoutine = null;

        targetObject = null;

        attackDamage = DataManager.Instance.GetSkillCalculateValueByFloat(1);
        // The detection width is 90% of the data value and is compared with the box width.
        range = DataManager.Instance.GetSkillCalculateValueByFloat(22) * 0.9f;
        attackDelay = DataManager.Instance.GetSkillCalculateValueByFloat(23);

        ResetCollider();

        idleTime = 0;
    }

    public void ResetAngle()
    {
        turret.transform.eulerAngles = turretangle;
    }

    public void ResetCollider()
    {
        offsetVector.x = 0;
        sizeVector.x = 0;
        colliderBox.offset = offsetVector;
        colliderBox.size = sizeVector;
    }

    private void Update()
    {
        if(EventManager.Instance.onGetisPlaying())
        {
            // idleTime counts only during play and is reset only in Init, so the 7-second wait
            // happens once per Init.
            if(idleTime < 7f)
            {
                idleTime += Time.deltaTime;
            }
            else
            {
                if (sizeVector.x < range)
                {
                    // The offset grows at half the width rate, so the box's left edge stays on the
                    // pivot while its right edge moves out 9 units per second; a range of 9 takes
                    // about one second. The last step can pass range by one frame's growth.
                    offsetVector.x += 4.5f * Time.deltaTime;
                    sizeVector.x += 9f * Time.deltaTime;
                    colliderBox.offset = offsetVector;
                    colliderBox.size = sizeVector;
                }

                if (targetObject != null)
                {
                    targetPos = targetObject.transform.position;
                    Vector2 dir;

                    // Bosses are aimed at 2 units higher, and targetPos is also where
                    // ShootingTurret places the shot.
                    if (targetObject.layer == (int)eLayer.BOSS)
                        targetPos.y += 2;

                    dir.x = targetPos.x - turret.transform.position.x;
                    dir.y = targetPos.y - turret.transform.position.y;

                    // Atan2(x, y) measures clockwise from +y; negating it and adding 90 gives a z
                    // rotation from +x. Example: dir (1, 0) gives −90 + 90 = 0°, and dir (0, 1)
                    // gives 90°.
                    float angle = -Mathf.Rad2Deg * Mathf.Atan2(dir.x, dir.y) + 90;
                    Quaternion target = Quaternion.Euler(turret.transform.rotation.eulerAngles.x, turret.transform.rotation.eulerAngles.y, angle);
                    // Slerp by deltaTime × 5 eases the barrel part of the way each frame instead
                    // of snapping it.
                    turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, target, Time.deltaTime * 5f);

                    // attackRoutine stays set while the loop runs, which prevents a second firing
                    // loop.
                    if (attackRoutine == null)
                        attackRoutine = StartCoroutine(AttackImpl());

                    // The target must carry a TastyCastleUnit. A dead or inactive target is
                    // dropped and the box shrinks to zero, so detection starts again as it
                    // regrows.
                    if (!targetObject.activeSelf || targetObject.GetComponent<TastyCastleUnit>().isDie)
                    {
                        targetObject = null;
                        ResetCollider();
                    }
                        
                }
                else if (EventManager.Instance.onBySynevan())
                {
                    // Without a target, this aim starts only once the box has reached full range.
                    if (sizeVector.x < range)
                        return;
                    targetPos = transform.root.GetComponent<GameLauncher>().arrObject[1].transform.position;
                    Vector2 dir;

                    dir.x = targetPos.x - turret.transform.position.x;
                    dir.y = targetPos.y - turret.transform.position.y;

                    float angle = -Mathf.Rad2Deg * Mathf.Atan2(dir.x, dir.y) + 90;
                    Quaternion target = Quaternion.Euler(turret.transform.rotation.eulerAngles.x, turret.transform.rotation.eulerAngles.y, angle);
                    turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, target, Time.deltaTime * 5f);

                    if (attackRoutine == null)
                        attackRoutine = StartCoroutine(AttackImpl());
                }
            }
        }
        else
        {
            // Leaving play clears the target, which ends AttackImpl at its next check.
            targetObject = null;
        }
    }

    public void ShootingTurret()
    {
        if(EventManager.Instance.onGetisPlaying())
        {
            EventManager.Instance.onPlaySound(23);
            shootParticle.Play();
            if (targetObject != null)
            {
                if (targetObject != null)
                {
                    // Bosses and ENEMYRANGE targets get the SPLASH_HIT effect and others get
                    // SPLASH_BULLET; both deal attackDamage as POISON to targetObject.
                    if (targetObject.layer == (int)eLayer.BOSS || targetObject.layer == (int)eLayer.ENEMYRANGE)
                    {
                        SplashAttack turretArrow = ObjectPool.Instance.GetSpecialAttack("Splash", (int)eObject.SPLASH_HIT, targetPos).GetComponent<SplashAttack>();
                        turretArrow.Init((int)eTheme.POISON, attackDamage, 1, targetObject);
                    }
                    else
                    {
                        SplashAttack turretArrow = ObjectPool.Instance.GetSpecialAttack("Splash", (int)eObject.SPLASH_BULLET, targetPos).GetComponent<SplashAttack>();
                        turretArrow.Init((int)eTheme.POISON, attackDamage, 1, targetObject);
                    }

                }
            }
            else if(EventManager.Instance.onBySynevan())
            {
                // Here the shot spawns at the targetPos last set by Update, and it is initialised
                // only if arrObject[1] exists.
                SplashAttack turretArrow = ObjectPool.Instance.GetSpecialAttack("Splash", (int)eObject.SPLASH_HIT, targetPos).GetComponent<SplashAttack>();
                if (transform.root.GetComponent<GameLauncher>().arrObject[1] != null)
                turretArrow.Init((int)eTheme.POISON, attackDamage, 1, transform.root.GetComponent<GameLauncher>().arrObject[1].gameObject);
            }
        }
    }

    public IEnumerator AttackImpl()
    {
        // The first shot comes 0.4 seconds after the routine starts.
        yield return new WaitForSeconds(0.4f);
        isShooting = true;

        while (true)
        {
            anim.Play("turret_shooting");
            yield return new WaitForSeconds(attackDelay);
            // With no target, as on the onBySynevan path, the loop ends after one shot and Update
            // starts a new routine, so that path fires every 0.4 s + attackDelay.
            if(targetObject == null)
            {
                isShooting = false;
                break;
            }
        }
        // Clearing attackRoutine lets Update start a new loop for the next target.
        if (attackRoutine != null)
        {
            StopCoroutine(attackRoutine);
            attackRoutine = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the first enemy tagged EnemyObject and off the ENEMYRANGE layer is taken; later
        // entrants are ignored until the target clears.
        if (collision.CompareTag("EnemyObject") && collision.gameObject.layer != (int)eLayer.ENEMYRANGE && targetObject == null)
        {
            targetObject = collision.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only the current target leaving resets the box. As the box grows back from zero width,
        // enemies already in reach are picked up again.
        if(collision.gameObject == targetObject)
        {
            targetObject = null;
            ResetCollider();
        }
    }
}

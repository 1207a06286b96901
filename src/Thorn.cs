/*
 * Thorn field attack. Trigger enter and exit keep lists of the units touching it on layer 9 and on
 * the PLAYERRANGE layer, plus the AllyCastle once it enters. Update damages them every 0.2 seconds
 * until HideThorn stops it. Init resets the lists and the timer, since the pooled object is
 * reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class Thorn : Skill {
    public float damage;
    private List<TastyCastleUnit> unitList;
    private List<TastyCastleUnit> unitListFly;
    private TastyCastleOtherObject otherObject;
    private float elapsedTime;
    public bool isThorn;
    private Animation anim;
    protected override void Awake() {
        base.Awake();
        unitList = new List<TastyCastleUnit>();
        unitListFly = new List<TastyCastleUnit>();
        anim = GetComponent<Animation>();
    }

    public void Init(float damage) {
        elapsedTime = 0;
        unitList.Clear();
        unitListFly.Clear();
        otherObject = null;
        isThorn = true;
        this.damage = damage;
        anim.Play("pattern_thorn");
    }

    void Update() {
        if (isThorn == true) {
            elapsedTime += Time.deltaTime;
            // The timer resets to 0 rather than subtracting, so a tick lands on the first frame
            // past 0.2 seconds, about five times a second.
            if (elapsedTime >= 0.2) {
                elapsedTime = 0;
                TakeThornDamage();
            }
        }
    }

    public void TakeThornDamage() {
        // Layer 9 units take full damage, PLAYERRANGE units take half and the castle takes full,
        // with the castle hit placed at the thorn's y. For example, damage 13 deals 13, 6.5 and 13
        // per tick.
        for (int i = 0; i < unitList.Count; i++) {
            unitList[i].TakeDamage(3, damage, TastyCastleObject.eAttackType.STING, 0f);
        }
        for (int i = 0; i < unitListFly.Count; i++) {
            unitListFly[i].TakeDamage(3, damage/2.0f, TastyCastleObject.eAttackType.STING, 0f);
        }
        if (otherObject != null) {
            otherObject.TakeDamage(3, damage, TastyCastleObject.eAttackType.STING, transform.position.y);
        }
    }

    public void HideThorn() {
        isThorn = false;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        Debug.Log(collision.name);
        if (collision.gameObject.layer == 9) {
            TastyCastleUnit unit = collision.GetComponent<TastyCastleUnit>();
            // Entries are not checked for duplicates, and each exit removes one matching entry.
            unitList.Add(unit);
        }
        if (collision.gameObject.layer == (int)eLayer.PLAYERRANGE) {
            TastyCastleUnit unit = collision.GetComponent<TastyCastleUnit>();
            unitListFly.Add(unit);
        }
        if (collision.gameObject.name == "AllyCastle") {
            otherObject = collision.GetComponent<TastyCastleOtherObject>();
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.gameObject.layer == 9) {
            TastyCastleUnit unit = collision.GetComponent<TastyCastleUnit>();
            unitList.Remove(unit);
        }
        if (collision.gameObject.layer == (int)eLayer.PLAYERRANGE) {
            TastyCastleUnit unit = collision.GetComponent<TastyCastleUnit>();
            unitListFly.Remove(unit);
        }
    }
}

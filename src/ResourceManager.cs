using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads prefabs from Resources.
/// UI: "UI/" + path, loaded as its UI_Base (e.g. UI/Option/UI_Popup_Option).
/// Battle: "Battle/" + type + "/" + the name the pool searches by (e.g. Battle/AllyUnit/Chara_03,
/// Battle/EnemyUnit/Enemy_12 for id 112, Battle/BossAttack/Boss_Attack02, Battle/Boss/Boss_01).
/// </summary>
public class ResourceManager
{
    public static ResourceManager Instance;

    Dictionary<string, string> battleNames = new Dictionary<string, string>()
    {
        { "AllyUnit", "Chara_{0:00}" }, { "EnemyUnit", "Enemy_{0:00}" }, { "Projectile", "Projectile_{0:00}" },
        { "Splash", "Splash_{0:00}" }, { "BossAttack", "Boss_Attack{0:00}" }, { "Skill", "Skill_{0:00}" },
        { "Hurt", "HurtDamage" }, { "HitEffect", "HitEffect{0}" }, { "Mannequin", "mannequin" }, { "Box", "Box" },
        { "Boss", "Boss_{0:00}" }
    };

    public ResourceManager()
    {
        Instance = this;
    } // end constructor

    public UI_Base GetUIResource(string path)
    {
        return Resources.Load<UI_Base>("UI/" + path);
    }

    public GameObject GetBattleResource(string type, int id)
    {
        // Enemy ids start at 100, so unit 112 is Enemy_12.
        if (type == "EnemyUnit")
            id -= 100;
        return Resources.Load<GameObject>(string.Format("Battle/{0}/{1}", type, string.Format(battleNames[type], id)));
    }
}

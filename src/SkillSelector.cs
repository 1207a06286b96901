/*
 * Maps a skill id to its pooled skill object, initialises that object at the chosen position and
 * plays its sound. Each call first runs the daily check, refreshes the in-game UI and adds one to
 * achievement 9. This happens even for ids 11 and 12, which spawn nothing, and for unmatched ids.
 * Id 4 is a toggle whose state lives in isConShel and conField; DisableContinuousField clears that
 * state from outside.
 */
using UnityEngine;

public class SkillSelector : MonoBehaviour
{
    public GameObject shellingPoint;

    /// <summary>
    /// This is true while this selector counts a continuous-shelling field as on; conField holds
    /// that field.
    /// </summary>
    bool isConShel;

    ContinuousShellingField conField;

    /// <summary>
    /// 지속 포격 비활성화 처리 함수
    /// </summary>
    public void DisableContinuousField()
    {
        // Clears the toggle without calling ReturnSkill, so the next id 4 call spawns a new field
        // rather than switching an existing one off.
        if (isConShel)
        {
            conField = null;
            isConShel = false;
        }
    }

    /// <summary>
    /// 스킬 사용 함수
    /// </summary>
    /// <param name="id">스킬 인덱스</param>
    /// <param name="position">스킬 위치</param>
    public void UseSkill(int id, Vector3 position)
    {
        // 플레이 시간 일일 업적 체크
        DataManager.Instance.DailyCheck();

        // 스킬 사용 시 스킬 포인트 소비
        EventManager.Instance.onRefreshIngameUpUI();
        
        // 전투 업적 (스킬 사용
        DataManager.Instance.PlusAchievementInfoValue(9, 1);

        // 스킬 분류
        switch (id)
        {
            // 지원 사격
            case 0:
                GameObject shelling = ObjectPool.Instance.GetSkill(id);
                // The launch point is the shelling point's local position, which Supportshelling
                // assigns to its own localPosition.
                shelling.GetComponent<Supportshelling>().Init(shellingPoint.transform.localPosition, position);
                EventManager.Instance.onPlaySound(6);
                break;
            // 병력 회복
            case 1:
                GameObject heal = ObjectPool.Instance.GetSkill(id);
                heal.GetComponent<AllyHeal>().Init(position);
                EventManager.Instance.onPlaySound(8);
                break;
            // 성벽 수리
            case 2:
                GameObject repair = ObjectPool.Instance.GetSkill(id);
                repair.GetComponent<CastleRepair>().Init(position);
                EventManager.Instance.onPlaySound(9);
                break;
            // 병력 강화
            case 3:
                GameObject reinforce = ObjectPool.Instance.GetSkill(id);
                reinforce.GetComponent<Reinforce>().Init(position);
                EventManager.Instance.onPlaySound(10);
                break;
            // 지속 포격
            case 4:
                // ON 스위치
                if (!isConShel)
                {
                    EventManager.Instance.onPlaySound(11);
                    // The first call spawns a field tied to shellingPoint; the next call returns
                    // that same field through ReturnSkill and plays sound 3.
                    conField = ObjectPool.Instance.GetSkill(id).GetComponent<ContinuousShellingField>();
                    conField.Init(position, shellingPoint);
                }
                // OFF 스위치
                else
                {
                    EventManager.Instance.onPlaySound(3);
                    conField.ReturnSkill();
                    conField = null;
                }
                // The flag flips after either branch, so successive calls alternate between on and
                // off.
                isConShel = !isConShel;
                break;
            // 이동 속도 감소
            case 5:
                GameObject slow = ObjectPool.Instance.GetSkill(id);
                slow.GetComponent<Slow>().Init(position);
                EventManager.Instance.onPlaySound(12);
                break;
            // 작열의 태양
            case 6:
                GameObject scorching = ObjectPool.Instance.GetSkill(id);
                scorching.GetComponent<ScorchingHeat>().Init(position);
                EventManager.Instance.onPlaySound(7);
                break;
            // 기뢰
            case 7:
                GameObject mine = ObjectPool.Instance.GetSkill(id);
                mine.GetComponent<Mine>().Init(position);
                EventManager.Instance.onPlaySound(14);
                break;
            // 인구 감소
            case 8:
                GameObject enemyDecrease = ObjectPool.Instance.GetSkill(id);
                enemyDecrease.GetComponent<EnemyDecrease>().Init(position);
                EventManager.Instance.onPlaySound(16);
                break;
            // 중력장
            case 9:
                GameObject gravity = ObjectPool.Instance.GetSkill(id);
                gravity.GetComponent<GravitySkill>().Init(position);
                EventManager.Instance.onPlaySound(17);
                break;
            // 핵폭탄
            case 10:
                GameObject nuclear = ObjectPool.Instance.GetSkill(id);
                // The nuke is placed using the main camera's x instead of the chosen position, and
                // no sound is played here.
                nuclear.GetComponent<Nuclear>().Init(Camera.main.transform.position.x);
                break;
            // 파수
            case 11:
                break;
            // 화염 방사기
            case 12:
                break;
        }
    }
}

using UnityEngine;

/*
 * 각 스킬 오브젝트들의 기반 클래스로 사용
 * 스킬 클래스는 해당 스킬의 기능과 오브젝트의 역할만 담당
 */

public class Skill : MonoBehaviour
{
    public int id;

    protected virtual void Awake()
    {
        EventManager.Instance.onReturn += ReturnSkill;
    }

    //화면에 사라진 오브젝트의 경우 게임 오브젝트 풀로 리턴
    //스킬 오브젝트의 경우 액티브상태로 시작해 액티브 체크만 함 
    public void ReturnSkill()
    {
        // Checking activeSelf stops a second return when onReturn fires for an object already in
        // the pool.
        if (gameObject.activeSelf)
        {
            ObjectPool.Instance.ReturnObject(gameObject);
        }
    }
}

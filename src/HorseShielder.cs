using UnityEngine;

public class HorseShielder : TastyCastleUnit
{
    public GameObject provokeObject;

    void Start()
    {
    }

    /// <summary>
    /// 초기화 함수 ( 크기는 수식 적용 )
    /// </summary>
    /// <param name="id">고유 인덱스</param>
    public override void Init(int id)
    {
        // Turned off before base.Init so a reused unit never starts with its provoke area still
        // active.
        provokeObject.SetActive(false);
        base.Init(id);
        // Provoke radius grows by item value 20; for example 30 gives scale 1.3.
        provokeObject.transform.localScale = Vector3.one * (1f + (DataManager.Instance.GetItemCalculateValue(20) / 100f));
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 주변 몬스터 도발 시작 함수 ( 애니메이션 )
    /// </summary>
    public void StartProvoke()
    {
        EventManager.Instance.onPlaySound(53);
        // Opened and closed by animation events, so the length of the provoke depends on the clip.
        provokeObject.SetActive(true);
    }

    /// <summary>
    /// 주변 몬스터 도발 종료 함수 ( 애니메이션 ) 
    /// </summary>
    public void EndProvoke()
    {
        provokeObject.SetActive(false);
    }
}

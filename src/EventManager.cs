using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Central holder for game-wide delegate hooks.
/// </summary>
public class EventManager
{
    public static EventManager Instance;

    public bool isLauncherAwoken = false;

    #region 딜리게이트
    public ObjectReturnEvent onReturn; // 오브젝트 풀링
    public EnemyHpDecrease onHpDecrease; // 유닛감소
    public AllyHpHeal onHpHeal; // 유닛회복
    public ReinforceUnit onReinforce; // 현재 강화단계 전달
    public ReinforceAnimation onReinforceAnim; // 강화시 애니메이션
    public RepairAnimation onRepairAnim; // 방벽 수리 애니메이션
    public DownHealAnimation onDownAnim; // 방벽 치료비용 애니메이션
    public RepairCastle onRepairCastle; // 방벽 체력 변경
    public ProbabilityGetGoods onProbabilityGetGoods; // 랜덤 박스에서 아이템 고르기
    public RefreshGoods onRefreshGoods; // 재화 새로고침
    public RefreshSkillTab onSkillRefresh; // 스킬탭 새로고침
    public SkillChange onSkillChange; // 스킬탭에서 스킬 변경
    public StartGame onStartGame; // 게임시작
    public EndGame onEndGame; // 게임종료
    public ChangeGameState onChangeGameState; // GameState 변경
    public GetIsPlayingGame onGetisPlaying; // GameState 전달 
    public GetStageCount onGetStageCount; // 스테이지 넘버 전달
    public RefreshIngameUpUI onRefreshIngameUpUI; // 인게임 UpUi 새로고침
    public GetIngameJewel onGetIngameJewel; // 인게임 일시적 보석 획득
    public RefreshHpBar onRefreshHpBar; // 방벽 체력바 새로고침
    public UseCoin onUseCoin; // 코인 소모
    public AddDictionary onAddDictionary; // 도감에 하나의 유닛 추가
    public SkillCostDim onSkillCost; // 스킬에 다이아부족 코스트 검사
    public IsNuclearCoolTime onIsCoolTime; // 스킬3에 쿨타임 체크
    public MannequinCostDim onMannequinCost; // 마네킹 다이아부족 코스트 검사
    public ColonyButtonStateChange onColonyButtonStateChange; // 콜로니에 밸류 제공
    public IsBySynevanMode onBySynevan; // 토벌전 여부
    public SetBoss onSetBoss; // 보스 토벌 여부
    public RefreshMarker onRefreshMark; // 지도 마커 최신화
    public JewelCostChecker onJewelCostCheck; // 보석 비용 확인
    public ResetMannequinCost onResetCost; // 마네킹 비용 초기화 
    public ReturnManneCost onReturnManneCost; // 마네킹 ui 업데이트용 
    public MinusCost onMinusCost; // 비용 차감 
    public SoundPlay onPlaySound; // 사운드 플레이
    public SoundPause onPauseSound; // 사운드 일시정지
    public SoundResume onResumeSound; // 사운드 다시재생
    public SoundStop onStopSound; // 사운드 정지
    #endregion

    public EventManager()
    {
        // Unlike DataManager, every new instance replaces the static Instance.
        Instance = this;
    } // end constructor

    /// <summary>
    /// Clears every hook except the four sound hooks, which keep their subscribers.
    /// </summary>
    public void DelegateInit()
    {
        onReturn = null;
        onHpDecrease = null;
        onHpHeal = null;
        onReinforce = null;
        onReinforceAnim = null;
        onRepairAnim = null;
        onDownAnim = null;
        onRepairCastle = null;
        onProbabilityGetGoods = null;
        onRefreshGoods = null;
        onSkillRefresh = null;
        onSkillChange = null;
        onStartGame = null;
        onEndGame = null;
        onChangeGameState = null;
        onGetisPlaying = null;
        onGetStageCount = null;
        onRefreshIngameUpUI = null;
        onGetIngameJewel = null;
        onRefreshHpBar = null;
        onUseCoin = null;
        onAddDictionary = null;
        onSkillCost = null;
        onIsCoolTime = null;
        onMannequinCost = null;
        onColonyButtonStateChange = null;
        onBySynevan = null;
        onSetBoss = null;
        onRefreshMark = null;
        onJewelCostCheck = null;
        onResetCost = null;
        onReturnManneCost = null;
        onMinusCost = null;
    }
}

/// <summary>
/// The pool's "mannequin" build; GameLauncher.SpawnAllyUnit has it send its unit every 11 s.
/// </summary>
public class Mannequin : BuildObject {
    public void SpawnUnit() {
        ObjectPool.Instance.GetUnit(id);
    }
}

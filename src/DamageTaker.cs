/// <summary>
/// Two-member contract: a parameterless hit call and a boolean damaging-state query.
/// </summary>
public interface DamageTaker {
    void hit();
    bool isDamaging();
}

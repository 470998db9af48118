/// <summary>
/// Four enemy difficulty tiers, declared in order from Normal to Hard.
/// </summary>
public enum EnemyDificult {
    Normal,
    Medium,
    Advanced,
    Hard
}

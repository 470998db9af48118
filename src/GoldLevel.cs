/// <summary>
/// Three gold tiers, Normal, Great and High, with values 0 to 2.
/// </summary>
public enum GoldLevel {
    Normal,
    Great,
    High
}

/// <summary>
/// Two enemy kinds, Normal and Advanced, with values 0 and 1.
/// </summary>
public enum enemyType {
    Normal,
    Advanced
}

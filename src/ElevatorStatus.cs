/// <summary>
/// Two directions an elevator can report, Up or Down, with values 0 and 1.
/// </summary>
public enum ElevatorStatus {
    Up,
    Down
}

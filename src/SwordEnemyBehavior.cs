/// <summary>
/// The final boss's sword enemy: the ground monster with its weapon hitbox.
/// </summary>
public class SwordEnemyBehavior : MonsterScriptGround { }

// The kind of a land enemy, as set on its controller.
public enum EnemyType { Other, Clown }

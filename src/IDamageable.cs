// What an enemy hits: the stage and the barriers in front of it.
public interface IDamageable
{
    void TakeHitFromAnEnemy(float damage);
}

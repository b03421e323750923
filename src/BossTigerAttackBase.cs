/// <summary>
/// Attack effect base that reads tuning from the parent when it is a Boss11, and returns null
/// otherwise.
/// </summary>
public class BossTigerAttackBase : AttackEffect
{
    protected BossTigerAdjustment Adjust
    {
        get
        {
            if (this.parentBoss is Boss11)
            {
                Boss11 boss = this.parentBoss as Boss11;
                return boss.Adjust;
            }
            return null;
        }
    }
}

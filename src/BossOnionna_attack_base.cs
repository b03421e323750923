/*
 * Moves a bullet in two phases. First comes a gravity arc launched at a random pitch and yaw. Once
 * the bullet falls to the landing height, it slides straight along local back with a capped speed.
 * Each frame the position advances with the previous frame's velocity before acceleration is
 * applied, and the landing check runs only in the arc phase. Tuning comes from the parent
 * BossOnionna's Adjust, which is null under any other boss, so init then throws.
 */
using UnityEngine;

public class BossOnionna_attack_base : AttackEffect
{
    public enum State
    {
        ParabolaFly,
        StraightMove
    }

    private float maxSpeed;

    private Vector3 velocity;

    private Vector3 accel;

    protected BossOnionna_attack_base.State nowState;

    protected bool IsAnger { get; private set; }

    protected BossOnionnaAdjustment Adjust
    {
        get
        {
            if (this.parentBoss is BossOnionna)
            {
                BossOnionna bossOnionna = this.parentBoss as BossOnionna;
                return bossOnionna.Adjust;
            }
            return null;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Reads parentBoss in Awake, so the parent must be assigned by then; the anger flag stays
        // fixed for the effect's lifetime.
        this.IsAnger = this.parentBoss.IsAngerAttack;
    }

    protected override void init()
    {
        base.init();
        // A negative maxSpeed turns off the clamp in updateVelocity while the bullet is in flight.
        this.maxSpeed = -1f;
        this.accel = Vector3.down * this.Adjust.gravityAccel;
        // The Euler pitch rotates back (0, 0, -1) upward. Pitch 60 and yaw 0 give (0, 0.87, -0.5);
        // times 18 that is about (0, 15.6, -9), and gravity 50 stops the rise after about 0.31 s.
        Vector3 b = Quaternion.Euler(this.Adjust.bulletLaunchRangePitch.GetRandomValue(), this.Adjust.bulletLaunchRangeYaw.GetRandomValue(), 0f) * Vector3.back;
        this.velocity = b * this.Adjust.bulletLaunchSpeed;
    }

    protected override void normalProc()
    {
        base.normalProc();
        // Translating before updating velocity means this frame's step uses last frame's velocity.
        this.updateTrans();
        this.updateVelocity();
        BossOnionna_attack_base.State state = this.nowState;
        if (state != BossOnionna_attack_base.State.ParabolaFly)
        {
            if (state == BossOnionna_attack_base.State.StraightMove)
            {
            }
        }
        else
        {
            this.onUpdateParadoraFly();
        }
    }

    protected virtual void onUpdateParadoraFly()
    {
        Transform transform = base.transform.parent.transform;
        float bulletLandY = this.Adjust.bulletLandY;
        Vector3 localPosition = transform.localPosition;
        // Landing happens once, because the state leaves ParabolaFly here. y is snapped to the
        // landing height and gravity is replaced by a forward accel, so the bullet then stays
        // level.
        if (localPosition.y <= bulletLandY)
        {
            base.transform.FindChild("LandImpact").gameObject.SetActive(true);
            base.transform.FindChild("landLight0").gameObject.SetActive(true);
            transform.localPosition = new Vector3(transform.localPosition.x, bulletLandY, transform.localPosition.z);
            this.nowState = BossOnionna_attack_base.State.StraightMove;
            float d = (!this.IsAnger) ? this.Adjust.bulletLandSpeedInitNormal : this.Adjust.bulletLandSpeedInitAnger;
            this.velocity = Vector3.back * d;
            float d2 = (!this.IsAnger) ? this.Adjust.bulletLandAccelNormal : this.Adjust.bulletLandAccelAnger;
            this.accel = Vector3.back * d2;
            // A non-negative max turns the clamp on. With the default normal values, a speed of 15
            // plus 30 times deltaTime is cut back to 15 each frame.
            this.maxSpeed = ((!this.IsAnger) ? this.Adjust.bulletLandSpeedMaxNormal : this.Adjust.bulletLandSpeedMaxAnger);
        }
    }

    public void ChangeEffectScale(float effectScale, float colliderScale)
    {
        // The light's scale is set outright, but collider size and particle start sizes are
        // multiplied. A second call therefore compounds those two: collider scale 2 applied twice
        // gives 4.
        base.transform.FindChild("landLight0").transform.localScale = Vector3.one * effectScale;
        BoxCollider component = base.GetComponent<BoxCollider>();
        component.size *= colliderScale;
        ParticleSystem[] componentsInChildren = base.transform.FindChild("ball").GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            ParticleSystem particleSystem = componentsInChildren[i];
            particleSystem.startSize *= effectScale;
        }
    }

    private void updateVelocity()
    {
        Vector3 b = this.accel * Time.deltaTime;
        this.velocity += b;
        // Compares squared lengths so no square root is needed. The clamp keeps the direction and
        // only shortens the vector.
        if (this.maxSpeed >= 0f)
        {
            float num = this.maxSpeed * this.maxSpeed;
            if (this.velocity.sqrMagnitude > num)
            {
                this.velocity = this.velocity.normalized * this.maxSpeed;
            }
        }
    }

    private void updateTrans()
    {
        this.effectTrans.Translate(this.velocity * Time.deltaTime);
    }
}

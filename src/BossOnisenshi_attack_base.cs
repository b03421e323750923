/*
 * Shared movement for this boss's shots. Each frame a shot translates by its current velocity and
 * updates its direction according to the move state. Velocity is then rebuilt as the normalized
 * direction times a speed that rises by getAccel per second up to getSpeedLimit. Straight keeps
 * the direction; Lerp turns it toward a target over a set time. Subclasses choose speeds, accel
 * and limit through the virtual getters and the initVelocity overloads.
 */
using System;
using UnityEngine;

public class BossOnisenshi_attack_base : AttackEffect
{
    protected enum MoveState
    {
        Straight,
        Lerp
    }

    protected float speed;

    protected Vector3 velocity;

    private float lerpTime;

    private float pastTime;

    private Vector3 lerpTargetPosition = Vector3.zero;

    protected BossOnisenshi_attack_base.MoveState CurrentMoveState { get; set; }

    protected BossOnisenshiAdjustment Adjust
    {
        get
        {
            if (this.parentBoss is BossOnisenshi)
            {
                BossOnisenshi bossOnisenshi = this.parentBoss as BossOnisenshi;
                return bossOnisenshi.Adjust;
            }
            return null;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Uses Adjust, so the parent must be a BossOnisenshi already assigned when Awake runs; the
        // start speed is commonAttackSpeedInit.
        this.initVelocity(Vector3.back);
    }

    protected override void normalProc()
    {
        base.normalProc();
        this.updateTrans();
        BossOnisenshi_attack_base.MoveState currentMoveState = this.CurrentMoveState;
        if (currentMoveState != BossOnisenshi_attack_base.MoveState.Straight)
        {
            if (currentMoveState == BossOnisenshi_attack_base.MoveState.Lerp)
            {
                this.onUpdateLerpMove();
            }
        }
        else
        {
            this.onUpdateStraightMove();
        }
        this.updateVelocity();
    }

    protected virtual void onUpdateStraightMove()
    {
    }

    protected void onUpdateLerpMove()
    {
        // t is taken before pastTime grows, so the first frame blends with t = 0. With lerpTime 5,
        // t is 0.5 after 2.5 s and stays 1 from 5 s on.
        float t = Mathf.Min(this.pastTime / this.lerpTime, 1f);
        this.pastTime += Time.deltaTime;
        Vector3 b = this.lerpTargetPosition;
        b.Normalize();
        // Blends unit vectors, then shrinks z to a tenth. updateVelocity restores the length to
        // speed afterwards, so only the direction changes here.
        this.velocity = Vector3.Lerp(this.velocity.normalized, b, t);
        this.velocity.z = this.velocity.z / 10f;
    }

    protected void initVelocity(Vector3 direction, float speed)
    {
        this.speed = speed;
        // The length of direction matters only for the next frame's step, because updateVelocity
        // renormalizes the velocity after it.
        this.velocity = direction * speed;
    }

    protected void initVelocity(Vector3 direction)
    {
        this.initVelocity(direction, this.Adjust.commonAttackSpeedInit);
    }

    protected void initLerpParameter(Vector3 targetPosition, float time)
    {
        this.lerpTargetPosition = targetPosition;
        this.lerpTime = time;
        // A negative time is replaced with 1 second; pastTime restarts from zero on each call.
        if (this.lerpTime < 0f)
        {
            this.lerpTime = 1f;
        }
        this.pastTime = 0f;
    }

    protected void updateTrans()
    {
        this.effectTrans.Translate(this.velocity * Time.deltaTime);
    }

    protected void updateVelocity()
    {
        // Speed is capped by the limit. A zero velocity stays zero, since Unity returns a zero
        // vector when normalizing one.
        this.speed = Mathf.Min(this.getSpeedLimit(), this.speed + this.getAccel() * Time.deltaTime);
        this.velocity = this.velocity.normalized * this.speed;
    }

    protected virtual float getSpeedLimit()
    {
        return this.Adjust.commonAttackSpeedLimit;
    }

    protected virtual float getAccel()
    {
        return this.Adjust.commonAttackAccel;
    }
}

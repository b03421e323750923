using UnityEngine;

/// <summary>
/// Moves the large attack along X and Z, using speeds that SetParameter picks from the normal,
/// anger or anger-attack set in the adjustment data. On the first normal frame it mirrors the X
/// speed toward the player's side. After a delay it adds an extra X velocity once, and it
/// translates by the velocity every frame.
/// </summary>
public class boss11_attack_l : BossTigerAttackBase
{
    private enum State
    {
        Start,
        BeforeAdd,
        AfterAdd,
    }
    private Vector3 velocity;
    private Vector3 addVelocity;
    private float velocityAddDelayTimer;
    private State state;

    public void SetParameter(bool anger, bool angerAttack) {
        float speedX = 0;
        float speedZ = 0;
        float addSpeed = 0;
        float delay = 0;
        // Anger together with an anger attack uses the anger-attack set, and anger alone uses the
        // anger set. Without anger the normal set is used whatever angerAttack says.
        if (anger) {
            if (angerAttack) {
                speedX = Adjust.lAttackSpeedXRangeAngerAttack.GetRandomValue();
                speedZ = Adjust.lAttackSpeedZAngerAttack;
                addSpeed = Adjust.lAttackAddSpeedXRangeAngerAttack.GetRandomValue();
                delay = Adjust.lAttackMoveWaitTimeAngerAttack;
            }
            else {
                speedX = Adjust.lAttackSpeedXRangeAnger.GetRandomValue();
                speedZ = Adjust.lAttackSpeedZAnger;
                addSpeed = Adjust.lAttackAddSpeedXRangeAnger.GetRandomValue();
                delay = Adjust.lAttackMoveWaitTimeAnger;
            }
        }
        else {
            speedX = Adjust.lAttackSpeedXRangeNormal.GetRandomValue();
            speedZ = Adjust.lAttackSpeedZNormal;
            addSpeed = Adjust.lAttackAddSpeedXRangeNormal.GetRandomValue();
            delay = Adjust.lAttackMoveWaitTimeNormal;
        }

        // Example: speedX 3 and speedZ 5 give a velocity of (3, 0, -5), so the effect drifts right
        // while coming toward the camera side on -Z.
        velocity = Vector3.right * speedX + Vector3.back * speedZ;
        // The delay before the extra velocity is the same for all three parameter sets.
        velocityAddDelayTimer = Adjust.lAttackAddVelocityDelayTime;
        addVelocity = Vector3.right * addSpeed;

        DelayTime = delay;
    }

	protected override void normalProc()
	{
        base.normalProc();

        // The countdown starts on the first normal frame, including the frame that picks the
        // direction.
        velocityAddDelayTimer -= Time.deltaTime;

        switch (state) {
            case State.Start: {
                var v = player.NyankoLocalPosition;
                // Example: with the player at x -1, the effect at x 2 and velocity x 3, X becomes
                // -3. addVelocity is not mirrored, so adding 1 later gives -2.
                if (v.x < effectTrans.localPosition.x) {
                    velocity.x = -velocity.x;
                }
                // The state moves from Start to BeforeAdd, so the direction check runs only once.
                ++state;
            }
            break;

            case State.BeforeAdd: {
                    if (velocityAddDelayTimer <= 0f) {
                        velocity += addVelocity;
                        ++state;
                    }
                }
            break;
            case State.AfterAdd:{
                break;
            }
        }        

		effectTrans.Translate( velocity * Time.deltaTime );
	}
}

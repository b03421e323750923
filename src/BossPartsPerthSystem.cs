/*
 * Keeps the scale and rotation captured in Awake while normalProc resets them to unit scale and no
 * rotation. LateUpdate, which Unity runs after every Update, then writes the captured values back.
 * Any change other code makes to these two properties is overwritten each LateUpdate.
 */
using UnityEngine;

public class BossPartsPerthSystem : GameBase
{
    private Vector3 localScale;

    private Quaternion localRotation;

    protected override void Awake()
    {
        base.Awake();
        this.localScale = base.transform.localScale;
        this.localRotation = base.transform.localRotation;
    }

    protected override void normalProc()
    {
        base.transform.localScale = Vector3.one;
        base.transform.localRotation = Quaternion.identity;
    }

    private void LateUpdate()
    {
        base.transform.localScale = this.localScale;
        base.transform.localRotation = this.localRotation;
    }
}

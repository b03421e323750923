/*
 * Drives a rolling boss ball. Each frame it works out the travel direction from the change in
 * local position, spins the ball mesh about an axis across that direction, swings the trailing
 * smoke toward it and keeps both landing effects level. Once the Animation component stops
 * playing, the object hides itself. SetElement tints this ball's own copies of its three
 * materials. OnFinish plays the landing sound and then runs whatever FinishAnimation holds.
 */
using UnityEngine;

public class Bossball : GameBase
{
    GameObject run_effect;
    GameObject ball;
    GameObject land_effect1;
    GameObject land_effect2;
    Vector3 mLogPos;
    Vector3 mNowPos;
    Quaternion mLogRotation;
    /// <summary>
    /// Per-instance copies of the ball, Layer1 and Layer2 materials, filled in Awake in that order;
    /// SetElement writes to them by these indices.
    /// </summary>
    Material[] ballMat = new Material[3];

	protected override void Awake()
	{
		base.Awake();
        run_effect = transform.FindChild("run_effect").gameObject;
        ball = transform.FindChild("ball").gameObject;
        land_effect1 = transform.FindChild("land_effect_1").gameObject;
        land_effect2 = transform.FindChild("land_effect_2").gameObject;
        // new Material copies each renderer's material and the copy is put back on the renderer,
        // so colour changes made here reach only this ball and not other objects sharing the
        // asset.
        ballMat[0] = new Material(gameObject.transform.FindChild("ball").GetComponent<Renderer>().material);
        ballMat[1] = new Material(gameObject.transform.FindChild("ball/Layer1").GetComponent<Renderer>().material);
        ballMat[2] = new Material(gameObject.transform.FindChild("ball/Layer2").GetComponent<Renderer>().material);
        gameObject.transform.FindChild("ball").GetComponent<Renderer>().material = ballMat[0] ;
        gameObject.transform.FindChild("ball/Layer1").GetComponent<Renderer>().material = ballMat[1] ;
        gameObject.transform.FindChild("ball/Layer2").GetComponent<Renderer>().material = ballMat[2] ;
	}
    
	protected override void init()
	{
		base.init();
		mNowPos = new Vector3(0, 0, 1);
		// mLogPos starts at the origin, so the first LateUpdate measures the direction from there.
		mLogPos = new Vector3(0, 0, 0);
		mLogRotation = Quaternion.identity;
	}
    
	protected override void normalProc()
	{
        if(!GetComponent<Animation>().isPlaying)
        {
            gameObject.SetActive(false);
        }
    }
    
	protected void LateUpdate()
	{
        mNowPos = transform.localPosition;
        // Direction of travel since the last frame; positions (0,0,0) then (0,0,2) give a rotation
        // facing +z.
        Quaternion dir_rot = Quaternion.LookRotation(mNowPos - mLogPos);

        rotationFrontBall(dir_rot);
        rotationDirSmoke(dir_rot);

        // Reset every frame so the landing effects stay level whatever rotation the parent has.
        land_effect1.transform.rotation = Quaternion.identity;
        land_effect2.transform.rotation = Quaternion.identity;



		mLogPos = mNowPos;
        // Stored after rotationDirSmoke has run, so next frame's smoothing starts from where the
        // smoke now points.
        mLogRotation = run_effect.transform.localRotation;
	}

	private void rotationFrontBall(Quaternion in_nowDirRot)
	{
		// This object's own rotation is cleared, so direction shows only through the child ball
		// and the smoke.
		transform.rotation = Quaternion.identity;
		Vector3 x = in_nowDirRot * Vector3.forward;
		Vector3 z = in_nowDirRot * Vector3.up;
        // The axis is perpendicular to both the travel direction and its up. Adding 100 degrees
        // about it every frame rolls the ball at the same rate whatever its actual speed.
        Vector3 y = Vector3.Cross(x, z);
        ball.transform.localRotation *= Quaternion.AngleAxis(100, y);
	}
    
	private void rotationDirSmoke(Quaternion in_nowDirRot)
    {
        // Moves 60% of the way from last frame's smoke rotation toward the new direction. Pitch is
        // then forced to 20 degrees, so only yaw and roll follow the path.
        Vector3 lerp_dirangle = Quaternion.Lerp(mLogRotation, in_nowDirRot, 0.6f).eulerAngles;
        lerp_dirangle.x = 20.0f;


        run_effect.transform.localRotation = Quaternion.Euler(lerp_dirangle);

    }

    public void OnFinish()
    {
		SingletonMonoBehaviour<SoundManager>.Instance.Play((int)SoundSE.BossLands, SoundManager.Port.Boss);
        // FinishAnimation starts as an empty lambda, so it can be invoked even when nothing has
        // been assigned.
        FinishAnimation();

    }
    public System.Action FinishAnimation = () => { };

    public void SetElement(NKBDefine.ElementType element)
    {
        // Element values outside these four leave the colours as they were. The base layer gets a
        // dark tint leaning toward the element's hue, such as (53,25,25) for Fire, while both glow
        // layers take a bright emission colour.
        switch (element)
        {
            case NKBDefine.ElementType.Fire:
                ballMat[0].SetColor("_Color",new Color32(53, 25, 25, 255));
                ballMat[1].SetColor("_EmisColor",Color.red);
                ballMat[2].SetColor("_EmisColor", Color.red);
                break;
            case NKBDefine.ElementType.Water:
                ballMat[0].SetColor("_Color", new Color32(25, 25, 53, 255) );
                ballMat[1].SetColor("_EmisColor", Color.blue);
                ballMat[2].SetColor("_EmisColor", Color.blue);
                break;
            case NKBDefine.ElementType.Thunder:
                ballMat[0].SetColor("_Color", new Color32(25, 25, 25, 255) );
                ballMat[1].SetColor("_EmisColor", Color.yellow);
                ballMat[2].SetColor("_EmisColor", Color.yellow);
                break;
            case NKBDefine.ElementType.Tree:
                ballMat[0].SetColor("_Color", new Color32(25, 53, 25, 255) );
                ballMat[1].SetColor("_EmisColor", Color.green);
                ballMat[2].SetColor("_EmisColor", Color.green);
                break;
        }
    }
}

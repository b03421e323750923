/*
 * Character that creates a shadow prefab under itself in Awake and gives subclasses accessors onto
 * its root and pos transforms, its material and its Animator.
 */
using UnityEngine;

public class Character : CharacterBase
{
	protected string id;
    protected Transform pos;
	protected Material material;
	
	protected Transform root;
	protected Transform model;
    protected Transform shadow = null;
    protected RunGameDefine.ShadowAssetIndex shadowType = RunGameDefine.ShadowAssetIndex.Item;

	protected override void Awake()
	{
		base.Awake();
        GameObject shadowGameObject = GameObject.Instantiate(Resources.Load<GameObject>( "GamePrefabs/Stages/Shadow/CharacterShadow")) as GameObject;
		// The shadow is named "shadow" and kept in the shadow field.
		if(shadowGameObject != null)
		{
			shadowGameObject.transform.parent = transform;
			shadow = shadowGameObject.transform;
			shadow.name = "shadow";
		}
	}

	protected override void init()
	{
		base.init();
	}

	public Vector3 LocalScale
	{
		get{ return root.transform.localScale; }
	}
	
	public Quaternion LocalRotation
	{
		get{ return root.localRotation; }
		set{ root.localRotation = value; }
	}
	
    /// <summary>
    /// The getter reads root's world position, but the setter writes pos.
    /// </summary>
    public Vector3 Position
	{
		get{ return root.position; }
		set{ pos.position = value; }
	}

	public Vector3 LocalPosition
	{
		get{ return pos.localPosition; }
		set{ pos.localPosition = value; }
	}

	public Transform ParentTransform
	{
		get{ return root; }
	}
	
	public void SetColor(Color col)
	{
		// Tints the _MatCapColor property of whatever material a subclass has placed in material.
		material.SetColor("_MatCapColor", col);
	}
	
	protected void setAnimation(string str)
	{
		// Restarts the named state on layer 0 from its beginning, even if it is already playing.
		animeData.Play(str, 0, 0f);
	}
}

/*
 * Moves a child object under a parent while keeping the child's local position, rotation and scale
 * values, then copies the parent's layer onto it and returns the same child.
 */
using UnityEngine;

/// <summary>
/// ユーティリティ系
/// </summary>
public class NGUIGenericFunc
{
	/// <summary>
	/// 子ゲームオブジェクトのセットアップ
	/// </summary>
	public static GameObject AddChildGameObject( GameObject parent, GameObject child )
	{
		Transform childTransform = child.transform;
		
		Vector3 pos_backup = child.transform.localPosition;
		Quaternion rot_backup = child.transform.localRotation;
		Vector3 scl_backup = child.transform.localScale;
		
		// Setting parent directly keeps the world pose and rewrites the local values, which is why
		// the saved local values are restored afterwards.
		childTransform.parent = parent.transform;
		childTransform.localPosition = pos_backup;
		childTransform.localRotation = rot_backup;
		childTransform.localScale = scl_backup;
		
		// Only the child's own layer changes; its descendants keep theirs.
		child.layer = parent.layer;
		
		return child;
	}
}

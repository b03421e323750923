/*
 * On its first frame, it searches EffectDefine.CommonEffects for fileName and creates the effect
 * whose array index matches, as a child at zero local offset. It then removes itself, even when no
 * name matched.
 */
using UnityEngine;

public class CommonEffectSetter : MonoBehaviour {
	public string fileName;
	// Use this for initialization
	void Start () {
		for( int i = 0 ; i < EffectDefine.CommonEffects.Length ; ++i )
		{
			if( fileName.CompareTo(EffectDefine.CommonEffects[i] ) == 0 )
			{
				GameObject com = SingletonMonoBehaviour<EffectManager>.Instance.Create(i);
				Transform tr = com.transform;
				tr.parent = this.gameObject.transform;
				tr.localPosition = Vector3.zero;
				tr.localRotation = Quaternion.identity;
				break;
			}
		}
		
		Destroy(this);
	}
}

using UnityEngine;

public class StarCamera : MonoBehaviour
{
    void Awake()
    {

    }

    void Start()
    {
        // Acts only when the root is not already on UI2.
        if( gameObject.layer != LayerMask.NameToLayer("UI2") ) {
            SetLayer( LayerMask.NameToLayer("UI2") );
        }
    }

    void Update()
    {

    }

    public void SetLayer( int _layer )
    {
        // Covers this object, its children and grandchildren; deeper descendants keep their layer.
        gameObject.layer = _layer;

        // 子供をなめる
        foreach( Transform rep in gameObject.transform ) {
            rep.gameObject.layer = _layer;

            // 孫にもレイヤーを設定
            foreach( Transform rep2 in rep.transform ) {
                rep2.gameObject.layer = _layer;
            }
        }
    }

} // end class StarCamera

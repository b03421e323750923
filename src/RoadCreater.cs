/*
 * Lays out a road prefab from pasted tab-separated text. create finds the nested bone chain "_in",
 * "_0", "_1" … "_out" and rebuilds an "itemset" child under each bone, filled with item prefabs
 * from itemset_str. It then sets each bone's rotation from angle_str and its edge children's
 * positions from left_height and right_height. At play start the component removes itself.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;

public class RoadCreater : MonoBehaviour {

    [SerializeField]
    public string angle_str = string.Empty;

    [SerializeField]
    public string itemset_str = string.Empty;

    [SerializeField]
    public float left_height = 3;
    [SerializeField]
    public float right_height = 3;

    /// <summary>
    /// Each bone is placed this far ahead of its parent, and the four item rows per bone sit a
    /// quarter of it apart.
    /// </summary>
    private float road_z = 4;

    //---------------------------------------------------------------------------
    public string getItemName( int id ) {
        return SingletonMonoBehaviour< RunGameRuntimeData >.Instance.MapData.getItemName( id );
    }
    

    //---------------------------------------------------------------------------
    public void create() {
        int i, j;

        // boneリスト作成
        List<string> boneN      = new List<string>();
        List<Transform> boneT   = new List<Transform>();

        i = 0;
        Transform parent = gameObject.transform;
        boneN.Add ( "_in" );
        boneT.Add ( parent.FindChild ( "_in" ) );
        // Walks "_0", "_1", … each under the previous bone; afterwards i is the number found, so
        // boneT[i] is the last numbered bone, or "_in" if there is none, and "_out" is looked up
        // under it.
        parent = ((Transform)boneT[ 0 ]).FindChild ( "_" + i );
        while ( parent ) {
            boneN.Add ( parent.name );
            boneT.Add ( parent );
            
            i++;
            parent = parent.FindChild ( "_" + i );
        }
        boneN.Add ( "_out" );
        boneT.Add ( ((Transform)boneT[ i ]).FindChild ( "_out" ) );

        
        // Lines are taken from the end: the last line fills row 0 of "_in", the one before it row
        // 1, and so on at four lines per bone until the lines run out.
        string[] itemsets   = itemset_str.Split( "\n"[0] );
        j                  = itemsets.Length;
        for ( int iN = 0; iN < boneT.Count; iN++ ) {
            Transform trans = boneT[ iN ];
            
            Transform child = trans.FindChild( "itemset" );
            if ( child != null ) {
                DestroyImmediate( child.gameObject );
            }
            
            GameObject boad = Controller.LoadObject( "itemset" , false ) as GameObject;
            boad.name = "itemset";
            boad.transform.parent = trans;
            
            for ( float z = 0; z < 4; z++ ) {
                j--;
                if ( j < 0 ) {
                    break;
                }
                
                string[] ids = itemsets[ j ].Split( "\t"[0] );

                // Each cell advances x by 0.5 from −4, so 17 cells span −4 to 4; "0" and negative
                // ids leave a gap.
                float x = -4;
                foreach ( var id_str in ids ) {
                    if ( id_str == "0" ) {
                        x += 0.5f;
                        
                    } else {
                        float y = 0;
                        
                        int ID = int.Parse( id_str );
                        if ( 0 < ID ) {
                            string n = "GamePrefabs/Items/" + getItemName( ID );
                            GameObject item = Controller.LoadObject( n, false ) as GameObject;
                            item.transform.parent           = boad.transform;
                            item.transform.rotation         = boad.transform.rotation;
                            item.transform.localPosition    = new Vector3( x, y, z * ( road_z / 4.0f ) );
                        }
                        x += 0.5f;
                    }
                }
            }
            
            i++;
        }


        // 高低差と角度　設定
        Vector3 lp = new Vector3 ( -8, left_height, 0 );
        Vector3 rp = new Vector3 ( 8, right_height, 0 );
        
        // angle_str holds three lines of X, Y and Z angles; column j is used for bone j + 1, and
        // int.Parse accepts whole degrees only.
        string[] sa = angle_str.Split( "\n"[0] );
        string[] sax = sa[ 0 ].Split( "\t"[0] );
        string[] say = sa[ 1 ].Split( "\t"[0] );
        string[] saz = sa[ 2 ].Split( "\t"[0] );

        i = 0;
        foreach ( var tr in boneT ) {
            if ( i == 0 ) {
                tr.localRotation = Quaternion.identity;
            }
            else {
                j = i - 1;
                tr.localRotation = Quaternion.Euler( new Vector3( int.Parse( sax[ j ] ), int.Parse( say[ j ] ), int.Parse( saz[ j ] ) ) );
                tr.localPosition = Vector3.forward * road_z;
            }
            string name = boneN[ i ];
            // For "_in" and "_out" the edge names get an extra underscore, e.g. "L__in".
            if ( name == "_in" || name == "_out" ) {
                name = "_" + name;
            }
            ((Transform)tr.FindChild( "L" + name )).localPosition = lp;
            ((Transform)tr.FindChild( "R" + name )).localPosition = rp;

            i++;
        }
    }

    //---------------------------------------------------------------------------
    void Start() {
        // Removes only this component at play start, leaving the bones and items it built.
        Object.Destroy( this );
    }
}

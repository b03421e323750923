/*
 * Keeps inactive GameObjects for reuse, grouped by a name key, and trims the oldest ones on a
 * timer. setPool appends each object both to its name's list and to one global entry-order list,
 * and GetAndRemove always takes the first, oldest, entry of a name and removes it from both lists
 * so they stay in step. getPool hands that object out activated. While the component is enabled
 * and the interval is positive, a coroutine repeatedly destroys the oldest entries beyond
 * deleteStartCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//! オブジェクトのプール
public class ObjectPool : MonoBehaviour
{
    /*
     * 古いオブジェクトから順にプールから削除する
     * 以下3つのパラメータでプールの削除を制御する
     * - deleteStartCount...オブジェクト数がこの値を超えたら削除開始
     * - deleteIntervalTime...何秒間隔でチェックするか
     * - poolMax...最大値
     * 
     * deleteIntervalTime*deleteStartCount数さえなんとかすれば時間取らないのではないかと。
     */
    public int poolMax = 500;
	/// <summary>
	/// Once the total pooled count exceeds this, the timed sweep destroys the excess, oldest first.
	/// </summary>
	public int deleteStartCount = 300;
	/// <summary>
	/// Seconds between sweeps; zero or less means no sweep coroutine is started.
	/// </summary>
	public float deleteIntervalSecond = 120;
	public float DeleteIntervalSecond
	{
		// A positive value starts another sweep coroutine; any coroutine already running keeps
		// running.
		set
		{
			deleteIntervalSecond = value;
			if (deleteIntervalSecond > 0)
			{
				StartCoroutine(RemoveCoroutine());
			}
		}
		get{ return deleteIntervalSecond; }
	}
	
    /// <summary>
    /// Name key to pooled objects, oldest first; the key must equal each object's name because
    /// RemoveOldObject looks entries up by name.
    /// </summary>
    private Dictionary<string, List<GameObject>> pooledObjects = new Dictionary<string, List<GameObject>>();
    private List<GameObject> entryOrderList = new List<GameObject>();			//!< 追加された順番に入ってるリスト setPoolで詰める
	
    void Start()
    {
		// Pools every existing child under its own name, last child first, so the last child
		// becomes the oldest entry.
		for(int i=transform.childCount-1; 0<=i; i--)
		{
			GameObject obj = transform.GetChild(i).gameObject;
			setPool(obj, obj.name);
		}
    }
	
    void OnEnable()
    {
		if (deleteIntervalSecond > 0)
		{
        	StartCoroutine(RemoveCoroutine());
		}
    }
	
	void OnDisable()
	{
        // Stops the sweep; OnEnable starts it again.
        StopAllCoroutines();
	}
	
    //! プールにゲームオブジェクトを追加する。
    //! nameを指定すると検索用の名前を変える
    public void setPool(GameObject obj, string name="") {
        // When the pool is full the object is destroyed instead of pooled.
        if( poolMax <= entryOrderList.Count )
        {
	        // The limit counts every pooled object across all names, not per name.
	        DestroyObject(obj);
	        return;
        }
        
		if(name==string.Empty)
		{
			name = obj.name;
		}
		else
		{
			// Renaming keeps obj.name equal to its key, which the name lookup in RemoveOldObject
			// depends on.
			obj.name = name;
		}
		
		if(!pooledObjects.ContainsKey(name)) {
            pooledObjects.Add(name, new List<GameObject>());
        }
        pooledObjects[name].Add(obj);
        
        entryOrderList.Add(obj);
        
        obj.transform.parent = this.transform;
        // Reparented under the pool and hidden until getPool activates it again.
        obj.SetActive(false);
    }
	
    //! プールにあるゲームオブジェクトを取り出す
    //! プールに無かった場合はnull
    public GameObject getPool(string name) {
        // Null when the name is unknown or its list is empty.
        GameObject buf = this.GetAndRemove(name);
        if( buf ) {
	        buf.SetActive(true);
        }
        return buf;
    }
    
	//! プールの削除 (指定した個数まで)
	//! getPoolでNILが返るまで回す
	public void Remove(string name, int minCount=0)
	{
		// Negative counts behave as 0, which empties the name's list.
		if(minCount < 0){ minCount = 0; }
        if (pooledObjects.ContainsKey(name)) {
            List<GameObject> objs = pooledObjects[name];
			while( objs.Count > minCount )
			{
				// Stops the loop if an entry cannot be taken, so it cannot spin forever; taken
				// objects are only dropped from both lists.
				if( this.GetAndRemove(name) == null ) break;
			}
		}
	}
	
    //! リストからとって、リストから削除する
    private GameObject GetAndRemove(string name) {
        if(!pooledObjects.ContainsKey(name)) {
            return null;
        }
        List<GameObject> targets = pooledObjects[name];
        if( targets.Count == 0 ) {
            return null;
        }
        GameObject buf = targets[0];
        // The name's list loses its entry only when the entry-order list held it too.
        if(entryOrderList.Remove(buf))
        {
            targets.RemoveAt(0);
        }
        else
        {
        	return null;
        }
        return buf;
    }
    
    //! プールのキーに入っている中の古いデータで削除
    private IEnumerator RemoveCoroutine()
    {
        while (true)
        {
            // Sweeps once right away, then after every wait.
            this.RemoveOldObject();
            // 指定時間待機
            yield return new WaitForSeconds(deleteIntervalSecond);
        }
    }
    //! プールのキーに入っている中の古いデータで削除
    private void RemoveOldObject()
    {
        // With 300 as start count and 350 entries, 50 of the oldest are dropped. Dropped objects
        // leave the pool and are destroyed.
        int removeCount = entryOrderList.Count - deleteStartCount;
        if (removeCount < 0)
        {
            return;
        }
        
        for (int i = 0; i < removeCount && 0 < entryOrderList.Count; ++i)
        {
            // The oldest entry overall is also the first in its name's list, since both lists grow
            // in the same order.
            GameObject temp = entryOrderList[0];
	        GameObject removed = this.GetAndRemove(temp.name);
	        if (removed)
	        {
		        DestroyObject(removed);
	        }
        }
    }

	//! プールに入ってるオブジェクトとプールリストを全削除
	public void RemoveAll()
	{
		GameObject temp;
		for(int i=0; i<entryOrderList.Count; ++i )
		{
			temp = entryOrderList[0];
	        this.GetAndRemove(temp.name);
			DestroyObject(temp);
		}
		entryOrderList.Clear();
		
        foreach( List<GameObject> objs in pooledObjects.Values )
        {
			for(int i=0; i<objs.Count; ++i )
			{
				DestroyObject(objs[i]);
			}
			objs.Clear();
		}
		pooledObjects.Clear();
	}
}

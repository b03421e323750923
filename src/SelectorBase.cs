/*
 * Abstract wrapping index selector: the prev and next methods step by one or by levelDeltaValue,
 * wrapping over the subclass's GetLength. IsChangedIndex reports a change since the last
 * LateUpdate.
 */
using UnityEngine;

public abstract class SelectorBase : MonoBehaviour {
	private const int LEVEL_DELTA_DEFAULT_VALUE = 10;

	public int Index{ get; set; }
	public int OldIndex{ get; private set; }
	public bool IsChangedIndex{
		get{ return Index != OldIndex; }
	}
	public int levelDeltaValue = LEVEL_DELTA_DEFAULT_VALUE;

	protected abstract int GetLength();

	void LateUpdate(){
		OldIndex = Index;
	}
	
	public void OnClickPrev(){
		Index = clampIndex(Index - 1);
	}

	public void OnClickPrevLevel(){
		Index = clampIndex(Index - levelDeltaValue);
	}

	public void OnClickNext(){
		Index = clampIndex(Index + 1);
	}

	public void OnClickNextLevel(){
		Index = clampIndex(Index + levelDeltaValue);
	}

	/// <summary>
	/// A length of zero yields 0; with length 7, -3 becomes 4 and 12 becomes 5.
	/// </summary>
	protected int clampIndex(int val){
		if(GetLength() == 0){
			return 0;
		}
		while(val < 0){
			val += GetLength();
		}
		while(val >= GetLength()){
			val -= GetLength();
		}
		return val;
	}
}

/*
 * Keeps one prototype param per type. It is created and cleared on the first request, and each
 * GetParam returns a shallow clone, so edits by callers never reach the prototype.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupParamServer : MonoBehaviour
{
	private const int	STOCK_NUM	= 1;

	List<PopupParamBase[]>	m_list;

	void Awake()
	{
		m_list	= new List<PopupParamBase[]>( 10 );
	}

	public T GetParam<T>() where T : PopupParamBase
	{
		if( IsExistBuffer<T>() == false ){
			CreateBuffer<T>();
		}
		for( int i = 0; i < m_list.Count; i++ ){
			if( typeof(T) == m_list[i][0].GetType() ){
				return m_list[i][0].Clone() as T;
			}
		}
		return null;
	}

	bool IsExistBuffer<T>() where T : PopupParamBase
	{
		for( int i = 0; i < m_list.Count; i++ ){
			if( typeof(T) == m_list[i][0].GetType() ){
				return true;
			}
		}
		return false;
	}
	void CreateBuffer<T>() where T : PopupParamBase
	{
		PopupParamBase[] buff	= new PopupParamBase[STOCK_NUM];
		buff[0]	= System.Activator.CreateInstance( typeof(T) ) as PopupParamBase;
		buff[0].Clear();
		// With STOCK_NUM at 1 this loop runs zero times, so each buffer holds only the new
		// prototype.
		for( int i = 1; i < buff.Length; i++ ){
			buff[i]	= m_list[i][0].Clone();
		}
		m_list.Add( buff );
	}
}

/*
 * Holds the materials for a material popup as counts keyed by id, plus three button callbacks.
 * Clear empties the table and resets all three callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class NekoMaterialPopupParam : PopupParamBase
{
	private Dictionary<string, int> m_materialDir = new Dictionary<string, int>();
	public Dictionary<string, int> MaterialDir
	{
		get { return m_materialDir; }
	}

	public System.Action CallbackCloseBtn { get; set; }
	public System.Action CallbackOKBtn { get; set; }
	public System.Action CallbackShokanBtn { get; set; }

	public override void Clear()
	{
		base.Clear();
		m_materialDir.Clear();

		CallbackCloseBtn = null;
		CallbackOKBtn = null;
		CallbackShokanBtn = null;
	}

	public bool AddMaterial( string ID, int num )
	{
		// A duplicate id is rejected and keeps its first count; the return value tells whether the
		// entry was added.
		if( !m_materialDir.ContainsKey( ID ) ){
			m_materialDir.Add( ID, num );
			return true;
		}

		return false;
	}

	public void MakeParam()
	{
	}
}

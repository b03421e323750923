/*
 * Holds a lazily created table of world-map castles keyed by ID, each with a map position.
 * Initialize fills the table with twenty fixed texture-pixel positions. It then converts each to
 * map-local coordinates centred on the map: subtract half the source texture size, scale by the
 * map-to-texture ratio and flip Y. Castles can be looked up by ID through the dictionary, or by
 * position in its enumeration order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 世界地図用のデータ
/// </summary>
public class WorldMapCastleData
{
	public int ID { get; set; }
	/// <summary>
	/// Holds texture pixel coordinates until Initialize converts it to map-local units.
	/// </summary>
	public Vector3 Pos { get; set; }
}

public class WorldMapCastleDataList
{
	private static WorldMapCastleDataList m_instance = null;

	public static WorldMapCastleDataList Instance{
		get{
			if( m_instance == null ){
				m_instance = new WorldMapCastleDataList();
				m_instance.Initialize();
			}
			return m_instance;
		}
	}

	public Dictionary<int, WorldMapCastleData> m_castleList = null;

	/// <summary>
	/// Source texture size used to centre the listed positions; MAP_WIDTH and MAP_HEIGHT give the
	/// target map size that they are scaled to.
	/// </summary>
	public const float ORIGIN_MAP_TEXTURE_WIDTH  = 1250;
	public const float ORIGIN_MAP_TEXTURE_HEIGHT = 991;

	public const float MAP_WIDTH  = 2048;
	public const float MAP_HEIGHT = 1624;

	public int GetCastleNum(){
		return m_castleList.Count;
	}

	/// <summary>
	/// Counts through the dictionary values up to idx, so the cost grows with idx and the order
	/// follows the dictionary's enumeration, not ID order; an index outside 0 to count minus 1
	/// returns null.
	/// </summary>
	public WorldMapCastleData GetCastleByIndex( int idx ){

		int count = 0;

		foreach( WorldMapCastleData data in m_castleList.Values ){

			if( count == idx ){
				return data;
			}
			count++;
		}
		return null;
	}

	public WorldMapCastleData GetCastleById( int id ){

		// An unknown ID returns null instead of throwing.
		if( m_castleList.ContainsKey(id) ){
			return m_castleList[id];
		}
		return null;
	}


	private void Initialize(){

		m_castleList = new Dictionary<int, WorldMapCastleData>();

		WorldMapCastleData tmpData = null;

		// Dictionary.Add throws on a repeated key, so each entry needs a distinct ID.
		tmpData = new WorldMapCastleData();
		tmpData.ID = 1;
		tmpData.Pos = new Vector3( 920, 170 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 2;
		tmpData.Pos = new Vector3( 960, 325 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 3;
		tmpData.Pos = new Vector3( 905, 400 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 4;
		tmpData.Pos = new Vector3( 930, 515 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 5;
		tmpData.Pos = new Vector3( 880, 570 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 6;
		tmpData.Pos = new Vector3( 830, 485 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 7;
		tmpData.Pos = new Vector3( 825, 390 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 8;
		tmpData.Pos = new Vector3( 717, 455 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 9;
		tmpData.Pos = new Vector3( 740, 560 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 10;
		tmpData.Pos = new Vector3( 665, 558 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 11;
		tmpData.Pos = new Vector3( 618, 640 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 12;
		tmpData.Pos = new Vector3( 535, 592 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 13;
		tmpData.Pos = new Vector3( 465, 522 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 14;
		tmpData.Pos = new Vector3( 408, 590 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 15;
		tmpData.Pos = new Vector3( 442, 707 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 16;
		tmpData.Pos = new Vector3( 255, 648 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 17;
		tmpData.Pos = new Vector3( 338, 680 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 18;
		tmpData.Pos = new Vector3( 288, 783 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 19;
		tmpData.Pos = new Vector3( 618, 640 );
		m_castleList.Add( tmpData.ID, tmpData );

		tmpData = new WorldMapCastleData();
		tmpData.ID = 20;
		tmpData.Pos = new Vector3( 535, 592 );
		m_castleList.Add( tmpData.ID, tmpData );




		// Example: castle 1 at (920, 170) becomes (295, -325.5) after centring on the 1250 by 991
		// texture, about (483.3, -533.4) after scaling by 2048/1250 and 1624/991, and (483.3,
		// 533.4) after the flip, so points above the texture centre end up with positive Y.
		foreach( WorldMapCastleData data in m_castleList.Values ){

			// Converting to Vector2 drops Z, which is 0 in every listed position, and assigning
			// back builds a Vector3 with Z 0; only the castle objects change, not the dictionary,
			// so updating them inside the loop is allowed.
			Vector2 pos_tmp = data.Pos;

			pos_tmp.x -= ORIGIN_MAP_TEXTURE_WIDTH/2;
			pos_tmp.y -= ORIGIN_MAP_TEXTURE_HEIGHT/2;

			//ローカルに変換
			pos_tmp.x *= MAP_WIDTH/ORIGIN_MAP_TEXTURE_WIDTH;
			pos_tmp.y *= MAP_HEIGHT/ORIGIN_MAP_TEXTURE_HEIGHT;

			//上下反転
			pos_tmp.y *= -1;

			data.Pos = pos_tmp;
		}
	}
}

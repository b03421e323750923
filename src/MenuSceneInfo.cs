/*
 * A singleton that survives scene loads and carries menu state between scenes. It holds one
 * request object for the next scene and a stack of saved screen states. Each saved-state class
 * fixes Scene in its constructor to its screen's game flag and adds fields of its own, such as a
 * mode. Callers push a state when leaving a screen and peek or pop it on return. They read the
 * request through a typed getter, which yields null when the stored object is another type.
 */
using System.Collections.Generic;

//========================================
//	前のシーンの情報を保存しているクラス
//========================================
public class MenuSceneInfo : SingletonMonoBehaviour<MenuSceneInfo>
{
	//======================
	//	[Field]
	//======================
	private SceneSaveInfoBase requestInfo = null;
	/// <summary>
	/// The top of the stack is the most recently saved screen.
	/// </summary>
	private Stack<SceneSaveInfoBase> menuStack = new Stack<SceneSaveInfoBase>();


	//======================
	//	[Property]
	//======================
	public SceneSaveInfoBase RequestInfo{ get{ return requestInfo; } set{ requestInfo = value; } }

    //外部から任意の要求情報を取得する
    public T GetRequestSceneInfo<T>() where T : SceneSaveInfoBase
    {
        // The as cast returns null when the stored request is not a T.
        return requestInfo as T;
    }

    //外部から現在保存されているスタックの各要求情報
    public T GetCurrentSaveScne<T>() where T : SceneSaveInfoBase
    {
        if( menuStack.Count != 0 )
        {
            // Peek leaves the entry on the stack; RemoveNowScene removes it.
            return menuStack.Peek() as T;
        }
        return null;
    }


    //======================
    //	[Function]
    //======================

    //今のシーン情報を保存する
    public void SaveNowScene(SceneSaveInfoBase info)
	{
		menuStack.Push(info);
	}
	//今のシーン情報を取り出す
    public void RemoveNowScene()
	{
		// Stack.Pop throws InvalidOperationException when the stack is empty, so callers must pop
		// only after a save.
		menuStack.Pop();
	}

	//保存しているシーン情報をクリア
    public void ClearAllSaveScene()
	{
		// Clears both the pending request and every saved screen.
		requestInfo = null;
		menuStack.Clear();
	}

	//対象ゲームフラグに対するシーン名を取得
	public string GetSceneNameFromGameflg(Controller.GAME_FLG flg)
	{
		return Controller.GetSceneName(flg);
	}


	//======================
	//	[MonoBehaviour]
	//======================
	protected override void LateAwake()
	{
		// DontDestroyOnLoad keeps this object alive across scene loads.
		DontDestroyOnLoad(this);
	}
}

//共通の継承クラス
public class SceneSaveInfoBase
{
	//======================
	//	[Property]
	//======================
	public Controller.GAME_FLG Scene { get; protected set; }
}

//====================================================
//	バトルメイン
//====================================================
public class GameMainSaveInfo : SceneSaveInfoBase
{
    public enum eMode
    {
        Main,	// メイン表示
        Move,	// 移動モード
        Attack,	// 攻撃モード
        Box,	// BOXモード
        Mission,// ミッションモード
    };

    //======================
    //	[Field]
    //======================
    public eMode Mode = eMode.Main;

    //======================
    //	[Function]
    //======================
    public GameMainSaveInfo()
    {
        // Each subclass sets its own flag here, so the type of a saved state decides its Scene.
        Scene = Controller.GAME_FLG.GAMEMAIN;
    }
}

//====================================================
//	ワールドマップ情報
//====================================================
public class WorldMapSaveInfo : SceneSaveInfoBase
{
    public enum eMode
    {
        Normal,	// メイン表示
        Prepare,
    };

    public eMode Mode = eMode.Normal;
	public List<int> CheatItemList;

    public WorldMapSaveInfo()
    {
        Scene = Controller.GAME_FLG.WORLDMAP;
    }
}



//====================================================
//	ランキング情報
//====================================================
public class RankingSaveInfo : SceneSaveInfoBase
{
    public enum eMode
    {
        List,	// ランキング表示
        Conquest,	// 男塾大陸表示
    };
    //======================
    //	[Field]
    //======================
    public eMode Mode;
    public int ID;

    //======================
    //	[Function]
    //======================
    public RankingSaveInfo()
    {
        Scene = Controller.GAME_FLG.RANKING;
    }
}




//====================================================
//	編成Top情報
//====================================================
public class OrganizeTopSaveInfo : SceneSaveInfoBase
{
    //======================
    //	[Function]
    //======================
    public OrganizeTopSaveInfo()
    {
        Scene = Controller.GAME_FLG.ORGANIZE_TOP;
    }
}


//====================================================
//	編成情報
//====================================================
public class OrganizeSaveInfo : SceneSaveInfoBase
{
    //======================
    //	[Field]
    //======================
    public enum eMode
    {
        Nyanko,
        Tori,
        Soubi,
    };

    public eMode Mode;

    public bool IsReinforge
    {
        get;
        set;
    }

    public OrganizeSaveInfo()
    {
        Scene = Controller.GAME_FLG.ORGANIZE;
        // Starts false on every new instance.
        IsReinforge = false;
    }
}

//====================================================
//	装備一覧情報
//====================================================
public class EquipmentListSaveInfo : SceneSaveInfoBase
{
    //======================
    //	[Function]
    //======================
    public EquipmentListSaveInfo()
    {
        Scene = Controller.GAME_FLG.EQUIPMENT_LIST;
    }
}


//====================================================
//	アイテム一覧情報
//====================================================
public class EquipmentBookSaveInfo : SceneSaveInfoBase
{
    //======================
    //	[Function]
    //======================
    public EquipmentBookSaveInfo()
    {
        Scene = Controller.GAME_FLG.EQUIPMENT_BOOK;
    }
}


//====================================================
//	勧誘画面情報
//====================================================
public class SummonSaveInfo : SceneSaveInfoBase
{
    //======================
    //	[Field]
    //======================
    public enum eMode
    {
        /// <summary>
        /// Explicit values tie each member to a fixed integer.
        /// </summary>
        Nyanko = 0,
        Tori = 1,
        Soubi = 2,
    }
    public eMode Mode;

    //======================
    //	[Function]
    //======================
    public SummonSaveInfo()
    {
        Scene = Controller.GAME_FLG.SUMMON;
    }
}


//====================================================
//	メインメニュー情報
//====================================================
public class MenuSaveInfo : SceneSaveInfoBase
{
    //======================
    //	[Function]
    //======================
    public MenuSaveInfo()
    {
        Scene = Controller.GAME_FLG.MENU;
    }
}


//====================================================
//	お知らせ情報
//====================================================
public class NoticeSaveInfo : SceneSaveInfoBase
{
    public enum eMode
    {
        Notice = 0,
        EventInfo,
    };

    /// <summary>
    /// This class has no constructor, so Scene keeps the default value of Controller.GAME_FLG.
    /// </summary>
    public eMode Mode;
}

//====================================================
//	フレンド一覧情報
//====================================================
public class FriendListSaveInfo : SceneSaveInfoBase
{
    public enum eMode
    {
        Normal = 0,
        Search,
    };

    public enum eSort
    {
        Entry = 0,
        Level,
        Power,
        Element,
        Rarity,
        Login,
    };

    public eSort Sort;
    public eMode Mode;

    public FriendListSaveInfo()
    {
        Scene = Controller.GAME_FLG.FRIEND_LIST;
    }
}

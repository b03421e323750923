/*
 * Static tables and name builders that turn a Category and Size into the bundle path, asset name
 * and sprite name used to load and show an icon. Every table is indexed by the enum's integer
 * value, so entry order must follow the category or size order given in each entry's comment.
 * IconManager uses GetBundlePath, GetAssetName and SIZE_EXIST_TABLE to build its load requests.
 * SIZE_EXIST_TABLE marks which sizes each category requests; for example, Boss requests only L and
 * Label. Icon uses GetSpriteName to set the sprite name on the instantiated prefab.
 */
using UnityEngine.Assertions;

namespace Icon
{
	public class IconDefine
	{
		public const  string BUNDLE_PATH_BASE = "UIs/Common/";

		// カテゴリ別のバンドルパス(ベース名 + アセット名 + suffix)
		public static readonly string[] BUNDLE_DIRECTORY_NAME = new string[] {
			"Character",	// Category.Character
			"Pet",			// Category.Pet
			"Accessory",	// Category.Accessory
			"Boss",			// Category.Boss
			"Item",			// Category.Item
			"Item",			// Category.SummonsRecipe
			"Shop"          // Category.GemPack
		};

		/// <summary>
		/// These formats have no placeholder, so the id passed to GetBundlePath does not change the
		/// path; every icon of a category comes from one bundle.
		/// </summary>
		public static readonly string[] BUNDLE_NAME_FORMAT = new string[] {
			"chara_all",		// Category.Character
			"pet_all",			// Category.Pet
			"acce_all",			// Category.Accessory
			"boss_all",			// Category.Boss
			"item_all",			// Category.Item
			"item_all",			// Category.SummonsRecipe
			"shop_all"          // Category.GemPack
		};

		public const  string Suffix = "_icon";

		// アセットバンドル内アイコンアセット名
		public static readonly string[] ASSET_NAME_PREFIX = new string[] {
			"Character",	// Category.Character
			"Pet",			// Category.Pet
			"Accessory",	// Category.Accessory
			"Boss",			// Category.Boss
			"Item",			// Category.Item
			"Item",			// Category.SummonsRecipe
			"Shop"          // Category.GemPack
		};

		// アイコン種類別のアセット名 suffix
		public static readonly string[] ASSET_NAME_SUFFIX = new string[] {
			"IconL",    // Size.L
			"IconS",    // Size.S
			"Label",    // Size.Label
			"IconSS",    // Size.SSSS
			"IconSS2"    // Size.SSSS2
		};

		// カテゴリ別のスプライト名書式
		public static readonly string[] SPRITE_NAME_FORMAT = new string[] {
			"chara_{0:D5}",	// Category.Character
			"pet_{0:D5}",	// Category.Pet
			"acce_{0:D5}",	// Category.Accessory
			"boss_{0:D2}",	// Category.Boss
			"item_{0:D4}",	// Category.Item
			"item_{0:D4}",	// Category.SummonsRecipe
			"shop_{0:D4}"   // Category.GemPack
		};

		// カテゴリ別のラベルスプライト名書式
		public static readonly string[] LABEL_NAME_FORMAT = new string[] {
			"chara_{0:D6}",	// Category.Character
			"pet_{0:D5}",	// Category.Pet
			"acce_{0:D5}",	// Category.Accessory
			"boss_{0:D2}",	// Category.Boss
			"item_{0:D4}",	// Category.Item
			"item_{0:D4}",	// Category.SummonsRecipe
			"shop_{0:D4}"   // Category.GemPack
		};

		// アイコン種類別のスプライト名 suffix
		public static readonly string[] SPRITE_NAME_SUFFIX = new string[] {
			"_th_l",    // Size.L
			"_th_s",    // Size.S
			"_label",   // Size.Label
			"_th_ss",    // Size.SSSS
			"_th_ss2"    // Size.SSSS2
		};

		// カテゴリ別のサイズ存在テーブル
		public static readonly bool[][] SIZE_EXIST_TABLE = new bool[][] {
			new bool[]{ true, true, true, false, false },	// Category.Character
			new bool[]{ true, true, true, false, false },	// Category.Pet
			new bool[]{ true, true, true, false, false },	// Category.Accessory
			new bool[]{ true, false, true, false, false },	// Category.Boss
			new bool[]{ true, true, false, true, true },	// Category.Item
			new bool[]{ true, true, false, false, false },	// Category.SummonsRecipe
			new bool[]{ true, false, false, false, false },	// Category.GemPack
		};

		public static string GetBundlePath(Category category, int id)
		{
			// Category.Pet gives UIs/Common/Pet/pet_all_icon/dummy for any id.
			return BUNDLE_PATH_BASE +
				BUNDLE_DIRECTORY_NAME[(int)category] + "/" +
				string.Format(BUNDLE_NAME_FORMAT[(int)category] + Suffix, id)
				+ "/dummy";
		}

		public static string GetAssetName(Category category, Size size)
		{
			// Category.Item with Size.SSSS gives ItemIconSS.
			return ASSET_NAME_PREFIX[(int)category] + ASSET_NAME_SUFFIX[(int)size];
		}

		public static string GetSpriteName(Category category, int id, int labelId, Size size)
		{
			switch (size) {
			case Size.Label:    // ラベルの時だけ labelId を使う
				// Character labels pad to six digits while its icons pad to five: labelId 123
				// gives chara_000123_label, but id 123 at Size.L gives chara_00123_th_l; every
				// other size ignores labelId.
				return string.Format(LABEL_NAME_FORMAT[(int)category], labelId) + SPRITE_NAME_SUFFIX[(int)size];
			default:
				return string.Format(SPRITE_NAME_FORMAT[(int)category], id) + SPRITE_NAME_SUFFIX[(int)size];
			}
		}
	}
}

/*
 * Shows one icon sprite under this GameObject. It asks the shared IconManager to load the icon's
 * category, then instantiates the prefab for the requested size and names the sprite from the
 * category, id and label id. Initialize stores the request and either builds the child at once or
 * starts a load. Update then polls each frame until the manager reports the data ready. If that
 * takes over three seconds, the category's data is released and Initialize runs again one second
 * later.
 */
using UnityEngine;
using System.Collections;

namespace Icon
{
	public class Icon : MonoBehaviour
	{
		private Category category;
		private int      id;
		private Size     size;
		private int      depth;
		private int      labelId;

		public bool Loading { get; private set; }

		public bool ReleaseOnDestroy { get; set; }

		// 常駐用 NGUI Sprite オブジェクト
		public GameObject IconObject { get; private set; }
		public UISprite IconSprite { get; private set; }

		// リトライ用のタイムアウト
		private float timeOutTime;
		private const float TimeOutSecond = 3.0f;


		private void Update()
		{
			if (Loading) {
				if (loadCheckAndCreate()) {
					Loading = false;
				} else {
					timeOutTime -= Time.deltaTime;
					if (timeOutTime < 0.0f) {
						Loading = false;
						// Loading is cleared first so Update stops counting while the coroutine
						// releases, waits and re-requests; Initialize sets it again if the data is
						// still not ready.
						StartCoroutine(retryInitialize(category, id, size, depth, labelId));
					}
				}
			}
		}

		/// <summary>
		/// Clears the stored attributes so the equality check at the top of Initialize does not
		/// treat the same request as already done, then releases the category's data and requests
		/// it again after one second.
		/// </summary>
		private IEnumerator retryInitialize(Category category, int id, Size size, int depth = 0, int labelId = 0)
		{
			// 保存してある属性を初期化
			this.category = Category.Character;
			this.id       = 0;
			this.size     = Size.L;
			this.depth    = 0;
			this.labelId  = 0;

			// 破棄させる
			IconManager.Instance.Release(category, id);

			// 1秒待つ
			yield return new WaitForSeconds(1.0f);

			Initialize(category, id, size, depth, labelId);

			yield break;
		}

		private void OnDestroy()
		{
		}

		public void Initialize(Category category, int id, Size size, int depth = 0, int labelId = 0)
		{
			if (this.category == category && 
				this.id == id && 
				this.size == size && 
				this.depth == depth && 
				this.labelId == labelId) {
				return;
			}

			// 既にオブジェクトを生成していたら
			if (IconObject != null) {
				DestroyObject(IconObject);
				IconObject = null;
				IconSprite = null;
			}

			// 召喚の欠片は特殊
			if (category == Category.SummonsRecipe) {
				// Recipe items share four icons chosen by rarity, so the item id is replaced by an
				// icon id before it is stored and used for loading and the sprite name.
				id = this.getSummonsRecipeIconId(id);
			}

			// 属性の保存(設定されていれば、同じ指定を省略可能にするため)
			this.category = category;
			this.id = id;
			this.size = size;
			this.depth = depth;
			// A zero labelId falls back to the id: Initialize(Category.Item, 12, Size.Label) gives
			// the sprite name item_0012_label.
			this.labelId = (labelId != 0) ? labelId : id;

			// ロードされているか、チェックして生成する
			if (!loadCheckAndCreate()) {
				IconManager.Instance.Load(category, id);
				timeOutTime = Icon.TimeOutSecond;
				Loading = true;
			}
		}

		readonly int[] SummonsRecipeIconIDs = new int[] {
			1001, 1002, 1003, 1004
		};

		private int getSummonsRecipeIconId(int itemId)
		{
			var data = Data.MasterData.Instance.SummonsRecipeDatas[itemId];

			// Rarity 3 gives 2, halved to 1, so icon 1002; rarity 1 or 2 gives index 0 and icon
			// 1001; rarity 5 gives index 2 and icon 1003.
			var rarity = data.rarity - 1;

			if (rarity > 0) {
				rarity /= 2;
			}

			return SummonsRecipeIconIDs[rarity];
		}

		public void Initialize(int itemCategory, int id, Size size, int depth = 0, int labelId = 0)
		{
			Category category = getCategoryFromItemCategory(itemCategory);
			// Category.Length is the no-match result of getCategoryFromItemCategory, so an
			// unmapped item category leaves the icon unchanged.
			if (Category.Length == category) {
				return;
			}

			this.Initialize(category, id, size, depth, labelId);
		}

		// 汎用アイテムのカテゴリから変換する
		private Category getCategoryFromItemCategory(int itemCategory)
		{
			switch (itemCategory) {
			case ItemCategory.COMMONITEM:
			case ItemCategory.GIVEITEM:
			case ItemCategory.AVIVITEM:
			case ItemCategory.STONE:
			case ItemCategory.NONE:
				return Category.Item;
			case ItemCategory.SUMMONS_RECIPE:
				return Category.SummonsRecipe;
			case ItemCategory.CHARA:
				return Category.Character;
			case ItemCategory.PET:
				return Category.Pet;
			case ItemCategory.ACCESSORY:
				return Category.Accessory;
			}

			return Category.Length;
		}

		private bool loadCheckAndCreate()
		{
			// Returns true as soon as the manager reports the category ready, even if Instantiate
			// gave no object for this size, so that case ends loading without a retry.
			if (IconManager.Instance.IsReady(category, id)) {
				IconObject = IconManager.Instance.Instantiate(category, id, size);
				if (IconObject != null) {
					// NGUI Sprite の設定
					IconObject.transform.SetParent(transform, false);
					IconObject.transform.localScale = Vector3.one;
					IconObject.transform.localPosition = Vector3.zero;
					IconSprite = IconObject.GetComponent<UISprite>();
					IconSprite.depth = depth;
					IconSprite.spriteName = IconDefine.GetSpriteName(category, id, labelId, size);
				}

				return true;
			}

			return false;
		}
	}
}

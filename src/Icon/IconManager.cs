/*
 * Keeps, per icon category, the handles of icon prefabs loaded from that category's bundle and
 * hands them to Icon objects through Load, IsReady, Instantiate and Release. Every method that
 * takes an id overwrites it with zero, so each category holds at most one entry, keyed 0, covering
 * all its icons. Load requests only the sizes SIZE_EXIST_TABLE marks for the category and files
 * the returned handles by size. A coroutine then drops the bundle handle two seconds later, while
 * asset handles stay until Release. The manager survives scene loads; the per-level tables are
 * cleared on each level load without releasing anything.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections.Generic;
using System.Collections;

namespace Icon
{
	public class IconManager : SingletonMonoBehaviour<IconManager>
	{
		// リソース保持用データ
		private class IconData
		{
			/// <summary>
			/// One slot per Size value; slots stay null for sizes the category does not request.
			/// </summary>
			public IconData() {
				assets = new ResourceHandle<AssetResource>[(int)Size.Length];
			}

			// 参照カウンタ対応
			public ResourceHandle<AssetBundleResource> bundle { get; set; }
			public ResourceHandle<AssetResource>[] assets { get; set; }

			// ロード完了判定
			public bool IsReady()
			{
				// Null slots are skipped, so unrequested sizes never hold up readiness and an
				// entry with no assets counts as ready.
				foreach (var asset in assets) {
					if (asset != null && asset.IsReady == false) {
                        Debug.Log("IconData IsReady Method; Asset = " + asset.Name + " ; isFalse");
						return false;
					}
				}
				return true;
			}
		}

		private Dictionary<int, IconData>[] datas;
		private Dictionary<int, IconData>[] currentLevelDatas;

		protected override void LateAwake()
		{
			DontDestroyOnLoad(gameObject);

			// One dictionary per category, indexed by the category's integer value; the
			// getCategoryData helpers index these arrays directly.
			datas = new Dictionary<int, IconData>[(int)Category.Length];
			for (int i = 0; i < datas.Length; ++i) {
				datas[i] = new Dictionary<int, IconData>();
			}

			currentLevelDatas = new Dictionary<int, IconData>[(int)Category.Length];
			for (int i = 0; i < currentLevelDatas.Length; ++i) {
				currentLevelDatas[i] = new Dictionary<int, IconData>();
			}
		}

		private void OnLevelWasLoaded(int level)
		{
			if (currentLevelDatas == null) {
				return;
			}

			for (int i = 0; i < currentLevelDatas.Length; ++i) {
				currentLevelDatas[i].Clear();
			}
		}

		public void Load(Category category, int id)
		{
			id = 0;

			// 存在チェック
			if (getData(category, id) != null) {
				// An entry already exists for this category, so nothing is loaded twice and
				// addData never meets a duplicate key.
				return;
			}

			int categoryInt = (int)category;

			// アセットバンドル名作成
			var bundlePath = IconDefine.GetBundlePath(category, id);

			// アセットリクエスト作成
			var requests = new List<AssetLoadRequest>();
			var sizeExistTable = IconDefine.SIZE_EXIST_TABLE[categoryInt];
			for (int i = 0; i < sizeExistTable.Length; ++i) {
				if (sizeExistTable[i] == false) {
					continue;
				}

				string assetName = IconDefine.GetAssetName(category, (Size)i);
				// Category.Character with Size.L gives the asset CharacterIconL and the unique
				// name CharacterIconL_0.
				string uniqueName = assetName + "_" + id;

				requests.Add(new AssetLoadRequest(assetName, typeof(GameObject), uniqueName));
			}

			// 即時読み込み
			ResourceLoadMode mode = ResourceLoadMode.Immediate;

			ResourceHandle<AssetBundleResource> bundle;
			var assets = ResourceManager.Instance.Load(bundlePath, requests, mode, out bundle);

			// アイコンデータを生成
			var data = new IconData();
			data.bundle = bundle;

			// リクエスト生成からサイズインデックスを割り出す必要があるので、
			// サイズテーブルを回して振り対てるアセットのチェックを再度行う
			foreach (var asset in assets) {
				for (int i = 0; i < (int)Size.Length; ++i) {
					// The trailing underscore stops a shorter size name from matching a longer
					// one: ItemIconS_ is not found in ItemIconSS_0, and ItemIconSS_ is not found
					// in ItemIconSS2_0.
					if (asset.Key.Contains(IconDefine.GetAssetName(category, (Size)i) + "_")) {
						data.assets[i] = asset.Value;
						break;
					}
				}
			}

			addData(category, id, data);

			StartCoroutine(waitLoadFinished(data));
		}

		// バンドルロード完了まで待つルーチン
		// Scene遷移を行う場合はコールされない可能性あり(必要な場合は修正)
		private IEnumerator waitLoadFinished(IconData data)
		{
			// ロード完了まで待つ
			if (data.IsReady() == false) {
				yield return null;
			}

			// 余剰コンテンツ(ファイルサイズが大きい)を残さないため
			// アセットバンドル読み込み以降使っていないアセットバンドルは解放する
			// アイコンはロード完了直後から使用されているので 2.0 秒程度の余剰がある
			yield return new WaitForSeconds(2.0f);
			if (data.bundle != null) {
				// After this only the asset handles remain; Instantiate uses those, and
				// releaseImpl releases only them.
				ResourceManager.Instance.UnloadAssetBundle(data.bundle, false);
				data.bundle = null;
			}
		}

		public void Release(Category category, int id)
		{
			id = 0;

			var data = getData(category, id);
			if (data == null) {
				return;
			}

			releaseImpl(data);
			var categoryData = getCategoryData(category);
			categoryData.Remove(id);

			categoryData = getCategoryData4CurrentLevel(category);
			categoryData.Remove(id);
		}

		public void Release(Category category)
		{
			var categoryData = getCategoryData(category);
			foreach (var elem in categoryData) {
				releaseImpl(elem.Value);
			}
			// Clearing after the loop avoids changing the dictionary while it is being enumerated.
			categoryData.Clear();

			categoryData = getCategoryData4CurrentLevel(category);
			categoryData.Clear();
		}

		public void Release()
		{
			for (int i = 0; i < (int)Category.Length; ++i) {
				this.Release((Category)i);
			}
		}

		public bool IsReady(Category category, int id)
		{
			id = 0;

			var data = getData(category, id);
			if (data != null) {
				return data.IsReady();
			}

            Debug.Log("IconManager IsReady Method; Category = " +category +"  id = " +id +"; isFalse");

			return false;
		}

		public bool IsReady(Category category)
		{
			var categoryData = getCategoryData(category);
			// A category with no entries counts as ready.
			foreach (var elem in categoryData) {
				if (!elem.Value.IsReady()) {
					return false;
				}
			}
			return true;
		}

		public bool IsReady()
		{
			for (int i = 0; i < (int)Category.Length; ++i) {
				if (!this.IsReady((Category)i)) {
					return false;
				}
			}

			return true;
		}

		public GameObject Instantiate(Category category, int id, Size size)
		{
			id = 0;

			var data = getData(category, id);
			// Null is returned when the category has no entry, the size was not requested, or that
			// asset is still loading.
			if (data == null) {
				return null;
			}

			var asset = data.assets[(int)size];
			if (asset == null) {
				return null;
			}
			if (asset.IsReady == false) {
				return null;
			}

			return ResourceManager.Instance.Instantiate(asset) as GameObject;
		}

		private void addData(Category category, int id, IconData data)
		{
			id = 0;

			var categoryData = getCategoryData(category);
			// Dictionary.Add throws on an existing key; Load checks getData first, so this is
			// reached only for a new entry.
			categoryData.Add(id, data);

			categoryData = getCategoryData4CurrentLevel(category);
			categoryData.Add(id, data);
		}

		private IconData getData(Category category, int id)
		{
			id = 0;
			var categoryData = getCategoryData(category);
			IconData data;
			return categoryData.TryGetValue(id, out data) ? data : null;
		}

		private Dictionary<int, IconData> getCategoryData(Category category)
		{
			try{
				// An out-of-range category such as Category.Length makes this index throw; the
				// message is logged and the exception thrown again.
				return datas[(int)category];
			}catch(System.Exception e){
                Debug.Log("IconManager getCategoryData Method; isError : " +e.Message);
				throw e;
			}
		}

		private Dictionary<int, IconData> getCategoryData4CurrentLevel(Category category)
		{
			return currentLevelDatas[(int)category];
		}

		private void releaseImpl(IconData data)
		{
			var resourceManager = ResourceManager.Instance;
			foreach (var asset in data.assets) {
				if (asset == null) {
					continue;
				}
				
				resourceManager.ReleaseAsset(asset);
			}
		}
	}
}

/*
 * Loads asset bundles through the global asset bundle manager, with a cap on how many load at
 * once, and queues any extra URLs. LoadAssetBundle either starts a load and records its key, or
 * reserves the URL. Each frame, Update takes the first asset of every finished bundle as a
 * GameObject and unloads it. It then moves reserved URLs into flight as slots free up, and can
 * destroy its own GameObject once nothing is in flight. Clear unloads every in-flight key, empties
 * the queue and asks Unity to unload unused assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundleLoader : MonoBehaviour
{
    // 予約バンドル最大数
    private int m_AdditionalLoadNum;

    // 設定した全てのバンドルが読み込みされたら破棄
    private bool m_IsAutoDestory;

    // バンドルの予約リスト
    private LinkedList<string> m_Reserves = new LinkedList<string>();

    // 進行中の読み込みバンドルリスト
    private LinkedList<int> m_AssetBundles = new LinkedList<int>();

    // 読み込み済みオブジェクトリスト
    private List<GameObject> m_LoadObject = new List<GameObject>();

    // 自壊
    public void Destroy()
    {
        // クリアしてから
        Clear();

        // 自壊
        Destroy(gameObject);
    }

    // 各リソースのクリア
    public void Clear()
    {
        // 進行中バンドルのクリア
        LinkedListNode<int> index1 = m_AssetBundles.First;
        // The next node is saved before Remove detaches the current one, so the walk can continue
        // past each removal.
        while (index1 != null)
        {
            LinkedListNode<int> next = index1.Next;

            // 読み込み破棄
            Global.assetBundleManager.Unload(index1.Value);

            // 削除
            m_AssetBundles.Remove(index1);

            index1 = next;
        }

        // 予約リストのクリア
        LinkedListNode<string> index2 = m_Reserves.First;
        while (index2 != null)
        {
            LinkedListNode<string> next = index2.Next;

            // 削除
            m_Reserves.Remove(index2);

            index2 = next;
        }

        // オブジェクトのクリア
        for (int i = 0; i < m_LoadObject.Count; i++)
        {
            // Entries are set to null, but the list keeps its length.
            m_LoadObject[i] = null;
        }

        // 未使用アセットをクリアする
        Resources.UnloadUnusedAssets();

    }

    // アセットバンドルの読み込み
    public void LoadAssetBundle(string url, int additional_load_num = 0, bool auto_destroy = false)
    {
        // 予約数セット
        m_AdditionalLoadNum = additional_load_num;

        // 自動破棄セット
        m_IsAutoDestory = auto_destroy;

        // 上限を超えている場合は予約する
        if (m_AssetBundles.Count > additional_load_num)
        {
            // A limit of N lets N + 1 loads run together. With limit 2, a fourth URL is reserved
            // once three are in flight.
            m_Reserves.AddLast(url);
        }
        else
        {
            // 読み込み開始
            int key = Global.assetBundleManager.Load(url);
            AssetBundleObjects abo = Global.assetBundleManager.Get(key);

            // バンドルをリストに
            m_AssetBundles.AddLast(key);
        }

    }

    // 複数のアセットバンドルの読み込み
    public void LoadAssetBundles(string[] url, int additional_load_num = 0, bool auto_destroy = false)
    {
        // A null array is ignored. Otherwise each URL goes through LoadAssetBundle with the same
        // limit and flag, so later URLs are reserved once the cap is reached.
        if (url == null)
        {
            return;
        }

        for (int i = 0; i < url.Length; i++)
        {
            LoadAssetBundle(url[i], additional_load_num, auto_destroy);
        }
    }

    // 読み込み完了確認
    public bool IsComplete()
    {
        // 読み込み済みアセットリストが空なら読み込み完了
        if (m_AssetBundles.Count == 0)
        {
            // Reserved URLs are not counted here, only bundles in flight.
            return true;
        }
        else
        {
            return false;
        }
    }

    // 構築済み
    void UpdateAssetLoad()
    {
        // 進行中バンドルリスト
        LinkedListNode<int> index1 = m_AssetBundles.First;

        while (index1 != null)
        {
            LinkedListNode<int> next = index1.Next;

            // A failed bundle is unloaded and dropped without adding anything to m_LoadObject.
            if (Global.assetBundleManager.Get(index1.Value).isError)
            {
                Global.assetBundleManager.Unload(index1.Value);
                m_AssetBundles.Remove(index1);
            }
            else if (Global.assetBundleManager.Get(index1.Value).isDone)
            {
                // Only the first asset of the finished bundle is kept, cast to GameObject. The key
                // is then unloaded and removed.
                GameObject load = (GameObject)Global.assetBundleManager.Get(index1.Value).Object[0].asset;

                // リストに追加
                m_LoadObject.Add(load);

                // 読み込み破棄
                Global.assetBundleManager.Unload(index1.Value);

                // 削除
                m_AssetBundles.Remove(index1);
            }

            index1 = next;
        }
    }

    // 予約済みアセットリストの確認
    void UpdateReserves()
    {
        // Free slots under the latest limit, which admits limit + 1 loads; with a limit of 3 and
        // 2 in flight, efficiency is 2 and reserving resumes.
        int efficiency = m_AdditionalLoadNum + 1 - m_AssetBundles.Count;

        if (efficiency < 1)
        {
            return;
        }

        // 予約済みリスト
        LinkedListNode<string> index2 = m_Reserves.First;
        // The last node is captured first because LoadAssetBundle may append a URL back onto this
        // list. Stopping at the original last node leaves re-reserved URLs for a later frame.
        // Example: limit 0, nothing in flight, reserves A and B. A starts loading. B then finds
        // one bundle in flight, is appended again, and its old node is removed, so only B remains.
        LinkedListNode<string> last = m_Reserves.Last;

        while (index2 != null)
        {
            LinkedListNode<string> next = (index2 == last) ? null : index2.Next;

            // 本読込に記録
            LoadAssetBundle(index2.Value, m_AdditionalLoadNum, m_IsAutoDestory);

            // 削除
            m_Reserves.Remove(index2);

            index2 = next;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // アセットの構築
        UpdateAssetLoad();

        // 予約リストの確認ここから
        UpdateReserves();

        // 最後に本読込リストが空なら
        if (m_IsAutoDestory && IsComplete())
        {
            // 破棄しちゃいます
            Destroy();
        }
    }
}

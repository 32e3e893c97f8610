/**
 * 非メインスレッド処理をサポートします。
 */

using System.Collections.Generic;
using System.Threading;

using UnityEngine;

public sealed class ThreadUtil
{
	/** Sceneに追加 */
	public static void init()
	{
		// シングルトンを保証
		if (m_Updater == null)
		{
	        // Checking again inside the lock means only one Updater is created even when calls
	        // race. Whichever thread gets here first is recorded as the main thread, so the first
	        // call should come from Unity's main thread.
	        lock (m_Lock)
	        {
	            if (m_Updater == null)
	            {
	                m_Updater = new GameObject("ThreadUtil").AddComponent<Updater>();
	                m_MainThread = Thread.CurrentThread;
	            }
	        }
		}
	}

	public static bool isMainThread
	{
		get
		{
			// Before init runs, every thread counts as main, so runOnMainThread runs actions
			// inline on the calling thread.
			return m_MainThread == null
			 || m_MainThread.Equals(Thread.CurrentThread);	
		}
	}
	
	/*
		非メインスレッドから、メインスレッドのキューに登録
	 */
	public static void runOnMainThread(System.Action action)
	{
		// メインスレッドから呼ばれたとき
		if (ThreadUtil.isMainThread)
		{
	        // Invokeで実行されるため、通常と同じ同期で処理される
	        action();
		}
		else
		{
			// 非メインスレッド
	        lock (m_Lock)
	        {
	        	// メインスレッドのキューに入れられるだけで現在のスレッドは処理が返ります
	            m_QueueWaiting.Add(action);
	        }
		}
	}
	
	/*
		非メインスレッドでの処理
	 */
	public static void runOnWorkerThread(System.Action action)
	{
		init();
		
		// The action runs on a thread-pool thread. It can hand results back through
		// runOnMainThread, which queues them for the Updater.
		ThreadPool.QueueUserWorkItem(
			// Run on a different thread
			(state) =>
			{
				// 別スレッドで実行
				action();
			});
	}
	
	// Obj
    private static object m_Lock = new object();
    // 非メインスレッドから登録するキュー
    private static volatile List<System.Action> m_QueueWaiting = new List<System.Action>();
    // メインスレッドで処理するキュー
    private static volatile List<System.Action> m_QueueRunning = new List<System.Action>();

	private static volatile Updater m_Updater;
	private static volatile Thread m_MainThread;
	
	/*
		メインスレッドでキューを処理する
	*/
	private class Updater : MonoBehaviour
	{
		void Update()
		{
			lock (m_Lock)
			{
	        	// Swapping the two lists under the lock lets workers keep adding to a fresh list
	        	// while the snapshot runs outside the lock. Actions added during the run wait for
	        	// the next frame.
	        	List<System.Action> add = m_QueueRunning;
	        	m_QueueRunning = m_QueueWaiting;
	        	m_QueueWaiting = add;
	        	m_QueueWaiting.Clear();
			}
			
			foreach (System.Action action in m_QueueRunning)
			{
				action();  
			}
			
			// The list is cleared after running so it can come back as the waiting list on the
			// next swap.
			m_QueueRunning.Clear();
		}
	}
}

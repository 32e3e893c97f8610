/*
 * Keeps a list of coroutine-style tasks; each update call advances every pending task by one step
 * and drops those that end, and the manager counts as complete once the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LitJson.CalreTo
{
	//  シーケンシャルに通信したい場合はこれを使用
	public class ConnectManager{
		private LinkedList<IEnumerator> mIers=new LinkedList<IEnumerator>();		//	通信タスクキュー
		
		//	コンストラクタ
		public ConnectManager(){
		}
		
		public IEnumerator setTask (IEnumerator ier){
    		// Adding at the front means update steps the newest task first; the same enumerator is
    		// returned.
    		mIers.AddFirst(ier);
			return mIers.First.Value;
   		}
		public void delTask (IEnumerator ier){
    		mIers.Remove(ier);
   		}
		
		public void finish ()
		{
		}
		
		//	通信と待機を初期化する
		public void Clear ()
		{
			//	Clear()時にはIerの参照が全て消える
			mIers.Clear();
		}

		//	通信が終了したかどうか
		//	ここでは進行中のIEnumeratorがあるかどうかで確認
		public bool isConnectComplete(){
			if(mIers.Count!=0)	return false;
			return true;
		}
		
		//	通信タスクが完了するまで待機
		//	true :: 通信/待機終了
		//	false :: 通信/待機中
		public bool update(){
			if(mIers==null)	return true;
			if(mIers.Count==0)	return true;
			//	通信系タスク
			var node = mIers.First;
			do {
				// Next is read before MoveNext and Remove, because removing the node clears its
				// link.
				var next = node.Next;
				if (node.Value.MoveNext () == false) {
					mIers.Remove(node);
				}
				node = next;
			} while(node!=null);
			// Returns false even if this pass emptied the list; the next call then returns true.
			return false;
		}
		
		//	デフォルトのエラーハンドラ
		public void defaultErrorHandler (string type,string message,string scene,object errorData)
		{
			string log = string.Empty;
			log += "errorHandler\n";
			log += "type : " + type + "\n";
			log += "message : \n";
			log += message + "\n";
			log += "scene : \n";
			log += scene + "\n";
			Debug.Log (log);
		}
	}
}

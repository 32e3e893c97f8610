using UnityEngine;

/// <summary>
/// チュートリアルのスキップボタン
/// </summary>
public class TutoSkipButton : MonoBehaviour
{
	bool mSkipFlag = false;

	// Use this for initialization
	void Awake()
	{
		mSkipFlag = false;
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// クリックされた際の処理
	/// </summary>
	void OnClick()
	{
		// Stays true once clicked; only Awake clears it.
		mSkipFlag = true;
	}

	/// <summary>
	/// スキップされたチェック
	/// </summary>
	public bool IsSkip()
	{
		return mSkipFlag;
	}


}

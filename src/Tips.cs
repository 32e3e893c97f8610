/*
 * Shows a loading-screen tip, spins an icon each frame and picks another random tip on each touch.
 * The built-in Japanese list can be replaced through ResetTips, which recomputes TIPS_MAX and
 * picks a fresh tip. Awake needs mRotateIconObj and mTips assigned.
 */
using UnityEngine;

public class Tips : MonoBehaviour {

	const float ROTATE_ANGLE = 6f;
	public GameObject mRotateIconObj;
	public UILabel mTips;
	Vector3 mIconRotateAngle;
	int mTipsID;

	/// <summary>
	/// Overwritten with the array length in Awake and ResetTips, so this initial value is never
	/// read.
	/// </summary>
	int TIPS_MAX = 29;

	string[] tips_str = new string[]{
		"ランクアップすると、LPの上限や\nフレンド所持枠が上昇するよ！\nクエストで経験値をたくさん入手して\nどんどんランクアップしていこう！",
		"敵にダメージを与えた時の数値に注目！\n通常は黄色だけど、得意属性の場合は\n赤色、苦手属性は青色になるよ！\nクエスト中に気にかけてみてね。",
		"属性はユニットの下に配置表示されて\nいる魔法陣の色で判断してね！\n敵の場合は、メインカラーが属性を\n表しているよ！",
		"クエスト中に魔法陣が光れば、スキル\n発動可能の合図だよ！\nちなみに、スキルの発動範囲は\nレアリティやクラスで決まっているの。",
		"ギルドに所属するとまずは魔力供給！\nアイテムの魔力はクエストで勝利\nするためにとても重要だよ！\nどんどん供給しよう！",
		"各クエストには達成率があって\n達成率をあげていくと、色々な豪華\n報酬がもらえるよ！\n難易度の高いクエストにも挑もう！",
		"各クエストには、よく出てくる敵の\n属性が設定されているの。\nステージに合わせてパーティを変えて\n勝利を掴もう！",
		"スキルは1人目が発動してから10秒\n以内に続けて発動すると\nスキルチェインが発動して\n効果が増大するよ！試してみてね！",
		"クエストはクリアまでの時間が短いと\nタイムボーナスがもらえるよ！\nドロップしたユニやオーブが増量\nするから、急いで敵を倒すとお得！",
		"チャットを使って、いろんな仲間と\nコミュニケーションの輪を広げよう！\n新たにルーム作成することも\nできるから、たくさん活用してね！",
		"アーチャーとソーサラーのみ、\n飛行する敵「ハーピー」に通常攻撃が\n当たるの！特にアーチャーは\nハーピーに大ダメージを与えられるよ",
		"毎日開催されている曜日クエストでは\n手に入れにくい進化素材をGETする\nチャンスだよ！\n積極的にチャレンジしよう！",
		"バトル中に右上の緑のボタンを押すと\n２倍速でバトルを進められるよ！\nゲームに慣れてきたら便利な機能も\n是非使いこなしてね！",
		"同じユニットを手に入れた場合は\n自動で覚醒されるよ！\n覚醒するとレベルアップでは\n上がらないステータスが上がるよ！",
		"APは毎試合後に全回復するよ！\nもしギルドバトル中にAPが足りなく\nなったらクエストをクリアすると\n少しだけ回復するよ。",
		"フレンドをパートナーとして\nクエストに連れて行くと、\nパートナースキルが使えるよ！\n積極的にフレンドを増やそう！",
		"ユニットはみんな属性を持っているの。\n炎は風に強く、水は炎に強く、風は\n水に強いという3すくみの関係なの！\nあと光は闇に、闇は光に強いのよ！",
		"トロフィーには色んなミニクエストが\n設定されているの！\n達成すると豪華な報酬が手に入るから\n細かくチェックしてみてね。",
		"「フェンサー」は剣を武器とする\nクラスのユニットなの！\nステータスのバランスの良いクラス\nだから使いやすいね！",
		"「ランサー」は槍を武器とする\nクラスのユニットなの！\nトルーパーに強く、攻撃範囲が広い\nことが特徴なのよ。",
		"「トルーパー」は馬に騎乗している\nクラスのユニットなの！\nアーチャーとソーサラーに強く、\nとにかく移動速度が早いの！",
		"「バーサーカー」は大きな武器を持つ\nクラスのユニットなの！\n物理攻撃に耐性があって、HPが高い\nから主人公の盾として効果的かも！",
		"「アーチャー」は弓を武器とする\nクラスのユニットなの！\n一番遠くから攻撃ができる超遠距離\n攻撃型なのよ。",
		"「ソーサラー」は魔法を使って攻撃\nするクラスのユニットなの！\nバーサーカーに唯一強く、遠距離から\n攻撃を行うのよ。",
		"クエスト中にアニマアップをすると\nユニットのHPが回復して\n攻撃力、防御力も少しあがるよ！\nピンチになったらアニマアップ！",
		"クエスト中にユニットを主人公の\n近くまで連れて行くとユニットの\n体力が回復するよ！\nHPが減ったら実践してみてね！",
		"クエスト中にBOOSTアップをすると\nSPの回収量があがるよ！\nSPは使い道がたくさんあるから\n序盤にアップしておくのがおすすめ！",
		"主人公のHPが0になるとクエストは\nゲームオーバになるの。\n主人公をしっかり守りながら\n敵を倒していってね！",
		"ユニットはアーティファクトという\nアイテムを装備できるの。\n装備するとステータスに補正がかかる\nから、うまく使いこなしてね！",
	};

	void Awake()
	{
		TIPS_MAX = tips_str.Length;
		mIconRotateAngle = mRotateIconObj.transform.localEulerAngles;
		// Integer Random.Range excludes the maximum, so the clamp below never changes a valid
		// pick.
		mTipsID = UnityEngine.Random.Range( 0, TIPS_MAX );
		if( mTipsID >= TIPS_MAX )	mTipsID = TIPS_MAX - 1;
		mTips.text = tips_str[mTipsID];
	}
	void Update()
	{
		// Scales rotation by frame time against about 30 fps. At 60 fps a deltaTime of 0.0167
		// gives a rate near 0.5, about 3 degrees per frame, so speed per second stays the same.
		float FPS_RATE = Time.deltaTime / 0.033f;	//30fps想定のRate計算

		mIconRotateAngle.z += ROTATE_ANGLE * FPS_RATE;
		mRotateIconObj.transform.localEulerAngles = mIconRotateAngle;

		//画面押したらランダムで表示文章を変更
		if( BattleInput.GetTouchDown(0) )
		{
			int tips = UnityEngine.Random.Range( 0, TIPS_MAX );
			if( tips >= TIPS_MAX )	tips = TIPS_MAX - 1;
			// Avoids repeating the current tip by stepping to the next one, wrapping to 0 after
			// the last. With only one tip, the same tip stays.
			if( tips == mTipsID )
			{
				tips+=1;
				tips%=TIPS_MAX;
			}
			mTipsID = tips;
			mTips.text = tips_str[mTipsID];
		}
	}
	public void ResetTips( string[] str )
	{
		// Later touches use this array too, since Update reads tips_str and TIPS_MAX.
		tips_str = str;
		TIPS_MAX = tips_str.Length;
		mTipsID = UnityEngine.Random.Range( 0, TIPS_MAX );
		if( mTipsID >= TIPS_MAX )	mTipsID = TIPS_MAX - 1;
		mTips.text = tips_str[mTipsID];
	}
}

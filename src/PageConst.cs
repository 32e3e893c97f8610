using UnityEngine;

public class PageConst : MonoBehaviour {

    /// <summary>
    /// Every member has an explicit value grouped by section in thousands, so adding or reordering
    /// members keeps existing numbers. The thousands digit names the section: 3105 / 1000 = 3, the
    /// guild block.
    /// </summary>
    public enum Page
    {
        //ホーム
        Home = 1000,
        Shop = 1001,
        Notification = 1002,
        Present = 1003,
        Trophy = 1004,
        UserEmblem = 1005,

        //クエストワールドエリア
        World = 2000,           //世界
        Area = 2001,            //エリア
        Mission = 2002,         //ミッション
        Support = 2003,         //サポート
        Confirmation = 2004,    //確認
        EventQuest = 2005,      //イベントクエスト
        HeroQuest = 2006,       //ヒーローズクエスト

        //ギルド
        GuildSoloTop = 3000,        //ギルドソルトップ
        MakeGuild = 3001,           //ギルド
        SearchGuild = 3002,         //ギルド
        SearchGuildResult = 3003,   //ギルド
        ScoutGuildHope = 3004,      //ギルド
        WaitScout = 3005,            //ギルド

        GuildTop = 3100,           //ギルド
        GuildEmblem = 3101,        //ギルド
        Schedule = 3102,           //ギルド
        Member = 3103,             //ギルド
        OtherMember = 3104,        //ギルド
        Facility = 3105,           //ギルド
        GuildSetting = 3106,       //ギルド
        Recruit= 3107,             //ギルド
        Scout = 3108,             //ギルド

        GuildBattle = 3200,

        //編成
        Summary = 4000,             //編成サマリ
        SelectParty = 4001,         //編成 派遣先選択
        UnitStatus = 4002,          //編成 ステータス確認
        PowerUp = 4003,             //編成 パワーアップ
        Evolution = 4004,           //編成 進化
        UnitArtifact = 4005,        //編成 エレメンタルウェポン

        //課金
        LotoNormal = 5000,          //ガチャ ノーマル
        LotoRare = 5001,            //ガチャ レア
        LotoEvent = 5002,           //ガチャ イベント
        LotoTrade = 5003,           //ガチャ トレード
        LotoBeginner = 5004,        //ガチャ ビギナー
        LotoMedal =5005,            //ガチャ メダル
        LotoKiller = 5006,          //ガチャ キラー
        LotoAdvanced = 5007,        //ガチャ アドバンスド
        LotoScratch = 5008,         //ガチャ ステップアップくじ

        /// <summary>
        /// Gacha result and list pages start at 5100, apart from the 5000 machines.
        /// </summary>
        LotoResult = 5100,          //ガチャ 結果一覧
        LotoList = 5101,            //ガチャ 排出内容

        //ユーザー
        Menu = 6000,            //ユーザー メニュー
        Item = 6001,            //ユーザー アイテムリスト
        ItemUnit = 6002,        //ユーザー アイテム ユニット一覧
        Artifact = 6003,        //ユーザー アーティファクト一覧
        Profile = 6004,         //ユーザー プロフィール
        Favorite = 6005,        //ユーザー
        BlockUser = 6006,       //ユーザー
        Friend = 6007,          //ユーザー
        FriendList = 6008,      //ユーザー
        FriendProfile = 6009,   //ユーザー
        Pending = 6010,         //ユーザー
        Approval = 6011,        //ユーザー
        FriendIdSearch = 6012,  //ユーザー
        Story = 6013,           //ユーザー
        Library = 6014,         //ユーザー
        Setting = 6015,         //ユーザー 設定

        AllDownload = 6016,     //ユーザー データダウンロード
        Rule = 6017,            //ユーザー 儀典
        SNS = 6018,             //SNS 連携

        //イベントPU
        EventDaily = 8000,       //期間限定PU
        EventDailyMon = 8001,    //期間限定PU(月)
        EventDailyTue = 8002,    //期間限定PU(火)
        EventDailyWed = 8003,    //期間限定PU(水)
        EventDailyThu = 8004,    //期間限定PU(木)
        EventDailyFri = 8005,    //期間限定PU(金)

        /// <summary>
        /// Each event kind has its own block of ten, so a kind can grow without renumbering the
        /// others.
        /// </summary>
        EventExtra = 8010,       //4大英雄
        EventStory = 8020,       //英雄列伝
        EventRaidPrologue = 8030, //レイド 序章
        EventRaidVersus = 8031,  //レイド 対戦
        EventMusou = 8040,       //英雄無双
    }
}

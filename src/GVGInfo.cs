/*
 * Groups guild battle constants. BattleMVPManager checks ENEMY_JUEL against a unit's paramID so
 * that such a unit gets no damage row.
 */
using UnityEngine;

//****************************************************
// ギルド戦で使用する定数をまとめた構造体
//****************************************************
internal struct GVGInfo
{
    // 敵ジュエルの敵インデックス
    public static readonly int ENEMY_JUEL = 999;
    // 敵ジュエルの座標
    public static readonly float ENEMY_JUEL_PSO_X = 1140.0f;
    public static readonly float ENEMY_JUEL_PSO_Y = 85.0f;
    // 敵ジュエルのエネミーID
    public static readonly int ENEMY_IMAGEID = 9996;

    // ギルド戦のEXスキル種別。回復を止めるEXスキルはこのクライアントに無いので「無し」のID
    public static class EXSKILL_TYPE
    {
        public const int EXSKILL_NO_RECOVER = ServerConst.EXSKILL_TYPE_NON;
    }
}

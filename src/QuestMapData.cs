/// <summary>
/// クエストマップデータ
/// </summary>
public class QuestMapData
{
    public string[] MapPath;                    // それぞれのマップのパス
    public AreaData[] Area;                     // エリアデータ配列
    
    /// <summary>
    /// エリアデータ
    /// </summary>
    public class AreaData
    {
        public int Id;                           // ID
        public float PosX;                       // X座標
        public float PosY;                       // Y座標
        public QuestData[] Quest;               // クエストデータ
    }

    /// <summary>
    /// クエストデータ
    /// </summary>
    public class QuestData
    {
        public float PosX;                       // X座標
        public float PosY;                       // Y座標
    }
}

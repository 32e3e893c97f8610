namespace LitJson.CalreTo
{
    /// <summary>
    /// Element bonus for the day: which element gains up_value and which loses down_value.
    /// </summary>
    public class EventGvgDayElementContainer
    {
		//: (int) エレメントボーナス:挑むと有利になるエレメント
		public int up_element;

		//: (int) エレメントボーナス:挑むと不利になるエレメント
		public int down_element;

		//: (float) エレメントボーナス:引き上げ数値
		public float up_value;

		//: (float) エレメントボーナス:引き下げ数値
		public float down_value;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
    }
}

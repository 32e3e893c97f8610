namespace LitJson.CalreTo
{
	public class StoryEvent2ShopContainer
	{
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
	}
}

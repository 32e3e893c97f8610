using LitJson;

namespace LitJson.CalreTo
{
    /// <summary>
    /// Event progress: points so far, points needed for the next reward, that reward, and the
    /// element bonus for the day.
    /// </summary>
    public class GvgEventInfoContainer
    {
		//: (int) 現在のポイント
		public int current_point;

		//: (int) 次の報酬に必要なポイント
		public int next_point;

		//: (struct PresentContainer) 次に獲得できる報酬
		public PresentContainer next_reward;

		//: (struct EventGvgDayElementContainer) 挑むと有利なエレメント情報
		public EventGvgDayElementContainer day_param;

		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}
    }
}

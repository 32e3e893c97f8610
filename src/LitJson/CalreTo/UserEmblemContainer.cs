/*
 * User emblem record: the inherited emblem fields plus a user_emblem_id identifying the emblem.
 */
using UnityEngine;
using LitJson;

namespace LitJson.CalreTo 
{
    public class UserEmblemContainer : EmblemBaseContainer
    {
        public int user_emblem_id;
		public UserEmblemContainer()
			:base()
		{

		}
        public string ToJson()
        {
            return base.ToJson();
        }
    }
}

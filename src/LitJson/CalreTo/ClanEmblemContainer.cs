/*
 * Guild emblem record: the inherited emblem fields plus a clan_emblem_id identifying the emblem.
 */
namespace LitJson.CalreTo
{
    public class ClanEmblemContainer : EmblemBaseContainer
    {
        public int clan_emblem_id;

        public ClanEmblemContainer()
            : base()
        {
        }

        public string ToJson()
        {
            return base.ToJson();
        }
    }
}

/*
 * Plain data holders with public fields for tabs, prefab paths, web pages and entries. Only
 * LotoTab adds behaviour, a field-by-field equality check.
 */
namespace LotoMenuDataContainers
{
    public class LotoTab
    {
        public int id;
        public string tabName;
        public string onImage;
        public string offImage;
        public string closeImage;
        public string atlas;
		public string deco;
        public int weight;
		
        /// <summary>
        /// Compares all eight fields, with strings compared by value. It is a typed overload rather
        /// than an override of object.Equals, and a null argument throws when id is read.
        /// </summary>
        public bool Equals(LotoTab obj)
        {
            if (id != obj.id) { return false; }
            if (tabName != obj.tabName) { return false; }
            if (onImage != obj.onImage) { return false; }
            if (offImage != obj.offImage) { return false; }
            if (closeImage != obj.closeImage) { return false; }
            if (atlas != obj.atlas) { return false; }
            if (deco != obj.deco) { return false; }
            if (weight != obj.weight) { return false; }

            return true;
        }

    }

    public class LotoPrefab
    {
        public int id;
        public string path;
    }
    
    public class LotoWebView
    {
        public int id;
        public string url;
        public int page;
    }

    public class LotoData
    {
        /// <summary>
        /// Constant -1 for use as a groupId value; the class itself never assigns it.
        /// </summary>
        public const int NO_GROUP = -1;
        public int id;
        public int type;
        public int groupId;
    }
}

// Stands in for Unity's sub-namespaces that the game names in using directives but takes no type from
// (UnityEngine.Networking, .UI, .Analytics, .SocialPlatforms(.Impl), .Purchasing, .Advertisements).
namespace UnityEngine.Networking { internal class Namespace { } }
namespace UnityEngine.UI { internal class Namespace { } }
namespace UnityEngine.Analytics { internal class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal class Namespace { } }
namespace UnityEngine.SocialPlatforms.Impl { internal class Namespace { } }
namespace UnityEngine.Purchasing { internal class Namespace { } }
namespace UnityEngine.Advertisements { internal class Namespace { } }

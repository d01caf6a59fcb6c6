// Stand-in for engine namespaces that scripts import without using anything from them (UnityEngine.U2D, .Animations,
// .TextCore, .SocialPlatforms, .UIElements, .Serialization); each needs only to exist. Not the engine.
namespace UnityEngine.U2D { internal static class EngineNamespace { } }
namespace UnityEngine.Animations { internal static class EngineNamespace { } }
namespace UnityEngine.TextCore { internal static class EngineNamespace { } }
namespace UnityEngine.SocialPlatforms { internal static class EngineNamespace { } }
namespace UnityEngine.UIElements { internal static class EngineNamespace { } }
namespace UnityEngine.Serialization { internal static class EngineNamespace { } }

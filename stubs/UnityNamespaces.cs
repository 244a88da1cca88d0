// Stand-in for Unity namespaces that the app's files import but whose types they do not use:
// Unity UI, the event system and scene management.
namespace UnityEngine.UI { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.SceneManagement { }

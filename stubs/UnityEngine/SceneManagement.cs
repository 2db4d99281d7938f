// A plain stand-in for the Unity engine, which cannot be had here: the scripts only name this namespace.
namespace UnityEngine.SceneManagement;

public static class SceneManager { }

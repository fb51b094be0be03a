// Stands in for the Unity engine (UnityEngine.dll): namespace marker until the engine stand-in lands.
namespace UnityEngine { }

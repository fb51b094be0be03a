using UnityEngine;

/// <summary>
/// UnityEngine::Time.timeScale 에 영향 받지 않는 시간 흐름값
/// </summary>
public class RealTime : MonoBehaviour
{
    /// <summary>
    /// 게임 시작에서의 총 시간(초단위)
    /// </summary>
    /// <returns>The time.</returns>
    public static float time { get { return Time.unscaledTime; } }

    /// <summary>
    /// 직전 Update() 후으로 흐른 시간(초단위)
    /// </summary>
    /// <returns>The delta time.</returns>
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

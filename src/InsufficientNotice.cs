using UnityEngine;

/// <summary>
/// A "not enough" notice shown for 1.5 s. It is timed on real time, since it is used while
/// Time.timeScale is 0, where Invoke would never fire.
/// </summary>
public class InsufficientNotice : MonoBehaviour
{
    float hideTime;

    public void Spawn()
    {
        hideTime = Time.realtimeSinceStartup + 1.5f;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Time.realtimeSinceStartup >= hideTime)
        {
            gameObject.SetActive(false);
        }
    }
}

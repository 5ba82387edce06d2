/*
 * Deactivates its own GameObject whenever DisableAfter is called, such as after an animation.
 */
using UnityEngine;

public class AnimaDisableAfter:MonoBehaviour
{
    /// <summary>
    /// 动画播放完之后调用该函数
    /// </summary>
    public void DisableAfter()
    {
        gameObject.SetActive(false);
    }
}

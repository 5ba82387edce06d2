/*
 * Reads the coin count from the first child's Text and adds it through Game.Instance; non-numeric
 * text makes int.Parse throw.
 */
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// 金币飞行动画
/// </summary>
public class AnimaFlyingCoins : MonoBehaviour
{
    /// <summary>
    /// 动画播放完之后调用该函数
    /// </summary>
    public void AddCoins()
    {		
        var count = int.Parse(gameObject.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        Game.Instance.AddCoins(count);
    }
}

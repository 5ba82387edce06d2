using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One coin pack tile. Clicks are ignored until UpdateDisplay has given it data. After that, a
/// click queues the pack as a BuyProduct event.
/// </summary>
public class GoldProductView : MonoBehaviour, IPointerClickHandler
{
    public Image GoldImage;
    public Text PriceText;
    public Text GoldText;
    private GameObject _blinEffect;
    private ProductData _curData;

    public void UpdateDisplay(ProductData data)
    {
        _curData = data;
        GoldImage.overrideSprite = Resources.Load<Sprite>(data.ProductImage);
        PriceText.text = data.PriceDes;
        GoldText.text = data.GoldNum.ToString();
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_curData == null)
        {
            return;
        }
        AppMgr.Instance.EventMgr.QueueEvent(new ParamEvent<ProductData>(EventEnums.BuyProduct, _curData));
    }

    #endregion
}

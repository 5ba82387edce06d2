/// <summary>
/// Holds one store product: its id, price text, gold amount, image name, and an effect flag that
/// defaults to false. The constructor sets all five values, and the protected setters let only this
/// class and its subclasses change them afterwards.
/// </summary>
public class ProductData
{
    public ProductData(string productId, string priceDes, int goldNum, string productImage, bool showEffect = false)
    {
        ProductId = productId;
        PriceDes = priceDes;
        GoldNum = goldNum;
        ProductImage = productImage;
        ShowEffect = showEffect;
    }

    public string ProductId
    {
        protected set; get;
    }

    public string PriceDes
    {
        protected set; get;
    }

    public string ProductImage
    {
        protected set; get;
    }

    public int GoldNum
    {
        protected set; get;
    }

    public bool ShowEffect
    {
        protected set; get;
    }
}
